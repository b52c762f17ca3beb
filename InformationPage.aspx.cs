/*
 * Shows a menu's information text in ltrInformation, looked up by the part of the MENUCODE
 * query-string value after its first comma, and shows a fallback message when the code is empty,
 * the lookup throws, or no non-blank text comes back.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;

public class InformationPage : System.Web.UI.Page
{
    protected Literal ltrInformation;
    protected HtmlForm form1;

    protected void Page_Load(object sender, EventArgs e)
    {
        bool isInfoExist = false;
        string menuCode = Request.QueryString["MENUCODE"] ?? "";
        if (menuCode != "")
        {
            DataSet ds = new DataSet();
            iERP_DataLayer iERP = new iERP_DataLayer();
            SqlParameter[] paramArray = new SqlParameter[1];
            paramArray[0] = new SqlParameter("@MenuCode", SqlDbType.VarChar, 50);
            // Takes everything after the first comma, so "X,M12" gives "M12"; with no comma
            // IndexOf returns -1, the start becomes 0 and the whole value is used.
            paramArray[0].Value = menuCode.Substring((menuCode.IndexOf(",") + 1));
            // The empty catch swallows any exception from the lookup, which leaves isInfoExist
            // false so the fallback text appears.
            try
            {
                ds = iERP.GetDataSet("ProjectMenu_ListData", paramArray);
                if ((ds.Tables[0].Rows.Count > 0))
                {
                    if ((ds.Tables[0].Rows[0]["MenuInformation"] != null))
                    {
                        // Whitespace-only text counts as absent, but non-blank text is shown
                        // untrimmed.
                        if ((ds.Tables[0].Rows[0]["MenuInformation"].ToString().Trim() != ""))
                        {
                            ltrInformation.Text = ds.Tables[0].Rows[0]["MenuInformation"].ToString();
                            isInfoExist = true;
                        }
                    }
                }
            }
            catch
            {
            }
        }

        if (!isInfoExist)
        {
            ltrInformation.Text = "Sorry, Information Not Available...";
        }
    }
}
