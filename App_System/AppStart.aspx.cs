/*
 * Applies the color theme named in app settings, then evaluates data-binding expressions in the
 * page header.
 */
using System;
using System.Web.Security;

public partial class AppStart : System.Web.UI.Page
{
    protected void Page_PreInit(object sender, EventArgs e)
    {
        // The theme has to be set in PreInit, because ASP.NET rejects later theme changes.
        Page.Theme = System.Configuration.ConfigurationManager.AppSettings["ColorTheme"];
    }

    protected void Page_Load(object sender, EventArgs e)
    { 
        Page.Header.DataBind();
        
    }
}
