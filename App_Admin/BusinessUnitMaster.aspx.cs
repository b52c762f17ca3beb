/*
 * Code-behind for a page that maintains business unit records (name, code, activation key and soft
 * key) through a shared toolbar control. Page_Load reads the user's rights string, wires every
 * toolbar event to a handler, and copies session identifiers into hidden fields. The toolbar's
 * RecordKey holds the selected keys; Edit and the timer tick load the first one, while Delete and
 * DeleteBulk remove records each inside its own transaction. Save runs the MainTable + "_Manage"
 * procedure in a transaction. If an edit changes the activation key, a progress dialog and timer
 * start, and each tick reloads the record to show the new status.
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

public partial class BusinessUnitMaster : System.Web.UI.Page
{
    /// <summary>
    /// Rights string from PageAccess: characters 0 to 3 are the show, add, edit and delete flags,
    /// and "1" grants the right.
    /// </summary>
    string PgAccess = "";
    /// <summary>
    /// Passed by ref to ExecuteUpdateData during a save, and cleared both before and after each
    /// save.
    /// </summary>
    string ReturnMessage = "";

    /// <summary>
    /// The theme must be assigned in PreInit, because ASP.NET rejects a change to Page.Theme after
    /// this stage.
    /// </summary>
    protected void Page_PreInit(object sender, EventArgs e)
    {
        // The theme name comes from the ColorTheme app setting.
        this.Page.Theme = ConfigurationManager.AppSettings["ColorTheme"];
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // Evaluates data-binding expressions placed in the page head.
        this.Page.Header.DataBind();

        // PgAccess must hold at least four characters, or the Substring calls below throw.
        PgAccess = new GeneralFunction().PageAccess(this.Page);

        string showRight = PgAccess.Substring(0, 1);
        string addRight = PgAccess.Substring(1, 1);
        string editRight = PgAccess.Substring(2, 1);
        string deleteRight = PgAccess.Substring(3, 1);

        // Handlers are attached on every request, including postbacks, because event wiring made
        // in code is not kept between requests.
        iERPToolBar1.PageAccess = PgAccess;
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

        // Set Fields
        iERPToolBar1.Caption = Request.QueryString["MNN"].ToString();
        // Context.Items lasts only for the current request, so this value is set again on each
        // load.
        Context.Items["DBType"] = "0";

        // Session must contain UserId, BusinessUnitId and BranchId, because ToString on a missing
        // key throws.
        hdnUserId.Value = Session["UserId"].ToString();
        hdnBusinessUnitId.Value = Session["BusinessUnitId"].ToString();
        hdnBranchId.Value = Session["BranchId"].ToString();
        if (!IsPostBack)
        {

            // Runs the setup procedure and reads its ActivationKeyType column; only "S" shows the
            // soft key row and widens the key box to 29 characters, and any other value hides the
            // row and allows 24.
            if (iERPToolBar1.GenFunction.RecordFind("Exec ApplicationSetup_ListData", "ActivationKeyType") == "S")
            {
                trSoftKey.Visible = true;
                txtActivationKey.MaxLength = 29;
                txtActivationKey.Width = 250;
            }
            else
            {
                trSoftKey.Visible = false;
                txtActivationKey.MaxLength = 24;
                txtActivationKey.Width = 200;
            }

            // On the first load the toolbar starts with no action.
            iERPToolBar1.ToolBarAction(iERPToolBar.ToolBarActionArgs.da_None);
        }
        else
        {
            // On a postback, resizeObject() is queued to run in the browser after the response
            // loads.
            ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "jsCall", "resizeObject();", true);
        }

        // Save and Delete are switched on only when their flags are "1"; for example, rights
        // "1110" enable Save but leave Delete as set by the toolbar.
        if (editRight == "1")
        {
            iERPToolBar1.SetButtonMode(iERPToolBar.ToolBarButton.Save, true);
        }


        if (deleteRight == "1")
        {
            iERPToolBar1.SetButtonMode(iERPToolBar.ToolBarButton.Delete, true);
        }
    }

    #region ToolBar Event
    // Toolbar Event - Add
    private void ToolBar_Add(object sender, ToolBarAddArgs e)
    {
        // A key of "0" marks the form as holding a new, unsaved record.
        hdnRecordKeyId.Value = "0";
        ClearData(divChildBody);

        lblActivationStatus.Text = "";
        // A new record has no soft key yet, so the placeholder text is shown.
        lblSoftKey.Text = "Soft Key Not Generated Yet, Please Start Service To Generate Soft Key";

        e.handled = true;

        // SetFocus
        iERPToolBar1.GenFunction.SetFocus(this.Page, txtBusinessUnitName.ClientID);
    } // ToolBar_Add


    // Toolbar Event - Edit
    private void ToolBar_Edit(object sender, ToolBarEditArgs e)
    {
        e.handled = true;

        // Check number of selected records
        string cSelectedRecord = iERPToolBar1.RecordKey;
        // RecordKey is comma-separated, and only the first key is loaded; for example, "7,9" loads
        // record 7.
        string[] cSelectedRecordArr = cSelectedRecord.Split(',');
        hdnRecordKeyId.Value = cSelectedRecordArr[0];

        // Populate Form Details
        iERP_DataLayer EDM = new iERP_DataLayer();
        SqlDataReader dtrRecord = null;

        // Single quotes in the key are doubled so that the value stays inside the quoted procedure
        // argument.
        string strSQL = "Execute " + iERPToolBar1.MainTable + "_ListData '" + hdnRecordKeyId.Value.Replace("'", "''") + "'";

        try
        {
            dtrRecord = EDM.GetDataReader(strSQL);

            if (dtrRecord.HasRows)
            {
                // Each row overwrites the fields, so if the procedure returns more than one row
                // the last one is shown.
                while (dtrRecord.Read())
                {
                    // Set Field
                    txtBusinessUnitName.Text = dtrRecord["BusinessUnitName"].ToString();
                    lblBusinessUnitCode.Text = "Code &nbsp; <b>" + dtrRecord["BusinessUnitCode"].ToString() + "</b>";
                    txtActivationKey.Text = dtrRecord["ActivationKey"].ToString();
                    hdnActivationKey.Value = dtrRecord["ActivationKey"].ToString();
                    if (Convert.ToString(dtrRecord["SoftKey"]) == "")
                    {
                        lblSoftKey.Text = "Soft Key Not Generated Yet, Please Start Service To Generate Soft Key";
                    }
                    else
                    {
                        lblSoftKey.Text = Convert.ToString(dtrRecord["SoftKey"]);
                    }
                    // The key is shown as valid only when the remaining time is "0" and both the
                    // soft key and the activation key are non-empty.
                    if (Convert.ToString(dtrRecord["ActivationRemainingTime"]) == "0" && Convert.ToString(dtrRecord["SoftKey"]) != "" && Convert.ToString(dtrRecord["ActivationKey"]) != "")
                    {
                        lblActivationStatus.Text = "Valid Activation Key";
                    }
                    else
                    {
                        lblActivationStatus.Text = "InValid Activation Key";
                    }

                    // SetFocus
                    iERPToolBar1.GenFunction.SetFocus(this.Page, txtBusinessUnitName.ClientID);
                }
            }
        }
        catch (Exception ex)
        {
            // Error Message
            iERPToolBar1.GenFunction.AlertUser(iERPToolBar1.GenFunction.ReplaceASC(ex.Message), this.Page);
            // Set-Return message [Error]
            e.handled = false;
        }
        finally
        {
            if (dtrRecord != null)
                dtrRecord.Dispose();
            // The reader is disposed in finally so it is closed even after an error.
            EDM = null;
        }
    } // ToolBar_Edit


    // Toolbar Event - Save
    private void ToolBar_Save(object sender, ToolBarSaveArgs e)
    {
        // Equivalent to Page.IsValid; when validation fails, nothing is saved and the event is
        // marked as not handled.
        if (!(!Page.IsValid))
        {
            ReturnMessage = "";

            iERP_DataLayer cEDL = new iERP_DataLayer();
            // The transaction is opened before SaveData, which runs on the same data layer object,
            // so the commit or rollback below covers its write.
            cEDL.DataBeginTran();

            e.handled = SaveData(cEDL);

            if (e.handled == true)
            {
                cEDL.DataCommitTran();
                // Only an edit that changes the stored activation key, as recorded in
                // hdnActivationKey at load time, starts the wait dialog and the polling timer.
                if (iERPToolBar1.PageMode == "E" && hdnActivationKey.Value != txtActivationKey.Text)
                {
                    modalProgress.Show();
                    // The tick counter is reset before the timer is enabled.
                    Session["intTmrCounter"] = 0;
                    tmrWait.Enabled = true;
                }
            }
            else
            {
                cEDL.DataRollback();
            }

            // After a save in add mode the key returns to "0", so the form is again treated as
            // new.
            if (iERPToolBar1.PageMode == "A")
            {
                hdnRecordKeyId.Value = "0";
            }

            ReturnMessage = "";
            cEDL = null;
        }
        else
            e.handled = false;
    } // ToolBar_Save


    // Toolbar Event - Delete
    private void ToolBar_Delete(object sender, ToolBarDeleteArgs e)
    {
        e.handled = true;

        iERP_DataLayer cEDL = new iERP_DataLayer();

        // Records To Delete
        string cRecordKeys = iERPToolBar1.RecordKey;
        // A single delete uses only the first selected key, and promptMessage is true so the data
        // layer may show its own message.
        string[] cKeyArr = cRecordKeys.Split(',');
        hdnRecordKeyId.Value = cKeyArr[0];

        DeleteData(cEDL, hdnRecordKeyId.Value, true);

        cEDL = null;
    } // ToolBar_Delete


    // Toolbar Event - Delete
    private void ToolBar_DeleteBulk(object sender, ToolBarDeleteBulkArgs e)
    {
        e.handled = true;
        iERP_DataLayer cEDL = new iERP_DataLayer();

        int iRet = 0;

        // Records To Delete
        string cRecordKeys = iERPToolBar1.RecordKey;
        // Each key is deleted in its own transaction with prompts turned off, so keys that delete
        // successfully stay deleted even if later ones fail.
        string[] cKeyArr = cRecordKeys.Split(',');

        for (int liLoop = 0; liLoop < cKeyArr.Length; ++liLoop)
        {
            hdnRecordKeyId.Value = cKeyArr[liLoop];
            // DeleteData returns 1 for each failure, so iRet counts failures; for keys "3,5,8"
            // where only 5 fails, iRet is 1.
            iRet = iRet + DeleteData(cEDL, hdnRecordKeyId.Value, false);
        }

        // One summary message is shown: success only when no key failed.
        if (iRet == 0)
            // Show message
            iERPToolBar1.GenFunction.AlertUser(iERPToolBar1.Caption + " Delete Successfully...", this.Page);
        else
            // Show message
            iERPToolBar1.GenFunction.AlertUser(iERPToolBar1.Caption + " Delete Failed...", this.Page);

        cEDL = null;
    } // ToolBar_Delete


    // Toolbar Event - Find
    private void ToolBar_Find(object sender, ToolBarFindArgs e)
    {
        // Find, Help, Print, Refresh and Exit only mark the event as handled and do nothing else
        // here.
        e.handled = true;
    } // ToolBar_Find


    // Toolbar Event - Help
    private void ToolBar_Help(object sender, ToolBarHelpArgs e)
    {
        e.handled = true;
    } // ToolBar_Help


    // Toolbar Event - Print
    private void ToolBar_Print(object sender, ToolBarPrintArgs e)
    {
        e.handled = true;
    } // ToolBar_Print


    // Toolbar Event - Refresh
    private void ToolBar_Refresh(object sender, ToolBarRefreshArgs e)
    {
        e.handled = true;
    } // ToolBar_Refresh


    // Toolbar Event - Exit
    private void ToolBar_Exit(object sender, ToolBarExitArgs e)
    {
        e.handled = true;
    } // ToolBar_Exit
    #endregion

    #region Functions
    /// <summary>
    /// Clears every input under cRoot, then blanks the code label separately.
    /// </summary>
    void ClearData(Control cRoot)
    {
        // Clear Form
        iERPToolBar1.GenFunction.ClearAllControl(cRoot, this.Page);
        lblBusinessUnitCode.Text = "";
    } // ClearData

    /// <summary>
    /// Returns 0 when the delete procedure reports a non-zero count and commits, and returns 1
    /// after a rollback, which lets bulk delete add up failures.
    /// </summary>
    int DeleteData(iERP_DataLayer EDEL, string cRecordKey, bool promptMessage)
    {
        // The transaction is started here and is always closed inside this method, either by
        // commit or by rollback.
        EDEL.DataBeginTran();
        int iRet = 0;

        // Delete Master Table
        long liRec = EDEL.ExecuteDeleteData(EDEL, this.Page, promptMessage, iERPToolBar1.MainTable + "_Delete");

        // A count of 0 from ExecuteDeleteData is treated as failure.
        if (liRec != 0)
            EDEL.DataCommitTran();
        else
        {
            EDEL.DataRollback();
            iRet = 1;
        }
        return iRet;
    } // DeleteData

    /// <summary>
    /// Success means ExecuteUpdateData returned a non-zero count; the caller owns the transaction
    /// and decides whether to commit.
    /// </summary>
    bool SaveData(iERP_DataLayer EDEL)
    {
        bool isSuccess = false;

        // PageMode, such as "A" for add or "E" for edit, is passed to the _Manage procedure along
        // with ReturnMessage by ref.
        long lnRec = EDEL.ExecuteUpdateData(EDEL, this.Page, true, iERPToolBar1.MainTable + "_Manage", iERPToolBar1.PageMode, ref ReturnMessage);

        if (lnRec != 0)
            isSuccess = true;

        return isSuccess;
    } // SaveData
    #endregion

    protected void SetRegistrationInfo()
    {
        // Company Details or Bulk Details
        string sRegInfo = Session["RegistrationInfo"].ToString();
        // The session value is split on commas, and item i goes to the control named
        // txtDetail(i+1); for example, "X,Y" fills txtDetail1 with X and txtDetail2 with Y.
        string[] sRegInfoArray = sRegInfo.Split(',');

        // Tooltip/Text Update
        for (int i = 0; i < sRegInfoArray.Length; ++i)
        {
            Control Cont1;
            Cont1 = Page.FindControl("txtDetail" + (i + 1).ToString().Trim());
            // Missing controls are skipped, and a box that already has text is left unchanged; the
            // found control is cast to TextBox.
            if (Cont1 != null)
            {
                if (((TextBox)Cont1).Text == "")
                {
                    ((TextBox)Cont1).Text = sRegInfoArray[i].ToString().Trim();
                    ((TextBox)Cont1).ToolTip = sRegInfoArray[i].ToString().Trim();
                }
            }
        }
    }

    /// <summary>
    /// Polling callback started by an edited activation key: it reloads the first selected record
    /// so that the key, soft key and status show the latest values.
    /// </summary>
    protected void tmrWait_Tick(object sender, EventArgs e)
    {
        // The counter is set back to 0 on every tick.
        Session["intTmrCounter"] = 0;
        
        // Check number of selected records
        string cSelectedRecord = iERPToolBar1.RecordKey;
        string[] cSelectedRecordArr = cSelectedRecord.Split(',');
        hdnRecordKeyId.Value = cSelectedRecordArr[0];

        // Populate Form Details
        iERP_DataLayer EDM = new iERP_DataLayer();
        SqlDataReader dtrRecord = null;

        // Builds the same query as ToolBar_Edit, with quotes doubled in the key.
        string strSQL = "Execute " + iERPToolBar1.MainTable + "_ListData '" + hdnRecordKeyId.Value.Replace("'", "''") + "'";

        try
        {
            dtrRecord = EDM.GetDataReader(strSQL);

            if (dtrRecord.HasRows)
            {
                while (dtrRecord.Read())
                {
                    // Set Field
                    txtBusinessUnitName.Text = dtrRecord["BusinessUnitName"].ToString();
                    lblBusinessUnitCode.Text = "Code &nbsp; <b>" + dtrRecord["BusinessUnitCode"].ToString() + "</b>";
                    txtActivationKey.Text = dtrRecord["ActivationKey"].ToString();
                    hdnActivationKey.Value = dtrRecord["ActivationKey"].ToString();
                    if (Convert.ToString(dtrRecord["SoftKey"]) == "")
                    {
                        lblSoftKey.Text = "Soft Key Not Generated Yet, Please Start Service To Generate Soft Key";
                    }
                    else
                    {
                        lblSoftKey.Text = Convert.ToString(dtrRecord["SoftKey"]);
                    }
                    // Unlike ToolBar_Edit, the status here depends only on the remaining time
                    // being "0".
                    if (Convert.ToString(dtrRecord["ActivationRemainingTime"]) == "0")
                    {
                        lblActivationStatus.Text = "Valid Activation Key";
                    }
                    else
                    {
                        lblActivationStatus.Text = "InValid Activation Key";
                    }

                    // SetFocus
                    iERPToolBar1.GenFunction.SetFocus(this.Page, txtBusinessUnitName.ClientID);
                }
            }

        }
        catch (Exception ex)
        {
            // Error Message
            iERPToolBar1.GenFunction.AlertUser(iERPToolBar1.GenFunction.ReplaceASC(ex.Message), this.Page);
        }
        finally
        {
            // The reader is disposed whether the load succeeded or failed; an error is reported to
            // the user through AlertUser.
            if (dtrRecord != null)
                dtrRecord.Dispose();
            EDM = null;
        }
    } // tmrWait_Tick
}
