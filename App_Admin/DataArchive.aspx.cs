/*
 * Lets a user pick a branch of their business unit, fills a cutoff date from that branch's archive
 * month, and on submit runs the Database_Sync stored procedure for the branch up to the end of
 * that date. On every request, Page_Load copies the user, business unit and branch ids from
 * session into hidden fields. On first load it fills the branch list and calls the change handler
 * directly so the date appears at once. Each sync attempt is logged to the audit trail and shown
 * to the user as an alert.
 */
using System;
using System.Data;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using System.Data.SqlClient;

using System.Data.Sql;

public partial class DataArchive : System.Web.UI.Page
{
    string PgAccess = "";
    PopulateObject FillObject = new PopulateObject();
    GeneralFunction GenFunction = new GeneralFunction();

    protected void Page_PreInit(object sender, EventArgs e)
    {
        Page.Theme = System.Configuration.ConfigurationManager.AppSettings["ColorTheme"];
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        Page.Header.DataBind();

        if (Request.QueryString["MDN"] != null)
            Session["MENUNAME"] = Request.QueryString["MDN"].ToString();

        PgAccess = new GeneralFunction().PageAccess(this.Page);

        Context.Items["DBType"] = "0";

        btnArchive.Attributes.Add("onClick", "return Validate();");

        // If any of these session keys is missing, ToString throws here on every request.
        hdnUserId.Value = Session["UserId"].ToString();
        hdnBusinessUnitId.Value = Session["BusinessUnitId"].ToString();
        hdnBranchId.Value = Session["BranchId"].ToString();
        if (!IsPostBack)
        {
            string strPara = "BusinessUnitId@BIGINT@0=" + hdnBusinessUnitId.Value;
            FillObject.FillDropDown("BranchMaster_OfBusinessUnit", strPara, cmbBranchId, "Department Name");
            cmbBranchId.SelectedValue = hdnBranchId.Value;
            // Called with null arguments, which is fine because the handler reads only the
            // dropdown.
            cmbBranchId_SelectedIndexChanged(null, null);
        }
        else
        {
            ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "jsCall", "resizeObject();", true);
        }
    }

    protected void btnArchive_Click(object sender, EventArgs e)
    {
        iERP_DataLayer dlFunctions = new iERP_DataLayer();

        SqlParameter[] parameters = new SqlParameter[2];

        try
        {

            parameters[0] = new SqlParameter("@BranchId", SqlDbType.BigInt);
            parameters[0].Value = cmbBranchId.SelectedValue;
            parameters[1] = new SqlParameter("@LogDateTime", SqlDbType.DateTime);
            // Appending 23:59 makes the cutoff the last minute of the chosen day, and it is sent
            // as a formatted string.
            parameters[1].Value = Convert.ToDateTime(txtDate.Text + " 23:59").ToString("yyyy-MMM-dd HH:mm");
            dlFunctions.ExecuteNonQuery("Database_Sync", parameters);

            GenFunction.UpdateUserAuditTrial(hdnUserId.Value, "Database Sync. Successfully");
            GenFunction.AlertUser("Database Sync. Successfully...", this.Page);
        }
        catch
        {
            GenFunction.UpdateUserAuditTrial(hdnUserId.Value, "Database Sync. Failed");
            GenFunction.AlertUser("Database Sync. Failed", this.Page);
        }
        finally
        {
            dlFunctions = null;
        }
    }

    protected void cmbBranchId_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (cmbBranchId.SelectedIndex > 0)
        {

            iERP_DataLayer DataLayer = new iERP_DataLayer();

            SqlDataReader objSDR = null;

            long branchId;
            // If parsing fails, branchId stays 0, so only a number is ever concatenated into the
            // SQL text.
            long.TryParse(cmbBranchId.SelectedValue, out branchId);
            string strSql = "Execute BranchMaster_ListData " + branchId;

            try
            {
                objSDR = DataLayer.GetDataReader(strSql);
                if (objSDR.HasRows)
                {

                    // If several rows come back, the last row sets the date.
                    while (objSDR.Read())
                    {
                        // Day is always 01, the month name comes from ArchiveMonth and the year
                        // from getArchieveYear.
                        txtDate.Text = "01-" + GenFunction.GetMonthName(Convert.ToInt16(objSDR["ArchiveMonth"]), true) + "-" + GenFunction.getArchieveYear();
                    }
                }
            }
            catch
            {
            }
            finally
            {
                if (objSDR != null)
                    objSDR.Dispose();
                DataLayer = null;
            }
        }
        else
        {
            txtDate.Text = "";
        }

    }
}
