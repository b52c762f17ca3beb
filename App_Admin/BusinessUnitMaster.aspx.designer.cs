public partial class BusinessUnitMaster
{
    protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
    protected global::AjaxControlToolkit.ToolkitScriptManager ToolkitScriptManager1;
    protected global::iERPToolBar iERPToolBar1;
    protected global::System.Web.UI.WebControls.HiddenField hdnRecordKeyId;
    protected global::System.Web.UI.WebControls.HiddenField hdnUserId;
    protected global::System.Web.UI.WebControls.HiddenField hdnBusinessUnitId;
    protected global::System.Web.UI.WebControls.HiddenField hdnBranchId;
    protected global::System.Web.UI.WebControls.HiddenField hdnActivationKey;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl divChildBody;
    protected global::System.Web.UI.WebControls.TextBox txtBusinessUnitName;
    protected global::System.Web.UI.WebControls.TextBox txtActivationKey;
    protected global::System.Web.UI.WebControls.Label lblBusinessUnitCode;
    protected global::System.Web.UI.WebControls.Label lblSoftKey;
    protected global::System.Web.UI.WebControls.Label lblActivationStatus;
    protected global::System.Web.UI.HtmlControls.HtmlTableRow trSoftKey;
    protected global::System.Web.UI.Timer tmrWait;
    protected global::AjaxControlToolkit.ModalPopupExtender modalProgress;
}
