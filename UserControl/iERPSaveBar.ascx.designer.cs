public partial class iERPSaveBar
{
    protected global::System.Web.UI.WebControls.Label lblCaption;
    protected global::System.Web.UI.WebControls.Label lblMode;
    protected global::System.Web.UI.WebControls.Label lblloading;
    protected global::System.Web.UI.WebControls.Label lblError;
    protected global::System.Web.UI.WebControls.HiddenField hdnPageAction;
    protected global::System.Web.UI.WebControls.HiddenField hdnRecordKeys;
    protected global::System.Web.UI.WebControls.HiddenField hdnSearchName;
    protected global::System.Web.UI.WebControls.HiddenField hdnSearchPara;
    protected global::System.Web.UI.WebControls.HiddenField hdnValidateLoginName;
    protected global::System.Web.UI.WebControls.HiddenField hdnLoginPassword;
    protected global::System.Web.UI.WebControls.ImageButton ibtSave;
    protected global::System.Web.UI.WebControls.ImageButton ibtRefresh;
    protected global::System.Web.UI.WebControls.ImageButton ibtHelp;
    protected global::System.Web.UI.WebControls.ImageButton ibtExit;
    protected global::System.Web.UI.WebControls.Button btnPrintReport;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl ErrorMsg;
    protected global::System.Web.UI.WebControls.TextBox txtLoginName;
    protected global::System.Web.UI.WebControls.TextBox txtPassword;
    protected global::System.Web.UI.WebControls.TextBox txtComments;
    protected global::System.Web.UI.WebControls.Button btnLogin;
}
