/*
 * Keeps a menu name from the query string in session state, falling back to "Menu", and shows it
 * HTML-encoded in a label. The theme comes from app settings. A request that carries MENUNAME also
 * gets script that closes the window.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.Security;
using System.Web.Profile;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Data.OleDb;

public class SideMenu : System.Web.UI.Page
{
    protected HtmlHead Head1;
    protected Label lblMenu;
    protected HtmlForm Form1;

    protected void Page_PreInit(object sender, EventArgs e)
    {
        // ASP.NET accepts a theme change only during PreInit.
        Page.Theme = System.Configuration.ConfigurationManager.AppSettings["ColorTheme"];
    }
    
    protected void Page_Load(object sender, EventArgs e)
    {
        Page.Header.DataBind();
        if (Request.QueryString["MENUNAME"] != null)
        {
            Session["MENUNAME"] = Request.QueryString["MENUNAME"].ToString();
        }
        // This fallback means the session value is never null at the label assignment below.
        if (Session["MENUNAME"] == null || Session["MENUNAME"].ToString() == "")
        {
            Session["MENUNAME"] = "Menu";
        }


        lblMenu.Text = HttpUtility.HtmlEncode(Session["MENUNAME"].ToString());

        // Only a request carrying MENUNAME closes the window. A load without it just shows the
        // stored name.
        if (Request.QueryString["MENUNAME"] != null)
        {
            Response.Write("<script language='javascript'> {window.opener=self; window.open('','_self',''); window.close();}</script>");
        }
    }
}
