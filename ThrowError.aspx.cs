/*
 * Applies the configured color theme before the page is built, then data-binds the page header.
 */
using System;

public partial class ThrowError : System.Web.UI.Page
{
    protected void Page_PreInit(object sender, EventArgs e)
    {
        // The theme can only be assigned during PreInit, so this cannot move to Page_Load.
        Page.Theme = System.Configuration.ConfigurationManager.AppSettings["ColorTheme"];
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        Page.Header.DataBind();
    }
}
