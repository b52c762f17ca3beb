/*
 * Imports a binary data-log file for one piece of equipment, shows the decoded readings in a grid,
 * and then writes them to the database row by row. ToolBar_Edit loads the equipment record and,
 * through BindData and GridDataSource, puts an empty table shaped like the log table into
 * Session["ImportData"]. BtnImport_Click saves the upload to a per-user file, and ImportNECFile
 * checks the file's header against the equipment id and decodes the file into rows of that session
 * table. Saving from the toolbar only arms tmrDataLog; its tick runs SaveDataLog, which sends each
 * row to a stored procedure and deletes the upload once every row is accepted.
 * GetChannelResolution and GetLookupValue fill the per-channel scale, limit and lookup arrays that
 * decoding and saving both read, so ImportNECFile and SaveDataLog call both before their loops.
 */
using System;
using System.IO;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;
using System.Configuration;
using System.Data.SqlClient;
using System.Threading;
using System.Configuration.Assemblies;


public partial class ImportDataLog : System.Web.UI.Page
{
    #region "Global declaration"
    PopulateObject FillObject = new PopulateObject();
    /// <summary>
    /// Rights string from PageAccess; characters 0 to 3 are read as the show, add, edit and delete
    /// flags, so it must hold at least four characters.
    /// </summary>
    string PgAccess = "";
    DataSet DSTemp = new DataSet();

    /// <summary>
    /// One slot per channel, indexed 0 to 31 for sensors 1 to 32, kept as strings. Resolution holds
    /// the multiplier text ("1" down to "0.0001"); UL and LL hold the upper and lower limits as
    /// read from the database.
    /// </summary>
    string[] ChannelResolution = new string[32];
    string[] ChannelUL = new string[32];
    string[] ChannelLL = new string[32];

    /// <summary>
    /// Parallel arrays: slot i of LookUpName is the display name for the raw code in slot i of
    /// LookUpValue. Slots past the rows returned stay null.
    /// </summary>
    string[] LookUpName = new string[32];
    string[] LookUpValue = new string[32];

    DataRow drwRow;
    /// <summary>
    /// Index of the last row added to the session table. Sensor words decoded after a time word are
    /// written into this row until the next time word adds a new one.
    /// </summary>
    Int32 intFinalRow;

    #endregion "Global declaration"

    #region "Page Operation"
    protected void Page_PreInit(object sender, EventArgs e)
    {
        //set theme
        this.Page.Theme = System.Configuration.ConfigurationManager.AppSettings["ColorTheme"];
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        Page.Header.DataBind();/// To refresh Page Title on start
        PgAccess = new GeneralFunction().PageAccess(this.Page);
        // Substring throws if PageAccess returns fewer than four characters.
        string showRight = PgAccess.Substring(0, 1);
        string addRight = PgAccess.Substring(1, 1);
        string editRight = PgAccess.Substring(2, 1);
        string deleteRight = PgAccess.Substring(3, 1);
        iERPToolBar1.Caption = Request.QueryString["MNN"];
        // The table name is the SearchCode query value with "Search" removed, so ABCSearch gives
        // ABC; DeleteData appends "_Delete" to it to name the delete procedure.
        iERPToolBar1.MainTable = Request.QueryString["SearchCode"].Replace("Search", string.Empty);
        txtGridPageSize.Attributes.Add("onkeyup", "return CheckGridPageSize(this);");

        iERPToolBar1.PageAccess = PgAccess;
        // Add Event Handler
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
        Context.Items["DBType"] = "0";
        iERPToolBar1.DisableAdd = true;
        iERPToolBar1.DisableDelete = true;
        iERPToolBar1.DisablePrint = true;

        iERPToolBar1.ToolBarAction(iERPToolBar.ToolBarActionArgs.Open);

        // Client-side click handler for BtnImport. If a validateImport function exists on the page
        // and returns false, the click is cancelled before anything else runs.
        StringBuilder BtnSaveClick = new StringBuilder();
        BtnSaveClick.Append("if (typeof(validateImport) == 'function') { ");
        BtnSaveClick.Append("if (validateImport() == false) { return false; }} ");

        BtnSaveClick.Append("this.value = 'Please wait...';");
        BtnSaveClick.Append("this.disabled = true;");
        // A disabled button is not posted with the form, so the postback is issued explicitly
        // after disabling it to keep the server-side click event firing.
        BtnSaveClick.Append(this.Page.GetPostBackEventReference(BtnImport));
        BtnSaveClick.Append(";");
        BtnImport.Attributes.Add("onclick", BtnSaveClick.ToString());

        // Session values are read on every request; ToString throws if the user's session lacks
        // any of these keys.
        hdnUserId.Value = Session["UserId"].ToString();
        hdnBusinessUnitId.Value = Session["BusinessUnitId"].ToString();
        hdnBranchId.Value = Session["BranchId"].ToString();
        // On the first load the toolbar opens straight in edit mode with Save enabled and an empty
        // grid placeholder image.
        if (!IsPostBack)
        {
            iERPToolBar1.ToolBarAction(iERPToolBar.ToolBarActionArgs.Edit);
            iERPToolBar1.SetButtonMode(iERPToolBar.ToolBarButton.Save, true);
            pnlGridDevice.BackImageUrl = "~/Images/GrigImage.PNG";

            lblreccount.Text = "0";
        }
        else
        {
            // On every postback the client script resizes the page objects again.
            ScriptManager.RegisterStartupScript(this.Page, Page.GetType(), "jsCall", "resizeObject();", true);
        }
    }
    #endregion "Page Operation"

    #region "ToolBar Event"

    private void ToolBar_Add(object sender, ToolBarAddArgs e)
    {
        // A key of 0 marks a new record. The four id boxes are reset after ClearData so they show
        // 0 rather than blank.
        hdnRecordKeyId.Value = "0";
        ClearData(divChildBody); //Clear All Controls
        txtEquipmentId1.Text = "0";
        txtEquipmentId2.Text = "0";
        txtEquipmentId3.Text = "0";
        txtEquipmentId4.Text = "0";
        iERPToolBar1.GenFunction.SetFocus(this.Page, txtEquipmentName.ClientID);
        e.handled = true;
    }

    /// <summary>
    /// Loads the equipment chosen on the toolbar into the form and binds an empty log grid for it.
    /// The handled flag is set first and turned false only if loading throws.
    /// </summary>
    private void ToolBar_Edit(object sender, ToolBarEditArgs e)
    {
        e.handled = true;
        string strEqId = "";
        string[] arrResults;

        string[] inputRecordKeyId;
        // RecordKey may hold several comma-separated keys; only the first is used.
        inputRecordKeyId = iERPToolBar1.RecordKey.Split(',');
        hdnRecordKeyId.Value = inputRecordKeyId[0];
        iERP_DataLayer objDL = new iERP_DataLayer();
        SqlDataReader dr = null;
        // ToSqlKey lets only a whole number reach the SQL text; any other key becomes an empty
        // string.
        string sqlCommand = "Execute EquipmentMaster_ListData " + ToSqlKey(hdnRecordKeyId.Value);
        try
        {
            dr = objDL.GetDataReader(sqlCommand);
            if (dr.HasRows)
            {
                while (dr.Read())
                {
                    txtEquipmentName.Text = dr["EquipmentName"].ToString();
                    hdnEquipmentId.Value = dr["EquipmentId"].ToString();
                    hdnEquipmentType.Value = dr["EquipmentType"].ToString();
                    txtEquipmnetLogRate.Text = dr["EquipmnetLogRate"].ToString();
                    txtActiveChannel.Text = dr["ActiveChannel"].ToString();

                    // Status codes 0, 1 and 2 map to text; any other code leaves txtStatus as it
                    // was.
                    if (dr["EquipmentStatus"].ToString() == "0")
                        txtStatus.Text = "Online";
                    else if (dr["EquipmentStatus"].ToString() == "1")
                        txtStatus.Text = "Offline";
                    else if (dr["EquipmentStatus"].ToString() == "2")
                        txtStatus.Text = "Not Active";

                    strEqId = dr["EquipmentId"].ToString();
                    arrResults = strEqId.Split('.');
                    hdnEquipmentId.Value = dr["EquipmentId"].ToString();
                    txtEquipmentId1.Text = arrResults[0];
                    txtEquipmentId2.Text = arrResults[1];
                    txtEquipmentId3.Text = arrResults[2];
                    txtEquipmentId4.Text = arrResults[3];

                    // BindData also stores a fresh empty table in Session["ImportData"], which the
                    // import later fills.
                    BindData();
                }

                iERPToolBar1.GenFunction.SetFocus(this.Page, txtEquipmentName.ClientID);
            }
        }
        catch (Exception ex)
        {
            iERPToolBar1.GenFunction.AlertUser(iERPToolBar1.GenFunction.ReplaceASC(ex.Message), this.Page);
            e.handled = false;
        }
        finally
        {
            if (dr != null) dr.Dispose();
            objDL = null;
        }
    }


    private void ToolBar_Save(object sender, ToolBarSaveArgs e)
    {
        // Stops the save when any page validator fails, leaving the toolbar unhandled.
        if (!this.Page.IsValid)
        {
            e.handled = false;
            return;
        }
        iERP_DataLayer objDL = new iERP_DataLayer();
        objDL.DataBeginTran();

        // SaveData always returns true and touches no database rows, so the commit here always
        // runs. The log rows are written later when tmrDataLog ticks and runs SaveDataLog.
        e.handled = SaveData(objDL);

        if (e.handled == true)
        {
            objDL.DataCommitTran();
        }
        else
        {
            objDL.DataRollback();
        }
        iERPToolBar1.PageMode = "D";
        if (iERPToolBar1.PageMode == "A")
            hdnRecordKeyId.Value = "0";
        objDL = null;
    }
    private void ToolBar_Delete(object sender, ToolBarDeleteArgs e)
    {
        e.handled = true;
        iERP_DataLayer objDL = new iERP_DataLayer();
        int intRCount = 0;

        string[] inputRecordKeyId;
        inputRecordKeyId = iERPToolBar1.RecordKey.Split(',');

        hdnRecordKeyId.Value = inputRecordKeyId[0];

        intRCount = DeleteData(objDL, hdnRecordKeyId.Value, true);
        // DeleteData returns 0 on success and 1 on failure, so the handled flag is true only when
        // the delete succeeded.
        e.handled = !Convert.ToBoolean(intRCount);
        objDL = null;
    }
    private void ToolBar_DeleteBulk(object sender, ToolBarDeleteBulkArgs e)
    {
        e.handled = true;
        iERP_DataLayer objDL = new iERP_DataLayer();
        int intRCount = 0;

        string[] inputRecordKeyId;
        inputRecordKeyId = iERPToolBar1.RecordKey.Split(',');

        // Each key is deleted in its own transaction with the prompt turned off; the return values
        // add up to the number of failed deletes.
        for (int intCtr = 0; intCtr < inputRecordKeyId.Length; intCtr++)
        {
            hdnRecordKeyId.Value = inputRecordKeyId[intCtr];

            intRCount = intRCount + DeleteData(objDL, hdnRecordKeyId.Value, false);
        }

        // A single summary alert replaces the per-record prompts: success only when no key failed.
        if (intRCount == 0)
        {
            iERPToolBar1.GenFunction.AlertUser(iERPToolBar1.Caption + " Delete Successfully...", this.Page);
        }
        else
        {
            iERPToolBar1.GenFunction.AlertUser(iERPToolBar1.Caption + " Delete Failed...", this.Page);
        }

        objDL = null;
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
    #endregion "ToolBar Event"

    #region "Clear data"
    private void ClearData(Control cRoot)
    {
        iERPToolBar1.GenFunction.ClearAllControl(cRoot, this.Page);
    }

    #endregion

    #region "Delete Data "

    /// <summary>
    /// Runs the table's delete procedure in a transaction. It commits and returns 0 when rows were
    /// affected; it rolls back and returns 1 when none were.
    /// </summary>
    private int DeleteData(iERP_DataLayer EDEL, string cRecordKey, bool promptMessage)
    {
        EDEL.DataBeginTran();
        int intRCount = 0;

        long lngRecAffected = EDEL.ExecuteDeleteData(EDEL, this.Page, promptMessage, iERPToolBar1.MainTable + "_Delete");

        if (lngRecAffected != 0)
        {
            EDEL.DataCommitTran();
        }
        else
        {
            EDEL.DataRollback();
            intRCount = 1;
        }
        return intRCount;
    }
    #endregion "Delete Data"

    #region "Save Data"
    // Save Data
    private Boolean SaveData(iERP_DataLayer EDAL)
    {
        // The comment box lives inside the toolbar control; its text is kept in a hidden field so
        // the timer postback can add it to the audit trail.
        hdnLoginComments.Value = ((TextBox)iERPToolBar1.FindControl("txtComments")).Text;
        // Enabling the timer defers the real import to its tick; the import button stays disabled
        // until that tick finishes.
        tmrDataLog.Enabled = true;
        BtnImport.Enabled = false;
        return true;
    }
    /// <summary>
    /// Writes every row of the session table through EquipmentMasterLog_Manage, one call per row.
    /// Success is reported, and the grid and upload file cleared, only when every row is counted as
    /// added.
    /// </summary>
    private void SaveDataLog()
    {
        iERP_DataLayer objDL = new iERP_DataLayer();
        SqlParameter[] objSqlParam;
        DataSet objDS = new DataSet();
        int intReturnCode = 0;
        string ErrMsg = "";
        int intCountAdded = 0;

        try
        {
            GetChannelResolution();
            GetLookupValue();

            // This is the table ImportNECFile filled; it is read from session, so the decoded rows
            // survive between the import and the timer postback.
            objDS = (DataSet)Session["ImportData"];
            for (int intCounter = 0; intCounter < objDS.Tables[0].Rows.Count; intCounter++)
            {
                // A row without a log time is not sent but still counts as added, so it does not
                // block the success message.
                if (objDS.Tables[0].Rows[intCounter]["LogDateTime"].ToString() != "")
                {
                    // Parameter layout: 0 is the equipment key, 1 the log time, 2 to 33 the 32
                    // sensor values, 34 to 65 the lower limits, 66 to 97 the upper limits, 98 to
                    // 129 the alarm types, and 130 and 131 the two outputs. For sensor 5, for
                    // example, the slots are 6, 38, 70 and 102.
                    objSqlParam = new SqlParameter[132];
                    objSqlParam[0] = new SqlParameter("@EquipmentMasterId", SqlDbType.BigInt);
                    objSqlParam[1] = new SqlParameter("@LogDateTime", SqlDbType.DateTime);
                    for (int intVar = 1; intVar <= 32; intVar++)
                    {
                        objSqlParam[(intVar + 1)] = new SqlParameter("@SensorValue" + intVar.ToString(), SqlDbType.NVarChar, 10);
                        objSqlParam[(intVar + 1) + (32)] = new SqlParameter("@SensorLowerValue" + intVar.ToString(), SqlDbType.NVarChar, 10);
                        objSqlParam[(intVar + 1) + (32 * 2)] = new SqlParameter("@SensorUpperValue" + intVar.ToString(), SqlDbType.NVarChar, 10);
                        objSqlParam[(intVar + 1) + (32 * 3)] = new SqlParameter("@SensorAlarmType" + intVar.ToString(), SqlDbType.NVarChar, 5);
                    }
                    
                    objSqlParam[130] = new SqlParameter("@ReturnMessage", SqlDbType.VarChar, 255);
                    objSqlParam[130].Direction = ParameterDirection.Output;
                    objSqlParam[131] = new SqlParameter("@ReturnCode", SqlDbType.Int);
                    objSqlParam[131].Direction = ParameterDirection.Output;

                    objSqlParam[0].Value = Convert.ToInt64(objDS.Tables[0].Rows[intCounter]["EquipmentMasterId"]);
                    objSqlParam[1].Value = Convert.ToDateTime(objDS.Tables[0].Rows[intCounter]["LogDateTime"]);
                    for (int intVar = 1; intVar <= 32; intVar++)
                    {
                        string strTempVal = "";

                        // A cell holding a lookup name is turned back into its raw code; any other
                        // text comes back unchanged.
                        strTempVal=GetLookUpValue(objDS.Tables[0].Rows[intCounter]["SensorValue"+intVar].ToString());
                        // A numeric cell was already scaled at import, so it is sent as it stands.
                        if (isNumeric(objDS.Tables[0].Rows[intCounter]["SensorValue" + intVar].ToString(), System.Globalization.NumberStyles.Float))
                        {
                            objSqlParam[(intVar + 1)].Value = strTempVal;
                        }
                        else
                        {
                            // A non-numeric cell was a lookup name, so its code is scaled by the
                            // channel resolution: code 300 with resolution 0.1 is sent as 30.0.
                            // Text that is neither numeric nor a lookup name makes ToDecimal
                            // throw; the catch then shows the message and no further rows are
                            // sent.
                            objSqlParam[(intVar + 1)].Value = Convert.ToDecimal(strTempVal) * Convert.ToDecimal(ChannelResolution[intVar - 1]);
                        }
                        // The cell passes through only when it holds a string; DBNull or any
                        // non-string value is sent as 0.
                        objSqlParam[(intVar + 1) + (32)].Value = Convert.ToDecimal(objDS.Tables[0].Rows[intCounter]["SensorLowerValue" + intVar] as string ?? "0");
                        objSqlParam[(intVar + 1) + (32 * 2)].Value = Convert.ToDecimal(objDS.Tables[0].Rows[intCounter]["SensorUpperValue" + intVar] as string ?? "0");
                        objSqlParam[(intVar + 1) + (32 * 3)].Value = Convert.ToString(objDS.Tables[0].Rows[intCounter]["SensorAlarmType" + intVar]);
                    }
                    objSqlParam[130].Value = "";
                    objSqlParam[131].Value = 0;

                    objDL.ExecuteSP("EquipmentMasterLog_Manage", objSqlParam, ref ErrMsg, ref intReturnCode);
                    // -9: the row was added; the count holds the added rows and those with no time.
                    if (intReturnCode == -9)
                    {
                        intCountAdded++;
                    }
                }
                else
                {
                    intCountAdded++;
                }
            }
            // If any sent row did not return -9, nothing is shown and the rows and upload file are
            // left in place.
            if (intCountAdded == objDS.Tables[0].Rows.Count)
            {
                iERPToolBar1.GenFunction.AlertUser("Records Added Successfully", this.Page);
                iERPToolBar1.GenFunction.UpdateUserAuditTrial(Session["UserId"].ToString(), "Data Log Imported Successfully " + hdnLoginComments.Value);
                ((TextBox)iERPToolBar1.FindControl("txtComments")).Text = string.Empty;

                objDS.Tables[0].Rows.Clear();
                GVDevice.DataSource = objDS.Tables[0];
                GVDevice.DataBind();
                hdnGRowCount.Value = Convert.ToString(objDS.Tables[0].Rows.Count);
                lblreccount.Text = Convert.ToString(objDS.Tables[0].Rows.Count);


                // The uploaded file is named after the user id, so each user has at most one
                // pending upload in the application folder.
                if (File.Exists(Server.MapPath(Session["UserId"].ToString() + "_L.NEC")))
                {
                    File.Delete(Server.MapPath(Session["UserId"].ToString() + "_L.NEC"));
                }
            }
        }
        catch (Exception ex)
        {
            iERPToolBar1.GenFunction.AlertUser(ex.Message.ToString(), this.Page);
        }
        finally
        {
            objDS.Dispose();
            objSqlParam = null;
            objDL = null;
        }
    }
    #endregion

    #region "Timer"
    /// <summary>
    /// Runs once per save: the timer is switched off before the import starts, and only after
    /// SaveDataLog returns are the import button and the toolbar state restored.
    /// </summary>
    protected void tmrDataLog_Tick(object sender, EventArgs e)
    {
        tmrDataLog.Enabled = false;
        SaveDataLog();
        BtnImport.Enabled = true;
        iERPToolBar1.ToolBarAction(iERPToolBar.ToolBarActionArgs.Save);
    }
    #endregion        

    #region "Refresh"
    /// <summary>
    /// Fills a drop-down from a procedure, using the parameterised overload only when Para is not
    /// empty, then moves focus to it.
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

    #region "Item Data Bound"
    protected void ItemDataBound(object sender, GridViewRowEventArgs e)
    {
        try
        {
            // Rows with index -1 are left alone; data rows get their log time in column 1
            // reformatted without seconds.
            if (e.Row.RowType == DataControlRowType.DataRow || e.Row.RowType == DataControlRowType.Separator)
            {
                int intVal = e.Row.RowIndex;
                if (intVal == -1)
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
    #endregion

    #region "Import from Excel File"

    /// <summary>
    /// Requires a file, replaces the user's previous upload file with it, and decodes it for the
    /// first toolbar key, starting the grid at page 0.
    /// </summary>
    protected void BtnImport_Click(object sender, EventArgs e)
    {
        if (ImpFU.PostedFile.FileName == "")
        {
            iERPToolBar1.GenFunction.AlertUser("Please Select DataLog File Only...", this.Page);
            return;
        }

        // The old file is removed first so the saved upload never mixes with an earlier one.
        if (File.Exists(Server.MapPath(Session["UserId"].ToString() + "_L.NEC")))
        {
            File.Delete(Server.MapPath(Session["UserId"].ToString() + "_L.NEC"));
        }

        try
        {
            // A failed save shows the error and stops before any decoding.
            ImpFU.PostedFile.SaveAs(Server.MapPath(Session["UserId"].ToString() + "_L.NEC"));
        }
        catch (Exception ex)
        {
            iERPToolBar1.GenFunction.AlertUser(ex.Message, this.Page);
            return;
        }
        string[] inputRecordKeyId;
        inputRecordKeyId = iERPToolBar1.RecordKey.Split(',');
        // The key set here is what ImportNECFile, GetChannelResolution and GetLookupValue use to
        // look up the equipment.
        hdnRecordKeyId.Value = inputRecordKeyId[0];
        GVDevice.PageIndex = 0;
        ImportNECFile();
    }
    #endregion

    #region "Add to Table Load Data "
    /// <summary>
    /// Binds the grid to the empty log table from GridDataSource, showing an alert if that fails.
    /// </summary>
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

    private DataSet GridDataSource()
    {
        iERP_DataLayer objSPAcc = new iERP_DataLayer();
        DataSet objDS = new DataSet();

        // The filter on id 0 is used to get the log table's columns, so the result is the template
        // the import fills. If the query throws, the empty catch leaves a DataSet with no table,
        // and that is what goes into session.
        string query = "SELECT * FROM EquipmentMasterLog_" + ToSqlKey(hdnRecordKeyId.Value) + " WHERE EquipmentMasterId = 0";
        try
        {
            objDS = objSPAcc.GetDataSetSql(query);
            hdnGRowCount.Value = Convert.ToString(objDS.Tables[0].Rows.Count);
            lblreccount.Text = Convert.ToString(objDS.Tables[0].Rows.Count);
            if (objDS.Tables[0].Rows.Count == 0)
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
            objSPAcc = null;
        }
        // The template is kept in session so later requests (import, paging, save) all work on the
        // same table.
        Session["ImportData"] = objDS;
        return objDS;
    }
    #endregion

    /// <summary>
    /// Paging rebinds from the session table, so no database call is made when the page changes.
    /// </summary>
    protected void ChangePage(object sender, GridViewPageEventArgs e)
    {
        GVDevice.PageIndex = e.NewPageIndex;
        BindUpdateData();
    }

    /// <summary>
    /// Decodes the uploaded file as big-endian 16-bit words. Bytes 0 to 3 hold the equipment id,
    /// bytes 4 and 5 are skipped, and from byte 6 the words come in records of 36: month/day, year,
    /// time, 32 sensor readings, and one ignored word.
    /// </summary>
    public void ImportNECFile()
    {
        byte[] bytFileData = null;

        
        StringBuilder sbFullText = new StringBuilder();
        string strDecimalVal = "";
        int intByteNo = 0;
        int intChNo = 1;
        string strMonth = "";
        string strDay = "";
        string strTime = "";
        string strYear = "";
        string strDateN = "";
        int RecordCount = 0;

        string strEquipmentId=" ";

        iERP_DataLayer objSPAcc = new iERP_DataLayer();
        try
        {
            // A missing or unreadable file throws into the outer catch, which shows nothing.
            bytFileData = File.ReadAllBytes(Server.MapPath(Session["UserId"].ToString() + "_L.NEC"));

            strEquipmentId= bytFileData[0].ToString()+"."+ bytFileData[1].ToString()+ "." + bytFileData[2].ToString()+"." + bytFileData[3].ToString();

            DataSet objDSTemp = new DataSet();

            string SQLString = "Select isnull(EquipmentId,0) as EquipmentId  From EquipmentMaster WHERE EquipmentMasterId=" + ToSqlKey(hdnRecordKeyId.Value);
            objDSTemp = objSPAcc.GetDataSetSql(SQLString);
            RecordCount = objDSTemp.Tables[0].Rows.Count;
            if (RecordCount > 0)
            {
                if (strEquipmentId.Trim() != objDSTemp.Tables[0].Rows[0]["EquipmentId"].ToString().Trim())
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

            // Scales, limits and lookup codes must be loaded before decoding, since every sensor
            // word uses them.
            if (GetChannelResolution() == false)
            {
                iERPToolBar1.GenFunction.AlertUser("Error in reading resolution", this.Page);
                return;
            }

            if (GetLookupValue() == false)
            {
                iERPToolBar1.GenFunction.AlertUser("Error in reading Lookup Value", this.Page);
                return;
            }

            DSTemp = (DataSet)Session["ImportData"];
            // Rows from any earlier import are cleared, so the grid shows only this file.
            DSTemp.Tables[0].Rows.Clear();
            intByteNo = 6;
            // Word n is bytes 2n and 2n+1, so the loop starts at word 3 (byte 6). The last word
            // read is (upper bound / 2) - 1: an 80-byte file has upper bound 79, giving 38 as the
            // last word, so bytes 78 and 79 are not read.
            for (int intWordNo = 3; intWordNo <= ((bytFileData.GetUpperBound(0) / 2) - 1); intWordNo++)
            {
                // A high byte of 255 gives a negative value; any other pair is read as unsigned.
                strDecimalVal = CalDecimalValue(bytFileData[intByteNo], bytFileData[intByteNo + 1]);
                sbFullText.Append(strDecimalVal + "  ");
                // intChNo is the word's position in the current 36-word record, from 1 to 36.
                switch (intChNo)
                {
                    #region "Getting Date Time"
                    // The word is left-padded to four digits and read as MMDD: 315 becomes "0315",
                    // giving month 03 and day 15.
                    case 1:
                        if (strDecimalVal.Length == 3)
                        {
                            strDecimalVal = "0" + strDecimalVal;
                        }
                        if (strDecimalVal.Length == 1)
                        {
                            strDecimalVal = "000" + strDecimalVal;
                        }
                        if (strDecimalVal.Length == 2)
                        {
                            strDecimalVal = "00" + strDecimalVal;
                        }

                        strMonth = strDecimalVal.Substring(0, 2);
                        strDay = strDecimalVal.Substring(2, 2);
                        break;
                    // The year word is used as is, so it is expected to carry all four digits.
                    case 2:
                        strYear = strDecimalVal;

                        break;
                    case 3:
                        try
                        {
                            if (strDecimalVal.Length == 3)
                            {
                                strDecimalVal = "0" + strDecimalVal;
                            }
                            if (strDecimalVal.Length == 1)
                            {
                                strDecimalVal = "000" + strDecimalVal;
                            }
                            if (strDecimalVal.Length == 2)
                            {
                                strDecimalVal = "00" + strDecimalVal;
                            }

                            // The time word is padded to four digits and read as HHMM: 930 becomes
                            // "09:30:00".
                            strTime = strDecimalVal.Substring(0, 2) + ":" + strDecimalVal.Substring(2, 2) + ":00";

                            // The date text is built as year/month/day time and parsed with the
                            // server's current culture.
                            strDateN = strYear + "/" + strMonth + "/" + strDay + " " + strTime;

                            // A new row is started only at the time word, so the 32 sensor words
                            // that follow fill this row.
                            drwRow = DSTemp.Tables[0].NewRow();
                            DSTemp.Tables[0].Rows.Add(drwRow);
                            intFinalRow = DSTemp.Tables[0].Rows.Count - 1;

                            DSTemp.Tables[0].Rows[intFinalRow]["EquipmentMasterId"] = hdnRecordKeyId.Value;
                            DSTemp.Tables[0].Rows[intFinalRow]["LogDateTime"] = Convert.ToDateTime(strDateN);

                            break;
                        }
                        catch (Exception ex)
                        {
                            // A date or time that does not parse discards all rows decoded so far
                            // and ends the import.
                            iERPToolBar1.GenFunction.AlertUser("Invalid File Imported,Select Another File.", this.Page);
                            DSTemp.Tables[0].Rows.Clear();
                            BindUpdateData();
                            return;
                        }
                    #endregion
                    default:
                        // Word 36 ends the record and carries no reading. Words 4 to 35 map to
                        // sensors 1 to 32 and to array slots 0 to 31.
                        if (intChNo != 36)
                        {

                            string strTempVal = "";
                            // A raw code found in the lookup table becomes its name; other codes
                            // come back unchanged.
                            strTempVal = GetLookUpName(strDecimalVal);
                            // An integer result is a plain reading: it is scaled and then checked
                            // once more against the lookup names. For example, raw 253 with
                            // resolution 0.1 gives "25.3", and raw 2534 with resolution 0.01 gives
                            // "25.3" too, since F1 keeps one decimal.
                            if (isNumeric(strTempVal, System.Globalization.NumberStyles.Integer))
                            {
                                DSTemp.Tables[0].Rows[intFinalRow]["SensorValue" + (intChNo - 3)] = GetLookUpName((Convert.ToDecimal(strDecimalVal) * Convert.ToDecimal(ChannelResolution[intChNo - 4])).ToString("F1"));
                            }
                            else
                            {
                                DSTemp.Tables[0].Rows[intFinalRow]["SensorValue" + (intChNo - 3)] = strTempVal;
                            }
                            // Limits are copied from the equipment's parameters, and the alarm
                            // type is always LH.
                            DSTemp.Tables[0].Rows[intFinalRow]["SensorLowerValue" + (intChNo - 3)] = ChannelLL[intChNo - 4];
                            DSTemp.Tables[0].Rows[intFinalRow]["SensorUpperValue" + (intChNo - 3)] = ChannelUL[intChNo - 4];
                            DSTemp.Tables[0].Rows[intFinalRow]["SensorAlarmType" + (intChNo - 3)] = "LH";
                        }
                        break;

                }

                intChNo = intChNo + 1;
                // The counter returns to 1 after word 36, so each record is 36 words long.
                if (intChNo == 37 || ((bytFileData.GetUpperBound(0) / 2) - 1) == intWordNo)
                    intChNo = 1;


                intByteNo = intByteNo + 2;
            }

            // The grid is rebound from the session table, so the decoded rows are shown before
            // anything is saved.
            BindUpdateData();
            iERPToolBar1.GenFunction.AlertUser("Import Successfull", this.Page);
           
        }
        catch
        {

        }
    }

    /// <summary>
    /// Maps a raw code to its lookup name using the first equal entry in LookUpValue; a code with
    /// no match is returned as given.
    /// </summary>
    private string GetLookUpName(string LookUpVal)
    {
        string strTemp = "";
        int Val = 0;

        Val = Array.IndexOf(LookUpValue, LookUpVal);
        if (Val == -1)
        {
            strTemp = LookUpVal;
        }
        else {
            strTemp=LookUpName[Val];
        }
        return strTemp;
    }
    /// <summary>
    /// The reverse of GetLookUpName: maps a name back to its code by the first equal entry in
    /// LookUpName, returning unmatched text as given.
    /// </summary>
    private string GetLookUpValue(string LookUpNm)
    {
        string strTemp = "";
        int Val = 0;

        Val = Array.IndexOf(LookUpName, LookUpNm);
        if (Val == -1)
        {
            strTemp = LookUpNm;
        }
        else
        {
            strTemp = LookUpValue[Val];
        }
        return strTemp;
    }

    /// <summary>
    /// True when the text parses as a double under the given style and the named culture.
    /// </summary>
    public bool isNumeric(string val, System.Globalization.NumberStyles NumberStyle, string CultureName)
    {
        Double result;
        return Double.TryParse(val, NumberStyle,
        new System.Globalization.CultureInfo(CultureName), out result);
    }
    /// <summary>
    /// Same check using the current culture. With the Integer style "253" and "-2" pass but "25.3"
    /// fails; the Float style also accepts a decimal point and an exponent.
    /// </summary>
    public bool isNumeric(string val, System.Globalization.NumberStyles NumberStyle)
    {
        double result;
        return double.TryParse(val, NumberStyle,System.Globalization.CultureInfo.CurrentCulture, out result);
    }
    private void BindUpdateData()
    {
        try
        {
            DSTemp = (DataSet)Session["ImportData"];
            // Rows added by the import are marked unchanged before binding.
            DSTemp.AcceptChanges();
            GVDevice.DataSource = DSTemp.Tables[0];
            // The page size comes from the text box after TranslateGridCountNumber has processed
            // it; text that ToInt32 cannot read throws and is rethrown.
            txtGridPageSize.Text = iERPToolBar1.GenFunction.TranslateGridCountNumber(txtGridPageSize.Text);
            GVDevice.PageSize = Convert.ToInt32(txtGridPageSize.Text);
            GVDevice.DataBind();


            // Sensor columns start at grid column 2; the first ActiveChannel of them, up to 16,
            // are shown. For example, ActiveChannel 4 shows columns 2 to 5 and hides 6 to 17.
            for (int i = 1; i <= 16; i++)
            {
                if (i <= Convert.ToInt16(txtActiveChannel.Text) )
                    GVDevice.Columns[i + 1].Visible = true;
                else
                    GVDevice.Columns[i + 1].Visible = false;
            }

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
            throw ex;
        }
    }
    /// <summary>
    /// Loads each parameter row of the equipment, in query order, into the next array slot: row i
    /// fills slot i. It returns false and alerts on a database error.
    /// </summary>
    public Boolean GetChannelResolution()
    {
        iERP_DataLayer objSPAcc = new iERP_DataLayer();
        DataSet objDS = new DataSet();
        int intVal = 0;
        string query = "SELECT isnull(ParameterResolution,0) as ParameterResolution,ParameterLowerLimit,ParameterUpperLimit FROM EquipmentMasterParameter WHERE EquipmentMasterId = " + ToSqlKey(hdnRecordKeyId.Value);
        try
        {
            objDS = objSPAcc.GetDataSetSql(query);
            if (objDS.Tables[0].Rows.Count > 0)
            {

                for (int i = 0; i < objDS.Tables[0].Rows.Count; i++)
                {
                    // Resolution codes 0 to 4 become multipliers from 1 down to 0.0001. Any other
                    // code leaves the slot with whatever it held before.
                    if (objDS.Tables[0].Rows[i]["ParameterResolution"].ToString() == "0")
                        ChannelResolution[intVal] = "1";
                    else if (objDS.Tables[0].Rows[i]["ParameterResolution"].ToString() == "1")
                        ChannelResolution[intVal] = "0.1";
                    else if (objDS.Tables[0].Rows[i]["ParameterResolution"].ToString() == "2")
                        ChannelResolution[intVal] = "0.01";
                    else if (objDS.Tables[0].Rows[i]["ParameterResolution"].ToString() == "3")
                        ChannelResolution[intVal] = "0.001";
                    else if (objDS.Tables[0].Rows[i]["ParameterResolution"].ToString() == "4")
                        ChannelResolution[intVal] = "0.0001";

                    // Limits are kept as text and copied into each decoded row as is.
                    ChannelUL[intVal] = Convert.ToString(objDS.Tables[0].Rows[i]["ParameterUpperLimit"]);
                    ChannelLL[intVal] = Convert.ToString(objDS.Tables[0].Rows[i]["ParameterLowerLimit"]);

                    intVal = intVal + 1;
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
            objSPAcc = null;
        }
        return true;
    }
    /// <summary>
    /// Fills the lookup arrays from every row of LookUpMaster_ListData, in order, and returns false
    /// with an alert on a database error.
    /// </summary>
    public Boolean GetLookupValue()
    {
        iERP_DataLayer objSPAcc = new iERP_DataLayer();
        DataSet objDS = new DataSet();
        int intVal = 0;
        string query = "Exec LookUpMaster_ListData";
        try
        {
            objDS = objSPAcc.GetDataSetSql(query);
            if (objDS.Tables[0].Rows.Count > 0)
            {

                for (int i = 0; i < objDS.Tables[0].Rows.Count; i++)
                {
                    LookUpName[intVal] = Convert.ToString(objDS.Tables[0].Rows[i]["LookUpName"]);
                    LookUpValue[intVal] = Convert.ToString(objDS.Tables[0].Rows[i]["LookUpValue"]);
                   
                    intVal = intVal + 1;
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
            objSPAcc = null;
        }
        return true;
    }
    /// <summary>
    /// Combines two bytes high-first: 1 and 44 give 256 + 44 = 300. With a high byte of 255 the
    /// result is shifted down by 65536, so 255 and 254 give -2; that branch yields -256 to -1.
    /// </summary>
    private string CalDecimalValue(int intFirstValue, int intSecondValue)
    {
        string strTempVal = "";
        if (intFirstValue == 255)
        {
            strTempVal = Convert.ToString(((256 * intFirstValue) + intSecondValue)-65536);
        }
        else
        {
            strTempVal = Convert.ToString((256 * intFirstValue) + intSecondValue);
        }
        return strTempVal;
    }

    /// <summary>
    /// Returns the key only when it parses as a 64-bit integer, so "42" stays "42" and "42; x"
    /// becomes an empty string.
    /// </summary>
    private string ToSqlKey(string value)
    {
        long key;
        return long.TryParse(value, out key) ? key.ToString() : string.Empty;
    }



    /// <summary>
    /// Loads the parameter list for the first toolbar key into GVProb; the client script to show
    /// its panel is registered even when loading fails.
    /// </summary>
    protected void imgbtnProb_Click(object sender, ImageClickEventArgs e)
    {
        string[] inputRecordKeyId;
        inputRecordKeyId = iERPToolBar1.RecordKey.Split(',');
        hdnRecordKeyId.Value = inputRecordKeyId[0];
        iERP_DataLayer objDL = new iERP_DataLayer();
        DataSet objDS = new DataSet();
        string sqlCommand = "Exec EquipmentMasterParameter_ListData " + ToSqlKey(hdnRecordKeyId.Value);
        try
        {
            objDS = objDL.GetDataSetSql(sqlCommand);
            GVProb.DataSource = objDS;
            GVProb.DataBind();

        }
        catch (Exception ex)
        {
            iERPToolBar1.GenFunction.AlertUser(ex.Message.ToString(), this.Page);
        }
        finally
        {
            objDL = null;
        }

        ScriptManager.RegisterClientScriptBlock(this.Page, Page.GetType(), "jsCall", "ShowPnlProb();", true);
    }
}
