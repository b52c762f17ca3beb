/*
 * Builds a full-width table whose background is an image named by the ImageName query string,
 * places that markup in the litImage literal on each page load, and records "Home" as the
 * session's MENUNAME.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Windows.Forms;


public class ToolbarEmpty :System.Web.UI.Page
{
    protected Literal litImage;
    protected HtmlForm form1;

    protected void Page_Load(object sender, EventArgs e)
    {
        string OutPut = "";
        // Height is the visitor's window height less 100 pixels, so 1080 gives 980px.
        OutPut = OutPut + "<table cellspacing='0' cellpadding='0' align='center' border='0' style='width: 100%;height: calc(100vh - 100px);";
        // The value is percent-encoded, then "%2F" is turned back into "/" so that
        // "icons/home.png" keeps its folder. A missing ImageName becomes an empty name.
        string imageName = Uri.EscapeDataString(Request.QueryString["ImageName"] ?? "").Replace("%2F", "/");
        OutPut = OutPut+" background-image: url(../Images/" + imageName + "); background-repeat: no-repeat;vertical-align:middle;'>";
        OutPut = OutPut + "<tr>";
        OutPut = OutPut + "<td>";
        OutPut = OutPut + " &nbsp;";
        OutPut = OutPut + "</td>";
        OutPut = OutPut + "</tr>";
        OutPut = OutPut + "</table>";
        litImage.Text = OutPut;
        Session["MENUNAME"] = "Home";
    }
}
