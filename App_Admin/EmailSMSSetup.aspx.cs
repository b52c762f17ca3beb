/*
 * Lets a user choose, for one equipment record, which alarm codes send email alerts and which send
 * SMS alerts. Page_Load attaches the shared toolbar's events on every request. On the first
 * request it reads the branch and application email/SMS settings, which decide whether the two
 * checkbox lists can be edited. Edit loads the equipment, fills both lists with the alarm codes
 * for its equipment type, and ticks the stored choices through BindAlarmLog. Save works inside one
 * data-layer transaction: it deletes the existing alarm configuration and inserts one row per
 * ticked item. hdnRecordKeyId holds the current equipment id and is read by each of these steps.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

/// <summary>
/// Code-behind for the alarm email/SMS setup page; control fields are bound by name to the markup.
/// </summary>
public class EmailSMSSetup : System.Web.UI.Page
{
    protected HtmlHead Head1;
    protected AjaxControlToolkit.ToolkitScriptManager ToolkitScriptManager1;
    protected iERPToolBar iERPToolBar1;
    protected HtmlGenericControl divHeader;
    /// <summary>
    /// Current equipment master id, taken from the toolbar's RecordKey; SaveData overwrites it
    /// while it loops over equipment of the same type and restores it afterwards.
    /// </summary>
    protected HiddenField hdnRecordKeyId;
    protected HiddenField hdnRecordIds;
    protected HiddenField hdnUserId;
    protected HiddenField hdnBusinessUnitId;
    protected HiddenField hdnBranchId;
    protected HiddenField hdnEquipmentId;
    protected HiddenField hdnEquipmentType;
    protected HiddenField hdnstatus;
    protected HiddenField hdnLoginComments;
    protected HiddenField hdnRecordKeys;
    protected HiddenField hdnRecordRows;
    protected HiddenField hdnEquipmentMasterParameterId;
    protected HiddenField hdnEquipmentMasterId;
    protected HiddenField hdnParameterName;
    protected HiddenField hdnParameterUnit;
    protected HiddenField hdnParameterResolution;
    protected HiddenField hdnParameterColor;
    protected HiddenField hdnParameterColorCode;
    protected HiddenField hdnParameterLowerLimit;
    protected HiddenField hdnParameterUpperLimit;
    protected HiddenField hdnEquipmentMasterParameterNo;
    protected HiddenField hdnParameterAxis;
    protected HiddenField hdnParameterAlert;
    protected HiddenField hdnTempratureParameterValue;
    protected HiddenField hdnHumidityParameterValue;
    protected HiddenField hdnLUXParameterValue;
    protected HiddenField hdnUVParameterValue;
    /// <summary>
    /// These four fields hold the EmailSystem and SMSSystem values from the branch and application
    /// setup reads; Page_Load compares each one with "0".
    /// </summary>
    protected HiddenField hdnBranchMasterEmailSyatem;
    protected HiddenField hdnBranchMasterSMSSystem;
    protected HiddenField hdnApplicationSetupEmailSystem;
    protected HiddenField hdnApplicationSetupSMSSystem;
    /// <summary>
    /// Comma-terminated list of the email alarm ids ticked by BindAlarmLog, for example "3,7," when
    /// items 3 and 7 match.
    /// </summary>
    protected HiddenField hdnEmailSelectedItem;
    protected TextBox txtEquipmentName;
    protected TextBox txtStatus;
    /// <summary>
    /// When ticked, Save applies the ticked alarms to every equipment returned for the current
    /// equipment type, not only the current record.
    /// </summary>
    protected CheckBox CheckBox1;
    protected HtmlImage ImgWait;
    protected Panel pnlWait;
    protected CheckBox ChkEmailAll;
    protected CheckBox ChkSMSAll;
    protected CheckBoxList ChkEmailStatus;
    protected Panel PnlEmailStatus;
    protected CheckBoxList ChkSMSStatus;
    protected Panel PnlSMSStatus;
    protected Panel pnlContainer;
    protected AjaxControlToolkit.TabPanel tabInstrumentList;
    protected AjaxControlToolkit.TabContainer tabInstrument;
    protected HtmlGenericControl divChildBody;
    protected UpdatePanel uplChildBody;
    protected HtmlGenericControl divMainBody;
    protected HtmlForm Form1;

    private PopulateObject FillObject = new PopulateObject();
    private GeneralFunction GenFunction = new GeneralFunction();
    /// <summary>
    /// Rebuilt on every load by PageAccess and handed to the toolbar.
    /// </summary>
    string PgAccess = "";
    /// <summary>
    /// Passed by ref to ExecuteUpdateData during a save; ToolBar_Save clears it before and after.
    /// </summary>
    private string ReturnMessage = "";

    /// <summary>
    /// Page.Theme can only be assigned in PreInit or earlier, so the configured theme is applied
    /// here.
    /// </summary>
    protected void Page_PreInit(object sender, System.EventArgs e)
    {
        this.Page.Theme = ConfigurationManager.AppSettings["ColorTheme"];
    }

    /// <summary>
    /// Toolbar handlers are attached again on every request because event subscriptions do not
    /// survive a postback; the toolbar raises them later in the lifecycle.
    /// </summary>
    protected void Page_Load(object sender, System.EventArgs e)
    {

        this.Page.Header.DataBind();
        PgAccess = new GeneralFunction().PageAccess(this.Page);

        iERPToolBar1.Caption = Request.QueryString["MNN"];
        // Removing "Search" from the SearchCode query value gives the table name that DeleteData
        // uses to build its procedure name, for example "EquipmentMasterSearch" becomes
        // "EquipmentMaster" and then "EquipmentMaster_Delete". SearchCode must be present, because
        // Replace on a null value throws.
        iERPToolBar1.MainTable = Request.QueryString["SearchCode"].Replace("Search", string.Empty);
        iERPToolBar1.PageAccess = PgAccess;

        iERPToolBar1.ToolBarAdd += new EventHandler<ToolBarAddArgs>(ToolBar_Add);
        iERPToolBar1.ToolBarEdit += new EventHandler<ToolBarEditArgs>(ToolBar_Edit);
        iERPToolBar1.ToolBarSave += new EventHandler<ToolBarSaveArgs>(ToolBar_Save);
        iERPToolBar1.ToolBarDelete += new EventHandler<ToolBarDeleteArgs>(ToolBar_Delete);
        iERPToolBar1.ToolBarDeleteBulk += new EventHandler<ToolBarDeleteBulkArgs>(ToolBar_DeleteBulk);
        iERPToolBar1.ToolBarFind += new EventHandler<ToolBarFindArgs>(ToolBar_Find);
        iERPToolBar1.ToolBarHelp += new EventHandler<ToolBarHelpArgs>(ToolBar_Help);
        iERPToolBar1.ToolBarPrint += new EventHandler<ToolBarPrintArgs>(ToolBar_Print);
        iERPToolBar1.ToolBarRefresh += new EventHandler<ToolBarRefreshArgs>(ToolBar_Refresh);
        iERPToolBar1.ToolBarExit += new EventHandler<ToolBarExitArgs>(ToolBar_Exit);
        Context.Items["DBType"] = "0";

        // Add, Delete and Print are hidden and disabled, so only existing records can be edited
        // through this page.
        this.iERPToolBar1.FindControl("tclAdd").Visible = false;
        this.iERPToolBar1.FindControl("tclDelete").Visible = false;
        this.iERPToolBar1.FindControl("tclPrint").Visible = false;
		
		iERPToolBar1.DisableAdd = true;
        iERPToolBar1.DisableDelete = true;
        iERPToolBar1.DisablePrint = true;
		
        // The session must hold UserId, BusinessUnitId and BranchId; calling ToString on a missing
        // key throws.
        this.hdnUserId.Value = Session["UserId"].ToString();
        this.hdnBusinessUnitId.Value = Session["BusinessUnitId"].ToString();
        this.hdnBranchId.Value = Session["BranchId"].ToString();
        if (!IsPostBack)
        {

            // Runs on the first request only, so it does not reset the toolbar state on postbacks.
            iERPToolBar1.ToolBarAction(iERPToolBar.ToolBarActionArgs.ClearAll);

            // Turns on the toolbar's edit-by-id find mode on the first request.
            this.iERPToolBar1.SetButtonMode( iERPToolBar.ToolBarButton.EditByIDFIND,true);

            // Both lookups must run before the comparisons below. If a lookup returns no row, its
            // hidden fields keep their earlier value, which is empty on the first request, and the
            // matching list is then disabled.
            EmailSMSStatusBranchMaster();
            EmailSMSStatusApplicationSetup();


            // The email list and its "all" box are editable only when both the branch and the
            // application values are exactly "0"; any other value, including an empty one,
            // disables them.
            if (hdnBranchMasterEmailSyatem.Value == "0" && hdnApplicationSetupEmailSystem.Value == "0")
            {
                PnlEmailStatus.Enabled = true;
                ChkEmailAll.Enabled = true;
            }
            else
            {
                PnlEmailStatus.Enabled = false;
                ChkEmailAll.Enabled = false;
            }

            // The same rule applies to the SMS list, using the SMS values.
            if (hdnBranchMasterSMSSystem.Value == "0" && hdnApplicationSetupSMSSystem.Value == "0")
            {
                PnlSMSStatus.Enabled = true;
                ChkSMSAll.Enabled = true;
            }
            else
            {
                PnlSMSStatus.Enabled = false;
                ChkSMSAll.Enabled = false;
            }
        }
        else
        {
            // On a postback, registers the client resizeObject() call so it runs after the
            // response loads.
            ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "jsCall", "resizeObject();", true);
        }
        // Add mode is switched off on every request, after the first-request setup has run.
        this.iERPToolBar1.SetButtonMode(iERPToolBar.ToolBarButton.Add, false);
    }

    #region ToolBar Events
    /// <summary>
    /// Sets the key to "0" and clears every control under divChildBody, then moves focus to the
    /// equipment name.
    /// </summary>
    private void ToolBar_Add(object sender, ToolBarAddArgs e)
    {
        this.hdnRecordKeyId.Value = "0";
        ClearData(this.divChildBody);
        iERPToolBar1.GenFunction.SetFocus(this.Page, this.txtEquipmentName.ClientID);
        e.handled = true;
    }

    /// <summary>
    /// The event is marked handled first; the catch block sets it back to false. Only the first key
    /// is used, so a RecordKey of "15,22" edits record 15.
    /// </summary>
    private void ToolBar_Edit(object sender, ToolBarEditArgs e)
    {
        e.handled = true;
        string[] Keys = iERPToolBar1.RecordKey.Split(',');
        hdnRecordKeyId.Value = Keys[0];

        iERP_DataLayer IPLL = new iERP_DataLayer();
        SqlDataReader sdrLookUp = null;

        // The key is embedded as a quoted literal through SqlQuote, for example 15 becomes N'15'.
        string Sqlstr = "Execute EquipmentMaster_ListData " + SqlQuote(this.hdnRecordKeyId.Value);
        try
        {
            sdrLookUp = IPLL.GetDataReader(Sqlstr);
            if (sdrLookUp.HasRows)
            {
                // Each row overwrites the same controls and refills both lists, so if several rows
                // are returned the last one decides what is shown.
                while (sdrLookUp.Read())
                {
                    this.txtEquipmentName.Text = sdrLookUp["EquipmentName"].ToString();
                    this.hdnEquipmentId.Value = sdrLookUp["EquipmentId"].ToString();
                    this.hdnEquipmentType.Value = sdrLookUp["EquipmentType"].ToString();
                    // Status "0" shows Online, "1" Offline and "2" Not Active; any other value
                    // leaves txtStatus as it was.
                    if (sdrLookUp["EquipmentStatus"].ToString() == "0")
                    {
                        this.txtStatus.Text = "Online";
                    }
                    else if (sdrLookUp["EquipmentStatus"].ToString() == "1")
                    {
                        this.txtStatus.Text = "Offline";
                    }
                    else if (sdrLookUp["EquipmentStatus"].ToString() == "2")
                    {
                        this.txtStatus.Text = "Not Active";
                    }
                    this.hdnEquipmentId.Value = sdrLookUp["EquipmentId"].ToString();
                    string SpPara = "Equipmenttype@nvarchar@10=" + this.hdnEquipmentType.Value;
                    // Both lists are filled from the same procedure with the same equipment-type
                    // parameter, so email and SMS offer the same alarm codes.
                    FillObject.FillCheckBoxList("AlarmCodeLookUp_Populate", SpPara, this.ChkEmailStatus);
                    string SpPara2 = "Equipmenttype@nvarchar@10=" + this.hdnEquipmentType.Value;
                    FillObject.FillCheckBoxList("AlarmCodeLookUp_Populate", SpPara2, this.ChkSMSStatus);
                }
                // Must run after the lists are filled, because it ticks items by matching their
                // values.
                BindAlarmLog();
            }
            iERPToolBar1.GenFunction.SetFocus(this.Page, this.txtEquipmentName.ClientID);
        }
        catch (Exception ex)
        {
            // Any failure during loading is shown to the user as an alert instead of being thrown.
            iERPToolBar1.GenFunction.AlertUser(iERPToolBar1.GenFunction.ReplaceASC(ex.Message), this.Page);
            e.handled = false;
        }
        finally
        {
            // The reader is disposed whether loading succeeded or failed.
            if (sdrLookUp != null)
                sdrLookUp.Dispose();
            IPLL = null;
        }
    }

    /// <summary>
    /// Reads the stored alarm configuration for hdnRecordKeyId. Rows of type "E" tick email items
    /// and rows of type "S" tick SMS items whose Value equals AlarmCodeLookUpId. Rows of any other
    /// type are skipped, and items with no matching row are left as they are. Exceptions are
    /// rethrown, so ToolBar_Edit's catch reports them.
    /// </summary>
    public void BindAlarmLog()
    {
        DataSet dsAlarmLog = new DataSet();
        iERP_DataLayer IPLL = new iERP_DataLayer();

        // Reset before the loop so that only this load's email matches are collected.
        hdnEmailSelectedItem.Value = "";
        try
        {
            dsAlarmLog = IPLL.GetDataSetSql("Exec EquipmentAlarmConfig_ListData " + SqlQuote(this.hdnRecordKeyId.Value));
            if (dsAlarmLog.Tables[0].Rows.Count > 0)
            {
                for (int i = 0; i < dsAlarmLog.Tables[0].Rows.Count; i++)
                {
                    if (dsAlarmLog.Tables[0].Rows[i]["AlarmType"].ToString() == "E")
                    {
                        for (int j = 0; j < this.ChkEmailStatus.Items.Count; j++)
                        {
                            if (ChkEmailStatus.Items[j].Value == dsAlarmLog.Tables[0].Rows[i]["AlarmCodeLookUpId"].ToString())
                            {
                                ChkEmailStatus.Items[j].Selected = true;
                                // Appends the id plus a comma, so after matching ids 3 and then 7
                                // the value is "3,7,".
                                hdnEmailSelectedItem.Value = hdnEmailSelectedItem.Value + ChkEmailStatus.Items[j].Value + ",";
                            }

                        }
                    }
                    if (dsAlarmLog.Tables[0].Rows[i]["AlarmType"].ToString() == "S")
                    {
                        for (int j = 0; j < this.ChkSMSStatus.Items.Count; j++)
                        {
                            if (ChkSMSStatus.Items[j].Value == dsAlarmLog.Tables[0].Rows[i]["AlarmCodeLookUpId"].ToString())
                            {
                                ChkSMSStatus.Items[j].Selected = true;
                            }

                        }
                    }
                }
            }
        }
        catch
        {
            throw;
        }
        finally
        {
            dsAlarmLog = null;
            IPLL = null;
        }

    }

    /// <summary>
    /// Returns early when page validation fails, reporting the save as not handled.
    /// </summary>
    private void ToolBar_Save(object sender, ToolBarSaveArgs e)
    {
        if (!this.Page.IsValid)
        {
            e.handled = false;
            return;
        }

        ReturnMessage = "";

        iERP_DataLayer IPLL = new iERP_DataLayer(); //Create Instance for Main Data Layer
        // The transaction is opened on IPLL and the same instance is passed to SaveData as EDEL,
        // so its deletes and inserts are committed or rolled back together.
        IPLL.DataBeginTran();

        // The result of SaveData decides whether to commit or roll back, and is also reported to
        // the toolbar.
        e.handled = SaveData(IPLL);

        if (e.handled)
        {
            IPLL.DataCommitTran();
            ((TextBox)this.iERPToolBar1.FindControl("txtComments")).Text = string.Empty;
            GenFunction.UpdateUserAuditTrial(Session["UserId"].ToString(), "Email/SMS Alert for Alarm Updated");
        }
        else
        {
            IPLL.DataRollback();
            this.iERPToolBar1.GenFunction.AlertUser("Operation Failed  !!", this.Page);
            // Both outcomes write an audit entry under the session user.
            GenFunction.UpdateUserAuditTrial(Session["UserId"].ToString(), "Email/SMS Alert for Alarm Updation Failed");
        }
        // In add mode ("A") the key is reset to "0" after the save.
        if (this.iERPToolBar1.PageMode == "A")
        {
            this.hdnRecordKeyId.Value = "0";
        }
        ReturnMessage = "";
        IPLL = null;
    }

    /// <summary>
    /// Deletes only the first selected key. DeleteData returns 0 on success and 1 on failure, and
    /// Convert.ToBoolean(1) is true, so a failure sets handled to false.
    /// </summary>
    private void ToolBar_Delete(object sender, ToolBarDeleteArgs e)
    {
        e.handled = true;
        iERP_DataLayer IPLL = new iERP_DataLayer();
        int iRet = 0;
        string[] Keys = iERPToolBar1.RecordKey.Split(',');
        hdnRecordKeyId.Value = Keys[0];

        iRet = DeleteData(IPLL, this.hdnRecordKeyId.Value, true);
        e.handled = !(Convert.ToBoolean(iRet));
        IPLL = null;
    }

    /// <summary>
    /// Deletes each selected key in turn and adds up the failures. For example, three keys with one
    /// failure give iRet = 1, and the "Delete Failed" message is shown.
    /// </summary>
    private void ToolBar_DeleteBulk(object sender, ToolBarDeleteBulkArgs e)
    {
        e.handled = true;
        iERP_DataLayer IPLL = new iERP_DataLayer();
        int iRet = 0;
        string[] Keys = iERPToolBar1.RecordKey.Split(',');

        for (int i = 0; i < Keys.Length; i++)
        {
            // hdnRecordKeyId is set to each key before its call, because DeleteData passes the
            // page, not cRecordKey, to ExecuteDeleteData.
            hdnRecordKeyId.Value = Keys[i];
            iRet = iRet + DeleteData(IPLL, this.hdnRecordKeyId.Value, false);
        }

        if (iRet == 0)
        {
            iERPToolBar1.GenFunction.AlertUser(iERPToolBar1.Caption + " Delete Successfully...", this.Page);
        }
        else
        {
            iERPToolBar1.GenFunction.AlertUser(iERPToolBar1.Caption + " Delete Failed...", this.Page);
        }
        IPLL = null;

    }

    /// <summary>
    /// Find, Help, Print, Refresh and Exit only mark the event as handled and do nothing else.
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

    #endregion

    #region Data Functions

    //*** Clears the data in the controls ***
    private void ClearData(Control cRoot)
    {
        // Clears the controls under cRoot through the toolbar's general functions.
        iERPToolBar1.GenFunction.ClearAllControl(cRoot, this.Page);
    }

    //*** Quotes a value as a T-SQL string literal ***
    private static string SqlQuote(string value)
    {
        // Doubles every single quote and wraps the value in N'...', so ab'c becomes N'ab''c' and
        // null becomes N''.
        return "N'" + (value ?? string.Empty).Replace("'", "''") + "'";
    }

    //*** Deletes the data ***
    private int DeleteData(iERP_DataLayer EDEL, string cRecordKey, bool promptMessage)
    {
        // Each call opens and ends its own transaction on EDEL. A non-zero result commits; zero
        // rolls back and returns 1, which callers count as a failure.
        EDEL.DataBeginTran();
        int iRet = 0;
        // The procedure name is the toolbar's MainTable followed by "_Delete"; promptMessage is
        // passed through unchanged.
        long iResult = EDEL.ExecuteDeleteData(EDEL, this.Page, promptMessage, iERPToolBar1.MainTable + "_Delete");
        if( iResult != 0)
        {
            EDEL.DataCommitTran();
        }
        else
        {
            EDEL.DataRollback();
            iRet = 1;
        }
        return iRet;
    }

    //*** Saves data ***
    private bool SaveData(iERP_DataLayer EDEL)
    {
        // Returns true only when the delete and all inserts succeed. With CheckBox1 ticked, this
        // happens once for each equipment of the current type; otherwise it happens once for the
        // current key.
        bool iRet = false;

        DataSet dsUpdate = new DataSet();
        // A separate data-layer instance reads the equipment list, so that read is not part of
        // EDEL's transaction.
        iERP_DataLayer IPLL = new iERP_DataLayer();
       
        // The toolbar comment is copied into a hidden field so that SaveCheckboxValue sends it
        // with each insert.
        hdnLoginComments.Value = ((TextBox)iERPToolBar1.FindControl("txtComments")).Text;
        // Keeps the current key so it can be restored after the loop overwrites hdnRecordKeyId.
        string hdnRecordKeyIdSave = hdnRecordKeyId.Value;
       
        if (this.CheckBox1.Checked == true)
        {
            try
            {
                dsUpdate = IPLL.GetDataSetSql("Exec EquipmentMaster_GetEquipmentId " + SqlQuote(this.hdnEquipmentType.Value));
                if (dsUpdate.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < dsUpdate.Tables[0].Rows.Count; i++)
                    {
                        // Switching the key makes the delete and the inserts below act on this
                        // equipment.
                        hdnRecordKeyId.Value = dsUpdate.Tables[0].Rows[i]["EquipmentMasterId"].ToString();
                        try
                        {
                            // A zero result from the delete ends the save with false. An exception
                            // from the delete is caught and ignored, and the inserts still run.
                            if (EDEL.ExecuteUpdateData(EDEL, this.Page, false, "EquipmentAlarmConfig_Delete", this.iERPToolBar1.PageMode, ref this.ReturnMessage) == 0)
                                return false;
                        }
                        catch
                        {

                        }
                        // Because of short-circuit evaluation, SMS items are not saved once the
                        // email items fail.
                        if (!SaveCheckboxValue(EDEL, ChkEmailStatus, "E") || !SaveCheckboxValue(EDEL, ChkSMSStatus, "S"))
                            return false;
                    }
                    // Set only when the lookup returned at least one row. An equipment type with
                    // no rows leaves iRet false, so ToolBar_Save rolls back and reports a failure.
                    iRet = true;
                    GenFunction.AlertUser("saved", this.Page);
                }
            }
            catch
            {
                throw;
            }
            finally
            {
                dsUpdate = null;
                IPLL = null;
            }
            // Restores the key that was shown before the loop.
            hdnRecordKeyId.Value = hdnRecordKeyIdSave;
        }
        else
        {

            try
            {
                // Without CheckBox1, the existing configuration is deleted for the current key
                // only.
                if (EDEL.ExecuteUpdateData(EDEL, this.Page, false, "EquipmentAlarmConfig_Delete", this.iERPToolBar1.PageMode, ref this.ReturnMessage) == 0)
                    return false;
            }
            catch
            {

            }
            // The SMS items are attempted only if all email items were saved.
            iRet = SaveCheckboxValue(EDEL, ChkEmailStatus, "E") && SaveCheckboxValue(EDEL, ChkSMSStatus, "S");
            if (iRet)
                GenFunction.AlertUser("Record Saved Sucessfully", this.Page);
        }

        return (iRet);
    }

    /// <summary>
    /// Calls AlarmCodeLookUp_Manage once for each selected item, with config id 0 and
    /// hdnRecordKeyId as the equipment. It stops at the first zero result or exception. A list with
    /// nothing selected returns true, so the save then only removes the old rows.
    /// </summary>
    private bool SaveCheckboxValue(iERP_DataLayer EDEL, CheckBoxList lstbox, string strAlarmType)
    {
        bool iRet = true;
        long iReturn = 0;
        // This local variable hides the class field of the same name, so output messages from
        // these calls are not kept.
        string ReturnMessage = "";
        for (int i = 0; i < lstbox.Items.Count; i++)
        {
            if (lstbox.Items[i].Selected == true)
            {
                SqlParameter[] sqlParaml = new SqlParameter[8];
                try
                {

                    sqlParaml[0] = new SqlParameter("@EquipmentAlarmConfigId", SqlDbType.BigInt);
                    sqlParaml[0].Value = 0;

                    sqlParaml[1] = new SqlParameter("@EquipmentMasterId", SqlDbType.BigInt);
                    // The ids are string values on BigInt parameters, so they are converted when
                    // the procedure runs.
                    sqlParaml[1].Value = this.hdnRecordKeyId.Value;

                    sqlParaml[2] = new SqlParameter("@AlarmCodeLookUpId", SqlDbType.BigInt);
                    sqlParaml[2].Value = lstbox.Items[i].Value;

                    sqlParaml[3] = new SqlParameter("@AlarmType", SqlDbType.NVarChar, 5);
                    sqlParaml[3].Value = strAlarmType;

                    sqlParaml[4] = new SqlParameter("@sssUserId", SqlDbType.BigInt);
                    sqlParaml[4].Value = Session["UserId"].ToString();

                    sqlParaml[5] = new SqlParameter("@hdnLoginComments", SqlDbType.NVarChar, 255);
                    sqlParaml[5].Value = this.hdnLoginComments.Value;

                    // These two output parameters receive the procedure's message and the new id.
                    sqlParaml[6] = new SqlParameter("@ReturnMessage", SqlDbType.NVarChar, 100);
                    sqlParaml[6].Direction = ParameterDirection.Output;

                    sqlParaml[7] = new SqlParameter("@ReturnId", SqlDbType.BigInt);
                    sqlParaml[7].Direction = ParameterDirection.Output;

                    EDEL.ExecuteSP("AlarmCodeLookUp_Manage", sqlParaml, ref ReturnMessage, ref iReturn);

                    // A non-zero id returned from ExecuteSP counts as success for this item.
                    if (iReturn != 0)
                    {
                        iRet = true;
                    }
                    else
                    {
                        iRet = false;
                        break;
                    }
                }
                catch (Exception ex)
                {
                    // The exception message is shown, and the loop ends with false.
                    GenFunction.AlertUser(ex.Message.ToString(), this.Page);
                    iRet = false;
                    break;
                }
            }
        }

        return (iRet);
    }

    //*** Saves data ***
    private bool SaveDataDetails(iERP_DataLayer EDEL)
    {
        bool iRet = false;
        //*** Add/update the data ***
        long iReturn = EDEL.ExecuteUpdateData(EDEL, this.Page, true, "EquipmentMaster_Update", this.iERPToolBar1.PageMode, ref ReturnMessage);
        if (iReturn != 0)
        {
            iRet = true;
        }
        return (iRet);

    }

    protected void Refreshdropdown(string ProcName, string Para, DropDownList ddl, string dtext)
    {

        // An empty parameter string selects the fill overload that takes no parameters; focus then
        // moves to the list.
        if (Para != string.Empty)
            iERPToolBar1.FillObject.FillDropDown(ProcName, Para, ddl, dtext);
        else
            iERPToolBar1.FillObject.FillDropDown(ProcName, ddl, dtext);
        iERPToolBar1.GenFunction.SetFocus(this.Page, ddl.ClientID);
    }

    /// <summary>
    /// Selects each non-empty value in Lst. FindByValue returns null for a value that is not in the
    /// list, so setting Selected throws; the catch then selects the first item instead.
    /// </summary>
    protected void SelectListBoxItems(string[] Str, ListBox Lst)
    {
        foreach (string s in Str)
        {
            try
            {
                if (s != "")
                {
                    Lst.Items.FindByValue(s).Selected = true;
                }
            }
            catch
            {
                Lst.SelectedIndex = 0;
            }
        }


    }


    #endregion
    #region Grid Events

    /// <summary>
    /// Disables the row checkbox when cell 8, trimmed and upper-cased, reads CANCELED, DONE or
    /// FAILED, and reformats the date in cell 4 without seconds. The second control in cell 0 must
    /// be that CheckBox.
    /// </summary>
    protected void ItemDataBoundWriteStatus(object sender, GridViewRowEventArgs e)
    {
        try
        {
            if (e.Row.RowType == DataControlRowType.DataRow || e.Row.RowType == DataControlRowType.Separator)
            {
                int rowIndex = e.Row.RowIndex;
                if (rowIndex == -1)
                    return;

                CheckBox chkRecordId = (CheckBox)e.Row.Cells[0].Controls[1];
                if (e.Row.Cells[8].Text.Trim().ToUpper() == "CANCELED" || e.Row.Cells[8].Text.Trim().ToUpper() == "DONE" || e.Row.Cells[8].Text.Trim().ToUpper() == "FAILED")
                {
                    chkRecordId.Enabled = false;
                }

                e.Row.Cells[4].Text = iERPToolBar1.GenFunction.FormatNullableDateTimeWithOutSec(e.Row.Cells[4].Text);

            }
        }
        catch
        {
            throw;
        }
    }

    /// <summary>
    /// When the grid is bound to an empty DataSet or DataTable, binds a copy of its schema (Clone
    /// copies columns, not rows) with one blank row, then hides that row so the grid still renders
    /// its columns. Any other source type makes it return. On a later request with no DataSource, a
    /// single row whose cells are all empty is hidden the same way.
    /// </summary>
    protected void EmptyGridFix(GridView grdView)
    {
        if (grdView.Rows.Count == 0 && grdView.DataSource != null)
        {
            DataTable Dtable = null;
            if (grdView.DataSource is DataSet)
            {
                Dtable = ((DataSet)grdView.DataSource).Tables[0].Clone();
            }
            else if (grdView.DataSource is DataTable)
            {
                Dtable = ((DataTable)grdView.DataSource).Clone();
            }

            if (Dtable == null)
                return;

            Dtable.Rows.Add(Dtable.NewRow());
            grdView.DataSource = Dtable;
            grdView.DataBind();
            grdView.Rows[0].Visible = false;
            grdView.Rows[0].Controls.Clear();
        }

        if (grdView.Rows.Count == 1 && grdView.DataSource == null)
        {
            bool isEmpty = true;

            for (int cellIndex = 0; cellIndex < grdView.Rows[0].Cells.Count; cellIndex++)
            {
                if (grdView.Rows[0].Cells[cellIndex].Text != string.Empty)
                {
                    isEmpty = false;
                }
            }
            if (isEmpty == true)
            {
                grdView.Rows[0].Visible = false;
                grdView.Rows[0].Controls.Clear();
            }
        }
    }

    /// <summary>
    /// Stores the key in Session["EquipmentMasterId"], or "0" when the key is empty, and lists the
    /// parameters for that equipment. On an exception it shows an alert and returns the empty
    /// DataSet created at the start.
    /// </summary>
    private DataSet GridDataSource()
    {
        iERP_DataLayer IPLL = new iERP_DataLayer();
        DataSet dsListing = new DataSet();

        if (this.hdnRecordKeyId.Value != "")
        {
            Session["EquipmentMasterId"] = this.hdnRecordKeyId.Value;
        }
        else
        {
            Session["EquipmentMasterId"] = "0";
        }

        SqlParameter[] sqlParams = new SqlParameter[1];
        sqlParams[0] = new SqlParameter("@EquipmentMasterId", SqlDbType.BigInt);
        sqlParams[0].Value = Session["EquipmentMasterId"].ToString();

        try
        {
            dsListing = IPLL.GetDataSet("EquipmentMasterParameter_ListData", sqlParams);
        }
        catch (Exception ex)
        {
            GenFunction.AlertUser(ex.Message.ToString(), this.Page);
        }
        finally
        {
            IPLL = null;
        }
        return dsListing;
    }

    /// <summary>
    /// Builds a sorted view of the parameter list using the toggled sort expression.
    /// </summary>
    protected void SortRecords(object sender, GridViewSortEventArgs e)
    {
        DataSet _dataSet = GridDataSource();
        if (_dataSet != null)
        {
            DataView dataView = new DataView(_dataSet.Tables[0]);
            dataView.Sort = this.GetSortExpression(e);
        }
    }

    /// <summary>
    /// Toggles the direction for repeated clicks on the same column, compared case-insensitively.
    /// For example, the first click on Name stores ASC and returns "Name " (DataView's default is
    /// ascending), the second returns "Name DESC", and the third returns "Name ASC". Clicking a
    /// different column starts over.
    /// </summary>
    private string GetSortExpression(GridViewSortEventArgs e)
    {
        string lastDirection = string.Empty;
        if ((this.ViewState["SortExpression"] != null) && (!this.ViewState["SortExpression"].ToString().Equals(e.SortExpression.ToLower())))
            this.ViewState["SortDirection"] = null;
        if (this.ViewState["SortDirection"] != null)
        {
            if (this.ViewState["SortDirection"].ToString().Equals("ASC"))
            {
                lastDirection = "DESC";
                this.ViewState["SortDirection"] = "DESC";
            }
            else
            {
                lastDirection = "ASC";
                this.ViewState["SortDirection"] = "ASC";
            }
        }
        else
        {
            this.ViewState["SortDirection"] = "ASC";
        }
        this.ViewState["SortExpression"] = e.SortExpression.ToLower();
        return e.SortExpression + " " + lastDirection;
    }

    /// <summary>
    /// Set on each bound row from Session["GATempData"].
    /// </summary>
    DataSet DSPATempData;

    /// <summary>
    /// Fills the row's unit, resolution, color and axis controls from Session["GATempData"], using
    /// the grid row index as the table row index, so the two must line up. Rows are left unchanged
    /// when that session entry is null.
    /// </summary>
    protected void ItemDataBound(object sender, GridViewRowEventArgs e)
    {
        try
        {
            if (e.Row.RowType == DataControlRowType.DataRow || e.Row.RowType == DataControlRowType.Separator)
            {
                int rowIndex = e.Row.RowIndex;
                if (rowIndex == -1)
                    return;

                if (Session["GATempData"] != null)
                {
                    DSPATempData = new DataSet();
                    DSPATempData = ((DataSet)Session["GATempData"]);

                    Label lblUnit = (Label)e.Row.Cells[4].Controls[1];
                    lblUnit.Text = Convert.ToString(DSPATempData.Tables[0].Rows[rowIndex]["ParameterUnit"]);

                    Label lblResolution = (Label)e.Row.Cells[5].Controls[1];
                    lblResolution.Text = Convert.ToString(DSPATempData.Tables[0].Rows[rowIndex]["ParameterResolution"]);

                    // The stored resolution is a count of decimal places and is shown as a step
                    // size: 0 shows 1, 1 shows 0.1, 2 shows 0.01 and 3 shows 0.001. Other values
                    // are shown unchanged.
                    if (lblResolution.Text == "0")
                    {
                        lblResolution.Text = "1";
                    }
                    else if (lblResolution.Text == "1")
                    {
                        lblResolution.Text = "0.1";
                    }
                    else if (lblResolution.Text == "2")
                    {
                        lblResolution.Text = "0.01";
                    }
                    else if (lblResolution.Text == "3")
                    {
                        lblResolution.Text = "0.001";
                    }

                    UNLV.IAP.WebControls.HtmlColorDropDown cmbColor = (UNLV.IAP.WebControls.HtmlColorDropDown)e.Row.Cells[6].Controls[1];
                    cmbColor.SelectedColorName = Convert.ToString(DSPATempData.Tables[0].Rows[rowIndex]["ParameterColor"]);

                    DropDownList cmbAxis = (DropDownList)e.Row.Cells[11].Controls[1];
                    cmbAxis.SelectedValue = Convert.ToString(DSPATempData.Tables[0].Rows[rowIndex]["ParameterAxis"]);
                }
            }
        }
        catch
        {
            throw;
        }
    }

    /// <summary>
    /// The NamingContainer of a control inside the grid is its row. The lower and upper limit boxes
    /// get an onkeyup mask that uses the selected resolution, for example "return
    /// jm_currencymask(this,2 );" when "2" is selected.
    /// </summary>
    protected void cmbParameterResolution_SelectedIndexChanged(object sender, EventArgs e)
    {
        GridViewRow gdr = (GridViewRow)((Control)sender).NamingContainer;
        DropDownList cmbResolution = (DropDownList)gdr.Cells[5].Controls[1];
        TextBox txtLowerLimit = (TextBox)gdr.Cells[8].Controls[1];
        txtLowerLimit.Attributes.Add("onkeyup", "return jm_currencymask(this," + cmbResolution.SelectedValue + " );");
        TextBox txtUpperLimit = (TextBox)gdr.Cells[9].Controls[1];
        txtUpperLimit.Attributes.Add("onkeyup", "return jm_currencymask(this," + cmbResolution.SelectedValue + " );");
    }
    #endregion





    /// <summary>
    /// Uses the first selected key and writes one request through EquipmentMasterWrite_Manage, with
    /// parameter number 1, type "DI" and status "P". On success it shows the wait panel; errors are
    /// shown as alerts.
    /// </summary>
    protected void btnEquipmentDetails_Click(object sender, ImageClickEventArgs e)
    {
        string[] Keys = iERPToolBar1.RecordKey.Split(',');
        hdnRecordKeyId.Value = Keys[0];
        iERP_DataLayer IPLL = new iERP_DataLayer();

        SqlParameter[] sqlParams = new SqlParameter[10];
        try
        {
            sqlParams[0] = new SqlParameter("@hdnBusinessUnitId", SqlDbType.BigInt);
            sqlParams[0].Value = this.hdnBusinessUnitId.Value;

            sqlParams[1] = new SqlParameter("@hdnBranchId", SqlDbType.BigInt);
            sqlParams[1].Value = this.hdnBranchId.Value;

            sqlParams[2] = new SqlParameter("@EquipmentMasterId", SqlDbType.BigInt);
            sqlParams[2].Value = this.hdnRecordKeyId.Value;

            sqlParams[3] = new SqlParameter("@EquipmentMasterParameterNo", SqlDbType.TinyInt);
            sqlParams[3].Value = "1";

            sqlParams[4] = new SqlParameter("@UserId", SqlDbType.BigInt);
            sqlParams[4].Value = System.Convert.ToInt64(Session["UserId"]);

            sqlParams[5] = new SqlParameter("@SettingParameterType", SqlDbType.NVarChar, 1000);
            sqlParams[5].Value = "DI";

            sqlParams[6] = new SqlParameter("@SettingParameterLabel", SqlDbType.NVarChar, 1000);
            sqlParams[6].Value = string.Empty;

            sqlParams[7] = new SqlParameter("@SettingParameterValue", SqlDbType.NVarChar, 1000);
            sqlParams[7].Value = string.Empty;

            sqlParams[8] = new SqlParameter("@Status", SqlDbType.NVarChar, 10);
            sqlParams[8].Value = "P";

            sqlParams[9] = new SqlParameter("@Comments", SqlDbType.NVarChar, 255);
            sqlParams[9].Value = string.Empty;

            IPLL.ExecuteNonQuery("EquipmentMasterWrite_Manage", sqlParams);
            pnlWait.Visible = true;
            GenFunction.AlertUser("Request Sent Successfully ,Wait for some time...", this.Page);
        }
        catch (Exception ex)
        {
            GenFunction.AlertUser(ex.Message.ToString(), this.Page);
        }
        finally
        {
            IPLL = null;
        }

    }

    /// <summary>
    /// Writes a request through EquipmentMasterWrite_Manage with the caller's equipment, parameter
    /// number, user, type and label, and status "SP". Errors are shown as alerts and not thrown.
    /// </summary>
    protected void GetDeviceValue(string RecordKeyId, string DeviceMasterParameterNo, string UserId, string SettingParameterType, string SettingParameterLabel)
    {
        iERP_DataLayer IPLL = new iERP_DataLayer();

        SqlParameter[] sqlParams = new SqlParameter[10];
        try
        {
            sqlParams[0] = new SqlParameter("@hdnBusinessUnitId", SqlDbType.BigInt);
            sqlParams[0].Value = this.hdnBusinessUnitId.Value;

            sqlParams[1] = new SqlParameter("@hdnBranchId", SqlDbType.BigInt);
            sqlParams[1].Value = this.hdnBranchId.Value;

            sqlParams[2] = new SqlParameter("@EquipmentMasterId", SqlDbType.BigInt);
            sqlParams[2].Value = RecordKeyId;

            sqlParams[3] = new SqlParameter("@EquipmentMasterParameterNo", SqlDbType.TinyInt);
            sqlParams[3].Value = DeviceMasterParameterNo;

            sqlParams[4] = new SqlParameter("@UserId", SqlDbType.BigInt);
            sqlParams[4].Value = UserId;

            sqlParams[5] = new SqlParameter("@SettingParameterType", SqlDbType.NVarChar, 1000);
            sqlParams[5].Value = SettingParameterType;

            sqlParams[6] = new SqlParameter("@SettingParameterLabel", SqlDbType.NVarChar, 1000);
            sqlParams[6].Value = SettingParameterLabel;

            sqlParams[7] = new SqlParameter("@SettingParameterValue", SqlDbType.NVarChar, 1000);
            sqlParams[7].Value = string.Empty;

            sqlParams[8] = new SqlParameter("@Status", SqlDbType.NVarChar, 10);
            sqlParams[8].Value = "SP";

            sqlParams[9] = new SqlParameter("@Comments", SqlDbType.NVarChar, 255);
            sqlParams[9].Value = string.Empty;

            IPLL.ExecuteNonQuery("EquipmentMasterWrite_Manage", sqlParams);
        }

        catch (Exception ex)
        {
            GenFunction.AlertUser(ex.Message.ToString(), this.Page);
        }
        finally
        {
            IPLL = null;
        }

    }

    /// <summary>
    /// Reads the branch row for hdnBranchId into the branch email/SMS hidden fields. If several
    /// rows are returned, the last one wins; with no rows, the fields keep their earlier values.
    /// </summary>
    public void EmailSMSStatusBranchMaster()
    {
        iERP_DataLayer IPLL = new iERP_DataLayer();
        SqlDataReader sdrLookUp = null;

        string Sqlstr = "Execute BranchMaster_ListData " + SqlQuote(hdnBranchId.Value);
        try
        {
            sdrLookUp = IPLL.GetDataReader(Sqlstr);
            if (sdrLookUp.HasRows)
            {
                while (sdrLookUp.Read())
                {
                    hdnBranchMasterEmailSyatem.Value = sdrLookUp["EmailSystem"].ToString();
                    hdnBranchMasterSMSSystem.Value = sdrLookUp["SMSSystem"].ToString();
                }
            }

        }
        catch (Exception ex)
        {
            iERPToolBar1.GenFunction.AlertUser(iERPToolBar1.GenFunction.ReplaceASC(ex.Message), this.Page);
        }
        finally
        {
            if (sdrLookUp != null)
                sdrLookUp.Dispose();
            IPLL = null;
        }
    }

    /// <summary>
    /// Reads the application setup, with no parameter, into the application email/SMS hidden
    /// fields, using the same last-row-wins behavior as the branch read.
    /// </summary>
    public void EmailSMSStatusApplicationSetup()
    {
        iERP_DataLayer IPLL = new iERP_DataLayer();
        SqlDataReader sdrLookUp = null;

        string Sqlstr = "Execute ApplicationSetup_ListData " ;
        try
        {
            sdrLookUp = IPLL.GetDataReader(Sqlstr);
            if (sdrLookUp.HasRows)
            {
                while (sdrLookUp.Read())
                {
                    hdnApplicationSetupEmailSystem.Value = sdrLookUp["EmailSystem"].ToString();
                    hdnApplicationSetupSMSSystem.Value = sdrLookUp["SMSSystem"].ToString();
                }
            }

        }
        catch (Exception ex)
        {
            iERPToolBar1.GenFunction.AlertUser(iERPToolBar1.GenFunction.ReplaceASC(ex.Message), this.Page);
        }
        finally
        {
            if (sdrLookUp != null)
                sdrLookUp.Dispose();
            IPLL = null;
        }
    }

    /// <summary>
    /// Sets every email item to the state of the "all" box; the SMS handler below does the same for
    /// the SMS list.
    /// </summary>
    protected void ChkEmailAll_CheckedChanged(object sender, EventArgs e)
    {
        for (int i = 0; i < ChkEmailStatus.Items.Count; i++)
        {
            ChkEmailStatus.Items[i].Selected = ChkEmailAll.Checked;
        }

    }

    protected void ChkSMSAll_CheckedChanged(object sender, EventArgs e)
    {
        for (int i = 0; i < ChkSMSStatus.Items.Count; i++)
        {
            ChkSMSStatus.Items[i].Selected = ChkSMSAll.Checked;
        }
    }
}
