public partial class DBBackup
{
    protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
    protected global::System.Web.UI.WebControls.Button BtnSubmit;
    protected global::System.Web.UI.HtmlControls.HtmlForm Form1;
}
