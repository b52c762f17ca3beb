public partial class TaskMaster
{
    protected global::iERPToolBar iERPToolBar1;
    protected global::System.Web.UI.WebControls.HiddenField hdnRecordKeyId;
    protected global::System.Web.UI.WebControls.HiddenField hdnUserId;
    protected global::System.Web.UI.WebControls.HiddenField hdnBusinessUnitId;
    protected global::System.Web.UI.WebControls.HiddenField hdnBranchId;
    protected global::System.Web.UI.WebControls.HiddenField hdnUnitBranch;
    protected global::System.Web.UI.WebControls.HiddenField hdnTaskUserId;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl divChildBody;
    protected global::System.Web.UI.WebControls.TextBox txtTaskName;
    protected global::System.Web.UI.WebControls.TextBox txtTaskStartDate;
    protected global::System.Web.UI.WebControls.TextBox txtFromHour;
    protected global::System.Web.UI.WebControls.TextBox txtFromMinutes;
    protected global::System.Web.UI.WebControls.TextBox txtTaskEndDate;
    protected global::System.Web.UI.WebControls.TextBox txtToHour;
    protected global::System.Web.UI.WebControls.TextBox txtToMinutes;
    protected global::AjaxControlToolkit.HTMLEditor.Editor txtTaskDetails;
    protected global::System.Web.UI.WebControls.Panel PanelUser;
    protected global::System.Web.UI.WebControls.GridView GVUser;
}
