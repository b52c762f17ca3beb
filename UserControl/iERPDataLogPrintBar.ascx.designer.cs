public partial class iERPDataLogPrintBar
{
    protected global::System.Web.UI.WebControls.Label lblCaption;
    protected global::System.Web.UI.WebControls.Label lblMode;
    protected global::System.Web.UI.WebControls.Label lblloading;
    protected global::System.Web.UI.WebControls.HiddenField hdnPageAction;
    protected global::System.Web.UI.HtmlControls.HtmlTableCell tclRefresh;
    protected global::System.Web.UI.WebControls.ImageButton ibtRefresh;
    protected global::System.Web.UI.WebControls.ImageButton ibtPrint;
    protected global::System.Web.UI.WebControls.ImageButton ibtGraph;
    protected global::System.Web.UI.WebControls.ImageButton ibtHelp;
    protected global::System.Web.UI.WebControls.ImageButton ibtExit;
}
