public partial class DataArchive
{
    protected global::System.Web.UI.WebControls.HiddenField hdnUserId;
    protected global::System.Web.UI.WebControls.HiddenField hdnBusinessUnitId;
    protected global::System.Web.UI.WebControls.HiddenField hdnBranchId;
    protected global::System.Web.UI.WebControls.DropDownList cmbBranchId;
    protected global::System.Web.UI.WebControls.TextBox txtDate;
    protected global::System.Web.UI.WebControls.Button btnArchive;
}
