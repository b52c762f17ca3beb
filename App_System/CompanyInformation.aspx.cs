/*
 * Applies the configured theme, then on load binds the header, flags the request for database type
 * "0" and hands the session user and remote host to UpdateUserLogMaster, alerting on any
 * exception.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class CompanyInformation : System.Web.UI.Page
{
    private GeneralFunction GenFunction = new GeneralFunction();
    private void Page_Init(object sender, System.EventArgs e)
    {
    }

    protected void Page_PreInit(object sender, System.EventArgs e)
    {
        // ASP.NET only accepts Theme assignments during PreInit.
        this.Page.Theme = ConfigurationManager.AppSettings["ColorTheme"];
    }

    protected void Page_Load(object sender, System.EventArgs e)
    {
        this.Page .Header.DataBind();
        // This request works on the live database.
        Context.Items["DBType"] = "0";
        try
        {
            // A missing UserId session value converts to 0.
            GenFunction.UpdateUserLogMaster(Convert.ToInt32(Session["UserId"]), Request.ServerVariables["REMOTE_HOST"].ToString(), "a");
        }
        catch (Exception ex)
        {
            GenFunction.AlertUser(ex.Message.ToString(), this.Page);
        }
    }
}
