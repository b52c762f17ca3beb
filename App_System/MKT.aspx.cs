/*
 * Lets a user pick an instrument, see its parameters in a grid, tick channels and open a report
 * for a date range. Page_Load reads the access string and query values, wires the utility bar
 * events and hides its edit, save and delete buttons. It also checks the archive connection when
 * DBType is "1" and fills the defaults on first load. Choosing an instrument calls BindData, which
 * fetches rows through GridDataSource and stores them in Session["GATempData"]; ItemDataBound then
 * shows only rows whose unit reads "º C". Print validates the selection in OnPrintReport and
 * redirects to the report viewer with everything in the query string.
 */
using System;
using System.Data;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Security.Cryptography;

public partial class MKT : System.Web.UI.Page
{
    /// <summary>
    /// Filled on each load from PageAccess; its first four characters are read as the show, add,
    /// edit and delete flags.
    /// </summary>
    string PgAccess = "";
    GeneralFunction GenFunction = new GeneralFunction();
    PopulateObject FillObject = new PopulateObject();

    #region Page Events

    protected void Page_PreInit(object sender, EventArgs e)
    {

        // ASP.NET only accepts a Page.Theme change during PreInit or earlier, so setting it in
        // Page_Load would throw.
        this.Page.Theme = ConfigurationManager.AppSettings["ColorTheme"];
    }

    protected void Page_Load(object sender, EventArgs e)
    {

        this.Page.Header.DataBind();
        if (Request.QueryString["MDN"] != null)
        {
            Session["MENUNAME"] = Request.QueryString["MDN"].ToString();
        }
        PgAccess = new GeneralFunction().PageAccess(this.Page);

        // PgAccess must be at least four characters long, otherwise Substring throws
        // ArgumentOutOfRangeException.
        string showRight = PgAccess.Substring(0, 1);
        string addRight = PgAccess.Substring(1, 1);
        string editRight = PgAccess.Substring(2, 1);
        string deleteRight = PgAccess.Substring(3, 1);

        iERPUtilityBar1.PageAccess = PgAccess;
        // Event subscriptions do not survive between requests, so they are attached on every load,
        // postbacks included; without this, utility bar clicks would not reach the handlers below.
        iERPUtilityBar1.UtilityBarSave += new EventHandler<UtilityBarSaveArgs>(UtilityBar_Save);
        iERPUtilityBar1.UtilityBarDelete += new EventHandler<UtilityBarDeleteArgs>(UtilityBar_Delete);
        iERPUtilityBar1.UtilityBarHelp += new EventHandler<UtilityBarHelpArgs>(UtilityBar_Help);
        iERPUtilityBar1.UtilityBarPrint += new EventHandler<UtilityBarPrintArgs>(UtilityBar_Print);
        iERPUtilityBar1.UtilityBarRefresh += new EventHandler<UtilityBarRefreshArgs>(UtilityBar_Refresh);
        iERPUtilityBar1.UtilityBarExit += new EventHandler<UtilityBarExitArgs>(UtilityBar_Exit);
        iERPUtilityBar1.UtilityBarEdit += new EventHandler<UtilityBarEditArgs>(UtilityBar_Edit);
        // MNC, SearchCode and DBType must be in the query string, because ToString on a missing
        // key throws NullReferenceException; MNN is read without ToString and may be absent.
        iERPUtilityBar1.MenuCode = Request.QueryString["MNC"].ToString();
        iERPUtilityBar1.SearchCode = Request.QueryString["SearchCode"].ToString();



        iERPUtilityBar1.DisableEdit = true;
        iERPUtilityBar1.DisableAttachment = true;
        iERPUtilityBar1.DisableDelete = true;
        iERPUtilityBar1.DisableSave = true;
        iERPUtilityBar1.Caption = Request.QueryString["MNN"];
        Context.Items["DBType"] = Request.QueryString["DBType"].ToString();

        //Added to accommodate Archive Viewer  19-Sep-2011 begin

        iERPUtilityBar1.FindControl("tclEdit").Visible = false;
        iERPUtilityBar1.FindControl("tclSave").Visible = false;
        iERPUtilityBar1.FindControl("tclDelete").Visible = false;
        // When the archive connection check fails, DBType falls back to "0", an alert is shown and
        // the frame is sent elsewhere. The return skips the session copies and the first-load
        // setup.
        if (Request.QueryString["DBType"].ToString() == "1")
        {
            iERP_DataLayer oConInfo = new iERP_DataLayer();
            if (oConInfo.Check_SQLConnection() == false)
            {
                Context.Items["DBType"] = "0";
                ClientScript.RegisterStartupScript(typeof(Page), "MessagePopUp", "alert('Archive Database Not Available ,Please contact Administrator.'); self.parent.frames[3].location ='../NoArchiveDB.aspx';", true);
                return;
            }

        }
        //Added to accommodate Archive Viewer  19-Sep-2011 end

        hdnUserId.Value = Session["UserId"].ToString();
        hdnBusinessUnitId.Value = Session["BusinessUnitId"].ToString();
        hdnBranchId.Value = Session["BranchId"].ToString();
        if (!IsPostBack)
        {
            // The default range runs from this time yesterday to now, formatted by FormatDate.
            txtFromDate.Text = iERPUtilityBar1.GenFunction.FormatDate(DateTime.Now.AddDays(-1));
            txtToDate.Text = iERPUtilityBar1.GenFunction.FormatDate(DateTime.Now);
            // The filter string is built with the branch id taken from the hidden field set just
            // above, so that field must be filled first.
            iERPUtilityBar1.FillObject.FillDropDown("EquipmentMaster_Populate", "EquipmentStatus@TINYINT@0=2~BranchId@Bigint@0=" + hdnBranchId.Value, cmbInstrument, "Equipment");
            PanelSearchEntry.BackImageUrl = "~/Images/GrigImage.PNG";
        }
        else
        {
            // Runs only on postbacks, so the resize script is re-registered after each server
            // round trip.
            ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "jsCall", "resizeObject();", true);
        }

    }
    #endregion

    #region UtilityButton Action Events

    /// <summary>
    /// Edit, Save, Delete, Help and Exit only mark the event handled and do nothing else.
    /// </summary>
    private void UtilityBar_Edit(object sender, UtilityBarEditArgs e)
    {
        e.handled = true;
    }

    private void UtilityBar_Save(object sender, UtilityBarSaveArgs e)
    {

        e.handled = true;
    }

    private void UtilityBar_Delete(object sender, UtilityBarDeleteArgs e)
    {

        e.handled = true;
    }




    private void UtilityBar_Help(object sender, UtilityBarHelpArgs e)
    {

        e.handled = true;
    }

    private void UtilityBar_Print(object sender, UtilityBarPrintArgs e)
    {
        OnPrintReport();
        e.handled = true;

    }
    private void UtilityBar_Refresh(object sender, UtilityBarRefreshArgs e)
    {
        // Refresh resets the instrument to index 0 and rebinds the grid with that item's value,
        // then restores the default dates.
        cmbInstrument.SelectedIndex = 0;
        BindData();
        txtFromDate.Text = iERPUtilityBar1.GenFunction.FormatDate(DateTime.Now.AddDays(-1));
        txtToDate.Text = iERPUtilityBar1.GenFunction.FormatDate(DateTime.Now);
        e.handled = true;
    }

    private void UtilityBar_Exit(object sender, UtilityBarExitArgs e)
    {
        e.handled = true;
    }

    #endregion

    #region User Define Function

    private void ClearData(Control cRoot)
    {
        iERPUtilityBar1.GenFunction.ClearAllControl(cRoot, Page);
    }
    private string CollectRecordKeys()
    {
        string strRecordKeys = "";
        strRecordKeys = hdnRecordKeys.Value;
        return strRecordKeys;
    }
    /// <summary>
    /// Only exact TextBox and HiddenField types are matched, so derived controls are left as they
    /// are; hidden fields are reset to "0", not emptied.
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

    //Set Main Info
    private void setUtilityInfo()
    {

        // Needs BookType in the query string and a returned array of at least four items, because
        // index 3 becomes the caption.
        string[] strvalue = iERPUtilityBar1.GenFunction.getBookMainInfo(Request.QueryString["BookType"].ToString());

        iERPUtilityBar1.BookType = Request.QueryString["BookType"].ToString();
        iERPUtilityBar1.Caption = strvalue[3].ToString();

    }

    private void OnPrintReport()
    {
        bool isChannelChecked = false;


        // Convert.ToDateTime throws FormatException on text it cannot parse; a reversed range
        // shows an alert and closes the window.
        if (Convert.ToDateTime(txtFromDate.Text) > Convert.ToDateTime(txtToDate.Text))
        {
            ClientScript.RegisterStartupScript(typeof(Page), "MessagePopUp", "alert('Invalid Date Range...'); this.close();", true);
            return;
        }
        string param = "";
        int paramCount = 0;
        string columnName = "";
        string paramName = "";
        int temperatureCount = 0;

        // Each checked row appends a leading comma plus its value. For example, checking rows 0
        // and 2 with column names T and H gives columnName ",T,H", param ",1,3" and paramCount 2.
        foreach (GridViewRow GVR in GVDeviceParameter.Rows)
        {
            CheckBox chk = (CheckBox)GVR.FindControl("chkRecordId");
            Label lblParameterName = (Label)GVR.FindControl("lblParameterName");

            if (chk.Checked == true)
            {
                isChannelChecked = true;
                paramCount = paramCount + 1;
                // Cell 9 supplies the column name that is used in the temperature check below.
                columnName = columnName + "," + GVR.Cells[9].Text;
                param = param + "," + (GVR.RowIndex + 1).ToString();
                // Each apostrophe in the parameter name is replaced by "||" before the name is
                // joined into the list.
                paramName = paramName + "," + lblParameterName.Text.Replace("'","||"); 

            }
        }

        if (!isChannelChecked)
        {
            string strScript = "<script language='javascript' type='text/javascript'>alert('Select One Channel...');  CloseWindow();</script>";
            ClientScript.RegisterStartupScript(this.GetType(), "myscript", strScript);
            return;
        }
        else
        {
            // The trailing comma wraps every name in commas, so ",T," matches only T. For example,
            // ",T1,H" becomes ",T1,H,", which contains ",T1," but not ",T,".
            columnName = columnName + ",";
            if (columnName.Contains(",T,"))
            {
                temperatureCount = temperatureCount + 1;
            }
            if (columnName.Contains(",T1,"))
            {
                temperatureCount = temperatureCount + 1;
            }
            if (columnName.Contains(",T2,"))
            {
                temperatureCount = temperatureCount + 1;
            }
            // Only one of T, T1 and T2 may be chosen; selecting two or more of them rejects the
            // request.
            if (temperatureCount > 1)
            {

                string strMessage = "<script language='javascript' type='text/javascript'>alert('Invalid Parameter Selection...');  CloseWindow();</script>";
                ClientScript.RegisterStartupScript(this.GetType(), "myscript", strMessage);
                return;
            }

            // Closing commas give lists such as ",1,3,", matching the columnName format.
            param = param + ",";
            paramName = paramName + ",";
            //-----------Report Code Goes here
            Random rand = new Random();
            // A number from 0 to 999 in RND varies the viewer URL between requests.
            int ReptID = rand.Next(0, 1000);
            string Url = "";

            Url = Url + "../ReportViewer.aspx" + "?RND=" + ReptID;

            Url = Url + "&REPORTID=" + "12";
            Url = Url + "&REPORTQUERY=" + "EquipmentMasterLog_rpt";
            Url = Url + "&REPORTCOLUMNQUERY=" + "";
            // Both dates are sent as dd/MM/yyyy, whatever format the text boxes hold.
            Url = Url + "&REPORTFROMDATE=" + Convert.ToDateTime(txtFromDate.Text).ToString("dd/MM/yyyy");
            Url = Url + "&REPORTTODATE=" + Convert.ToDateTime(txtToDate.Text).ToString("dd/MM/yyyy");
            Url = Url + "&RECORDKEYS=" + "";
            Url = Url + "&SEARCHVALUE=" + "";
            Url = Url + "&PRINTERNAME=" + "";
            Url = Url + "&PAPERSIZE=" + "";
            Url = Url + "&ORIENTATION=" + "0";
            Url = Url + "&NOCOPIES=" + "1";
            Url = Url + "&COLLATE=" + "false";
            Url = Url + "&PRINTMODE=" + "false";
            Url = Url + "&STATUS=" + "";
            // PRINTOUTPUT comes from the ReportOutPut column of report 12's record and is
            // uppercased.
            Url = Url + "&PRINTOUTPUT=" + GenFunction.RecordFind("Exec ProjectReports_ListData 12", "ReportOutPut").ToUpper();
            Url = Url + "&EquipmentName=" + cmbInstrument.SelectedValue;
            Url = Url + "&InstrumentName=" + cmbInstrument.SelectedItem.Text;
            Url = Url + "&Parameter=" + param;
            Url = Url + "&ParameterName=" + paramName;
            Url = Url + "&ActionMode=" + cmbAction.SelectedValue;
            Url = Url + "&TotalParameter=" + paramCount;
            Url = Url + "&ReportType=" + "MKT";
            // The stored report document is cleared before the viewer is opened.
            Session["reportDocument"] = null;

            // Response.Redirect with one argument ends the response, so nothing after it in this
            // request runs.
            Response.Redirect(Url);
        }
    }

    private void BindData()
    {

        try
        {
            DataSet oDS = new DataSet();
            oDS = GridDataSource();
            GVDeviceParameter.DataSource = oDS;
            // ItemDataBound only filters rows by unit once this session entry exists.
            Session.Add("GATempData", oDS);
            GVDeviceParameter.DataBind();
        }
        catch (Exception ex)
        {
            // Errors from the data fetch or from binding appear as a browser alert instead of an
            // error page.
            GenFunction.AlertUser(ex.Message.ToString(), this.Page);
        }
    }


    private DataSet GridDataSource()
    {
        iERP_DataLayer objData = new iERP_DataLayer();
        DataSet ds = new DataSet();
        SqlParameter[] sqlParamArr = new SqlParameter[1];
        try
        {
           
            // The selected instrument value is sent as a BigInt, so it must be numeric.
            sqlParamArr[0] = new SqlParameter("@EquipmentMasterId", SqlDbType.BigInt);
            sqlParamArr[0].Value = cmbInstrument.SelectedValue;
            ds = objData.GetDataSet("EquipmentMasterParameter_ListData", sqlParamArr);
            PanelSearchEntry.BackImageUrl = "";
            // Tables[0] is read inside the try, so a result with no tables is reported through
            // AlertUser. The background image comes back only when no parameters are found.
            if (ds.Tables[0].Rows.Count == 0)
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
            objData = null;
        }
        return ds;
    }


    protected void ItemDataBound(object sender, GridViewRowEventArgs e)
    {
        try
        {
            if (e.Row.RowType == DataControlRowType.DataRow || e.Row.RowType == DataControlRowType.Separator)
            {
                e.Row.Attributes["onmouseover"] = "HighLightRow(this, true);";
                e.Row.Attributes["onmouseout"] = "HighLightRow(this, false);";
                int nRowIndex = e.Row.RowIndex;
                // Rows with index -1 are left unfiltered.
                if (nRowIndex == -1)
                    return;
                if (Session["GATempData"] != null)
                {
                    // The unit label is expected as the second control in cell 4; rows with any
                    // other unit are hidden, but they stay in GVDeviceParameter.Rows.
                    Label lblUnit = (Label)e.Row.Cells[4].Controls[1];
                    if (lblUnit.Text == "º C")
                    {
                        e.Row.Visible = true;
                    }
                    else
                    {
                        e.Row.Visible = false;
                    }
                }
            }
        }
        catch
        {
            throw;
        }
    }

    protected void cmbInstrument_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Choosing the first item does not rebind, so the grid keeps its previous rows.
        if (cmbInstrument.SelectedIndex > 0)
        {
            BindData();
        }
    }

    protected void btnUnload_Click(object sender, EventArgs e)
    {
        // Context.Items lives for one request only, so this reset affects just the current
        // postback.
        Context.Items["DBType"] = "0";
    }

    protected void chkRecordId_SelectedIndexChanged(object sender, EventArgs e)
    {
    }
    #endregion


    

}
