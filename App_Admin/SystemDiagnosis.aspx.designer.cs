public partial class SystemDiagnosis
{
    protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
    protected global::AjaxControlToolkit.ToolkitScriptManager ToolkitScriptManager1;
    protected global::System.Web.UI.WebControls.HiddenField hdnRecordKeyId;
    protected global::System.Web.UI.WebControls.HiddenField hdnRecordIds;
    protected global::System.Web.UI.WebControls.HiddenField hdnUserId;
    protected global::System.Web.UI.WebControls.HiddenField hdnBusinessUnitId;
    protected global::System.Web.UI.WebControls.HiddenField hdnBranchId;
    protected global::System.Web.UI.WebControls.HiddenField hdnServerServiceStatus;
    protected global::System.Web.UI.WebControls.Label lblCaption;
    protected global::System.Web.UI.WebControls.ImageButton imgbtnStartStop;
    protected global::System.Web.UI.WebControls.ImageButton imgBtnReset;
    protected global::System.Web.UI.WebControls.ImageButton imgBtnStartStopServerService;
    protected global::System.Web.UI.WebControls.DropDownList cmbBusinessUnitId;
    protected global::System.Web.UI.WebControls.ImageButton imgBtnStartStopLocalService;
    protected global::System.Web.UI.WebControls.GridView GVEquipmentDiagnosis;
    protected global::AjaxControlToolkit.TabPanel tabInstrumentList;
    protected global::System.Web.UI.WebControls.GridView GVServiceStatus;
    protected global::AjaxControlToolkit.TabPanel TabPanel1;
    protected global::AjaxControlToolkit.TabContainer tabInstrument;
    protected global::System.Web.UI.Timer Timer1;
    protected global::System.Web.UI.UpdatePanel upnlTimer1;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl divChildBody;
    protected global::System.Web.UI.UpdatePanel uplChildBody;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl divMainBody;
    protected global::System.Web.UI.HtmlControls.HtmlForm Form1;
}
