public partial class ADataLog
{
    protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
    protected global::AjaxControlToolkit.ToolkitScriptManager ToolkitScriptManager1;
    protected global::iERPUtilityBar iERPUtilityBar1;
    protected global::System.Web.UI.WebControls.HiddenField hdnUserName;
    protected global::System.Web.UI.WebControls.HiddenField hdnUserId;
    protected global::System.Web.UI.WebControls.HiddenField hdnCompanyName;
    protected global::System.Web.UI.WebControls.HiddenField hdnBusinessUnitId;
    protected global::System.Web.UI.WebControls.HiddenField hdnBranchId;
    protected global::System.Web.UI.WebControls.HiddenField hdnLoginComments;
    protected global::System.Web.UI.WebControls.HiddenField hdnRecordKeyId;
    protected global::System.Web.UI.WebControls.HiddenField hdnRecordKeys;
    protected global::System.Web.UI.WebControls.HiddenField hdnGRowCount;
    protected global::System.Web.UI.WebControls.HiddenField hdnRecordIds;
    protected global::System.Web.UI.WebControls.DropDownList cmbInstrument;
    protected global::System.Web.UI.WebControls.TextBox txtFromDate;
    protected global::AjaxControlToolkit.CalendarExtender cal1;
    protected global::System.Web.UI.WebControls.DropDownList cmbFromHours;
    protected global::System.Web.UI.WebControls.DropDownList cmbFromMins;
    protected global::System.Web.UI.WebControls.TextBox txtToDate;
    protected global::AjaxControlToolkit.CalendarExtender cal2;
    protected global::System.Web.UI.WebControls.DropDownList cmbToHours;
    protected global::System.Web.UI.WebControls.DropDownList cmbToMins;
    protected global::System.Web.UI.WebControls.ImageButton ibtFind;
    protected global::System.Web.UI.WebControls.ImageButton ibtSave;
    protected global::System.Web.UI.WebControls.Button btnUnload;
    protected global::System.Web.UI.WebControls.TextBox txtGridPageSize;
    protected global::System.Web.UI.WebControls.Label lblreccount;
    protected global::System.Web.UI.WebControls.Panel PanelSearchEntry;
    protected global::System.Web.UI.WebControls.GridView GVSearch;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl divMainBody;
    protected global::System.Web.UI.UpdatePanel uplChildBody;
    protected global::System.Web.UI.HtmlControls.HtmlForm Form1;
}
