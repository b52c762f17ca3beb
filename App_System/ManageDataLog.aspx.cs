/*
 * Lets a user pick an instrument and a time window, choose which of its sensor channels to
 * include, and then open a report in a new window, draw a line chart of the logged values, or
 * record a review or approval of that log. Page_Load reads the query string, where LogType DL, RL
 * or AL picks review, approve or view mode, and wires the utility-bar events. Changing the
 * instrument fills the date bounds and the channel grid, and the grid's checked rows become a
 * comma-wrapped channel list used by OnPrintReport and PlotGraph. PlotGraph writes a per-user
 * chart XML file that the zoom, reset and replot handlers later reload and edit, so a chart must
 * be drawn before those handlers run. Saving runs SaveData inside a transaction, either from the
 * utility bar or after the credential check in btnSave1_Click.
 */
using System;
using System.Data;
using System.IO;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Resources;
using System.Xml;
using System.Data.SqlClient;

public partial class ManageDataLog : System.Web.UI.Page
{
    /// <summary>
    /// Access string returned by PageAccess; Page_Load reads its first four characters and hands
    /// the whole string to the utility bar.
    /// </summary>
    string PgAccess = "";
    /// <summary>
    /// Filled by ExecuteUpdateData through its ref parameter, shown in the success alert and
    /// written to the audit trail, then reset to empty after each save attempt.
    /// </summary>
    string ReturnMessage = "";
    /// <summary>
    /// Page_Load sets this to REVIEW for LogType DL or APPROVE for RL, and on first load it becomes
    /// the submit button's text; for any other LogType Page_Load leaves it unchanged.
    /// </summary>
    public static string StrValidation = "";

    /// <summary>
    /// Page-level helper used directly by OnPrintReport, PlotGraph, the grid loaders and the replot
    /// handler; other handlers use the utility bar's own GenFunction instance.
    /// </summary>
    GeneralFunction GenFunction = new GeneralFunction();
    PopulateObject FillObject = new PopulateObject();

    #region Page Events

    /// <summary>
    /// To Preset the theme setting
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void Page_PreInit(object sender, EventArgs e)
    {
        // The theme has to be assigned in PreInit, because ASP.NET throws
        // InvalidOperationException if Page.Theme is set later in the life cycle.
        Page.Theme = ConfigurationManager.AppSettings["ColorTheme"];
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        Page.Header.DataBind();      
        iERPUtilityBar1.Visible = false;
        // MDN is copied into the session only when it is present, so otherwise the previous menu
        // name stays.
        if (Request.QueryString["MDN"] != null)
        {
            Session["MENUNAME"] = Request.QueryString["MDN"].ToString();
        }

        // Substring(0,1) through Substring(3,1) require the access string to be at least four
        // characters long, or ArgumentOutOfRangeException is thrown.
        PgAccess = new GeneralFunction().PageAccess(this.Page);
        string showRight = PgAccess.Substring(0, 1);
        string addRight = PgAccess.Substring(1, 1);
        string editRight = PgAccess.Substring(2, 1);
        string deleteRight = PgAccess.Substring(3, 1);

        iERPUtilityBar1.PageAccess = this.PgAccess;

        // Handlers are attached on every request, postbacks included, because delegate
        // subscriptions are not kept in view state; without this the bar's buttons would reach no
        // handler on postback.
        iERPUtilityBar1.UtilityBarSave += new EventHandler<UtilityBarSaveArgs>(this.UtilityBar_Save);
        iERPUtilityBar1.UtilityBarDelete += new EventHandler<UtilityBarDeleteArgs>(this.UtilityBar_Delete);
        iERPUtilityBar1.UtilityBarHelp += new EventHandler<UtilityBarHelpArgs>(this.UtilityBar_Help);
        iERPUtilityBar1.UtilityBarPrint += new EventHandler<UtilityBarPrintArgs>(this.UtilityBar_Print);
        iERPUtilityBar1.UtilityBarRefresh += new EventHandler<UtilityBarRefreshArgs>(this.UtilityBar_Refresh);
        iERPUtilityBar1.UtilityBarExit += new EventHandler<UtilityBarExitArgs>(this.UtilityBar_Exit);
        iERPUtilityBar1.UtilityBarEdit += new EventHandler<UtilityBarEditArgs>(this.UtilityBar_Edit);

        // MNC, SearchCode, DBType and LogType are read with ToString(), so a request missing any
        // of them fails with NullReferenceException; MNN may be absent.
        iERPUtilityBar1.MenuCode = Request.QueryString["MNC"].ToString();
        iERPUtilityBar1.SearchCode = Request.QueryString["SearchCode"].ToString();
        iERPUtilityBar1.DisableEdit = true;
        iERPUtilityBar1.DisableAttachment = true;
        iERPUtilityBar1.DisableDelete = true;
        iERPUtilityBar1.Caption = Request.QueryString["MNN"];

        Context.Items["DBType"] = Request.QueryString["DBType"].ToString();
        // These cells are looked up by ID inside the bar; if either ID is missing, FindControl
        // returns null and the Visible assignment throws.
        iERPUtilityBar1.FindControl("tclEdit").Visible = false;
        iERPUtilityBar1.FindControl("tclDelete").Visible = false;
        // When DBType is "1", the data-layer connection is checked first. On failure DBType goes
        // back to "0" for this request, an alert is shown, frame 3 of the parent window is sent to
        // NoArchiveDB.aspx, and the method returns so nothing below runs.
        if (Request.QueryString["DBType"].ToString() == "1")
        {
            iERP_DataLayer iERPDBL = new iERP_DataLayer();
            if (!iERPDBL.Check_SQLConnection())
            {

                Context.Items["DBType"] = "0";
                ClientScript.RegisterStartupScript(typeof(Page), "MessagePopUp", "alert('Archive Database Not Available ,Please contact Administrator.'); self.parent.frames[3].location ='../NoArchiveDB.aspx';", true);
                return;
            }
        }
        // Client-side keyup handlers are attached to the four axis-limit boxes and the plot-count
        // box that imgbtnReplot_Click reads.
        txtPLL.Attributes.Add("onkeyup", "return extractNumber(this,0,'True');");
        txtPUL.Attributes.Add("onkeyup", "return extractNumber(this,0,'True');");
        txtSLL.Attributes.Add("onkeyup", "return extractNumber(this,0,'True');");
        txtSUL.Attributes.Add("onkeyup", "return extractNumber(this,0,'True');");
        txtNoOfPlots.Attributes.Add("onkeyup", "return jm_numbermask(this);");
        // AL mode has no save, so the utility bar only offers viewing, printing and charting.
        if (Request.QueryString["LogType"].ToString() == "AL")
        {
            iERPUtilityBar1.DisableSave = true;
        }

        // DL is review mode and RL is approve mode; RL also hides the imgCal2 control.
        if (Request.QueryString["LogType"].ToString() == "DL")
        {
            StrValidation = "REVIEW";
            lblHeader.Text = "Review Data Log";
        }
        else if (Request.QueryString["LogType"].ToString() == "RL")
        {
            StrValidation = "APPROVE";
            imgCal2.Visible = false;
            lblHeader.Text = "Approve Data Log";

        }
        //To keep record keies to hiddenfield to be used across iERP_GridDL buttons, update,inser,delete of each row by 
        hdnUserId.Value = Session["UserId"].ToString();
        hdnBusinessUnitId.Value = Session["BusinessUnitId"].ToString();
        hdnBranchId.Value = Session["BranchId"].ToString();
        // First load only: the window defaults to one day ending now, and the instrument list is
        // filled from EquipmentMaster_Populate using tilde-separated name@type specs that carry
        // EquipmentStatus and the session branch id. The submit button stays hidden until
        // BtnPrint1_Click shows it.
        if (!IsPostBack)
        {
            txtFromDate.Text = iERPUtilityBar1.GenFunction.FormatDate(DateTime.Now.AddDays(-1));
            txtToDate.Text = iERPUtilityBar1.GenFunction.FormatDate(DateTime.Now);
            iERPUtilityBar1.FillObject.FillDropDown("EquipmentMaster_Populate", "EquipmentStatus@TINYINT@0=2~BranchId@Bigint@0=" + hdnBranchId.Value, cmbInstrument, "Equipment");
            BtnSubmit.Visible = false;
            BtnSubmit.Text = StrValidation;
        }
        else
        {
            // On postbacks the client resizeObject script is queued again.
            ScriptManager.RegisterStartupScript(Page, Page.GetType(), "jsCall", "resizeObject();", true);
        }
    }

    /// <summary>
    /// Edit, Delete, Help and Exit only mark the event handled and do nothing else.
    /// </summary>
    private void UtilityBar_Edit(object sender, UtilityBarEditArgs e)
    {
        #region Set Down
        e.handled = true;
        #endregion
    }

    #region utilitybarevent
    //UtitilityBar Event to handle Save.
    private void UtilityBar_Save(object sender, UtilityBarSaveArgs e)
    {
        // The comment is copied before validation, so the hidden field holds it even when
        // validation fails and the save is skipped.
        hdnLoginComments.Value = txtComment.Text;
        if (!Page.IsValid)
        {
            e.handled = false;
            return;
        }
        ReturnMessage = "";

        // The order is: begin a transaction, SaveData, then commit on a nonzero record id or roll
        // back otherwise. The audit-trail entry is written only after a commit.
        iERP_DataLayer iERPDL = new iERP_DataLayer();
        iERPDL.DataBeginTran();
        e.handled = SaveData(iERPDL);
        if (e.handled)
        {
            iERPDL.DataCommitTran();
            iERPUtilityBar1.GenFunction.UpdateUserAuditTrial(Session["UserId"].ToString(), ReturnMessage + " " + hdnLoginComments.Value);
            ((TextBox)iERPUtilityBar1.FindControl("txtComments")).Text = string.Empty;
            iERPUtilityBar1.GenFunction.AlertUser(ReturnMessage, this.Page);
        }
        else
        {
            iERPDL.DataRollback();
            iERPUtilityBar1.GenFunction.AlertUser("Operation Failed  !!", this.Page);
        }
        // The record key and message are reset whatever the outcome.
        hdnRecordKeyId.Value = "0";
        ReturnMessage = "";
        iERPDL = null;
    }

    //UtitilityBar Event to handle Delete.
    private void UtilityBar_Delete(object sender, UtilityBarDeleteArgs e)
    {
        e.handled = true;
    }

    //UtitilityBar Event to handle Help.
    private void UtilityBar_Help(object sender, UtilityBarHelpArgs e)
    {
        e.handled = true;
    }

    //UtitilityBar Event to handle Print.
    private void UtilityBar_Print(object sender, UtilityBarPrintArgs e)
    {
        #region Set Down
        // The print handler is marked handled before the report is built.
        e.handled = true;
        #endregion

        // OnPrintReport can return early on a bad date range or when no channel is checked, but
        // the submit button is still enabled and its text still set to "Enabled".
        OnPrintReport();
        BtnSubmit.Enabled = true;
        BtnSubmit.Text = "Enabled";
    }

    //UtitilityBar Event to handle Refresh.
    private void UtilityBar_Refresh(object sender, UtilityBarRefreshArgs e)
    {
        //Handle your Custom Refresh Operation Here
        cmbInstrument.SelectedIndex = 0;

        // The instrument list goes back to index 0 and BindData then loads the parameter grid for
        // that item's value. The window returns to yesterday-to-now and the time and duration
        // lists return to their first entries.
        BindData();
        txtFromDate.Text = iERPUtilityBar1.GenFunction.FormatDate(DateTime.Now.AddDays(-1));
        txtToDate.Text = iERPUtilityBar1.GenFunction.FormatDate(System.DateTime.Now);
        cmbFromHours.SelectedIndex = 0;
        cmbFromMins.SelectedIndex = 0;
        cmbToHours.SelectedIndex = 0;
        cmbToMins.SelectedIndex = 0;
        cmbDuration.SelectedIndex = 0;
        e.handled = true;
    }

    //UtitilityBar Event to handle Exit.
    private void UtilityBar_Exit(object sender, UtilityBarExitArgs e)
    {
        #region Set Down
        e.handled = true;
        #endregion
    }
    #endregion
    //Public function to clear control value of Utility bar region.
    private void ClearData(Control cRoot)
    {
        // Delegates clearing of cRoot and its controls to ClearAllControl.
        iERPUtilityBar1.GenFunction.ClearAllControl(cRoot, this.Page);
    }

    /// <summary>
    /// Returns the posted hdnRecordKeys value unchanged.
    /// </summary>
    private string CollectRecordKeys()
    {
        string RecordKeys = "";
        RecordKeys = hdnRecordKeys.Value;
        return RecordKeys;
    }
    /// <summary>
    /// Types are matched with GetType() ==, so subclasses of TextBox or HiddenField are skipped.
    /// Child controls are not visited, and a null control is ignored.
    /// </summary>
    protected void clearControls(Control ctr)
    {
        if (ctr != null)
        {
            if (ctr.GetType() == typeof(System.Web.UI.WebControls.TextBox))
            {
                ((System.Web.UI.WebControls.TextBox)ctr).Text = "";
            }
            if (ctr.GetType() == typeof(System.Web.UI.WebControls.HiddenField))
            {
                ((System.Web.UI.WebControls.HiddenField)ctr).Value = "0";
            }
        }
    }
    
    private void setUtilityInfo()
    {
        // BookType must be in the query string, and the array from getBookMainInfo needs at least
        // four elements, since the caption comes from element 3.
        string[] strRecArray = iERPUtilityBar1.GenFunction.getBookMainInfo(Request.QueryString["BookType"].ToString());
        iERPUtilityBar1.BookType = Request.QueryString["BookType"].ToString();
        iERPUtilityBar1.Caption = strRecArray[3].ToString();
    }

    /// <summary>
    /// Saves DataLog for current selection Details.
    /// </summary>
    /// <param name="EDEL">iERP_DataLayer object</param>
    /// <returns>returns true if succeed and false if failed.</returns>
    private bool SaveData(iERP_DataLayer EDEL)
    {
        // The values are written into hidden fields before the page itself is handed to
        // ExecuteUpdateData together with the procedure name.
        bool blnSave = false;

        // The log type is "D". ReviewedApproved becomes R for DL and A for RL; for any other
        // LogType the posted value is kept.
        hdnLogType.Value = "D";
        if (Request.QueryString["LogType"].ToString() == "DL")
        {
            hdnReviewedApproved.Value = "R";
        }
        else if (Request.QueryString["LogType"].ToString() == "RL")
        {
            hdnReviewedApproved.Value = "A";
        }
        // The date text, hour and minute are joined, for example hours "08" and minutes "30" give
        // "<date> 08:30". Convert.ToDateTime parses this with the current culture, throws
        // FormatException on unreadable text, and the result is rewritten as dd/MM/yyyy HH:mm.
        hdnFromDateTime.Value = Convert.ToDateTime(txtFromDate.Text + " " + cmbFromHours.Text + ":" + cmbFromMins.Text).ToString("dd/MM/yyyy HH:mm");
        hdnToDateTime.Value = Convert.ToDateTime(txtToDate.Text + " " + cmbToHours.Text + ":" + cmbToMins.Text).ToString("dd/MM/yyyy HH:mm");
        // Assigning this again means any value a caller put in hdnLoginComments is replaced by
        // txtComment.Text before the save.
        hdnLoginComments.Value = txtComment.Text;
        long lngRecID = 0;
        // ExecuteUpdateData fills ReturnMessage by ref. A nonzero id means success; 0 leaves
        // blnSave false, and the caller then rolls back.
        lngRecID = EDEL.ExecuteUpdateData(EDEL, this.Page, true, "EquipmentMasterLogReviewApprove_Manage", iERPUtilityBar1.PageMode, ref ReturnMessage);

        if (lngRecID != 0) { blnSave = true; }

        return blnSave;
    }

    /// <summary>
    /// Returns the selected instrument id as a number, for use in query text.
    /// </summary>
    private string InstrumentIdForQuery()
    {
        // TryParse leaves 0 for empty or non-numeric values, so the text built into the Exec
        // strings is a whole number, or "0" when nothing parses.
        long lngInstrumentId = 0;
        long.TryParse(cmbInstrument.SelectedValue, out lngInstrumentId);
        return lngInstrumentId.ToString();
    }

    private void OnPrintReport()
    {
        bool isChannelChecked = false;
        // Only the date parts are compared, so the hours and minutes are not checked: the same
        // date with a later from-hour passes.
        if (Convert.ToDateTime(txtFromDate.Text) > Convert.ToDateTime(txtToDate.Text))
        {
            iERPUtilityBar1.GenFunction.AlertUser("Invalid Date Range...", this.Page);
            return;
        }
        string strChannelNo = "";
        int iTotalChannel = 0;
        foreach (GridViewRow gvrow in GVDeviceParameter.Rows)
        {
            // A row without a chkRecordId control makes the cast return null, and cb.Checked then
            // throws.
            CheckBox cb = (CheckBox)gvrow.FindControl("chkRecordId");
            if (cb.Checked)
            {
                isChannelChecked = true;
                strChannelNo = strChannelNo + "," + (gvrow.RowIndex + 1);
                iTotalChannel = iTotalChannel + 1;
            }
        }
        if (!isChannelChecked)
        {
            // This uses a raw script block that alerts and then calls CloseWindow, whereas
            // ibtGraph_Click uses AlertUser for the same case.
            string script = "<script language='javascript' type='text/javascript'>alert('Select Atleast One Channel...');  CloseWindow();</script>";
            ClientScript.RegisterStartupScript(this.GetType(), "myscript", script);
            return;
        }

        strChannelNo = strChannelNo + ",";

        // A random number from 0 to 999 is added to the viewer URL as RND.
        System.Random RandomClass = new Random();
        int iRandomNo = RandomClass.Next(0, 1000);
        string url = "";

        url = url + "../ReportViewer.aspx";
        url = url + "?RND=" + iRandomNo.ToString();
        // The equipment type comes from the EquipmentType column of EquipmentMaster_ListData for
        // the numeric instrument id, and it selects REPORTID below.
        string EquType = iERPUtilityBar1.GenFunction.RecordFind("Exec EquipmentMaster_ListData " + InstrumentIdForQuery(), "EquipmentType");

        #region H.T/D.C/Crack Indicator - TemplateReport
        // For the first report type, exact type codes are matched in order and the first matching
        // branch adds its REPORTID. If nothing matches, no REPORTID is added.
        if (cmbReportType.SelectedIndex == 0)
        {
            
            if (EquType.Equals("DCT1T1") || EquType.Equals("DCT2T2") || EquType.Equals("DCT3T3") || EquType.Equals("DCT4T4") || EquType.Equals("HCT1H1") || EquType.Equals("HCT2H2") || EquType.Equals("HCT3H3") || EquType.Equals("HCT4H4"))
            {
                url = url + "&REPORTID=9";
            }
            else if (EquType.Equals("DCT5T5") || EquType.Equals("DCT6T6") || EquType.Equals("DCT7T7") || EquType.Equals("DCT8T8") || EquType.Equals("HCT5H5") || EquType.Equals("HCT6H6") || EquType.Equals("HCT7H7") || EquType.Equals("HCT8H8"))
            {
                url = url + "&REPORTID=19";
            }
            else if (EquType.Equals("DCT9T9") || EquType.Equals("DCT10T10") || EquType.Equals("HCT9H9") || EquType.Equals("HCT10H10"))
            {
                url = url + "&REPORTID=20";
            }
            else if (EquType.Contains("CIT"))
            {
                url = url + "&REPORTID=21";
            }
            else if (EquType.Equals("PST1") || EquType.Equals("PST2") || EquType.Equals("PST3") || EquType.Equals("PST4"))
            {
                url = url + "&REPORTID=22";
            }
            else if (EquType.Equals("PST1H1") || EquType.Equals("PST2H2") || EquType.Equals("PST3H3") || EquType.Equals("PST4H4"))
            {
                url = url + "&REPORTID=23";
            }
            else if (EquType.Equals("TCT1") || EquType.Equals("TCT2") || EquType.Equals("TCT3") || EquType.Equals("TCT4"))
            {
                url = url + "&REPORTID=31";
            }
            else if (EquType.Equals("COT1H1") || EquType.Equals("COT2H2") || EquType.Equals("COT3H3") || EquType.Equals("COT4H4") || EquType.Equals("COT1"))
            {
                url = url + "&REPORTID=36";
            }
        }
        #endregion
        #region TABULAR FORMAT - TemplateReport
        else
        {
            // For the tabular report, the HC or DC substring test runs before the CI test, so a
            // type containing both gets 32. ParameterType=B is added whether or not a REPORTID
            // matched.
            if (EquType.Contains("HC") || EquType.Contains("DC"))
            {
                url = url + "&REPORTID=32";
            }
            else if (EquType.Contains("CI"))
            {
                url = url + "&REPORTID=33";
            }

            url = url + "&ParameterType=B";
        }
        #endregion

        // The remaining viewer parameters are fixed: the report query name, empty placeholders,
        // orientation 0, one copy, and collate and print mode off.
        url = url + "&REPORTQUERY=" + "EquipmentMasterLog_rpt" + "";              
        url = url + "&REPORTCOLUMNQUERY=";

        // The report dates use dd-MMM-yyyy HH:mm, not the dd/MM/yyyy HH:mm format that SaveData
        // writes.
        url = url + "&REPORTFROMDATE=" + Convert.ToDateTime(txtFromDate.Text + "  " + cmbFromHours.Text + ":" + cmbFromMins.Text).ToString("dd-MMM-yyyy HH:mm");
        url = url + "&REPORTTODATE=" + Convert.ToDateTime(txtToDate.Text + "  " + cmbToHours.Text + ":" + cmbToMins.Text).ToString("dd-MMM-yyyy HH:mm");
        url = url + "&RECORDKEYS=";
        url = url + "&SEARCHVALUE=";
        url = url + "&PRINTERNAME=";
        url = url + "&PAPERSIZE=";
        url = url + "&ORIENTATION=" + 0;
        url = url + "&NOCOPIES=" + 1;
        url = url + "&COLLATE=" + "false";
        url = url + "&PRINTMODE=" + "false";
        url = url + "&STATUS=";
        // The output kind is read from the ReportOutPut column and upper-cased, using the page's
        // own GenFunction.
        url = url + "&PRINTOUTPUT=" + GenFunction.RecordFind("Exec ProjectReports_ListData 9", "ReportOutPut").ToUpper();
        // EquipmentName carries the list item's value, while InstrumentName carries its display
        // text.
        url = url + "&EquipmentName=" + cmbInstrument.SelectedValue;
        url = url + "&InstrumentName=" + cmbInstrument.SelectedItem.Text;

        url = url + "&FilterParameter=";
        url = url + "&Channel=" + strChannelNo;
        url = url + "&TotalChannel=" + iTotalChannel.ToString();
        // An empty duration selection is sent as 0.
        if (cmbDuration.SelectedValue == String.Empty)
        {
            url = url + "&Duration=" + 0;
        }
        else
        {
            url = url + "&Duration=" + cmbDuration.SelectedValue;
        }

        // ReviewApproveType follows the same 0/1/2 mapping as GetDataLog. RL also sends
        // ReviewedApproved=R, AL sends A, and DL sends neither.
        url = url + "&LogType=" + "D";
        if (Request.QueryString["LogType"].ToString() == "DL")
        {
            url = url + "&ReviewApproveType=" + 0;
        }
        else if (Request.QueryString["LogType"].ToString() == "RL")
        {
            url = url + "&ReviewApproveType=" + 1;
            url = url + "&ReviewedApproved=" + "R";
        }
        else if (Request.QueryString["LogType"].ToString() == "AL")
        {
            url = url + "&ReviewApproveType=" + 2;
            url = url + "&ReviewedApproved=" + "A";
        }
        // The session's report document is cleared before the viewer window is opened.
        Session["reportDocument"] = null;

        try
        {
            // The report opens in a new window through a registered window.open script. Any
            // exception during registration is swallowed, so the click ends without an error
            // message.
            ScriptManager.RegisterClientScriptBlock(this.Page, this.Page.GetType(), "Windowopen", "window.open('" + url + "','_blank', 'top=20,left=20,title=no,scrollbars=yes,resizable=yes,status=yes');", true);
        }
        catch
        {
        }
    }
    #endregion
    #region GraphPlotting
    protected void ibtGraph_Click(object sender, ImageClickEventArgs e)
    {
        // The zoom state is reset before drawing. PlotGraph sets both values to the row count only
        // when data comes back, so with no rows they stay "0".
        Session["GraphZoom"] = "0";
        Session["GraphCount"] = "0";
        bool isChannelChecked = false;
        // The checks are the same as in OnPrintReport, but the missing-channel case is reported
        // through AlertUser.
        if (Convert.ToDateTime(txtFromDate.Text) > Convert.ToDateTime(txtToDate.Text))
        {
            iERPUtilityBar1.GenFunction.AlertUser("Invalid Date Range...", this.Page);
            return;
        }
        string strChannelNo = "";
        int iTotalChannel = 0;
        foreach (GridViewRow gvrow in GVDeviceParameter.Rows)
        {
            CheckBox cb = (CheckBox)gvrow.FindControl("chkRecordId");
            if (cb.Checked)
            {
                isChannelChecked = true;
                strChannelNo = strChannelNo + "," + (gvrow.RowIndex + 1);
                iTotalChannel = iTotalChannel + 1;
            }
        }
        if (!isChannelChecked)
        {
            iERPUtilityBar1.GenFunction.AlertUser("Select Atleast One Channel...", this.Page);
            return;
        }
        strChannelNo = strChannelNo + ",";
        // After the chart markup is built, the client ShowPnlGraph script is queued to display the
        // graph panel.
        PlotGraph(strChannelNo);
        ScriptManager.RegisterClientScriptBlock(this.Page, this.Page.GetType(), "jsCall", "ShowPnlGraph();", true);
    }

    // drawing the chart
    public void PlotGraph(string strChannel)
    {
        try
        {
            // Strips the outer commas and splits, so ",1,3," becomes the channel numbers "1" and
            // "3".
            string[] Ch = strChannel.TrimStart(',').TrimEnd(',').Split(',');
            DataSet ds = new DataSet();
            ds = GetDataLog(strChannel);
            // If GetDataLog's query failed, the DataSet has no tables, and Tables[0] throws; the
            // outer catch reports that through AlertUser.
            if (ds.Tables[0].Rows.Count > 0)
            {
                // These are stored as ints, and the zoom handlers read them back with
                // Convert.ToInt32.
                Session["GraphCount"] = ds.Tables[0].Rows.Count;
                Session["GraphZoom"] = ds.Tables[0].Rows.Count;

                // The first draw shows every point, so zooming out (minus) is disabled and zooming
                // in (plus) is allowed.
                txtNoOfPlots.Text = ds.Tables[0].Rows.Count.ToString();
                imgbtnMinus.Enabled = false;
                imgbtnPlus.Enabled = true;

                try
                {
                    string strCategories = string.Empty;
                    string strCategoryArray = string.Empty;
                    string strDataset = string.Empty;
                    string[] strCHArray = new string[Ch.Length];
                    string[] strDataArray = new string[Ch.Length];
                    string isPS = "";


                    for (int i = 0; i < Ch.Length; i++)
                    {
                        // Channel n reads grid row n-1, for example channel 3 reads row index 2.
                        // Cell 7 equal to "0" puts the series on the primary axis (P), otherwise
                        // the secondary (S); cell 6 gives the series name and cell 8 the colour
                        // with '#' removed.
                        if (GVDeviceParameter.Rows[Convert.ToInt16(Ch[i]) - 1].Cells[7].Text == "0")
                        {
                            isPS = "P";
                        }
                        else
                        {
                            isPS = "S";
                        }
                        strCHArray[i] = "<dataset seriesName='" + GVDeviceParameter.Rows[Convert.ToInt16(Ch[i]) - 1].Cells[6].Text + "' color='" + GVDeviceParameter.Rows[Convert.ToInt16(Ch[i]) - 1].Cells[8].Text.Replace("#", "") + "'  parentYAxis='" + isPS + "'  renderAs='Line' lineThickness='3'>";
                    }
                    // The chart root starts with numVisiblePlot equal to the row count, the
                    // company name as caption, and the instrument and time window as subcaption.
                    strCategories = "<chart bgColor='ffffff'  showToolTip='0'  useRoundEdges='1' palette='2' showValues='0' divLineDecimalPrecision='1' limitsDecimalPrecision='1' PYAxisName='Primary' SYAxisName='Secondary' numberPrefix='' formatNumberScale='0' labelDisplay='AUTO' useEllipsesWhenOverflow='0' drawAnchors ='1' numVisiblePlot='" + ds.Tables[0].Rows.Count + "' caption='" + Convert.ToString(Session["CompanyName"]) + "' subCaption='Instrument Name : " + cmbInstrument.SelectedItem.Text + " From " + GenFunction.FormatNullableDateTimeWithOutSec(txtFromDate.Text + " " + cmbFromHours.Text + ":" + cmbFromMins.Text) + " To :" + GenFunction.FormatNullableDateTimeWithOutSec(txtToDate.Text + " " + cmbToHours.Text + ":" + cmbToMins.Text) + "'   >";
                    // There is one category label per row. The categories element opens on the
                    // first pass and closes on the last, so a single row does both in one pass.
                    for (int j = 0; j < ds.Tables[0].Rows.Count; j++)
                    {
                        if (j == 0)
                        {
                            strCategoryArray += "   <categories>";
                        }
                        strCategoryArray += "<category label = '" + GenFunction.FormatNullableDateTimeWithOutSec(ds.Tables[0].Rows[j]["LogDateTime"].ToString()) + "'/>";
                        if (j == ds.Tables[0].Rows.Count - 1)
                        {
                            strCategoryArray += "   </categories>";
                        }
                        for (int k = 0; k < Ch.Length; k++)
                        {
                            // Each channel takes its value from column SensorValue<n>, for example
                            // SensorValue3. strDataArray entries start null, and concatenating
                            // null with a string yields the string.
                            strDataArray[k] = strDataArray[k] + "<set anchorAlpha='1' value = '" + ds.Tables[0].Rows[j]["SensorValue" + Ch[k]] + "'/>";
                        }
                    }

                    // The pieces are joined as chart header, categories, one dataset per channel
                    // in selection order, and then the closing chart tag.
                    strCategories = strCategories + strCategoryArray;

                    for (int l = 0; l < Ch.Length; l++)
                    {
                        strDataset = strDataset + strCHArray[l] + strDataArray[l] + "</dataset>";
                    }

                    strCategories = strCategories + strDataset;

                    strCategories = strCategories + "</chart>";

                    // The XML goes to ..\FusionCharts\<UserId>.xml. It is deleted and rewritten on
                    // each plot, and the replot, reset and zoom handlers load this same file.
                    string strUserId = Session["UserId"].ToString();


                    if (File.Exists(Server.MapPath("..\\FusionCharts\\" + strUserId + ".xml")))
                    {
                        File.Delete(Server.MapPath("..\\FusionCharts\\" + strUserId + ".xml"));
                    }
                    StreamWriter strm = System.IO.File.CreateText(Server.MapPath("..\\FusionCharts\\" + strUserId + ".xml"));
                    strm.Write(strCategories);
                    strm.Close();

                    string res = "";

                    // A new GUID on the XML URL makes each render request a distinct URL.
                    // Postbacks use RenderChartHTML and first loads use RenderChart, with the size
                    // taken from hdnGWidth and hdnGHeight.
                    if (IsPostBack)
                    {
                        res = FusionCharts.RenderChartHTML("../FusionCharts/ScrollCombiDY2D.swf", "../FusionCharts/" + strUserId + ".xml?" + System.Guid.NewGuid().ToString(), strCategories, "chart1", hdnGWidth.Value, hdnGHeight.Value, false);
                    }
                    else
                    {
                        res = FusionCharts.RenderChart("../FusionCharts/ScrollCombiDY2D.swf", "../FusionCharts/" + strUserId + ".xml?" + System.Guid.NewGuid().ToString(), strCategories, "chart1", hdnGWidth.Value, hdnGHeight.Value, false, false);
                    }

                    // Earlier chart markup is removed before the new chart is added.
                    Panel1.Controls.Clear();
                    Panel1.Controls.Add(new LiteralControl(res));
                }
                catch (Exception ex)
                {
                    // This inner catch reports errors while building, writing or rendering the
                    // chart; the outer catch reports errors from fetching the data.
                    iERPUtilityBar1.GenFunction.AlertUser(ex.Message, this.Page);
                }
            }
            else
            {
                // With no rows, no chart is drawn and the zoom session values stay at "0".
                iERPUtilityBar1.GenFunction.NoRecordFound(this.Page);
            }
        }
        catch (Exception ex)
        {
            iERPUtilityBar1.GenFunction.AlertUser(ex.Message, this.Page);
        }
    }

    #endregion
    #region funGetDataLog
    /// <summary>
    /// To Get a DataLog
    /// </summary>
    /// <param name="Channel">Selected channel numbers, comma separated</param>
    /// <returns>Returns a DataSet</returns>
    private DataSet GetDataLog(string Channel)
    {
        iERP_DataLayer iERPDL = new iERP_DataLayer();
        System.Data.DataSet esds = new System.Data.DataSet();
        SqlParameter[] qsaParam = new SqlParameter[7];

        try
        {
            qsaParam[0] = new SqlParameter("@qsrReportFromDate", SqlDbType.DateTime);
            // The formatted date string is assigned to a DateTime-typed parameter, and SqlClient
            // converts it when the procedure runs.
            qsaParam[0].Value = Convert.ToDateTime(txtFromDate.Text + " " + cmbFromHours.Text + ":" + cmbFromMins.Text).ToString("dd-MMM-yyyy HH:mm");

            qsaParam[1] = new SqlParameter("@qsrReportToDate", SqlDbType.DateTime);
            qsaParam[1].Value = Convert.ToDateTime(txtToDate.Text + " " + cmbToHours.Text + ":" + cmbToMins.Text).ToString("dd-MMM-yyyy HH:mm");
            qsaParam[2] = new SqlParameter("@qsrEquipmentName", SqlDbType.VarChar, 10);
            qsaParam[2].Value = cmbInstrument.SelectedValue;

            qsaParam[3] = new SqlParameter("@qsrFilterParameter", SqlDbType.VarChar, 100);
            qsaParam[3].Value = "";

            qsaParam[4] = new SqlParameter("@qsrDuration", SqlDbType.VarChar, 10);
            qsaParam[4].Value = cmbDuration.SelectedValue;

            qsaParam[5] = new SqlParameter("@qsrReviewApproveType", SqlDbType.Int);
            // ReviewApproveType is 0 for DL, 1 for RL and 2 for AL; for any other LogType no value
            // is assigned.
            if (Request.QueryString["LogType"].ToString() == "DL")
            {
                qsaParam[5].Value = "0";
            }
            else if (Request.QueryString["LogType"].ToString() == "RL")
            {
                qsaParam[5].Value = "1";
            }
            else if (Request.QueryString["LogType"].ToString() == "AL")
            {
                qsaParam[5].Value = "2";
            }

            // The channel list is passed in the same comma-wrapped form, for example ",1,3,".
            qsaParam[6] = new SqlParameter("@qsrChannel", SqlDbType.VarChar, 4000);
            qsaParam[6].Value = Channel.ToString();

            // Any exception is swallowed, and the caller receives the empty DataSet with no
            // tables.
            esds = iERPDL.GetDataSet("EquipmentMasterLog_rpt", qsaParam);
        }
        catch
        {
        }
        finally
        {
            iERPDL = null;
        }
        return esds;
    }

    protected void EmptyGridFix(GridView grdView)
    {
        // Applies only when the grid bound zero rows from a DataSet or DataTable; any other source
        // type returns without changes.
        if (grdView.Rows.Count == 0 && grdView.DataSource != null)
        {
            DataTable tableNew;
            if (grdView.DataSource is DataSet)
            {
                tableNew = ((DataSet)grdView.DataSource).Tables[0].Clone();
            }
            else if (grdView.DataSource is DataTable)
            {
                tableNew = ((DataTable)grdView.DataSource).Clone();
            }
            else
            {
                return;
            }

            // One blank row is bound using the cloned schema, then hidden and emptied, so the grid
            // still renders its header row.
            tableNew.Rows.Add(tableNew.NewRow());
            grdView.DataSource = tableNew;
            grdView.DataBind();
            grdView.Rows[0].Visible = false;
            grdView.Rows[0].Controls.Clear();
        }


        // After the first block DataSource is non-null, so this second check applies only to a
        // grid holding one row with no data source. It hides that row when every cell's text is
        // empty.
        if (grdView.Rows.Count == 1 && grdView.DataSource == null)
        {
            bool blankrow = true;
            for (int i = 0; i < grdView.Rows[0].Cells.Count; i++)
            {
                if (grdView.Rows[0].Cells[i].Text != string.Empty)
                {
                    blankrow = false;
                }
            }
            if (blankrow)
            {
                grdView.Rows[0].Visible = false;
                grdView.Rows[0].Controls.Clear();
            }
        }
    }
    #endregion
    #region Private functions
    private void BindData()
    {
        try
        {
            System.Data.DataSet tempds = new System.Data.DataSet();
            tempds = GridDataSource();
            GVDeviceParameter.DataSource = tempds;
            // The dataset is kept in the session as GATempData. After binding, every row's
            // checkbox is ticked, so all channels start selected.
            Session.Add("GATempData", tempds);
            GVDeviceParameter.DataBind();
            foreach (GridViewRow gvrow in GVDeviceParameter.Rows)
            {
                CheckBox cb = (CheckBox)gvrow.FindControl("chkRecordId");
                cb.Checked = true;
            }
        }
        catch (Exception ex)
        {
            GenFunction.AlertUser(ex.Message.ToString(), this.Page);
        }
    }

    private System.Data.DataSet GridDataSource()
    {
        iERP_DataLayer iERPDL = new iERP_DataLayer();
        System.Data.DataSet tempds = new System.Data.DataSet();
        System.Data.SqlClient.SqlParameter[] arrParam = new System.Data.SqlClient.SqlParameter[1];
        try
        {
            arrParam[0] = new System.Data.SqlClient.SqlParameter("@EquipmentMasterId", System.Data.SqlDbType.BigInt);
            // The selected value is passed as a BigInt parameter and converted when the procedure
            // runs.
            arrParam[0].Value = cmbInstrument.SelectedValue;

            tempds = iERPDL.GetDataSet("EquipmentMasterParameter_ListData", arrParam);
            // The background image is cleared and then set to the placeholder image when the
            // instrument has no parameters.
            PanelSearchEntry.BackImageUrl = ""; 
            if (tempds.Tables[0].Rows.Count == 0)
            {
                PanelSearchEntry.BackImageUrl = "~/Images/GrigImage.PNG";
            }
        }
        catch (Exception ex)
        {
            GenFunction.AlertUser(ex.Message.ToString(), this.Page);
        }
        finally
        {
            iERPDL = null;
        }

        return tempds;
    }
    #endregion
    protected void cmbInstrument_SelectedIndexChanged(object sender, EventArgs e)
    {
        string MINLogDateTime = "";
        string revMINLogDateTime = "";
        string revMAXLogDateTime = "";
        // The first list item is ignored, so selecting it changes nothing.
        if (cmbInstrument.SelectedIndex > 0)
        {
            try
            {
                // DL reads the earliest log time with flag 0. RL reads both the earliest and the
                // latest with flag 1. AL reads nothing and leaves the dates as they are.
                if (Request.QueryString["LogType"].ToString() == "DL")
                {
                    MINLogDateTime = iERPUtilityBar1.GenFunction.RecordFind("Exec EquipmentMasterLog_LogDateTime_Populate " + InstrumentIdForQuery() + ",0", "MINLogDateTime");
                }
                else if (Request.QueryString["LogType"].ToString() == "RL")
                {
                    revMINLogDateTime = iERPUtilityBar1.GenFunction.RecordFind("Exec EquipmentMasterLog_LogDateTime_Populate " + InstrumentIdForQuery() + ",1", "MINLogDateTime");
                    revMAXLogDateTime = iERPUtilityBar1.GenFunction.RecordFind("Exec EquipmentMasterLog_LogDateTime_Populate " + InstrumentIdForQuery() + ",1", "MAXLogDateTime");
                }
                if (MINLogDateTime != "")
                {
                    txtFromDate.Text = iERPUtilityBar1.GenFunction.FormatNullableDate(MINLogDateTime);
                    // "HH" and "mm" give two-digit text such as "08" and "05". If a value is not
                    // in the list, SelectedValue throws ArgumentOutOfRangeException, and the empty
                    // catch below then also skips BindData.
                    cmbFromHours.SelectedValue = Convert.ToDateTime(MINLogDateTime).ToString("HH");
                    cmbFromMins.SelectedValue = Convert.ToDateTime(MINLogDateTime).ToString("mm");
                }
                // RL fills both ends of the window from the log and locks the To date.
                if (revMINLogDateTime != "" && revMAXLogDateTime != "")
                {
                    txtFromDate.Text = iERPUtilityBar1.GenFunction.FormatNullableDate(revMINLogDateTime);
                    cmbFromHours.SelectedValue = Convert.ToDateTime(revMINLogDateTime).ToString("HH");
                    cmbFromMins.SelectedValue = Convert.ToDateTime(revMINLogDateTime).ToString("mm");

                    txtToDate.Text = iERPUtilityBar1.GenFunction.FormatNullableDate(revMAXLogDateTime);
                    cmbToHours.SelectedValue = Convert.ToDateTime(revMAXLogDateTime).ToString("HH");
                    cmbToMins.SelectedValue = Convert.ToDateTime(revMAXLogDateTime).ToString("mm");

                    txtToDate.Enabled = false;
                }

                // The From fields are disabled first and then adjusted by mode. AL re-enables them
                // and leaves the To fields' enabled state as it was.
                txtFromDate.Enabled = false;
                cmbFromHours.Enabled = false;
                cmbFromMins.Enabled = false;
                if (Request.QueryString["LogType"].ToString() == "DL")
                {
                    txtToDate.Enabled = true;
                    cmbToHours.Enabled = true;
                    cmbToMins.Enabled = true;
                }
                else if (Request.QueryString["LogType"].ToString() == "RL")
                {
                    txtToDate.Enabled = false;
                    cmbToHours.Enabled = false;
                    cmbToMins.Enabled = false;
                }
                else if (Request.QueryString["LogType"].ToString() == "AL")
                {
                    txtFromDate.Enabled = true;
                    cmbFromHours.Enabled = true;
                    cmbFromMins.Enabled = true;
                }
                // The submit button is hidden again until BtnPrint1_Click, and the channel grid
                // reloads with every row checked.
                BtnSubmit.Visible = false;
                BindData();
            }
            catch { }
        }
    }
    protected void btnUnload_Click(object sender, EventArgs e)
    {
        // Context.Items lives only for the current request, so this affects only code later in
        // this request.
        Context.Items["DBType"] = "0";
    }
    protected void imgbtnMinus_Click(object sender, ImageClickEventArgs e)
    {
        imgbtnPlus.Enabled = true;
        try
        {
            // Zooming out doubles the visible points, for example 50 becomes 100. The chart is
            // replotted before the enable check.
            Session["GraphZoom"] = (Convert.ToInt32(Session["GraphZoom"]) * 2).ToString();
            txtNoOfPlots.Text = (Session["GraphZoom"]).ToString();
            imgbtnReplot_Click(sender, e);
            // With 100 rows, a zoom of 100 keeps minus enabled; the next press gives 200, which
            // exceeds the count and disables it.
            if (Convert.ToInt32(Session["GraphZoom"]) > Convert.ToInt32(Session["GraphCount"]))
            {
                imgbtnMinus.Enabled = false;
            }
            else
            {
                imgbtnMinus.Enabled = true;
            }
            ScriptManager.RegisterClientScriptBlock(this.Page, this.Page.GetType(), "jsCall", "ShowPnlGraph();", true);
        }
        catch (Exception)
        {
            // Rethrows unchanged and keeps the original stack trace.
            throw;
        }
    }
    protected void imgbtnPlus_Click(object sender, ImageClickEventArgs e)
    {
        imgbtnMinus.Enabled = true;
        try
        {
            // Integer division rounds up when halving: 101 gives 51 and 10 gives 5. At 5 or below,
            // plus is disabled and the box shows 5 while the session keeps the smaller value; for
            // example 6 gives 3 in the session but 5 on screen.
            Session["GraphZoom"] = ((Convert.ToInt32(Session["GraphZoom"]) + 1) / 2).ToString();
            if (Convert.ToInt32(Session["GraphZoom"]) <= 5)
            {
                imgbtnPlus.Enabled = false;
                txtNoOfPlots.Text = "5";
            }
            else
            {
                imgbtnPlus.Enabled = true;
                txtNoOfPlots.Text = (Session["GraphZoom"]).ToString();
            }
            imgbtnReplot_Click(sender, e);
            ScriptManager.RegisterClientScriptBlock(this.Page, this.Page.GetType(), "jsCall", "ShowPnlGraph();", true);
        }
        catch (Exception)
        {
            throw;
        }
    }
    protected void imgbtnReSet_Click(object sender, ImageClickEventArgs e)
    {
        try
        {
            // The axis limits go back to 0, and the visible-point count and zoom return to the
            // full row count from GraphCount.
            txtPLL.Text = "0";
            txtPUL.Text = "0";
            txtSLL.Text = "0";
            txtSUL.Text = "0";
            txtNoOfPlots.Text = (Session["GraphCount"]).ToString();
            imgbtnMinus.Enabled = false;
            imgbtnPlus.Enabled = true;
            Session["GraphZoom"] = Session["GraphCount"];
            string strUserId = Session["UserId"].ToString();
            XmlDocument doc = new XmlDocument();
            // With no resolver, external entities and DTDs are not fetched while loading.
            doc.XmlResolver = null;
            // The file must already exist from PlotGraph; otherwise Load throws, and the exception
            // is rethrown.
            doc.Load(Server.MapPath("..\\FusionCharts\\" + strUserId + ".xml"));
            XmlNodeList node = doc.GetElementsByTagName("chart");
            // XmlAttributeCollection.Append replaces an existing attribute of the same name, so
            // repeated resets or replots do not duplicate attributes.
            foreach (XmlNode xn in node)
            {
                XmlAttribute attr1 = doc.CreateAttribute("numVisiblePlot");
                attr1.Value = (txtNoOfPlots.Text);
                xn.Attributes.Append(attr1);
                XmlAttribute attr2 = doc.CreateAttribute("PYAxisMinValue");
                attr2.Value = "0";
                xn.Attributes.Append(attr2);
                XmlAttribute attr3 = doc.CreateAttribute("PYAxisMaxValue");
                attr3.Value = "0";
                xn.Attributes.Append(attr3);
                XmlAttribute attr4 = doc.CreateAttribute("SYAxisMinValue");
                attr4.Value = "0";
                xn.Attributes.Append(attr4);
                XmlAttribute attr5 = doc.CreateAttribute("SYAxisMaxValue");
                attr5.Value = "0";
                xn.Attributes.Append(attr5);

            }
            doc.Save(Server.MapPath("..\\FusionCharts\\" + strUserId + ".xml"));
            string res = "";
            if (IsPostBack)
            {
                // An empty data string means the chart reads its XML from the file URL.
                res = FusionCharts.RenderChartHTML("../FusionCharts/ScrollCombiDY2D.swf", "../FusionCharts/" + strUserId + ".xml?" + System.Guid.NewGuid().ToString(), "", "chart1", hdnGWidth.Value, hdnGHeight.Value, false);
            }
            else
            {
                res = FusionCharts.RenderChart("../FusionCharts/ScrollCombiDY2D.swf", "../FusionCharts/" + strUserId + ".xml?" + System.Guid.NewGuid().ToString(), "", "chart1", hdnGWidth.Value, hdnGHeight.Value, false, false);
            }
            Panel1.Controls.Clear();
            Panel1.Controls.Add(new LiteralControl(res));
            ScriptManager.RegisterClientScriptBlock(this.Page, this.Page.GetType(), "jsCall", "ShowPnlGraph();", true);
        }
        catch (Exception)
        {
            throw;
        }
    }
    protected void imgbtnReplot_Click(object sender, ImageClickEventArgs e)
    {
        try
        {
            string strUserId = Session["UserId"].ToString();
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(Server.MapPath("..\\FusionCharts\\" + strUserId + ".xml"));
            XmlNodeList node = doc.GetElementsByTagName("chart");
            foreach (XmlNode xn in node)
            {
                XmlAttribute attr1 = doc.CreateAttribute("numVisiblePlot");
                // The plot count passes through TranslateNumber. Each axis's limit pair is written
                // only when both values are nonzero; otherwise the limits already in the file
                // stay, so a pair of 10 and 50 from an earlier replot survives an upper value of
                // 0.
                attr1.Value = GenFunction.TranslateNumber(txtNoOfPlots.Text);
                xn.Attributes.Append(attr1);
                if (GenFunction.TranslateNumber(txtPLL.Text) != "0" && GenFunction.TranslateNumber(txtPUL.Text) != "0")
                {
                    XmlAttribute attr2 = doc.CreateAttribute("PYAxisMinValue");
                    attr2.Value = GenFunction.TranslateNumber(txtPLL.Text);
                    xn.Attributes.Append(attr2);
                    XmlAttribute attr3 = doc.CreateAttribute("PYAxisMaxValue");
                    attr3.Value = GenFunction.TranslateNumber(txtPUL.Text);
                    xn.Attributes.Append(attr3);
                }
                if (GenFunction.TranslateNumber(txtSLL.Text) != "0" && GenFunction.TranslateNumber(txtSUL.Text) != "0")
                {
                    XmlAttribute attr4 = doc.CreateAttribute("SYAxisMinValue");
                    attr4.Value = GenFunction.TranslateNumber(txtSLL.Text);
                    xn.Attributes.Append(attr4);
                    XmlAttribute attr5 = doc.CreateAttribute("SYAxisMaxValue");
                    attr5.Value = GenFunction.TranslateNumber(txtSUL.Text);
                    xn.Attributes.Append(attr5);
                }
            }
            doc.Save(Server.MapPath("..\\FusionCharts\\" + strUserId + ".xml"));
            string res = "";
            
            if (IsPostBack)
            {
                res = FusionCharts.RenderChartHTML("../FusionCharts/ScrollCombiDY2D.swf", "../FusionCharts/" + strUserId + ".xml?" + System.Guid.NewGuid().ToString(), "", "chart1", hdnGWidth.Value, hdnGHeight.Value, false);
            }
            else
            {
                res = FusionCharts.RenderChart("../FusionCharts/ScrollCombiDY2D.swf", "../FusionCharts/" + strUserId + ".xml?" + System.Guid.NewGuid().ToString(), "", "chart1", hdnGWidth.Value, hdnGHeight.Value, false, false);
            }
            Panel1.Controls.Clear();
            Panel1.Controls.Add(new LiteralControl(res));
            ScriptManager.RegisterClientScriptBlock(this.Page, this.Page.GetType(), "jsCall", "ShowPnlGraph();", true);
        }
        catch (Exception)
        {
            throw;
        }
    }
    protected void imgbtnPrint_Click(object sender, ImageClickEventArgs e)
    {
        try
        {
            // The print button redraws the chart from the saved file with the current settings.
            imgbtnReplot_Click(sender, e);
            ScriptManager.RegisterClientScriptBlock(this.Page, this.Page.GetType(), "jsCall", "", true);
        }
        catch (Exception)
        {
            throw;
        }
    }

    protected void BtnSubmit_Click(object sender, EventArgs e)
    {
        // The user name comes from the session. The login panel is shown only when hdnShowHidePnl
        // is "1".
        txtUserName.Text = Convert.ToString(Session["LoginName"]);
        if (hdnShowHidePnl.Value == "1")
        {
            pnlLoginDetail.Visible = true;
        }
        else
        {
            pnlLoginDetail.Visible = false;
        }
    }

    protected void BtnPrint1_Click(object sender, EventArgs e)
    {
        // This runs only when an instrument beyond the first list item is selected. The submit
        // button is shown even if OnPrintReport then returns early.
        if (cmbInstrument.SelectedIndex > 0)
        {
            BtnSubmit.Visible = true;
            OnPrintReport();
        }
    }

    protected void btnSave1_Click(object sender, EventArgs e)
    {
        DataSet DS = new DataSet();
        iERP_DataLayer iERPDataLayer1 = new iERP_DataLayer();
        SqlParameter[] SPArray = new SqlParameter[17];
        string[] strErrorArrOut = new string[17];
        string[] strErrorArrIn = new string[17];
        // A password and a comment are both required before the credential check.
        if (txtPassword.Text.Trim() == "")
        {
            lblError.Text = "PLEASE ENTER PASSWORD !";
            txtPassword.Focus();
            return;
        }
        if (txtComment.Text.Trim() == "")
        {
            lblError.Text = "PLEASE ENTER COMMENT !";
            txtComment.Focus();
            return;
        }
        // The 17 input slots hold the encrypted login name, the plain login name, the encrypted
        // password and then empty strings. GetSQLParameterFromProcedure builds the procedure's
        // parameters from these slots.
        strErrorArrIn[0] = Cryptography.Encrypt(txtUserName.Text);
        strErrorArrIn[1] = txtUserName.Text;
        strErrorArrIn[2] = Cryptography.Encrypt(txtPassword.Text);
        for (int i = 3; i <= 16; i++)
        {
            strErrorArrIn[i] = "";
        }
        SPArray = iERPDataLayer1.GetSQLParameterFromProcedure("UserMaster_ReviewedApprovedLogin", strErrorArrIn);
        iERP_DataLayer iERPDL = null;
        try
        {
            // Output slot 0 equal to "1" proceeds to the save, and "0" shows the message in slot
            // 14. Any other value shows nothing.
            strErrorArrOut = iERPDataLayer1.ExecuteSPWithOutPut("UserMaster_ReviewedApprovedLogin", 3, 17, SPArray);

            if (strErrorArrOut[0].ToString() == "1")
            {

                // SaveData later overwrites this with txtComment.Text, so the audit entry carries
                // the dialog's comment.
                hdnLoginComments.Value = ((TextBox)iERPUtilityBar1.FindControl("txtComments")).Text;
                ReturnMessage = "";
                iERPDL = new iERP_DataLayer();
                // The save follows the same transaction, commit or rollback, and audit order as
                // UtilityBar_Save.
                iERPDL.DataBeginTran();

                if (SaveData(iERPDL))
                {
                    iERPDL.DataCommitTran();
                    iERPUtilityBar1.GenFunction.UpdateUserAuditTrial(Session["UserId"].ToString(), ReturnMessage + " " + hdnLoginComments.Value);
                    ((TextBox)iERPUtilityBar1.FindControl("txtComments")).Text = string.Empty;
                    iERPUtilityBar1.GenFunction.AlertUser(ReturnMessage, this.Page);    
                }
                else
                {
                    iERPDL.DataRollback();
                    iERPUtilityBar1.GenFunction.AlertUser("Operation Failed  !!", this.Page);
                }
                // The dialog fields are cleared and the panel hidden after either outcome of the
                // save.
                hdnRecordKeyId.Value = "0";
                pnlLoginDetail.Visible = false;
                txtComment.Text = "";
                txtUserName.Text = "";
                txtPassword.Text = "";               
                ReturnMessage = "";

                iERPDL = null;
            }
            else if (strErrorArrOut[0].ToString() == "0")
            {
                lblError.Text = (strErrorArrOut[14].ToString());
                txtPassword.Focus();
                return;
            }
        }
        catch (Exception ex)
        {
            // A rollback happens only if the transaction object exists, which is only after a
            // successful credential check.
            if (iERPDL != null) iERPDL.DataRollback();
            iERPUtilityBar1.GenFunction.AlertUser(ex.Message.ToString(), this.Page);
        }
        finally
        {
            SPArray = null;
            iERPDataLayer1 = null;            
        }
    }
    protected void btnClose1_Click(object sender, EventArgs e)
    {
        // Hides the login panel without clearing what was typed.
        pnlLoginDetail.Visible = false;
    }
}
