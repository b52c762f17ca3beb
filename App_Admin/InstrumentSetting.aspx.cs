/*
 * Loads one equipment record's settings into a tabbed form and saves edits to it, choosing which
 * setting panels to show from the equipment's type group and from the parameter types in its grid.
 * The edit handler reads the record, fills text boxes and hidden fields, then binds the parameter
 * grid and the write-status grid. The save handler opens one data-layer transaction and writes
 * each checked parameter row through the toolbar table's "_Manage" procedure, then the
 * equipment-wide values through EquipmentMaster_Update, commits or rolls back, and starts Timer1.
 * Timer1 then polls the write-status rows until they all report or one fails. The session key
 * "GATempData" carries the parameter rows from binding to the per-row handler, and hdnBreakCheck
 * tells later requests to stop polling.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using AjaxControlToolkit;
using UNLV.IAP.WebControls;


/// <summary>
/// Code-behind for the page; instance fields last one request only, while the two static fields are
/// shared by every request in the application.
/// </summary>
public class InstrumentSetting : System.Web.UI.Page
{
    #region Page Controls
    /// <summary>
    /// Control fields matched to the markup by ID; the grid handlers below reach into cells by
    /// fixed column and control index, so the markup's column order and template layout must stay
    /// as the code expects.
    /// </summary>
    protected HtmlHead Head1;
    protected ToolkitScriptManager ToolkitScriptManager1;
    protected iERPToolBar iERPToolBar1;
    protected HtmlGenericControl divHeader;
    /// <summary>
    /// Current equipment master key: taken from the first toolbar record key on edit, delete and
    /// detail requests, set to "0" on add, and overwritten in SaveData by the nonzero value each
    /// "_Manage" call returns.
    /// </summary>
    protected HiddenField hdnRecordKeyId;
    /// <summary>
    /// Not read or written by the code in this class.
    /// </summary>
    protected HiddenField hdnRecordIds;
    protected HiddenField hdnUserId;
    protected HiddenField hdnBusinessUnitId;
    protected HiddenField hdnBranchId;
    protected HiddenField hdnEquipmentId;
    protected HiddenField hdnEquipmentType;
    protected HiddenField hdnstatus;
    protected HiddenField hdnLoginComments;
    protected HiddenField hdnRecordKeys;
    /// <summary>
    /// Not read or written by the code in this class.
    /// </summary>
    protected HiddenField hdnRecordRows;
    protected HiddenField hdnEquipmentMasterParameterId;
    /// <summary>
    /// Filled from the edited record, then overwritten from grid cell 2 for each saved row;
    /// BindEquipmentWriteStatus sends it as an nvarchar, so it is empty on first load.
    /// </summary>
    protected HiddenField hdnEquipmentMasterId;
    protected HiddenField hdnParameterName;
    protected HiddenField hdnParameterUnit;
    protected HiddenField hdnParameterResolution;
    protected HiddenField hdnParameterColor;
    protected HiddenField hdnParameterColorCode;
    protected HiddenField hdnParameterLowerLimit;
    protected HiddenField hdnParameterUpperLimit;
    /// <summary>
    /// One-based grid row position of the row being saved, so the number depends on the grid's
    /// current row order.
    /// </summary>
    protected HiddenField hdnEquipmentMasterParameterNo;
    protected HiddenField hdnParameterAxis;
    protected HiddenField hdnParameterAlert;
    /// <summary>
    /// Not read or written by the code in this class.
    /// </summary>
    protected HiddenField hdnTempratureParameterValue;
    protected HiddenField hdnHumidityParameterValue;
    protected HiddenField hdnLUXParameterValue;
    protected HiddenField hdnUVParameterValue;
    protected HiddenField hdnEquipmenttypeGroup;
    /// <summary>
    /// Per-page copy of the PLC version read on edit, kept because the static PLCVersion field is
    /// shared across users.
    /// </summary>
    protected HiddenField hdnVersion;
    /// <summary>
    /// Temperature and humidity limit pairs taken from the first two '@'-separated entries of
    /// ParameterLowLimit and ParameterHighLimit; each defaults to "0" when its entry is missing.
    /// </summary>
    protected HiddenField hdnTempratureSetValueLL;
    protected HiddenField hdnTempratureSetValueHL;
    protected HiddenField hdnHumiditySetValueLL;
    protected HiddenField hdnHumiditySetValueHL;
    /// <summary>
    /// Soak times rebuilt as "hours:minutes" on save, the same shape the edit handler splits on
    /// ':'.
    /// </summary>
    protected HiddenField hdnSoakTime1;
    protected HiddenField hdnSoakTime2;
    protected HiddenField hdnSoakTime3;
    protected HiddenField hdnSoakTime4;
    /// <summary>
    /// Set to "1" when a write-status row has status "F" or a write is cancelled; Page_Load and
    /// Timer1_Tick read it to stop polling and hide the wait panel, then reset it to "0".
    /// </summary>
    protected HiddenField hdnBreakCheck;
    protected TextBox txtEquipmentName;
    protected TextBox txtStatus;
    protected TextBox txtEquipmentId1;
    protected TextBox txtEquipmentId2;
    protected TextBox txtEquipmentId3;
    protected TextBox txtEquipmentId4;
    protected TextBox txtEquipmnetLogRate;
    protected HtmlImage ImgWait;
    protected Panel pnlWait;
    protected GridView GVDeviceParameter;
    protected Panel pnlContainer;
    protected TabPanel tabInstrumentList;
    protected Label lblTempratureSettings;
    protected Label lblSV1;
    protected TextBox txtTempratureSetValue;
    protected TextBox txtTempraturePIDKP;
    protected TextBox txtTempraturePIDTS;
    protected Label lblLL1;
    protected TextBox txtTempratureLowerLimit;
    protected TextBox txtTempraturePIDTI;
    protected TextBox txtTempraturePIDCycleTime;
    protected TextBox txtTempLowerLowerLimit;
    protected Panel PnlTempLowerLowerLimit;
    protected Label lblHL1;
    protected TextBox txtTempratureUpperLimit;
    protected TextBox txtTempraturePIDTD;
    protected TextBox txtTempraturePIDOutputPower;
    protected TextBox txtTempUpperUpperLimit;
    protected Panel PnlTempUpperUpperLimit;
    protected TextBox txtTempratureSetValue2;
    protected TextBox txtTempratureSetValue3;
    protected TextBox txtTempratureSetValue4;
    protected TextBox txtTempratureLowerLimit2;
    protected TextBox txtTempratureLowerLimit3;
    protected TextBox txtTempratureLowerLimit4;
    protected TextBox txtTempratureUpperLimit2;
    protected TextBox txtTempratureUpperLimit3;
    protected TextBox txtTempratureUpperLimit4;
    protected TextBox txtSoakTimeH1;
    protected TextBox txtSoakTimeM1;
    protected TextBox txtRampTime1;
    protected TextBox txtSoakTimeH2;
    protected TextBox txtSoakTimeM2;
    protected TextBox txtRampTime2;
    protected TextBox txtSoakTimeH3;
    protected TextBox txtSoakTimeM3;
    protected TextBox txtRampTime3;
    protected TextBox txtSoakTimeH4;
    protected TextBox txtSoakTimeM4;
    protected TextBox txtRampTime4;
    protected TextBox txtLowerRange;
    protected TextBox txtHigherRange;
    protected TextBox txtNoOfCycles;
    protected Panel pnlThaw;
    protected TextBox txtTempratureTotalSensor;
    protected DropDownList cmbTempratureCooling;
    protected Panel PnlTempratureSettings;
    protected Label lblSterilizationSetValue;
    protected TextBox txtSterilizationSV;
    protected Label Label6;
    protected Label lblSterilizationTime;
    protected TextBox txtSterilizationTime;
    protected Panel pnlSterilization;
    protected Label lblHumiditySetting;
    protected TextBox txtHumiditySetValue;
    protected TextBox txtHumidityPIDKP;
    protected TextBox txtHumidityPIDTS;
    protected TextBox txtHumidityLowerLimit;
    protected TextBox txtHumidityPIDTI;
    protected TextBox txtHumidityPIDCycleTime;
    protected TextBox txtHumLowerLowerLimit;
    protected Panel PnlHumLowerLowerLimit;
    protected TextBox txtHumidityUpperLimit;
    protected TextBox txtHumidityPIDTD;
    protected TextBox txtHumidityPIDOutputPower;
    protected TextBox txtHumUpperUpperLimit;
    protected Panel PnlHumUpperUpperLimit;
    protected TextBox txtHumidityTotalSensor;
    protected Label lblcooling;
    protected DropDownList cmbHumidityCooling;
    protected Panel PnlHumiditySettings;
    protected Label lblLUVSetting;
    protected Label lblSetLux;
    protected TextBox txtLUVSettingLxuValue;
    protected Label txtLUVSettingLxuValueUnit;
    protected Label lblSetUV;
    protected TextBox txtLUVSettingUVValue;
    protected Label txtLUVSettingUVValueUnit;
    protected Panel PnlLuxUVSettings1;
    protected Label lblSetMesuredLuxIntensity;
    protected TextBox txtLUVSettingLUXIntensity;
    protected Label txtLUVSettingLUXIntensityUnit;
    protected Label lblSetMesuredUVIntensity;
    protected TextBox txtLUVSettingUVIntensity;
    protected Label txtLUVSettingUVIntensityUnit;
    protected Panel PnlLuxUVSettings2;
    protected Label lblSCHHeader;
    protected Label lblSetSpeed;
    protected TextBox txtSetSpeed;
    protected Label Label3;
    protected Label lblSetTime;
    protected TextBox txtSetTime;
    protected Label txtSetTimeUnit;
    protected Panel pnlSCHSetting1;
    protected Label lblSetSpeedLowAlarm;
    protected TextBox txtSetSpeedLowAlarm;
    protected Label lblSetSpeedLowAlarmUnit;
    protected Label lblSetSpeedHighAlarm;
    protected TextBox txtSetSpeedHighAlarm;
    protected Label lblSetSpeedHighAlarmUnit;
    protected Panel pnlSCHSetting2;
    protected Label Label1;
    protected Label lblCO2SetValue;
    protected TextBox txtCO2SetValue;
    protected Label lblCO2SetValueUnit;
    protected Label lblCO2LowAlarm;
    protected TextBox txtCO2LowAlarm;
    protected Label lblCO2LowAlarmUnit;
    protected Label lblCO2HighAlarm;
    protected TextBox txtCO2HighAlarm;
    protected Label lblCO2HighAlarmUnit;
    protected Panel pnlCO2Setting;
    protected Label Label2;
    protected Label lblO2SetValue;
    protected TextBox txtO2SetValue;
    protected Label lblO2SetValueUnit;
    protected Label lblO2LowAlarm;
    protected TextBox txtO2LowAlarm;
    protected Label lblO2LowAlarmUnit;
    protected Label lblO2HighAlarm;
    protected TextBox txtO2HighAlarm;
    protected Label lblO2HighAlarmUnit;
    protected Panel pnlO2Setting;
    protected TabPanel TabEquipmentSettings;
    protected GridView GVEquipmentWriteStatus;
    protected Button BtnCancel;
    protected Panel pnlWriteEvent;
    /// <summary>
    /// Polling timer for write status: started after a successful save, re-enabled by its own tick
    /// handler while writes are still pending.
    /// </summary>
    protected Timer Timer1;
    /// <summary>
    /// One-shot timer started by the equipment-details request; its tick rebinds the parameter grid
    /// once.
    /// </summary>
    protected Timer TimerGetValues;
    protected UpdatePanel upnlTimer1;
    protected TabPanel tabInstrumentWrite;
    protected TabContainer tabInstrument;
    protected HtmlGenericControl divChildBody;
    protected UpdatePanel uplChildBody;
    protected HtmlGenericControl divMainBody;
    protected HtmlForm Form1;
    #endregion

    #region Page Variables
    PopulateObject FillObject = new PopulateObject();
    /// <summary>
    /// Helper used for alerts, number translation and finding controls inside grid cells.
    /// </summary>
    GeneralFunction GenFunction = new GeneralFunction();
    /// <summary>
    /// Access string from PageAccess; its first four characters are read as show, add, edit and
    /// delete rights, so a shorter string makes Substring throw.
    /// </summary>
    string PgAccess = "";
    /// <summary>
    /// Passed by reference to every ExecuteUpdateData call and cleared before and after a save.
    /// </summary>
    string ReturnMessage = "";
    /// <summary>
    /// Reloaded from the "GATempData" session entry for each data row bound in ItemDataBound.
    /// </summary>
    private DataSet DSPATempData;
    /// <summary>
    /// Incremented on each Timer1 tick; being static, it counts ticks from all users and requests
    /// together.
    /// </summary>
    private static int intTimerStopEvent;
    /// <summary>
    /// Static, so the value read by the last edit on any session is what every request sees;
    /// hdnVersion holds the page's own copy.
    /// </summary>
    private static int PLCVersion;
    #endregion

    #region Page Events
    /// <summary>
    /// Page.Theme can only be set during PreInit, so the configured theme is applied here.
    /// </summary>
    protected void Page_PreInit(object sender, EventArgs e)
    {
        this.Page.Theme = ConfigurationManager.AppSettings["ColorTheme"];
    }
    /// <summary>
    /// Rebuilds the toolbar wiring and client key filters on every request, copies session identity
    /// into hidden fields, stops polling if a prior request flagged a break, and on first load
    /// opens the toolbar in search mode.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // Evaluates data-binding expressions placed in the page head.
        this.Page.Header.DataBind();
        PgAccess = new GeneralFunction().PageAccess(this.Page);
        char[] showRight = PgAccess.Substring(0, 1).ToCharArray();
        char[] addRight = PgAccess.Substring(1, 1).ToCharArray();
        char[] editRight = PgAccess.Substring(2, 1).ToCharArray();
        char[] deleteRight = PgAccess.Substring(3, 1).ToCharArray();

        // MainTable is the SearchCode query value with "Search" removed, for example
        // "EquipmentMasterSearch" becomes "EquipmentMaster", which the save and delete paths
        // extend to "EquipmentMaster_Manage" and "EquipmentMaster_Delete"; a missing SearchCode
        // throws here.
        iERPToolBar1.Caption = Request.QueryString["MNN"];
        iERPToolBar1.MainTable = Request.QueryString["SearchCode"].Replace("Search", string.Empty);
        iERPToolBar1.PageAccess = PgAccess;
        // Event subscriptions do not survive between requests, so the toolbar handlers are
        // attached again on each load, postbacks included, before the toolbar raises its events.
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
        // Per-request value stored in HttpContext items for code later in the same request that
        // reads it.
        Context.Items["DBType"] = "0";

        // Hides the add, delete and print cells of the toolbar; the Disable flags further down are
        // set as well.
        iERPToolBar1.FindControl("tclAdd").Visible = false;
        iERPToolBar1.FindControl("tclDelete").Visible = false;
        iERPToolBar1.FindControl("tclPrint").Visible = false;
        //Attribute Add To Controls
        txtHumidityLowerLimit.Attributes.Add("onkeyup", "return jm_currencymask(this,1);");
        txtHumidityPIDCycleTime.Attributes.Add("onkeyup", "return extractNumber(this,0,'True');");
        txtHumidityPIDKP.Attributes.Add("onkeyup", "return extractNumber(this,0,'True');");
        txtHumidityPIDOutputPower.Attributes.Add("onkeyup", "return extractNumber(this,0,'True');");
        txtHumidityPIDTD.Attributes.Add("onkeyup", "return extractNumber(this,0,'True');");
        txtHumidityPIDTI.Attributes.Add("onkeyup", "return extractNumber(this,0,'True');");
        txtHumidityPIDTS.Attributes.Add("onkeyup", "return extractNumber(this,0,'True');");
        txtHumiditySetValue.Attributes.Add("onkeyup", "return jm_currencymask(this,1);");
        txtHumidityTotalSensor.Attributes.Add("onkeyup", "return jm_currencymask(this,1);");
        txtHumidityUpperLimit.Attributes.Add("onkeyup", "return jm_currencymask(this,1);");

        txtLUVSettingLUXIntensity.Attributes.Add("onkeyup", "return extractNumber(this,0,'True');");
        txtLUVSettingLxuValue.Attributes.Add("onkeyup", "return extractNumber(this,0,'True');");
        txtSetSpeed.Attributes.Add("onkeyup", "return extractNumber(this,0,'True');");
        txtSetTime.Attributes.Add("onkeyup", "return extractNumber(this,0,'True');");
        txtSetSpeedLowAlarm.Attributes.Add("onkeyup", "return extractNumber(this,0,'True');");
        txtSetSpeedHighAlarm.Attributes.Add("onkeyup", "return extractNumber(this,0,'True');");

        txtLUVSettingUVValue.Attributes.Add("onkeyup", "return jm_currencymask(this,1);");
        txtLUVSettingUVIntensity.Attributes.Add("onkeyup", "return jm_currencymask(this,1);");

        txtTempratureLowerLimit.Attributes.Add("onkeyup", "return jm_currencymask(this,1);");
        txtTempraturePIDCycleTime.Attributes.Add("onkeyup", "return extractNumber(this,0,'True');");
        txtTempraturePIDKP.Attributes.Add("onkeyup", "return extractNumber(this,0,'True');");
        txtTempraturePIDOutputPower.Attributes.Add("onkeyup", "return extractNumber(this,0,'True');");
        txtTempraturePIDTD.Attributes.Add("onkeyup", "return extractNumber(this,0,'True');");
        txtTempraturePIDTI.Attributes.Add("onkeyup", "return extractNumber(this,0,'True');");
        txtTempraturePIDTS.Attributes.Add("onkeyup", "return extractNumber(this,0,'True');");
        txtTempratureSetValue.Attributes.Add("onkeyup", "return jm_currencymask(this);");
        txtTempratureTotalSensor.Attributes.Add("onkeyup", "return jm_currencymask(this);");
        txtTempratureUpperLimit.Attributes.Add("onkeyup", "return jm_currencymask(this);");
        txtTempLowerLowerLimit.Attributes.Add("onkeyup", "return jm_currencymask(this);");
        txtTempUpperUpperLimit.Attributes.Add("onkeyup", "return jm_currencymask(this);");

        txtHumLowerLowerLimit.Attributes.Add("onkeyup", "return jm_currencymask(this);");
        txtHumUpperUpperLimit.Attributes.Add("onkeyup", "return jm_currencymask(this);");


        //For Stlerilization Setting
        txtSterilizationSV.Attributes.Add("onkeyup", "return jm_currencymask(this);");
        txtSterilizationTime.Attributes.Add("onkeyup", "return extractNumber(this,0,'True');");

        //For CO2 Settings
        txtCO2SetValue.Attributes.Add("onkeyup", "return jm_currencymask(this);");
        txtCO2LowAlarm.Attributes.Add("onkeyup", "return jm_currencymask(this);");
        txtCO2HighAlarm.Attributes.Add("onkeyup", "return jm_currencymask(this);");

        //For O2 Settings
        txtO2SetValue.Attributes.Add("onkeyup", "return jm_currencymask(this);");
        txtO2LowAlarm.Attributes.Add("onkeyup", "return jm_currencymask(this);");
        lblO2HighAlarm.Attributes.Add("onkeyup", "return jm_currencymask(this);");

        //For Thaw
        txtTempratureSetValue2.Attributes.Add("onkeyup", "return extractNumber(this,1,'True');");
        txtTempratureLowerLimit2.Attributes.Add("onkeyup", "return extractNumber(this,1,'True');");
        txtTempratureUpperLimit2.Attributes.Add("onkeyup", "return extractNumber(this,1,'True');");
        txtTempratureSetValue3.Attributes.Add("onkeyup", "return extractNumber(this,1,'True');");
        txtTempratureLowerLimit3.Attributes.Add("onkeyup", "return extractNumber(this,1,'True');");
        txtTempratureUpperLimit3.Attributes.Add("onkeyup", "return extractNumber(this,1,'True');");
        txtTempratureSetValue4.Attributes.Add("onkeyup", "return extractNumber(this,1,'True');");
        txtTempratureLowerLimit4.Attributes.Add("onkeyup", "return extractNumber(this,1,'True');");
        txtTempratureUpperLimit4.Attributes.Add("onkeyup", "return extractNumber(this,1,'True');");

        // Soak hours, soak minutes and ramp times use extractNumber with 0 and an unquoted false.
        txtSoakTimeH1.Attributes.Add("onkeyup", "return extractNumber(this,0,false);");
        txtSoakTimeH2.Attributes.Add("onkeyup", "return extractNumber(this,0,false);");
        txtSoakTimeH3.Attributes.Add("onkeyup", "return extractNumber(this,0,false);");
        txtSoakTimeH4.Attributes.Add("onkeyup", "return extractNumber(this,0,false);");
        txtSoakTimeM1.Attributes.Add("onkeyup", "return extractNumber(this,0,false);");
        txtSoakTimeM2.Attributes.Add("onkeyup", "return extractNumber(this,0,false);");
        txtSoakTimeM3.Attributes.Add("onkeyup", "return extractNumber(this,0,false);");
        txtSoakTimeM4.Attributes.Add("onkeyup", "return extractNumber(this,0,false);");
        txtRampTime1.Attributes.Add("onkeyup", "return extractNumber(this,0,false);");
        txtRampTime2.Attributes.Add("onkeyup", "return extractNumber(this,0,false);");
        txtRampTime3.Attributes.Add("onkeyup", "return extractNumber(this,0,false);");
        txtRampTime4.Attributes.Add("onkeyup", "return extractNumber(this,0,false);");
        txtLowerRange.Attributes.Add("onkeyup", "return extractNumber(this,1,'True');");
        txtHigherRange.Attributes.Add("onkeyup", "return extractNumber(this,1,'True');");
        txtNoOfCycles.Attributes.Add("onkeyup", "return extractNumber(this,1,'True');");

        //ToolBar Contol Addition
        iERPToolBar1.DisableAdd = true;
        iERPToolBar1.DisableDelete = true;
        iERPToolBar1.DisablePrint = true;

        // A previous request that saw a failed or cancelled write left "1" here, so polling is
        // switched off and the flag cleared before anything else runs.
        if (hdnBreakCheck.Value == "1")
        {
            Timer1.Enabled = false;
            hdnBreakCheck.Value = "0";
            pnlWait.Visible = false;
        }

        // Session must already hold UserId, BusinessUnitId and BranchId; a missing entry throws a
        // NullReferenceException here.
        hdnUserId.Value = Session["UserId"].ToString();
        hdnBusinessUnitId.Value = Session["BusinessUnitId"].ToString();
        hdnBranchId.Value = Session["BranchId"].ToString();
        // On first load hdnEquipmentMasterId is still empty, so the write-status grid is bound
        // with an empty master id.
        if (IsPostBack == false)
        {
            iERPToolBar1.ToolBarAction(iERPToolBar.ToolBarActionArgs.actSearch);
            iERPToolBar1.SetButtonMode(iERPToolBar.ToolBarButton.Find, true);
            BindEquipmentWriteStatus();
        }
        else
        {
            // On postbacks, including timer ticks inside the update panel, the client resizeObject
            // function is queued to run again after the response.
            ScriptManager.RegisterStartupScript(this.Page, Page.GetType(), "jsCall", "resizeObject();",true);
        }

        // Save is enabled only while the toolbar is in edit mode "E", and this runs after the
        // first-load search setup.
        iERPToolBar1.SetButtonMode(iERPToolBar.ToolBarButton.Save, iERPToolBar1.PageMode == "E");
    }
    #endregion

    #region Toolbar Events
    /// <summary>
    /// Resets the form for a new record: key "0", every control under divChildBody cleared, and the
    /// four address boxes set to "0".
    /// </summary>
    private void ToolBar_Add(object sender, ToolBarAddArgs e)
    {
        hdnRecordKeyId.Value = "0";
        ClearData(divChildBody);
        txtEquipmentId1.Text = "0";
        txtEquipmentId2.Text = "0";
        txtEquipmentId3.Text = "0";
        txtEquipmentId4.Text = "0";
        iERPToolBar1.GenFunction.SetFocus(this.Page, txtEquipmentName.ClientID);
        
        e.handled = true;
    }
    /// <summary>
    /// Loads the selected record into the form: fills fields from EquipmentMaster_ListData, shows
    /// panels by type group and PLC version, binds both grids, then walks the parameter grid to set
    /// headings, show more panels and count sensors.
    /// </summary>
    private void ToolBar_Edit(object sender, ToolBarEditArgs e)
    {
        e.handled = true;
        // RecordKey can hold several comma-separated keys; only the first is edited.
        string[] RecordKeyEditStr = iERPToolBar1.RecordKey.Split(',');
        hdnRecordKeyId.Value = RecordKeyEditStr[0];
        iERP_DataLayer EDL = new iERP_DataLayer();
        SqlDataReader DR = null;

        string cEditSQL;
        long nRecordKeyId;
        // Only the parsed number goes into the command text; a key that does not parse leaves
        // nRecordKeyId at 0.
        long.TryParse(hdnRecordKeyId.Value, out nRecordKeyId);
        cEditSQL = "Execute EquipmentMaster_ListData " + nRecordKeyId.ToString();
        // Optional panels start hidden so that a record with no rows leaves them hidden.
        PnlHumiditySettings.Visible = false;
        PnlLuxUVSettings1.Visible = false;
        PnlLuxUVSettings2.Visible = false;
        pnlSCHSetting1.Visible = false;
        pnlSCHSetting2.Visible = false;
        pnlCO2Setting.Visible = false;
        pnlO2Setting.Visible = false;
        pnlSterilization.Visible = false;

        try
        {
            DR = EDL.GetDataReader(cEditSQL);
            if (DR.HasRows)
            {
                // Every returned row overwrites the same controls, so with several rows the last
                // one wins.
                while (DR.Read())
                {
                    txtEquipmentName.Text = DR["EquipmentName"].ToString();
                    hdnEquipmentId.Value= DR["EquipmentId"].ToString();
                    hdnEquipmentMasterId.Value = DR["EquipmentMasterId"].ToString();
                    hdnEquipmentType.Value = DR["EquipmentType"].ToString();
                    txtEquipmnetLogRate.Text = DR["EquipmnetLogRate"].ToString();
                    hdnEquipmenttypeGroup.Value = DR["EquipmentTypeGroup"].ToString();

                    // Status codes 0, 1 and 2 become Online, Offline and Not Active; any other
                    // code leaves txtStatus as it was.
                    if (DR["EquipmentStatus"].ToString() == "0")
                    {
                        txtStatus.Text = "Online";
                    }
                    if (DR["EquipmentStatus"].ToString() == "1")
                    {
                        txtStatus.Text = "Offline";
                    }
                    if (DR["EquipmentStatus"].ToString() == "2")
                    {
                        txtStatus.Text = "Not Active";
                    }
                    // EquipmentId must have at least four '.'-separated parts, for example
                    // "a.b.c.d" fills the four boxes with a, b, c and d; fewer parts throw
                    // IndexOutOfRangeException, which the outer catch shows as an alert.
                    string[] EquipmentIdSplit = DR["EquipmentId"].ToString().Split('.');
                    hdnEquipmentId.Value = DR["EquipmentId"].ToString(); 
                    txtEquipmentId1.Text = EquipmentIdSplit[0];
                    txtEquipmentId2.Text = EquipmentIdSplit[1];
                    txtEquipmentId3.Text = EquipmentIdSplit[2];
                    txtEquipmentId4.Text = EquipmentIdSplit[3];

                    PnlHumiditySettings.Visible = false;
                    PnlLuxUVSettings1.Visible = false;
                    PnlLuxUVSettings2.Visible = false;
                    pnlSCHSetting1.Visible = false;
                    pnlSCHSetting2.Visible = false;
                    pnlCO2Setting.Visible = false;
                    pnlO2Setting.Visible = false;
                    pnlSterilization.Visible = false;
                    pnlThaw.Visible = false;
                    lblSV1.Visible = false;
                    lblLL1.Visible = false;
                    lblHL1.Visible = false;
                    // Any type group containing "TC" shows the thaw panel and the stage 1 labels.
                    if (hdnEquipmenttypeGroup.Value.Contains("TC"))
                    {
                        pnlThaw.Visible = true;
                        lblSV1.Visible = true;
                        lblLL1.Visible = true;
                        lblHL1.Visible = true;
                    }
                    //Load PID Control
                    txtTempraturePIDCycleTime.Text = DR["TempraturePIDCycleTime"].ToString();
                    txtTempraturePIDKP.Text = DR["TempraturePIDKP"].ToString();
                    txtTempraturePIDOutputPower.Text = DR["TempraturePIDOutputPower"].ToString();
                    txtTempraturePIDTD.Text = DR["TempraturePIDTD"].ToString();
                    txtTempraturePIDTI.Text = DR["TempraturePIDTI"].ToString();
                    txtTempraturePIDTS.Text = DR["TempraturePIDTS"].ToString();
                    // The cooling selection is set only when the column is non-empty; a value
                    // missing from the list makes SelectedValue throw, which ends in the outer
                    // catch.
                    if (DR["TempratureCooling"].ToString() != "")
                    {
                        cmbTempratureCooling.SelectedValue = DR["TempratureCooling"].ToString();
                    }

                    txtHumidityPIDCycleTime.Text = DR["HumidityPIDCycleTime"].ToString();
                    txtHumidityPIDKP.Text = DR["HumidityPIDKP"].ToString();
                    txtHumidityPIDOutputPower.Text = DR["HumidityPIDOutputPower"].ToString();
                    txtHumidityPIDTD.Text = DR["HumidityPIDTD"].ToString();
                    txtHumidityPIDTI.Text = DR["HumidityPIDTI"].ToString();
                    txtHumidityPIDTS.Text = DR["HumidityPIDTS"].ToString();
                    if (DR["HumidityCooling"].ToString() != "")
                    {
                        cmbHumidityCooling.SelectedValue = DR["HumidityCooling"].ToString();
                    }


                    txtTempratureLowerLimit.Text = DR["TempratureLowerLimit"].ToString();
                    txtTempratureUpperLimit.Text = DR["TempratureUpperLimit"].ToString();
                    txtTempratureSetValue.Text = DR["TempratureSetValue"].ToString();

                    txtTempratureLowerLimit2.Text = DR["TempratureLowerLimit2"].ToString();
                    txtTempratureUpperLimit2.Text = DR["TempratureUpperLimit2"].ToString();
                    txtTempratureSetValue2.Text = DR["TempratureSetValue2"].ToString();

                    txtTempratureLowerLimit3.Text = DR["TempratureLowerLimit3"].ToString();
                    txtTempratureUpperLimit3.Text = DR["TempratureUpperLimit3"].ToString();
                    txtTempratureSetValue3.Text = DR["TempratureSetValue3"].ToString();

                    txtTempratureLowerLimit4.Text = DR["TempratureLowerLimit4"].ToString();
                    txtTempratureUpperLimit4.Text = DR["TempratureUpperLimit4"].ToString();
                    txtTempratureSetValue4.Text = DR["TempratureSetValue4"].ToString();

                    try
                    {
                        // Soak times are stored as "hours:minutes", for example "2:30" gives 2 and
                        // 30; if any value lacks a colon, indexing [1] throws and all eight boxes
                        // are reset to "0", including those already filled.
                        string[] soakTime1 = DR["SoakTime1"].ToString().Split(':');
                        string[] soakTime2 = DR["SoakTime2"].ToString().Split(':');
                        string[] soakTime3 = DR["SoakTime3"].ToString().Split(':');
                        string[] soakTime4 = DR["SoakTime4"].ToString().Split(':');

                        txtSoakTimeH1.Text = soakTime1[0];
                        txtSoakTimeM1.Text = soakTime1[1];
                        txtSoakTimeH2.Text = soakTime2[0];
                        txtSoakTimeM2.Text = soakTime2[1];
                        txtSoakTimeH3.Text = soakTime3[0];
                        txtSoakTimeM3.Text = soakTime3[1];
                        txtSoakTimeH4.Text = soakTime4[0];
                        txtSoakTimeM4.Text = soakTime4[1];
                    }
                    catch (Exception ex)
                    {
                        txtSoakTimeH1.Text = "0";
                        txtSoakTimeM1.Text ="0";
                        txtSoakTimeH2.Text = "0";
                        txtSoakTimeM2.Text = "0";
                        txtSoakTimeH3.Text = "0";
                        txtSoakTimeM3.Text = "0";
                        txtSoakTimeH4.Text = "0";
                        txtSoakTimeM4.Text = "0";
                    }

                    txtRampTime1.Text = DR["RampTime1"].ToString();
                    txtRampTime2.Text = DR["RampTime2"].ToString();
                    txtRampTime3.Text = DR["RampTime3"].ToString();
                    txtRampTime4.Text = DR["RampTime4"].ToString();
                    txtLowerRange.Text = DR["LowerRange"].ToString();
                    txtHigherRange.Text = DR["HigherRange"].ToString();
                    txtNoOfCycles.Text = DR["NoOfCycles"].ToString();

                    txtHumidityLowerLimit.Text = DR["HumidityLowerLimit"].ToString();
                    txtHumidityUpperLimit.Text = DR["HumidityUpperLimit"].ToString();
                    txtHumiditySetValue.Text = DR["HumiditySetValue"].ToString();

                    // Limits arrive as '@'-separated lists: index 0 is temperature and index 1
                    // humidity, for example "10@20@30" gives temperature 10 and humidity 20, and
                    // the break skips the rest; a high-limit list shorter than the low-limit list
                    // throws.
                    string[] lowLimits = DR["ParameterLowLimit"].ToString().Split('@');
                    string[] highLimits= DR["ParameterHighLimit"].ToString().Split('@');
                    hdnTempratureSetValueLL.Value = "0";
                    hdnTempratureSetValueHL.Value = "0";
                    hdnHumiditySetValueLL.Value = "0";
                    hdnHumiditySetValueHL.Value = "0";

                    for (int j = 0; j < lowLimits.Length; j++)
                    {
                        if (j == 0)
                        {
                            hdnTempratureSetValueLL.Value = lowLimits[j];
                            hdnTempratureSetValueHL.Value = highLimits[j];

                        }
                        if (j == 1)
                        {
                            hdnHumiditySetValueLL.Value = lowLimits[j];
                            hdnHumiditySetValueHL.Value = highLimits[j];
                            break;
                        }
                    }

                    //LUX UV Setting
                    txtLUVSettingLxuValue.Text = DR["SetLuxValue"].ToString();
                    txtLUVSettingUVValue.Text = DR["SetUVValue"].ToString();
                    txtLUVSettingLUXIntensity.Text = DR["MeasuredLUXIntensity"].ToString();
                    txtLUVSettingUVIntensity.Text = DR["MeasuredUVIntensity"].ToString();

                    //SHC
                    txtSetSpeed.Text = DR["SetSCHSpeed"].ToString();
                    txtSetTime.Text = DR["SetSCHTime"].ToString();
                    txtSetSpeedLowAlarm.Text = DR["SetSCHLowAlarm"].ToString();
                    txtSetSpeedHighAlarm.Text = DR["SetSCHHighAlarm"].ToString();

                    //CO2
                    txtCO2SetValue.Text = DR["CO2SetValue"].ToString();
                    txtCO2LowAlarm.Text = DR["CO2LowerLimit"].ToString();
                    txtCO2HighAlarm.Text = DR["CO2HigherLimit"].ToString();

                    //O2
                    txtO2SetValue.Text = DR["O2SetValue"].ToString();
                    txtO2LowAlarm.Text = DR["O2LowerLimit"].ToString();
                    txtO2HighAlarm.Text = DR["O2HigherLimit"].ToString();

                    //Sterilization
                    txtSterilizationSV.Text = DR["SterilizationSetValue"].ToString();
                    txtSterilizationTime.Text = DR["SterilizationSetTime"].ToString();

                    // Convert.ToInt32 throws on a DBNull Version, and that error reaches the outer
                    // catch.
                    PLCVersion = Convert.ToInt32(DR["Version"]);
                    hdnVersion.Value = PLCVersion.ToString();
                    // The O2 panel is shown whenever CO2HidePanel is anything other than "0".
                    if (DR["CO2HidePanel"].ToString() != "0")
                    {
                        pnlO2Setting.Visible = true;
                    }
                    // Versions above 400 show and fill the lower-lower and upper-upper limit
                    // panels, for example 401 shows them and 400 hides them and writes "0.0" into
                    // their boxes.
                    if (PLCVersion > 400)
                    {
                        PnlHumLowerLowerLimit.Visible = true;
                        PnlHumUpperUpperLimit.Visible = true;
                        PnlTempLowerLowerLimit.Visible = true;
                        PnlTempUpperUpperLimit.Visible = true;
                        txtTempLowerLowerLimit.Text = DR["TempratureLowerLowerLimit"].ToString();
                        txtTempUpperUpperLimit.Text = DR["TempratureUpperUpperLimit"].ToString();
                        txtHumLowerLowerLimit.Text = DR["HumidityLowerLowerLimit"].ToString();
                        txtHumUpperUpperLimit.Text = DR["HumidityUpperUpperLimit"].ToString();

                    }
                    else
                    {
                        PnlHumLowerLowerLimit.Visible = false;
                        PnlHumUpperUpperLimit.Visible = false;
                        PnlTempLowerLowerLimit.Visible = false;
                        PnlTempUpperUpperLimit.Visible = false;
                        txtTempLowerLowerLimit.Text = "0.0";
                        txtTempUpperUpperLimit.Text = "0.0";
                        txtHumLowerLowerLimit.Text = "0.0";
                        txtHumUpperUpperLimit.Text = "0.0";
                    }
                }

                // BindData runs before the loop below because the loop reads the parameter types
                // from the freshly bound rows.
                BindData();
                BindEquipmentWriteStatus();

                bool booltemp, boolhum, boolparam;
                int inttempTotalSensor, inthumTotalSensor, inlineTotalSensor;

                inttempTotalSensor = 0;
                inthumTotalSensor = 0;
                inlineTotalSensor = 0;

                booltemp = false;
                boolhum = false;
                boolparam = false;

                // For each parameter row: the first "T" or "T1" row sets the temperature heading,
                // the first "H" or "T2" row sets the humidity heading, and the first matching type
                // group among "PS", "SHC" and "CO", checked in that order, picks the extra panels.
                // For example rows T, T and H in a group containing "CO" give totals of 2 and 1,
                // with humidity, sterilization and CO2 panels shown. These panels stay hidden when
                // the grid is empty.
                if (GVDeviceParameter.Rows.Count > 0)
                {
                    string cParameterType = string.Empty;

                    foreach (GridViewRow gvr in GVDeviceParameter.Rows)
                    {
                        Label lblParameterType = (Label)gvr.FindControl("lblParameterType");
                        cParameterType = lblParameterType.Text;

                        if (cParameterType == "T" || cParameterType == "T1")
                        {
                            if (booltemp == false)
                            {
                                if (cParameterType == "T1")
                                {
                                    lblTempratureSettings.Text = "Chamber 1";
                                }
                                else
                                {
                                    lblTempratureSettings.Text = "Temperature";
                                    
                                }
                                booltemp = true;
                            }
                        }
                        if (cParameterType == "H" || cParameterType == "T2")
                        {
                            if (boolhum == false)
                            {
                                // The humidity panel is shown only for type groups containing "D",
                                // "H" or "CO"; the heading and cooling controls are still updated
                                // otherwise.
                                if (hdnEquipmenttypeGroup.Value.Contains("D") || hdnEquipmenttypeGroup.Value.Contains("H") || hdnEquipmenttypeGroup.Value.Contains("CO"))
                                {
                                    PnlHumiditySettings.Visible = true;
                                }

                                // A "T2" row turns the humidity block into a second chamber and
                                // shows its cooling selector.
                                if (cParameterType == "T2")
                                {
                                    lblHumiditySetting.Text = "Chamber 2";
                                    lblcooling.Visible = true;
                                    cmbHumidityCooling.Visible = true;
                                }
                                else
                                {
                                    cmbHumidityCooling.Visible = false;
                                    lblcooling.Visible = false;
                                    lblHumiditySetting.Text = "Humidity";
                                    
                                }
                                boolhum = true;
                            }

                        }
                        if (hdnEquipmenttypeGroup.Value.Contains("PS") && boolparam == false)
                        {
                            PnlLuxUVSettings1.Visible = true;
                            PnlLuxUVSettings2.Visible = true;
                            pnlSCHSetting1.Visible = false;
                            pnlSCHSetting2.Visible = false;
                            pnlCO2Setting.Visible = false;
                            pnlO2Setting.Visible = false;
                            pnlSterilization.Visible = false;
                            boolparam = true;
                        }
                        if (hdnEquipmenttypeGroup.Value.Contains("SHC") && boolparam == false)
                        {
                            PnlLuxUVSettings1.Visible = false;
                            PnlLuxUVSettings2.Visible = false;
                            pnlSCHSetting1.Visible = true;
                            pnlSCHSetting2.Visible = true;
                            pnlCO2Setting.Visible = false;
                            pnlO2Setting.Visible = false;
                            pnlSterilization.Visible = false;
                            boolparam = true;
                        }
                        // This branch shows the sterilization and CO2 panels but leaves the O2
                        // panel as the CO2HidePanel check set it.
                        if (hdnEquipmenttypeGroup.Value.Contains("CO") && boolparam == false)
                        {
                            PnlLuxUVSettings1.Visible = false;
                            PnlLuxUVSettings2.Visible = false;
                            pnlSCHSetting1.Visible = false;
                            pnlSCHSetting2.Visible = false;
                            pnlSterilization.Visible = true;
                            pnlCO2Setting.Visible = true;
                            boolparam = true;
                        }
                        // Counted on every row, not just the first, so the totals are the number
                        // of rows of each type.
                        if (cParameterType == "T" || cParameterType == "T1")
                        {
                            inttempTotalSensor = inttempTotalSensor + 1;
                        }
                        if (cParameterType == "H" || cParameterType == "T2")
                        {
                            inthumTotalSensor = inthumTotalSensor + 1;
                        }
                        if (cParameterType == "UL")
                        {
                            inlineTotalSensor = inlineTotalSensor + 1;
                        }

                    }
                    txtTempratureTotalSensor.Text = inttempTotalSensor.ToString();
                    txtHumidityTotalSensor.Text = inthumTotalSensor.ToString();
                }

                
            }
            iERPToolBar1.GenFunction.SetFocus(this.Page, txtEquipmentName.ClientID);


        }
        catch (Exception ex)
        {
            // Any failure during loading is shown as an alert and the edit is reported as not
            // handled.
            iERPToolBar1.GenFunction.AlertUser(iERPToolBar1.GenFunction.ReplaceASC(ex.Message), this.Page);
            e.handled = false;
        }
        finally
        {
            // The reader is disposed whether or not loading succeeded.
            if (DR != null) DR.Dispose();
            EDL = null;
        }
    }
    /// <summary>
    /// Saves inside one transaction: rows and equipment details are written by SaveData, committed
    /// only if it returns true, and a successful save clears the toolbar comment box and starts
    /// Timer1 to watch the resulting writes.
    /// </summary>
    private void ToolBar_Save(object sender, ToolBarSaveArgs e)
    {
        // Failed page validators stop the save before any transaction is opened.
        if (!this.Page.IsValid)
        {
            e.handled = false;
            return;
        }
        ReturnMessage = "";
        {
            iERP_DataLayer EDEL = new iERP_DataLayer();
            EDEL.DataBeginTran();
            //Information Save
            e.handled = SaveData(EDEL);
            if (e.handled == true)
            {
                EDEL.DataCommitTran();
                ((TextBox)iERPToolBar1.FindControl("txtComments")).Text = string.Empty;
                Timer1.Enabled = true;
            }
            else
            {
                EDEL.DataRollback();
                iERPToolBar1.GenFunction.AlertUser("Operation Failed  !!", this.Page);
            }
            // After an add, the key goes back to "0" so the next save is again an add.
            if (iERPToolBar1.PageMode == "A") { hdnRecordKeyId.Value = "0"; }
            ReturnMessage = "";
            EDEL = null;
        }
    }
    /// <summary>
    /// Deletes only the first selected key with a prompt; handled becomes true when DeleteData
    /// reports no error.
    /// </summary>
    private void ToolBar_Delete(object sender, ToolBarDeleteArgs e)
    {
        e.handled = true;
        iERP_DataLayer EDEL = new iERP_DataLayer();
        int cErrorCount = 0;
        string[] RecordKeydeleteStr = iERPToolBar1.RecordKey.Split(',');
        hdnRecordKeyId.Value = RecordKeydeleteStr[0];
        // The key is stored in hdnRecordKeyId before the call, and the data-layer delete receives
        // this.Page.
        cErrorCount = DeleteData(EDEL, hdnRecordKeyId.Value, true);
        e.handled = !Convert.ToBoolean(cErrorCount);
        EDEL = null;
    }
    /// <summary>
    /// Deletes every selected key without per-record prompts and sums the error counts, for example
    /// three keys with one failure give 1 and the "Delete Failed" alert.
    /// </summary>
    private void ToolBar_DeleteBulk(object sender, ToolBarDeleteBulkArgs e)
    {
        e.handled = true;
        iERP_DataLayer EDEL = new iERP_DataLayer();
        int cErrorCount = 0;
        string[] RecordKeydeleteStr = iERPToolBar1.RecordKey.Split(',');
        for(int Count=0; Count < RecordKeydeleteStr.Length; Count++)
        {
            hdnRecordKeyId.Value = RecordKeydeleteStr[Count];
            cErrorCount = cErrorCount + DeleteData(EDEL, hdnRecordKeyId.Value, false);
        }

        if (cErrorCount == 0)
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
    /// Find, Help, Print, Refresh and Exit only mark the event handled and do no other work.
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
    /// <summary>
    /// Clears all input controls under the given root through the toolbar's helper.
    /// </summary>
    private void ClearData(Control cRoot)
    {
        iERPToolBar1.GenFunction.ClearAllControl(cRoot, this.Page);
    }
    /// <summary>
    /// Each call opens and ends its own transaction, so in a bulk delete earlier records stay
    /// deleted when a later one fails; a zero count from the MainTable "_Delete" call rolls back
    /// and returns 1.
    /// </summary>
    private int DeleteData(iERP_DataLayer EDEL, string cRecordKey, Boolean promptMessage)
    {
        EDEL.DataBeginTran();
        int cErrorCount = 0;
        long lRecCount = EDEL.ExecuteDeleteData(EDEL, this.Page, promptMessage, iERPToolBar1.MainTable + "_Delete");
        if( lRecCount  != 0)
        {
            EDEL.DataCommitTran();
        }
        else
        {
            EDEL.DataRollback();
            cErrorCount = 1;
        }
        return cErrorCount;
    }
    /// <summary>
    /// Writes each checked parameter row, then the equipment details. The first row whose "_Manage"
    /// call returns 0 makes it return false at once, leaving later rows unwritten and skipping
    /// SaveDataDetails. If no row is checked, the result comes from SaveDataDetails alone.
    /// </summary>
    private bool SaveData(iERP_DataLayer EDEL)
    {
        bool boolSave = false;
        long lRecCount;
        // The toolbar's comment box is copied into a hidden field before any row is written.
        hdnLoginComments.Value = ((TextBox)iERPToolBar1.FindControl("txtComments")).Text;

        foreach (GridViewRow row in GVDeviceParameter.Rows)
        {
            CheckBox chkRecordId = (CheckBox)row.Cells[0].FindControl("chkRecordId");
            if (chkRecordId.Checked == true)
            {
                // The one-based row position is the same numbering BindDeviceCurrentStatus matches
                // against EquipmentMasterParameterNo.
                hdnEquipmentMasterParameterNo.Value = (row.RowIndex + 1).ToString();
                // Cells 1 and 2 are read as plain cell text, so those columns must render their
                // value directly rather than through a template control.
                hdnEquipmentMasterParameterId.Value = row.Cells[1].Text;
                hdnEquipmentMasterId.Value = row.Cells[2].Text;
                Label lblParameterName = (Label)GenFunction.GetObjectGridControls(row.Cells[3].Controls, "lblParameterName");
                hdnParameterName.Value = lblParameterName.Text;
                Label lblUnit = (Label)GenFunction.GetObjectGridControls(row.Cells[4].Controls, "lblUnit");
                hdnParameterUnit.Value = lblUnit.Text;
                Label lblParameterResolution = (Label)GenFunction.GetObjectGridControls(row.Cells[5].Controls, "lblParameterResolution");
                // Reverses the display mapping in ItemDataBound, turning the step into a decimal
                // count, for example "0.01" becomes "2"; any other text leaves the value set by
                // the previous checked row.
                if (lblParameterResolution.Text == "1")
                {
                    hdnParameterResolution.Value = "0";
                }
                if (lblParameterResolution.Text == "0.1")
                {
                    hdnParameterResolution.Value = "1";
                }
                if (lblParameterResolution.Text == "0.01")
                {
                    hdnParameterResolution.Value = "2";
                }
                if (lblParameterResolution.Text == "0.001")
                {
                    hdnParameterResolution.Value = "3";
                }
                HtmlColorDropDown oHCDD = (HtmlColorDropDown)GenFunction.GetObjectGridControls(row.Cells[6].Controls, "cmbColors");
                hdnParameterColor.Value = oHCDD.SelectedColorName;
                hdnParameterColorCode.Value = oHCDD.SelectedColorHexValue;

                TextBox txtParameterLowerLimit = (TextBox)GenFunction.GetObjectGridControls(row.Cells[8].Controls, "txtParameterLowerLimit");
                hdnParameterLowerLimit.Value = txtParameterLowerLimit.Text;
                TextBox txtParameterUpperLimit = (TextBox)GenFunction.GetObjectGridControls(row.Cells[9].Controls, "txtParameterUpperLimit");
                hdnParameterUpperLimit.Value = txtParameterUpperLimit.Text;
                DropDownList cmbParameterAxis = (DropDownList)GenFunction.GetObjectGridControls(row.Cells[11].Controls, "cmbParameterAxis");
                hdnParameterAxis.Value = cmbParameterAxis.SelectedValue;
                // The alert value is always sent as "0".
                hdnParameterAlert.Value = "0";
                // The returned nonzero value replaces hdnRecordKeyId, so after several rows the
                // key holds the last row's result.
                lRecCount = EDEL.ExecuteUpdateData(EDEL, this.Page, true, iERPToolBar1.MainTable + "_Manage", iERPToolBar1.PageMode, ref ReturnMessage);
                if (lRecCount != 0)
                {
                    boolSave = true;
                    hdnRecordKeyId.Value = lRecCount.ToString();
                }
                else
                {
                    boolSave = false;
                    return boolSave;
                }
            }
        }

        boolSave = SaveDataDetails(EDEL);



        return boolSave;
    }
    /// <summary>
    /// Builds the four soak time strings, each half passed through TranslateNumber and joined with
    /// ':', then calls EquipmentMaster_Update; a nonzero count means success.
    /// </summary>
    private bool SaveDataDetails(iERP_DataLayer EDEL)
    {
        bool boolSave = false;
        long lRecCount;
        hdnSoakTime1.Value = GenFunction.TranslateNumber(txtSoakTimeH1.Text)+":"+ GenFunction.TranslateNumber(txtSoakTimeM1.Text);
        hdnSoakTime2.Value = GenFunction.TranslateNumber(txtSoakTimeH2.Text)+":"+ GenFunction.TranslateNumber(txtSoakTimeM2.Text);
        hdnSoakTime3.Value = GenFunction.TranslateNumber(txtSoakTimeH3.Text) + ":" + GenFunction.TranslateNumber(txtSoakTimeM3.Text);
        hdnSoakTime4.Value =  GenFunction.TranslateNumber(txtSoakTimeH4.Text) + ":" + GenFunction.TranslateNumber(txtSoakTimeM4.Text);

        lRecCount = EDEL.ExecuteUpdateData(EDEL, this.Page, true, "EquipmentMaster_Update", iERPToolBar1.PageMode, ref ReturnMessage);
        if (lRecCount != 0)
        {
            boolSave = true;
        }
        return boolSave;
    }
    /// <summary>
    /// Fills a dropdown from a procedure, passing the parameter string only when it is non-empty,
    /// then moves focus to the list.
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
    /// <summary>
    /// Selects each non-empty value in the list. FindByValue returns null for a missing value, so
    /// .Selected throws and the catch sets SelectedIndex to 0, which clears the selection and
    /// selects the first item. For example ["A","Z"] with no "Z" ends with only the first item
    /// selected.
    /// </summary>
    protected void SelectListBoxItems(string[] Str, ListBox Lst)
    {
        foreach (string itemValue in Str)
        {
            try
            {
                if (itemValue != "")
                    Lst.Items.FindByValue(itemValue).Selected = true;
            }
            catch
            {
                Lst.SelectedIndex = 0;
            }
        }
    }

    #endregion

    #region Equipment Write Status Setting Events
    /// <summary>
    /// Write-status rows whose status in cell 8 reads Canceled, Done or Failed, in any case, get a
    /// disabled checkbox so they cannot be cancelled; cell 4 is reformatted as a date-time without
    /// seconds.
    /// </summary>
    protected void ItemDataBoundWriteStatus(object sender, GridViewRowEventArgs e)
    {
        try
        {
            if (e.Row.RowType == DataControlRowType.DataRow || e.Row.RowType == DataControlRowType.Separator)
            {
                int ERowIndex = e.Row.RowIndex;
                if (ERowIndex == -1)
                    return;

                CheckBox ChkB = (CheckBox)e.Row.Cells[0].Controls[1];
                if (e.Row.Cells[8].Text.Trim().ToUpper() == "CANCELED" || e.Row.Cells[8].Text.Trim().ToUpper()== "DONE" || e.Row.Cells[8].Text.Trim().ToUpper() == "FAILED")
                {
                    ChkB.Enabled = false;
                }

                e.Row.Cells[4].Text = iERPToolBar1.GenFunction.FormatNullableDateTimeWithOutSec(e.Row.Cells[4].Text);
            }
        }
        catch { throw; }
    }
    /// <summary>
    /// Binds the write-status grid and reports whether polling can stop. It returns true when at
    /// least one row exists and none has status "F". The first "F" row sets hdnBreakCheck to "1"
    /// and returns false. An empty table or a query error also returns false, but without the break
    /// flag. For example statuses P, P return true, and P, F return false and set the flag.
    /// </summary>
    private bool BindEquipmentWriteStatus()
    {
        bool boolStatus = false;
        iERP_DataLayer EDL = new iERP_DataLayer();
        DataSet ds = new DataSet();
        SqlParameter[] prm = new SqlParameter[5];
        // Business unit and branch are always sent as 0, and the status filter as an empty string.
        prm[0] = new SqlParameter("@BusinessUnitId", SqlDbType.BigInt); prm[0].Value = 0;
        prm[1] = new SqlParameter("@BranchId", SqlDbType.BigInt); prm[1].Value = 0;
        prm[2] = new SqlParameter("@EquipmentMasterId", SqlDbType.NVarChar, 500); prm[2].Value = hdnEquipmentMasterId.Value;
        prm[3] = new SqlParameter("@UserId", SqlDbType.BigInt); prm[3].Value = hdnUserId.Value;
        prm[4] = new SqlParameter("@Status", SqlDbType.NVarChar, 5); prm[4].Value ="";
    
        try
        {
            ds = EDL.GetDataSet("EquipmentMasterWrite_ListData", prm);
            GVEquipmentWriteStatus.DataSource = ds;
            GVEquipmentWriteStatus.DataBind();
            if (ds.Tables[0].Rows.Count != 0)
            {
                for (int intRow = 0; intRow < ds.Tables[0].Rows.Count; intRow++)
                {
                    if (ds.Tables[0].Rows[intRow]["Status"].ToString() == "F")
                    {
                        hdnBreakCheck.Value = "1";
                        boolStatus=false;
                        return false;

                    }
                    boolStatus = true;
                }
            }
        }
        catch (Exception Ex)
        {
            GenFunction.AlertUser(Ex.Message.ToString(), this.Page);
        }
        finally
        {
            EDL = null;
        }
        return boolStatus;
    }
    #endregion

    #region Equipment Write Events
    /// <summary>
    /// Stops the timer, then restarts it only when writes are neither all reported nor broken off.
    /// For example an empty status table keeps it ticking, while an "F" row stops it. The grid is
    /// rebound a second time afterward, and that call can set hdnBreakCheck to "1" again, which the
    /// next Page_Load then acts on.
    /// </summary>
    protected void Timer1_Tick(object sender, EventArgs e)
    {
        Timer1.Enabled = false;

        if (BindEquipmentWriteStatus())
        {
            pnlWait.Visible = false;
        }
        else if (hdnBreakCheck.Value == "1")
        {
            pnlWait.Visible = false;
            hdnBreakCheck.Value = "0";
        }
        else
        {
            Timer1.Enabled = true;
        }
        
        BindEquipmentWriteStatus();
        intTimerStopEvent = intTimerStopEvent + 1;
    }
    /// <summary>
    /// Marks every checked write-status row as cancelled ("C") with the row's cell 5 label plus "
    /// Cancelled", alerts and rebinds after each row, and sets hdnBreakCheck so the next request
    /// stops polling; with nothing checked it only shows an alert.
    /// </summary>
    protected void BtnCancel_Click(object sender, EventArgs e)
    {
        Boolean isSelect = false;
        foreach (GridViewRow row in GVEquipmentWriteStatus.Rows)
        {
            CheckBox chkRecordId = (CheckBox)row.Cells[0].Controls[1];
            if (chkRecordId.Checked == true)
            {
                isSelect = true;
                iERP_DataLayer EDL = new iERP_DataLayer();
                SqlParameter[] prm = new SqlParameter[5];
                prm[0] = new SqlParameter("@EquipmentMasterWriteId", SqlDbType.BigInt); prm[0].Value = row.Cells[1].Text;
                prm[1] = new SqlParameter("@Status", SqlDbType.NVarChar, 5); prm[1].Value = "C";
                prm[2] = new SqlParameter("@EquipmentMasterId", SqlDbType.BigInt); prm[2].Value = row.Cells[2].Text;
                prm[3] = new SqlParameter("@ParameterLabel", SqlDbType.NVarChar, 100); prm[3].Value = row.Cells[5].Text + " Cancelled";
                prm[4] = new SqlParameter("@sssUserId", SqlDbType.BigInt); prm[4].Value = hdnUserId.Value;

                try
                {
                    hdnBreakCheck.Value = "1";
                    EDL.ExecuteNonQuery("EquipmentMasterWrite_Status_Manage", prm);
                    GenFunction.AlertUser("Record Cancelled Successfully", this.Page);
                    BindEquipmentWriteStatus();
                }
                catch (Exception Ex)
                {
                    GenFunction.AlertUser(Ex.Message.ToString(), this.Page);
                }
                finally
                {
                    EDL = null;
                }
            }
        }
        if (!isSelect)
        {
            GenFunction.AlertUser("Select Atleast One Record To Cancel", this.Page);
        }
    }
    /// <summary>
    /// When a grid bound to a DataSet or DataTable has no rows, binds a single blank row from a
    /// cloned schema and hides it so the grid still renders. A later lone all-blank row with no
    /// data source is hidden the same way.
    /// </summary>
    protected void EmptyGridFix(GridView grdView)
    {
        if (grdView.Rows.Count == 0 && grdView.DataSource != null)
        {
            DataTable dt = null;
            if (grdView.DataSource is DataSet)
            {
                dt = ((DataSet)grdView.DataSource).Tables[0].Clone();
            }
            else if (grdView.DataSource is DataTable)
            {
                dt = ((DataTable)grdView.DataSource).Clone();
            }

            if (dt == null)
            { return; }

            dt.Rows.Add(dt.NewRow());
            grdView.DataSource = dt;
            grdView.DataBind();

            grdView.Rows[0].Visible = false;
            grdView.Rows[0].Controls.Clear();
        }
        if (grdView.Rows.Count == 1 && grdView.DataSource == null)
        {
            bool fRowIsEmpty = true;
            for (int i = 0; i < grdView.Rows[0].Cells.Count; i++)
            {
                if (grdView.Rows[0].Cells[i].Text != string.Empty) { fRowIsEmpty = false; }
            }
            if (fRowIsEmpty)
            {
                grdView.Rows[0].Visible = false;
                grdView.Rows[0].Controls.Clear();
            }
        }
    }
    /// <summary>
    /// Stores the current key in Session["EquipmentMasterId"] ("0" when empty) and queries the
    /// parameter rows for that key; on an error it alerts and returns a DataSet with no tables.
    /// </summary>
    private DataSet GridDataSource()
    {
        iERP_DataLayer SEDL = new iERP_DataLayer();
        DataSet dsGDS = new DataSet();
        if (hdnRecordKeyId.Value != "")
        {
            Session["EquipmentMasterId"] = hdnRecordKeyId.Value;
        }
        else
        {
            Session["EquipmentMasterId"] = "0";
        }
        SqlParameter[] prmGDS = new SqlParameter[1];
        prmGDS[0] =new SqlParameter("@EquipmentMasterId", SqlDbType.BigInt);
        prmGDS[0].Value = Session["EquipmentMasterId"].ToString();
        

        try
        {

            dsGDS = SEDL.GetDataSet("EquipmentMasterParameter_ListData", prmGDS);

        }
        catch (Exception Ex)
        {
            GenFunction.AlertUser(Ex.Message.ToString(), this.Page);
        }
        finally
        {
            SEDL = null;
        }
        return dsGDS;
    }
    /// <summary>
    /// Re-queries and sorts the parameter rows, then stores the sorted copy in "GATempData" before
    /// binding so ItemDataBound reads the same order the grid shows.
    /// </summary>
    protected void SortRecords(object sender, GridViewSortEventArgs e)
    {
        DataSet DSDVPSorting = GridDataSource();
        if (DSDVPSorting != null)
        {
            DataView DVDVPSortResult = new DataView(DSDVPSorting.Tables[0]);
            DVDVPSortResult.Sort = GetSortExpression(e);
            DataSet DSDVPSorted = new DataSet();
            DSDVPSorted.Tables.Add(DVDVPSortResult.ToTable());
            Session["GATempData"] = DSDVPSorted;
            GVDeviceParameter.DataSource = DVDVPSortResult;
            GVDeviceParameter.DataBind();
        }
    }
    /// <summary>
    /// Toggles direction per column. The first click on a column stores "ASC" but returns the
    /// column with an empty direction, which DataView treats as ascending. The next click on the
    /// same column returns "DESC", then "ASC", and so on. A different column clears the stored
    /// direction. Columns are compared lowercased, so case differences count as the same column.
    /// </summary>
    private string GetSortExpression(GridViewSortEventArgs e)
    {
        string cSortDirection = string.Empty;
        if (ViewState["SortExpression"] != null && !ViewState["SortExpression"].ToString().Equals(e.SortExpression.ToLower()))
        {
            ViewState["SortDirection"] = null;
        }

        if (ViewState["SortDirection"] != null)
        {
            if (ViewState["SortDirection"].ToString().Equals("ASC"))
            {
                cSortDirection = "DESC";
                ViewState["SortDirection"] = "DESC";
            }
            else
            {
                cSortDirection = "ASC";
                ViewState["SortDirection"] = "ASC";
            }
        }
        else
        {
            ViewState["SortDirection"] = "ASC";
        }
        ViewState["SortExpression"] = e.SortExpression.ToLower();
        return e.SortExpression + " " + cSortDirection;
    }
    /// <summary>
    /// Fills the template controls of each data row from "GATempData" at the same row index, so the
    /// session data must match the grid's rows and order. Resolution digits become steps, for
    /// example "2" becomes "0.01", and the colour dropdown is disabled until the row is checked.
    /// </summary>
    protected void ItemDataBound(object sender, GridViewRowEventArgs e)
    {
        try
        {
            if (e.Row.RowType == DataControlRowType.DataRow || e.Row.RowType == DataControlRowType.Separator)
            {
                int ERowIndex = e.Row.RowIndex;
                if (ERowIndex == -1)
                {
                    return;
                }
                if (Session["GATempData"] != null)
                {
                    DSPATempData = new DataSet();
                    DSPATempData = (DataSet)Session["GATempData"];

                    Label lblUnit = (Label)e.Row.Cells[4].Controls[1];
                    lblUnit.Text = Convert.ToString(DSPATempData.Tables[0].Rows[ERowIndex]["ParameterUnit"]);

                    Label lblParameterResolution = (Label)e.Row.Cells[5].Controls[1];
                    lblParameterResolution.Text = Convert.ToString(DSPATempData.Tables[0].Rows[ERowIndex]["ParameterResolution"] );
                    if (lblParameterResolution.Text == "0")
                    {
                        lblParameterResolution.Text = "1";
                    }
                    else if (lblParameterResolution.Text == "1")
                    {
                        lblParameterResolution.Text = "0.1";
                    }
                    else if (lblParameterResolution.Text == "2")
                    {
                        lblParameterResolution.Text = "0.01";
                    }
                    else if (lblParameterResolution.Text == "3")
                    {
                        lblParameterResolution.Text = "0.001";
                    }
                    HtmlColorDropDown oHCDD = (HtmlColorDropDown)e.Row.Cells[6].Controls[1];
                    oHCDD.SelectedColorName = Convert.ToString(DSPATempData.Tables[0].Rows[ERowIndex]["ParameterColor"]);
                    oHCDD.Attributes.Add("disabled", "disabled");

                    DropDownList cmbParameterAxis = (DropDownList)e.Row.Cells[11].Controls[1];
                    cmbParameterAxis.SelectedValue = Convert.ToString(DSPATempData.Tables[0].Rows[ERowIndex]["ParameterAxis"]);

                }
            }
        }
        catch { throw; }
    }
    /// <summary>
    /// The DataSet is put into the session before DataBind, because ItemDataBound reads it while
    /// the rows are being created.
    /// </summary>
    private void BindData()
    {
        try
        {
            DataSet ds = new DataSet();
            
            ds = GridDataSource();

            GVDeviceParameter.DataSource = ds;
            Session.Add("GATempData", ds);
            GVDeviceParameter.DataBind();
            
        }
        catch (Exception Ex)
        {
            GenFunction.AlertUser(Ex.Message.ToString(), this.Page);
        }
    }
    /// <summary>
    /// Uses the selected value of the row's cell 5 dropdown as the decimal argument for the
    /// currency masks on that row's lower and upper limit boxes.
    /// </summary>
    protected void cmbParameterResolution_SelectedIndexChanged(object sender, EventArgs e)
    {
        System.Web.UI.WebControls.GridViewRow Gr = (System.Web.UI.WebControls.GridViewRow)((Control)sender).NamingContainer;
        DropDownList ddLst = (DropDownList)Gr.Cells[5].Controls[1];
        TextBox txtParameterLowerLimit = (TextBox)Gr.Cells[8].Controls[1];
        txtParameterLowerLimit.Attributes.Add("onkeyup", "return jm_currencymask(this," + ddLst.SelectedValue + " );");
        TextBox txtParameterUpperLimit = (TextBox)Gr.Cells[9].Controls[1];
        txtParameterUpperLimit.Attributes.Add("onkeyup", "return jm_currencymask(this," + ddLst.SelectedValue + " );");
    }

    /// <summary>
    /// Queues a pending ("P") "DI" write request for parameter number 1 of the first selected
    /// record, then swaps polling to TimerGetValues and shows the wait panel.
    /// </summary>
    protected void btnEquipmentDetails_Click(object sender, ImageClickEventArgs e)
    {
        string[] RecordKeyEditStr = iERPToolBar1.RecordKey.Split(',');
        hdnRecordKeyId.Value = RecordKeyEditStr[0];
        iERP_DataLayer EDL = new iERP_DataLayer();
        SqlParameter[] prm = new SqlParameter[10];
        try
        {
            prm[0] = new SqlParameter("@hdnBusinessUnitId", SqlDbType.BigInt); prm[0].Value = hdnBusinessUnitId.Value;
            prm[1] = new SqlParameter("@hdnBranchId", SqlDbType.BigInt); prm[1].Value = hdnBranchId.Value;
            prm[2] = new SqlParameter("@EquipmentMasterId", SqlDbType.BigInt); prm[2].Value = hdnRecordKeyId.Value;
            prm[3] = new SqlParameter("@EquipmentMasterParameterNo", SqlDbType.TinyInt); prm[3].Value = "1";
            prm[4] = new SqlParameter("@UserId", SqlDbType.BigInt); prm[4].Value = Convert.ToInt64(Session["UserId"]);
            prm[5] = new SqlParameter("@SettingParameterType", SqlDbType.NVarChar, 10); prm[5].Value = "DI"; //DI //AI
            prm[6] = new SqlParameter("@SettingParameterLabel", SqlDbType.NVarChar, 100); prm[6].Value = string.Empty;
            prm[7] = new SqlParameter("@SettingParameterValue", SqlDbType.NVarChar, 50); prm[7].Value = string.Empty;
            prm[8] = new SqlParameter("@Status", SqlDbType.NVarChar, 10); prm[8].Value = "P"; //"P" pending
            prm[9] = new SqlParameter("@Comments", SqlDbType.NVarChar, 255); prm[9].Value = string.Empty;
            EDL.ExecuteNonQuery("EquipmentMasterWrite_Manage", prm);
            TimerGetValues.Enabled = true;
            Timer1.Enabled = false;
            pnlWait.Visible = true;
            GenFunction.AlertUser("Request Sent Successfully ,Wait for some time...", this.Page);
        }
        catch (Exception Ex)
        {
            GenFunction.AlertUser(Ex.Message.ToString(), this.Page);
        }
        finally
        {
            EDL = null;
        }
    }
    /// <summary>
    /// Queues a write request with status "SP" for the given record, parameter number, user,
    /// setting type and label, with an empty value and comment.
    /// </summary>
    protected void GetDeviceValue(string RecordKeyId, string DeviceMasterParameterNo, string UserId, string SettingParameterType, string SettingParameterLabel)
    {
        iERP_DataLayer EDL = new iERP_DataLayer();
        SqlParameter[]  prm = new SqlParameter[10];
        try
        {
            prm[0] = new SqlParameter("@hdnBusinessUnitId", SqlDbType.BigInt); prm[0].Value = hdnBusinessUnitId.Value;
            prm[1] = new SqlParameter("@hdnBranchId", SqlDbType.BigInt); prm[1].Value = hdnBranchId.Value;
            prm[2] = new SqlParameter("@EquipmentMasterId", SqlDbType.BigInt); prm[2].Value = RecordKeyId;
            prm[3] = new SqlParameter("@EquipmentMasterParameterNo", SqlDbType.TinyInt); prm[3].Value = DeviceMasterParameterNo;
            prm[4] = new SqlParameter("@UserId", SqlDbType.BigInt); prm[4].Value = UserId;
            prm[5] = new SqlParameter("@SettingParameterType", SqlDbType.NVarChar, 10); prm[5].Value = SettingParameterType; //DI //AI
            prm[6] = new SqlParameter("@SettingParameterLabel", SqlDbType.NVarChar, 100); prm[6].Value = SettingParameterLabel;
            prm[7] = new SqlParameter("@SettingParameterValue", SqlDbType.NVarChar, 50); prm[7].Value = "";
            prm[8] = new SqlParameter("@Status", SqlDbType.NVarChar, 10); prm[8].Value = "SP";
            prm[9] = new SqlParameter("@Comments", SqlDbType.NVarChar, 255); prm[9].Value = "";
            EDL.ExecuteNonQuery("EquipmentMasterWrite_Manage", prm);
        }
        catch (Exception Ex)
        {
            GenFunction.AlertUser(Ex.Message.ToString(), this.Page);
        }
        finally
        {

            EDL = null;
        }
    }
    /// <summary>
    /// Runs once: disables itself, rebinds the parameter grid and hides the wait panel.
    /// </summary>
    protected void TimerGetValues_Tick(object sender, EventArgs e)
    {
        TimerGetValues.Enabled = false;

        BindData();
        pnlWait.Visible = false;
    }
    /// <summary>
    /// Reads system-reported values ("SD") for the first selected record and copies them into
    /// matching grid rows. A row with type "ALL" fills the lower limit box and "AUL" the upper
    /// limit box. For example {No 2, AUL, 35.5} sets the upper limit of the second grid row. No
    /// rows produces an alert.
    /// </summary>
    private void BindDeviceCurrentStatus()
    {

        iERP_DataLayer EDL = new iERP_DataLayer();
        DataSet DsEquipmentMasterWrite = new DataSet();
        string[] RecordKeyEditStr = iERPToolBar1.RecordKey.Split(',');
        hdnRecordKeyId.Value = RecordKeyEditStr[0];
        SqlParameter[] prm = new SqlParameter[5];
        prm[0] = new SqlParameter("@EquipmentMasterId", SqlDbType.BigInt); prm[0].Value = hdnRecordKeyId.Value.Trim();
        prm[1] = new SqlParameter("@EquipmentMasterParameterNo", SqlDbType.TinyInt); prm[1].Value = 0;
        prm[2] = new SqlParameter("@UserId", SqlDbType.BigInt); prm[2].Value = GenFunction.TranslateNumber(Session["UserId"].ToString());
        prm[3] = new SqlParameter("@Status", SqlDbType.NVarChar, 5); prm[3].Value = "SD";
        prm[4] = new SqlParameter("@SettingParameterType", SqlDbType.NVarChar, 10); prm[4].Value = "";

        try
        {
            DsEquipmentMasterWrite = EDL.GetDataSet("EquipmentMasterWrite_SystemListData", prm);
            if (DsEquipmentMasterWrite.Tables[0].Rows.Count > 0)
            {
                for (int intRow = 0; intRow < DsEquipmentMasterWrite.Tables[0].Rows.Count; intRow++)
                {
                    foreach (GridViewRow row in GVDeviceParameter.Rows)
                    {
                        TextBox txtParameterLowerLimit = (TextBox)row.Cells[8].FindControl("txtParameterLowerLimit");
                        TextBox txtParameterUpperLimit = (TextBox)row.Cells[9].FindControl("txtParameterUpperLimit");
                        
                        // Matches on the one-based row position, the same numbering SaveData
                        // writes.
                        if ((row.RowIndex + 1).ToString() == DsEquipmentMasterWrite.Tables[0].Rows[intRow]["EquipmentMasterParameterNo"].ToString())
                        {
                            if (DsEquipmentMasterWrite.Tables[0].Rows[intRow]["SettingParameterType"].ToString() == "ALL")
                            {
                                txtParameterLowerLimit.Text = DsEquipmentMasterWrite.Tables[0].Rows[intRow]["SettingParameterValue"].ToString();
                            }
                            else if (DsEquipmentMasterWrite.Tables[0].Rows[intRow]["SettingParameterType"].ToString() == "AUL")
                            {
                                txtParameterUpperLimit.Text = DsEquipmentMasterWrite.Tables[0].Rows[intRow]["SettingParameterValue"].ToString();
                            }
                        }

                    }

                }
            }
            else
            {
                GenFunction.AlertUser("Equipment Get Data Failed,Please try again..", this.Page);
            }
            // The wait panel is hidden after a successful query even when no rows came back.
            pnlWait.Visible = false;
        }
        catch (Exception Ex)
        {
            GenFunction.AlertUser(Ex.Message.ToString(), this.Page);
        }
        finally
        {

            EDL = null;
        }
    }
    #endregion
    /// <summary>
    /// An empty box becomes "0", and the value then picks the cooling option. Above 42 it selects
    /// index 1 and locks the list; below 20 it selects index 0 and locks it; from 20 to 42
    /// inclusive it selects index 1 and unlocks it. For example 45, 10 and 30 give locked 1, locked
    /// 0 and unlocked 1. Non-numeric text throws a FormatException that is swallowed, leaving the
    /// list unchanged.
    /// </summary>
    protected void txtTempratureSetValue_TextChanged(object sender, EventArgs e)
    {
        try
        {
            if (txtTempratureSetValue.Text == "")
            {
                txtTempratureSetValue.Text = "0";
            }
            if (Convert.ToDouble(txtTempratureSetValue.Text) > 42.0)
            {
                cmbTempratureCooling.SelectedIndex = 1;
                cmbTempratureCooling.Enabled = false;
            }
            else if (Convert.ToDouble(txtTempratureSetValue.Text) < 20.0)
            {
                cmbTempratureCooling.SelectedIndex = 0;
                cmbTempratureCooling.Enabled = false;
            }
            else
            {
                cmbTempratureCooling.Enabled = true;
                cmbTempratureCooling.SelectedIndex = 1;
            }
        }
        catch (Exception Ex)
        { }
    }
    /// <summary>
    /// Applies the same thresholds of 42 and 20 to the humidity set value and its cooling list,
    /// with the same empty and non-numeric behaviour.
    /// </summary>
    protected void txtHumiditySetValue_TextChanged(object sender, EventArgs e)
    {
        try
        {
            if (txtHumiditySetValue.Text == "")
            {
                txtHumiditySetValue.Text = "0";
            }
            if (Convert.ToDouble(txtHumiditySetValue.Text) > 42.0)
            {
                cmbHumidityCooling.SelectedIndex = 1;
                cmbHumidityCooling.Enabled = false;
            }
            else if (Convert.ToDouble(txtHumiditySetValue.Text) < 20.0)
            {
                cmbHumidityCooling.SelectedIndex = 0;
                cmbHumidityCooling.Enabled = false;
            }
            else
            {
                cmbHumidityCooling.Enabled = true;
                cmbHumidityCooling.SelectedIndex = 1;
            }
        }
        catch (Exception Ex)
        { }
    }
    /// <summary>
    /// Unlocks the colour dropdown of each checked parameter row and locks it on each unchecked
    /// row; a row missing either control is skipped silently.
    /// </summary>
    protected void chkRecordId_SelectedIndexChanged(object sender, EventArgs e)
    {
        GridViewRow rw = (GridViewRow)((Control)sender).NamingContainer;
        foreach (GridViewRow row in GVDeviceParameter.Rows)
        {
            try
            {
                CheckBox chkRecordId = (CheckBox)row.Cells[0].Controls[1];
                HtmlColorDropDown ColorList = (HtmlColorDropDown)row.FindControl("cmbColors");
                if (chkRecordId.Checked == true)
                {
                    ColorList.Attributes.Remove("disabled");
                }
                else
                {
                    ColorList.Attributes.Add("disabled", "disabled");
                }
            }
            catch (Exception ex)
            {
            }
        }
    }
}
