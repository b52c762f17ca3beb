/*
 * Picks the page theme from app settings, then data-binds the header on each load.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class App_System_leftsidedemo : System.Web.UI.Page
{
    protected void Page_PreInit(object sender, EventArgs e)
    {
        // Theme can only be assigned during PreInit; setting it in a later event throws.
        Page.Theme = ConfigurationManager.AppSettings["ColorTheme"];

    }
    protected void Page_Load(object sender, EventArgs e)
    {
        // Evaluates the data-binding expressions inside the page head.
        Page.Header.DataBind();
    }
}
