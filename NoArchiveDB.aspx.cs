/*
 * Code-behind for an ASP.NET page that applies a theme from the app settings, marks each request
 * to work on the live database through a per-request context item, and on postbacks queues a
 * client-side resize call. It does no data work of its own beyond that flag.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.SessionState;

public class NoArchiveDB : System.Web.UI.Page, IRequiresSessionState
{
    #region -- Page Controls --
    protected HtmlHead Head1;
    protected AjaxControlToolkit.ToolkitScriptManager ToolkitScriptManager1;
    protected Label lblCaption;
    protected HtmlGenericControl divChildBody;
    protected UpdatePanel uplChildBody;
    protected HtmlGenericControl divMainBody;
    protected HtmlForm Form1;
    #endregion

    #region -- Global Defaults --
    private PopulateObject FillObject = new PopulateObject();
    private GeneralFunction GenFunction = new GeneralFunction();
    #endregion

    #region -- Page View Events --
    protected void Page_PreInit(object sender, EventArgs e)
    {
        // The theme has to be assigned in PreInit, because ASP.NET rejects a Theme change once
        // that stage has passed.
        this.Theme = ConfigurationManager.AppSettings.Get("ColorTheme");
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // Evaluates any data-binding expressions in the head element, which are not bound
        // otherwise.
        this.Header.DataBind();
        // This request works on the live database.
        Context.Items["DBType"] = "0";

        if (!IsPostBack) {
            return;
        }
        /// Always Refresh & Resize the Object Size on every PostBack event(e.g. While using PopUp Modal)
        ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "jsCall", "resizeObject();", true);
    }
    #endregion
}
