/// <summary>
/// Applies the theme named by the ColorTheme app setting before controls are built, then data-binds
/// the page header on every load.
/// </summary>
public class Admin_Administrator_DBBackupWait : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState {
    protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
    protected global::System.Web.UI.HtmlControls.HtmlForm Form1;
    protected void Page_PreInit(object sender, System.EventArgs e) {
        // The theme can only be assigned in PreInit; assigning it later throws.
        this.Page.Theme = System.Configuration.ConfigurationManager.AppSettings["ColorTheme"];
    }
    protected void Page_Load(object sender, System.EventArgs e) {
        // Evaluates data-binding expressions placed inside the head element.
        this.Page.Header.DataBind();
    }
}
