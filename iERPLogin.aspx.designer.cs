public partial class iERPLogin
{
    protected global::System.Web.UI.WebControls.HiddenField SWidth;
    protected global::System.Web.UI.WebControls.HiddenField SHeight;
    protected global::System.Web.UI.WebControls.TextBox txtUserName;
    protected global::System.Web.UI.WebControls.TextBox txtPassword;
    protected global::System.Web.UI.WebControls.ImageButton ImgBtnLogin;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl ErrorMsg;
    protected global::System.Web.UI.WebControls.Label lblError;
}
