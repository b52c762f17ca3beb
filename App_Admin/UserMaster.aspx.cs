/*
 * Adds, edits and deletes user login records in the UserMaster table through a shared toolbar
 * control whose events are handled here. Page_Load reads the page-access string, attaches the add,
 * edit, save, delete and other toolbar events, copies session values into hidden fields and, on
 * first load only, fills the group and business-unit lists. The query-string Type, kept in
 * hdnUserType, decides whether business unit and branch can be chosen ("A") or are locked to the
 * session's own. Edit loads one record into the controls, Save runs SaveData inside a transaction,
 * and both delete handlers send each key through DeleteData, which opens and ends its own
 * transaction. Login names and passwords are stored encrypted and decrypted on load, and the
 * hidden fields carry state between handlers across postbacks.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;

public partial class UserMaster : System.Web.UI.Page
{
    #region Reference Object
    /// <summary>
    /// Fills drop-downs and list boxes from stored procedures; a new instance is created with each
    /// page instance, so with each request.
    /// </summary>
    PopulateObject FillObject = new PopulateObject();
    #endregion

    #region Declaration Section

    /// <summary>
    /// Access string from GeneralFunction.PageAccess; the characters at index 2 and 3 are read as
    /// the edit and delete rights, where "1" grants the right.
    /// </summary>
    String PgAccess = "";
    /// <summary>
    /// Passed by ref to ExecuteUpdateData in SaveData and cleared before and after each save, so no
    /// message carries over into the next save.
    /// </summary>
    string ReturnMessage = "";
    #endregion

    #region Page Load
    protected void Page_PreInit(object sender, EventArgs e)
    {
        // The theme has to be set in PreInit; ASP.NET refuses a theme change later in the page
        // life cycle.
        this.Page.Theme = ConfigurationManager.AppSettings["ColorTheme"];
    }
    
    protected void Page_Load(object sender, EventArgs e)
    {
        // Evaluates any data-binding expressions inside the page head.
        Page.Header.DataBind();

            PgAccess = new GeneralFunction().PageAccess(this.Page);
            string editRight, deleteRight;
            // For example, an access string "1110" gives editRight "1" and deleteRight "0"; a
            // string shorter than four characters makes Substring throw.
            editRight = PgAccess.Substring(2, 1);
            deleteRight = PgAccess.Substring(3, 1);

            // When present, the query string wins; otherwise hdnUserType keeps the value posted
            // back from the previous request.
            if (Request.QueryString["Type"] != null)
            {
                hdnUserType.Value = Request.QueryString["Type"].ToString();
            }

            if (hdnUserType.Value == "D")
            {
                iERPToolBar1.Caption = "Application User";
            }
            else
            {
                iERPToolBar1.Caption = "Admin User";
            }
        iERPToolBar1.MainTable = "UserMaster";
        iERPToolBar1.PageAccess = PgAccess;
        // Handlers are attached again on every request, postbacks included, because event
        // subscriptions do not survive between requests; without this a toolbar click would reach
        // no handler.
        iERPToolBar1.ToolBarAdd += new EventHandler<ToolBarAddArgs>(this.ToolBar_Add);
        iERPToolBar1.ToolBarEdit += new EventHandler<ToolBarEditArgs>(this.ToolBar_Edit);
        iERPToolBar1.ToolBarSave += new EventHandler<ToolBarSaveArgs>(this.ToolBar_Save);
        iERPToolBar1.ToolBarDelete += new EventHandler<ToolBarDeleteArgs>(this.ToolBar_Delete);
        iERPToolBar1.ToolBarDeleteBulk += new EventHandler<ToolBarDeleteBulkArgs>(this.ToolBar_DeleteBulk);
        iERPToolBar1.ToolBarFind += new EventHandler<ToolBarFindArgs>(this.ToolBar_Find);
        iERPToolBar1.ToolBarHelp += new EventHandler<ToolBarHelpArgs>(this.ToolBar_Help);
        iERPToolBar1.ToolBarPrint += new EventHandler<ToolBarPrintArgs>(this.ToolBar_Print);
        iERPToolBar1.ToolBarRefresh += new EventHandler<ToolBarRefreshArgs>(this.ToolBar_Refresh);
        iERPToolBar1.ToolBarExit += new EventHandler<ToolBarExitArgs>(this.ToolBar_Exit);


        // Context.Items lasts only for this request, so the value is set again each time for code
        // that reads it later in the same request.
        Context.Items["DBType"] = "0";
        // Runs the client-side jm_numbermask check on each keystroke in the password-frequency
        // box.
        txtPwdFrequency.Attributes.Add("onkeyup", "return jm_numbermask(this);"); 
        // Requires the session to hold UserId, BusinessUnitId and BranchId; if any is missing,
        // ToString throws.
        hdnUserId.Value = Session["UserId"].ToString();
        hdnBusinessUnitId.Value = Session["BusinessUnitId"].ToString();
        hdnBranchId.Value = Session["BranchId"].ToString();
        if (!(IsPostBack))
        {
           
                // Restricts the user groups offered to those of the current user type.
                string strpara = "UserType@nvarchar@5=" + hdnUserType.Value ;
                FillObject.FillDropDown("UserGroup_Populate", strpara, cmbUserGroupId, "Group");
   
            
            FillObject.FillDropDown("BusinessUnit_Populate", cmbBusinessUnitId, "Comm. Group");

            // Only "A" unlocks business unit and branch; any other value, including empty, selects
            // the session's business unit, fills the branch list for it and only then selects the
            // session's branch.
            if (hdnUserType.Value == "A")
            {
                pnlDepartment.Visible = true;
                cmbBusinessUnitId.Enabled = true;
                cmbBranchId.Enabled = true;
            }
            else 
            {
                pnlDepartment.Visible = false;
                cmbBusinessUnitId.Enabled = false;
                cmbBranchId.Enabled = false;
                cmbBusinessUnitId.SelectedValue = hdnBusinessUnitId.Value;
                string strbus = "BusinessUnitId@BIGINT@0=" + hdnBusinessUnitId.Value ;
                FillObject.FillDropDown("BranchMaster_OfBusinessUnit", strbus, cmbBranchId, "Department Name");
                cmbBranchId.SelectedValue = hdnBranchId.Value;
            }

            // Puts the toolbar into its no-record state on the first load.
            iERPToolBar1.ToolBarAction(iERPToolBar.ToolBarActionArgs.NoRecord);

        }
        else
        {
              // Writes the posted password back into the value attribute so the box shows what was
              // typed after the postback.
              txtUserPassword.Attributes.Add("value", Request.Form["txtUserPassword"]);
              ScriptManager.RegisterStartupScript(Page, Page.GetType(), "jsCall", "resizeObject();", true);
        }

        // Rights only ever enable Save and Delete here; nothing on this page disables them.
        if (editRight  == "1")
        {
            iERPToolBar1.SetButtonMode(iERPToolBar.ToolBarButton.Save, true);
        }
        if (deleteRight == "1")
        {
            iERPToolBar1.SetButtonMode(iERPToolBar.ToolBarButton.Delete, true);
        }

       
    }
    #endregion

    #region toolbar events
    /// <summary>
    /// Prepares a blank form for a new record: key "0" marks an insert, the child controls are
    /// cleared, status defaults to active, and the default password frequency is loaded. The
    /// user-type rules are then applied again.
    /// </summary>
    private void ToolBar_Add(object sender, ToolBarAddArgs e)
    {
        //do your stuff before new mode and set e.handled to false if you want the newmode to void.
        hdnRecordKeyId.Value = "0";
        ClearData(divChildBody);
        txtUserPassword.Attributes.Add("value", "");
        rdBtnActive.Checked = true;
        // Runs after ClearData so the cleared frequency box is refilled with the application-setup
        // default.
        GetPasswordFrequency();
        if (Request.QueryString["Type"] != null)
        {
            hdnUserType.Value = Request.QueryString["Type"].ToString();
        }
            // Unlike Page_Load, the "A" branch also re-enables the fields that Edit locks for the
            // admin login.
            if (hdnUserType.Value == "A")
            {
                pnlDepartment.Visible = true;
                cmbBusinessUnitId.Enabled = true;
                cmbBranchId.Enabled = true;
                txtLoginName.Enabled = true;
                txtUserName.Enabled = true;
                cmbUserGroupId.Enabled = true;
                rdBtnActive.Enabled = true;
                rdBtnBlocked.Enabled = true;
                rdBtnDeActive.Enabled = true;
            }
            else
            {
                pnlDepartment.Visible = false;
                cmbBusinessUnitId.Enabled = false;
                cmbBranchId.Enabled = false;
                cmbBusinessUnitId.SelectedValue = hdnBusinessUnitId.Value;
                string strbus = "BusinessUnitId@BIGINT@0=" + hdnBusinessUnitId.Value  ;
                FillObject.FillDropDown("BranchMaster_OfBusinessUnit", strbus, cmbBranchId, "Department Name");
                cmbBranchId.SelectedValue = hdnBranchId.Value;
            }
        iERPToolBar1.GenFunction.SetFocus(this.Page, txtUserName.ClientID);
        e.handled = true;

    }


    /// <summary>
    /// Edits only the first of the comma-separated keys in RecordKey and loads it through "Execute
    /// UserMaster_ListData &lt;id&gt;"; each row read overwrites the controls, so the last row
    /// wins.
    /// </summary>
    private void ToolBar_Edit(object sender, ToolBarEditArgs e)
    {
        //do your stuff before edit mode and set e.handled to false if you want the edit mode to void.
        e.handled = true;
        string Key = iERPToolBar1.RecordKey;
        string[] RecordKeyId = Key.Split(',');
        hdnRecordKeyId.Value  = RecordKeyId[0];
        iERP_DataLayer Datalayer = new iERP_DataLayer();
        SqlDataReader DBReader = null;
        long RecordId;
        // A key that does not parse leaves RecordId at 0, so "abc" gives "Execute
        // UserMaster_ListData 0".
        long.TryParse(hdnRecordKeyId.Value, out RecordId);
        string DisplaySql = "Execute " + iERPToolBar1.MainTable + "_ListData " + RecordId;

        try
        {
            DBReader = Datalayer.GetDataReader(DisplaySql);
            if (DBReader.HasRows)
            {
                while (DBReader.Read())
                {
                    hdnUserPassword.Value  =          DBReader["UserPassword"].ToString();
                    // The login name is stored encrypted and decrypted for display;
                    // hdntxtLoginName keeps the plain copy.
                    txtLoginName.Text      =          Cryptography.Decrypt(DBReader["LoginName"].ToString());
                    hdntxtLoginName.Value = txtLoginName.Text;
                    // The password box is left blank, while the stored encrypted password is kept
                    // in hdnUserPassword.
                    txtUserPassword.Attributes.Add("value", "");
                    txtUserName.Text       =          DBReader["UserName"].ToString();
                    #region Business Unit Selection
                    // A null column converts to an empty string and selects "0"; the branch list
                    // is then refilled for the loaded business unit before the branch value is
                    // selected, so that value can be found in the list.
                    if (DBReader["BusinessUnitId"].ToString() == "")
                    {
                        cmbBusinessUnitId.SelectedValue = "0";
                    }
                    else
                    {
                        cmbBusinessUnitId.SelectedValue = DBReader["BusinessUnitId"].ToString();
                    }
                    string strbus = "BusinessUnitId@BIGINT@0=" + cmbBusinessUnitId.SelectedItem.Value;
                    FillObject.FillDropDown("BranchMaster_OfBusinessUnit", strbus, cmbBranchId, "Branch");
                    #endregion
                    #region branch selection
                    if (DBReader["BranchId"].ToString() == "")
                    {
                        cmbBranchId.SelectedValue = "0";
                    }
                    else
                    {
                        cmbBranchId.SelectedValue = DBReader["BranchId"].ToString();
                    }
                    #endregion
                    // Loads the accessible branches for the selected branch with NotIn=1 and
                    // preselects the stored comma-separated ids; for example, "3,7" selects items
                    // 3 and 7.
                    string strpara = "BranchId@BIGINT@0=" + cmbBranchId.SelectedValue + "~NotIn@TINYINT@0=1";
                    FillObject.SelectListBox("BranchMaster_ListData", strpara, DBReader["AccessibleBranchId"].ToString().Split(','), lstAccessibleBranchId);

                    cmbUserGroupId.SelectedValue = DBReader["UserGroupId"].ToString();
                    txtPwdFrequency.Text = DBReader["PasswordFrequency"].ToString();
                    // Status codes match SaveData: 0 is active, 1 is deactivated, and any other
                    // value shows as blocked.
                    if (DBReader["UserStatus"].ToString() == "0")
                    {
                        rdBtnActive.Checked = true;
                        rdBtnDeActive.Checked = false;
                        rdBtnBlocked.Checked = false;
                    }
                    else if (DBReader["UserStatus"].ToString() == "1")
                    {
                        rdBtnActive.Checked = false;
                        rdBtnDeActive.Checked = true;
                        rdBtnBlocked.Checked = false;
                    }
                    else
                    {
                        rdBtnActive.Checked = false;
                        rdBtnDeActive.Checked = false;
                        rdBtnBlocked.Checked = true;
                    }
                    // For the "admin" login, name, group and status are locked and the status is
                    // forced to active.
                    if (txtLoginName.Text == "admin")
                    {
                        txtLoginName.Enabled = false;
                        txtUserName.Enabled = false;
                        cmbUserGroupId.Enabled = false;
                        rdBtnActive.Checked = true;
                        rdBtnActive.Enabled = false;
                        rdBtnDeActive.Enabled = false;
                        rdBtnBlocked.Enabled = false;
                    }
                    else
                    {
                        txtLoginName.Enabled = true;
                        txtUserName.Enabled = true;
                        cmbUserGroupId.Enabled = true;
                        rdBtnActive.Enabled = true;
                        rdBtnDeActive.Enabled = true;
                        rdBtnBlocked.Enabled = true;
                    }

                }
                iERPToolBar1.GenFunction.SetFocus(this.Page, txtUserName.ClientID);
            }
        }
        catch (Exception DBException)
        {
            // On error the message is shown and handled is set to false, so the toolbar does not
            // enter edit mode.
            iERPToolBar1.GenFunction.AlertUser(iERPToolBar1.GenFunction.ReplaceASC(DBException.Message), this.Page);
            e.handled = false;
        }
        finally
        {
            // The reader is disposed in finally, whether or not the read succeeded.
            if (DBReader != null)
            {
                DBReader.Dispose();
            }
            Datalayer = null;
        }
    }

    /// <summary>
    /// Stops when validators fail; otherwise SaveData runs in one transaction that is committed on
    /// true and rolled back on false.
    /// </summary>
    private void ToolBar_Save(object sender, ToolBarSaveArgs e)
    {
        //do your stuff before save mode and set e.handled to false if you want the save mode to void.
        if (!(Page.IsValid))
        {
            e.handled = false;
            return;
        }
        ReturnMessage = "";
        iERP_DataLayer Datalayer = new iERP_DataLayer();
        Datalayer.DataBeginTran();
        {
            e.handled = SaveData(Datalayer);
            if (e.handled) { Datalayer.DataCommitTran(); }
            else Datalayer.DataRollback();
        }
        // In add mode the key SaveData just stored is reset to "0", so the next save in add mode
        // inserts again.
        if (iERPToolBar1.PageMode == "A")
        {
            hdnRecordKeyId.Value = "0";
        }
        ReturnMessage = "";
        Datalayer = null;
    }

    /// <summary>
    /// Deletes only the first selected key; DeleteData reports its own messages because
    /// promptMessage is true.
    /// </summary>
    private void ToolBar_Delete(object sender, ToolBarDeleteArgs e)
    {
        //do your stuff before delete the record and set e.handled to false if you want the delete mode to void.
        e.handled = true;
        iERP_DataLayer Datalayer = new iERP_DataLayer();
        int iRetValue = 0;
        string Key = iERPToolBar1.RecordKey;
        string[] RecordKeyId = Key.Split(',');
        hdnRecordKeyId.Value = RecordKeyId[0];
        iRetValue = DeleteData(Datalayer, hdnRecordKeyId.Value, true);
        // DeleteData returns 0 on success and 1 on failure, so 0 becomes false and handled becomes
        // true; 1 gives handled false.
        e.handled = !Convert.ToBoolean(iRetValue);

        Datalayer = null;
    }

    /// <summary>
    /// Processes every key; each DeleteData call commits or rolls back its own transaction, so
    /// deletions that succeed stay even when others fail.
    /// </summary>
    private void ToolBar_DeleteBulk(object sender, ToolBarDeleteBulkArgs e)
    {
        //do your stuff before bulk deletion mode and set e.handled to false if you want the delete bulk mode to void.
        e.handled = true;
        iERP_DataLayer Datalayer = new iERP_DataLayer();
        int iRetValue = 0;
        string Key = iERPToolBar1.RecordKey;
        string[] RecordKeyId = Key.Split(',');

        for (int i = 0; i < RecordKeyId.Length; i++)
        {
            // DeleteData reads the id for its login lookup from hdnRecordKeyId, so the field must
            // be set before each call.
            hdnRecordKeyId.Value = RecordKeyId[i];
            iRetValue += DeleteData(Datalayer, hdnRecordKeyId.Value, false);
        }

        // iRetValue counts the failures: keys "4,5,6" with one failure give 1 and the "Delete
        // Failed" alert, even though two records were deleted.
        if (iRetValue == 0)
        {
            iERPToolBar1.GenFunction.AlertUser(iERPToolBar1.Caption + " Delete Successfully...", this.Page);
        }
        else
        {
            iERPToolBar1.GenFunction.AlertUser(iERPToolBar1.Caption + " Delete Failed...", this.Page);
        }
        Datalayer = null;
    }
    /// <summary>
    /// Setting handled to true lets the toolbar carry out Find with no extra work from this page;
    /// Help, Print, Refresh and Exit below do the same.
    /// </summary>
    private void ToolBar_Find(object sender, ToolBarFindArgs e)
    {
        //do your stuff before find mode and set e.handled to false if you want the find mode to void.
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
    #endregion

    #region User define functions

    /// <summary>
    /// Passes the container to the toolbar's ClearAllControl, which works on the controls inside
    /// it.
    /// </summary>
    private void ClearData(Control cRoot)
    {
        iERPToolBar1.GenFunction.ClearAllControl(cRoot, this.Page);
    }

    /// <summary>
    /// Starts a transaction on the given data layer and always ends it here, either committing or
    /// rolling back. Returns 0 on success and 1 on failure or refusal; both delete handlers depend
    /// on this. Key "1" is refused as the administrator.
    /// </summary>
    private int DeleteData(iERP_DataLayer EDEL, string cRecordKey, Boolean promptMessage)
    {
        EDEL.DataBeginTran();
        int iRetValue = 0;
        if (cRecordKey != "1")
        {
            string cLogName = "";
            long RecordId;
            long.TryParse(hdnRecordKeyId.Value, out RecordId);
            // The login name is read before the delete so the audit entry can name it after the
            // row is gone.
            cLogName = Cryptography.Decrypt(iERPToolBar1.GenFunction.RecordFind("Select LoginName FROM UserMaster WHERE UserId = " + RecordId, "LoginName"));

            long iRet;
            iRet = EDEL.ExecuteDeleteData(EDEL, this.Page, promptMessage, iERPToolBar1.MainTable + "_Delete");

            if (iRet != 0)
            {
                // The audit entry goes through the same data layer before the commit, so the
                // delete and its audit entry are committed together.
                iERPToolBar1.GenFunction.UpdateUserAuditTrial(EDEL, hdnUserId.Value, "User Login " + cLogName + " Deleted");
                EDEL.DataCommitTran();
            }
            else
            {
                EDEL.DataRollback();
                iRetValue = 1;
            }
        }
        else
        {
            iERPToolBar1.GenFunction.AlertUser(iERPToolBar1.Caption + " Can Not Delete As Administrator...", this.Page);
            EDEL.DataRollback();
            iRetValue = 1;
        }
        return iRetValue;
    }

    /// <summary>
    /// Fills the hidden fields from the form, then calls UserMaster_Manage in the toolbar's current
    /// mode. A nonzero result becomes the record key and returns true; zero returns false so the
    /// caller rolls back.
    /// </summary>
    private Boolean SaveData(iERP_DataLayer EDEL)
    {
        Boolean bRetValue = false;
        string strACidList = "";
        for (int i = 0; i < lstAccessibleBranchId.Items.Count; i++)
        {
            if (lstAccessibleBranchId.Items[i].Selected == true)
            {
                strACidList += lstAccessibleBranchId.Items[i].Value + ",";
            }
        }

        // Selected items 3 and 7 give "3,7," and then "3,7"; with no selection the value is empty.
        hdnAccessibleBranchId.Value = strACidList.TrimEnd(',');

        // The password is encrypted even when the box is empty.
        hdnUserPassword.Value=Cryptography.Encrypt(txtUserPassword.Text);
        hdnLoginName.Value =  Cryptography.Encrypt(txtLoginName.Text);
        hdntxtLoginName.Value = txtLoginName.Text;
        hdnLocalUserType.Value ="0";
     
        // 0 - Active , 1 - Inactive , 2 - Blocked
        if (rdBtnActive.Checked)
        {
            // Only Blocked sets hdnBlockStatus to 3; the three checks are separate ifs, so when
            // none is checked both fields keep their posted values.
            hdnstatus.Value = "0";
            hdnBlockStatus.Value = "0";
        }
        if (rdBtnDeActive.Checked)
        {
            hdnstatus.Value = "1";
            hdnBlockStatus.Value = "0";
        }
        if (rdBtnBlocked.Checked)
        {
            hdnstatus.Value = "2";
            hdnBlockStatus.Value = "3";

        }
        long iRet;

        // The page object and PageMode go along with the procedure name; ReturnMessage receives
        // any text the call returns.
        iRet = EDEL.ExecuteUpdateData(EDEL, this.Page, true, iERPToolBar1.MainTable + "_Manage", iERPToolBar1.PageMode, ref ReturnMessage);

        if (iRet != 0)
        {
            bRetValue = true;
            hdnRecordKeyId.Value = iRet.ToString();  
        }
        return bRetValue;
    }
    #endregion
    #region Drop Down List SelectionChange

    /// <summary>
    /// Refills the branch list for the chosen business unit; focus moves to the branch list only
    /// when the selection is not the first entry.
    /// </summary>
    protected void cmbBusinessUnitId_SelectedIndexChanged(object sender, EventArgs e)
    {
        string strbus = "BusinessUnitId@BIGINT@0=" + cmbBusinessUnitId.SelectedItem.Value;
        FillObject.FillDropDown("BranchMaster_OfBusinessUnit", strbus, cmbBranchId, "Department Name");
        if (cmbBusinessUnitId.SelectedIndex != 0)
        {
            iERPToolBar1.GenFunction.SetFocus(this.Page, cmbBranchId.ClientID);
        }
    }

    protected void cmbBranchId_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Reloads the accessible branches for the new branch with nothing preselected, unlike
        // Edit, which preselects the stored ids.
        string strpara = "BranchId@BIGINT@0=" + cmbBranchId.SelectedValue + "~NotIn@TINYINT@0=1";
        FillObject.FillListBox("BranchMaster_ListData", strpara, lstAccessibleBranchId);
    }

    #endregion

    #region ImageButton Events

    protected void ImageBtnBusinessUnit_Click(object sender, ImageClickEventArgs e)
    {
        Refreshdropdown("BusinessUnit_Populate", "", cmbBusinessUnitId, "Comm. Group");
    }

    protected void ImageBtnBranch_Click(object sender, ImageClickEventArgs e)
    {
        String strbranch = "BusinessUnitId@BIGINT@0=" + cmbBusinessUnitId.SelectedItem.Value ;
        Refreshdropdown("BranchMaster_OfBusinessUnit", strbranch, cmbBranchId, "Department Name");

    }

    protected void ImageLstBranch_Click(object sender, ImageClickEventArgs e)
    {
        // Unlike the branch change, this uses BusinessUnit_ListData and filters by business unit
        // instead of by branch.
        String strAccessbranch = "BusinessUnitId@BIGINT@0=" + cmbBusinessUnitId.SelectedItem.Value + "~NotIn@TINYINT@0=1";
        FillObject.FillListBox("BusinessUnit_ListData", strAccessbranch, lstAccessibleBranchId);
    }

    /// <summary>
    /// Uses the toolbar's FillObject instead of the page's; an empty Para selects the overload
    /// without parameters, and focus then moves to the refreshed list.
    /// </summary>
    protected void Refreshdropdown(string ProcName, string Para, DropDownList ddl, string dtext)
    {
        if (Para != string.Empty)
        {
            iERPToolBar1.FillObject.FillDropDown(ProcName, Para, ddl, dtext);

        }
        else
        {
            iERPToolBar1.FillObject.FillDropDown(ProcName, ddl, dtext);
        }

        iERPToolBar1.GenFunction.SetFocus(this.Page, ddl.ClientID);
    }

    #endregion
    

    protected void chkBlockStatus_CheckedChanged(object sender, EventArgs e)
    {
    }
    protected void rdBtnSystem_CheckedChanged(object sender, EventArgs e)
    {
        // Loads the groups without any parameters.
        FillObject.FillDropDown("UserGroup_Populate", cmbUserGroupId, "Group");
    }

    protected void rdBtnBusinessUnit_CheckedChanged(object sender, EventArgs e)
    {
        string TempstrPara = "";
        // Convert.ToInt64 throws when the hidden field is empty; business unit 5 gives
        // "BusinessUnitId@BIGINT@0=5~BranchId@BIGINT@0=0".
        TempstrPara = "BusinessUnitId@BIGINT@0=" + Convert.ToInt64(hdnBusinessUnitId.Value) + "~BranchId@BIGINT@0=" + "0";
        FillObject.FillDropDown("UserGroup_Populate", TempstrPara, cmbUserGroupId, "Group");
    }
    protected void rdBtnBranch_CheckedChanged(object sender, EventArgs e)
    {
        string TempstrPara = "";
        TempstrPara = "BusinessUnitId@BIGINT@0=" + "0" + "~BranchId@BIGINT@0=" + Convert.ToInt64(hdnBranchId.Value);
        FillObject.FillDropDown("UserGroup_Populate", TempstrPara, cmbUserGroupId, "Group");
    }
    protected void rdBtnCustomer_CheckedChanged(object sender, EventArgs e)
    {
        string TempstrPara = "";
        // Sends the same parameters as the branch option, with business unit 0 and the session
        // branch.
        TempstrPara = "BusinessUnitId@BIGINT@0=" + "0" + "~BranchId@BIGINT@0=" + Convert.ToInt64(hdnBranchId.Value);
        FillObject.FillDropDown("UserGroup_Populate", TempstrPara, cmbUserGroupId, "Group");
    }
    #region Function Section

    /// <summary>
    /// Selects each non-empty value in the list box; FindByValue returns null for a missing value,
    /// the resulting exception is caught, and SelectedIndex is set to 0 instead.
    /// </summary>
    protected void SelectListBoxItems(string[] Str, ListBox Lst)
    {
        foreach (string i in Str)
        {
            try
            {
                if (i != "")
                {
                    Lst.Items.FindByValue(i).Selected = true;
                }
            }
            catch
            {
                Lst.SelectedIndex = 0;
            }
        }
    }
    
    #endregion
    #region  Get Password Frequency
    /// <summary>
    /// Reads the default password frequency from the application setup; with several rows the last
    /// one wins. Any error is swallowed, so the box keeps its current text, and the reader is
    /// disposed in finally.
    /// </summary>
    private void GetPasswordFrequency()
    {
        iERP_DataLayer Datalayer = new iERP_DataLayer();
        SqlDataReader DBReader = null;
        string DisplaySql = "Execute ApplicationSetup_ListData ";
  
        try
        {

            DBReader = Datalayer.GetDataReader(DisplaySql);
            if (DBReader.HasRows)
            {
                while (DBReader.Read())
                {
                    txtPwdFrequency.Text = DBReader["PasswordFrequency"].ToString();
                }
            }
        }
        catch
        {  }
        finally
        {
            if (DBReader != null)
            {
                DBReader.Dispose();
            }
            Datalayer = null;
        }
    }


    #endregion
}
