/*
 * Imports an alarm log file recorded by one instrument and stores its entries as alarm audit-trail
 * records. Edit loads the chosen instrument and seeds Session["ImportData"] with an empty table
 * from the audit-trail schema. The Import button saves the upload as a per-user file, and
 * ImportNECFile checks it against the instrument and decodes it into rows of that session table,
 * which the grid shows. Save only arms tmrDataLog. Its first tick runs SaveDataLog, which sends
 * every row to a stored procedure, then clears the grid and deletes the file once all rows
 * succeed.
 */
using System;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.SessionState;
using System.Data.SqlClient;
using System.IO;
using System.Text;

public partial class ImportAlarmLog : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    PopulateObject FillObject = new PopulateObject();
    /// <summary>
    /// Access string from PageAccess; the first four characters are read as show, add, edit and
    /// delete rights, so it must have at least four characters.
    /// </summary>
    private string PgAccess = "";
    /// <summary>
    /// Shared between ImportNECFile and BindUpdateData; it holds the session DataSet being filled
    /// and shown, not a private copy.
    /// </summary>
    DataSet DSTemp = new DataSet();
    /// <summary>
    /// Channel names by position, filled by GetChannelName; GetAlarmDesc maps alarm codes 0 to 31
    /// and 32 to 63 onto these 32 slots.
    /// </summary>
    string[] ParameterName = new string[32];
    /// <summary>
    /// drwRow and intFinalRow track the row most recently created by ImportNECFile, so the alarm
    /// word that follows in the file fills that same row.
    /// </summary>
    private DataRow drwRow;
    private int intFinalRow;

    protected void Page_PreInit(object sender, EventArgs e)
    {
        // A page theme can only be set in PreInit, so it is read from the ColorTheme app setting
        // here rather than in Page_Load.
        Page.Theme = ConfigurationManager.AppSettings["ColorTheme"];
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        this.Page.Header.DataBind();
        PgAccess = new GeneralFunction().PageAccess(this.Page);
        string showRight = PgAccess.Substring(0, 1);
        string addRight = PgAccess.Substring(1, 1);
        string editRight = PgAccess.Substring(2, 1);
        string deleteRight = PgAccess.Substring(3, 1);
        // MainTable comes from SearchCode with "Search" removed, for example
        // "EquipmentMasterSearch" becomes "EquipmentMaster"; DeleteData appends "_Delete" to it to
        // name the delete procedure.
        this.iERPToolBar1.Caption = Request.QueryString["MNN"];
        this.iERPToolBar1.MainTable = Request.QueryString["SearchCode"].Replace("Search", String.Empty);
        txtGridPageSize.Attributes.Add("onkeyup", "return CheckGridPageSize(this);");
        iERPToolBar1.PageAccess = PgAccess;
        // Event subscriptions are not kept across postbacks, so the handlers are attached on every
        // request before the toolbar raises any of them.
        this.iERPToolBar1.ToolBarAdd += new EventHandler<ToolBarAddArgs>(ToolBar_Add);
        this.iERPToolBar1.ToolBarEdit += new EventHandler<ToolBarEditArgs>(ToolBar_Edit);
        this.iERPToolBar1.ToolBarSave += new EventHandler<ToolBarSaveArgs>(ToolBar_Save);
        this.iERPToolBar1.ToolBarDelete += new EventHandler<ToolBarDeleteArgs>(ToolBar_Delete);
        this.iERPToolBar1.ToolBarDeleteBulk += new EventHandler<ToolBarDeleteBulkArgs>(ToolBar_DeleteBulk);
        this.iERPToolBar1.ToolBarFind += new EventHandler<ToolBarFindArgs>(ToolBar_Find);
        this.iERPToolBar1.ToolBarHelp += new EventHandler<ToolBarHelpArgs>(ToolBar_Help);
        this.iERPToolBar1.ToolBarPrint += new EventHandler<ToolBarPrintArgs>(ToolBar_Print);
        this.iERPToolBar1.ToolBarRefresh += new EventHandler<ToolBarRefreshArgs>(ToolBar_Refresh);
        this.iERPToolBar1.ToolBarExit += new EventHandler<ToolBarExitArgs>(ToolBar_Exit);
        Context.Items["DBType"] = "0";
        iERPToolBar1.DisableAdd = true;
        iERPToolBar1.DisableDelete = true;
        iERPToolBar1.DisablePrint = true;
        iERPToolBar1.ToolBarAction(iERPToolBar.ToolBarActionArgs.Load);
        // The script runs validateImport if the page defines it, then disables the button and
        // shows a wait text. A disabled button does not post itself, so the postback is issued
        // explicitly at the end.
        StringBuilder JsValidateSubmit = new StringBuilder();
        JsValidateSubmit.Append("if (typeof(validateImport) == 'function') { ");
        JsValidateSubmit.Append("if (validateImport() == false) { return false; }} ");
        JsValidateSubmit.Append("this.value = 'Please wait...';");
        JsValidateSubmit.Append("this.disabled = true;");
        JsValidateSubmit.Append(this.Page.GetPostBackEventReference(BtnImport));
        JsValidateSubmit.Append(";");
        BtnImport.Attributes.Add("onclick", JsValidateSubmit.ToString());

        // Expects UserId, BusinessUnitId and BranchId in session; ToString on a missing key throws
        // before the page renders.
        hdnUserId.Value = Session["UserId"].ToString();
        hdnBusinessUnitId.Value = Session["BusinessUnitId"].ToString();
        hdnBranchId.Value = Session["BranchId"].ToString();
        if (!IsPostBack)
        {
            iERPToolBar1.ToolBarAction(iERPToolBar.ToolBarActionArgs.Open);
            iERPToolBar1.SetButtonMode(iERPToolBar.ToolBarButton.Save, true);
            pnlGridDevice.BackImageUrl = "~/Images/GrigImage.PNG";
            lblreccount.Text = "0";
        }
        else
        {
            // On each postback the client-side resizeObject function runs again after the partial
            // or full page update.
            ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "jsCall", "resizeObject();", true);
        }
    }

    #region ToolBar_Eventhandlers

    private void ToolBar_Add(object sender, ToolBarAddArgs e)
    {
        // Key 0 marks a new record; the four instrument id boxes are reset to 0 rather than left
        // empty.
        hdnRecordKeyId.Value = "0";
        ClearData(divChildBody);
        txtEquipmentId1.Text = "0";
        txtEquipmentId2.Text = "0";
        txtEquipmentId3.Text = "0";
        txtEquipmentId4.Text = "0";
        iERPToolBar1.GenFunction.SetFocus(this.Page, txtEquipmentName.ClientID);
        e.handled = true;
    }

    private void ToolBar_Edit(object sender, ToolBarEditArgs e)
    {
        e.handled = true;
        string[] strRecordKey;
        string strSQL;
        SqlDataReader drw;
        iERP_DataLayer EDEL;

        // RecordKey may hold several comma-separated keys; only the first is loaded.
        strRecordKey = iERPToolBar1.RecordKey.Split(',');
        hdnRecordKeyId.Value = strRecordKey[0];
        EDEL = new iERP_DataLayer();
        drw = null;
        strSQL = "Execute EquipmentMaster_ListData " + SqlQuote(hdnRecordKeyId.Value);
        try
        {
            drw = EDEL.GetDataReader(strSQL);
            if (drw.HasRows)
            {
                while (drw.Read())
                {
                    txtEquipmentName.Text = drw["EquipmentName"].ToString();
                    hdnEquipmentId.Value = drw["EquipmentId"].ToString();
                    hdnEquipmentType.Value= drw["EquipmentType"].ToString();
                    txtEquipmnetLogRate.Text = drw["EquipmnetLogRate"].ToString();
                    txtActiveChannel.Text= drw["ActiveChannel"].ToString();
                    // Status codes 0, 1 and 2 map to Online, Offline and Not Active; any other
                    // value leaves txtStatus unchanged.
                    if (drw["EquipmentStatus"].ToString() == "0")
                    { txtStatus.Text = "Online"; }
                    else if (drw["EquipmentStatus"].ToString() == "1")
                    { txtStatus.Text = "Offline"; }
                    else if (drw["EquipmentStatus"].ToString() == "2")
                    { txtStatus.Text = "Not Active"; }

                    string[] arr = drw["EquipmentId"].ToString().Split('.');
                    hdnEquipmentId.Value = drw["EquipmentId"].ToString();
                    txtEquipmentId1.Text = arr[0];
                    txtEquipmentId2.Text = arr[1];
                    txtEquipmentId3.Text = arr[2];
                    txtEquipmentId4.Text = arr[3];
                    // Replaces Session["ImportData"] with an empty table for the newly selected
                    // instrument, discarding rows from an earlier import.
                    BindData();
                    
                }
                iERPToolBar1.GenFunction.SetFocus(this.Page, txtEquipmentName.ClientID);
            }
        }
        catch (Exception ex)
        {
            // Reports the error and clears handled so the toolbar does not treat the edit as done.
            iERPToolBar1.GenFunction.AlertUser(iERPToolBar1.GenFunction.ReplaceASC(ex.Message), this.Page);
            e.handled = false;
            return;
        }
        finally
        {
            if (drw != null)
            {
                drw.Dispose();
            }
            EDEL = null;
        }
    }

    private void ToolBar_Save(object sender, ToolBarSaveArgs e)
    {
        if (Page.IsValid == false)
        {
            e.handled = false;
            return;
        }
        iERP_DataLayer EDEL = new iERP_DataLayer();
        EDEL.DataBeginTran();
        // SaveData writes nothing and always returns true, so this transaction commits with no
        // work in it. The rows are written later by SaveDataLog when the timer ticks.
        e.handled = SaveData(EDEL);
        if (e.handled)
        {
            EDEL.DataCommitTran();
        }
        else
        {
            EDEL.DataRollback();
        }

        iERPToolBar1.PageMode = "D";
        if (iERPToolBar1.PageMode == "A") { hdnRecordKeyId.Value = "0"; }
        EDEL = null;
    }

    private void ToolBar_Delete(object sender, ToolBarDeleteArgs e)
    {
        e.handled = true;
        iERP_DataLayer EDEL = new iERP_DataLayer();
        int intReturn = 0;
        string[] strRecordKey;
        strRecordKey = iERPToolBar1.RecordKey.Split(',');
        hdnRecordKeyId.Value = strRecordKey[0];
        intReturn = DeleteData(EDEL, hdnRecordKeyId.Value, true);
        // DeleteData returns 1 on failure. Convert.ToBoolean(1) is true, so handled becomes false;
        // a return of 0 leaves handled true.
        e.handled = !Convert.ToBoolean(intReturn);
        EDEL = null;
    }

    private void ToolBar_DeleteBulk(object sender, ToolBarDeleteBulkArgs e)
    {
        e.handled = true;
        iERP_DataLayer EDEL = new iERP_DataLayer();
        int intReturn = 0;
        string[] strRecordKey;
        int i;
        strRecordKey = iERPToolBar1.RecordKey.Split(',');
        // Each key is deleted in its own transaction, and the failure codes are summed. For
        // example, three keys with one failure give 1, which reports "Delete Failed".
        for (i = 0; i < strRecordKey.Length; i++)
        {
            hdnRecordKeyId.Value = strRecordKey[i];
            intReturn = intReturn + DeleteData(EDEL, hdnRecordKeyId.Value, false);
        }
        if (intReturn == 0)
        {
            iERPToolBar1.GenFunction.AlertUser(iERPToolBar1.Caption + " Delete Successfully...", this.Page);
        }
        else
        {
            iERPToolBar1.GenFunction.AlertUser(iERPToolBar1.Caption + " Delete Failed...", this.Page);
        }
        EDEL = null;
    }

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

    #region Methods

    private void ClearData(System.Web.UI.Control cRoot)
    {
        iERPToolBar1.GenFunction.ClearAllControl(cRoot, this.Page);
    }

    private string SqlQuote(string value)
    {
        // Doubles single quotes and wraps the value in quotes, so ab'c becomes 'ab''c' and null
        // becomes ''. The result is concatenated into SQL text.
        return "'" + (value ?? "").Replace("'", "''") + "'";
    }

    /// <summary>
    /// ExecuteDeleteData returning nonzero counts as success and commits; zero rolls back and
    /// returns 1, so callers can add the results into a failure count.
    /// </summary>
    private int DeleteData(iERP_DataLayer EDEL, string cRecordKey, Boolean promptMessage)
    {
        EDEL.DataBeginTran();
        int intReturnCode = 0;
        long lngRes = EDEL.ExecuteDeleteData(EDEL, this.Page, promptMessage, iERPToolBar1.MainTable + "_Delete");
        if (lngRes != 0)
        {
            EDEL.DataCommitTran();
        }
        else
        {
            EDEL.DataRollback();
            intReturnCode = 1;
        }
        return intReturnCode;
    }

    /// <summary>
    /// Keeps the toolbar comment for the audit trail and arms the timer so the import runs on a
    /// later postback. Import stays disabled until that tick finishes.
    /// </summary>
    private Boolean SaveData(iERP_DataLayer EDEL)
    {
        hdnLoginComments.Value = ((TextBox)iERPToolBar1.FindControl("txtComments")).Text;
        tmrDataLog.Enabled = true;
        BtnImport.Enabled = false;
        return true;
    }

    /// <summary>
    /// Each row calls EquipmentMasterAlarmAuditTrail_Manage through its own ExecuteSP call, with no
    /// shared transaction, so rows already sent stay written if a later row fails.
    /// </summary>
    private void SaveDataLog()
    {
        iERP_DataLayer EDEL = new iERP_DataLayer();
        SqlParameter[] procparam;
        DataSet DSTemp = new DataSet();
        int intReturn = 0;
        string strReturnMessage = "";
        int intRetCountResult = 0;        

        try
        {
            DSTemp = (DataSet)Session["ImportData"];
            for (int i = 0; i < DSTemp.Tables[0].Rows.Count; i++)
            {
                // A row with an empty date is not sent, but it still counts toward the success
                // total.
                if (DSTemp.Tables[0].Rows[i]["AlarmLogDateTime"].ToString() != "")
                {
                    procparam = new SqlParameter[5];
                    procparam[0] = new SqlParameter("@EquipmentMasterId", SqlDbType.BigInt);
                    procparam[1] = new SqlParameter("@LogDateTime", SqlDbType.DateTime);
                    procparam[2] = new SqlParameter("@AlarmEvent", SqlDbType.VarChar, 1000);
                    procparam[3] = new SqlParameter("@ReturnMessage", SqlDbType.VarChar, 255);
                    procparam[3].Direction = ParameterDirection.Output;
                    procparam[4] = new SqlParameter("@ReturnCode", System.Data.SqlDbType.Int);
                    procparam[4].Direction = ParameterDirection.Output;
                    // EquipmentMasterId was stored as text by ImportNECFile and is converted back
                    // to a long here; the alarm text is sent in upper case.
                    procparam[0].Value = Convert.ToInt64(DSTemp.Tables[0].Rows[i]["EquipmentMasterId"]);
                    procparam[1].Value = Convert.ToDateTime(DSTemp.Tables[0].Rows[i]["AlarmLogDateTime"]);
                    procparam[2].Value = Convert.ToString(DSTemp.Tables[0].Rows[i]["AlarmEvent"]).ToUpper();
                    procparam[3].Value = "";
                    procparam[4].Value = 0;
                    EDEL.ExecuteSP("EquipmentMasterAlarmAuditTrail_Manage", procparam, ref strReturnMessage, ref intReturn);
                    // -9: the alarm was added; an alarm the instrument already has is not.
                    if (intReturn == -9)
                    {
                        intRetCountResult++;
                    }
                }
                else
                {
                    intRetCountResult++;
                }
            }
            // Success needs every row counted. For example, 10 rows where 9 return -9 and 1 has no
            // date give 10. If any row falls short, the grid, the session table and the uploaded
            // file are left as they are.
            if (intRetCountResult == DSTemp.Tables[0].Rows.Count)
            {
                iERPToolBar1.GenFunction.AlertUser("Records Added Successfully", this.Page);
                iERPToolBar1.GenFunction.UpdateUserAuditTrial(Session["UserId"].ToString(), "Alarm Log Imported Successfully " + hdnLoginComments.Value);
                ((TextBox)iERPToolBar1.FindControl("txtComments")).Text = string.Empty;
                // Clearing the session table's rows also empties what later paging or rebinding
                // shows.
                DSTemp.Tables[0].Rows.Clear();
                GVDevice.DataSource = DSTemp.Tables[0];
                GVDevice.DataBind();
                hdnGRowCount.Value = Convert.ToString(DSTemp.Tables[0].Rows.Count);
                lblreccount.Text = Convert.ToString(DSTemp.Tables[0].Rows.Count);
                if (File.Exists(Server.MapPath(Session["UserId"].ToString() + "_A.NEC")))
                {
                    File.Delete(Server.MapPath(Session["UserId"].ToString() + "_A.NEC"));
                }
            }
        }
        catch (Exception ex)
        {
            iERPToolBar1.GenFunction.AlertUser(ex.Message.ToString(), this.Page);
        }

        finally
        {
            DSTemp.Dispose();
            procparam = null;
            EDEL = null;
        }
    }

    #endregion

    #region Controls EventHandlers

    /// <summary>
    /// The timer is switched off first so it fires once per Save. Import is enabled again only
    /// after SaveDataLog returns.
    /// </summary>
    protected void tmrDataLog_Tick(object sender, EventArgs e)
    {
        tmrDataLog.Enabled = false;
        SaveDataLog();
        BtnImport.Enabled = true;
        iERPToolBar1.ToolBarAction(iERPToolBar.ToolBarActionArgs.Save);
    }

    /// <summary>
    /// Uses the parameterised fill when Para is non-empty, otherwise the overload without a
    /// parameter, then moves focus to the list.
    /// </summary>
    protected void Refreshdropdown(string ProcName, string Para, DropDownList ddl, string dtext)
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

    protected void ItemDataBound(object sender, GridViewRowEventArgs e)
    {
        try
        {
            // The RowIndex check skips rows with no data index; the second column, the log time,
            // is reformatted without seconds.
            if (e.Row.RowType == DataControlRowType.DataRow || e.Row.RowType == DataControlRowType.Separator)
            {
                int iRow = e.Row.RowIndex;
                if (iRow == -1)
                {
                    return;
                }
             
                e.Row.Cells[1].Text = iERPToolBar1.GenFunction.FormatNullableDateTimeWithOutSec(e.Row.Cells[1].Text);               
            }
        }
        catch
        {
            throw;
        }
    }

    /// <summary>
    /// Requires a chosen file and a loaded instrument, because RecordKey supplies the key that
    /// ImportNECFile checks the file against.
    /// </summary>
    protected void BtnImport_Click(object sender, EventArgs e)
    {
        if (ImpFU.PostedFile.FileName == "")
        {
            iERPToolBar1.GenFunction.AlertUser("Please Select Alarm File Only...", this.Page);
            return;
        }
       
        // One file per user, named by UserId with "_A.NEC" and placed beside this page by MapPath.
        // The previous upload is deleted before the new one is saved.
        if (File.Exists(Server.MapPath(Session["UserId"].ToString() + "_A.NEC")))
        {
            File.Delete(Server.MapPath(Session["UserId"].ToString() + "_A.NEC"));
        }

        try
        {
           ImpFU.PostedFile.SaveAs(Server.MapPath(Session["UserId"].ToString() + "_A.NEC"));
        }
        catch (Exception ex)
        {
            iERPToolBar1.GenFunction.AlertUser(ex.Message, this.Page);
            return;
        }

        string[] strRecordKey;
        strRecordKey = iERPToolBar1.RecordKey.Split(',');
        hdnRecordKeyId.Value = strRecordKey[0];
        // The grid returns to its first page because the import replaces all rows.
        GVDevice.PageIndex = 0;
        ImportNECFile();
        
    }

    private void BindData()
    {
        try
        {
            DataSet DSTemp = new DataSet();
            DSTemp = GridDataSource();
            GVDevice.DataSource = DSTemp;
            GVDevice.DataBind();
        }
        catch (Exception ex)
        {
            iERPToolBar1.GenFunction.AlertUser(ex.Message.ToString(), this.Page);
        }
    }

    /// <summary>
    /// Returns the audit-trail table's columns for key 0 and stores them in Session["ImportData"],
    /// which ImportNECFile fills later. Database errors are swallowed here.
    /// </summary>
    private DataSet GridDataSource()
    {
        iERP_DataLayer EDEL = new iERP_DataLayer();
        DataSet DSTemp = new DataSet();
        string strSQL = "SELECT * FROM EquipmentMasterAlarmAuditTrail WHERE EquipmentMasterAlarmAuditTrailId = 0";
        try
        {
            DSTemp = EDEL.GetDataSetSql(strSQL);
            hdnGRowCount.Value = Convert.ToString(DSTemp.Tables[0].Rows.Count);
            lblreccount.Text = Convert.ToString(DSTemp.Tables[0].Rows.Count);
            if (DSTemp.Tables[0].Rows.Count == 0)
            {
                pnlGridDevice.BackImageUrl = "~/Images/GrigImage.PNG";
            }
            else
            {
                pnlGridDevice.BackImageUrl = "";
            }
        }
        catch
        {
        }
        finally
        {
            EDEL = null;
        }
        Session["ImportData"] = DSTemp;
        return DSTemp;
    }

    /// <summary>
    /// Paging rebinds from the session table, not the database, so unsaved imported rows survive
    /// page changes.
    /// </summary>
    protected void ChangePage(Object sender, GridViewPageEventArgs e)
    {
        GVDevice.PageIndex = e.NewPageIndex;
        BindUpdateData();
    }   

    /// <summary>
    /// The file's first four bytes form the instrument id. Decoding then reads big-endian 16-bit
    /// words from byte 6 in groups of five: day and month, year, time, alarm code and one word that
    /// is skipped.
    /// </summary>
    public void ImportNECFile()
    {
        Byte[] lrsbyte = null;
        int counter = 0;
        StringBuilder lrsBuilder = new StringBuilder();
        string lrsDat = "";
        int CompBytesLen = 1;
        string stryear = "", strmonth = "", strdate = "";
        string strtime = "";
        string strSQL = "";
        int intRowCount = 0;
        iERP_DataLayer EDEL = new iERP_DataLayer();
        string lrsEquipmentId = "";
        try
        {
            lrsbyte = System.IO.File.ReadAllBytes(Server.MapPath(Session["UserId"].ToString()+"_A.NEC"));
            lrsEquipmentId = Convert.ToString(lrsbyte[0]) + "." + Convert.ToString(lrsbyte[1]) + "." +Convert.ToString(lrsbyte[2]) + "." + Convert.ToString(lrsbyte[3]);
            DataSet ds = new DataSet();
            strSQL = "Select isnull(EquipmentId,0) as EquipmentId " +
                     " From EquipmentMaster WHERE EquipmentMasterId=" + SqlQuote(hdnRecordKeyId.Value);
            ds = EDEL.GetDataSetSql( strSQL);
            intRowCount = ds.Tables[0].Rows.Count;
            if (intRowCount > 0)
            {
                if(lrsEquipmentId.Trim()!= ds.Tables[0].Rows[0]["EquipmentId"].ToString().Trim())
                {
                    iERPToolBar1.GenFunction.AlertUser("File Data Mismatch With  Instrument Configuration", this.Page);
                    return;
                }
            }
            else
            {
                iERPToolBar1.GenFunction.AlertUser("Instrument Does Not Exist", this.Page);
                return;
            }
            // The channel names must be loaded before decoding, because each alarm word is turned
            // into text through ParameterName.
            if (!(GetChannelName()))
            {
                iERPToolBar1.GenFunction.AlertUser("Error in reading Name", this.Page);
                return;
            } 

            // Rows from any earlier import are dropped so that the table holds only this file.
            DSTemp = (DataSet)Session["ImportData"];
            DSTemp.Tables[0].Rows.Clear();

            counter = 6;
            // The loop runs from i = 3 to UpperBound/2 - 1 while counter advances by 2 from 6. For
            // a 26-byte file, the bound 25/2 - 1 = 11 gives nine words at offsets 6 to 22: one
            // full group and four words of the next. Bytes 24 and 25 are not read.
            for (int i = 3; i <= lrsbyte.GetUpperBound(0) / 2 - 1; i++)
            {
                // High byte first: bytes 5 and 223 give 256*5 + 223 = 1503.
                lrsDat = Convert.ToString(256 * lrsbyte[counter] + lrsbyte[counter + 1]);
                lrsBuilder.Append(lrsDat + "  ");
                // Values are padded to four digits, so 1503 gives day "15" and month "03". Two
                // leading zeros are added for two-digit values and three for a single digit.
                if (CompBytesLen == 1)
                {
                    if (lrsDat.Length == 3) lrsDat = "0" + lrsDat;
                    if (lrsDat.Length == 1) lrsDat = "000" + lrsDat;
                    if (lrsDat.Length == 2) lrsDat = "00" + lrsDat;
                    
                    strdate = lrsDat.Substring(0, 2);
                    strmonth = lrsDat.Substring(2, 2);
                }
                else if (CompBytesLen == 2)
                {                  
                    stryear = lrsDat;
                }
                else if (CompBytesLen == 3)
                {
                    try
                    {
                        if (lrsDat.Length == 3) lrsDat = "0" + lrsDat;
                        if (lrsDat.Length == 1) lrsDat = "000" + lrsDat;
                        if (lrsDat.Length == 2) lrsDat = "00" + lrsDat;
                        // The time word reads as HHMM: 930 becomes "0930" and then "09:30:00". The
                        // date text is built year first as year/month/day and then parsed by
                        // Convert.ToDateTime.
                        strtime = lrsDat.Substring(0, 2) + ":" + lrsDat.Substring(2, 2) + ":00";
                        strSQL = stryear + "/" + strmonth + "/" + strdate + " " + strtime;                       

                        // A new row is created only on the time word, so the alarm word that
                        // follows writes into intFinalRow of the same group.
                        drwRow = DSTemp.Tables[0].NewRow();
                        DSTemp.Tables[0].Rows.Add(drwRow);
                        intFinalRow = DSTemp.Tables[0].Rows.Count - 1;
                        DSTemp.Tables[0].Rows[intFinalRow]["EquipmentMasterId"] = hdnRecordKeyId.Value;                      
                        DSTemp.Tables[0].Rows[intFinalRow]["AlarmLogDateTime"] = Convert.ToDateTime(strSQL);
                    }
                    catch (Exception)
                    {
                        iERPToolBar1.GenFunction.AlertUser("Invalid File Imported,Select Another File.", this.Page);
                        DSTemp.Tables[0].Rows.Clear();
                        BindUpdateData();
                        return;
                    }
                }
                else if (CompBytesLen == 4)
                {
                    // The code is turned into text by GetAlarmDesc; for example, 37 gives the name
                    // in slot 5 followed by " LOW ALARM".
                    DSTemp.Tables[0].Rows[intFinalRow]["AlarmEvent"] = GetAlarmDesc(Convert.ToInt32(lrsDat));
                }
                CompBytesLen = CompBytesLen + 1;
                // After the fifth word the position returns to day and month, so the fifth word of
                // each group is read but never used.
                if (CompBytesLen > 5||lrsbyte.GetUpperBound(0) / 2 - 1==i)
                {
                    CompBytesLen = 1;
                }
                counter = counter + 2;
            }
           
           BindUpdateData();
           iERPToolBar1.GenFunction.AlertUser("Import Successfull", this.Page);
        }
        catch (Exception ex)
        {
            // Any other decoding error, such as a file shorter than four bytes, empties the
            // session table and the grid.
            iERPToolBar1.GenFunction.AlertUser(ex.Message.ToString(), this.Page);
            ((DataSet)Session["ImportData"]).Tables[0].Rows.Clear();
            BindUpdateData();
        }
    }

    /// <summary>
    /// Reloads the session table, marks its rows unchanged and puts it back in session, then binds
    /// the grid with the page size from txtGridPageSize.
    /// </summary>
    private void BindUpdateData()
    {
        DSTemp = (DataSet)Session["ImportData"];
        DSTemp.AcceptChanges();
        try
        {
            Session["ImportData"] = DSTemp;
            GVDevice.DataSource = DSTemp.Tables[0];
            // The page-size text is passed through TranslateGridCountNumber before
            // Convert.ToInt32, which throws if the result is not numeric.
            txtGridPageSize.Text = iERPToolBar1.GenFunction.TranslateGridCountNumber(txtGridPageSize.Text);
            GVDevice.PageSize = Convert.ToInt32(txtGridPageSize.Text);
            GVDevice.DataBind();
            hdnGRowCount.Value = Convert.ToString(DSTemp.Tables[0].Rows.Count);
            lblreccount.Text = Convert.ToString(DSTemp.Tables[0].Rows.Count);
            if (DSTemp.Tables[0].Rows.Count == 0)
            {
                pnlGridDevice.BackImageUrl = "~/Images/GrigImage.PNG";
            }
            else
            {
                pnlGridDevice.BackImageUrl = "";
            }
        }
        catch (Exception ex)
        {
            throw (ex);
        }
    }

    /// <summary>
    /// Loads channel names for the instrument in result order into slots from 0. More than 32 rows
    /// overflow the array, and that error returns false.
    /// </summary>
    public bool GetChannelName()
    {
        iERP_DataLayer EDEL = new iERP_DataLayer();
        DataSet DSTemp = new DataSet();
        int i = 0;
        string strSQL = "Exec EquipmentMasterParameter_ListData " + SqlQuote(hdnRecordKeyId.Value);
        try
        {
            DSTemp = EDEL.GetDataSetSql(strSQL);
            if (DSTemp.Tables[0].Rows.Count > 0)
            {
                for (int j = 0; j < DSTemp.Tables[0].Rows.Count; j++)
                {
                    // Slots past the returned rows stay null, so an alarm code pointing at one
                    // gives " HIGH ALARM" with no name.
                    ParameterName[i] = DSTemp.Tables[0].Rows[j]["ParameterName"].ToString();
                    i++;
                }
            }
        }
        catch (Exception ex)
        {
            iERPToolBar1.GenFunction.AlertUser(ex.Message.ToString(), this.Page);
            return false;
        }

        finally
        {
            EDEL = null;
        }
        return true;
    }

    public string GetAlarmDesc(int intAlarmEvent)
    {
        string strResult = null;
        strResult = "";
        // Codes below 32 are high alarms on that channel, and 32 to 63 are low alarms on channel
        // code - 32. Codes of 64 and above, possible since a word goes up to 65535, return an
        // empty string.
        if (intAlarmEvent < 32)
        {
            strResult = ParameterName[intAlarmEvent] + " HIGH ALARM";
        }
        else if (intAlarmEvent < 64)
        {
            strResult = ParameterName[intAlarmEvent - 32] + " LOW ALARM";
        }
        return strResult;
    }

    #endregion
}
