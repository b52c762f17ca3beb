public partial class UserGroup
{
    protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
    protected global::AjaxControlToolkit.ToolkitScriptManager ToolkitScriptManager1;
    protected iERPToolBar iERPToolBar1;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl divHeader;
    protected global::System.Web.UI.WebControls.HiddenField hdnRecordKeyId;
    protected global::System.Web.UI.WebControls.HiddenField hdnRecordIds;
    protected global::System.Web.UI.WebControls.HiddenField hdnUserId;
    protected global::System.Web.UI.WebControls.HiddenField hdnDepartmentId;
    protected global::System.Web.UI.WebControls.HiddenField hdnAccessibleDepartmentId;
    protected global::System.Web.UI.WebControls.HiddenField hdnBusinessUnitId;
    protected global::System.Web.UI.WebControls.HiddenField hdnBranchId;
    protected global::System.Web.UI.WebControls.HiddenField hdnMenuShowRight;
    protected global::System.Web.UI.WebControls.HiddenField hdnMenuAddRight;
    protected global::System.Web.UI.WebControls.HiddenField hdnMenuEditRight;
    protected global::System.Web.UI.WebControls.HiddenField hdnMenuDeleteRight;
    protected global::System.Web.UI.WebControls.HiddenField hdnMenuShowPrint;
    protected global::System.Web.UI.WebControls.TextBox txtGroupName;
    protected global::System.Web.UI.WebControls.TextBox txtDescription;
    protected global::System.Web.UI.WebControls.CheckBox chkAll;
    protected global::System.Web.UI.WebControls.GridView GVProjectAccess;
    protected global::System.Web.UI.WebControls.Panel pnlContainer;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl divChildBody;
    protected global::System.Web.UI.UpdatePanel uplChildBody;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl divMainBody;
    protected global::System.Web.UI.HtmlControls.HtmlForm Form1;
}
