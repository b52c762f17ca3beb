/*
 * Code-behind for a page that adds, edits, saves and deletes branch records, including each
 * branch's email and SMS alert settings. A toolbar control carries the page's access rights, the
 * selected record key(s), the page mode and the table name, and it raises the add, edit, save and
 * delete events handled here. Edit reads the record through a `_ListData` procedure and spreads
 * comma-joined address, number and user-name lists across fixed sets of text boxes. Save reverses
 * this: it joins the boxes into hidden fields, derives the email time and archive reminder date,
 * and runs a `_Manage` procedure inside a transaction. The hidden record key ties the steps
 * together: "0" marks a new record, and delete reads the key from it.
 */
using System;
using System.Configuration;
using System.Linq;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class BranchMaster : System.Web.UI.Page
{
    /// <summary>
    /// Access string from the toolbar helper; Page_Load reads its first four characters as show,
    /// add, edit and delete rights, so a value shorter than four characters makes Substring throw.
    /// </summary>
    String PgAccess = "";
    /// <summary>
    /// Passed by ref into the save call so it can return a message; cleared before and after each
    /// save so no text carries into the next save.
    /// </summary>
    string ReturnMessage = "";

    /// <summary>
    /// The theme is set here because ASP.NET only accepts a Page.Theme change during PreInit; doing
    /// it later throws.
    /// </summary>
    protected void Page_PreInit(object sender, EventArgs e)
    {
        this.Page.Theme = ConfigurationManager.AppSettings["ColorTheme"];
    }

    /// <summary>
    /// Runs on every request: the toolbar handlers are attached each time because event
    /// subscriptions made in code do not survive a postback.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        this.Page.Header.DataBind();
        PgAccess = new GeneralFunction().PageAccess(this.Page);
        String showRight = PgAccess.Substring(0, 1);
        String addRight = PgAccess.Substring(1, 1);
        String editRight = PgAccess.Substring(2, 1);
        String deleteRight = PgAccess.Substring(3, 1);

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
        txtEmailAlertDelay.Attributes.Add("onkeyup", "return jm_numbermask(this);");
        txtSMSAlertDelay.Attributes.Add("onkeyup", "return jm_numbermask(this);");
        txtmobileno1.Attributes.Add("onkeyup", "return jm_plusmask(this,0);");
        txtmobileno2.Attributes.Add("onkeyup", "return jm_plusmask(this,0);");
        txtmobileno3.Attributes.Add("onkeyup", "return jm_plusmask(this,0);");
        txtmobileno4.Attributes.Add("onkeyup", "return jm_plusmask(this,0);");
        txtmobileno5.Attributes.Add("onkeyup", "return jm_plusmask(this,0);");

        // These session values are converted with ToString, so an expired session with no entries
        // throws a NullReferenceException here.
        hdnUserId.Value = Session["UserId"].ToString();
        hdnBusinessUnitId.Value = Session["BusinessUnitId"].ToString();
        hdnBranchId.Value = Session["BranchId"].ToString();
        // First load only: sets the caption from the MNN query value, which must be present, fills
        // the business unit list, puts the toolbar into find mode and reads the global email and
        // SMS flags.
        if (!IsPostBack)
        {
            iERPToolBar1.Caption = Request.QueryString["MNN"].ToString();

            // Fill DropDownList With DataSource
            iERPToolBar1.FillObject.FillDropDown("BusinessUnit_Populate", cmbBusinessUnitId, "Comm. Group");
            iERPToolBar1.ToolBarAction(iERPToolBar.ToolBarActionArgs.ActFind);
            EmailSMSStatus();

            // A flag of "0" means the system is on (the same code SaveData writes for an enabled
            // radio), so the branch-level panel is shown only when the global email system is on;
            // SMS below follows the same rule.
            if (hdnMainEmailSystem.Value == "0")
            {
                pnlMainEmail.Visible = true;
            }
            else 
            {
                pnlMainEmail.Visible = false;
            }
            if (hdnMainSMSSystem.Value == "0")
            {
                pnlMainSMS.Visible = true;
            }
            else 
            {
                pnlMainSMS.Visible = false;
            }
           
        }
        else 
        {
            // On postbacks only, the startup script is queued again, because a registered script
            // runs once for the response it was added to.
            ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "jsCall", "resizeObject();", true);
        }

        // Send ToolBar Button Mode to It's Button OnBehalf of Page Access
        if (editRight == "1")
        { iERPToolBar1.SetButtonMode(iERPToolBar.ToolBarButton.ButView, true); }

        if (deleteRight == "1")
        { iERPToolBar1.SetButtonMode(iERPToolBar.ToolBarButton.ButEdit, true); }
        cmbBusinessUnitId.Enabled = true;

    }

    /// <summary>
    /// Prepares a new record: key "0" is what SaveData checks to compute a fresh archive reminder
    /// date. Both alert delays default to 10 and both alert systems start enabled.
    /// </summary>
    private void ToolBar_Add(object sender, ToolBarAddArgs e)
    {
        hdnRecordKeyId.Value = "0";
        cmbBusinessUnitId.Enabled = true;
        ClearData(divChildBody);
        txtEmailAlertDelay.Text = "10";
        txtSMSAlertDelay.Text = "10";

        e.handled = true;
        rdBtnEnabled.Checked = true;
        pnlEmail.Enabled = true;

        rdBtnSMSEnabled.Checked = true;
        PnlSMS.Enabled = true;

       iERPToolBar1.GenFunction.SetFocus(this.Page, txtBranchName.ClientID);
    }

    /// <summary>
    /// Reads the application setup row and stores its EmailSystem and SMSSystem flags in hidden
    /// fields that Page_Load compares with "0". If several rows come back, the last row's values
    /// are kept.
    /// </summary>
    public void EmailSMSStatus()
    {
        iERP_DataLayer db = new iERP_DataLayer();
        SqlDataReader dr = null;
        String SelSql = "Execute ApplicationSetup_ListData ";
        try
        {
            dr = db.GetDataReader(SelSql);

            if (dr.HasRows)
            {
                while (dr.Read())
                {

                    hdnMainEmailSystem.Value = dr["EmailSystem"].ToString();
                    hdnMainSMSSystem.Value = dr["SMSSystem"].ToString();
                  
                }
            } 
        }
        catch (Exception ex)
        {
            iERPToolBar1.GenFunction.AlertUser(iERPToolBar1.GenFunction.ReplaceASC(ex.Message), this.Page);
        }
        finally { dr.Dispose(); db = null; }
    }

    /// <summary>
    /// Loads the selected record into the form. When several keys are selected, only the first
    /// comma-separated key is used. Any exception is shown to the user and e.handled is reset to
    /// false, so the toolbar does not treat the edit as done.
    /// </summary>
    private void ToolBar_Edit(object sender, ToolBarEditArgs e)
    {
        e.handled = true;

        String sSelRecVal = iERPToolBar1.RecordKey;
        String[] sKeys = sSelRecVal.Split(',');
        hdnRecordKeyId.Value = sKeys[0];

        iERP_DataLayer db = new iERP_DataLayer();
        SqlDataReader dr = null;

        // Single quotes in the key are doubled, so the value stays inside one SQL string literal,
        // for example O'B becomes 'O''B'.
        String SelSql = "Execute " + iERPToolBar1.MainTable + "_ListData '" + hdnRecordKeyId.Value.Replace("'", "''") + "'";
        try
        {
          
            dr = db.GetDataReader(SelSql);
            if (dr.HasRows)
            {
                while (dr.Read())
                {                                   
                    // The dropdown is refilled before SelectedValue is assigned, so the stored
                    // business unit id is among the items.
                    iERPToolBar1.FillObject.FillDropDown("BusinessUnit_Populate", cmbBusinessUnitId, "Comm. Group");
                    cmbBusinessUnitId.SelectedValue = dr["BusinessUnitId"].ToString();
                    
                    txtBranchName.Text = dr["BranchName"].ToString();
                    txtHeaderNote.Text = dr["HeaderNote"].ToString();
                    txtFooterNote.Text = dr["FooterNote"].ToString();
                    cmbArchiveMonth.SelectedValue = dr["ArchiveMonth"].ToString();
                    txtEmailAlertDelay.Text = dr["EmailAlertDelay"].ToString();

                    // The hour and minute go into the dropdowns without padding: a stored 09:05
                    // selects "9" and "5", so those dropdowns need unpadded values.
                    DateTime time = Convert.ToDateTime(dr["EmailTime"].ToString());
                    cmbEmailHours.SelectedValue = time.Hour.ToString();
                    cmbEmailMins.SelectedValue = time.Minute.ToString();
                    
                    
                    // "0" means enabled; the radios and panel are set to match, the reverse of the
                    // mapping in SaveData.
                    if (dr["EmailSystem"].ToString() == "0")
                    {
                        rdBtnEnabled.Checked = true;
                        rdBtnDisabled.Checked = false;                       
                        pnlEmail.Enabled = true;
                        
                    }
                    else
                    {
                        rdBtnEnabled.Checked = false;
                        rdBtnDisabled.Checked = true;                            
                        pnlEmail.Enabled = false;

                    }
                    if (dr["SMSSystem"].ToString() == "0")
                    {
                        rdBtnSMSEnabled.Checked = true;
                        rdBtnSMSDisabled.Checked = false;
                        PnlSMS.Enabled = true;

                    }
                    else
                    {
                        rdBtnSMSEnabled.Checked = false;
                        rdBtnSMSDisabled.Checked = true;
                        PnlSMS.Enabled = false;

                    }

                    // Boxes are cleared first so values from an earlier record do not remain. The
                    // stored list is split on commas into at most five boxes: "a@x,b@y" fills
                    // boxes 1 and 2, a sixth entry is dropped, and an empty value gives one empty
                    // item.
                    txtEmailAddress1.Text = string.Empty;
                    txtEmailAddress2.Text = string.Empty;
                    txtEmailAddress3.Text = string.Empty;
                    txtEmailAddress4.Text = string.Empty;
                    txtEmailAddress5.Text = string.Empty;
                    String emailids = dr["EmailAddress"].ToString();
                    String[] emailarr = emailids.Split(',');
                    for (int i = 0; i < emailarr.Length; i++)
                    {
                        if (i == 0) { txtEmailAddress1.Text = emailarr[0]; }
                        if (i == 1) { txtEmailAddress2.Text = emailarr[1]; }
                        if (i == 2) { txtEmailAddress3.Text = emailarr[2]; }
                        if (i == 3) { txtEmailAddress4.Text = emailarr[3]; }
                        if (i == 4) { txtEmailAddress5.Text = emailarr[4]; }
                    }

                    txtmobileno1.Text = string.Empty;
                    txtmobileno2.Text = string.Empty;
                    txtmobileno3.Text = string.Empty;
                    txtmobileno4.Text = string.Empty;
                    txtmobileno5.Text = string.Empty;
                    String mobilenos = dr["MobileNo"].ToString();
                    String[] mobilearr = mobilenos.Split(',');
                    for (int i = 0; i < mobilearr.Length; i++)
                    {
                        if (i == 0) { txtmobileno1.Text = mobilearr[0]; }
                        if (i == 1) { txtmobileno2.Text = mobilearr[1]; }
                        if (i == 2) { txtmobileno3.Text = mobilearr[2]; }
                        if (i == 3) { txtmobileno4.Text = mobilearr[3]; }
                        if (i == 4) { txtmobileno5.Text = mobilearr[4]; }
                   
                    }

                    txtMobileUserName1.Text = string.Empty;
                    txtMobileUserName2.Text = string.Empty;
                    txtMobileUserName3.Text = string.Empty;
                    txtMobileUserName4.Text = string.Empty;
                    txtMobileUserName5.Text = string.Empty;
                    String usernames = dr["MobileUserName"].ToString();
                    String[] usernamearr = usernames.Split(',');
                    for (int i = 0; i < usernamearr.Length; i++)
                    {
                        if (i == 0) { txtMobileUserName1.Text = usernamearr[0]; }
                        if (i == 1) { txtMobileUserName2.Text = usernamearr[1]; }
                        if (i == 2) { txtMobileUserName3.Text = usernamearr[2]; }
                        if (i == 3) { txtMobileUserName4.Text = usernamearr[3]; }
                        if (i == 4) { txtMobileUserName5.Text = usernamearr[4]; }

                    }

                    // Only two supervisor addresses are kept; any third comma-separated entry is
                    // ignored.
                    txtSupervisorEmailAddress.Text = string.Empty;
                    txtSupervisorEmailAddress2.Text = string.Empty;
                    String supervisoremailids = dr["SupervisorEmailAddress"].ToString();
                    String[] supervisoremailarr = supervisoremailids.Split(',');
                    for (int i = 0; i < supervisoremailarr.Length; i++)
                    {
                        if (i == 0) { txtSupervisorEmailAddress.Text = supervisoremailarr[0]; }
                        if (i == 1) { txtSupervisorEmailAddress2.Text = supervisoremailarr[1]; }
                       
                      
                    }
                    txtSMSAlertDelay.Text = dr["SMSAlertDelay"].ToString();
                    // The stored reminder date is kept in a hidden field so SaveData can reuse its
                    // year when the record is saved again.
                    hdnArchiveEmailReminderDate.Value = dr["ArchiveEmailReminderDate"].ToString();
                    iERPToolBar1.GenFunction.SetFocus(this.Page, txtBranchName.ClientID);
                    
                }
            }

        }
        catch (Exception ex)
        {
            iERPToolBar1.GenFunction.AlertUser(iERPToolBar1.GenFunction.ReplaceASC(ex.Message), this.Page);
            e.handled = false;
        }
        finally { dr.Dispose(); db = null; }
    }

    /// <summary>
    /// Saves only when all validators pass. SaveData runs inside a transaction that is committed
    /// only when it reports success and rolled back otherwise.
    /// </summary>
    private void ToolBar_Save(object sender, ToolBarSaveArgs e)
    {


        if (!Page.IsValid)
        {
            e.handled = false;
            return;

        }

        ReturnMessage = "";
        iERP_DataLayer db = new iERP_DataLayer();
        db.DataBeginTran();
        e.handled = SaveData(db);

        if (e.handled == true)
        {
            db.DataCommitTran();
        }
        else
        {
            db.DataRollback();
        }
        // In add mode the key goes back to "0", so the next save is again handled as a new record.
        if (iERPToolBar1.PageMode == "A") { hdnRecordKeyId.Value = "0"; }
        ReturnMessage = "";
        db = null;
    }

    /// <summary>
    /// Deletes the first selected record. DeleteData returns 0 on success and 1 on failure, so
    /// Convert.ToBoolean(1) is true and leaves e.handled false when the delete fails.
    /// </summary>
    private void ToolBar_Delete(object sender, ToolBarDeleteArgs e)
    {

        e.handled = true;
        iERP_DataLayer db = new iERP_DataLayer();
        int res = 0;
        String sSelRecVal = iERPToolBar1.RecordKey;
        String[] sKeys = sSelRecVal.Split(',');
        hdnRecordKeyId.Value = sKeys[0];

        // DeleteData builds its query from hdnRecordKeyId.Value rather than from its key argument,
        // so the hidden field must be set first, as on the previous line.
        res = DeleteData(db, hdnRecordKeyId.Value, true);

        e.handled = !Convert.ToBoolean(res);
        db = null;
    }

    /// <summary>
    /// Deletes each comma-separated key in turn, each in its own transaction, without per-record
    /// prompts. It adds up DeleteData's 0 or 1 results: with keys "4,7,9" and only 7 failing, res
    /// ends at 1 and one failure message covers the batch.
    /// </summary>
    private void ToolBar_DeleteBulk(object sender, ToolBarDeleteBulkArgs e)
    {
        e.handled = true;

        iERP_DataLayer db = new iERP_DataLayer();
        int res = 0;

        String sSelRecVal = iERPToolBar1.RecordKey;
        String[] sKeys = sSelRecVal.Split(',');
        for (int IntKey = 0; IntKey < sKeys.Length; IntKey++)
        {
            // The hidden field must hold the current key, because DeleteData reads it from there.
            hdnRecordKeyId.Value = sKeys[IntKey];

            res = res + DeleteData(db, hdnRecordKeyId.Value, false); // For Bulk Delete
        }
        if (res == 0)
        {
            iERPToolBar1.GenFunction.AlertUser(iERPToolBar1.Caption + " Delete Successfully...", this.Page);
        }
        else
        {
            iERPToolBar1.GenFunction.AlertUser(iERPToolBar1.Caption + " Delete Failed...", this.Page);
        }

        db = null;
    }

    private void ToolBar_Find(object sender, ToolBarFindArgs e)
    {
        e.handled = true;
    }

    private void ToolBar_Help(object sender, ToolBarHelpArgs e)
    {
        //Handel Click on HelpButton if no Action else enough
        e.handled = true;
    }
    private void ToolBar_Print(object sender, ToolBarPrintArgs e)
    {
        //Handel Click on PrintButton if no Action else enough
        e.handled = true;
    }
    private void ToolBar_Refresh(object sender, ToolBarRefreshArgs e)
    {
        e.handled = true;
    }
    private void ToolBar_Exit(object sender, ToolBarExitArgs e)
    {
        //Handel Click on ExitButton if no Action else enough
        e.handled = true;
    }

    /// <summary>
    /// Clears every input under the given root control through the shared helper; Add uses it on
    /// the child body div.
    /// </summary>
    private void ClearData(Control cRoot)
    {
        iERPToolBar1.GenFunction.ClearAllControl(cRoot, this.Page);
    }
    
    /// <summary>
    /// Opens a transaction and checks that the record exists before calling the `_Delete`
    /// procedure. It commits on a nonzero result, and rolls back on a zero result or a missing
    /// record. It returns 0 on success and 1 otherwise, so callers can add up failures.
    /// </summary>
    private int DeleteData(iERP_DataLayer EDEL, String cRecordKey, bool promptMessage)
    {
        EDEL.DataBeginTran();
        int ret = 0;

        SqlDataReader dr = null;

        String SelSql = "Execute " + iERPToolBar1.MainTable + "_ListData '" + hdnRecordKeyId.Value.Replace("'", "''") + "'";

        dr = EDEL.GetDataReader(SelSql);

        if (dr.HasRows)
        {
            while (dr.Read())
            {
                long res = EDEL.ExecuteDeleteData(EDEL, this.Page, promptMessage, iERPToolBar1.MainTable + "_Delete");
                if (res != 0)
                { EDEL.DataCommitTran(); }
                else { EDEL.DataRollback(); ret = 1; }
            }
        }
        else
        {
            EDEL.DataRollback();
            ret = 1;
        }
        return ret;
    }
    
    /// <summary>
    /// Copies the form into hidden fields before the `_Manage` procedure is called, then returns
    /// true when that call gives a nonzero result. The caller owns the transaction, so this method
    /// neither commits nor rolls back.
    /// </summary>
    private Boolean SaveData(iERP_DataLayer EDEL)
    {
        Boolean bRes = false;
        long res;
        // The email time is today's date plus the chosen hour and minute, unpadded: hours "9" and
        // minutes "5" give "year/month/day 9:5". When email is disabled the time is midnight.
        if (rdBtnEnabled.Checked == true)
        {
            hdnEmailTime.Value = DateTime.Now.Year.ToString() + "/" + DateTime.Now.Month.ToString() + "/" + DateTime.Now.Day.ToString() + " " + cmbEmailHours.Text + ":" + cmbEmailMins.Text;
        }
        else 
        {
            hdnEmailTime.Value = DateTime.Now.Year.ToString() + "/" + DateTime.Now.Month.ToString() + "/" + DateTime.Now.Day.ToString() + " 00:00";        
        }
        
        // Non-empty boxes are joined with commas in box order. An empty first box with a filled
        // second box gives a leading comma, such as ",b@y"; empty boxes in between are skipped, so
        // "a@x" in box 1 and "c@z" in box 3 give "a@x,c@z".
        hdnEmailAddress.Value = string.Empty;
        if (txtEmailAddress1.Text != string.Empty)
        {
            hdnEmailAddress.Value = txtEmailAddress1.Text;
        }
        if (txtEmailAddress2.Text != string.Empty)
        {
            hdnEmailAddress.Value = hdnEmailAddress.Value + "," + txtEmailAddress2.Text;
        }
        if (txtEmailAddress3.Text != string.Empty)
        {
            hdnEmailAddress.Value = hdnEmailAddress.Value + "," + txtEmailAddress3.Text;
        }
        if (txtEmailAddress4.Text != string.Empty)
        {
            hdnEmailAddress.Value = hdnEmailAddress.Value + "," + txtEmailAddress4.Text;
        }
        if (txtEmailAddress5.Text != string.Empty)
        {
            hdnEmailAddress.Value = hdnEmailAddress.Value + "," + txtEmailAddress5.Text;
        }
       
       
        
        hdnSMSAddress.Value = string.Empty;
        if (txtmobileno1.Text != string.Empty)
        {
            hdnSMSAddress.Value = txtmobileno1.Text;
        }
        if (txtmobileno2.Text != string.Empty)
        {
            hdnSMSAddress.Value = hdnSMSAddress.Value + "," + txtmobileno2.Text;
        }
        if (txtmobileno3.Text != string.Empty)
        {
            hdnSMSAddress.Value = hdnSMSAddress.Value + "," + txtmobileno3.Text;
        }
        if (txtmobileno4.Text != string.Empty)
        {
            hdnSMSAddress.Value = hdnSMSAddress.Value + "," + txtmobileno4.Text;
        }
        if (txtmobileno5.Text != string.Empty)
        {
            hdnSMSAddress.Value = hdnSMSAddress.Value + "," + txtmobileno5.Text;
        }
        
        hdnMobileUserName.Value = string.Empty;
        if (txtMobileUserName1.Text != string.Empty)
        {
            hdnMobileUserName.Value = txtMobileUserName1.Text;
        }
        if (txtMobileUserName2.Text != string.Empty)
        {
            hdnMobileUserName.Value = hdnMobileUserName.Value + "," + txtMobileUserName2.Text;
        }
        if (txtMobileUserName3.Text != string.Empty)
        {
            hdnMobileUserName.Value = hdnMobileUserName.Value + "," + txtMobileUserName3.Text;
        }
        if (txtMobileUserName4.Text != string.Empty)
        {
            hdnMobileUserName.Value = hdnMobileUserName.Value + "," + txtMobileUserName4.Text;
        }
        if (txtMobileUserName5.Text != string.Empty)
        {
            hdnMobileUserName.Value = hdnMobileUserName.Value + "," + txtMobileUserName5.Text;
        }

        // Enabled is stored as "0" and disabled as "1", matching how ToolBar_Edit and Page_Load
        // read the flags.
        if (rdBtnEnabled.Checked == true)
        {
            hdnEmailSystem.Value = "0";
        }
        else 
        {
            hdnEmailSystem.Value = "1";           
        }

        if (rdBtnSMSEnabled.Checked == true)
        {
            hdnSMSSystem.Value = "0";
        }
        else
        {
            hdnSMSSystem.Value = "1";
        }

        // When the second supervisor box is filled, both values are joined with a comma, even if
        // the first box is empty (",s@y"). Otherwise the first box is used alone.
        hdnSuperVisorEmailAddress.Value = string.Empty;
        if (txtSupervisorEmailAddress2.Text != string.Empty)
        {
            hdnSuperVisorEmailAddress.Value = txtSupervisorEmailAddress.Text + "," + txtSupervisorEmailAddress2.Text;
        }
        else
        {
            hdnSuperVisorEmailAddress.Value = txtSupervisorEmailAddress.Text;
        }

        // A new record gets a reminder on the 1st of the chosen archive month, two years after the
        // current year. An existing record keeps the year of its stored reminder date, so the
        // stored value must parse as a date, and the archive month value must parse as a 16-bit
        // integer.
        if (hdnRecordKeyId.Value == "0" || hdnRecordKeyId.Value == "")
        {
            hdnArchiveEmailReminderDate.Value = "01-" + iERPToolBar1.GenFunction.GetMonthName(Convert.ToInt16(cmbArchiveMonth.SelectedValue), true) + "-" + DateTime.Now.AddYears(2).Year;        
        }
        else 
        {
            hdnArchiveEmailReminderDate.Value = "01-" + iERPToolBar1.GenFunction.GetMonthName(Convert.ToInt16(cmbArchiveMonth.SelectedValue), true) + "-" + Convert.ToDateTime(hdnArchiveEmailReminderDate.Value).Year;
            
        }

        // The procedure name is the toolbar's table name plus "_Manage", and the toolbar's page
        // mode is passed with it; a result of 0 counts as failure.
        res = EDEL.ExecuteUpdateData(EDEL, this.Page, true, iERPToolBar1.MainTable + "_Manage", iERPToolBar1.PageMode, ref ReturnMessage); //Alert user Get error from here
        if (res != 0) { bRes = true; }


        return bRes;
    }

    /// <summary>
    /// Only refocuses the dropdown after its autopostback so keyboard users keep their place.
    /// </summary>
    protected void cmbBusinessUnitId_SelectedIndexChanged(object sender, EventArgs e)
    { 
        iERPToolBar1.GenFunction.SetFocus(this.Page, cmbBusinessUnitId.ClientID);
    }
    
    /// <summary>
    /// Refills a dropdown, with or without a parameter, then focuses it. An empty Para selects the
    /// overload without a parameter.
    /// </summary>
    protected void Refreshdropdown(String ProcName, String Para, DropDownList ddl, String dtext)
    {
        if (Para != String.Empty)
		 {
            iERPToolBar1.FillObject.FillDropDown(ProcName, Para, ddl, dtext);
		 }
        else
         {
			iERPToolBar1.FillObject.FillDropDown(ProcName, ddl, dtext);
         }
		iERPToolBar1.GenFunction.SetFocus(this.Page, ddl.ClientID);
    }    
    
    /// <summary>
    /// Queues the client script that hides the image popup when the response loads.
    /// </summary>
    protected void ImgClose_Click(Object sender, EventArgs e)
    {
        ScriptManager.RegisterClientScriptBlock(Page, this.Page.GetType(), "jsCall", "hidedivImg();", true);
    }
    /// <summary>
    /// Both email radio handlers test only rdBtnEnabled, so whichever radio of the pair raises the
    /// event, pnlEmail ends up enabled exactly when rdBtnEnabled is checked.
    /// </summary>
    protected void rdBtnEnabled_CheckedChanged(object sender, EventArgs e)
    {
        if (rdBtnEnabled.Checked == true)
        {
            pnlEmail.Enabled = true;
        }
        else
        {
            pnlEmail.Enabled = false;
         }
    }
    protected void rdBtnDisabled_CheckedChanged(object sender, EventArgs e)
    {
        if (rdBtnEnabled.Checked == true)
        {
            pnlEmail.Enabled = true;
        }
        else
        {
           
            pnlEmail.Enabled = false;
        }
    }
    /// <summary>
    /// The SMS pair follows the same rule: PnlSMS is enabled exactly when rdBtnSMSEnabled is
    /// checked, whichever radio raised the event.
    /// </summary>
    protected void rdBtnSMSEnabled_CheckedChanged(object sender, EventArgs e)
    {
        if (rdBtnSMSEnabled.Checked == true)
        {
            PnlSMS.Enabled = true;
        }
        else
        {
            PnlSMS.Enabled = false;
        }
    }
    protected void rdBtnSMSDisabled_CheckedChanged(object sender, EventArgs e)
    {
        if (rdBtnSMSEnabled.Checked == true)
        {
            PnlSMS.Enabled = true;
        }
        else
        {
            PnlSMS.Enabled = false;
        }
    }
}
