/*
 * Runs a web page where a user picks an equipment item, ticks its logged parameter channels and
 * sets a date-time range, then either draws a chart or is redirected to a report viewer with those
 * choices in the query string. Page_Load reads menu, search, database-type and log-type values
 * from the query string and attaches the utility bar's print, graph, help, refresh and exit
 * events. On first load it also seeds the dates and the equipment list. Choosing an equipment item
 * fills the parameter grid through BindData, which also rebuilds the parameter-type list from the
 * grid's first two rows. OnGraph and OnPrintReport both read the grid's ticked rows, so the grid
 * must be bound before either yields channels; OnGraph hands its selections over in session
 * entries.
 */
#region 自動生成された情報
using System;
using System.Data;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
#endregion

/// <summary>
/// Implementing IRequiresSessionState gives the page read-write session access, which it needs
/// because it writes menu, graph, channel and grid-data keys into Session.
/// </summary>
public class DataLog : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    protected HtmlHead Head1;
    protected AjaxControlToolkit.ToolkitScriptManager ToolkitScriptManager1;
    /// <summary>
    /// The print bar is used for more than buttons: its GenFunction and FillObject members format
    /// dates, fill the equipment list and show alerts.
    /// </summary>
    protected iERPDataLogPrintBar iERPDataLogPrintBar1;
    protected HtmlGenericControl divHeader;
    protected HiddenField hdnGWidth;
    protected HiddenField hdnGHeight;
    protected HiddenField hdnRecordKeyId;
    protected HiddenField hdnRecordIds;
    protected HiddenField hdnUserId;
    protected HiddenField hdnBusinessUnitId;
    protected HiddenField hdnBranchId;
    protected HiddenField hdnLoginComments;
    protected HiddenField hdnRecordKeys;
    protected HiddenField hdnGRowCount;
    protected HiddenField hdnLogType;
    protected HiddenField hdnReviewedApproved;
    protected HiddenField hdnFromDateTime;
    protected HiddenField hdnToDateTime;
    protected DropDownList cmbInstrument;
    protected ImageButton ibtGraph;
    protected Button btnUnload;
    protected TextBox txtFromDate;
    protected HtmlImage imgCal1;
    protected AjaxControlToolkit.CalendarExtender cal1;
    protected TextBox txtToDate;
    protected HtmlImage imgCal2;
    protected AjaxControlToolkit.CalendarExtender cal2;
    protected DropDownList cmbFromHours;
    protected DropDownList cmbFromMins;
    protected DropDownList cmbToHours;
    protected DropDownList cmbToMins;
    protected DropDownList cmbDuration;
    protected DropDownList cmbParameterType;
    protected DropDownList cmbReportType;
    protected GridView GVDeviceParameter;
    protected Panel PanelSearchEntry;
    protected HtmlGenericControl divChildBody;
    protected UpdatePanel uplChildBody;
    protected HtmlGenericControl divMainBody;
    protected ImageButton imgAttachClose;
    protected UserControl_ucChart ucChart1;
    protected Panel pnlGraph;
    protected HtmlGenericControl divGraph;
    protected UpdatePanel UpdatePanel2;
    protected HtmlForm Form1;

    /// <summary>
    /// Holds the access string from PageAccess; it is recomputed on every request and handed to the
    /// print bar.
    /// </summary>
    String PgAccess = "";
    /// <summary>
    /// Filled through the ref argument of ExecuteUpdateData in SaveData.
    /// </summary>
    String ReturnMessage = "";
    /// <summary>
    /// Being static, this value is shared by every request and session in the application, not just
    /// the current page instance; Page_Load overwrites it only for the DL and RL log types.
    /// </summary>
    public static string StrValidation = "";
    private GeneralFunction GenFunction = new GeneralFunction();
    private PopulateObject FillObject = new PopulateObject();

    /// <summary>
    /// The theme can only be assigned in PreInit or earlier; assigning Page.Theme later in the
    /// lifecycle throws InvalidOperationException.
    /// </summary>
    protected void Page_PreInit(object sender, EventArgs e)
    {
        //Set Theme for the page based on settings in web.config
        Page.Theme = ConfigurationManager.AppSettings["ColorTheme"];
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // Evaluates data-binding expressions inside the head element, which are not bound
        // otherwise.
        Page.Header.DataBind();
        // MDN is optional; when it is absent the menu name stored by an earlier request stays in
        // the session.
        if (Request.QueryString["MDN"] != null)
        {
            Session["MENUNAME"] = Request.QueryString["MDN"].ToString();
        }

        PgAccess = new GeneralFunction().PageAccess(this.Page);

        //Event registration for Utility Bar Buttons
        iERPDataLogPrintBar1.PageAccess = PgAccess;
        // Event subscriptions are not kept between requests, so they are attached on every load,
        // postbacks included, before control postback events run.
        iERPDataLogPrintBar1.DataLogPrintBarGraph += new EventHandler<DataLogPrintBarGraphArgs>(DataLogUtilityBar_Graph);
        iERPDataLogPrintBar1.DataLogPrintBarHelp += new EventHandler<DataLogPrintBarHelpArgs>(DataLogUtilityBar_Help);
        iERPDataLogPrintBar1.DataLogPrintBarPrint += new EventHandler<DataLogPrintBarPrintArgs>(DataLogUtilityBar_Print);
        iERPDataLogPrintBar1.DataLogPrintBarRefresh += new EventHandler<DataLogPrintBarRefreshArgs>(DataLogUtilityBar_Refresh);
        iERPDataLogPrintBar1.DataLogPrintBarExit += new EventHandler<DataLogPrintBarExitArgs>(DataLogUtilityBar_Exit);
        // MNC, SearchCode, DBType and LogType must be in the query string; a missing key returns
        // null and the ToString call throws NullReferenceException.
        iERPDataLogPrintBar1.MenuCode = Request.QueryString["MNC"].ToString();
        iERPDataLogPrintBar1.SearchCode = Request.QueryString["SearchCode"].ToString();
        iERPDataLogPrintBar1.Caption = Request.QueryString["MNN"];
        // The bar's refresh command is hidden, even though a handler for it is attached above.
        iERPDataLogPrintBar1.FindControl("tclRefresh").Visible = false;
         
        //Check Data Base Type
        Context.Items["DBType"] = Request.QueryString["DBType"].ToString();
        // For DBType "1" a connection check runs first; if it fails, DBType in Context.Items
        // becomes "0", an alert-and-navigate script is registered, and the rest of loading is
        // skipped, so the hidden fields and dates are not set.
        if (Request.QueryString["DBType"].ToString() == "1")
        {
            iERP_DataLayer DataLayerObj = new iERP_DataLayer();

            if (!DataLayerObj.Check_SQLConnection())
            {
                Context.Items["DBType"] = "0";
                ClientScript.RegisterStartupScript(typeof(Page), "MessagePopUp", "alert('Archive Database Not Available ,Please contact Administrator.'); self.parent.frames[3].location ='../NoArchiveDB.aspx';", true);
                return;
            }
        }

        // DL maps to REVIEW and RL to APPROVE; any other LogType, such as AL, leaves whatever
        // value the shared field already held.
        if (Request.QueryString["LogType"].ToString() == "DL")
        {
            StrValidation = "REVIEW";
        }
        else if (Request.QueryString["LogType"].ToString() == "RL")
        {
            StrValidation = "APPROVE";
        }

        // The user, business unit and branch must already be in the session; a missing entry makes
        // ToString throw.
        hdnUserId.Value = Session["UserId"].ToString();
        hdnBusinessUnitId.Value = Session["BusinessUnitId"].ToString();
        hdnBranchId.Value = Session["BranchId"].ToString();
        if (!IsPostBack)
        {
            
            // The first load defaults the range to one day: the from date is yesterday and the to
            // date is today. The hour and minute lists keep their first items.
            txtFromDate.Text = iERPDataLogPrintBar1.GenFunction.FormatDate(System.DateTime.Now.AddDays(-1));
            txtToDate.Text = iERPDataLogPrintBar1.GenFunction.FormatDate(System.DateTime.Now);

            // Parameters are passed as name@type@value pairs joined by "~". The list is filtered
            // on EquipmentStatus 2 and the branch taken from the session.
            iERPDataLogPrintBar1.FillObject.FillDropDown("EquipmentMaster_Populate", "EquipmentStatus@TINYINT@0=2~BranchId@Bigint@0=" + hdnBranchId.Value, cmbInstrument, "Equipment");
        }
        else
        {
            // Each postback, partial ones included, queues the client function resizeObject to run
            // once the response is applied.
            ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "jsCall", "resizeObject();", true);
        }
    }

    #region Utility Bar Event Handlers
    /// <summary>
    /// Help and Exit do no work of their own here; they only mark the event as handled.
    /// </summary>
    void DataLogUtilityBar_Help(object sender, DataLogPrintBarHelpArgs e)
    {
        e.handled = true;
    }

    /// <summary>
    /// When OnPrintReport reaches Response.Redirect the request ends there, so the handled flag
    /// below is only set on its early-return validation paths.
    /// </summary>
    void DataLogUtilityBar_Print(object sender, DataLogPrintBarPrintArgs e)
    {
        //Print a report.
        OnPrintReport();
        e.handled = true;
    }

    void DataLogUtilityBar_Graph(object sender, DataLogPrintBarGraphArgs e)
    {
        OnGraph();
        e.handled = true;
    }

    /// <summary>
    /// Refresh rebinds the grid with the first instrument entry selected;
    /// cmbInstrument_SelectedIndexChanged skips index 0, but this path does not.
    /// </summary>
    void DataLogUtilityBar_Refresh(object sender, DataLogPrintBarRefreshArgs e)
    {
        cmbInstrument.SelectedIndex = 0;
        BindData();
        txtFromDate.Text = iERPDataLogPrintBar1.GenFunction.FormatDate(System.DateTime.Now.AddDays(-1));
        txtToDate.Text = iERPDataLogPrintBar1.GenFunction.FormatDate(System.DateTime.Now);
        cmbFromHours.SelectedIndex=0;
        cmbFromMins.SelectedIndex=0;
        cmbToHours.SelectedIndex=0;
        cmbToMins.SelectedIndex=0;
        cmbDuration.SelectedIndex=0;
        e.handled = true;
    }

    void DataLogUtilityBar_Exit(object sender, DataLogPrintBarExitArgs e)
    {
        e.handled = true;
    }
    #endregion


    /// <summary>
    /// Delegates clearing of everything under cRoot to the shared GeneralFunction helper.
    /// </summary>
    private void ClearData(System.Web.UI.Control cRoot)
    {
        iERPDataLogPrintBar1.GenFunction.ClearAllControl(cRoot, this.Page);
    }

    /// <summary>
    /// Returns the hidden field's raw value unchanged; an empty field gives an empty string.
    /// </summary>
    private string CollectRecordKeys()
    {
        string strdetail = "";        
        strdetail = hdnRecordKeys.Value;
        return strdetail;
    }
    /// <summary>
    /// Only exact TextBox or HiddenField types are reset, because GetType equality ignores
    /// subclasses; child controls are not visited, and hidden fields become "0" rather than empty.
    /// </summary>
    protected void clearControls(Control ctr)
    {
        if (ctr != null)
        {
            if (ctr.GetType() == typeof(TextBox))
            {
                ((TextBox)ctr).Text = "";
            }
            if (ctr.GetType() == typeof(HiddenField))
            {
                ((HiddenField)ctr).Value = "0";
            }
        }
    }

    /// <summary>
    /// getBookMainInfo must return at least four entries, because the caption is read from index 3;
    /// BookType must also be present in the query string.
    /// </summary>
    private void setUtilityInfo()
    {
        string[] strArr;
        strArr = iERPDataLogPrintBar1.GenFunction.getBookMainInfo(Request.QueryString["BookType"].ToString());
        iERPDataLogPrintBar1.BookType = Request.QueryString["BookType"].ToString();
        iERPDataLogPrintBar1.Caption = strArr[3].ToString();
    }

    //Function to Save Data
    private bool SaveData(iERP_DataLayer EDEL)
    {
        // Returns true only when the manage procedure call below gives back a nonzero record id.
        // The hidden fields are set first because the call receives this.Page.
        bool ret = false;
        // The log type sent with the save is always "D".
        hdnLogType.Value = "D";

        // DL stores "R" and RL stores "A"; any other LogType leaves the hidden field's previous
        // value.
        if (Request.QueryString["LogType"].ToString() == "DL")
        {
            hdnReviewedApproved.Value = "R";
        }
        else if (Request.QueryString["LogType"].ToString() == "RL")
        {
            hdnReviewedApproved.Value = "A";
        }

        // The date text is joined with the hour and minute text, parsed with the current culture
        // and reformatted; for example, hour "08" and minute "30" end in "… 08:30". Unparsable
        // text throws FormatException, which nothing in SaveData catches.
        hdnFromDateTime.Value = Convert.ToDateTime(txtFromDate.Text + " " + cmbFromHours.Text + ":" + cmbFromMins.Text).ToString("dd/MM/yyyy HH:mm");

        hdnToDateTime.Value = Convert.ToDateTime(txtToDate.Text + " " + cmbToHours.Text + ":" + cmbToMins.Text).ToString("dd/MM/yyyy HH:mm");

        // PageMode comes from the print bar, and ReturnMessage receives the procedure's message
        // through the ref argument.
        long lngRecordId = EDEL.ExecuteUpdateData(EDEL, this.Page, true, "EquipmentMasterLogReviewApprove_Manage", iERPDataLogPrintBar1.PageMode, ref ReturnMessage);

        if (lngRecordId != 0)
        {
            ret = true;
        }
        return ret;
    }

    private void OnPrintReport()
    {
        bool ChannelChecked = false;
        // Only the date texts are compared, without hours and minutes, so a same-day range whose
        // from time is later than its to time still passes.
        if (Convert.ToDateTime(txtFromDate.Text) > Convert.ToDateTime(txtToDate.Text))
        {
            iERPDataLogPrintBar1.GenFunction.AlertUser("Invalid Date Range...", this.Page);
            return;
        }
        string Channels = "";
        int chcnt = 0;
        // Channels collects 1-based row numbers, each preceded by a comma; with rows 0 and 2
        // ticked it becomes ",1,3" and chcnt is 2, and the trailing comma added later gives
        // ",1,3,".
        foreach (GridViewRow row in GVDeviceParameter.Rows)
        {
            // Every row must contain a chkRecordId checkbox; if FindControl returns null, the
            // Checked read throws.
            CheckBox chk = (CheckBox)row.FindControl("chkRecordId");
            if (chk.Checked)
            {
                ChannelChecked = true;
                Channels = Channels + "," + (row.RowIndex + 1).ToString();
                chcnt = chcnt + 1;
            }
        }
        if (!ChannelChecked)
        {
            // The alert is followed by CloseWindow, a client function the page's script must
            // define.
            string strScript = "<script language='javascript' type='text/javascript'>alert('Select Atleast One Channel...');  CloseWindow();</script>";
            ClientScript.RegisterStartupScript(this.GetType(), "myscript", strScript);
            return;
        }
        Channels = Channels + ",";

        // A number from 0 to 999 is added as RND, so successive report URLs usually differ.
        Random rnd = new Random();
        int intRand = rnd.Next(0, 1000);
        String PrintUrl = "";
        PrintUrl = "../ReportViewer.aspx";
        PrintUrl = PrintUrl + "?RND=" + intRand;
        long lngEquipmentId;
        // If the selected value is not a number, TryParse leaves lngEquipmentId at 0, and the
        // lookup runs for id 0.
        long.TryParse(cmbInstrument.SelectedValue, out lngEquipmentId);
        String strERPEqui = iERPDataLogPrintBar1.GenFunction.RecordFind("Exec EquipmentMaster_ListData " + lngEquipmentId.ToString(), "EquipmentType");

        // The first report type matches equipment types exactly, checked in this order; a type
        // matching none of them leaves REPORTID out of the URL entirely.
        if (cmbReportType.SelectedIndex == 0)
        {
            if (strERPEqui.Equals("DCT1T1") || strERPEqui.Equals("DCT2T2") || strERPEqui.Equals("DCT3T3") || strERPEqui.Equals("DCT4T4") || strERPEqui.Equals("HCT1H1") || strERPEqui.Equals("HCT2H2") || strERPEqui.Equals("HCT3H3") || strERPEqui.Equals("HCT4H4"))
            {// Temperature log type
                PrintUrl = PrintUrl + "&REPORTID=9";
            }
            else if (strERPEqui.Equals("DCT5T5") || strERPEqui.Equals("DCT6T6") || strERPEqui.Equals("DCT7T7") || strERPEqui.Equals("DCT8T8") || strERPEqui.Equals("HCT5H5") || strERPEqui.Equals("HCT6H6") || strERPEqui.Equals("HCT7H7") || strERPEqui.Equals("HCT8H8"))
            {// With set point temperature log type
                PrintUrl = PrintUrl + "&REPORTID=19";
            }
            else if (strERPEqui.Equals("DCT9T9") || strERPEqui.Equals("DCT10T10") || strERPEqui.Equals("HCT9H9") || strERPEqui.Equals("HCT10H10"))
            {// With set point temperature log type 2
                PrintUrl = PrintUrl + "&REPORTID=20";
            }
            else if (strERPEqui.Contains("CIT"))
            {// Incubator log type
                PrintUrl = PrintUrl + "&REPORTID=21";
            }
            else if (strERPEqui.Equals("PST1") || strERPEqui.Equals("PST2") || strERPEqui.Equals("PST3") || strERPEqui.Equals("PST4"))
            {// Pressure log type
                PrintUrl = PrintUrl + "&REPORTID=22";
            }
            else if (strERPEqui.Equals("PST1H1") || strERPEqui.Equals("PST2H2") || strERPEqui.Equals("PST3H3") || strERPEqui.Equals("PST4H4"))
            {// With set point Pressure log type
                PrintUrl = PrintUrl + "&REPORTID=23";
            }
            else if (strERPEqui.Equals("TCT1") || strERPEqui.Equals("TCT2") || strERPEqui.Equals("TCT3") || strERPEqui.Equals("TCT4"))
            {// Trackaid Temperature log type
                PrintUrl = PrintUrl + "&REPORTID=31";
            }
            else if (strERPEqui.Equals("SH1") || strERPEqui.Equals("SH2") || strERPEqui.Equals("SH3") || strERPEqui.Equals("SH4"))
            {// Shaker log type
                PrintUrl = PrintUrl + "&REPORTID=35";
            }
            else if (strERPEqui.Equals("COT1H1") || strERPEqui.Equals("COT2H2") || strERPEqui.Equals("COT3H3") || strERPEqui.Equals("COT4H4"))
            {// CO2 log type
                PrintUrl = PrintUrl + "&REPORTID=36";
            }
            PrintUrl = PrintUrl + "&REPORTQUERY=EquipmentMasterLog_rpt";
        }
        else
        {
            // The tests are substring checks taken in order, so the first hit wins: "HCT1H1" and
            // "COT1H1" give 32; "PST1H1" has no "PSH" but contains "PST", giving 33; "DCT1T1"
            // contains none of the earlier substrings and reaches "DC", giving 34.
            if (strERPEqui.Contains("HC") || strERPEqui.Contains("PSH") || strERPEqui.Contains("CO"))
            {
                PrintUrl = PrintUrl + "&REPORTID=32";// Humidity log type
            }
            else if (strERPEqui.Contains("CI") || strERPEqui.Contains("TC") || strERPEqui.Contains("PST") || strERPEqui.Contains("SH"))
            {
                PrintUrl = PrintUrl + "&REPORTID=33";// Temperature log type
            }
            else if (strERPEqui.Contains("DC"))
            {
                PrintUrl = PrintUrl + "&REPORTID=34";// Temperature log type
            }
            // ParameterType is sent only with the second report type.
            PrintUrl = PrintUrl + "&ParameterType=" + cmbParameterType.SelectedValue.ToString();
            PrintUrl = PrintUrl + "&REPORTQUERY=EquipmentMasterLog_rpt";
        }

        PrintUrl = PrintUrl + "&REPORTCOLUMNQUERY=";
        // The two spaces between date and time are accepted by the parse. The output uses
        // dd-MMM-yyyy HH:mm, where the month abbreviation follows the current culture.
        PrintUrl = PrintUrl + "&REPORTFROMDATE=" + Convert.ToDateTime(txtFromDate.Text + "  " + cmbFromHours.Text + ":" + cmbFromMins.Text).ToString("dd-MMM-yyyy HH:mm");
        PrintUrl = PrintUrl + "&REPORTTODATE=" + Convert.ToDateTime(txtToDate.Text + "  " + cmbToHours.Text + ":" + cmbToMins.Text).ToString("dd-MMM-yyyy HH:mm");
        PrintUrl = PrintUrl + "&RECORDKEYS=";
        PrintUrl = PrintUrl + "&SEARCHVALUE=";
        PrintUrl = PrintUrl + "&PRINTERNAME=";
        PrintUrl = PrintUrl + "&PAPERSIZE=";
        PrintUrl = PrintUrl + "&ORIENTATION=0";
        PrintUrl = PrintUrl + "&NOCOPIES=1";
        PrintUrl = PrintUrl + "&COLLATE=false";
        PrintUrl = PrintUrl + "&PRINTMODE=false";
        PrintUrl = PrintUrl + "&STATUS=";
        // The output format is read from the ReportOutPut column of project report 9 and
        // upper-cased; this lookup uses the page's own GenFunction, not the bar's.
        PrintUrl = PrintUrl + "&PRINTOUTPUT=" + GenFunction.RecordFind("Exec ProjectReports_ListData 9", "ReportOutPut").ToUpper();
        // EquipmentName carries the selected item's value, while InstrumentName carries its
        // display text.
        PrintUrl = PrintUrl + "&EquipmentName=" + cmbInstrument.SelectedValue;
        PrintUrl = PrintUrl + "&InstrumentName=" + cmbInstrument.SelectedItem.Text;
        PrintUrl = PrintUrl + "&FilterParameter=";
        PrintUrl = PrintUrl + "&Channel=" + Channels;
        PrintUrl = PrintUrl + "&TotalChannel=" + chcnt.ToString();
        // An empty duration is sent as 0, and the list selection is changed to match.
        if (cmbDuration.SelectedValue == string.Empty)
        {
            cmbDuration.SelectedValue = "0";
            PrintUrl = PrintUrl + "&Duration=" + "0";
        }
        else
        {
            PrintUrl = PrintUrl + "&Duration=" + cmbDuration.SelectedValue;
        }
        PrintUrl = PrintUrl + "&LogType=D";
        // DL sends type 0; RL sends type 1 with ReviewedApproved R; AL sends type 2 with R,A. Any
        // other LogType adds neither parameter.
        if (Request.QueryString["LogType"].ToString() == "DL")
        {
            PrintUrl = PrintUrl + "&ReviewApproveType=0";
        }
        else if (Request.QueryString["LogType"].ToString() == "RL")
        {
            PrintUrl = PrintUrl + "&ReviewApproveType=1";
            PrintUrl = PrintUrl + "&ReviewedApproved=R";
        }
        else if (Request.QueryString["LogType"].ToString() == "AL")
        {
            PrintUrl = PrintUrl + "&ReviewApproveType=2";
            PrintUrl = PrintUrl + "&ReviewedApproved=R,A";
        }
        // Clearing this entry means no report object stored under this key by an earlier request
        // remains when the viewer page loads.
        Session["reportDocument"] = null;
        Response.Redirect(PrintUrl);
    }

    private void OnGraph()
    {
        // Index 0 and an empty list (index -1) are both rejected, so a real equipment entry must
        // be chosen.
        if (cmbInstrument.SelectedIndex <= 0)
        {
            iERPDataLogPrintBar1.GenFunction.AlertUser("Select Equipment...", this.Page);
            return;
        }
        // Zoom and count are reset to "0" each time a new graph is requested.
        Session["GraphZoom"] = "0";
        Session["GraphCount"] = "0";
        bool ChannelChecked = false;
        // As in OnPrintReport, only the date parts are compared.
        if (Convert.ToDateTime(txtFromDate.Text) > Convert.ToDateTime(txtToDate.Text))
        {
            iERPDataLogPrintBar1.GenFunction.AlertUser("Invalid Date Range...", this.Page);
            return;
        }
        string Channels = "";
        string strCh = "";
        int chcnt = 0;
        foreach (GridViewRow row in GVDeviceParameter.Rows)
        {
            CheckBox chk = (CheckBox)row.FindControl("chkRecordId");
            Label lblParameterName = (Label)row.FindControl("lblParameterName");
            Label lblUnit = (Label)row.FindControl("lblUnit");
            if (chk.Checked)
            {
                ChannelChecked = true;
                // B takes every ticked row, T only rows whose tenth cell is T, T1 or T2, and H
                // only rows whose tenth cell is H. ChannelChecked is set by any ticked row, so a
                // filter that excludes them all still passes on with Channels "," and a count of
                // 0.
                if (cmbParameterType.SelectedValue == "B")
                {
                    Channels = Channels + "," + (row.RowIndex + 1).ToString();
                    strCh = strCh + "," + lblParameterName.Text + " (" + lblUnit.Text + ")";
                    chcnt = chcnt + 1;
                }
                else if (cmbParameterType.SelectedValue == "T")
                {
                    // Cells[9] is the tenth column; its Text is only filled when that column
                    // renders plain text, so this depends on the grid's column layout.
                    if (row.Cells[9].Text == "T" || row.Cells[9].Text == "T1" || row.Cells[9].Text == "T2")
                    {
                        Channels = Channels + "," + (row.RowIndex + 1).ToString();
                        strCh = strCh + "," + lblParameterName.Text + " (" + lblUnit.Text + ")";
                        chcnt = chcnt + 1;
                    }
                }
                else if (cmbParameterType.SelectedValue == "H")
                {
                    if (row.Cells[9].Text == "H")
                    {
                        Channels = Channels + "," + (row.RowIndex + 1).ToString();
                        strCh = strCh + "," + lblParameterName.Text + " (" + lblUnit.Text + ")";
                        chcnt = chcnt + 1;
                    }
                }
            }
        }
        if (!ChannelChecked)
        {
            iERPDataLogPrintBar1.GenFunction.AlertUser("Select Atleast One Channel...", this.Page);
            return;
        }

        Channels = Channels + ",";
        strCh = strCh + ",";
        // From ",1,3," ChannelStr gets "1,3" and ChannelStr1 keeps the surrounding commas;
        // ChannelNameStr holds entries shaped "Name (Unit)" in the same order.
        Session["noofCh"] = chcnt;
        Session["ChannelStr"] = Channels.Trim(',');
        Session["ChannelStr1"] = Channels;
        Session["ChannelNameStr"] = strCh.Trim(',');

        Session["EquipmentMasterId"] = Convert.ToString(cmbInstrument.SelectedValue);
        Session["EquipmentNm"] = Convert.ToString(cmbInstrument.SelectedItem.Text);
        // All the session entries above are written before the chart is created.
        ucChart1.CreateChart();
        ScriptManager.RegisterClientScriptBlock(this.Page, this.Page.GetType(), "jsCall", "ShowPnlGraph();", true);
    }

    /// <summary>
    /// This validates the date range and channels the same way as OnGraph, but it checks no
    /// equipment selection, writes no channel session entries and does not call CreateChart; on
    /// success it only resets zoom and count and shows the graph panel.
    /// </summary>
    protected void ibtGraph_Click(object sender, ImageClickEventArgs e)
    {
        Session["GraphZoom"] = "0";
        Session["GraphCount"] = "0";
        bool ChannelChecked = false;
        if (Convert.ToDateTime(txtFromDate.Text) > Convert.ToDateTime(txtToDate.Text))
        {
            iERPDataLogPrintBar1.GenFunction.AlertUser("Invalid Date Range...", this.Page);
            return;
        }
        string Channels = "";
        int chcnt = 0;
        foreach (GridViewRow row in GVDeviceParameter.Rows)
        {
            CheckBox chk = (CheckBox)row.FindControl("chkRecordId");
            if (chk.Checked)
            {
                ChannelChecked = true;
                Channels = Channels + "," + (row.RowIndex + 1).ToString();
                chcnt = chcnt + 1;
            }
        }
        if (!ChannelChecked)
        {
            iERPDataLogPrintBar1.GenFunction.AlertUser("Select Atleast One Channel...", this.Page);
            return;
        }
        Channels = Channels + ",";
        ScriptManager.RegisterClientScriptBlock(this.Page, this.Page.GetType(), "jsCall", "ShowPnlGraph();", true);
    }

    #region ******** Graph Methods ********

    /// <summary>
    /// The report procedure is queried with the page's current range, equipment, duration and log
    /// type, and with the channel list passed in.
    /// </summary>
    private System.Data.DataSet GetDataLog(string Channel)
    {
        iERP_DataLayer EDEL = new iERP_DataLayer();
        System.Data.DataSet DSEDL = new System.Data.DataSet();
        SqlParameter[] sqlParamList = new SqlParameter[7];
        try
        {
            sqlParamList[0] = new SqlParameter("@qsrReportFromDate", SqlDbType.DateTime);
            // The value is a formatted string, and the provider converts it to the DateTime
            // parameter type.
            sqlParamList[0].Value = Convert.ToDateTime(txtFromDate.Text + " " + cmbFromHours.Text + ":" + cmbFromMins.Text).ToString("dd-MMM-yyyy HH:mm");
            sqlParamList[1] = new SqlParameter("@qsrReportToDate", SqlDbType.DateTime);
            sqlParamList[1].Value = Convert.ToDateTime(txtToDate.Text + " " + cmbToHours.Text + ":" + cmbToMins.Text).ToString("dd-MMM-yyyy HH:mm");

            sqlParamList[2] = new SqlParameter("@qsrEquipmentName", SqlDbType.VarChar, 10);
            sqlParamList[2].Value = cmbInstrument.SelectedValue;
            sqlParamList[3] = new SqlParameter("@qsrFilterParameter", SqlDbType.VarChar, 100);
            sqlParamList[3].Value = "";
            sqlParamList[4] = new SqlParameter("@qsrDuration", SqlDbType.VarChar, 10);
            sqlParamList[4].Value = cmbDuration.SelectedValue;
            sqlParamList[5] = new SqlParameter("@qsrReviewApproveType", SqlDbType.Int);
            // For a LogType other than DL, RL or AL, the review/approve parameter is left without
            // a value.
            if (Request.QueryString["LogType"].ToString() == "DL")
            {
                sqlParamList[5].Value = "0";
            }
            else if (Request.QueryString["LogType"].ToString() == "RL")
            {
                sqlParamList[5].Value = "1";
            }
            else if (Request.QueryString["LogType"].ToString() == "AL")
            {
                sqlParamList[5].Value = "2";
            }
            sqlParamList[6] = new SqlParameter("@qsrChannel", SqlDbType.VarChar, 4000);
            sqlParamList[6].Value = Channel.ToString();

            // Any exception is caught, leaving DSEDL as the empty DataSet created above, which has
            // no tables.
            DSEDL = EDEL.GetDataSet("EquipmentMasterLog_rpt", sqlParamList);
        }
        catch (Exception)
        {
        }
        finally
        {
            EDEL = null;
        }
        return DSEDL;
    }
    #endregion

    /// <summary>
    /// When a bound grid has no rows, one hidden blank row is bound so the grid still renders its
    /// structure. On postbacks, a single row with all-empty cells is hidden instead.
    /// </summary>
    protected void EmptyGridFix(GridView grdView)
    {
        if (grdView.Rows.Count == 0 && grdView.DataSource != null)
        {
            DataTable DT = null;
            if (grdView.DataSource is DataSet)
            {
                // Only the first table's schema is cloned; a DataSet with no tables would throw
                // here.
                DT = ((DataSet)grdView.DataSource).Tables[0].Clone();
            }
            else if (grdView.DataSource is DataTable)
            {
                DT = ((DataTable)grdView.DataSource).Clone();
            }

            //If its neither a DataSet or DataTable
            if (DT == null)
                return;

            // The blank row is bound and then hidden, and its controls are removed, so it does not
            // show.
            DT.Rows.Add(DT.NewRow());
            grdView.DataSource = DT;
            grdView.DataBind();
            grdView.Rows[0].Visible = false;
            grdView.Rows[0].Controls.Clear();
        }

        // After a postback the DataSource is null, so this branch catches a restored placeholder
        // row.
        if (grdView.Rows.Count == 1 && grdView.DataSource == null)
        {
            bool isEmpty = true;
            // Any cell with non-empty text marks the row as real, so it stays visible.
            for (int i = 0; i < grdView.Rows[0].Cells.Count; i++)
            {
                if (grdView.Rows[0].Cells[i].Text != string.Empty)
                {
                    isEmpty = false;
                }
            }

            if (isEmpty)
            {
                grdView.Rows[0].Visible = false;
                grdView.Rows[0].Controls.Clear();
            }
        }
    }

    #region asset info Data
    private void BindData()
    {
        try
        {
            DataSet DS = new DataSet();
            DS = GridDataSource();
            GVDeviceParameter.DataSource = DS;
            // Session.Add replaces any earlier GATempData entry, so the session holds the last
            // grid data bound.
            Session.Add("GATempData", DS);
            GVDeviceParameter.DataBind();
            //// check all parameters
            int i = 0;
            cmbParameterType.Items.Clear();
            // Every row is ticked after binding. The parameter types come only from the first two
            // rows: if row 0 is T, T1 or T2 and row 1 is H, the list becomes Temperature,
            // Humidity, Both; if row 1 is not H, it is Temperature alone; if row 0 is not a
            // temperature type, at most Humidity and Both appear.
            foreach (GridViewRow row in GVDeviceParameter.Rows)
            {
                CheckBox chk = (CheckBox)row.FindControl("chkRecordId");
                chk.Checked = true;
                if (i == 0)
                {
                    if (row.Cells[9].Text == "T" || row.Cells[9].Text == "T1" || row.Cells[9].Text == "T2")
                    {
                        cmbParameterType.Items.Add("Temperature");
                        // At row 0 the list has just been cleared, so index 0 is the item just
                        // added.
                        cmbParameterType.Items[0].Value = "T";
                    }
                }
                if (i == 1)
                {
                    if (row.Cells[9].Text == "H")
                    {
                        cmbParameterType.Items.Add("Humidity");
                        cmbParameterType.Items[cmbParameterType.Items.Count - 1].Value = "H";
                        cmbParameterType.Items.Add("Both");
                        cmbParameterType.Items[cmbParameterType.Items.Count - 1].Value = "B";
                    }
                }
                i++;
            }

        }
        catch (Exception ex)
        {
            // Errors are shown to the user as an alert rather than thrown.
            GenFunction.AlertUser(ex.Message.ToString(), this.Page);
        }
    }

    private DataSet GridDataSource()
    {
        iERP_DataLayer EDGS = new iERP_DataLayer();
        DataSet DSGS = new DataSet();
        SqlParameter[] sqlParamList = new SqlParameter[1];
        try
        {
            sqlParamList[0] = new SqlParameter("@EquipmentMasterId", SqlDbType.BigInt);
            // The selected value is a string; the provider converts it to the BigInt parameter
            // type.
            sqlParamList[0].Value = cmbInstrument.SelectedValue;

            DSGS = EDGS.GetDataSet("EquipmentMasterParameter_ListData", sqlParamList);
            // The background image is cleared first and only set again when there are no rows, so
            // it shows only for an empty result. If no table comes back, Tables[0] throws and the
            // alert in the catch block reports it.
            PanelSearchEntry.BackImageUrl = "";
            if (DSGS.Tables[0].Rows.Count == 0)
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
            EDGS = null;
        }
        return DSGS;
    }
    #endregion


    protected void cmbInstrument_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Selecting index 0 does nothing, so the grid keeps the rows of the previous equipment.
        if (cmbInstrument.SelectedIndex > 0)
        {
            BindData();
        }
    }

    protected void btnUnload_Click(object sender, EventArgs e)
    {
        // Context.Items lasts for one request only, so this setting affects only the rest of the
        // current request.
        Context.Items["DBType"] = "0";
    }
}
