/*
 * ASP.NET page that maintains task records, each made of a name, start and end date-times,
 * rich-text details and a set of assigned users picked by checkbox in a user grid. Page_Load reads
 * the access-rights string, wires every toolbar button to a handler and copies session ids into
 * hidden fields; on the first request it sets default times and fills the grid. Edit loads one
 * record by the first toolbar key, rebinds the grid and ticks the users already assigned. Save
 * wraps the header procedure and one detail call per ticked user in a single transaction. Delete
 * calls the table's delete procedure once per key, each call in its own transaction.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class TaskMaster : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    /// <summary>
    /// Access string from GeneralFunction.PageAccess; characters 0 to 3 are read as show, add, edit
    /// and delete flags, so it must have at least four characters or Substring throws.
    /// </summary>
    private string PgAccess = "";
    /// <summary>
    /// Passed by ref to ExecuteUpdateData during a save and cleared before and after each save.
    /// </summary>
    private string ReturnMessage = "";

    protected void Page_PreInit(object sender, EventArgs e)
    {
        // The theme has to be set in PreInit, because ASP.NET does not accept a theme change later
        // in the page cycle.
        Page.Theme = System.Configuration.ConfigurationManager.AppSettings["ColorTheme"];
    }

    #region Load Event
    protected void Page_Load(object sender, EventArgs e)
    {
        this.Page.Header.DataBind();
        PgAccess = new GeneralFunction().PageAccess(this.Page);
        String showRight = PgAccess.Substring(0, 1);
        String addRight = PgAccess.Substring(1, 1);
        String editRight = PgAccess.Substring(2, 1);
        String deleteRight = PgAccess.Substring(3, 1);
        // The same access string goes to the toolbar along with the handlers below.
        iERPToolBar1.PageAccess = PgAccess;

        iERPToolBar1.ToolBarAdd += new System.EventHandler<ToolBarAddArgs>(ToolBar_Add);
        iERPToolBar1.ToolBarEdit += new System.EventHandler<ToolBarEditArgs>(ToolBar_Edit);
        iERPToolBar1.ToolBarSave += new System.EventHandler<ToolBarSaveArgs>(ToolBar_Save);
        iERPToolBar1.ToolBarDelete += new System.EventHandler<ToolBarDeleteArgs>(ToolBar_Delete);
        iERPToolBar1.ToolBarDeleteBulk += new System.EventHandler<ToolBarDeleteBulkArgs>(ToolBar_DeleteBulk);
        iERPToolBar1.ToolBarFind += new System.EventHandler<ToolBarFindArgs>(ToolBar_Find);
        iERPToolBar1.ToolBarHelp += new System.EventHandler<ToolBarHelpArgs>(ToolBar_Help);
        iERPToolBar1.ToolBarPrint += new System.EventHandler<ToolBarPrintArgs>(ToolBar_Print);
        iERPToolBar1.ToolBarRefresh += new System.EventHandler<ToolBarRefreshArgs>(ToolBar_Refresh);
        iERPToolBar1.ToolBarExit += new System.EventHandler<ToolBarExitArgs>(ToolBar_Exit);
        Context.Items["DBType"] = "0";
        // Runs on every request; a missing session key makes ToString throw a
        // NullReferenceException.
        hdnUserId.Value = Session["UserId"].ToString();
        hdnBusinessUnitId.Value = Session["BusinessUnitId"].ToString();
        hdnBranchId.Value = Session["BranchId"].ToString();
        if (!IsPostBack)
        {
            // Builds name@type@0=value pairs joined by "~"; with unit 3 and branch 7 it gives
            // "BusinessUnitId@BigInt@0=3~BranchId@BigInt@0=7".
            hdnUnitBranch.Value = "BusinessUnitId" + "@" + "BigInt" + "@" + "0" + "=" + hdnBusinessUnitId.Value + "~" +
                                   "BranchId" + "@" + "BigInt" + "@" + "0" + "=" + hdnBranchId.Value ;  
            // First load opens in New mode, with a default window of today from 00:00 to 23:59.
            iERPToolBar1.ToolBarAction(iERPToolBar.ToolBarActionArgs.New);
            txtTaskStartDate.Text = iERPToolBar1.GenFunction.FormatDate(DateTime.Now);
            txtTaskEndDate.Text =  iERPToolBar1.GenFunction.FormatDate(DateTime.Now);
            txtFromHour.Text = "00";
            txtFromMinutes.Text = "00";
            txtToHour.Text = "23";
            txtToMinutes.Text = "59";
            GVUserDataBind();            
        }
        else
        {
            // On postbacks a startup script calls the client-side resizeObject function.
            ScriptManager.RegisterStartupScript(Page, this.Page.GetType(),"jsCall", "resizeObject();", true);
        }
    }
    #endregion Load Event

    #region ToolBars
    #region ToolBar Add New Event
    private void ToolBar_Add(object sender, ToolBarAddArgs e)
    {
        // Key "0" marks the record as new before the child controls are cleared.
        hdnRecordKeyId.Value = "0";
        ClearData(divChildBody);
        e.handled = true;
        iERPToolBar1.GenFunction.SetFocus(this.Page, txtTaskName.ClientID);
    }
    #endregion ToolBar Add New Event

    #region ToolBar Edit Event
    private void ToolBar_Edit(object sender, ToolBarEditArgs e)
    {
        e.handled = true;
        //Split Table Key Values
        string[] Reckey = iERPToolBar1.RecordKey.Split(',');
        hdnRecordKeyId.Value = Reckey[0];

        iERP_DataLayer EDLayer = new iERP_DataLayer();
        System.Data.SqlClient.SqlDataReader sdr = null;
        long lRecordKeyId;
        // TryParse leaves 0 when the key is not numeric, so the list procedure then runs with key
        // 0.
        long.TryParse(hdnRecordKeyId.Value, out lRecordKeyId);
        string sSql = "Execute " + iERPToolBar1.MainTable + "_ListData " + lRecordKeyId;
        try
        {
            sdr = EDLayer.GetDataReader(sSql);
            if (sdr.HasRows == true)
            {
                while (sdr.Read())
                {
                    txtTaskName.Text = sdr["TaskName"].ToString();
                    // Each date column supplies three boxes: the date as dd-MMM-yyyy and the
                    // 24-hour time split into HH and mm, so a start at 14:05 gives "14" and "05".
                    txtTaskStartDate.Text = Convert.ToDateTime(sdr["TaskStartDate"].ToString()).ToString("dd-MMM-yyyy");
                    txtFromHour.Text = Convert.ToDateTime(sdr["TaskStartDate"].ToString()).ToString("HH");
                    txtFromMinutes.Text = Convert.ToDateTime(sdr["TaskStartDate"].ToString()).ToString("mm");
                    txtTaskEndDate.Text = Convert.ToDateTime(sdr["TaskEndDate"].ToString()).ToString("dd-MMM-yyyy");
                    txtToHour.Text = Convert.ToDateTime(sdr["TaskEndDate"].ToString()).ToString("HH");
                    txtToMinutes.Text = Convert.ToDateTime(sdr["TaskEndDate"].ToString()).ToString("mm");
                    txtTaskDetails.Content = sdr["TaskDetails"].ToString();
                    
                }
                // The grid is rebound before SelectCheckBox so the ticks land on freshly created
                // rows.
                GVUserDataBind();
                SelectCheckBox();
            }
        }
        catch (Exception ex)
        {
            iERPToolBar1.GenFunction.AlertUser(iERPToolBar1.GenFunction.ReplaceASC(ex.Message), this.Page);
            // On a load failure the user is alerted and handled is set back to false.
            e.handled = false;
        }
        finally
        {
            if (sdr != null)
            {
                sdr.Dispose();
            }
            EDLayer = null;
        }
    }
    #endregion ToolBar Edit Event

    #region ToolBar Save Event
    private void ToolBar_Save(object sender, ToolBarSaveArgs e)
    {
        // A failed validation stops the save before any transaction is opened.
        if (this.Page.IsValid == false)
        {
            e.handled = false;
            return;
        }
        ReturnMessage = "";
        iERP_DataLayer EDL = new iERP_DataLayer();
        // One transaction covers the header and all detail rows; it is committed only when
        // SaveData returns true.
        EDL.DataBeginTran();
        e.handled = this.SaveData(EDL);
        if (e.handled)
        {
            EDL.DataCommitTran();
        }
        else
        {
            EDL.DataRollback();
        }
        // In add mode ("A") the key returns to 0, so the next save adds a new record rather than
        // updating the one just created.
        if (iERPToolBar1.PageMode == "A")
        {
            hdnRecordKeyId.Value = "0";
        }
        ReturnMessage = "";
        EDL = null;
    }
    #endregion ToolBar Save Event

    #region ToolBar Delete Event
    private void ToolBar_Delete(object sender, ToolBarDeleteArgs e)
    {
        e.handled = true;
        iERP_DataLayer EDL = new iERP_DataLayer();

        //Split Table Key Values
        string[] Reckey = iERPToolBar1.RecordKey.Split(',');
        // Single delete acts only on the first key; hdnRecordKeyId is set first because the data
        // layer is given the page.
        hdnRecordKeyId.Value = Reckey[0];
        DeleteData(EDL, hdnRecordKeyId.Value, true);
        EDL = null;
    }
    #endregion ToolBar Delete Event

    #region ToolBar Bulk Delete Event
    private void ToolBar_DeleteBulk(object sender, ToolBarDeleteBulkArgs e)
    {
        e.handled = true;
        iERP_DataLayer EDL = new iERP_DataLayer();
        // Counts failures, since DeleteData returns 1 for a failed key and 0 for a deleted one;
        // keys "4,9,12" with 9 failing total 1 and report "Delete Failed".
        int RetResult = 0;

        //Split Table Key Values
        string[] rcKey = iERPToolBar1.RecordKey.Split(',');
        for (int i = 0; i < rcKey.Length; i++)
        {
            hdnRecordKeyId.Value = rcKey[i];
            RetResult = RetResult + DeleteData(EDL, hdnRecordKeyId.Value, true);
        }
        if (RetResult == 0)
        {
            iERPToolBar1.GenFunction.AlertUser(iERPToolBar1.Caption + " Delete Successfully...", this.Page);
        }
        else
        {
            iERPToolBar1.GenFunction.AlertUser(iERPToolBar1.Caption + " Delete Failed...", this.Page);
        }
        EDL = null;
    }
    #endregion ToolBar Bulk Delete Event

    #region ToolBar Find Event
    /// <summary>
    /// Find, Help, Print, Refresh and Exit only mark the action as handled.
    /// </summary>
    private void ToolBar_Find(object sender, ToolBarFindArgs e)
    {
        e.handled = true;
    }
    #endregion ToolBar Find Event

    #region ToolBar Help Event
    private void ToolBar_Help(object sender, ToolBarHelpArgs e)
    {
        e.handled = true;
    }
    #endregion ToolBar Help Event

    #region ToolBar Print Event
    private void ToolBar_Print(object sender, ToolBarPrintArgs e)
    {
        e.handled = true;
    }
    #endregion ToolBar Print Event

    #region ToolBar Refresh Event
    private void ToolBar_Refresh(object sender, ToolBarRefreshArgs e)
    {
        e.handled = true;
    }
    #endregion ToolBar Refresh Event

    #region ToolBar Exit Event
    private void ToolBar_Exit(object sender, ToolBarExitArgs e)
    {
        e.handled = true;
    }
    #endregion ToolBar Exit Event
    #endregion ToolBars

    #region procClearControls
    private void ClearData(Control cRoot)
    {
        iERPToolBar1.GenFunction.ClearAllControl(cRoot, this.Page);
    }
    #endregion procClearControls

    #region Procedure DeleteData
    /// <summary>
    /// Opens a transaction on the given data layer; a nonzero result from the delete procedure
    /// commits and returns 0, while zero rolls back and returns 1, so bulk callers can sum
    /// failures.
    /// </summary>
    private int DeleteData(iERP_DataLayer EDEL, string cRecordKey, bool promptMessage)
    {
        EDEL.DataBeginTran();

        int RetResult = 0;
        long lresult = EDEL.ExecuteDeleteData(EDEL, this.Page, promptMessage, iERPToolBar1.MainTable + "_Delete");

        if (lresult != 0)
        {
            EDEL.DataCommitTran();
        }
        else
        {
            EDEL.DataRollback();
            RetResult = 1;
        }

        return RetResult;
    }
    #endregion Procedure DeleteData

    #region Function SaveData
    private bool SaveData(iERP_DataLayer EDEL)
    {
        bool bResult = false;
        bool bUserSelect = false;
        // At least one user must be ticked; the checkbox is taken from Controls[1] of the first
        // cell of each row.
        foreach (GridViewRow gvr in GVUser.Rows)
        {
            CheckBox ChBox = (CheckBox)gvr.Cells[0].Controls[1];
            if (ChBox.Checked == true)
            {
                bUserSelect = true;
                break;
            }
        }
        if (bUserSelect == false)
        {
            iERPToolBar1.GenFunction.AlertUser("Please Select Atleast One User !..", this.Page);
            return bResult;
        }
        // Each date box is rewritten as "dd/MM/yyyy HH:mm", with hour "09" and minutes "30" giving
        // a date followed by " 09:30"; this combined text is what the page holds when it is handed
        // to ExecuteUpdateData.
        txtTaskStartDate.Text = Convert.ToDateTime(txtTaskStartDate.Text).ToString("dd/MM/yyyy") + " " + txtFromHour.Text + ":" + txtFromMinutes.Text;
        txtTaskEndDate.Text = Convert.ToDateTime(txtTaskEndDate.Text).ToString("dd/MM/yyyy") + " " + txtToHour.Text + ":" + txtToMinutes.Text;
        long lresult = EDEL.ExecuteUpdateData(EDEL, this.Page, false, iERPToolBar1.MainTable +"_Manage", iERPToolBar1.PageMode, ref ReturnMessage);
        // A nonzero result is kept as the record key in hdnRecordKeyId and passed on to save the
        // detail rows.
        if (lresult != 0)
        {
            bResult = true;
            hdnRecordKeyId.Value = lresult.ToString();
            bResult = SaveDataDetails(EDEL, lresult);
        }
        return bResult;
    }
    #endregion Function SaveData
    
    #region Function SaveDataDetails
    /// <summary>
    /// Saves one detail row per ticked user; the first zero result stops the loop and returns false
    /// so the caller rolls back the whole save, and with no ticked rows it also returns false.
    /// </summary>
    private bool SaveDataDetails(iERP_DataLayer EDEL, long ReturnKeyId)
    {
        bool bResult = false;
       
        foreach (GridViewRow gvr in GVUser.Rows)
        {
            // Cleared on every row, then set to the user id from cell 1 only for ticked rows
            // before the detail procedure runs.
            hdnTaskUserId.Value = "";
            CheckBox ChBox = (CheckBox)gvr.Cells[0].Controls[1];
            if (ChBox.Checked == true)
            {
                hdnTaskUserId.Value = gvr.Cells[1].Text;                
                long lresult = EDEL.ExecuteUpdateData(EDEL, this.Page, true, "TaskMasterDetails_Manage", iERPToolBar1.PageMode, ref ReturnMessage);
                if (lresult != 0)
                {
                    bResult = true;
                }
                else
                {
                    bResult = false;
                    break;
                }
            }
        }
        return bResult;
    }
    #endregion Function SaveDataDetails

    /// <summary>
    /// Toggles sort direction per column in ViewState: a first click on a column stores ASC but
    /// returns no direction, so the DataView sorts ascending; the second click returns DESC and the
    /// third ASC again.
    /// </summary>
    private string GetSortExpression(GridViewSortEventArgs e)
    {
        string sSortDirection = string.Empty;

        //Reset Previous Sort Direction 
        if (this.ViewState["SortExpression"] != null &&
            !this.ViewState["SortExpression"].ToString().Equals(e.SortExpression.ToLower()))
        {
            this.ViewState["SortDirection"] = null;
        }

        if (this.ViewState["SortDirection"] != null)
        {
            if (this.ViewState["SortDirection"].ToString().Equals("ASC"))
            {
                sSortDirection = "DESC";
                this.ViewState["SortDirection"] = "DESC";
            }
            else
            {
                sSortDirection = "ASC";
                this.ViewState["SortDirection"] = "ASC";
            }
        }
        else
        {
            this.ViewState["SortDirection"] = "ASC";
        }

        this.ViewState["SortExpression"] = e.SortExpression.ToLower();

        return e.SortExpression + " " + sSortDirection;
    }

    /// <summary>
    /// Paging rebinds from the procedure, so the new page is shown in unsorted order.
    /// </summary>
    protected void ChangePage(object sender, GridViewPageEventArgs e)
    {
        GVUser.PageIndex = e.NewPageIndex;
        GVUserDataBind();
    }

    protected void SortRecords(object sender, GridViewSortEventArgs e)
    {
        DataSet dsData = GVUserDataSource();
        if (dsData != null)
        {
            // Only the first table is sorted; nothing is rebound when no data set comes back.
            DataView dvData = new DataView(dsData.Tables[0]);
            dvData.Sort = GetSortExpression(e);
            GVUser.DataSource = dvData;
            GVUser.DataBind();
        }
    }

    private void GVUserDataBind()
    {
        GVUser.DataSource = GVUserDataSource();
        try
        {
            GVUser.DataBind();
        }
        catch (Exception ex)
        {
            iERPToolBar1.GenFunction.AlertUser(ex.Message.ToString(), this.Page);
        }
    }

    /// <summary>
    /// Loads users for the session's business unit and branch held in the hidden fields; the panel
    /// is shown with 25 rows per page only when rows exist.
    /// </summary>
    private DataSet GVUserDataSource()
    {
        iERP_DataLayer EDL = new iERP_DataLayer();
        DataSet DSet = new DataSet();
        SqlParameter[] _arrPara = new SqlParameter[2];
        _arrPara[0] = new SqlParameter("@BusinessUnitId", SqlDbType.TinyInt);
        _arrPara[0].Value = hdnBusinessUnitId.Value;
        _arrPara[1] = new SqlParameter("@BranchId", SqlDbType.NVarChar,50);
        _arrPara[1].Value = hdnBranchId.Value;        
        try
        {
            DSet = EDL.GetDataSet("UserMaster_Details_Populate", _arrPara);
            if (DSet != null)
            {
                if (DSet.Tables[0].Rows.Count > 0)
                {
                    PanelUser.Visible = true;
                    GVUser.PageSize = 25;
                }
                else { PanelUser.Visible = false; }
            }
            else { PanelUser.Visible = false; }
        }
        catch (Exception Ex)
        {
        }
        finally
        {
            if (DSet != null)
            {
                DSet.Dispose();
            }
            _arrPara = null;
            EDL = null;
        }
        return DSet;
    }

    /// <summary>
    /// Cell 3 of each data or separator row is passed through Cryptography.Decrypt before it is
    /// displayed; errors are rethrown.
    /// </summary>
    protected void GVUserDataBound(object sender, GridViewRowEventArgs e)
    {
        try
        {
            if (e.Row.RowType == DataControlRowType.DataRow || e.Row.RowType == DataControlRowType.Separator)
            {
                e.Row.Cells[3].Text = Cryptography.Decrypt(e.Row.Cells[3].Text);  
            }
        }
        catch
        {
            throw;
        }
    }

    /// <summary>
    /// Ticks every grid row whose user id in cell 1 matches a TaskUserId from
    /// TaskMasterDetails_ListData, comparing both as Int64; only rows of the current grid page are
    /// in GVUser.Rows.
    /// </summary>
    protected void SelectCheckBox()
    {
        iERP_DataLayer EDL = new iERP_DataLayer();
        DataSet DSet = new DataSet();
        long lRecordKeyId;
        long.TryParse(hdnRecordKeyId.Value, out lRecordKeyId);
        string sSql = "Execute TaskMasterDetails_ListData " + lRecordKeyId;
        try
        {
             DSet = EDL.GetDataSetSql(sSql);
            if (DSet.Tables[0].Rows.Count>0)
            {
                for (int i = 0; i < DSet.Tables[0].Rows.Count; i++)
                {
                    foreach (GridViewRow gvr in GVUser.Rows)
                    {
                        CheckBox ChBox = (CheckBox)gvr.Cells[0].Controls[1];
                        if (Convert.ToInt64(DSet.Tables[0].Rows[i]["TaskUserId"]).Equals(Convert.ToInt64(gvr.Cells[1].Text)))
                        {
                            ChBox.Checked = true;
                        }
                    }

                }
            }
          }
        catch (Exception ex)
        {

        }
    }
}
