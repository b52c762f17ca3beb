/*
 * An ASP.NET page that edits one equipment record: a four-part dotted equipment id, type, log
 * rate, active channel count, status, a door-access mode, and for the biometric mode an IP
 * address, banner text and 25 user name/code pairs. The shared toolbar control drives the page;
 * Page_Load wires its add, edit, save and delete events on every request, and the handlers move
 * data between the page's controls and stored procedures whose names come from the query string.
 * Saving runs in one data-layer transaction and, in biometric mode, queues a write row for each
 * name/code pair that changed. A separate check flow queues three read requests for the typed
 * equipment id, then a timer polls EquipmentMasterWrite until a reply, a failure or a user break
 * ends it. Hidden fields carry state between postbacks, such as the break flag, the last loaded
 * access pairs and the detected PLC values.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.SqlClient;
using System.Security.Cryptography;
using System.Net.Mail;
using System.Text;
using System.Web.Configuration;
using System.Net.Sockets;
using System.Configuration;

public partial class InstrumentConfig : System.Web.UI.Page
{
    /// <summary>
    /// The theme has to be assigned in PreInit, because ASP.NET refuses a theme change once that
    /// stage has passed; the theme name is read from the ColorTheme app setting on every request.
    /// </summary>
    protected void Page_PreInit(object sender, EventArgs e)
    {
        Page.Theme = ConfigurationManager.AppSettings["ColorTheme"];
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // Binds the page header so any data-binding expressions inside the head are evaluated
        // before the page renders.
        Page.Header.DataBind();
        // PgAccess is a per-character access string for the current user and page; the character
        // at index 2 is kept as the delete permission, so "1" in that position lets the delete
        // button be enabled on first load.
        PgAccess = new GeneralFunction().PageAccess(this.Page);
        string strDelete = PgAccess.Substring(2, 1);
        iERPToolBar1.Caption = Request.QueryString["MNN"];
        // MainTable is the SearchCode value with every "Search" removed; a SearchCode of
        // "InstrumentSearch" gives "Instrument", and the page then calls Instrument_ListData,
        // Instrument_Manage and Instrument_Delete.
        iERPToolBar1.MainTable = Request.QueryString["SearchCode"].Replace("Search", string.Empty);
        iERPToolBar1.PageAccess = PgAccess;
        // Event subscriptions are not kept across postbacks, so all toolbar handlers are attached
        // again on each request before the toolbar raises its events.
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
        // Context.Items lives for one request only, so this database-type marker is set again on
        // every load.
        Context.Items["DBType"] = "0";
        // The single-record delete is disabled and its toolbar cell hidden on every request, while
        // bulk delete stays wired.
        iERPToolBar1.DisableDelete = true;
        iERPToolBar1.FindControl("tclDelete").Visible = false;
        // Each IP-style octet box and the first six user-code boxes run the client extractNumber
        // function on every key release; the other user-code boxes get no such handler here.
        txtEquipmentId1.Attributes.Add("onkeyup", "return extractNumber(this,0,'False');");
        txtEquipmentId2.Attributes.Add("onkeyup", "return extractNumber(this,0,'False');");
        txtEquipmentId3.Attributes.Add("onkeyup", "return extractNumber(this,0,'False');");
        txtEquipmentId4.Attributes.Add("onkeyup", "return extractNumber(this,0,'False');");
        txtBiometricIPAddress1.Attributes.Add("onkeyup", "return extractNumber(this,0,'False');");
        txtBiometricIPAddress2.Attributes.Add("onkeyup", "return extractNumber(this,0,'False');");
        txtBiometricIPAddress3.Attributes.Add("onkeyup", "return extractNumber(this,0,'False');");
        txtBiometricIPAddress4.Attributes.Add("onkeyup", "return extractNumber(this,0,'False');");
        txtaccessUseCode1.Attributes.Add("onkeyup", "return extractNumber(this,0,'False');");
        txtaccessUseCode2.Attributes.Add("onkeyup", "return extractNumber(this,0,'False');");
        txtaccessUseCode3.Attributes.Add("onkeyup", "return extractNumber(this,0,'False');");
        txtaccessUseCode4.Attributes.Add("onkeyup", "return extractNumber(this,0,'False');");
        txtaccessUseCode5.Attributes.Add("onkeyup", "return extractNumber(this,0,'False');");
        txtaccessUseCode6.Attributes.Add("onkeyup", "return extractNumber(this,0,'False');");
        // The equipment name box runs the client RestrictChar function on each keypress and
        // cancels the key when it returns false.
        txtEquipmentName.Attributes.Add("onkeypress", "javascript:return RestrictChar()");
        // Client onclick script for the check button: if a validateAvailabality function exists
        // and returns false the click is cancelled, otherwise the button shows a wait caption and
        // is disabled before the postback.
        StringBuilder sbCheck = new StringBuilder();
        sbCheck.Append("if (typeof(validateAvailabality) == 'function') { ");
        sbCheck.Append("if (validateAvailabality() == false) { return false; }} ");
        sbCheck.Append("this.value = 'Please wait...';");
        sbCheck.Append("this.disabled = true;");
        sbCheck.Append("document.all." + imgbtnCheckAvailable.ClientID + ".disabled = true;");
        // Disabling a submit element in its own click handler stops the browser from posting it,
        // so the script ends by firing the server postback for imgbtnCheckAvailable itself.
        sbCheck.Append(Page.GetPostBackEventReference(imgbtnCheckAvailable));
        sbCheck.Append(";");
        imgbtnCheckAvailable.Attributes.Add("onclick", sbCheck.ToString());
        // hdnBreakCheck "1" is set by the break button or by BindDeviceWriteStatus on a device
        // failure; on the next request the polling timer is stopped, the flag cleared and the wait
        // panel hidden.
        if (hdnBreakCheck.Value == "1")
        {
            tmrCheckInstrument.Enabled = false;
            hdnBreakCheck.Value = "0";
            divCheckInstrument.Visible = false;
        }
        // Session values are copied into hidden fields on every request because GetDeviceValue,
        // the break delete and BindDeviceWriteStatus read them from these fields rather than from
        // the session.
        hdnUserId.Value = Session["UserId"].ToString();
        hdnBusinessUnitId.Value = Session["BusinessUnitId"].ToString();
        hdnBranchId.Value = Session["BranchId"].ToString();
        // First load only: detected PLC values start empty and the toolbar opens in find mode.
        if (!IsPostBack)
        {
            hdnEquipmentType.Value = "";
            hdnEquipmentPLCCode.Value = "";
            hdnEquipmentPLCTotalSensor.Value = "";
            hdnEquipmentPLCVersion.Value = "";
            iERPToolBar1.ToolBarAction(iERPToolBar.ToolBarActionArgs.Find);
            // Enables the delete button only when the access string grants it; this runs once,
            // after the Find action has set up the toolbar.
            if (strDelete == "1")
                iERPToolBar1.SetButtonMode(iERPToolBar.ToolBarButton.Delete, true);
        }
        else
            ScriptManager.RegisterStartupScript(Page, Page.GetType(), "jsCall", "resizeObject();", true);
    }

   #region Button Tools

    /// <summary>
    /// Prepares a blank record: key "0", every control under divChildBody cleared, then the fields
    /// outside that container reset one by one.
    /// </summary>
    void ToolBar_Add(object sender, ToolBarAddArgs e) 
    {
        hdnRecordKeyId.Value	 = "0";
        ClearData(divChildBody);
        // Picks the sixteenth entry of the channel list as the default; BindDeviceWriteStatus
        // returns to the same index when no device reply is found.
        cmbActiveChannel.SelectedIndex  = 15;
        txtEquipmentId1.Text = "";
        txtEquipmentId2.Text = "";
        txtEquipmentId3.Text = "";
        txtEquipmentId4.Text = "";
        txtBiometricIPAddress1.Text = "";
        txtBiometricIPAddress2.Text = "";
        txtBiometricIPAddress3.Text = "";
        txtBiometricIPAddress4.Text = "";
        txtBiometricBannerText.Text = "";
        hdnOldEquipmentType.Value = "";
        hdnEquipmentType.Value  = "";
        hdnEquipmentPLCCode.Value  = "";
        hdnEquipmentPLCTotalSensor.Value = "";
        hdnEquipmentPLCVersion.Value = "";
        txtStatus.Text = "Active";
        chkDoorAccessUserNameDisplay.Text = "Disabled";
        chkDoorAccessUserNameDisplay.Checked = false;
        // Calls the door-access handler directly so panel visibility matches whatever value
        // ClearData left selected; the handler ignores sender and event arguments, so nulls are
        // accepted.
        cmbDoorAccessType_SelectedIndexChanged(null, null);
        iERPToolBar1.GenFunction.SetFocus(this.Page,txtEquipmentName.ClientID);
        // Marks the action as handled so the toolbar carries on with its own add-mode processing.
        e.handled = true;
    }

    /// <summary>
    /// Loads the selected record into the form; e.handled starts true and is switched to false only
    /// if loading throws.
    /// </summary>
    void ToolBar_Edit(object sender, ToolBarEditArgs e) 
    {
        e.handled = true;
        // RecordKey can hold several comma-separated keys; only the first one is edited.
        hdnRecordKeyId.Value = iERPToolBar1.RecordKey.Split(',')[0];
        iERP_DataLayer dl = new iERP_DataLayer();
        SqlDataReader dr = null;
        try
        {
            // Convert.ToInt64 forces the key to a number before it is joined into the statement,
            // and SqlName brackets the procedure name, giving text such as "Execute
            // [Instrument_ListData] 42".
            dr = dl.GetDataReader("Execute " + SqlName(iERPToolBar1.MainTable + "_ListData") + " " + Convert.ToInt64(hdnRecordKeyId.Value).ToString());
            if (dr.HasRows)
            {
                while (dr.Read())
                {
                    txtEquipmentName.Text = dr["EquipmentName"].ToString();
                    hdnEquipmentId.Value = dr["EquipmentId"].ToString();
                    hdnEquipmentType.Value = dr["EquipmentType"].ToString();
                    hdnEquipmentPLCVersion.Value = dr["Version"].ToString();
                    // The loaded id and type are also kept in the Old fields so a later change can
                    // be compared against what was stored.
                    hdnOldEquipmentId.Value = hdnEquipmentId.Value;
                    hdnOldEquipmentType.Value = hdnEquipmentType.Value;
                    cmbEquipmnetLogRate.SelectedValue = dr["EquipmnetLogRate"].ToString();
                    cmbActiveChannel.SelectedValue = dr["ActiveChannel"].ToString();
                    txtEquipmentType.Text = dr["EquipmentType"].ToString();
                    // Status codes map as 0 to Active, 1 to Offline and 2 to Not Active; any other
                    // value leaves txtStatus showing its previous text.
                    if (dr["EquipmentStatus"].ToString() == "0")
                        txtStatus.Text = "Active";
                    else if (dr["EquipmentStatus"].ToString() == "1")
                        txtStatus.Text = "Offline";
                    else if (dr["EquipmentStatus"].ToString() == "2")
                        txtStatus.Text = "Not Active";
                    string[] strids = dr["EquipmentId"].ToString().Split('.');
                    hdnEquipmentId.Value = dr["EquipmentId"].ToString();              
                    txtEquipmentId1.Text = strids[0];
                    txtEquipmentId2.Text = strids[1];
                    txtEquipmentId3.Text = strids[2];
                    txtEquipmentId4.Text = strids[3];
                    // Order matters here: the door-access handler clears the biometric IP and
                    // banner boxes, so the dropdown is set and its handler run before those boxes
                    // are filled below.
                    cmbDoorAccessType.SelectedValue  = dr["DoorAccessType"].ToString();
                    cmbDoorAccessType_SelectedIndexChanged(null, null);
                    try
                    {
                        // Optional columns are each read inside their own empty catch, so a
                        // missing column or short value leaves that group blank without stopping
                        // the rest of the load.
                        string[] strBiometricIPAddress = dr["BiometricIPAddress"].ToString().Split('.');
                        hdnBiometricIPAddress.Value = dr["BiometricIPAddress"].ToString();
                        txtBiometricIPAddress1.Text = strBiometricIPAddress[0];
                        txtBiometricIPAddress2.Text = strBiometricIPAddress[1];
                        txtBiometricIPAddress3.Text = strBiometricIPAddress[2];
                        txtBiometricIPAddress4.Text = strBiometricIPAddress[3];
                    }
                    catch { }
                    try
                    {
                        txtBiometricBannerText.Text = dr["BiometricBannerText"].ToString();
                    }
                    catch { }                    
                    try
                    {
                        // Convert.ToBoolean throws on a DBNull value; the empty catch then leaves
                        // the checkbox and its caption as they were.
                        chkDoorAccessUserNameDisplay.Checked  = Convert.ToBoolean(dr["DoorAccessUserNameDisplay"]);
                         chkDoorAccessUserNameDisplay.Text = chkDoorAccessUserNameDisplay.Checked == false ? "Disabled" : "Enabled";
                    }
                    catch { }
                    try
                    {
                        // Names are stored as one comma list of 25 positions; position n fills
                        // txtaccessUseName(n+1), and a list with fewer entries stops at the first
                        // missing index, leaving later boxes as they were.
                        string[] strEquipmentAccessUserName = dr["EquipmentAccessUserName"].ToString().Split(',');
                        txtaccessUseName1.Text = strEquipmentAccessUserName[0];
                        txtaccessUseName2.Text = strEquipmentAccessUserName[1];
                        txtaccessUseName3.Text = strEquipmentAccessUserName[2];
                        txtaccessUseName4.Text = strEquipmentAccessUserName[3];
                        txtaccessUseName5.Text = strEquipmentAccessUserName[4];
                        txtaccessUseName6.Text = strEquipmentAccessUserName[5];
                        txtaccessUseName7.Text = strEquipmentAccessUserName[6];
                        txtaccessUseName8.Text = strEquipmentAccessUserName[7];
                        txtaccessUseName9.Text = strEquipmentAccessUserName[8];
                        txtaccessUseName10.Text = strEquipmentAccessUserName[9];
                        txtaccessUseName11.Text = strEquipmentAccessUserName[10];
                        txtaccessUseName12.Text = strEquipmentAccessUserName[11];
                        txtaccessUseName13.Text = strEquipmentAccessUserName[12];
                        txtaccessUseName14.Text = strEquipmentAccessUserName[13];
                        txtaccessUseName15.Text = strEquipmentAccessUserName[14];
                        txtaccessUseName16.Text = strEquipmentAccessUserName[15];
                        txtaccessUseName17.Text = strEquipmentAccessUserName[16];
                        txtaccessUseName18.Text = strEquipmentAccessUserName[17];
                        txtaccessUseName19.Text = strEquipmentAccessUserName[18];
                        txtaccessUseName20.Text = strEquipmentAccessUserName[19];
                        txtaccessUseName21.Text = strEquipmentAccessUserName[20];
                        txtaccessUseName22.Text = strEquipmentAccessUserName[21];
                        txtaccessUseName23.Text = strEquipmentAccessUserName[22];
                        txtaccessUseName24.Text = strEquipmentAccessUserName[23];
                        txtaccessUseName25.Text = strEquipmentAccessUserName[24];
                        // The hidden copies record the names as loaded so SaveData can send only
                        // changed pairs; they are assigned after all 25 text boxes, so they are
                        // refreshed only when the list has all 25 entries.
                        hdnaccessUseName1.Value = strEquipmentAccessUserName[0];
                        hdnaccessUseName2.Value = strEquipmentAccessUserName[1];
                        hdnaccessUseName3.Value = strEquipmentAccessUserName[2];
                        hdnaccessUseName4.Value = strEquipmentAccessUserName[3];
                        hdnaccessUseName5.Value = strEquipmentAccessUserName[4];
                        hdnaccessUseName6.Value = strEquipmentAccessUserName[5];
                        hdnaccessUseName7.Value = strEquipmentAccessUserName[6];
                        hdnaccessUseName8.Value = strEquipmentAccessUserName[7];
                        hdnaccessUseName9.Value = strEquipmentAccessUserName[8];
                        hdnaccessUseName11.Value = strEquipmentAccessUserName[10];
                        hdnaccessUseName12.Value = strEquipmentAccessUserName[11];
                        hdnaccessUseName13.Value = strEquipmentAccessUserName[12];
                        hdnaccessUseName14.Value = strEquipmentAccessUserName[13];
                        hdnaccessUseName15.Value = strEquipmentAccessUserName[14];
                        hdnaccessUseName16.Value = strEquipmentAccessUserName[15];
                        hdnaccessUseName17.Value = strEquipmentAccessUserName[16];
                        hdnaccessUseName18.Value = strEquipmentAccessUserName[17];
                        hdnaccessUseName19.Value = strEquipmentAccessUserName[18];
                        hdnaccessUseName20.Value = strEquipmentAccessUserName[19];
                        hdnaccessUseName21.Value = strEquipmentAccessUserName[20];
                        hdnaccessUseName22.Value = strEquipmentAccessUserName[21];
                        hdnaccessUseName23.Value = strEquipmentAccessUserName[22];
                        hdnaccessUseName24.Value = strEquipmentAccessUserName[23];
                        hdnaccessUseName25.Value = strEquipmentAccessUserName[24];
                        hdnaccessUseName10.Value = strEquipmentAccessUserName[9];
                    }catch{}
                    try
                    {
                        // User codes follow the same 25-position comma layout as the names, with
                        // hidden copies kept for change detection in SaveData.
                        string[] strEquipmentAccessUserCode = dr["EquipmentAccessUserCode"].ToString().Split(',');
                        txtaccessUseCode1.Text = strEquipmentAccessUserCode[0];
                        txtaccessUseCode2.Text = strEquipmentAccessUserCode[1];
                        txtaccessUseCode3.Text = strEquipmentAccessUserCode[2];
                        txtaccessUseCode4.Text = strEquipmentAccessUserCode[3];
                        txtaccessUseCode5.Text = strEquipmentAccessUserCode[4];
                        txtaccessUseCode6.Text = strEquipmentAccessUserCode[5];
                        txtaccessUseCode7.Text = strEquipmentAccessUserCode[6];
                        txtaccessUseCode8.Text = strEquipmentAccessUserCode[7];
                        txtaccessUseCode9.Text = strEquipmentAccessUserCode[8];
                        txtaccessUseCode10.Text = strEquipmentAccessUserCode[9];
                        txtaccessUseCode11.Text = strEquipmentAccessUserCode[10];
                        txtaccessUseCode12.Text = strEquipmentAccessUserCode[11];
                        txtaccessUseCode13.Text = strEquipmentAccessUserCode[12];
                        txtaccessUseCode14.Text = strEquipmentAccessUserCode[13];
                        txtaccessUseCode15.Text = strEquipmentAccessUserCode[14];
                        txtaccessUseCode16.Text = strEquipmentAccessUserCode[15];
                        txtaccessUseCode17.Text = strEquipmentAccessUserCode[16];
                        txtaccessUseCode18.Text = strEquipmentAccessUserCode[17];
                        txtaccessUseCode19.Text = strEquipmentAccessUserCode[18];
                        txtaccessUseCode20.Text = strEquipmentAccessUserCode[19];
                        txtaccessUseCode21.Text = strEquipmentAccessUserCode[20];
                        txtaccessUseCode22.Text = strEquipmentAccessUserCode[21];
                        txtaccessUseCode23.Text = strEquipmentAccessUserCode[22];
                        txtaccessUseCode24.Text = strEquipmentAccessUserCode[23];
                        txtaccessUseCode25.Text = strEquipmentAccessUserCode[24];
                        hdnaccessUseCode1.Value = strEquipmentAccessUserCode[0];
                        hdnaccessUseCode2.Value = strEquipmentAccessUserCode[1];
                        hdnaccessUseCode3.Value = strEquipmentAccessUserCode[2];
                        hdnaccessUseCode4.Value = strEquipmentAccessUserCode[3];
                        hdnaccessUseCode5.Value = strEquipmentAccessUserCode[4];
                        hdnaccessUseCode6.Value = strEquipmentAccessUserCode[5];
                        hdnaccessUseCode7.Value = strEquipmentAccessUserCode[6];
                        hdnaccessUseCode8.Value = strEquipmentAccessUserCode[7];
                        hdnaccessUseCode9.Value = strEquipmentAccessUserCode[8];
                        hdnaccessUseCode10.Value = strEquipmentAccessUserCode[9];
                        hdnaccessUseCode11.Value = strEquipmentAccessUserCode[10];
                        hdnaccessUseCode12.Value = strEquipmentAccessUserCode[11];
                        hdnaccessUseCode13.Value = strEquipmentAccessUserCode[12];
                        hdnaccessUseCode14.Value = strEquipmentAccessUserCode[13];
                        hdnaccessUseCode15.Value = strEquipmentAccessUserCode[14];
                        hdnaccessUseCode16.Value = strEquipmentAccessUserCode[15];
                        hdnaccessUseCode17.Value = strEquipmentAccessUserCode[16];
                        hdnaccessUseCode18.Value = strEquipmentAccessUserCode[17];
                        hdnaccessUseCode19.Value = strEquipmentAccessUserCode[18];
                        hdnaccessUseCode20.Value = strEquipmentAccessUserCode[19];
                        hdnaccessUseCode21.Value = strEquipmentAccessUserCode[20];
                        hdnaccessUseCode22.Value = strEquipmentAccessUserCode[21];
                        hdnaccessUseCode23.Value = strEquipmentAccessUserCode[22];
                        hdnaccessUseCode24.Value = strEquipmentAccessUserCode[23];
                        hdnaccessUseCode25.Value = strEquipmentAccessUserCode[24];
                    }
                    catch { }
                   
                }
                // Focus moves to the name box only when the record was found; with no rows the
                // form stays as it was and e.handled remains true.
                iERPToolBar1.GenFunction.SetFocus(this.Page,txtEquipmentName.ClientID);
            }
        }
        catch (Exception ex)
        {
            // ReplaceASC prepares the exception text for the client alert, and handled false tells
            // the toolbar the edit did not succeed.
            iERPToolBar1.GenFunction.AlertUser(iERPToolBar1.GenFunction.ReplaceASC(ex.Message), this.Page);
            e.handled = false;
        }
        finally
        {
            // The reader is disposed on every path, including after an exception.
            if (dr != null)
                dr.Dispose();
        }       
    }

    /// <summary>
    /// Saves inside one transaction: validators first, then SaveData, then commit on success or
    /// rollback on failure.
    /// </summary>
    void ToolBar_Save(object sender, ToolBarSaveArgs e) 
    {
        // Stops before any database work when a page validator failed, reporting the save as not
        // handled.
        if (!Page.IsValid)
        {
            e.handled = false;
            return;
        }
        ReturnMessage = "";
        iERP_DataLayer dl = new iERP_DataLayer();
        // The transaction is opened on the same data-layer object passed into SaveData, so the
        // main save and the queued biometric writes share its commit or rollback.
        dl.DataBeginTran();
        e.handled = SaveData(dl);
        if (e.handled)
            dl.DataCommitTran();          
        else
            dl.DataRollback();                  
        // In add mode the key goes back to "0" after the save, replacing the id SaveData stored,
        // so the form keeps treating itself as a new record.
        if (iERPToolBar1.PageMode == "A")
            hdnRecordKeyId.Value = "0";            
        ReturnMessage = "";
    }

    /// <summary>
    /// Deletes the first key in RecordKey; DeleteData returns 0 on success and 1 on failure.
    /// </summary>
    void ToolBar_Delete(object sender, ToolBarDeleteArgs e) 
    {
        e.handled = true;
        iERP_DataLayer dl = new iERP_DataLayer();
        hdnRecordKeyId.Value = iERPToolBar1.RecordKey.Split(',')[0];
        // Convert.ToBoolean turns 0 into false and 1 into true, so after the negation a successful
        // delete (0) gives handled true and a failure (1) gives false.
        e.handled =!Convert.ToBoolean(DeleteData(dl, hdnRecordKeyId.Value, true));
    }

    /// <summary>
    /// Deletes every key in RecordKey, each in its own transaction, with per-record prompts turned
    /// off and one summary alert at the end.
    /// </summary>
    void ToolBar_DeleteBulk(object sender, ToolBarDeleteBulkArgs e)
    {
        e.handled = true;
        iERP_DataLayer dl = new iERP_DataLayer();
        int cnt = 0;
        // A key list like "4,9,12" produces three delete calls; each call sees its key through
        // hdnRecordKeyId, which is set just before it.
        string[] strID = iERPToolBar1.RecordKey.Split(',');
        foreach (string strRecordKeyId in strID)
        {
            hdnRecordKeyId.Value = strRecordKeyId;
            // cnt adds 1 for each failed delete, so it ends as the number of failures; deletes
            // already committed stay committed when a later one fails.
            cnt = cnt + DeleteData(dl, hdnRecordKeyId.Value, false);
        }

        // Zero failures gives the success alert; any failure at all gives the single failure
        // alert, without saying which keys failed.
        if (cnt == 0)
            iERPToolBar1.GenFunction.AlertUser(iERPToolBar1.Caption+" Delete Successfully...", this.Page);
        else
            iERPToolBar1.GenFunction.AlertUser(iERPToolBar1.Caption+" Delete Failed...", this.Page);   
    }

    /// <summary>
    /// Find, Help, Print, Refresh and Exit only mark the event as handled and do no page work of
    /// their own.
    /// </summary>
    void ToolBar_Find(object sender, ToolBarFindArgs e) 
    {
        e.handled = true;
    }

    void ToolBar_Help(object sender, ToolBarHelpArgs e) 
    {
        e.handled = true;
    }

    void ToolBar_Print(object sender, ToolBarPrintArgs e) 
    {
        e.handled = true;
    }

    void ToolBar_Refresh(object sender, ToolBarRefreshArgs e) 
    {
        e.handled = true;
    }

    void ToolBar_Exit(object sender, ToolBarExitArgs e) 
    {
        e.handled = true;
    }
    #endregion

    #region user define

    /// <summary>
    /// Clears every input under cRoot through the toolbar's shared helper.
    /// </summary>
    private void ClearData(Control cRoot) {
        iERPToolBar1.GenFunction.ClearAllControl(cRoot, Page);
    }

    PopulateObject FillObject  = new PopulateObject();
    /// <summary>
    /// Filled from PageAccess on every Page_Load; the character at index 2 is read as the delete
    /// flag.
    /// </summary>
    private string PgAccess = "";
    /// <summary>
    /// Passed by reference into ExecuteUpdateData and cleared before and after each save, so no
    /// message outlives one save.
    /// </summary>
    string ReturnMessage = "";

    /// <summary>
    /// Prepares text for a single-quoted T-SQL literal: null becomes empty and each quote is
    /// doubled, so "it's" becomes "it''s".
    /// </summary>
    private static string SqlText(string value) {
        return value == null ? "" : value.Replace("'", "''");
    }

    /// <summary>
    /// Wraps a name in square brackets with any closing bracket doubled, so "a]b" becomes "[a]]b]";
    /// null gives "[]".
    /// </summary>
    private static string SqlName(string value) {
        return "[" + (value == null ? "" : value.Replace("]", "]]")) + "]";
    }

    /// <summary>
    /// Runs the MainTable_Delete procedure in its own transaction and turns the result into a
    /// failure count: a nonzero return id commits and yields 0, a zero id rolls back and yields 1.
    /// </summary>
    private int DeleteData(iERP_DataLayer EDEL, string cRecordKey, bool promptMessage) {
        EDEL.DataBeginTran();
        int cnt = 0;
        // promptMessage is true for a single delete and false inside the bulk loop, where one
        // summary alert is shown instead.
        decimal returnId = EDEL.ExecuteDeleteData(EDEL, Page, promptMessage, iERPToolBar1.MainTable + "_Delete");
        if (returnId != 0) {
            EDEL.DataCommitTran();
        }
      else {
            EDEL.DataRollback();
            cnt = 1;
        }

        return cnt;
    }

    /// <summary>
    /// Copies the form into hidden fields, runs MainTable_Manage, and in biometric mode queues a
    /// device write for each changed name/code pair; returns true only when the manage call returns
    /// a nonzero id.
    /// </summary>
    private bool SaveData(iERP_DataLayer EDEL) {
        bool returnvalue = false;
        hdnEquipmentId.Value = string.Empty;
        for (int h = 0; h <= 3; h++) 
        {
            if (h == 0) hdnEquipmentId.Value = hdnEquipmentId.Value + txtEquipmentId1.Text + ".";
            if (h == 1) hdnEquipmentId.Value = hdnEquipmentId.Value + txtEquipmentId2.Text + ".";
            if (h == 2) hdnEquipmentId.Value = hdnEquipmentId.Value + txtEquipmentId3.Text + ".";
            if (h == 3) hdnEquipmentId.Value = hdnEquipmentId.Value + txtEquipmentId4.Text;
        }
        // The biometric IP is assembled the same way and is also sent with every queued user write
        // below.
        hdnBiometricIPAddress.Value = string.Empty;
        for (int h = 0; h <= 3; h++)
        {
            if (h == 0) hdnBiometricIPAddress.Value = hdnBiometricIPAddress.Value + txtBiometricIPAddress1.Text + ".";
            if (h == 1) hdnBiometricIPAddress.Value = hdnBiometricIPAddress.Value + txtBiometricIPAddress2.Text + ".";
            if (h == 2) hdnBiometricIPAddress.Value = hdnBiometricIPAddress.Value + txtBiometricIPAddress3.Text + ".";
            if (h == 3) hdnBiometricIPAddress.Value = hdnBiometricIPAddress.Value + txtBiometricIPAddress4.Text;
        }
        // Takes the comment text typed in the toolbar's txtComments box.
        hdnLoginComments.Value = ((TextBox)iERPToolBar1.FindControl("txtComments")).Text;
        hdnEquipmentType.Value = txtEquipmentType.Text;
        // Status is always written as "0" here.
        hdnstatus.Value = "0";
        // Joins the 25 name boxes into one comma list, keeping empty positions so ToolBar_Edit can
        // split it back by index; the layout depends on no entry containing a comma.
        hdnAccessUserName.Value = txtaccessUseName1.Text + "," + txtaccessUseName2.Text + "," + txtaccessUseName3.Text + "," + txtaccessUseName4.Text + "," + txtaccessUseName5.Text + "," + txtaccessUseName6.Text + "," + txtaccessUseName7.Text + "," + txtaccessUseName8.Text + "," + txtaccessUseName9.Text + "," + txtaccessUseName10.Text+ "," + txtaccessUseName11.Text + "," + txtaccessUseName12.Text + "," + txtaccessUseName13.Text + "," + txtaccessUseName14.Text + "," + txtaccessUseName15.Text + "," + txtaccessUseName16.Text + "," + txtaccessUseName17.Text + "," + txtaccessUseName18.Text + "," + txtaccessUseName19.Text + "," + txtaccessUseName20.Text + "," + txtaccessUseName21.Text + "," + txtaccessUseName22.Text + "," + txtaccessUseName23.Text + "," + txtaccessUseName24.Text + "," + txtaccessUseName25.Text;
        hdnAccessUserCode.Value = txtaccessUseCode1.Text + "," + txtaccessUseCode2.Text + "," + txtaccessUseCode3.Text + "," + txtaccessUseCode4.Text + "," + txtaccessUseCode5.Text + "," + txtaccessUseCode6.Text + "," + txtaccessUseCode7.Text + "," + txtaccessUseCode8.Text + "," + txtaccessUseCode9.Text + "," + txtaccessUseCode10.Text + "," + txtaccessUseCode11.Text + "," + txtaccessUseCode12.Text + "," + txtaccessUseCode13.Text + "," + txtaccessUseCode14.Text + "," + txtaccessUseCode15.Text + "," + txtaccessUseCode16.Text + "," + txtaccessUseCode17.Text + "," + txtaccessUseCode18.Text + "," + txtaccessUseCode19.Text + "," + txtaccessUseCode20.Text + "," + txtaccessUseCode21.Text + "," + txtaccessUseCode22.Text + "," + txtaccessUseCode23.Text + "," + txtaccessUseCode24.Text + "," + txtaccessUseCode25.Text;
        // The toolbar's PageMode tells the manage procedure whether this is an add or an edit; the
        // hidden fields are all filled before the call, which receives the Page.
        decimal returnId = EDEL.ExecuteUpdateData(EDEL, Page, true, iERPToolBar1.MainTable + "_Manage", iERPToolBar1.PageMode, ref ReturnMessage);
        // A nonzero id is the saved record's key; it is kept in hdnRecordKeyId for the writes
        // queued below.
        if (returnId != 0)
        {
            returnvalue =true;
            hdnRecordKeyId.Value = returnId.ToString();
            // Device writes are queued only for door-access type "B", which is also the only type
            // that shows the 25 user panels.
            if (cmbDoorAccessType.SelectedValue == "B")
            {
                // The user id is forced numeric before being joined into the statements. Each of
                // the 25 slots queues one EquipmentMasterWrite_Manage row only when both name and
                // code are filled and at least one differs from the loaded copy. The arguments
                // are, in order, 0, 0, the saved key, 1, the user id, 'BIOUSR', the quoted
                // name~code pair (for example 'Gate~1234'), the quoted biometric IP, status 'P'
                // and an empty string.
                hdnUserId.Value = Convert.ToInt64(hdnUserId.Value).ToString();
                //1
                if (txtaccessUseName1.Text != "" && txtaccessUseCode1.Text != "" && (txtaccessUseName1.Text != hdnaccessUseName1.Value || txtaccessUseCode1.Text != hdnaccessUseCode1.Value))
                    EDEL.ExcuteNonSQL("Exec EquipmentMasterWrite_Manage 0,0," + hdnRecordKeyId.Value + ",1," + hdnUserId.Value + ",'BIOUSR','" + SqlText(txtaccessUseName1.Text) + "~" + SqlText(txtaccessUseCode1.Text) + "','" + SqlText(hdnBiometricIPAddress.Value) + "','P',''");
                //2
                if (txtaccessUseName2.Text != "" && txtaccessUseCode2.Text != "" && (txtaccessUseName2.Text != hdnaccessUseName2.Value || txtaccessUseCode2.Text != hdnaccessUseCode2.Value))
                    EDEL.ExcuteNonSQL("Exec EquipmentMasterWrite_Manage 0,0," + hdnRecordKeyId.Value + ",1," + hdnUserId.Value + ",'BIOUSR','" + SqlText(txtaccessUseName2.Text) + "~" + SqlText(txtaccessUseCode2.Text) + "','" + SqlText(hdnBiometricIPAddress.Value) + "','P',''");
                //3
                if (txtaccessUseName3.Text != "" && txtaccessUseCode3.Text != "" && (txtaccessUseName3.Text != hdnaccessUseName3.Value || txtaccessUseCode3.Text != hdnaccessUseCode3.Value))
                    EDEL.ExcuteNonSQL("Exec EquipmentMasterWrite_Manage 0,0," + hdnRecordKeyId.Value + ",1," + hdnUserId.Value + ",'BIOUSR','" + SqlText(txtaccessUseName3.Text) + "~" + SqlText(txtaccessUseCode3.Text) + "','" + SqlText(hdnBiometricIPAddress.Value) + "','P',''");
                //4
                if (txtaccessUseName4.Text != "" && txtaccessUseCode4.Text != "" && (txtaccessUseName4.Text != hdnaccessUseName4.Value || txtaccessUseCode4.Text != hdnaccessUseCode4.Value))
                    EDEL.ExcuteNonSQL("Exec EquipmentMasterWrite_Manage 0,0," + hdnRecordKeyId.Value + ",1," + hdnUserId.Value + ",'BIOUSR','" + SqlText(txtaccessUseName4.Text) + "~" + SqlText(txtaccessUseCode4.Text) + "','" + SqlText(hdnBiometricIPAddress.Value) + "','P',''");
                //5
                if (txtaccessUseName5.Text != "" && txtaccessUseCode5.Text != "" && (txtaccessUseName5.Text != hdnaccessUseName5.Value || txtaccessUseCode5.Text != hdnaccessUseCode5.Value))
                    EDEL.ExcuteNonSQL("Exec EquipmentMasterWrite_Manage 0,0," + hdnRecordKeyId.Value + ",1," + hdnUserId.Value + ",'BIOUSR','" + SqlText(txtaccessUseName5.Text) + "~" + SqlText(txtaccessUseCode5.Text) + "','" + SqlText(hdnBiometricIPAddress.Value) + "','P',''");
                //6
                if (txtaccessUseName6.Text != "" && txtaccessUseCode6.Text != "" && (txtaccessUseName6.Text != hdnaccessUseName6.Value || txtaccessUseCode6.Text != hdnaccessUseCode6.Value))
                    EDEL.ExcuteNonSQL("Exec EquipmentMasterWrite_Manage 0,0," + hdnRecordKeyId.Value + ",1," + hdnUserId.Value + ",'BIOUSR','" + SqlText(txtaccessUseName6.Text) + "~" + SqlText(txtaccessUseCode6.Text) + "','" + SqlText(hdnBiometricIPAddress.Value) + "','P',''");
                //7
                if (txtaccessUseName7.Text != "" && txtaccessUseCode7.Text != "" && (txtaccessUseName7.Text != hdnaccessUseName7.Value || txtaccessUseCode7.Text != hdnaccessUseCode7.Value))
                    EDEL.ExcuteNonSQL("Exec EquipmentMasterWrite_Manage 0,0," + hdnRecordKeyId.Value + ",1," + hdnUserId.Value + ",'BIOUSR','" + SqlText(txtaccessUseName7.Text) + "~" + SqlText(txtaccessUseCode7.Text) + "','" + SqlText(hdnBiometricIPAddress.Value) + "','P',''");
                //8
                if (txtaccessUseName8.Text != "" && txtaccessUseCode8.Text != "" && (txtaccessUseName8.Text != hdnaccessUseName8.Value || txtaccessUseCode8.Text != hdnaccessUseCode8.Value))
                    EDEL.ExcuteNonSQL("Exec EquipmentMasterWrite_Manage 0,0," + hdnRecordKeyId.Value + ",1," + hdnUserId.Value + ",'BIOUSR','" + SqlText(txtaccessUseName8.Text) + "~" + SqlText(txtaccessUseCode8.Text) + "','" + SqlText(hdnBiometricIPAddress.Value) + "','P',''");
                //9
                if (txtaccessUseName9.Text != "" && txtaccessUseCode9.Text != "" && (txtaccessUseName9.Text != hdnaccessUseName9.Value || txtaccessUseCode9.Text != hdnaccessUseCode9.Value))
                    EDEL.ExcuteNonSQL("Exec EquipmentMasterWrite_Manage 0,0," + hdnRecordKeyId.Value + ",1," + hdnUserId.Value + ",'BIOUSR','" + SqlText(txtaccessUseName9.Text) + "~" + SqlText(txtaccessUseCode9.Text) + "','" + SqlText(hdnBiometricIPAddress.Value) + "','P',''");
                //10
                if (txtaccessUseName10.Text != "" && txtaccessUseCode10.Text != "" && (txtaccessUseName10.Text != hdnaccessUseName10.Value || txtaccessUseCode10.Text != hdnaccessUseCode10.Value))
                    EDEL.ExcuteNonSQL("Exec EquipmentMasterWrite_Manage 0,0," + hdnRecordKeyId.Value + ",1," + hdnUserId.Value + ",'BIOUSR','" + SqlText(txtaccessUseName10.Text) + "~" + SqlText(txtaccessUseCode10.Text) + "','" + SqlText(hdnBiometricIPAddress.Value) + "','P',''");
                //11
                if (txtaccessUseName11.Text != "" && txtaccessUseCode11.Text != "" && (txtaccessUseName11.Text != hdnaccessUseName11.Value || txtaccessUseCode11.Text != hdnaccessUseCode11.Value))
                    EDEL.ExcuteNonSQL("Exec EquipmentMasterWrite_Manage 0,0," + hdnRecordKeyId.Value + ",1," + hdnUserId.Value + ",'BIOUSR','" + SqlText(txtaccessUseName11.Text) + "~" + SqlText(txtaccessUseCode11.Text) + "','" + SqlText(hdnBiometricIPAddress.Value) + "','P',''");
                //12
                if (txtaccessUseName12.Text != "" && txtaccessUseCode12.Text != "" && (txtaccessUseName12.Text != hdnaccessUseName12.Value || txtaccessUseCode12.Text != hdnaccessUseCode12.Value))
                    EDEL.ExcuteNonSQL("Exec EquipmentMasterWrite_Manage 0,0," + hdnRecordKeyId.Value + ",1," + hdnUserId.Value + ",'BIOUSR','" + SqlText(txtaccessUseName12.Text) + "~" + SqlText(txtaccessUseCode12.Text) + "','" + SqlText(hdnBiometricIPAddress.Value) + "','P',''");
                //13
                if (txtaccessUseName13.Text != "" && txtaccessUseCode13.Text != "" && (txtaccessUseName13.Text != hdnaccessUseName13.Value || txtaccessUseCode13.Text != hdnaccessUseCode13.Value))
                    EDEL.ExcuteNonSQL("Exec EquipmentMasterWrite_Manage 0,0," + hdnRecordKeyId.Value + ",1," + hdnUserId.Value + ",'BIOUSR','" + SqlText(txtaccessUseName13.Text) + "~" + SqlText(txtaccessUseCode13.Text) + "','" + SqlText(hdnBiometricIPAddress.Value) + "','P',''");
                //14
                if (txtaccessUseName14.Text != "" && txtaccessUseCode14.Text != "" && (txtaccessUseName14.Text != hdnaccessUseName14.Value || txtaccessUseCode14.Text != hdnaccessUseCode14.Value))
                    EDEL.ExcuteNonSQL("Exec EquipmentMasterWrite_Manage 0,0," + hdnRecordKeyId.Value + ",1," + hdnUserId.Value + ",'BIOUSR','" + SqlText(txtaccessUseName14.Text) + "~" + SqlText(txtaccessUseCode14.Text) + "','" + SqlText(hdnBiometricIPAddress.Value) + "','P',''");
                //15
                if (txtaccessUseName15.Text != "" && txtaccessUseCode15.Text != "" && (txtaccessUseName15.Text != hdnaccessUseName15.Value || txtaccessUseCode15.Text != hdnaccessUseCode15.Value))
                    EDEL.ExcuteNonSQL("Exec EquipmentMasterWrite_Manage 0,0," + hdnRecordKeyId.Value + ",1," + hdnUserId.Value + ",'BIOUSR','" + SqlText(txtaccessUseName15.Text) + "~" + SqlText(txtaccessUseCode15.Text) + "','" + SqlText(hdnBiometricIPAddress.Value) + "','P',''");
                //16
                if (txtaccessUseName16.Text != "" && txtaccessUseCode16.Text != "" && (txtaccessUseName16.Text != hdnaccessUseName16.Value || txtaccessUseCode16.Text != hdnaccessUseCode16.Value))
                    EDEL.ExcuteNonSQL("Exec EquipmentMasterWrite_Manage 0,0," + hdnRecordKeyId.Value + ",1," + hdnUserId.Value + ",'BIOUSR','" + SqlText(txtaccessUseName16.Text) + "~" + SqlText(txtaccessUseCode16.Text) + "','" + SqlText(hdnBiometricIPAddress.Value) + "','P',''");
                //17
                if (txtaccessUseName17.Text != "" && txtaccessUseCode17.Text != "" && (txtaccessUseName17.Text != hdnaccessUseName17.Value || txtaccessUseCode17.Text != hdnaccessUseCode17.Value))
                    EDEL.ExcuteNonSQL("Exec EquipmentMasterWrite_Manage 0,0," + hdnRecordKeyId.Value + ",1," + hdnUserId.Value + ",'BIOUSR','" + SqlText(txtaccessUseName17.Text) + "~" + SqlText(txtaccessUseCode17.Text) + "','" + SqlText(hdnBiometricIPAddress.Value) + "','P',''");
                //18
                if (txtaccessUseName18.Text != "" && txtaccessUseCode18.Text != "" && (txtaccessUseName18.Text != hdnaccessUseName18.Value || txtaccessUseCode18.Text != hdnaccessUseCode18.Value))
                    EDEL.ExcuteNonSQL("Exec EquipmentMasterWrite_Manage 0,0," + hdnRecordKeyId.Value + ",1," + hdnUserId.Value + ",'BIOUSR','" + SqlText(txtaccessUseName18.Text) + "~" + SqlText(txtaccessUseCode18.Text) + "','" + SqlText(hdnBiometricIPAddress.Value) + "','P',''");
                //19
                if (txtaccessUseName19.Text != "" && txtaccessUseCode19.Text != "" && (txtaccessUseName19.Text != hdnaccessUseName19.Value || txtaccessUseCode19.Text != hdnaccessUseCode19.Value))
                    EDEL.ExcuteNonSQL("Exec EquipmentMasterWrite_Manage 0,0," + hdnRecordKeyId.Value + ",1," + hdnUserId.Value + ",'BIOUSR','" + SqlText(txtaccessUseName19.Text) + "~" + SqlText(txtaccessUseCode19.Text) + "','" + SqlText(hdnBiometricIPAddress.Value) + "','P',''");
                //20
                if (txtaccessUseName20.Text != "" && txtaccessUseCode20.Text != "" && (txtaccessUseName20.Text != hdnaccessUseName20.Value || txtaccessUseCode20.Text != hdnaccessUseCode20.Value))
                    EDEL.ExcuteNonSQL("Exec EquipmentMasterWrite_Manage 0,0," + hdnRecordKeyId.Value + ",1," + hdnUserId.Value + ",'BIOUSR','" + SqlText(txtaccessUseName20.Text) + "~" + SqlText(txtaccessUseCode20.Text) + "','" + SqlText(hdnBiometricIPAddress.Value) + "','P',''");
                //21
                if (txtaccessUseName21.Text != "" && txtaccessUseCode21.Text != "" && (txtaccessUseName21.Text != hdnaccessUseName21.Value || txtaccessUseCode21.Text != hdnaccessUseCode21.Value))
                    EDEL.ExcuteNonSQL("Exec EquipmentMasterWrite_Manage 0,0," + hdnRecordKeyId.Value + ",1," + hdnUserId.Value + ",'BIOUSR','" + SqlText(txtaccessUseName21.Text) + "~" + SqlText(txtaccessUseCode21.Text) + "','" + SqlText(hdnBiometricIPAddress.Value) + "','P',''");
                //22
                if (txtaccessUseName22.Text != "" && txtaccessUseCode22.Text != "" && (txtaccessUseName22.Text != hdnaccessUseName22.Value || txtaccessUseCode22.Text != hdnaccessUseCode22.Value))
                    EDEL.ExcuteNonSQL("Exec EquipmentMasterWrite_Manage 0,0," + hdnRecordKeyId.Value + ",1," + hdnUserId.Value + ",'BIOUSR','" + SqlText(txtaccessUseName22.Text) + "~" + SqlText(txtaccessUseCode22.Text) + "','" + SqlText(hdnBiometricIPAddress.Value) + "','P',''");
                //23
                if (txtaccessUseName23.Text != "" && txtaccessUseCode23.Text != "" && (txtaccessUseName23.Text != hdnaccessUseName23.Value || txtaccessUseCode23.Text != hdnaccessUseCode23.Value))
                    EDEL.ExcuteNonSQL("Exec EquipmentMasterWrite_Manage 0,0," + hdnRecordKeyId.Value + ",1," + hdnUserId.Value + ",'BIOUSR','" + SqlText(txtaccessUseName23.Text) + "~" + SqlText(txtaccessUseCode23.Text) + "','" + SqlText(hdnBiometricIPAddress.Value) + "','P',''");
                //24
                if (txtaccessUseName24.Text != "" && txtaccessUseCode24.Text != "" && (txtaccessUseName24.Text != hdnaccessUseName24.Value || txtaccessUseCode24.Text != hdnaccessUseCode24.Value))
                    EDEL.ExcuteNonSQL("Exec EquipmentMasterWrite_Manage 0,0," + hdnRecordKeyId.Value + ",1," + hdnUserId.Value + ",'BIOUSR','" + SqlText(txtaccessUseName24.Text) + "~" + SqlText(txtaccessUseCode24.Text) + "','" + SqlText(hdnBiometricIPAddress.Value) + "','P',''");
                //25
                if (txtaccessUseName25.Text != "" && txtaccessUseCode25.Text != "" && (txtaccessUseName25.Text != hdnaccessUseName25.Value || txtaccessUseCode25.Text != hdnaccessUseCode25.Value))
                    EDEL.ExcuteNonSQL("Exec EquipmentMasterWrite_Manage 0,0," + hdnRecordKeyId.Value + ",1," + hdnUserId.Value + ",'BIOUSR','" + SqlText(txtaccessUseName25.Text) + "~" + SqlText(txtaccessUseCode25.Text) + "','" + SqlText(hdnBiometricIPAddress.Value) + "','P',''");
            }
        }
        // True only if the manage call returned a nonzero id; the queued writes do not change the
        // result.
        return returnvalue;
    }

    #endregion

    #region Dropdown Refreshlist
    /// <summary>
    /// Refills a dropdown from a procedure, choosing the overload with a parameter only when Para
    /// is not empty, then moves focus to that dropdown.
    /// </summary>
    protected void Refreshdropdown(string ProcName, string Para, DropDownList ddl, string dtext) {
        if (Para != string.Empty)
            iERPToolBar1.FillObject.FillDropDown(ProcName, Para, ddl, dtext);
        else
            iERPToolBar1.FillObject.FillDropDown(ProcName, ddl, dtext);
        iERPToolBar1.GenFunction.SetFocus(Page, ddl.ClientID);
    }
    #endregion

    /// <summary>
    /// Cancels a running check: queued read requests with status 'SP' for this business unit are
    /// deleted and the break flag set, so the next Page_Load or tick stops the timer.
    /// </summary>
    protected void imgbtnimgbtnBreakCheck_Click(object sender, ImageClickEventArgs e)
    {
        iERP_DataLayer dl = new iERP_DataLayer();
        dl.ExcuteNonSQL("Delete from EquipmentMasterWrite Where [Status]= 'SP' and BusinessUnitId='" + SqlText(hdnBusinessUnitId.Value) + "'");
        hdnBreakCheck.Value = "1";
    }

    /// <summary>
    /// Starts device recognition for the typed equipment id by queuing three read requests and
    /// turning on the polling timer.
    /// </summary>
    protected void imgbtnCheckAvailable_Click(object sender, ImageClickEventArgs e)
    {
        hdnEquipmentId.Value = string.Empty;
        // Builds the dotted id the same way SaveData does, so the check and the save use identical
        // text.
        for (int h = 0; h <= 3; h++)
        {
            if (h == 0) hdnEquipmentId.Value = hdnEquipmentId.Value + txtEquipmentId1.Text + ".";
            if (h == 1) hdnEquipmentId.Value = hdnEquipmentId.Value + txtEquipmentId2.Text + ".";
            if (h == 2) hdnEquipmentId.Value = hdnEquipmentId.Value + txtEquipmentId3.Text + ".";
            if (h == 3) hdnEquipmentId.Value = hdnEquipmentId.Value + txtEquipmentId4.Text;
        }
        // Each request uses record key 0, parameter number 0 and status "SP", differing only in
        // type and label: PLC code, total sensor count and version.
        GetDeviceValue("0", "0", hdnUserId.Value, "PLCC", "PLC Code", hdnEquipmentId.Value, "SP", "");
        GetDeviceValue("0", "0", hdnUserId.Value, "PLCTS", "PLC Total Sensor", hdnEquipmentId.Value, "SP", "");
        GetDeviceValue("0", "0", hdnUserId.Value, "PLCV", "PLC Version", hdnEquipmentId.Value, "SP", "");
        // The wait panel and timer start even if queuing failed, because GetDeviceValue reports
        // errors with an alert and does not rethrow.
        divCheckInstrument.Visible = true;
        tmrCheckInstrument.Enabled = true;
    }

    /// <summary>
    /// Polls for the device reply; the timer is switched off while the check runs and only switched
    /// back on when neither success nor a break was found.
    /// </summary>
    protected void tmrCheckInstrument_OnTick(object sender, EventArgs e)
    {
        tmrCheckInstrument.Enabled = false;
        // Success hides the wait panel and reports recognition; the detected values have already
        // been written into the form by BindDeviceWriteStatus.
        if (BindDeviceWriteStatus())
        {
            divCheckInstrument.Visible = false;
            iERPToolBar1.GenFunction.AlertUser("Equipment Recognized Successfully", this.Page);
        }
        else if (hdnBreakCheck.Value == "1")
        {
            divCheckInstrument.Visible = false;
            hdnBreakCheck.Value = "0";
            iERPToolBar1.GenFunction.AlertUser("Equipment Not Recognized, Please Try Again", this.Page);
        }
        else
            tmrCheckInstrument.Enabled = true;

    }

    /// <summary>
    /// Inserts one request row through EquipmentMasterWrite_Manage using named parameters, with the
    /// business unit and branch taken from the hidden fields filled in Page_Load.
    /// </summary>
    protected void GetDeviceValue(string RecordKeyId, string DeviceMasterParameterNo,  string UserId, string SettingParameterType, string SettingParameterLabel, string SettingParameterValue, string Status, string Comments)
    {
        iERP_DataLayer dl = new iERP_DataLayer();
        // Values are handed over as strings and converted to BigInt or TinyInt by ADO.NET when the
        // command runs, so a non-numeric id fails at execution and ends in the alert below.
        SqlParameter[] sqlpara = new SqlParameter[10];
        try
        {
            sqlpara[0] = new SqlParameter("@hdnBusinessUnitId", SqlDbType.BigInt);
            sqlpara[0].Value = hdnBusinessUnitId.Value;
            sqlpara[1] = new SqlParameter("@hdnBranchId", SqlDbType.BigInt);
            sqlpara[1].Value = hdnBranchId.Value;
            sqlpara[2] = new SqlParameter("@EquipmentMasterId", SqlDbType.BigInt);
            sqlpara[2].Value = RecordKeyId;
            sqlpara[3] = new SqlParameter("@EquipmentMasterParameterNo", SqlDbType.TinyInt);
            sqlpara[3].Value = DeviceMasterParameterNo;
            sqlpara[4] = new SqlParameter("@UserId", SqlDbType.BigInt);
            sqlpara[4].Value = UserId;
            sqlpara[5] = new SqlParameter("@SettingParameterType", SqlDbType.NVarChar, 1000);
            sqlpara[5].Value = SettingParameterType;
            sqlpara[6] = new SqlParameter("@SettingParameterLabel", SqlDbType.NVarChar, 1000);
            sqlpara[6].Value = SettingParameterLabel;
            sqlpara[7] = new SqlParameter("@SettingParameterValue", SqlDbType.NVarChar, 1000);
            sqlpara[7].Value = SettingParameterValue;
            sqlpara[8] = new SqlParameter("@Status", SqlDbType.NVarChar, 10);
            sqlpara[8].Value = Status;
            sqlpara[9] = new SqlParameter("@Comments", SqlDbType.NVarChar, 255);
            sqlpara[9].Value = Comments;
            dl.ExecuteNonQuery("EquipmentMasterWrite_Manage", sqlpara);
        }
        catch (Exception ex) {
            // Any failure is shown as an alert and swallowed, so the caller carries on.
            iERPToolBar1.GenFunction.AlertUser(ex.Message.ToString(), Page);
        }
        finally
        {

        }
    }

    /// <summary>
    /// Reads this business unit's replies and fills the detected PLC values, type, channel count
    /// and status; returns true only when replies were found and processed.
    /// </summary>
    private bool BindDeviceWriteStatus()
    {
        bool returnvalue = false;
        iERP_DataLayer dl = new iERP_DataLayer();
        DataSet ds;
        // Branch 0, an empty equipment id and user 0 are passed, with only the business unit set
        // from the page.
        SqlParameter[] sqlpara ={new SqlParameter("@BusinessUnitId", SqlDbType.BigInt),new SqlParameter("@BranchId", SqlDbType.BigInt),new SqlParameter("@EquipmentMasterId", SqlDbType.NVarChar,500), new SqlParameter("@UserId", SqlDbType.BigInt), new SqlParameter("@Status", SqlDbType.NVarChar, 5) };
        sqlpara[0].Value = hdnBusinessUnitId.Value;
        sqlpara[1].Value = 0;
        sqlpara[2].Value = "";
        sqlpara[3].Value = 0;
        // Requests rows in either reply status, passed as the single comma string "SD,F".
        sqlpara[4].Value = "SD,F";
        try
        {
            ds = dl.GetDataSet("EquipmentMasterWrite_ListData", sqlpara);
            if (ds.Tables[0].Rows.Count > 0)
            {
                // Only the first row is tested for "F"; a failure sets the break flag, deletes the
                // failed rows and returns false, so the tick handler reports that the equipment
                // was not recognized.
                if (ds.Tables[0].Rows[0]["Status"].ToString() == "F")//Not Reacheable, Requeue Data
                {
                    hdnBreakCheck.Value = "1";
                    dl.ExcuteNonSQL("Delete from EquipmentMasterWrite Where [Status]= 'F' and BusinessUnitId='" + SqlText(hdnBusinessUnitId.Value) + "'");//Not Reacheable, Requeue Data
                    return false;
                }
                // Each reply row is matched by its type; a repeated type leaves the value from the
                // last such row.
                for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                {
                    if (ds.Tables[0].Rows[i]["SettingParameterType"].ToString() == "PLCC")
                        hdnEquipmentPLCCode.Value = ds.Tables[0].Rows[i]["SettingParameterValue"].ToString();
                    if (ds.Tables[0].Rows[i]["SettingParameterType"].ToString() == "PLCTS")
                    {
                        hdnEquipmentPLCTotalSensor.Value = ds.Tables[0].Rows[i]["SettingParameterValue"].ToString();
                        // Selecting the total sensor count in the channel list throws when that
                        // value is not a list item, which the empty catch below turns into a false
                        // result.
                        cmbActiveChannel.SelectedValue = hdnEquipmentPLCTotalSensor.Value;
                    }
                    if (ds.Tables[0].Rows[i]["SettingParameterType"].ToString() == "PLCV")
                        hdnEquipmentPLCVersion.Value = ds.Tables[0].Rows[i]["SettingParameterValue"].ToString();
                }
                // The equipment type is looked up from the PLC code and total sensor text joined
                // together, so code "X1" and count "8" search for "X18".
                hdnEquipmentType.Value = iERPToolBar1.GenFunction.RecordFind("Exec EquipmentType_ListData ''," + "'" + SqlText(hdnEquipmentPLCCode.Value + hdnEquipmentPLCTotalSensor.Value) + "'", "EquipmentType");
                txtEquipmentType.Text = hdnEquipmentType.Value ;
                // Marks the checked id as the current one so it matches the detected type.
                hdnOldEquipmentId.Value = hdnEquipmentId.Value;
                // Reply rows are removed once consumed, so the next check starts from an empty
                // reply set.
                dl.ExcuteNonSQL("Delete from EquipmentMasterWrite Where [Status]= 'SD' and BusinessUnitId='" + SqlText(hdnBusinessUnitId.Value) + "'");//Matching Device Reachable and Received Value, Requeue Data
                txtStatus.Text = "Active" ;
                returnvalue = true;
            }
            else
            {
                // No reply yet: detected values are cleared and the channel and status reset, and
                // the false result lets the timer poll again unless the break flag is set.
                hdnEquipmentType.Value = "";
                hdnEquipmentPLCCode.Value = "";
                hdnEquipmentPLCTotalSensor.Value = "";
                hdnEquipmentPLCVersion.Value = "";
                cmbActiveChannel.SelectedIndex = 15;
                txtStatus.Text = "Not Active";
                txtEquipmentType.Text = "";
            }
        }
        catch { }
        finally
        {

        }
        // An exception anywhere above also ends here with false, so the tick keeps polling unless
        // the break flag was set first.
        return returnvalue;
    }

    /// <summary>
    /// Sets door-access panel visibility from the selected type, and is also called directly from
    /// ToolBar_Add and ToolBar_Edit with null arguments.
    /// </summary>
    protected void cmbDoorAccessType_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Every change starts from the same defaults: door and biometric IP panels shown, all 25
        // user panels hidden.
        pnlDoorAccess.Visible = true;
        pnlBiometricIpAddress.Visible = true;
        pnlaccessUseCode1.Visible = false;
        pnlaccessUseCode2.Visible = false;
        pnlaccessUseCode3.Visible = false;
        pnlaccessUseCode4.Visible = false;
        pnlaccessUseCode5.Visible = false;
        pnlaccessUseCode6.Visible = false;
        pnlaccessUseCode7.Visible = false;
        pnlaccessUseCode8.Visible = false;
        pnlaccessUseCode9.Visible = false;
        pnlaccessUseCode10.Visible = false;
        pnlaccessUseCode11.Visible = false;
        pnlaccessUseCode12.Visible = false;
        pnlaccessUseCode13.Visible = false;
        pnlaccessUseCode14.Visible = false;
        pnlaccessUseCode15.Visible = false;
        pnlaccessUseCode16.Visible = false;
        pnlaccessUseCode17.Visible = false;
        pnlaccessUseCode18.Visible = false;
        pnlaccessUseCode19.Visible = false;
        pnlaccessUseCode20.Visible = false;
        pnlaccessUseCode21.Visible = false;
        pnlaccessUseCode22.Visible = false;
        pnlaccessUseCode23.Visible = false;
        pnlaccessUseCode24.Visible = false;
        pnlaccessUseCode25.Visible = false;
        // The biometric IP and banner boxes are emptied on every call, which is why ToolBar_Edit
        // fills them only after calling this handler.
        txtBiometricIPAddress1.Text = "";
        txtBiometricIPAddress2.Text = "";
        txtBiometricIPAddress3.Text = "";
        txtBiometricIPAddress4.Text = "";
        txtBiometricBannerText.Text = "";
        // "N" hides the whole door-access panel, "P" hides only the biometric IP panel, "B" also
        // shows all 25 user panels; any other value keeps the defaults.
        if (cmbDoorAccessType.SelectedValue == "N")
        {
            pnlDoorAccess.Visible = false;
        }
        else if (cmbDoorAccessType.SelectedValue == "P")
        {
            pnlBiometricIpAddress.Visible = false;
        }
        else if (cmbDoorAccessType.SelectedValue == "B")
        {
            pnlaccessUseCode1.Visible = true;
            pnlaccessUseCode2.Visible = true;
            pnlaccessUseCode3.Visible = true;
            pnlaccessUseCode4.Visible = true;
            pnlaccessUseCode5.Visible = true;
            pnlaccessUseCode6.Visible = true;
            pnlaccessUseCode7.Visible = true;
            pnlaccessUseCode8.Visible = true;
            pnlaccessUseCode9.Visible = true;
            pnlaccessUseCode10.Visible = true;
            pnlaccessUseCode11.Visible = true;
            pnlaccessUseCode12.Visible = true;
            pnlaccessUseCode13.Visible = true;
            pnlaccessUseCode14.Visible = true;
            pnlaccessUseCode15.Visible = true;
            pnlaccessUseCode16.Visible = true;
            pnlaccessUseCode17.Visible = true;
            pnlaccessUseCode18.Visible = true;
            pnlaccessUseCode19.Visible = true;
            pnlaccessUseCode20.Visible = true;
            pnlaccessUseCode21.Visible = true;
            pnlaccessUseCode22.Visible = true;
            pnlaccessUseCode23.Visible = true;
            pnlaccessUseCode24.Visible = true;
            pnlaccessUseCode25.Visible = true;
        }
    }

    /// <summary>
    /// Keeps the checkbox caption in step with its state, using the same Enabled and Disabled
    /// wording that ToolBar_Edit sets after loading.
    /// </summary>
    protected void chkDoorAccessUserNameDisplay_CheckedChanged(object sender, EventArgs e)
    {
        if (chkDoorAccessUserNameDisplay.Checked)
            chkDoorAccessUserNameDisplay.Text = "Enabled";
        else
            chkDoorAccessUserNameDisplay.Text = "Disabled";
    }
}
