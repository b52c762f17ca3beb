public partial class ComponentRunningHours
{
    protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
    protected global::AjaxControlToolkit.ToolkitScriptManager ToolkitScriptManager1;
    protected global::System.Web.UI.WebControls.HiddenField hdnUserId;
    protected global::System.Web.UI.WebControls.HiddenField hdnBusinessUnitId;
    protected global::System.Web.UI.WebControls.HiddenField hdnBranchId;
    protected global::System.Web.UI.WebControls.HiddenField hdnEquipmenttypeGroup;
    protected global::System.Web.UI.WebControls.HiddenField hdnVersion;
    protected global::System.Web.UI.WebControls.DropDownList cmbInstrument;
    protected global::System.Web.UI.WebControls.Panel pnlData;
    protected global::System.Web.UI.Timer tmrTemp;
    protected global::System.Web.UI.WebControls.DataList DLCRH;
    protected global::System.Web.UI.WebControls.Button btnReset;
    protected global::System.Web.UI.WebControls.Panel pnlWriteEvent;
    protected global::System.Web.UI.Timer Timer1;
    protected global::System.Web.UI.WebControls.GridView GVEquipmentWriteStatus;
    protected global::System.Web.UI.WebControls.Button BtnCancel;
    protected global::System.Web.UI.HtmlControls.HtmlForm Form1;
}
