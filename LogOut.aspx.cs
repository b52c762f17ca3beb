/*
 * Logs an admin user out: it writes a "User Logged Out" audit entry through a stored procedure,
 * deletes that user's temporary chart image, then ends the session and redirects to default.aspx.
 * Errors in auditing or deletion are swallowed, so logout still goes ahead.
 */
using System;
using System.IO;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class Admin_LogOut : System.Web.UI.Page
{
    GeneralFunction GenFunction = new GeneralFunction();

    protected void Page_PreInit(Object sender, EventArgs e)
    {
        Page.Theme = ConfigurationManager.AppSettings["ColorTheme"];
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        Page.Header.DataBind();

        try
        {
            iERP_DataLayer objDM = new iERP_DataLayer();
            // Single quotes are doubled so the user id stays inside the SQL string literal.
            objDM.ExcuteNonSQL("Execute UserAuditTrail_Manage '" + Session["UserId"].ToString().Replace("'", "''") + "','User Logged Out'");
        }
        catch (Exception) { }
        // Must run before the session is cleared, since it reads Session["UserId"].
        DeleteTempImages();
        //clear all session variables
        Session.Abandon();
        Session.Clear();
        Response.Redirect("default.aspx");
    }

    private void DeleteTempImages()
    {
        try
        {
            // The file name carries the user id, e.g. UserId 7 gives ChartPicture7.png.
            string strPath = Server.MapPath("~/TempImages/ChartPicture" + Session["UserId"].ToString() + ".png");
            if (File.Exists(strPath))
            {
                File.Delete(strPath);
            }
        }
        catch (Exception) { }
    }
}
