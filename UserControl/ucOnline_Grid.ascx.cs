/*
 * Shows the live parameter readings for the equipment whose id is in EquipmentMasterId in a
 * pageable, sortable GridView whose rows can be expanded. BindData is the single binding path: it
 * fetches rows through GridDataSource, reapplies any sort saved in ViewState, stores a result set
 * in Session for ItemDataBound, and binds the grid. SortRecords works out the column and direction
 * through GetSortExpression, which keeps both in ViewState so later paging keeps the same order.
 * RowCreated puts each row's index into its expand button, and RowCommand uses that index to show
 * or hide the row's panel.
 */
#region Namespaces
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
#endregion

public class ucOnline_Grid : System.Web.UI.UserControl
{
    protected Label lblEquipmentName;
    protected GridView GVOnline;
    public long EquipmentMasterId;
    public string EquipmentName;
    GeneralFunction ObjFunctions = new GeneralFunction();
    private DataSet DSPATempData;

    protected void Page_Load(object sender, EventArgs e)
    {
        // Binds only on the first request; on postbacks the grid is rebuilt from its own view
        // state until paging or sorting rebinds it.
        if (IsPostBack == false)
        {
            BindData();
        }
    }

    protected void ChangePage(Object sender, GridViewPageEventArgs e)
    {
        // The new index must be set before rebinding, or the grid redraws the old page.
        GVOnline.PageIndex = e.NewPageIndex;
        BindData();
    }


    private void BindData()
    {
        DataSet ds = GridDataSource();
        GVOnline.DataSource = ds;
        // A page after a sort keeps the sort's order.
        if (ViewState["SortExpression"] != null && ds.Tables.Count > 0)
            GVOnline.DataSource = new DataView(ds.Tables[0], "", ViewState["SortExpression"] + " " + ViewState["SortDirection"], DataViewRowState.CurrentRows);
        // This runs the procedure again and stores that second result in Session; ItemDataBound
        // reads it from there.
        Session.Add("GATempEquipmentMasterParameter", GridDataSource());
        GVOnline.DataBind();
    }

    private DataSet GridDataSource()
    {
        iERP_DataLayer objData = new iERP_DataLayer();
        DataSet Ds = new DataSet();
        string strSQL = "Execute EquipmentMasterParameter_ListData_Realtime " + EquipmentMasterId;
        try
        {
            Ds = objData.GetDataSetSql(strSQL);
            // An empty table leaves the label as it was, and any error, including a result with no
            // tables, is swallowed, so callers get an empty DataSet and must check Tables.Count.
            if (Ds.Tables[0].Rows.Count > 0)
            {
                lblEquipmentName.Text = EquipmentName;
            }
        }
        catch { }
        finally
        {
            objData = null;
        }
        return Ds;
    }

    protected void SortRecords(object sender, GridViewSortEventArgs e)
    {
        DataSet ds;
        ds = GridDataSource();
        if (ds.Tables.Count > 0)
        {
            DataView dataView = new DataView(ds.Tables[0]);
            dataView.Sort = GetSortExpression(e);
            GVOnline.DataSource = dataView;
            GVOnline.DataBind();
        }
    }

    protected void ItemDataBound(Object sender, GridViewRowEventArgs e)
    {
        try
        {
            if ((e.Row.RowType == DataControlRowType.DataRow) || (e.Row.RowType == DataControlRowType.Separator))
            {
                int rowindex = e.Row.RowIndex;

                // Rows without a data index (-1) have nothing to look up, so they leave at once.
                if (rowindex == -1) return;

                if (Session["GATempEquipmentMasterParameter"] != null)
                {
                    DSPATempData = new DataSet();
                    DSPATempData = (DataSet)Session["GATempEquipmentMasterParameter"];

                }
            }
        }
        catch
        {
        }
    }

    protected void GVOnline_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        if (e.CommandName == "Add")
        {
            // The argument is the row index that GVOnline_RowCreated stored on the button.
            int RowIndex = Convert.ToInt32(e.CommandArgument);
            GridViewRow row = GVOnline.Rows[RowIndex];

            ImageButton ImgExpand = (ImageButton)row.FindControl("imgExpandColaps");
            Panel pnl = (Panel)row.FindControl("pnlEquipment");

            // The icon's URL is the only record of whether the row is open, so the panel and the
            // icon always change together.
            if (ImgExpand.ImageUrl == "~/Images/plus-icon.jpg")
            {

                pnl.Visible = true;

                ImgExpand.ImageUrl = "~/Images/minus-icon.jpg";
            }
            else
            {

                pnl.Visible = false;
                ImgExpand.ImageUrl = "~/Images/plus-icon.jpg";
            }


        }
    }

    protected void GVOnline_RowCreated(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            ImageButton imgExpand = (ImageButton)e.Row.FindControl("imgExpandColaps");
            imgExpand.CommandArgument = e.Row.RowIndex.ToString();
        }
    }

    private string GetSortExpression(GridViewSortEventArgs e)
    {
        string sortDirection = string.Empty;

        //Check if the sort direction has been stored in ViewState, if 
        //yes then sort the column in desc order otherwise sort it in 
        //ascending order
        //We need to check for sort expression because we need to sort 
        //direction based on the sort expression. i.e. if the user clicks 
        // on LastName column first and then clicks on FirstName column 
        //then we need to sort Ascending order which is the default
        if (ViewState["SortExpression"] != null &&
            !ViewState["SortExpression"].ToString().Equals(e.SortExpression.ToLower()))
        {
            ViewState["SortDirection"] = null;
        }

        // Example: clicking "Name" first stores ASC and returns "Name " (the DataView's default
        // ascending order); clicking it again returns "Name DESC"; then clicking "Value" clears
        // the direction and returns "Value ".
        if (ViewState["SortDirection"] != null)
        {
            if (ViewState["SortDirection"].ToString().Equals("ASC"))
            {
                sortDirection = "DESC";
                ViewState["SortDirection"] = "DESC";
            }
            else
            {
                sortDirection = "ASC";
                ViewState["SortDirection"] = "ASC";
            }
        }
        else
        {
            ViewState["SortDirection"] = "ASC";
        }
        // The column is stored in lower case, so the check above ignores case.
        ViewState["SortExpression"] = e.SortExpression.ToLower();
        return e.SortExpression + " " + sortDirection;
    }
}
