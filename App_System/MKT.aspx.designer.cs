public partial class MKT
{
    protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
    protected global::AjaxControlToolkit.ToolkitScriptManager ToolkitScriptManager1;
    protected global::iERPUtilityBar iERPUtilityBar1;
    protected global::System.Web.UI.WebControls.HiddenField hdnUserId;
    protected global::System.Web.UI.WebControls.HiddenField hdnBusinessUnitId;
    protected global::System.Web.UI.WebControls.HiddenField hdnBranchId;
    protected global::System.Web.UI.WebControls.HiddenField hdnRecordKeys;
    protected global::System.Web.UI.WebControls.TextBox txtFromDate;
    protected global::System.Web.UI.WebControls.TextBox txtToDate;
    protected global::System.Web.UI.WebControls.DropDownList cmbInstrument;
    protected global::System.Web.UI.WebControls.DropDownList cmbAction;
    protected global::System.Web.UI.WebControls.Panel PanelSearchEntry;
    protected global::System.Web.UI.WebControls.GridView GVDeviceParameter;
    protected global::System.Web.UI.WebControls.Button btnUnload;
    protected global::System.Web.UI.HtmlControls.HtmlForm Form1;
}
