/*
 * Applies a theme named in app settings, binds header expressions, and on submit sends the browser
 * on to the backup wait page.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;    
using System.Security.Cryptography;

public partial class DBBackup : System.Web.UI.Page
{
    protected void Page_PreInit(object sender, EventArgs e)
    {
        // The theme has to be set in PreInit, since ASP.NET rejects theme changes after this
        // stage.
        Page.Theme = System.Configuration.ConfigurationManager.AppSettings["ColorTheme"]; 
    }
    
    protected void Page_Load(object sender, EventArgs e)
    {
        // Evaluates data-binding expressions placed in the page head.
        Page.Header.DataBind();    
    }
    
    protected void BtnSubmit_Click(object sender, EventArgs e)
    {
        // Redirect ends the current response.
        Response.Redirect("DBBackupWait.aspx");
    }
}
