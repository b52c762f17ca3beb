/*
 * Applies a configured theme before the page builds, then hands each request to the login page.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;


public class Admin_Index : System.Web.UI.Page
{
    protected HtmlHead Head1;
    protected HtmlForm form1;

    protected void Page_PreInit(object sender, EventArgs e)
    {
        // Theme can only be set during PreInit. Setting it later throws.
        Page.Theme = System.Configuration.ConfigurationManager.AppSettings["ColorTheme"];
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        Page.Header.DataBind();
        // Runs the login page on the server within the same request, so the browser's URL is
        // unchanged and this page's output is never sent.
        Server.Transfer("iERPLogin.aspx");
    }
}
