/*
 * Lets a user search alarm audit trail records for one instrument in the user's branch over a date
 * and time range, tick rows and save them, and open a report for the same range. Page_Load wires
 * the utility bar events on every request, reads the query string and session, and checks the
 * archive database when DBType is "1". It fills the instrument list only on the first load.
 * Searches go through SearchGridDataBind, which keeps the result in ViewState "TempData" so later
 * postbacks can restore it. Saving collects the checked row ids into hdnRecordIds and calls the
 * update inside a transaction opened by UtilityBar_Save.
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
using AjaxControlToolkit;
using System.Web.Configuration;
using System.Data.Common;

public partial class ADataLog : System.Web.UI.Page
{
    /// <summary>
    /// Access flags from PageAccess. The first four characters are read as view, add, edit and
    /// delete, so a string shorter than four characters makes Substring throw.
    /// </summary>
    private String PgAccess = "";
    /// <summary>
    /// Filled by reference through ExecuteUpdateData, shown to the user after a commit, and cleared
    /// after each save.
    /// </summary>
    private String ReturnMessage = "";
    PopulateObject FillObject = new PopulateObject();
    GeneralFunction GenFunction = new GeneralFunction();
    /// <summary>
    /// Last search result, carried across postbacks through ViewState "TempData".
    /// </summary>
    private DataSet DSTempData;

    /// <summary>
    /// The theme has to be set in PreInit, because ASP.NET rejects theme changes after this stage.
    /// </summary>
    protected void Page_PreInit(object sender, EventArgs e)
    {
        this.Page.Theme = ConfigurationManager.AppSettings["ColorTheme"];

    }

    protected void Page_Load(object sender, EventArgs e)
    {
        this.Page.Header.DataBind();

        // MDN is optional, and when present it replaces the menu name held in session.
        if (Request.QueryString["MDN"] != null)
        {
            Session["MENUNAME"] = Request.QueryString["MDN"].ToString();
        }

        PgAccess = new GeneralFunction().PageAccess(this.Page);

        String PGACView = PgAccess.Substring(0, 1);
        String PGACAdd = PgAccess.Substring(1, 1);
        String PGACEdit = PgAccess.Substring(2, 1);
        String PGACDelt = PgAccess.Substring(3, 1);

        // The bar gets the access string, and then each handler is attached again, because event
        // subscriptions are not kept across postbacks.
        iERPUtilityBar1.PageAccess = PgAccess;
        //New Bar UI method
        iERPUtilityBar1.UtilityBarSave += new EventHandler<UtilityBarSaveArgs>(this.UtilityBar_Save);
        iERPUtilityBar1.UtilityBarDelete += new EventHandler<UtilityBarDeleteArgs>(this.UtilityBar_Delete);
        iERPUtilityBar1.UtilityBarHelp += new EventHandler<UtilityBarHelpArgs>(this.UtilityBar_Help);
        iERPUtilityBar1.UtilityBarPrint += new EventHandler<UtilityBarPrintArgs>(this.UtilityBar_Print);
        iERPUtilityBar1.UtilityBarRefresh += new EventHandler<UtilityBarRefreshArgs>(this.UtilityBar_Refresh);
        iERPUtilityBar1.UtilityBarExit += new EventHandler<UtilityBarExitArgs>(this.UtilityBar_Exit);
        iERPUtilityBar1.UtilityBarEdit += new EventHandler<UtilityBarEditArgs>(this.UtilityBar_Edit);

        // MNC and SearchCode must be in the query string, because calling ToString on a missing
        // key throws.
        iERPUtilityBar1.MenuCode = Request.QueryString["MNC"].ToString();
        iERPUtilityBar1.SearchCode = Request.QueryString["SearchCode"].ToString();

        txtGridPageSize.Attributes.Add("onkeyup", "return CheckGridPageSize(this);");

        // Only Save stays usable, and the Edit and Delete cells are hidden as well as disabled.
        iERPUtilityBar1.DisableEdit = true;
        iERPUtilityBar1.DisableAttachment = true;
        iERPUtilityBar1.DisableSave = false;
        iERPUtilityBar1.DisableDelete = true;

        iERPUtilityBar1.Caption = Request.QueryString["MNN"];
        iERPUtilityBar1.FindControl("tclEdit").Visible = false;
        iERPUtilityBar1.FindControl("tclDelete").Visible = false;

        // UserName must be in session or ToString throws, while the other two fall back to an
        // empty string through concatenation.
        hdnUserName.Value = Session["UserName"].ToString() + string.Empty;
        hdnUserId.Value = Session["UserId"] + string.Empty;
        hdnCompanyName.Value = Session["CompanyName"] + string.Empty;

        // Context.Items lasts only for this request, so the flag is set again on each load.
        Context.Items["DBType"] = Request.QueryString["DBType"].ToString();

       
        // For the archive database the connection is tested first. On failure the flag is reset to
        // "0", the client alerts and moves the frame away, and the return skips all later setup.
        if (Request.QueryString["DBType"].ToString() == "1")
        {
            iERP_DataLayer EDEL = new iERP_DataLayer();
            if (EDEL.Check_SQLConnection() == false)
            {
                Context.Items["DBType"] = "0";
                ClientScript.RegisterStartupScript(typeof(Page), "MessagePopUp", "alert('Archive Database Not Available ,Please contact Administrator.'); self.parent.frames[3].location ='../NoArchiveDB.aspx';", true);
                return;
            }

        }

        ibtFind.Attributes.Add("onClick", "return ValidateSearch();");

        // These overwrite the values above and throw if the session keys are missing.
        hdnUserId.Value = Session["UserId"].ToString();
        hdnBusinessUnitId.Value = Session["BusinessUnitId"].ToString();
        hdnBranchId.Value = Session["BranchId"].ToString();
        // The first load sets defaults. A postback instead restores the saved search result so the
        // grid data survives.
        if (!IsPostBack)
        {

            // Page size defaults from configuration, and the client's CheckGridPageSize script
            // checks each keystroke.
            txtGridPageSize.Text = ConfigurationManager.AppSettings["GridPageSize"].ToString();

            txtFromDate.Text = iERPUtilityBar1.GenFunction.getFirstDate();
            txtToDate.Text = iERPUtilityBar1.GenFunction.FormatDate(System.DateTime.Now);

            // The parameter string holds two entries joined by "~", a status value of 2 and the
            // current branch id.
            iERPUtilityBar1.FillObject.FillDropDown("EquipmentMaster_Populate",
            "EquipmentStatus@TINYINT@0=2" + "~" +
            "BranchId@Bigint@0=" + hdnBranchId.Value + ""
            , cmbInstrument, "Equipment");

            PanelSearchEntry.BackImageUrl = "~/Images/GrigImage.PNG";
            lblreccount.Text ="0";
        }
        else
        {
            // resizeObject is run in the browser after every postback.
            ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "jsCall", "resizeObject();", true);
            // This is null when no search has run yet.
            DSTempData = (DataSet)ViewState["TempData"];

        }

        //For Maintaining the Multi Page Selected Samples
        ViewState["TempData"] = DSTempData;
    }


    private void UtilityBar_Edit(object sender, UtilityBarEditArgs e)
    {
        e.handled = true;
    }

    //Save
    private void UtilityBar_Save(object sender, UtilityBarSaveArgs e)
    {

        // The comment text is copied before validation, so it is kept even when the save stops
        // early.
        hdnLoginComments.Value = ((TextBox)iERPUtilityBar1.FindControl("txtComments")).Text;
        if (!Page.IsValid)
        {
            e.handled = false;
            return;
        }
        // SaveData runs inside this transaction and returns true only when the update reports a
        // nonzero id. Any other result rolls everything back.
        ReturnMessage = "";

        iERP_DataLayer EDEL = new iERP_DataLayer();
        EDEL.DataBeginTran();
        e.handled = SaveData(EDEL);
        if (e.handled == true)
        {
            EDEL.DataCommitTran();
            ((TextBox)iERPUtilityBar1.FindControl("txtComments")).Text = string.Empty;
            iERPUtilityBar1.GenFunction.AlertUser(ReturnMessage, this.Page);
        }
        else
        {
            EDEL.DataRollback();
            iERPUtilityBar1.GenFunction.AlertUser("Operation Failed  !!", this.Page);
        }
        // State is reset and the grid is rebuilt whether the save committed or failed.
        hdnRecordKeyId.Value = "0";
        ReturnMessage = "";
        EDEL = null;
        SearchGridDataBind();
    }

    //Delete
    private void UtilityBar_Delete(object sender, UtilityBarDeleteArgs e)
    {
        e.handled = true;
    }

    //Help
    private void UtilityBar_Help(object sender, UtilityBarHelpArgs e)
    {
        e.handled = true;
    }

    //Print
    private void UtilityBar_Print(object sender, UtilityBarPrintArgs e)
    {
        // Builds and redirects to the report URL, or alerts when the date range is inverted.
        OnPrintReport();
        e.handled = true;
    }

    private void UtilityBar_Refresh(object sender, UtilityBarRefreshArgs e)
    {
        e.handled = true;
        this.SearchGridDataBind();
    }

    private void UtilityBar_Exit(object sender, UtilityBarExitArgs e)
    {
        e.handled = true;
    }
    #region User_Defined_Methods

    private void ClearData(Control cRoot)
    {
        iERPUtilityBar1.GenFunction.ClearAllControl(cRoot, this.Page);
    }

    /// <summary>
    /// Returns hdnRecordKeys unchanged.
    /// </summary>
    private string CollectRecordKeys()
    {
        string recordKeysStr = "";
        recordKeysStr = hdnRecordKeys.Value;
        return recordKeysStr;
    }

    /// <summary>
    /// Matching uses exact types, so subclasses of TextBox or HiddenField are left alone. Hidden
    /// fields are reset to "0", not to empty.
    /// </summary>
    protected void clearControls(Control ctr)
    {
        if (ctr != null)
        {
            if (ctr.GetType() == typeof(TextBox))
                ((TextBox)ctr).Text = "";
            if (ctr.GetType() == typeof(HiddenField))
                ((HiddenField)ctr).Value = "0";

        }
    }

    //Book Control
    private void setUtilityInfo()
    {
        // getBookMainInfo must return at least four entries, because entry 3 becomes the caption,
        // and BookType must be in the query string.
        string[] bookInfo = new string[0];

        bookInfo = iERPUtilityBar1.GenFunction.getBookMainInfo(Request.QueryString["BookType"].ToString());

        iERPUtilityBar1.BookType = Request.QueryString["BookType"].ToString();
        iERPUtilityBar1.Caption = bookInfo[3].ToString();
    }

    #endregion User_Defined_Methods

    #region Search_Grid_Interface


    /// <summary>
    /// Queries afresh, stores the result in ViewState, and binds it with the page size typed by the
    /// user. Errors during binding are shown as alerts instead of being thrown.
    /// </summary>
    private void SearchGridDataBind()
    {
        DSTempData = new DataSet();
        DSTempData = SearchGridDataSource();
        ViewState["TempData"] = DSTempData;

        try
        {
            GVSearch.DataSource = DSTempData;

            // The size text is normalised first. A result that is not numeric or not positive
            // throws, and the catch below reports it.
            txtGridPageSize.Text = iERPUtilityBar1.GenFunction.TranslateGridCountNumber(txtGridPageSize.Text);
            GVSearch.PageSize = Convert.ToInt32(txtGridPageSize.Text);
            GVSearch.DataBind();
            PanelSearchEntry.BackImageUrl = "";
            // The placeholder background returns when the search produced no rows.
            if (GVSearch.Rows.Count == 0)
            {
                PanelSearchEntry.BackImageUrl = "~/Images/GrigImage.PNG";
            }
        }
        catch (Exception ex)
        {
            iERPUtilityBar1.GenFunction.AlertUser(ex.Message.ToString(), this.Page);
        }

    }


    private DataSet SearchGridDataSource()
    {
        DataSet DSTemp = new DataSet();

        iERP_DataLayer EDEL = new iERP_DataLayer();
        string SQLCommand;
        long branchId;
        long instrumentId;
        // TryParse leaves 0 when the text is empty or not a number.
        long.TryParse(hdnBranchId.Value, out branchId);
        long.TryParse(cmbInstrument.SelectedValue, out instrumentId);
        // Date text and hour and minute selections are joined and parsed with the current culture.
        // For hours 10 and minutes 30 the range runs from 10:30:00 to 10:30:59, so the whole
        // ending minute is included. Text that does not parse throws here, before the try.
        SQLCommand = "Exec AlarmAuditTrail_rpt '" + System.Convert.ToDateTime(txtFromDate.Text + " " + cmbFromHours.Text + ":" + cmbFromMins.Text).ToString("yyyy/MM/dd HH:mm:00") + "','" + Convert.ToDateTime(txtToDate.Text + " " + cmbToHours.Text + ":" + cmbToMins.Text).ToString("yyyy/MM/dd HH:mm:59") + "'," + branchId.ToString() + ",'',"+ instrumentId.ToString() +",'',3";
           
        try
        {
            DSTemp = EDEL.GetDataSetSql(SQLCommand);
            // An empty result only alerts, and the DataSet is still returned and bound.
            if (DSTemp.Tables[0].Rows.Count == 0)
            {
                iERPUtilityBar1.GenFunction.AlertUser("No Records Found...", this.Page);
            }

            // The row count goes both to a hidden field for client script and to the visible
            // label.
            hdnGRowCount.Value = Convert.ToString(DSTemp.Tables[0].Rows.Count);
            lblreccount.Text = Convert.ToString(DSTemp.Tables[0].Rows.Count);

        }
        catch (Exception Ex)
        {
            iERPUtilityBar1.GenFunction.AlertUser(Ex.Message.ToString(), this.Page);
        }
        finally
        {
            EDEL = null;
        }

        return DSTemp;
    }


    #endregion

    #region Sorting and Paging

    /// <summary>
    /// Every page change runs the query again instead of reusing the stored DataSet.
    /// </summary>
    protected void ChangePage(object sender, GridViewPageEventArgs e)
    {

        GVSearch.PageIndex = e.NewPageIndex;
        SearchGridDataBind();

    }

    #endregion

    protected void ItemDataBound(Object sender, GridViewRowEventArgs e)
    {
        try
        {
            // RowIndex is -1 for rows outside the data rows, and those are skipped. Column 3 is
            // the only cell reformatted.
            if (e.Row.RowType == DataControlRowType.DataRow || e.Row.RowType == DataControlRowType.Separator)
            {
                int currIndex = e.Row.RowIndex;
                if (currIndex == -1)
                {
                    return;
                }

                e.Row.Cells[3].Text = iERPUtilityBar1.GenFunction.FormatNullableDateTimeWithOutSec(e.Row.Cells[3].Text);
            }
        }
        catch
        {
            throw;
        }
    }

    /// <summary>
    /// Sorting runs the query again, clears the selected record keys, and binds a sorted DataView.
    /// Paging state is not reset.
    /// </summary>
    protected void SearchSortRecords(object sender, GridViewSortEventArgs e)
    {
        DataSet DSTemp = new DataSet();

        DSTemp = this.SearchGridDataSource();
        if (DSTemp != null)
        {
            iERPUtilityBar1.RecordKey = "";
            hdnRecordKeys.Value = "";
            DataView dvView = new DataView(DSTemp.Tables[0]);
            dvView.Sort = SearchSortExpression(e);
            GVSearch.DataSource = dvView;
            GVSearch.DataBind();
        }
    }

    /// <summary>
    /// Toggles direction for each column. The first click on a column returns "Col " with an empty
    /// direction, which DataView treats as ascending, and stores ASC. The second click returns "Col
    /// DESC", and the third "Col ASC". Clicking a different column clears the direction, so it
    /// starts again at ascending. Column names are compared case-insensitively.
    /// </summary>
    private string SearchSortExpression(GridViewSortEventArgs e)
    {
        string sortdir = string.Empty;

        if (ViewState["SortExpression"] != null && !ViewState["SortExpression"].ToString().Equals(e.SortExpression.ToLower()))
        {
            ViewState["SortDirection"] = null;
        }

        if (ViewState["SortDirection"] != null)
        {
            if (ViewState["SortDirection"].ToString().Equals("ASC"))
            {
                sortdir = "DESC";
                ViewState["SortDirection"] = "DESC";
            }
            else
            {
                sortdir = "ASC";
                ViewState["SortDirection"] = "ASC";
            }
        }
        else
        {
            ViewState["SortDirection"] = "ASC";
        }

        ViewState["SortExpression"] = e.SortExpression.ToLower();
        return e.SortExpression + " " + sortdir;

    }


    //DataLogin
    private bool SaveData(iERP_DataLayer EDEL)
    {
        // Only checked rows on the current grid page are collected, since GVSearch.Rows holds just
        // that page.
        bool isSaved = false, isRowSelected = false;


        hdnRecordIds.Value = string.Empty;
        foreach (GridViewRow row in GVSearch.Rows)
        {
            CheckBox ChkRecordId = (CheckBox)row.Cells[0].FindControl("chkRecordId");
            if (ChkRecordId.Checked)
            {
                isRowSelected = true;
                // The id comes from cell 1 text. Ids 5 and 9 build "5,9,", which the trim below
                // turns into "5,9".
                hdnRecordIds.Value = hdnRecordIds.Value + row.Cells[1].Text + ",";
            }
        }

        // Returning false with no rows ticked makes UtilityBar_Save roll back and show its failure
        // alert after this one.
        if (isRowSelected == false)
        {
            iERPUtilityBar1.GenFunction.AlertUser("Please Select Record...",this.Page);
            return false;
        }

        hdnRecordIds.Value = hdnRecordIds.Value.Trim(',');

        long returnId;

        // A nonzero return id counts as success.
        returnId = EDEL.ExecuteUpdateData(EDEL, this.Page, false, "EquipmentMasterAlarmAuditTrail_Update", iERPUtilityBar1.PageMode, ref ReturnMessage);
        if (returnId != 0)
            isSaved = true;

        return isSaved;
    }

    /// <summary>
    /// Runs FollowUp_Manage in mode "A" in its own transaction, with no message either way.
    /// </summary>
    protected void ibtSave_Click(object sender, ImageClickEventArgs e)
    {
        iERP_DataLayer EDEL = new iERP_DataLayer();

        EDEL.DataBeginTran();

        Int64 returnId = EDEL.ExecuteUpdateData(EDEL, this.Page, true, "FollowUp_Manage", "A", ref ReturnMessage);

        if (returnId != 0)
        {
            EDEL.DataCommitTran();
        }
        else
        {
            EDEL.DataRollback();
        }       
    }

    private void OnPrintReport()
    {
        // Only the date texts are compared, so hours and minutes do not take part in this check.
        if(Convert.ToDateTime(txtFromDate.Text) > Convert.ToDateTime(txtToDate.Text))
        {
            iERPUtilityBar1.GenFunction.AlertUser("Invalid Date Range...",this.Page);
            return;
        }
        // A number from 0 to 999 is sent as RND.
        Random rndno = new Random();
        int randomNo = rndno.Next(0, 1000);
       
        string reportPath = "";

        reportPath = reportPath + "../DatalogReportViewer.aspx";
        reportPath += "?RND=" + randomNo.ToString();
        reportPath += "&REPORTID=8";
        reportPath += "&REPORTQUERY=AlarmAuditTrail_rpt";
        reportPath += "&REPORTCOLUMNQUERY=";
        // These bounds use the same minute padding as the grid query, so the report covers the
        // same range.
        reportPath += "&REPORTFROMDATE=" + System.Convert.ToDateTime( txtFromDate.Text + " " + cmbFromHours.Text + ":" + cmbFromMins.Text).ToString("yyyy/MM/dd HH:mm:00");

        reportPath += "&REPORTTODATE=" + Convert.ToDateTime(txtToDate.Text + " " + cmbToHours.Text + ":" + cmbToMins.Text).ToString("yyyy/MM/dd HH:mm:59");
        reportPath += "&RECORDKEYS=";
        reportPath += "&SEARCHVALUE=";
        reportPath += "&PRINTERNAME=";
        reportPath += "&PAPERSIZE=";
        reportPath += "&ORIENTATION=0";
        reportPath += "&NOCOPIES=1";
        reportPath += "&COLLATE=false";
        reportPath += "&PRINTMODE=false";
        reportPath += "&STATUS=";
        // The output type is read from the report list entry 8 and upper-cased.
        reportPath += "&PRINTOUTPUT=" + GenFunction.RecordFind("Exec ProjectReports_ListData 8", "ReportOutPut").ToUpper();
        // Both the instrument id and its display text are passed along.
        reportPath += "&EquipmentName=" + cmbInstrument.SelectedValue;
        reportPath += "&InstrumentName=" + cmbInstrument.SelectedItem.Text;
        reportPath += "&Parameter=";
        reportPath += "&ParameterName=";
        reportPath += "&ActionMode=";
        reportPath += "&TotalParameter=";
        reportPath += "&ReportType=AL";
        reportPath += "&ReviewApproveType=3";

        // The session report document is cleared before moving to the viewer.
        Session["reportDocument"] = null;
        Response.Redirect(reportPath);
    }

    protected void ibtFind_Click(object sender, ImageClickEventArgs e)
    {
        GVSearch.PageIndex = 0;
        SearchGridDataBind();
    }

    /// <summary>
    /// When a bound DataSet or DataTable has no rows, a blank row built from the cloned schema is
    /// bound and hidden, so the grid still renders its header. A single all-empty row with no data
    /// source is hidden the same way.
    /// </summary>
    protected void EmptyGridFix(GridView grdView)
    {
        if (grdView.Rows.Count == 0 && grdView.DataSource != null) // if the grid has no records and its data source is not null
        {

            DataTable dt = null;

            if (grdView.DataSource is DataSet)
            {
                dt = ((DataSet)grdView.DataSource).Tables[0].Clone();  // copy the structure (schema only of the DataTable
            }
            else if (grdView.DataSource is DataTable)
            {
                dt = ((DataTable)grdView.DataSource).Clone(); // copy the structure (schema only of the DataTable
            }

            if (dt == null)
            {
                return;
            }

            dt.Rows.Add(dt.NewRow());  //  add a new blank row to the DataTable
            grdView.DataSource = dt;
            grdView.DataBind();
            grdView.Rows[0].Visible = false;
            grdView.Rows[0].Controls.Clear();
        }


        if (grdView.Rows.Count == 1 && grdView.DataSource == null) // if only one row exists but its a newly added blank record
        {
            bool isBlank = true;
            for (int i = 0; i < grdView.Rows[0].Cells.Count; i++) // run a loop in each cell
            {
                if (grdView.Rows[0].Cells[i].Text != string.Empty) // if the cell is not empty then its obvious that the record is not a blank record and its added by the user
                {
                    isBlank = false;
                }
            }

            if (isBlank)
            {
                grdView.Rows[0].Visible = false;
                grdView.Rows[0].Controls.Clear();
            }
        }
    }


    /// <summary>
    /// Resets the database flag for the current request only.
    /// </summary>
    protected void btnUnload_Click(object sender, EventArgs e)
    {
        Context.Items["DBType"] = "0";
    }

    /// <summary>
    /// A new instrument moves the grid back to the first page before running the query again.
    /// </summary>
    protected void cmbInstrument_SelectedIndexChanged(object sender, EventArgs e)
    {
        GVSearch.PageIndex = 0;
        SearchGridDataBind();
    }
}
