/// <summary>
/// Copies an optional date range and status from the query string into session state, then
/// redirects to App_System.
/// </summary>
public class SetFrame : global::System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState {
    
    protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
    
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    
    protected void Page_PreInit(object sender, System.EventArgs e) {
        // The theme has to be set in PreInit, because ASP.NET rejects a Theme change after that
        // stage.
        this.Page.Theme = System.Configuration.ConfigurationManager.AppSettings[@"ColorTheme"];
    }
    
    protected void Page_Load(object sender, System.EventArgs e) {
        this.Page.Header.DataBind();
        if ((Request.QueryString[@"dtFrom"] != null)) {
            // An unparseable value makes Convert.ToDateTime throw. A valid one is stored as day,
            // abbreviated month and four-digit year, with the month name taken from the current
            // culture.
            Session[@"FAYEARFROM"] = System.Convert.ToDateTime(Request.QueryString[@"dtFrom"].ToString()).ToString(@"dd-MMM-yyyy");
        }
        if ((Request.QueryString[@"dtTo"] != null)) {
            Session[@"FAYEARTO"] = System.Convert.ToDateTime(Request.QueryString[@"dtTo"].ToString()).ToString(@"dd-MMM-yyyy");
        }
        if ((Request.QueryString[@"yrstatus"] != null)) {
            Session[@"FAYEARLOCK"] = Request.QueryString[@"yrstatus"].ToString();
        }
        // This overload ends the current response, so nothing after it runs.
        Response.Redirect(@"App_System");
    }
}
