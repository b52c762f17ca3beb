/*
 * Builds a sub-menu strip as HTML table cells. It runs a stored procedure with the MEC
 * query-string value, and turns each returned row that has a MenuCommand into a tab link that
 * passes MEC on. It adds separators and a width filler, then writes the markup into a Literal.
 */
using System;
using System.Configuration;
using System.Data;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts; 
using System.Data.SqlClient;
public class FOREMOST_MenuControl : System.Web.UI.UserControl
{
    protected Literal litMenuControl;

    string html = "";

    protected void Page_PreInit(Object sender, EventArgs e)
    {
        Page.Theme = ConfigurationManager.AppSettings["ColorTheme"];
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        Page.Header.DataBind();

        iERP_DataLayer objWEB = new iERP_DataLayer();
        DataTable tbl = new DataTable();
        // Single quotes in MEC are doubled so the value stays inside the SQL string literal; a
        // missing MEC becomes an empty string.
        string strsql = "Execute DisplaySubMenuName '" + (Request.QueryString["MEC"] ?? "").Replace("'", "''") + "'";

        tbl = objWEB.GetDataTableSql(strsql);

        int rowscount = tbl.Rows.Count;
        if (rowscount > 0)
        {
            int row;
            for (row = 0; row < rowscount; row++)
            {

                if (tbl.Rows[row]["MenuCommand"].ToString() != "")
                {
                    html += "<td class='tab' id='tb0' width='135px'><a href='" + tbl.Rows[row]["MenuCommand"].ToString() + "?MEC=" + Server.UrlEncode(Request.QueryString["MEC"] ?? "") + "'>" + tbl.Rows[row]["MenuName"] + "</a></td>";
                    // A separator follows each linked cell except the one from the final row.
                    if (row != rowscount - 1)
                    {
                        html += "<td class='tabSep'>&nbsp;</td>";
                    }
                }
            }
            // After the loop, row equals rowscount, so the filler width comes from the total row
            // count rather than the links drawn; for example, 2 rows give a 530px filler, and more
            // than 5 rows add none.
            if (row == 1)
            {
                html += "<td id='tb1' width='665px'>&nbsp;</td>";
            }
            if (row == 2)
            {
                html += "<td id='tb2' width='530px'>&nbsp;</td>";
            }
            if (row == 3)
            {
                html += "<td id='tb3' width='395px'>&nbsp;</td>";
            }
            if (row == 4)
            {
                html += "<td id='tb4' width='260px'>&nbsp;</td>";
            }
            if (row == 5)
            {
                html += "<td id='tb4' width='130px'>&nbsp;</td>";
            }
        }
        // With no rows returned, the Literal is set to an empty string.
        litMenuControl.Text = html;
        tbl.Dispose();

    }
}
