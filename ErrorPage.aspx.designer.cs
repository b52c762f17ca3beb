public partial class ErrorPage
{
    protected global::System.Web.UI.WebControls.Label lblError;
    protected global::System.Web.UI.WebControls.Button btnShowHide;
    protected global::System.Web.UI.WebControls.Panel pnlErrorInfo;
    protected global::System.Web.UI.WebControls.DataGrid dgLastError;
    protected global::System.Web.UI.WebControls.DataGrid dgServerVariables;
}
