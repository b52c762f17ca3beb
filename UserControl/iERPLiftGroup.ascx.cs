/*
 * Shows one lift group's rows in a paged, sortable grid, with a header row that holds the group's
 * category name, its state text and a link to its monitoring page. Page_Load copies the user,
 * business unit and branch ids from session into hidden fields on every request, and reads
 * BookType only on first load. BindData then runs the stored procedure through GridDataSource,
 * which also fills the header. A copy of the rows is kept in session under "GATempDataGroup", and
 * ItemDataBound reads each row's colours from that copy, so the copy must hold rows in the grid's
 * order.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls.WebParts;

public class UserControl_iERPLiftGroup : System.Web.UI.UserControl
{
    #region "Controls"

    protected HiddenField hdnUserId;
    protected HiddenField hdnBookType;
    protected HiddenField hdnBusinessUnitId;
    protected HiddenField hdnBranchId;
    protected Label lblLiftGroup;
    protected HtmlAnchor aLift;
    protected HtmlTableRow trlblLiftGroup;
    protected GridView GVLift;
    protected Label lblLiftGroupDescription;

    #endregion

    #region "ControlEvents"

    protected void Page_Load(object sender, EventArgs e)
    {
        // Each session value is read with ToString, so a missing key throws here before anything
        // binds.
        hdnUserId.Value = Session["UserId"].ToString();
        hdnBusinessUnitId.Value = Session["BusinessUnitId"].ToString();
        hdnBranchId.Value = Session["BranchId"].ToString();
        if (!IsPostBack)
        {
            // The hidden field keeps the book type, so paging and sorting postbacks query with it
            // without reading the query string again.
            hdnBookType.Value = Convert.ToString(Request.QueryString["BookType"]);
            BindData();
        }
    }

    protected void ChangePage(object sender, GridViewPageEventArgs e)
    {
        // Paging reloads the rows from the database, not from the session copy.
        GVLift.PageIndex = e.NewPageIndex;
        BindData();
    }

    private void BindData()
    {
        GVLift.DataSource = GridDataSource();
        // GridDataSource runs again here, so the session copy comes from its own query and is a
        // different DataSet from the one that is bound.
        Session.Add("GATempDataGroup", GridDataSource());
        GVLift.DataBind();
    }

    private DataSet GridDataSource()
    {
        iERP_DataLayer objData = new iERP_DataLayer();
        DataSet objDS = new DataSet();
        string strSql;
        // SqlText doubles single quotes in text values, and SqlNumber turns any id that does not
        // parse into NULL. For example, a BookType of O'Neil is sent as 'O''Neil'.
        strSql = "Execute ProductMaster_LiftGroup_List '" + SqlText(hdnBookType.Value) + "'," + SqlNumber(hdnBusinessUnitId.Value) + "," + SqlNumber(hdnBranchId.Value) + ",'" + SqlText(GroupName) + "'";
        try
        {
            objDS = objData.GetDataSetSql(strSql);
            // The header row starts hidden and is shown only when rows come back. Its values are
            // taken from the first row.
            trlblLiftGroup.Visible = false;
            if (objDS.Tables[0].Rows.Count > 0)
            {
                trlblLiftGroup.Visible = true;
                lblLiftGroup.Text = objDS.Tables[0].Rows[0]["ProductCategoryName"].ToString();
                lblLiftGroupDescription.Text = objDS.Tables[0].Rows[0]["GroupSate"].ToString();
                aLift.HRef = "../MasterMonitoring/LiftMonitoring.aspx?GId=" + GroupName + "&BookType=" + hdnBookType.Value + "&BId=" + hdnBranchId.Value + "&BuId=" + hdnBusinessUnitId.Value;
            }
        }
        catch (Exception ex)
        {
            // On failure the message is shown to the user, and the empty DataSet created above is
            // returned.
            new GeneralFunction().AlertUser(ex.Message, this.Page);
        }
        finally
        {
            objData = null;
        }
        return objDS;
    }

    private static string SqlText(string value)
    {
        // A null value becomes an empty string.
        return value == null ? string.Empty : value.Replace("'", "''");
    }

    private static string SqlNumber(string value)
    {
        long number;
        // "12" gives 12, while "" or "abc" gives NULL. The result is placed unquoted in the
        // statement.
        return long.TryParse(value, out number) ? number.ToString() : "NULL";
    }

    protected void SortRecords(object sender, GridViewSortEventArgs e)
    {
        // Sorting queries the database again and then sorts in memory through a DataView.
        DataSet DS = GridDataSource();
        if (DS.Tables.Count > 0)
        {
            DataView SortedView = new DataView(DS.Tables[0]);
            SortedView.Sort = GetSortExpression(e);
            DataSet SortedDS = new DataSet();
            // ToTable copies the rows in view order, so row positions in the session copy match
            // the sorted grid.
            SortedDS.Tables.Add(SortedView.ToTable());
            Session["GATempDataGroup"] = SortedDS;
            GVLift.DataSource = SortedView;
            GVLift.DataBind();
        }
    }
    protected void ItemDataBound(object sender, GridViewRowEventArgs e)
    {
        try
        {
            if ((e.Row.RowType == DataControlRowType.DataRow) || (e.Row.RowType == DataControlRowType.Separator))
            {
                int pageRowIndex = e.Row.RowIndex;
                // Rows with no data index get no styling.
                if (pageRowIndex == -1)
                {
                    return;
                }

                #region "DataBind"

                if (Session["GATempDataGroup"] != null)
                {
                    DSPATempData = new DataSet();
                    DSPATempData = (DataSet)Session["GATempDataGroup"];

                    // Converts the row's position on the current page into its position in the
                    // whole result set, because the session copy holds every row, not just one
                    // page. With PageSize 10 on page 2 (PageIndex 2), the fourth row (pageRowIndex 3) reads
                    // row 23.
                    int rowIndex = GVLift.AllowPaging ? GVLift.PageIndex * GVLift.PageSize + pageRowIndex : pageRowIndex;
                    // The template cell with ID "C" takes its colours from the FontColorName and
                    // BGColorName columns of the matching row in the copy.
                    HtmlTableCell cell = (HtmlTableCell)e.Row.FindControl("C");
                    cell.Attributes["Style"] = "FONT-FAMILY: 'Arial'; COLOR: " + DSPATempData.Tables[0].Rows[rowIndex]["FontColorName"].ToString() + "; BACKGROUND-COLOR:" + DSPATempData.Tables[0].Rows[rowIndex]["BGColorName"].ToString();
                }
                #endregion
            }
        }
        catch
        {
            throw;
        }
    }

    /// <summary>
    /// Keeps the direction per column in ViewState. The first click on a column returns the bare
    /// expression, which DataView sorts ascending, and stores ASC. The next click on that column
    /// gives DESC, and the one after gives ASC. Clicking a different column clears the stored
    /// direction.
    /// </summary>
    private string GetSortExpression(GridViewSortEventArgs e)
    {
        String sortDir = String.Empty;
        if (ViewState["SortExpression"] != null && !ViewState["SortExpression"].ToString().Equals(e.SortExpression.ToLower()))
        {
            ViewState["SortDirection"] = null;
        }
        if (ViewState["SortDirection"] != null)
        {
            if (ViewState["SortDirection"].ToString().Equals("ASC"))
            {
                sortDir = "DESC";
                ViewState["SortDirection"] = "DESC";
            }
            else
            {
                sortDir = "ASC";
                ViewState["SortDirection"] = "ASC";
            }
        }
        else
        {
            ViewState["SortDirection"] = "ASC";
        }
        ViewState["SortExpression"] = e.SortExpression.ToLower();
        return e.SortExpression + " " + sortDir;
    }

    #endregion

    #region Class Variables
    GeneralFunction ObjFunctions = new GeneralFunction();
    /// <summary>
    /// GroupName fills the procedure's last parameter and the GId value in the monitoring link.
    /// </summary>
    public string GroupName;
    private DataSet DSPATempData;
    #endregion
}
