/*
 * Edits one settings record: backup paths and times, SMTP email and serial-port SMS settings,
 * password and login limits, plus an image upload panel. On first load the record key is fixed at
 * 1, the stored email and SMS states are read, and the utility bar is put into edit mode so
 * UtilityBar_Edit can fill the controls from ApplicationSetup_ListData. Saving runs SaveData
 * inside a transaction that UtilityBar_Save opens and then commits or rolls back. SaveData stages
 * times, an encrypted password and status flags in hidden fields before calling
 * ApplicationSetup_Manage. The test buttons queue one log row per comma-separated recipient.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using Microsoft.VisualBasic;

public class ApplicationSetup : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    GeneralFunction GenFunction = new GeneralFunction();
    /// <summary>
    /// Four-character rights string from PageAccess, filled on every load and passed on to the
    /// utility bar.
    /// </summary>
    string PgAccess = "";
    /// <summary>
    /// Passed by reference to ExecuteUpdateData in SaveData, and cleared before and after each save
    /// so no text carries over to the next one.
    /// </summary>
    string ReturnMessage = "";

    protected HtmlHead Head1;
    protected AjaxControlToolkit.ToolkitScriptManager ToolkitScriptManager1;
    protected iERPUtilityBar iERPUtilityBar1;
    protected HtmlGenericControl divHeader;
    protected HiddenField hdnRecordKeyId;
    protected HiddenField hdnRecordIds;
    protected HiddenField hdnUserId;
    protected HiddenField hdnBusinessUnitId;
    protected HiddenField hdnBranchId;
    protected HiddenField hdnBackupTime;
    protected HiddenField hdnSMTPPassword;
    /// <summary>
    /// Holds "0" when the email system is enabled and "1" when it is disabled; hdnSMSSystem uses
    /// the same inverted coding.
    /// </summary>
    protected HiddenField hdnEmailSystem;
    protected HiddenField hdnSMSSystem;
    protected HiddenField hdnTestEmailTime;
    protected HiddenField hdnTestSMSTime;
    protected HiddenField hdnMKTTime;
    protected HiddenField hdnMovingMKTTime;
    protected HiddenField hdnMainEmailSystem;
    protected HiddenField hdnMainSMSSystem;
    protected TextBox txtBackupLocalPath;
    protected TextBox txtBackupRemotePath;
    protected DropDownList cmbBackupHours;
    protected DropDownList cmbBackupMins;
    protected DropDownList cmbMKTHours;
    protected DropDownList cmbMKTMinutes;
    protected DropDownList cmbMovingMKTHours;
    protected DropDownList cmbMovingMKTMinutes;
    protected DropDownList cmbReportDisplayDateTime;
    protected TextBox txtPasswordFrequency;
    protected DropDownList cmbAutoLogOutTime;
    protected DropDownList cmbUserLockCount;
    protected RadioButton rdBtnEnabled;
    protected RadioButton rdBtnDisabled;
    protected DropDownList cmbSMTPAuthentication;
    protected TextBox txtSMTPEmail;
    protected TextBox txtSMTPAddress;
    protected TextBox txtSMTPUserName;
    protected TextBox txtSMTPPassword;
    protected TextBox txtEmailSMTPPort;
    protected CheckBox chkEmailSMTPSSL;
    protected TextBox txtEmailSignature;
    protected TextBox txtTestEmail;
    protected ImageButton imgBtntestmail;
    protected DropDownList cmbTestEmailHours;
    protected DropDownList cmbTestEmailMins;
    protected Panel pnlEmail;
    protected Panel pnlMainEmail;
    protected RadioButton rdBtnSMSEnabled;
    protected RadioButton rdBtnSMSDisabled;
    protected TextBox txtCommunicationPort;
    protected DropDownList cmbParity;
    protected DropDownList cmbBaudRate;
    protected DropDownList cmbDataBits;
    protected DropDownList cmbStopBits;
    protected TextBox TxtTestSMS;
    protected ImageButton imgBtnTestSMS;
    protected DropDownList cmbTestSMSHours;
    protected DropDownList cmbTestSMSMins;
    protected Panel pnlSMS;
    protected Panel pnlMainSMS;
    protected DropDownList cmbRestartServerService;
    protected Panel pnlRestart;
    protected HtmlGenericControl divChildBody;
    protected UpdatePanel uplChildBody;
    protected ImageButton ImgOk;
    protected ImageButton ImgClose;
    protected HtmlInputHidden CTId;
    protected HtmlInputHidden TType;
    protected HtmlInputFile ImgTL;
    protected TextBox txtFileCaption;
    protected CheckBox cbxExist;
    protected Panel pnlImg;
    protected HtmlGenericControl divImg;
    protected HtmlGenericControl divMainBody;
    protected HtmlForm Form1;

    protected void Page_PreInit(object sender, EventArgs e)
    {
        // The theme must be set in PreInit, because ASP.NET rejects theme changes in later stages
        // of the page life cycle.
        this.Page.Theme = System.Configuration.ConfigurationManager.AppSettings["ColorTheme"];
    }
    protected void Page_Load(object sender, System.EventArgs e)
    {
        this.Page.Header.DataBind();
        if (Request.QueryString["MDN"] != null)
        {
            Session["MENUNAME"] = Request.QueryString["MDN"].ToString();
        }
        // PgAccess is read by position: show, add, edit, delete. A string shorter than four
        // characters makes the Substring calls below throw.
        PgAccess = new GeneralFunction().PageAccess(this.Page);

        // For Reference
        string showRight = PgAccess.Substring(0, 1);
        string addRight = PgAccess.Substring(1, 1);
        string editRight = PgAccess.Substring(2, 1);
        string deleteRight = PgAccess.Substring(3, 1);
        iERPUtilityBar1.PageAccess = PgAccess;

        // The handlers are attached on every request, postbacks included, so the bar can route the
        // button that caused the postback to this page.
        iERPUtilityBar1.UtilityBarSave += new EventHandler<UtilityBarSaveArgs>(this.UtilityBar_Save);
        iERPUtilityBar1.UtilityBarDelete += new EventHandler<UtilityBarDeleteArgs>(this.UtilityBar_Delete);
        iERPUtilityBar1.UtilityBarHelp += new EventHandler<UtilityBarHelpArgs>(this.UtilityBar_Help);
        iERPUtilityBar1.UtilityBarPrint += new EventHandler<UtilityBarPrintArgs>(this.UtilityBar_Print);
        iERPUtilityBar1.UtilityBarRefresh += new EventHandler<UtilityBarRefreshArgs>(this.UtilityBar_Refresh);
        iERPUtilityBar1.UtilityBarExit += new EventHandler<UtilityBarExitArgs>(this.UtilityBar_Exit);
        iERPUtilityBar1.UtilityBarEdit += new EventHandler<UtilityBarEditArgs>(this.UtilityBar_Edit);
        // The MNC and SearchCode query-string values must be present, because calling ToString on
        // a missing one throws before the page is configured.
        iERPUtilityBar1.MenuCode = Request.QueryString["MNC"].ToString();
        iERPUtilityBar1.SearchCode = Request.QueryString["SearchCode"].ToString();
        iERPUtilityBar1.DisableEdit = true;
        iERPUtilityBar1.DisableAttachment = true;
        iERPUtilityBar1.DisableSave = false;
        iERPUtilityBar1.DisableDelete = true;
        iERPUtilityBar1.DisablePrint = true;
        iERPUtilityBar1.Caption = Request.QueryString["MNN"];
        iERPUtilityBar1.MainTable = "ApplicationSetup";

        iERPUtilityBar1.FindControl("tclEdit").Visible = false;
        iERPUtilityBar1.FindControl("tclDelete").Visible = false;
        iERPUtilityBar1.FindControl("tclRefresh").Visible = false;
        iERPUtilityBar1.FindControl("tclPrint").Visible = false;

        Context.Items["DBType"] = "0";
        txtPasswordFrequency.Attributes.Add("onkeyup", "return jm_numbermask(this);");
        txtCommunicationPort.Attributes.Add("onkeyup", "return jm_numbermask(this);");
        txtEmailSMTPPort.Attributes.Add("onkeyup", "return jm_numbermask(this);");
        imgBtntestmail.Attributes.Add("onClick", "return validateTestmail();");
        imgBtnTestSMS.Attributes.Add("onClick", "return validateTestSMS();");

        // UserId, BusinessUnitId and BranchId must already be in the session; a missing entry
        // throws at ToString.
        hdnUserId.Value = Session["UserId"].ToString();
        hdnBusinessUnitId.Value = Session["BusinessUnitId"].ToString();
        hdnBranchId.Value = Session["BranchId"].ToString();
        if (!IsPostBack)
        {

            // For Edit Operation, RecordKey value always 1
            hdnRecordKeyId.Value = "1";
            EmailSMSStatus();
            // The handlers are wired above before this call, so the edit action raised here can
            // reach UtilityBar_Edit, which loads the stored values into the controls.
            iERPUtilityBar1.UtilityBarAction(iERPUtilityBar.UtilityBarActionArgs.Edit);
            // Returning here means the first render skips the resizeObject startup script
            // registered below; only postbacks register it.
            return;
        }
        else
        {
            // Writes the posted password back as the input's value attribute so the field is not
            // rendered blank after a round trip.
            txtSMTPPassword.Attributes.Add("value", txtSMTPPassword.Text);
        }
       ScriptManager.RegisterStartupScript(Page, this.Page.GetType(), "jsCall", "resizeObject();", true);
    }
    /// <summary>
    /// Returns the number in canonical digits, or empty text if it does not parse as a long. For
    /// example " 12" gives "12", "007" gives "7", and "1;x" gives "", so only digits can be
    /// appended to the Execute text.
    /// </summary>
    private static string SafeRecordKey(string value)
    {
        long recordKey;
        if (long.TryParse(value, out recordKey))
        {
            return recordKey.ToString();
        }
        return string.Empty;
    }
    private void UtilityBar_Edit(object sender, UtilityBarEditArgs e)
    {
        // Set to true up front and set back to false only when loading throws.
        e.handled = true;
        iERP_DataLayer EDAL = new iERP_DataLayer();
        SqlDataReader EDR = null;
        // Cleared first because the loop below only ever sets the box to checked, when
        // SMTPEmailSSL is "1".
        chkEmailSMTPSSL.Checked = false;
        // With the main table "ApplicationSetup" and key "1", this becomes "Execute
        // ApplicationSetup_ListData 1".
        string cSQL = "Execute " + iERPUtilityBar1.MainTable + "_ListData " + SafeRecordKey(hdnRecordKeyId.Value);
        try
        {
            EDR = EDAL.GetDataReader(cSQL);
            if (EDR.HasRows)
            {
                // Each row overwrites every control, so if several rows come back, the last one
                // wins.
                while (EDR.Read())
                {
                    txtBackupLocalPath.Text = EDR["BackupLocalPath"].ToString();
                    txtBackupRemotePath.Text = EDR["BackupRemotePath"].ToString();
                    // Assigning a SelectedValue that is not among a list's items throws; the catch
                    // below then shows the message and marks the action as not handled.
                    cmbReportDisplayDateTime.SelectedValue = EDR["ReportDisplayDateTime"].ToString();
                    cmbSMTPAuthentication.SelectedValue = EDR["SMTPAuthentication"].ToString();

                    // An empty time shows as 0:0. Otherwise the hour and minute are used unpadded,
                    // so a stored 09:05 selects items "9" and "5".
                    if (EDR["BackupTime"].ToString() == "")
                    {
                        cmbBackupHours.SelectedValue = "0";
                        cmbBackupMins.SelectedValue = "0";
                    }
                    else
                    {
                        DateTime backuptimestamp = Convert.ToDateTime(EDR["BackupTime"].ToString());
                        cmbBackupHours.SelectedValue = backuptimestamp.Hour.ToString();
                        cmbBackupMins.SelectedValue = backuptimestamp.Minute.ToString();
                    }

                    if (EDR["TestEmailTime"].ToString() == "")
                    {
                        cmbTestEmailHours.SelectedValue = "0";
                        cmbTestEmailMins.SelectedValue = "0";
                    }
                    else
                    {
                        DateTime testemaildate = Convert.ToDateTime(EDR["TestEmailTime"].ToString());
                        cmbTestEmailHours.SelectedValue = testemaildate.Hour.ToString();
                        cmbTestEmailMins.SelectedValue = testemaildate.Minute.ToString();
                    }

                    if (EDR["TestSMSTime"].ToString() == "")
                    {
                        cmbTestSMSHours.SelectedValue = "0";
                        cmbTestSMSMins.SelectedValue = "0";
                    }
                    else
                    {
                        DateTime testSMSdate = Convert.ToDateTime(EDR["TestSMSTime"].ToString());
                        cmbTestSMSHours.SelectedValue = testSMSdate.Hour.ToString();
                        cmbTestSMSMins.SelectedValue = testSMSdate.Minute.ToString();
                    }

                    txtTestEmail.Text = EDR["TestEmailAddress"].ToString();
                    TxtTestSMS.Text = EDR["TestSMSMobileNo"].ToString();
                    txtPasswordFrequency.Text = EDR["PasswordFrequency"].ToString();

                    // "0" means enabled. Any other value, empty included, shows the email system
                    // as disabled and greys out its panel.
                    if ((EDR["EmailSystem"].ToString() == "0"))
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

                    if ((EDR["SMSSystem"].ToString() == "0"))
                    {
                        rdBtnSMSEnabled.Checked = true;
                        rdBtnSMSDisabled.Checked = false;
                        pnlSMS.Enabled = true;
                    }
                    else
                    {
                        rdBtnSMSEnabled.Checked = false;
                        rdBtnSMSDisabled.Checked = true;
                        pnlSMS.Enabled = false;
                    }

                    txtSMTPEmail.Text = EDR["SMTPEmail"].ToString();
                    txtSMTPAddress.Text = EDR["SMTPAddress"].ToString();
                    txtSMTPUserName.Text = EDR["SMTPUserName"].ToString();
                    // The stored password is encrypted. Its decrypted form is rendered through the
                    // value attribute, because setting the Text of a password box would not show
                    // it.
                    if (EDR["SMTPPassword"].ToString() != string.Empty)
                    {
                        txtSMTPPassword.Attributes.Add("value", Cryptography.Decrypt(EDR["SMTPPassword"].ToString()));
                    }
                    else
                    {
                        txtSMTPPassword.Text = string.Empty;
                    }

                    txtCommunicationPort.Text = EDR["CommunicationPort"].ToString();
                    cmbParity.SelectedValue = EDR["Parity"].ToString();
                    cmbBaudRate.SelectedValue = EDR["BaudRate"].ToString();
                    cmbDataBits.SelectedValue = EDR["DataBits"].ToString();
                    cmbStopBits.SelectedValue = EDR["StopBits"].ToString();
                    // Mirrors the raw stored flags so client script sees the same 0/1 states that
                    // SaveData writes back.
                    hdnEmailSystem.Value=EDR["EmailSystem"].ToString();
                    hdnSMSSystem.Value = EDR["SMSSystem"].ToString();

                    txtEmailSMTPPort.Text = EDR["SMTPEmailPort"].ToString();
                    if (EDR["SMTPEmailSSL"].ToString() == "1")
                    {
                        chkEmailSMTPSSL.Checked = true;
                    }
                    txtEmailSignature.Text = EDR["EmailSignature"].ToString();
                    cmbAutoLogOutTime.SelectedValue = EDR["AutoLogOutTime"].ToString();
                    cmbUserLockCount.SelectedValue = EDR["NoOfAttemps"].ToString();
                    // Runs for every row read, so focus ends on the backup path field.
                    iERPUtilityBar1.GenFunction.SetFocus(this.Page, txtBackupLocalPath.ClientID);
                }
            }
        }
        catch (Exception ex)
        {
            // ReplaceASC is applied to the exception text before it goes into the alert.
            iERPUtilityBar1.GenFunction.AlertUser(iERPUtilityBar1.GenFunction.ReplaceASC(ex.Message), this.Page);
            e.handled = false;
        }
        finally
        {
            // The reader is disposed in finally so it is released even when a SelectedValue
            // assignment throws halfway through a row.
            if (EDR != null) EDR.Dispose();
            EDAL = null;
        }
    }
    private void UtilityBar_Save(object sender, UtilityBarSaveArgs e)
    {
        // When validation fails, no transaction is opened and the bar is told the save was not
        // handled.
        if (Page.IsValid == false)
        {
            e.handled = false;
        }
        else
        {
            ReturnMessage = "";
            #region SaveData
            iERP_DataLayer EDAL = new iERP_DataLayer();
            // Everything SaveData writes runs inside this one transaction and is committed only
            // when it reports success.
            EDAL.DataBeginTran();
            e.handled = SaveData(EDAL);
            if (e.handled == true)
            {
                EDAL.DataCommitTran();
            }
            else
            {
                EDAL.DataRollback();
            }
            #endregion

            // In add mode ("A"), the key is reset to 0 after saving, so the next save is treated
            // as a new record.
            if (iERPUtilityBar1.PageMode == "A")
            {
                hdnRecordKeyId.Value = "0";
            }
            ReturnMessage = "";
            EDAL = null;
        }
    }
    private void UtilityBar_Delete(object sender, UtilityBarDeleteArgs e)
    {
        e.handled = true;
        iERP_DataLayer EDEL = new iERP_DataLayer();
        int ExectStatus = 0;
        string cKeyString = iERPUtilityBar1.RecordKey;
        // RecordKey may hold several comma-separated keys, such as "1,2", and each one is deleted
        // separately.
        string[] cKeys = cKeyString.Split(',');
        for (int i = 0; i < cKeys.Length; i++)
        {
            // DeleteData reads hdnRecordKeyId rather than its cRecordKey argument, so the hidden
            // field must be set to the current key before each call.
            hdnRecordKeyId.Value = cKeys[i];
            // Each failed key adds 1, so for "1,2" with one failure the total is 1 and the failure
            // message is shown; only a total of 0 counts as success.
            ExectStatus = ExectStatus + DeleteData(EDEL, hdnRecordKeyId.Value, false);
        }
        if (ExectStatus == 0)
        {
            iERPUtilityBar1.GenFunction.AlertUser(iERPUtilityBar1.Caption + " " + "Delete Successfully...", this.Page);
        }
        else
        {
            iERPUtilityBar1.GenFunction.AlertUser(iERPUtilityBar1.Caption + " " + "Delete Failed...", this.Page);
        }
        EDEL = null;
    }
    private void UtilityBar_Help(object sender, UtilityBarHelpArgs e)
    {
        e.handled = true;
    }
    private void UtilityBar_Print(object sender, UtilityBarPrintArgs e)
    {
        e.handled = true;
    }
    private void UtilityBar_Refresh(object sender, UtilityBarRefreshArgs e)
    {
        e.handled = true;
    }
    private void UtilityBar_Exit(object sender, UtilityBarExitArgs e)
    {
        e.handled = true;
    }
    private void ClearData(Control cRoot)
    {
        // Delegates to GenFunction.ClearAllControl, handing it the starting control and the page.
        iERPUtilityBar1.GenFunction.ClearAllControl(cRoot, this.Page);
    }
    private int DeleteData(iERP_DataLayer EDEL, string cRecordKey, bool promptMessage)
    {
        // Each call opens its own transaction. It is committed or rolled back per row read, and
        // rolled back when the key matches no row.
        EDEL.DataBeginTran();
        int ExectStatus = 0;
        string cSQL = "";
        SqlDataReader EDRTD = null;
        // The row is looked up first, so a key with no data returns 1 without running the delete
        // procedure.
        cSQL = "Execute " + iERPUtilityBar1.MainTable + "_ListData " + SafeRecordKey(hdnRecordKeyId.Value);
        EDRTD = EDEL.GetDataReader(cSQL);
        if (EDRTD.HasRows)
        {
            while (EDRTD.Read())
            {
                // The "_Delete" procedure name is built from the main table, giving
                // ApplicationSetup_Delete; a zero result counts as failure.
                long res = EDEL.ExecuteDeleteData(EDEL, this.Page, promptMessage, iERPUtilityBar1.MainTable + "_Delete");
                if (res != 0)
                    EDEL.DataCommitTran();
                else
                {
                    EDEL.DataRollback();
                    ExectStatus = 1;
                }
            }
        }
        else
        {
            EDEL.DataRollback();
            ExectStatus = 1;
        }
        return ExectStatus;
    }
    private bool SaveData(iERP_DataLayer EDEL)
    {
        bool isSaveSuccess = false;
        // Builds the date part as year, two-digit month and unpadded day, then appends the
        // unpadded hour and minute from the dropdowns; month 3, day 7, hour 9, minute 5 gives
        // "<year>/03/7 9:5". Only the time of day carries the user's choice.
        hdnBackupTime.Value = System.DateTime.Now.Year.ToString() + "/" + System.DateTime.Now.Month.ToString("00") + "/" + System.DateTime.Now.Day.ToString() + " " + cmbBackupHours.Text + ":" + cmbBackupMins.Text;
        hdnTestEmailTime.Value = System.DateTime.Now.Year.ToString() + "/" + System.DateTime.Now.Month.ToString("00") + "/" + System.DateTime.Now.Day.ToString() + " " + cmbTestEmailHours.Text + ":" + cmbTestEmailMins.Text;
        hdnTestSMSTime.Value = System.DateTime.Now.Year.ToString() + "/" + System.DateTime.Now.Month.ToString("00") + "/" + System.DateTime.Now.Day.ToString() + " " + cmbTestSMSHours.Text + ":" + cmbTestSMSMins.Text;
        hdnMKTTime.Value = System.DateTime.Now.Year.ToString() + "/" + System.DateTime.Now.Month.ToString("00") + "/" + System.DateTime.Now.Day.ToString() + " " + cmbMKTHours.Text + ":" + cmbMKTMinutes.Text;
        hdnMovingMKTTime.Value = System.DateTime.Now.Year.ToString() + "/" + System.DateTime.Now.Month.ToString("00") + "/" + System.DateTime.Now.Day.ToString() + " " + cmbMovingMKTHours.Text + ":" + cmbMovingMKTMinutes.Text;

        // Only the encrypted form is staged for storage. An empty box stores an empty value, which
        // UtilityBar_Edit in turn shows as an empty field.
        if (txtSMTPPassword.Text != string.Empty)
        {
            hdnSMTPPassword.Value = Cryptography.Encrypt(txtSMTPPassword.Text);
        }
        else
        {
            hdnSMTPPassword.Value = string.Empty;
        }

        // All trailing backslashes are trimmed and then exactly one is added back, so
        // "D:\Backup\\" and "D:\Backup" both become "D:\Backup\". An empty path stays empty.
        txtBackupLocalPath.Text = txtBackupLocalPath.Text.TrimEnd('\\');
        txtBackupRemotePath.Text = txtBackupRemotePath.Text.TrimEnd('\\');
        if (txtBackupLocalPath.Text != "")
        {
            txtBackupLocalPath.Text = txtBackupLocalPath.Text + "\\";
        }

        if (txtBackupRemotePath.Text != "")
        {
            txtBackupRemotePath.Text = txtBackupRemotePath.Text + "\\";
        }

        // A blank port falls back to 25, the standard SMTP port; the parse below would throw on
        // empty text.
        if (txtEmailSMTPPort.Text.Trim() == "")
        {
            txtEmailSMTPPort.Text = "25";
        }

        // Convert.ToInt16 throws on non-numeric text and on values above 32767, such as 50000. A
        // port of 0 is replaced with 25.
        if (Convert.ToInt16(txtEmailSMTPPort.Text.Trim()) == 0)
        {
            txtEmailSMTPPort.Text = "25";
        }

        // Email enabled is stored as "0" and disabled as "1", the coding UtilityBar_Edit reads
        // back.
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

        // The staged values and the page are passed with the procedure name
        // ApplicationSetup_Manage and the bar's mode. A zero result counts as failure, which makes
        // UtilityBar_Save roll back.
        long res = EDEL.ExecuteUpdateData(EDEL, this.Page, true, iERPUtilityBar1.MainTable + "_Manage", iERPUtilityBar1.PageMode, ref ReturnMessage);
        if (res != 0)
            isSaveSuccess = true;
        return isSaveSuccess;
    }
    protected void SetRegistrationInfo()
    {
        // RegistrationInfo must be in the session. Its comma-separated parts go, in order, to
        // txtDetail1, txtDetail2 and so on.
        string strInfo = Session["RegistrationInfo"].ToString();
        string[] strInfoDetail = strInfo.Split(',');
        for (int i = 0; i < strInfoDetail.Length; i++)
        {
            Control ct = this.Page.FindControl("txtDetail" + (i + 1).ToString().Trim());
            // Only empty boxes are filled, so existing text is kept. A control with a matching
            // name that is not a TextBox makes the cast throw.
            if ((ct != null) && ((TextBox)ct).Text == "")
            {
                ((TextBox)ct).Text = strInfoDetail[i].ToString().Trim();
                ((TextBox)ct).ToolTip = strInfoDetail[i].ToString().Trim();
            }
        }
    }
    protected void ImgOk_Click(object sender, EventArgs e)
    {
        string strfilename = "";
        // ImgTL.Value is the client-side path of the chosen file; it is split on dots to find its
        // extension.
        string Img = ImgTL.Value;
        string[] imagearr;
        imagearr = Img.Split('.');

        if ((txtFileCaption.Text.Trim() == string.Empty) || (ImgTL.Value == string.Empty) || (imagearr[0] == string.Empty))
        {
            iERPUtilityBar1.GenFunction.AlertUser("Select File Name", this.Page);
            return;
        }
        string[] fname;
        fname = txtFileCaption.Text.Split('.');

        int slashIndex = ImgTL.Value.LastIndexOf("\\");
        strfilename = ImgTL.Value.Substring(slashIndex + 1);
        // The saved name is the caption up to its first dot. The path-derived name from the line
        // above is overwritten here.
        strfilename =fname[0];
        
        // The uploaded file's last dot segment wins as extension. So "C:\pics\logo.final.png" with
        // caption "Header.jpg" gives "Header.png", while an upload without a dot keeps the
        // caption's extension, giving "Header.jpg".
        if(imagearr.Length >1)
        {
           strfilename= strfilename + "." + imagearr[imagearr.Length - 1];
           
        }
        else if (fname.Length >1)
        {
            strfilename = strfilename + "." + fname[fname.Length - 1];
        }

        // A folder name with a dot in an extensionless client path leaves a backslash in the
        // appended extension, which this invalid-character check rejects. Names IsServerFile
        // reports are refused too.
        if ((strfilename.Trim() == string.Empty) || (strfilename.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0) || iERPUtilityBar1.GenFunction.IsServerFile(strfilename))
        {
            iERPUtilityBar1.GenFunction.AlertUser("Select File Name", this.Page);
            return;
        }

        string filePath = MapPath("~/UploadImages/") + strfilename;
        // An existing file is replaced only when cbxExist is checked; otherwise the upload stops
        // with a message.
        if ((cbxExist.Checked == false) && (File.Exists(filePath)))
        {
            iERPUtilityBar1.GenFunction.AlertUser("File Already Exist...", this.Page);
            return;
        }
        UPLoadImage(strfilename);
        ScriptManager.RegisterClientScriptBlock(this.Page, this.Page.GetType(), "jsCall", "hidedivImg();", true);
    }

    private void UPLoadImage(string strFileName)
    {
        string strPath = MapPath("~/UploadImages\\");
        if (ImgTL.Value != null)
        {
            try
            {
                string cSourceFile = MapPath("~/UploadImages/") + strFileName;
                if (File.Exists(cSourceFile))
                {
                    // Any existing file of that name is deleted before SaveAs writes the posted
                    // bytes under ~/UploadImages.
                    File.Delete(cSourceFile);
                }
                int i = Strings.InStrRev(ImgTL.PostedFile.FileName, ".", -1, CompareMethod.Binary);
                string FileType = iERPUtilityBar1.GenFunction.Mid(ImgTL.PostedFile.FileName, i);
                ImgTL.PostedFile.SaveAs(strPath + strFileName);
            }
            catch
            {

            }
        }
        else
        {
            strFileName = null;
        }
    }
    protected void ImgClose_Click(object sender, EventArgs e)
    {
        ScriptManager.RegisterClientScriptBlock(this.Page, this.Page.GetType(), "jsCall", "hidedivImg();", true);
    }
    protected void imgBtntestmail_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        iERP_DataLayer EDEL = new iERP_DataLayer();
        SqlParameter[] arrSqlParam = new SqlParameter[7];
        try
        {
            string[] strEmail = txtTestEmail.Text.Split(',');
            for (int i = 0; i < strEmail.Length; i++)
            {
                // New parameter objects are built on each pass, so no SqlParameter from the
                // previous address is reused in the next call.
                arrSqlParam[0] = new SqlParameter("@EquipmentMasterId", SqlDbType.BigInt);
                arrSqlParam[0].Value = 0;
                arrSqlParam[1] = new SqlParameter("@EmailDateTime", SqlDbType.DateTime);
                arrSqlParam[1].Value = System.DateTime.Now.ToString("yyyy-MMM-dd HH:mm:ss");
                arrSqlParam[2] = new SqlParameter("@EmailFromAddress", SqlDbType.NVarChar, 100);
                arrSqlParam[2].Value = txtSMTPEmail.Text;
                arrSqlParam[3] = new SqlParameter("@EmailToAddress", SqlDbType.NVarChar, 100);
                arrSqlParam[3].Value = strEmail[i];
                arrSqlParam[4] = new SqlParameter("@EmailMessage", SqlDbType.NVarChar, 100);
                arrSqlParam[4].Value = "Test message from ICDAS 2.1 " + Environment.NewLine + Session["CompanyName"].ToString();
                arrSqlParam[5] = new SqlParameter("@EmailStatus", SqlDbType.TinyInt);
                // Each test mail is logged with status 0 and equipment id 0 through
                // EmailLog_ManageTestMail. The rows are inserted here, not sent directly.
                arrSqlParam[5].Value = 0;
                arrSqlParam[6] = new SqlParameter("@EmailSubject", SqlDbType.NVarChar, 100);
                arrSqlParam[6].Value = "Test mail generated by " + (string)Session["LoginName"];

                EDEL.ExecuteNonQuery("EmailLog_ManageTestMail", arrSqlParam);
            }
            // Reached only when every address was inserted. An exception partway stops the loop
            // and leaves rows already inserted for earlier addresses.
            iERPUtilityBar1.GenFunction.AlertUser("Test mail send sucessfully", this.Page);
            txtTestEmail.Text = "";
        }
        catch
        {
        }
        finally
        {
            EDEL = null;
        }
    }
    protected void imgBtnTestSMS_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        iERP_DataLayer EDEL = new iERP_DataLayer();
        SqlParameter[] arrSqlParam = new SqlParameter[6];
        try
        {
            // Mobile numbers follow the same comma-split, untrimmed pattern as the test mail list,
            // one SMSLog_ManageTestSMS row per number.
            string[] strSMS = TxtTestSMS.Text.Split(',');
            for (int i = 0; i < strSMS.Length; i++)
            {
                arrSqlParam[0] = new SqlParameter("@EquipmentMasterId", SqlDbType.BigInt);
                arrSqlParam[0].Value = 0;
                arrSqlParam[1] = new SqlParameter("@SMSDateTime", SqlDbType.DateTime);
                arrSqlParam[1].Value = System.DateTime.Now.ToString("yyyy-MMM-dd HH:mm:ss");
                arrSqlParam[2] = new SqlParameter("@MobileUserName", SqlDbType.NVarChar, 100);
                // The SMS rows record the login name as the mobile user name, and the message text
                // includes the company name from the session.
                arrSqlParam[2].Value = (string)Session["LoginName"];
                arrSqlParam[3] = new SqlParameter("@MobileNo", SqlDbType.NVarChar, 100);
                arrSqlParam[3].Value = strSMS[i];
                arrSqlParam[4] = new SqlParameter("@SMSMessage", SqlDbType.NVarChar, 100);
                arrSqlParam[4].Value = "Test message from ICDAS 2.1 " + Environment.NewLine + Session["CompanyName"].ToString();
                arrSqlParam[5] = new SqlParameter("@SMSStatus", SqlDbType.TinyInt);
                arrSqlParam[5].Value = 0;

                EDEL.ExecuteNonQuery("SMSLog_ManageTestSMS", arrSqlParam);
            }
            iERPUtilityBar1.GenFunction.AlertUser("Test SMS send sucessfully", this.Page);
            TxtTestSMS.Text = "";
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
    /// Both handlers of each pair read the Enabled radio, so whichever of the two raises the event,
    /// the panel ends up matching that radio.
    /// </summary>
    protected void rdBtnEnabled_CheckedChanged(object sender, EventArgs e)
    {
        if (rdBtnEnabled.Checked)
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
        if (rdBtnEnabled.Checked)
        {
            pnlEmail.Enabled = true;
        }
        else
        {
            pnlEmail.Enabled = false;
        }
    }
    protected void rdBtnSMSEnabled_CheckedChanged(object sender, EventArgs e)
    {
        if (rdBtnSMSEnabled.Checked)
        {
            pnlSMS.Enabled = true;
        }
        else
        {
            pnlSMS.Enabled = false;
        }
    }
    /// <summary>
    /// Because the two radios share the outcome, the SMS panel stays enabled exactly when
    /// rdBtnSMSEnabled is checked.
    /// </summary>
    protected void rdBtnSMSDisabled_CheckedChanged(object sender, EventArgs e)
    {
        if (rdBtnSMSEnabled.Checked)
        {
            pnlSMS.Enabled = true;
        }
        else
        {
            pnlSMS.Enabled = false;
        }
    }
    public void EmailSMSStatus()
    {
        iERP_DataLayer EDAL = new iERP_DataLayer();
        SqlDataReader EDR = null;
        // Runs the list procedure with no key argument. The email and SMS flags of the last row
        // read go into the hdnMain fields, separate from the edited values.
        string cSQL = "Execute ApplicationSetup_ListData ";
        try
        {
            EDR = EDAL.GetDataReader(cSQL);
            if (EDR.HasRows)
            {
                while (EDR.Read())
                {
                    hdnMainEmailSystem.Value = EDR["EmailSystem"].ToString();
                    hdnMainSMSSystem.Value = EDR["SMSSystem"].ToString();
                }
            }
        }
        catch (Exception ex)
        {
            iERPUtilityBar1.GenFunction.AlertUser(iERPUtilityBar1.GenFunction.ReplaceASC(ex.Message), this.Page);
        }
        finally
        {
            if (EDR != null) EDR.Dispose();
            EDAL = null;
        }
    }
    public static void RestartService(string serviceName, int timeoutMilliseconds)
    {
        System.ServiceProcess.ServiceController service = new System.ServiceProcess.ServiceController(serviceName);
        try
        {
            // Environment.TickCount gives a start mark in milliseconds, used to charge the stop
            // time against one overall timeout.
            int millisec1 = Environment.TickCount;
            TimeSpan timeout = TimeSpan.FromMilliseconds(timeoutMilliseconds);
            service.Stop();
            // If the service does not stop within the timeout, WaitForStatus throws, the catch
            // ends the call, and Start is never attempted.
            service.WaitForStatus(System.ServiceProcess.ServiceControllerStatus.Stopped, timeout);
            // count the rest of the timeout

            int millisec2 = Environment.TickCount;
            // Only the time left is granted to the start. With 30000 ms in total and a stop that
            // took 12000 ms, the start wait gets 18000 ms.
            timeout = TimeSpan.FromMilliseconds(timeoutMilliseconds - (millisec2 - millisec1));
            service.Start();
            service.WaitForStatus(System.ServiceProcess.ServiceControllerStatus.Running, timeout);
        }
        catch
        {
        }
    }
    public static void StartService(string serviceName, int timeoutMilliseconds)
    {
        System.ServiceProcess.ServiceController service = new System.ServiceProcess.ServiceController(serviceName);
        try
        {
            TimeSpan timeout = TimeSpan.FromMilliseconds(timeoutMilliseconds);
            // Start throws if the service is already running or cannot be found, and the catch
            // then ends the call without reporting anything.
            service.Start();
            service.WaitForStatus(System.ServiceProcess.ServiceControllerStatus.Running, timeout);
        }
        catch
        {
        }
    }
}
