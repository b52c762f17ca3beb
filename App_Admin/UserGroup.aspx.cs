/*
 * Maintains user groups and the per-menu rights each group holds, behind a shared toolbar whose
 * Add, Edit, Save and Delete events drive the page. Page_Load reads a positional access string,
 * wires the toolbar handlers and keeps the rights grid's DataSet in ViewState so it survives
 * between requests. Saving runs one transaction: the group header goes through the main table's
 * _Manage procedure, then GVProjectAccessDataFill copies the grid's checkboxes into a copy of that
 * DataSet for ProjectAccess_Manage. For an existing group, the rights stored before the save are
 * read into hidden fields and written to an audit trail after the commit. Binding the grid fills
 * each row's checkboxes by menu type, and a group named Administrator gets every box checked and
 * locked.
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

public partial class UserGroup : System.Web.UI.Page
{


    /// <summary>
    /// Access string from GeneralFunction.PageAccess. Its first four characters are read as show,
    /// add, edit and delete flags, so it must be at least four characters long or Substring throws.
    /// </summary>
    string PgAccess = "";
    /// <summary>
    /// Filled by ExecuteUpdateData through its ref argument and shown after a commit. It is cleared
    /// before and after each save.
    /// </summary>
    string ReturnMessage = "";
    /// <summary>
    /// The rows bound to GVProjectAccess, kept in ViewState under "DSPATempData".
    /// GVProjectAccessDataBound reads it by grid row index, so it must hold the same rows, in the
    /// same order, as the last DataBind.
    /// </summary>
    private DataSet DSPATempData;
    protected void Page_PreInit(object sender, EventArgs e)
    {
        // ASP.NET only accepts a Page.Theme assignment at or before PreInit, so the theme named by
        // the ColorTheme app setting is applied here and not in Page_Load.
        Page.Theme = ConfigurationManager.AppSettings

["ColorTheme"];
    }

    protected void Page_Load(object sender, EventArgs e)
    {

        //Loading Head Part Like Client Script,Style Sheet and etc
        Page.Header.DataBind();

        //Page Access Allow or not
        PgAccess = new GeneralFunction().PageAccess(this.Page);

        // Each position is one flag, and "1" means granted. For example, "1011" gives show 1, add
        // 0, edit 1 and delete 1.
        string showRight = PgAccess.Substring(0, 1);
        string addRight = PgAccess.Substring(1, 1);
        string editRight = PgAccess.Substring(2, 1);
        string deleteRight = PgAccess.Substring(3, 1);

        //Set Caption of Form and Main table name and Activate toolbar
        iERPToolBar1.Caption = "User Group";
        // Stored procedure names are built from this value: UserGroup_ListData, UserGroup_Manage
        // and UserGroup_Delete.
        iERPToolBar1.MainTable = "UserGroup";
        iERPToolBar1.PageAccess = PgAccess;
        //Set Toolbar Add, New, Save and Delete events
        iERPToolBar1.ToolBarAdd += new EventHandler<ToolBarAddArgs>(ToolBar_Add);
        // Event subscriptions do not persist across requests, so every handler is attached again
        // on each load, postbacks included.
        iERPToolBar1.ToolBarEdit += new EventHandler<ToolBarEditArgs>(ToolBar_Edit);
        iERPToolBar1.ToolBarSave += new EventHandler<ToolBarSaveArgs>(ToolBar_Save);
        iERPToolBar1.ToolBarDelete += new EventHandler<ToolBarDeleteArgs>(ToolBar_Delete);
        iERPToolBar1.ToolBarDeleteBulk += new EventHandler<ToolBarDeleteBulkArgs>(ToolBar_DeleteBulk);
        iERPToolBar1.ToolBarFind += new EventHandler<ToolBarFindArgs>(ToolBar_Find);
        iERPToolBar1.ToolBarHelp += new EventHandler<ToolBarHelpArgs>(ToolBar_Help);
        iERPToolBar1.ToolBarPrint += new EventHandler<ToolBarPrintArgs>(ToolBar_Print);
        iERPToolBar1.ToolBarRefresh += new EventHandler<ToolBarRefreshArgs>(ToolBar_Refresh);
        iERPToolBar1.ToolBarExit += new EventHandler<ToolBarExitArgs>(ToolBar_Exit);
       
        //Database mode which database want to connect
        Context.Items["DBType"] = "0";

        //Checking Post Back event For First Load
        hdnUserId.Value = Session["UserId"].ToString();
        // ToString on a missing session key throws, so the page needs a session that holds UserId,
        // BusinessUnitId and BranchId.
        hdnBusinessUnitId.Value = Session["BusinessUnitId"].ToString();
        hdnBranchId.Value = Session["BranchId"].ToString();
        if (!IsPostBack)
        {
            // On first load the toolbar is put into its Add action. hdnRecordKeyId is still empty,
            // so GVProjectAccessDataSource turns it into "0" and the grid lists rights for no
            // group.
            iERPToolBar1.ToolBarAction(iERPToolBar.ToolBarActionArgs.ToolBarAdd);
           
            GVProjectAccessDataBind();
        }
        else
        {
            // On postback the DataSet bound earlier is restored, so the Save handler and any later
            // row binding index the same rows the grid shows.
            DSPATempData = (DataSet)this.ViewState["DSPATempData"];
          
            
            // Queues a call to the client-side resizeObject function after every postback.
            ScriptManager.RegisterStartupScript(this.Page, Page.GetType(), "jsCall", "resizeObject();", true);
        }



        // The Save and Delete buttons are only switched on here, when the edit or delete flag is
        // "1". This block never switches them off.
        if (editRight == "1")
        {

            iERPToolBar1.SetButtonMode(iERPToolBar.ToolBarButton.Save, true);

        }
        if (deleteRight == "1")
        {

            iERPToolBar1.SetButtonMode(iERPToolBar.ToolBarButton.Delete, true);

        }

       
        // Writes the current DataSet back so it is available on the next postback, even when no
        // handler rebound the grid.
        this.ViewState["DSPATempData"] = DSPATempData;
    }

    /// <summary>
    /// Sets the record key to "0", which ToolBar_Save treats as a new group. It then clears the
    /// form and binds the rights grid for key 0; the grid is bound once inside ClearData and once
    /// more at the end.
    /// </summary>
    private void ToolBar_Add(object sender, ToolBarAddArgs e)
    {
        hdnRecordKeyId.Value = "0";

        ClearData(divChildBody);

        e.handled = true;
        iERPToolBar1.GenFunction.SetFocus(this.Page, txtGroupName.ClientID);
        GVProjectAccessDataBind();
    }

    private void ToolBar_Edit(object sender, ToolBarEditArgs e)
    {
        e.handled = true;

        //Primary Key
        string RecordKey =

iERPToolBar1.RecordKey;

        // RecordKey may hold several comma-separated keys; only the first is loaded. For example,
        // "12,15" edits 12.
        string[] cRecordKeys = RecordKey.Split(',');

        hdnRecordKeyId.Value = cRecordKeys[0];

        iERP_DataLayer EDEL = new iERP_DataLayer();
        SqlDataReader DBReader = null;

        // SqlKey turns the key into digits before it is placed in the SQL text, so a non-numeric
        // value becomes 0.
        string cSqlText = "Execute " + iERPToolBar1.MainTable + "_ListData " + SqlKey(hdnRecordKeyId.Value);
        try
        {
            DBReader = EDEL.GetDataReader(cSqlText);
            // When the procedure returns no rows, the text boxes keep their old values and the
            // grid is not rebound.
            if (DBReader.HasRows)
            {
                while (DBReader.Read())
                {

                    // The comparison ignores case, so "ADMINISTRATOR" also locks the name and
                    // description boxes.
                    if ("Administrator".ToLower() == DBReader["UserGroupName"].ToString().ToLower())
                    {
                        txtGroupName.Enabled = false;
                        txtDescription.Enabled = false;
                    }
                    else
                    {
                        txtGroupName.Enabled = true;
                        txtDescription.Enabled = true;
                    }

                    txtGroupName.Text = DBReader["UserGroupName"].ToString();
                    txtDescription.Text = DBReader["Description"].ToString();

                }


                // txtGroupName is filled before the grid is bound because GVProjectAccessDataBound
                // checks that text to lock every right for Administrator.
                iERPToolBar1.GenFunction.SetFocus(this.Page, txtGroupName.ClientID);
                GVProjectAccessDataBind();

            }
        }
        catch (Exception ex)
        {
            // A load error is passed through ReplaceASC and shown to the user, and handled is
            // reset to false.
            iERPToolBar1.GenFunction.AlertUser

(iERPToolBar1.GenFunction.ReplaceASC(ex.Message), this.Page);
            e.handled = false;
        }

        finally
        {
            // The reader is disposed whether the load succeeded or threw.
            if (DBReader != null)
                DBReader.Dispose();
            EDEL = null;

        }
    }

    private void ToolBar_Save(object sender, ToolBarSaveArgs e)
    {
        // If any page validator fails, nothing is written and the toolbar is told the save was not
        // handled.
        if (!Page.IsValid)
        {
            e.handled = false;
            return;
        }

        bool AddState = false;

        // A key of "0" means a new group. Any other value is an update of that group.
        if (hdnRecordKeyId.Value == "0")
        {
            AddState = true;

        }
        else
        {
            AddState = false;
        }

        if (!AddState)
        {
            // Runs before SaveData, while the database still holds the old rights, so the hidden
            // fields capture the state before the change.
            ProjectAccessModificationForAuditTrial();
        }

        ReturnMessage = "";

        iERP_DataLayer EDEL = new iERP_DataLayer();
        // One transaction covers both the header and the detail writes. SaveData returns false if
        // either fails, and then both are rolled back.
        EDEL.DataBeginTran();
        e.handled = SaveData(EDEL);

        if (e.handled)
        {
            EDEL.DataCommitTran();
            iERPToolBar1.GenFunction.AlertUser(ReturnMessage, this.Page);

            if (!AddState)
            {
                // The audit row is written only after a commit, using the rights captured before
                // the save. Its own errors are swallowed.
                ProjectAccessUserAuditTrial();
            }
        }
        else
        {
            EDEL.DataRollback();
            iERPToolBar1.GenFunction.AlertUser("Operation Failed  !!", this.Page);
        }
        // In add mode the key goes back to "0" after the save, even though SaveData stored the new
        // key, so the next save adds another group.
        if (iERPToolBar1.PageMode == "A")
        {
            hdnRecordKeyId.Value = "0";
        }
        ReturnMessage = "";
        EDEL = null;

    }

    /// <summary>
    /// Deletes only the first key of RecordKey. DeleteData runs its own transaction and shows its
    /// own messages, and its return value is ignored here.
    /// </summary>
    private void ToolBar_Delete(object sender, ToolBarDeleteArgs e)
    {
        //Primary Key
        string RecordKey =

iERPToolBar1.RecordKey;

        string[] cRecordKeys = RecordKey.Split(',');

        hdnRecordKeyId.Value = cRecordKeys[0];

        e.handled = true;

        iERP_DataLayer EDEL = new iERP_DataLayer();
        DeleteData(EDEL, hdnRecordKeyId.Value, true);

        EDEL = null;

    }

    /// <summary>
    /// Deletes every key in RecordKey, each in its own transaction. nRetValue counts failures,
    /// because DeleteData returns 1 for each refused or failed key. For example, keys "4,1,9" fail
    /// on the protected key 1, so nRetValue is 1 and "Delete Failed..." is shown.
    /// </summary>
    private void ToolBar_DeleteBulk(object sender, ToolBarDeleteBulkArgs e)
    {

        e.handled = true;

        iERP_DataLayer EDEL = new iERP_DataLayer();
        int nRetValue = 0;

        //Primary Key
        string RecordKey =

iERPToolBar1.RecordKey;

        string[] cRecordKeys = RecordKey.Split(',');

        for (int i = 0; i < cRecordKeys.Length; i++)
        {
            // The hidden field holds each key before its delete call. After the loop it keeps the
            // last key.
            hdnRecordKeyId.Value = cRecordKeys[i];
            nRetValue += DeleteData(EDEL, hdnRecordKeyId.Value, false);
        }

        if (nRetValue == 0)
        {
            iERPToolBar1.GenFunction.AlertUser(iERPToolBar1.Caption + " Delete Successfully...", this.Page);
        }
        else
        {
            iERPToolBar1.GenFunction.AlertUser(iERPToolBar1.Caption + " Delete Failed...", this.Page);
        }
        EDEL = null;

    }

    /// <summary>
    /// This handler and the Help, Print, Refresh and Exit handlers below only mark the event
    /// handled and do nothing else.
    /// </summary>
    private void ToolBar_Find(object sender, ToolBarFindArgs e)
    {
        e.handled = true;
    }

    private void ToolBar_Help(object sender, ToolBarHelpArgs e)
    {
        e.handled = true;
    }

    private void ToolBar_Print(object sender, ToolBarPrintArgs e)
    {
        e.handled = true;

    }

    private void ToolBar_Refresh(object sender, ToolBarRefreshArgs e)
    {
        e.handled = true;
    }

    private void ToolBar_Exit(object sender, ToolBarExitArgs e)
    {
        e.handled = true;
    }

    /// <summary>
    /// Clears every control under cRoot and rebinds the grid for the current key. It then enables
    /// the name and description boxes, which ToolBar_Edit disables for Administrator.
    /// </summary>
    private void ClearData(System.Web.UI.Control cRoot)
    {
        iERPToolBar1.GenFunction.ClearAllControl

(cRoot, this.Page);
        GVProjectAccessDataBind();
        txtGroupName.Enabled = true;
        txtDescription.Enabled = true;
    }

    /// <summary>
    /// Returns 0 on success and 1 on failure, so callers can sum the results. Keys "1", "2" and "3"
    /// are refused, compared as text.
    /// </summary>
    private int DeleteData(iERP_DataLayer EDEL,

string cRecordKey, bool promptMessage)
    {
        int retVal = 0;

        // The transaction is opened before the key check, so a refused key still ends with a
        // rollback.
        EDEL.DataBeginTran();
        if (cRecordKey != "1" && cRecordKey != "2" && cRecordKey != "3")
        {
            // A nonzero return from the _Delete procedure is treated as success and committed.
            long RetKeyId = EDEL.ExecuteDeleteData

(EDEL, this.Page, promptMessage, iERPToolBar1.MainTable + "_Delete");
            if (RetKeyId != 0)
            {

                EDEL.DataCommitTran();

            }
            else
            {
                EDEL.DataRollback();
                retVal = 1;

            }
        }
        else
        {
            // This alert is shown even when promptMessage is false, so a bulk delete can show it
            // for each protected key and then the summary message.
            iERPToolBar1.GenFunction.AlertUser("Can Not Delete This Group...", this.Page);
            EDEL.DataRollback();
            retVal = 1;

        }
        return retVal;

    }

    /// <summary>
    /// Writes the header through the _Manage procedure in the toolbar's PageMode. Then it writes
    /// the rights, and only when the header returned a nonzero key.
    /// </summary>
    private bool SaveData(iERP_DataLayer EDEL)
    {

        DSPATempData = (DataSet)this.ViewState["DSPATempData"];

        bool retState = false;

        long RetkeyID = EDEL.ExecuteUpdateData

(EDEL, this.Page, true, iERPToolBar1.MainTable + "_Manage", iERPToolBar1.PageMode, ref ReturnMessage);



        if (RetkeyID != 0)
        {

            retState = true;
            // The new or existing key is stored so SaveDataDetails and later page logic refer to
            // the saved group.
            hdnRecordKeyId.Value = RetkeyID.ToString();
            // The result is the detail write's result, so a failed rights save fails the whole
            // save.
            retState = SaveDataDetails(EDEL, RetkeyID);

        }

        return retState;
    }

    //Menu

    private void GVProjectAccessDataBind()
    {
        try
        {
            // Fetches the rights rows for hdnRecordKeyId. DSPATempData is set before DataBind
            // because GVProjectAccessDataBound reads it by row index during the bind. The same
            // DataSet is then stored in ViewState for later postbacks.
            DataSet dsGVProjectAccessDataSource = new DataSet();
            dsGVProjectAccessDataSource = GVProjectAccessDataSource();
            GVProjectAccess.DataSource = dsGVProjectAccessDataSource;
            DSPATempData = new DataSet();
            DSPATempData = dsGVProjectAccessDataSource;
            GVProjectAccess.DataBind();
            this.ViewState["DSPATempData"] = dsGVProjectAccessDataSource;
            DSPATempData = (DataSet)this.ViewState["DSPATempData"];

        }
        catch (Exception e)
        {
            // A load failure is only shown to the user; no exception leaves this method.
            iERPToolBar1.GenFunction.AlertUser

(e.Message.ToString(), this.Page);
        }
    }

    /// <summary>
    /// Builds the detail rows from the grid, then sends the whole DataSet to ProjectAccess_Manage
    /// under the group key. A nonzero return means success.
    /// </summary>
    private bool SaveDataDetails(iERP_DataLayer EDEL, long ReturnKeyId)
    {

        bool retState = false;
        // Must run first: it rebuilds DSPATempData from the grid's checkboxes, and that DataSet is
        // what gets sent.
        GVProjectAccessDataFill(ReturnKeyId);



        long RetkeyID = EDEL.ExecuteUpdateDataSet

(EDEL, this.Page, false, "ProjectAccess_Manage", iERPToolBar1.PageMode, ReturnKeyId, DSPATempData);

        if (RetkeyID != 0)
        {
            retState = true;

        }


        return retState;

    }

    /// <summary>
    /// Walks the grid rows in order and pairs each with DataSet row nRow. A row with an empty menu
    /// type is removed from the copy, and nRow does not advance. For example, with grid rows
    /// [heading, A, B], the heading is removed at 0, so A writes to row 0 and B to row 1. This only
    /// works while the grid and the stored DataSet share the same order.
    /// </summary>
    private void GVProjectAccessDataFill(long ReturnKeyId)
    {
        // A copy: the heading rows leave the saved rows only, the grid's data keeps them.
        DSPATempData = ((DataSet)this.ViewState["DSPATempData"]).Copy();

        try
        {
            int nRow = 0;

            string menuCode = "";
            int menuRights = 0;
            // With no rows, nothing is changed, and the empty copy is what gets saved.
            if (DSPATempData.Tables[0].Rows.Count > 0)
            {
                foreach (GridViewRow oItem in GVProjectAccess.Rows)
                {

                    // Controls are found by column position: checkboxes in cells 1 to 5, menu code
                    // text in cell 6, type label in cell 7, access id text in cell 8.
                    Label lblMenuType = (Label)iERPToolBar1.GenFunction.GetObjectGridControls(oItem.Cells[7].Controls, "lblMenuType");
                    CheckBox chkFormRead = (CheckBox)iERPToolBar1.GenFunction.GetObjectGridControls(oItem.Cells[1].Controls, "chkFormRead");
                    CheckBox chkFormWrite = (CheckBox)iERPToolBar1.GenFunction.GetObjectGridControls(oItem.Cells[2].Controls, "chkFormWrite");
                    CheckBox chkFormEdit = (CheckBox)iERPToolBar1.GenFunction.GetObjectGridControls(oItem.Cells[3].Controls, "chkFormEdit");
                    CheckBox chkFormDelete = (CheckBox)iERPToolBar1.GenFunction.GetObjectGridControls(oItem.Cells[4].Controls, "chkFormDelete");
                    CheckBox chkFormPrint = (CheckBox)iERPToolBar1.GenFunction.GetObjectGridControls(oItem.Cells[5].Controls, "chkFormPrint");

                    if (lblMenuType.Text == "")
                    {

                        DSPATempData.Tables[0].Rows.RemoveAt(nRow);
                        DSPATempData.AcceptChanges();
                    }
                    else
                    {

                        try
                        {

                            // Every kept row is tied to the group key returned by the header save.
                            DSPATempData.Tables[0].Rows[nRow]["UserGroupId"] = ReturnKeyId;

                            // GridView renders an empty bound cell as "&nbsp;", so that text is
                            // stored as an empty menu code.
                            if (oItem.Cells[6].Text != "&nbsp;")
                            {

                                DSPATempData.Tables[0].Rows[nRow]["MenuCode"] = oItem.Cells[6].Text;

                            }
                            else
                            {
                                DSPATempData.Tables[0].Rows[nRow]["MenuCode"] = "";

                            }
                            // Rows after a type "N" row whose MenuCode equals its ModuleGroup take
                            // that row's Read value for all five rights, ignoring their own boxes.
                            // For example, node "M1" with Read unchecked sets 0 on every following
                            // row in group "M1". The first row of another group resets menuCode
                            // and uses its own boxes.
                            if (menuCode != "" && menuCode == DSPATempData.Tables[0].Rows[nRow]["ModuleGroup"].ToString())
                            {
                                DSPATempData.Tables[0].Rows[nRow]["MenuShowRight"] = menuRights;
                                DSPATempData.Tables[0].Rows[nRow]["MenuAddRight"] = menuRights;
                                DSPATempData.Tables[0].Rows[nRow]["MenuEditRight"] = menuRights;
                                DSPATempData.Tables[0].Rows[nRow]["MenuDeleteRight"] = menuRights;
                                DSPATempData.Tables[0].Rows[nRow]["MenuShowPrint"] = menuRights;
                            }
                            else
                            {
                                menuCode = "";
                                if (chkFormRead.Checked)
                                {

                                    DSPATempData.Tables[0].Rows[nRow]["MenuShowRight"] = 1;
                                }
                                else
                                {
                                    DSPATempData.Tables[0].Rows[nRow]["MenuShowRight"] = 0;
                                }

                                if (chkFormWrite.Checked)
                                {
                                    DSPATempData.Tables[0].Rows[nRow]["MenuAddRight"] = 1;
                                }
                                else
                                {
                                    DSPATempData.Tables[0].Rows[nRow]["MenuAddRight"] = 0;
                                }

                                if (chkFormEdit.Checked)
                                {
                                    DSPATempData.Tables[0].Rows[nRow]["MenuEditRight"] = 1;
                                }
                                else
                                {
                                    DSPATempData.Tables[0].Rows[nRow]["MenuEditRight"] = 0;
                                }

                                if (chkFormDelete.Checked)
                                {
                                    DSPATempData.Tables[0].Rows[nRow]["MenuDeleteRight"] = 1;
                                }
                                else
                                {
                                    DSPATempData.Tables[0].Rows[nRow]["MenuDeleteRight"] = 0;
                                }

                                if (chkFormPrint.Checked)
                                {
                                    DSPATempData.Tables[0].Rows[nRow]["MenuShowPrint"] = 1;
                                }
                                else
                                {
                                    DSPATempData.Tables[0].Rows[nRow]["MenuShowPrint"] = 0;
                                }
                            }
                            // Only "&nbsp;", an empty cell, falls through to 0; any other text, an
                            // empty string included, is stored as the access id.
                            if (oItem.Cells[8].Text != "&nbsp;" || oItem.Cells[8].Text == "")
                            {

                                DSPATempData.Tables[0].Rows[nRow]["ProjectAccessId"] = oItem.Cells[8].Text;

                            }
                            else
                            {
                                DSPATempData.Tables[0].Rows[nRow]["ProjectAccessId"] = 0;

                            }

                            // The group value is captured after this row is written, so it applies
                            // only to the rows that follow.
                            if (lblMenuType.Text == "N" && DSPATempData.Tables[0].Rows[nRow]["MenuCode"].ToString() == DSPATempData.Tables[0].Rows[nRow]["ModuleGroup"].ToString())
                            {
                                menuCode = DSPATempData.Tables[0].Rows[nRow]["MenuCode"].ToString();
                                if (chkFormRead.Checked)
                                {
                                    menuRights = 1;

                                }
                                else
                                {
                                    menuRights = 0;
                                }

                            }
                        }
                        catch
                        {
                        }

                        nRow++;
                    }
                }
            }
        }
        catch (Exception)
        {

            throw;
        }

        // Leaves every row of the filled copy in the Unchanged state before it is passed on.
        DSPATempData.AcceptChanges();
    }

    /// <summary>
    /// Loads ProjectAccess_ListData for the current key, with an empty key treated as "0". On error
    /// the user is alerted, and the DataSet returned is the empty one created here.
    /// </summary>
    private DataSet GVProjectAccessDataSource()
    {
        iERP_DataLayer EDEL = new iERP_DataLayer();

        DataSet ds = new DataSet();

        if (Convert.ToString(hdnRecordKeyId.Value) == "")
        {
            hdnRecordKeyId.Value = "0";

        }

        SqlParameter[] spars = new SqlParameter[1];

        spars[0] = new SqlParameter("@UserGroupId", SqlDbType.BigInt);
        spars[0].Value = hdnRecordKeyId.Value;

        try
        {
            ds = EDEL.GetDataSet("ProjectAccess_ListData", spars);

            int n = ds.Tables[0].Rows.Count;

        }
        catch (Exception e)
        {
            iERPToolBar1.GenFunction.AlertUser(e.Message.ToString(), this.Page);
        }
        finally
        {

            EDEL = null;
        }

        return ds;
    }

    /// <summary>
    /// Reloads from the database, not ViewState, so unsaved checkbox changes are dropped. The
    /// sorted copy becomes DSPATempData in ViewState, so later binding and saving index rows in
    /// sorted order.
    /// </summary>
    protected void GVProjectAccessSortRecords(object sender, GridViewSortEventArgs e)
    {

        DataSet dsGVProjectAccessDataSource = new DataSet();
        dsGVProjectAccessDataSource = GVProjectAccessDataSource();

        if (dsGVProjectAccessDataSource != null)
        {
            DataView dataView = new DataView(dsGVProjectAccessDataSource.Tables[0]);
            dataView.Sort = GVProjectAccessSortExpression(e);
            DSPATempData = new DataSet();
            DSPATempData.Tables.Add(dataView.ToTable());
            this.ViewState["DSPATempData"] = DSPATempData;
            GVProjectAccess.DataSource = dataView;
            GVProjectAccess.DataBind();
        }
    }

    /// <summary>
    /// Toggles direction per column. The first click on "MenuCode" stores ASC and returns "MenuCode
    /// " with no suffix, which DataView sorts ascending. The next click returns "MenuCode DESC",
    /// then ASC again. Clicking another column resets to ascending. Column names are compared
    /// lowercased.
    /// </summary>
    private string GVProjectAccessSortExpression(GridViewSortEventArgs e)
    {
        string sortDirection = string.Empty;

        if (this.ViewState["SortExpression"] != null && !(this.ViewState["SortExpression"].ToString().Equals(e.SortExpression.ToLower())))
            this.ViewState["SortDirection"] = null;

        if (this.ViewState["SortDirection"] != null)
        {
            if (this.ViewState["SortDirection"].ToString().Equals("ASC"))
            {

                sortDirection = "DESC";
                this.ViewState["SortDirection"] = "DESC";
            }
            else
            {
                sortDirection = "ASC";
                this.ViewState["SortDirection"] = "ASC";
            }
        }
        else
            this.ViewState["SortDirection"] = "ASC";

        this.ViewState["SortExpression"] = e.SortExpression.ToLower();
        return e.SortExpression + " " + sortDirection;
    }

    protected void GVProjectAccessDataBound(object sender, GridViewRowEventArgs e)
    {
        try
        {
            if ((e.Row.RowType == DataControlRowType.DataRow || e.Row.RowType == DataControlRowType.Separator))
            {

                // Attaches client-side HighLightRow calls for hover on data and separator rows.
                e.Row.Attributes["onmouseover"] = "HighLightRow(this, true);";
                e.Row.Attributes["onmouseout"] = "HighLightRow(this, false);";

                int index = e.Row.RowIndex;

                // RowIndex of -1 marks a row with no data item, which has no DataSet row to read.
                if (index == -1)
                    return;

                if (DSPATempData.Tables[0].Rows.Count > 0)
                {
                    // Controls are cast by position inside each cell, so reordering the template's
                    // controls breaks these casts.
                    Label lblMenuType = (Label)e.Row.Cells[7].Controls[1];
                    CheckBox chkFormRead = (CheckBox)e.Row.Cells[1].Controls[1];
                    CheckBox chkFormWrite = (CheckBox)e.Row.Cells[2].Controls[1];
                    CheckBox chkFormEdit = (CheckBox)e.Row.Cells[3].Controls[1];
                    CheckBox chkFormDelete = (CheckBox)e.Row.Cells[4].Controls[1];
                    CheckBox chkFormPrint = (CheckBox)e.Row.Cells[5].Controls[1];

                    // Every box starts visible and enabled; the branches below then hide, check or
                    // lock boxes by menu type.
                    chkFormRead.Visible = true;
                    chkFormWrite.Visible = true;
                    chkFormEdit.Visible = true;
                    chkFormDelete.Visible = true;
                    chkFormPrint.Visible = true;

                    chkFormRead.Enabled = true;
                    chkFormWrite.Enabled = true;
                    chkFormEdit.Enabled = true;
                    chkFormDelete.Enabled = true;
                    chkFormPrint.Enabled = true;


                    // A row with no menu type shows only Read. It is checked when any right exists
                    // under that menu code and level, which costs one database call per such row.
                    if (lblMenuType.Text == "")
                    {
                        chkFormRead.Visible = true;
                        chkFormWrite.Visible = false;
                        chkFormEdit.Visible = false;
                        chkFormDelete.Visible = false;
                        chkFormPrint.Visible = false;
                        chkFormRead.Checked = checkMenuChildNode((DSPATempData.Tables[0].Rows[index]["MenuCode"]).ToString(), (DSPATempData.Tables[0].Rows[index]["MenuLevel"]).ToString());
                    }
                    else
                    {
                        if (Convert.ToInt16(DSPATempData.Tables[0].Rows[index]["MenuShowRight"]) == 1)
                        {

                            chkFormRead.Checked = true;

                        }
                        // Types "U" and "N" show only Read. For "N", Read is worked out from its
                        // child rows instead of its own stored flag.
                        if (lblMenuType.Text == "U" || lblMenuType.Text == "N")
                        {
                            chkFormWrite.Visible = false;
                            chkFormEdit.Visible = false;
                            chkFormDelete.Visible = false;
                            chkFormPrint.Visible = false;
                            if (lblMenuType.Text == "N")
                            {
                                chkFormRead.Visible = true;
                                chkFormRead.Checked = checkMenuChildNode((DSPATempData.Tables[0].Rows[index]["MenuCode"]).ToString(), (DSPATempData.Tables[0].Rows[index]["MenuLevel"]).ToString());
                            }


                        }
                        else
                        {
                            if (Convert.ToInt16(DSPATempData.Tables[0].Rows[index]["MenuAddRight"]) == 1)
                            {

                                chkFormWrite.Checked = true;

                            }
                            if (Convert.ToInt16(DSPATempData.Tables[0].Rows[index]["MenuEditRight"]) == 1)
                            {

                                chkFormEdit.Checked = true;

                            }
                            if (Convert.ToInt16(DSPATempData.Tables[0].Rows[index]["MenuDeleteRight"]) == 1)
                            {

                                chkFormDelete.Checked = true;

                            }
                            // Type "R" keeps only Read and Print visible, though the hidden boxes
                            // may still be checked from data.
                            if (lblMenuType.Text == "R")
                            {
                                chkFormWrite.Visible = false;
                                chkFormEdit.Visible = false;
                                chkFormDelete.Visible = false;
                            }

                            if (Convert.ToInt16(DSPATempData.Tables[0].Rows[index]["MenuShowPrint"]) == 1)
                            {

                                chkFormPrint.Checked = true;

                            }
                        }
                    }


                    // Administrator gets all five boxes checked and disabled on every row,
                    // whatever is stored.
                    if (txtGroupName.Text.ToLower() == "Administrator".ToLower())
                    {
                        chkFormRead.Checked = true;
                        chkFormWrite.Checked = true;
                        chkFormEdit.Checked = true;
                        chkFormDelete.Checked = true;
                        chkFormPrint.Checked = true;
                        if (chkFormRead.Checked)
                        {
                            chkFormRead.Enabled = false;
                        }
                        if (chkFormWrite.Checked)
                        {
                            chkFormWrite.Enabled = false;
                        }
                        if (chkFormEdit.Checked)
                        {
                            chkFormEdit.Enabled = false;
                        }
                        if (chkFormDelete.Checked)
                        {
                            chkFormDelete.Enabled = false;
                        }
                        if (chkFormPrint.Checked)
                        {
                            chkFormPrint.Enabled = false;
                        }
                    }
                }
            }
        }
        catch
        {
            throw;
        }
    }

    /// <summary>
    /// Returns true when any row from ProjectAccess_Populate for this group, menu code and level
    /// has any of the five rights set to 1. It stops at the first such row. A query error gives
    /// false.
    /// </summary>
    private bool checkMenuChildNode(string MenuCode, string MenuLevel)
    {

        bool retState = false;

        iERP_DataLayer EDEL = new iERP_DataLayer();
        SqlDataReader DBReader = null;
        // MenuCode goes in quoted, with its single quotes doubled by SqlText; for example "A'B"
        // becomes 'A''B'. The key and level are reduced to numbers by SqlKey.
        string cSqlText = "Execute ProjectAccess_Populate "

            + SqlKey(hdnRecordKeyId.Value) + ",'" + SqlText(MenuCode) + "'," + SqlKey(MenuLevel) + "";
        try
        {
            DBReader = EDEL.GetDataReader(cSqlText);
            if (DBReader.HasRows)
            {
                while (DBReader.Read())
                {

                    if (Convert.ToInt16(DBReader["MenuShowRight"]) == 1)
                        retState = true;
                    if (Convert.ToInt16(DBReader["MenuAddRight"]) == 1)
                        retState = true;
                    if (Convert.ToInt16(DBReader["MenuEditRight"]) == 1)
                        retState = true;
                    if (Convert.ToInt16(DBReader["MenuDeleteRight"]) == 1)
                        retState = true;
                    if (Convert.ToInt16(DBReader["MenuShowPrint"]) == 1)
                        retState = true;
                    if (retState)
                        break;

                }
            }
        }
        catch
        {

        }
        finally
        {

            if (DBReader != null)
                DBReader.Dispose();
            EDEL = null;
        }
        return retState;

    }

    /// <summary>
    /// Copies the group's stored rights into five hidden fields for the audit trail. With several
    /// rows, each one overwrites the last, so the final row's values remain. Errors leave the
    /// fields as they were.
    /// </summary>
    private void ProjectAccessModificationForAuditTrial()
    {
        iERP_DataLayer EDEL = new iERP_DataLayer();

        SqlDataReader DBReader = null;
        string cSqlText = "Execute ProjectAccess_UpdateTrial "

            + SqlKey(hdnRecordKeyId.Value) + "";

        try
        {
            DBReader = EDEL.GetDataReader(cSqlText);
            if (DBReader.HasRows)
            {
                while (DBReader.Read())
                {
                    hdnMenuShowRight.Value = DBReader["MenuShowRight"].ToString();
                    hdnMenuAddRight.Value = DBReader["MenuAddRight"].ToString();
                    hdnMenuEditRight.Value = DBReader["MenuEditRight"].ToString();
                    hdnMenuDeleteRight.Value = DBReader["MenuDeleteRight"].ToString();
                    hdnMenuShowPrint.Value = DBReader["MenuShowPrint"].ToString();

                }
            }
        }
        catch
        {

        }
        finally
        {

            if (DBReader != null)
                DBReader.Dispose();
            EDEL = null;
        }

    }

    /// <summary>
    /// Logs the group key, name, current session user and the five rights captured before the save.
    /// Errors are swallowed, so a failed audit does not affect the committed save.
    /// </summary>
    private void ProjectAccessUserAuditTrial()
    {
        iERP_DataLayer EDEL = new iERP_DataLayer();

        string cSqlText = "Execute ProjectAccess_UserAuditTrail "

            + SqlKey(hdnRecordKeyId.Value) + ",'" + SqlText(txtGroupName.Text) + "','"
            + SqlText(Session["UserId"]) + "','" + SqlText(hdnMenuShowRight.Value)
            + "','" + SqlText(hdnMenuAddRight.Value) + "','"
            + SqlText(hdnMenuEditRight.Value) + "','" + SqlText(hdnMenuDeleteRight.Value)
            + "','" + SqlText(hdnMenuShowPrint.Value) + "'";

        try
        {
            EDEL.ExecuteSqlNonQuery(cSqlText);

        }
        catch
        {

        }
        finally
        {
            EDEL = null;
        }

    }

    /// <summary>
    /// TryParse leaves key at 0 on failure, so "42" gives "42" while "abc" or "" gives "0". The
    /// output is only digits and an optional minus sign, so callers place it unquoted.
    /// </summary>
    private static string SqlKey(string value)
    {
        long key;
        long.TryParse(value, out key);
        return key.ToString();
    }

    /// <summary>
    /// Convert.ToString turns null into an empty string. Single quotes are doubled; the caller adds
    /// the surrounding quotes.
    /// </summary>
    private static string SqlText(object value)
    {
        return Convert.ToString(value).Replace("'", "''");
    }
}
