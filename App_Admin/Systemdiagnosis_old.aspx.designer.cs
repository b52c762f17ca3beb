public partial class SystemDiagnosis_Old
{
    protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
    protected global::AjaxControlToolkit.ToolkitScriptManager ToolkitScriptManager1;
    protected global::System.Web.UI.WebControls.ImageButton btncommunication;
    protected global::System.Web.UI.WebControls.Label lblcommunication;
    protected global::System.Web.UI.WebControls.Button btnStartStop;
    protected global::System.Web.UI.WebControls.Button BtnReset;
    protected global::System.Web.UI.WebControls.GridView GVServiceStatus;
    protected global::System.Web.UI.WebControls.Panel Panel1;
    protected global::System.Web.UI.WebControls.GridView GVSYSTEMDIAGNOSIS;
    protected global::System.Web.UI.WebControls.Panel pnlContainer;
    protected global::System.Web.UI.Timer Timer1;
    protected global::System.Web.UI.UpdatePanel UpdatePanel1;
    protected global::System.Web.UI.HtmlControls.HtmlForm Form1;
}
