/*
 * Applies the configured theme, then on each load binds the header and sets the session group
 * level from the ML query value, or "0" without it.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public class Main : System.Web.UI.Page, IRequiresSessionState
{
    protected HtmlForm form1;

    protected void Page_PreInit(Object sender, EventArgs e)
    {
        // Theme must be set here in PreInit, before the controls are built.
        Page.Theme = System.Configuration.ConfigurationManager.AppSettings["ColorTheme"];
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        
        Page.Header.DataBind();    
        Session["GroupLevel"] = "0";//////////////////////////////Used to base the search bar for user level
        if (Request.QueryString["ML"] != null)
        {
            // Any ML value replaces the "0" default, so ?ML=2 stores "2".
            Session["GroupLevel"] = Request.QueryString["ML"].ToString();
        }
    }
}
