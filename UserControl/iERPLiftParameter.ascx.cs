/*
 * Loads lift parameter rows into a grid on the first page load, using identifiers from the query
 * string and the LiftId field, and colours one cell in each row. BindStatusData binds the grid and
 * also stores a result set in session under "GATempDataPara". ItemDataBound reads that session
 * copy by row index to choose colours, so the session entry must be set before the grid binds.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Drawing;

public partial class iERPLiftParameter : System.Web.UI.UserControl
{
    /// <summary>
    /// Sent as the last stored procedure argument; it must be set before Page_Load runs, otherwise
    /// it stays 0.
    /// </summary>
    public long LiftId;
    DataSet DSPATempData;

    private void BindStatusData()
    {
        GVLiftStatus.DataSource = GridStatusDataSource();
        Session.Add("GATempDataPara", GridStatusDataSource());
        GVLiftStatus.DataBind();
    }
    private DataSet GridStatusDataSource()
    {
        iERP_DataLayer objDBAccess = new iERP_DataLayer();
        DataSet ds = new DataSet();
            // Single quotes are doubled so the book type stays inside its quoted SQL literal; a
            // missing value becomes an empty string.
            string sBookType = (Request.QueryString["BookType"] ?? "").Replace("'", "''");
            long lBuId, lBId, lGId;
            // If any identifier is missing or not numeric, a DataSet with one empty table is
            // returned and the grid shows nothing.
            if (!long.TryParse(Request.QueryString["BuId"], out lBuId) || !long.TryParse(Request.QueryString["BId"], out lBId) || !long.TryParse(Request.QueryString["GId"], out lGId))
            {
                ds.Tables.Add();
                objDBAccess = null;
                return ds;
            }
            // Example: BookType A, BuId 1, BId 2, GId 3 and LiftId 5 give Execute
            // ProductMaster_LiftParameter_List 'A',1,2,3,5.
            string sqlstr = "Execute ProductMaster_LiftParameter_List '" + sBookType + "'," + lBuId + "," + lBId + "," + lGId + "," + LiftId;
            // If the query throws, ds stays the new DataSet with no tables.
            try
            {
                ds = objDBAccess.GetDataSetSql(sqlstr);
                int iNoOfRecords = ds.Tables[0].Rows.Count;
            }
            catch (Exception)
            {
            }
            finally
            {
                objDBAccess = null;
            }
        return ds;
    }
    protected void ItemDataBound(Object sender, GridViewRowEventArgs e)
    {
        try
        {
            if (e.Row.RowType == DataControlRowType.DataRow || e.Row.RowType == DataControlRowType.Separator)
            {
                int iRowIndex = e.Row.RowIndex;
                if (iRowIndex == -1) return;
                if (Session["GATempDataPara"] != null)
                {
                    DSPATempData = new DataSet();
                    DSPATempData = (DataSet)Session["GATempDataPara"];
                    //***************BG Color changing as per data audted in sp*****************//
                    if (DSPATempData.Tables[0].Rows[iRowIndex]["FontColorName"].ToString() != "")
                    {
                        // Colours are applied only when FontColorName is non-empty, and only to
                        // the third cell; grid rows must line up with the session table's rows.
                        e.Row.Cells[2].BackColor = Color.FromName(DSPATempData.Tables[0].Rows[iRowIndex]["BGColorName"].ToString());
                        e.Row.Cells[2].ForeColor = Color.FromName(DSPATempData.Tables[0].Rows[iRowIndex]["FontColorName"].ToString());

                    }
                }
            }
        }
        catch
        {
            throw;
        }
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        // Postbacks skip rebinding.
        if (!IsPostBack)
        {
            BindStatusData();
        }
    }
}
