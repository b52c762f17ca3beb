/*
 * Shows a branch's equipment status in two switchable views: a paged DataList of tiles (DLProduct)
 * and a sortable GridView (GVEquipmentDiagnosis) that merges every result table into one. Both
 * views are filled from the EquipmentMaster_HomePage_Display procedure. The Enabled flags of
 * imgGridView and imgListView double as mode state: the disabled button marks the active view, and
 * each click swaps the flags, rebinds, and arms the matching timer so only the visible view
 * auto-refreshes. The page index lives in ViewState, and every pager event sets it and then calls
 * BindGridData, which hands it to FillDataListLoad and rebuilds the numbered links. Rows with
 * pending alarms get an editDblclickRow client handler; btnDblclickRow then loads that equipment's
 * alarm trail into GVAlarmDetail, and ImageButton1 hides it again.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Microsoft.VisualBasic;
using System.Data.SqlTypes;
using System.Net.NetworkInformation;

public class AppDetail : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    protected AjaxControlToolkit.ToolkitScriptManager ToolkitScriptManager1;
    protected HiddenField hdnBranchId;
    protected HiddenField hdnEquipmentMasterId;
    protected HiddenField hdnEquipmentName;
    protected Label lblCaption;
    protected ImageButton imgGridView;
    protected ImageButton imgListView;
    protected Button btnDblclickRow;
    protected HtmlTable tblheader;
    protected GridView GVEquipmentDiagnosis;
    protected System.Web.UI.Timer tmrList;
    protected Panel pnllist;
    protected ImageButton cmdFirst;
    protected ImageButton cmdPrev;
    protected DataList dlPaging;
    protected ImageButton cmdNext;
    protected ImageButton cmdLast;
    protected Panel pnlPaging;
    protected DataList DLProduct;
    protected ImageButton cmdFirstBottom;
    protected ImageButton cmdPrevBottom;
    protected DataList dlPagingBottom;
    protected ImageButton cmdNextBottom;
    protected ImageButton cmdLastBottom;
    protected Panel pnlPagingBottom;
    protected System.Web.UI.Timer tmrGrid;
    protected Panel pnlGrid;
    protected HtmlGenericControl divChildBody;
    protected UpdatePanel uplChildBody;
    protected HtmlGenericControl divMainBody;
    protected Label lblAlarmDetailheader;
    protected ImageButton ImageButton1;
    protected GridView GVAlarmDetail;
    protected Panel PanelAlarm;
    protected HiddenField hdnLoginPassword;
    protected HiddenField hdnValidateLoginName;
    protected Panel pnlAlarm;
    protected HtmlGenericControl divAlarm;
    protected UpdatePanel uplAlarm;
    protected HtmlForm form1;

    /// <summary>
    /// Shared helper used for client alerts and for date formatting in the alarm grid.
    /// </summary>
    public GeneralFunction GenFunction = new GeneralFunction();
    /// <summary>
    /// Gates the numbered pager in BindGridData; when false, both paging panels stay hidden
    /// whatever the page count.
    /// </summary>
    public Boolean blnPaging = true;

    /// <summary>
    /// Passed into FillDataListLoad and read back in BindGridData for PageCount; it is a new
    /// instance on every request, so only ViewState carries paging between postbacks.
    /// </summary>
    PagedDataSource objPds = new PagedDataSource();
    PopulateObject FillCombo = new PopulateObject();



    protected void Page_PreInit(object sender, EventArgs e)
    {
        // Theme can only be assigned in PreInit; ASP.NET throws if it is set later in the
        // lifecycle.
        Page.Theme = ConfigurationManager.AppSettings["ColorTheme"];
    }


    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs on every request, postbacks included, so data-binding expressions in the head are
        // re-evaluated each time.
        this.Page.Header.DataBind();

        if (IsPostBack == false)
        {

            // Throws if BranchId is not in session. Every query on the page reads the branch from
            // this hidden field, so it survives postbacks.
            hdnBranchId.Value = Session["BranchId"].ToString();
            // A disabled imgGridView marks the tile view as active; GridDataSource, BindGridData
            // and ImageButton1_Click test these flags to tell the current mode.
            imgGridView.Enabled = false;
            pnlPaging.Visible = false;
            pnlPagingBottom.Visible = false;
            divAlarm.Visible = false;

           
            if (Session["DefaultPage"] != null && Session["DefaultPage"].ToString().Trim() != "")
            {
                // Response.Redirect with one argument ends the response, so the binding below runs
                // only when no default page is set.
                Response.Redirect(Session["DefaultPage"].ToString().Trim());
            }
            BindGridData();           
            tmrGrid.Enabled = false;
            tmrList.Enabled = false;

            if (DLProduct.Items.Count == 0)
            {
                tblheader.Visible = false;
            }
            else
            {
                tblheader.Visible = true;
            }

  
        }
        else
        {
            ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "jsCall", "resizeObject();", true);
        }
    }


    /// <summary>
    /// Feeds the list grid. Any failure, including a result with no tables, is swallowed and leaves
    /// the grid as it was.
    /// </summary>
    private void BindListData()
    {
        try
        {
            DataSet ds = new DataSet();
            ds = GridDataSource();

            // Runs Count-1 times: with three tables, i takes 0 and 1, and tables 1 and 2 are
            // merged into table 0.
            for (int i = 0; i < ds.Tables.Count - 1; i++)
            {
                ds.Tables[0].Merge(ds.Tables[i + 1]);
            }

            GVEquipmentDiagnosis.DataSource = ds.Tables[0];
            GVEquipmentDiagnosis.DataBind();
        }
        catch
        {
        }
    }

    /// <summary>
    /// Runs the home page procedure for the hidden branch id with business unit 0. If the call
    /// throws, the empty DataSet created above is returned.
    /// </summary>
    private DataSet GridDataSource()
    {
        iERP_DataLayer objDL = new iERP_DataLayer();
        DataSet ds = new DataSet();
        SqlParameter[] objSqlParams = new SqlParameter[2];
        objSqlParams[0] = new SqlParameter("@BranchId", SqlDbType.BigInt);
        objSqlParams[0].Value = hdnBranchId.Value;
     
        objSqlParams[1] = new SqlParameter("@BusinessUnitId", SqlDbType.BigInt);
        objSqlParams[1].Value = 0;

  
        
        try
        {
            ds = objDL.GetDataSet("EquipmentMaster_HomePage_Display", objSqlParams);

            // pnllist is forced visible only when rows exist and imgListView is enabled. An
            // exception here, such as a result with no tables, hides it instead.
            if (ds.Tables[0].Rows.Count > 0 && imgListView.Enabled == true)
            {
                pnllist.Visible = true;
            }

          

        }
        catch
        {
            pnllist.Visible = false;
        }
        finally
        {
            objDL = null;
        }

        return ds;
    }

    /// <summary>
    /// Re-fetches the data instead of sorting cached rows, merges the tables as BindListData does,
    /// and binds a sorted DataView.
    /// </summary>
    protected void SortRecords(object sender, GridViewSortEventArgs e)
    {
        DataSet ds;
        ds = GridDataSource();
        if (ds.Tables.Count > 0)
        {
            for (int i = 0; i < ds.Tables.Count - 1; i++)
            {
                ds.Tables[0].Merge(ds.Tables[i + 1]);
            }
            DataView dvSortedView = new DataView(ds.Tables[0]);
            dvSortedView.Sort = GetSortExpression(e);
            GVEquipmentDiagnosis.DataSource = dvSortedView;
            GVEquipmentDiagnosis.DataBind();
        }
    }

    private string GetSortExpression(GridViewSortEventArgs e)
    {
        string sortDirection = string.Empty;
        // Picking a different column (compared against the stored lowercase name) clears the
        // direction, so the new column starts ascending.
        if (ViewState["SortExpression"] != null && !ViewState["SortExpression"].ToString().Equals(e.SortExpression.ToLower()))
            ViewState["SortDirection"] = null;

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
            // The first click stores ASC but returns an empty direction, e.g. "Name ", which
            // DataView sorts ascending. The next click on Name returns "Name DESC", and the one
            // after that "Name ASC".
            ViewState["SortDirection"] = "ASC";
        }
        ViewState["SortExpression"] = e.SortExpression.ToLower();

        return e.SortExpression + " " + sortDirection;
    }
  
    /// <summary>
    /// Row handler for the list grid: adds hover highlighting and sets status and alarm icons from
    /// each row's hidden status field and count label.
    /// </summary>
    protected void ItemDataBound(object sender, GridViewRowEventArgs e)
    {
        try
        {
            if (e.Row.RowType == DataControlRowType.DataRow || e.Row.RowType == DataControlRowType.Separator)
            {
                e.Row.Attributes.Add("onmouseover", "HighLightRow(this, true);");
                e.Row.Attributes.Add("onmouseout", "HighLightRow(this, false);");

                int rowIndex = e.Row.RowIndex;
                if (rowIndex == -1)
                {
                    return;
                }

                // Missing template controls make this block throw; the exception is ignored and
                // the row stays unstyled.
                try
                {

                    Image imgStatus = (Image)e.Row.FindControl("imgStatus");
                    Image imgALCount = (Image)e.Row.FindControl("imgALCount");

                    HiddenField hdnStatus = (HiddenField)e.Row.FindControl("hdStatus");
                    Label lblALCount = (Label)e.Row.FindControl("lblALCount");


                    // Status "0" shows the online icon; any other value, including empty, shows
                    // offline.
                    if (hdnStatus.Value == "0")
                    {
                        imgStatus.ImageUrl = "~/Images/online-status.gif";
                    }
                    else
                    {
                        imgStatus.ImageUrl = "~/Images/offline-status.gif";
                    }

                    // A count of "0" hides the number. Other counts are wrapped in parentheses,
                    // e.g. 3 becomes (3), and the fifth cell becomes clickable, passing the text
                    // of the second and third cells to editDblclickRow.
                    if (lblALCount.Text == "0")
                    {
                        imgALCount.ImageUrl = "~/Images/no-alarms.gif";
                        lblALCount.Visible = false;
                    }
                    else
                    {
                        imgALCount.ImageUrl = "~/Images/pending-alarm.gif";
                        lblALCount.Text = "(" + lblALCount.Text + ")";
                        e.Row.Cells[4].Attributes["onclick"] = "editDblclickRow('" + e.Row.Cells[1].Text + "','" + e.Row.Cells[2].Text + "');";
                        e.Row.Cells[4].Style.Add("cursor", "pointer");
                    }


                }
                catch (Exception)
                { }
            }
        }
        catch
        {
            throw;
        }
    }
    /// <summary>
    /// Applies the same status and alarm styling to tiles. An item without these controls throws,
    /// and the empty catch skips it.
    /// </summary>
    protected void DLProduct_ItemDataBound(object sender, DataListItemEventArgs e)
    {
        try
        {
            Image imgListViewStatus = (Image)e.Item.FindControl("imgListViewStatus");
            Image imgListViewPendingAlarm = (Image)e.Item.FindControl("imgListViewPendingAlarm");
            HiddenField hdListViewStatus = (HiddenField)e.Item.FindControl("hdListViewStatus");
            Label lblListViewALCount = (Label)e.Item.FindControl("lblListViewALCount");


            if (hdListViewStatus.Value == "0")
            {
                imgListViewStatus.ImageUrl = "~/Images/online-status.gif";
            }
            else
            {
                imgListViewStatus.ImageUrl = "~/Images/offline-status.gif";
            }

            if (lblListViewALCount.Text == "0")
            {
                imgListViewPendingAlarm.ImageUrl = "~/Images/no-alarms.gif";
                lblListViewALCount.Visible = false;
            }
            else
            {
                imgListViewPendingAlarm.ImageUrl = "~/Images/pending-alarm.gif";
                lblListViewALCount.Text = "(" + lblListViewALCount.Text + ")";

                HtmlTableRow trPendingAlarm = (HtmlTableRow)e.Item.FindControl("trPendingAlarm");
                // This local shadows the page field of the same name and reads the tile's own
                // equipment id.
                HiddenField hdnEquipmentMasterId = (HiddenField)e.Item.FindControl("hdnEquipmentMasterId");
                Label lblheader = (Label)e.Item.FindControl("lblheader");
                // The header text goes through JavaScriptStringEncode so that quotes in the
                // equipment name cannot end the inline handler's string literal.
                trPendingAlarm.Attributes["onclick"] = "editDblclickRow('" + hdnEquipmentMasterId.Value + "','" + HttpUtility.JavaScriptStringEncode(lblheader.Text) + "');";
                trPendingAlarm.Style.Add("cursor", "pointer");
            }

        }
        catch
        { }
    }

    /// <summary>
    /// Binds the tile view and its pager. FillDataListLoad receives the list, the page size,
    /// CurrentPage, all eight navigation buttons, objPds and both paging panels; the numbered links
    /// are then rebuilt here from objPds.
    /// </summary>
    public void BindGridData()
    {
        int pageSize = 12;

        string sqlParam;
        string procName;
        // Carries the same branch id and zero business unit as GridDataSource, in the packed
        // string form that FillDataListLoad takes.
        sqlParam = "BranchId@BIGINT@" + 0 + "=" + hdnBranchId.Value + "~BusinessUnitId@BIGINT@0=0";

        procName = "EquipmentMaster_HomePage_Display";
        


        if (procName != "")
        {
            FillCombo.FillDataListLoad(procName, sqlParam, DLProduct, pageSize, CurrentPage, "", cmdPrev, cmdNext, cmdFirst, cmdLast, cmdPrevBottom, cmdNextBottom, cmdFirstBottom, cmdLastBottom, objPds, pnlPaging, pnlPagingBottom);
        }

        if (DLProduct.Items.Count > 0)
        {
            if (imgGridView.Enabled == true)
            {
                // pnlGrid is switched on here only while imgGridView is enabled; otherwise its
                // visibility is left to the view handlers.
                pnlGrid.Visible = true;
            }

            objPds.AllowPaging = true;
            objPds.PageSize = pageSize;
            // Stored for doPaging and cmdLast_Click, which may run on later requests when objPds
            // is empty again.
            ViewState["TotalPages"] = objPds.PageCount;
                        
            // The pager shows when the page is full or is not the first. For example, 12 tiles on
            // page 0 shows it, 5 on page 0 hides it, and 5 on page 2 shows it.
            if (blnPaging == true && (DLProduct.Items.Count >= pageSize || objPds.CurrentPageIndex != 0))
            {
                doPaging();
                pnlPaging.Visible = true;
                pnlPagingBottom.Visible = true;

            }
            else
            {
                pnlPaging.Visible = false;
                pnlPagingBottom.Visible = false;
            }
        }
        else
        {
            
            pnlPaging.Visible = false;
            pnlPagingBottom.Visible = false;
            pnlGrid.Visible = false;
        }

    }

  

    /// <summary>
    /// Throws if DefaultPage is missing from session; otherwise it redirects when the value is
    /// non-blank.
    /// </summary>
    protected void btnReminder_Click(object sender, EventArgs e)
    {
        if (Session["DefaultPage"].ToString().Trim() != "")
        {
            Response.Redirect(Session["DefaultPage"].ToString().Trim());
        }
    }
    #region Paging

    /// <summary>
    /// Zero-based page index kept in ViewState so it survives postbacks; it reads as 0 when unset.
    /// </summary>
    public int CurrentPage
    {
        get
        {
            object objPage = ViewState["_CurrentPage"];

            if (objPage == null)
                return 0;
            else
            {
                return (int)objPage;
            }
        }
        set
        {
            ViewState["_CurrentPage"] = value;
        }
    }
    /// <summary>
    /// Builds the rows for both pagers: PageIndex is zero-based for the command, and PageText is
    /// one-based for display. The window covers pages 0-4 until the current page passes 4. After
    /// that it starts at the current page and spans five pages. For example, page 2 of 10 gives
    /// 0-4, and page 6 of 20 gives 6-10.
    /// </summary>
    private void doPaging()
    {


        System.Data.DataTable dt = new System.Data.DataTable();
        dt.Columns.Add("PageIndex");
        dt.Columns.Add("PageText");

        firstIndex = CurrentPage - 4;

        if (CurrentPage > 4)
        {
            firstIndex = CurrentPage;
            lastIndex = CurrentPage + 5;

        }
        else
        {
            lastIndex = 5;

        }

        if (lastIndex > Convert.ToInt32(ViewState["TotalPages"]))
        {
            lastIndex = Convert.ToInt32(ViewState["TotalPages"]);
            // Near the end, the window backs up to finish at the last page: page 8 of 10 gives
            // 6-9. With fewer than five pages, firstIndex goes negative and is clamped to 0, so
            // page 2 of 3 gives 0-2.
            firstIndex = lastIndex - 4;
        }

        if (firstIndex < 0)
            firstIndex = 0;

        for (int i = firstIndex; i < lastIndex; i++)
        {
            DataRow dr = dt.NewRow();
            dr[0] = i;
            dr[1] = i + 1;

            dt.Rows.Add(dr);
        }

        dlPaging.DataSource = dt;
        dlPagingBottom.DataSource = dt;
       
        dlPaging.DataBind();
        dlPagingBottom.DataBind();
    }

    protected void dlPaging_ItemCommand(object source, DataListCommandEventArgs e)
    {
        if (e.CommandName.Equals("Paging"))
        {
            // The argument is the zero-based PageIndex; Convert.ToInt16 limits it to the short
            // range.
            CurrentPage = Convert.ToInt16(e.CommandArgument.ToString());
            BindGridData();
        }
    }

    protected void dlPaging_ItemDataBound(object sender, DataListItemEventArgs e)
    {
        LinkButton lnkbtnPage = (LinkButton)e.Item.FindControl("lnkbtnPaging");
        // The link for the current page is disabled and bolded, so it cannot post the same page
        // again.
        if (lnkbtnPage.CommandArgument.ToString() == CurrentPage.ToString())
        {
            lnkbtnPage.Enabled = false;
            lnkbtnPage.Style.Add("font-size", "11px");
            lnkbtnPage.Font.Bold = true;

        }
    }
    #endregion

    /// <summary>
    /// Reads and writes the same ViewState key as CurrentPage, so the two always agree.
    /// </summary>
    private int CurrentPage1
    {
        get
        {
            object objPage = ViewState["_CurrentPage"];
            int _CurrentPage = 0;
            if (objPage == null)
                _CurrentPage = 0;
            else
            {
                _CurrentPage = (int)objPage;
            }
            return _CurrentPage;
        }
        set
        {
            ViewState["_CurrentPage"] = value;
        }
    }

   
    /// <summary>
    /// Window bounds for doPaging, kept in ViewState; each reads as 0 when unset. lastIndex is
    /// exclusive.
    /// </summary>
    private int firstIndex
    {
        get
        {
            int _FirstIndex = 0;
            if (ViewState["_FirstIndex"] == null)
            {
                _FirstIndex = 0;
            }
            else
            {
                _FirstIndex = Convert.ToInt32(ViewState["_FirstIndex"]);
            }
            return _FirstIndex;
        }
        set
        {
            ViewState["_FirstIndex"] = value;
        }
    }
    private int lastIndex
    {
        get
        {
            int _LastIndex = 0;
            if (ViewState["_LastIndex"] == null)
            {
                _LastIndex = 0;
            }
            else
            {
                _LastIndex = Convert.ToInt32(ViewState["_LastIndex"]);
            }
            return _LastIndex;
        }
        set
        {
            ViewState["_LastIndex"] = value;
        }
    }
  
   
    protected void cmdFirst_Click(object sender, ImageClickEventArgs e)
    {
        CurrentPage = 0;
        BindGridData();
    }
    /// <summary>
    /// No lower bound is applied in this method; the new index goes to FillDataListLoad together
    /// with the navigation buttons.
    /// </summary>
    protected void cmdPrev_Click(object sender, ImageClickEventArgs e)
    {
        CurrentPage -= 1;
        BindGridData();
    }
    protected void cmdNext_Click(object sender, ImageClickEventArgs e)
    {
        CurrentPage += 1;
        BindGridData();
    }
    protected void cmdLast_Click(object sender, ImageClickEventArgs e)
    {
        // TotalPages is a count, so the last zero-based index is one less: 7 pages gives 6. With
        // no stored count, Convert yields 0 and the index becomes -1.
        CurrentPage = Convert.ToInt32(ViewState["TotalPages"]) - 1;
        BindGridData();
    }

    /// <summary>
    /// Switches to tiles: rebinds, swaps the flags so the disabled imgGridView marks the active
    /// view, and moves auto-refresh to tmrGrid.
    /// </summary>
    protected void imgGridView_Click(object sender, ImageClickEventArgs e)
    {
        BindGridData();
        pnllist.Visible = false;
        pnlGrid.Visible = true;

        imgGridView.Enabled = false;
        imgListView.Enabled = true;

        tmrList.Enabled = false ;
        tmrGrid.Enabled = true ;
    }
    protected void imgListView_Click(object sender, ImageClickEventArgs e)
    {
        // BindListData runs before the flags swap, while imgListView is still enabled, so
        // GridDataSource can turn pnllist on itself.
        BindListData();
        pnlGrid.Visible = false;
        pnllist.Visible = true;

        imgGridView.Enabled = true;
        imgListView.Enabled = false;

        tmrList.Enabled = true;
        tmrGrid.Enabled = false;

        
    }


    /// <summary>
    /// Periodic list refresh; the header table follows whether the grid has any rows.
    /// </summary>
    protected void tmrList_Tick(object sender, EventArgs e)
    {
        BindListData();

        if (GVEquipmentDiagnosis.Rows.Count == 0)
        {
            tblheader.Visible = false;
        }
        else
        {
            tblheader.Visible = true;
        }
       
    }
    /// <summary>
    /// Periodic tile refresh at the stored page; the header table follows whether any tiles were
    /// bound.
    /// </summary>
    protected void tmrGrid_Tick(object sender, EventArgs e)
    {
        BindGridData();

        if (DLProduct.Items.Count == 0)
        {
            tblheader.Visible = false;
        }
        else
        {
            tblheader.Visible = true;
        }
    }

  

    /// <summary>
    /// GridAlarmDataSource is called outside the try, but it swallows its own errors. The
    /// background is cleared before the check, so a placeholder from an earlier empty result does
    /// not stay.
    /// </summary>
    private void GridAlarmDataBind()
    {

        DataSet ds = new DataSet();
        ds = GridAlarmDataSource();

        try
        {
            GVAlarmDetail.DataSource = ds;
            GVAlarmDetail.DataBind();

            PanelAlarm.BackImageUrl = "";

            if (GVAlarmDetail.Rows.Count == 0)
            {
                PanelAlarm.BackImageUrl = "~/Images/GrigImage.PNG";
            }

            
            
        }
        catch (Exception err)
        {
            GenFunction.AlertUser(err.Message.ToString(), this.Page);
        }
    }

    /// <summary>
    /// Queries the alarm trail for the selected equipment over the full SqlDateTime range, with the
    /// start minute at :00 and the end minute at :59. The branch id becomes 0 if it does not parse.
    /// Single quotes in the equipment id are doubled so it stays one SQL string literal. Failures
    /// return the empty DataSet.
    /// </summary>
    private DataSet GridAlarmDataSource()
    {
        DataSet dsAlarm = new DataSet();
        iERP_DataLayer objDL = new iERP_DataLayer();

        
        string sqlCommand = "";

        long branchId;
        long.TryParse(hdnBranchId.Value, out branchId);
        string equipmentMasterId = (hdnEquipmentMasterId.Value ?? "").Replace("'", "''");

      sqlCommand = "Exec AlarmAuditTrail_rpt '" + System.Convert.ToDateTime(SqlDateTime.MinValue.ToString()).ToString("yyyy/MM/dd HH:mm:00") + "','" + System.Convert.ToDateTime(SqlDateTime.MaxValue.ToString()).ToString("yyyy/MM/dd HH:mm:59") + "'," + branchId.ToString() + ",'','" + equipmentMasterId + "','',3";


        try
        {
            dsAlarm = objDL.GetDataSetSql(sqlCommand);
        }
        catch
        { }
        finally
        {
            objDL = null;

        }

        return dsAlarm;
    }

    protected void GVAlarmDetail_ItemDataBound(object sender, GridViewRowEventArgs e)
    {
        try
        {
            if (e.Row.RowType == DataControlRowType.DataRow || e.Row.RowType == DataControlRowType.Separator)
            {               
                int rowIndex = e.Row.RowIndex;
                if (rowIndex == -1)
                {
                    return;
                }
                // Rewrites the first cell through GenFunction.FormatNullableDateTimeWithOutSec;
                // any error propagates to the caller.
                e.Row.Cells[0].Text = GenFunction.FormatNullableDateTimeWithOutSec(e.Row.Cells[0].Text);
            }
        }
        catch
        {
            throw;
        }
    }

    /// <summary>
    /// Uses the equipment id and name held in the hidden fields as posted with the form. The total
    /// in the header is the number of rows bound into GVAlarmDetail, and the name is HTML-encoded
    /// before going into the label. tmrGrid is armed and tmrList stopped whatever view is active.
    /// </summary>
    protected void btnDblclickRow_Click(object sender, EventArgs e)
    {
        GridAlarmDataBind();

        tmrGrid.Enabled = true;
        tmrList.Enabled = false;
        divAlarm.Visible = true;
        lblAlarmDetailheader.Text = HttpUtility.HtmlEncode(hdnEquipmentName.Value)+ " Alarm Details (Total Alarms : " + GVAlarmDetail.Rows.Count.ToString() + " )" ;
        ScriptManager.RegisterClientScriptBlock(this.Page, this.Page.GetType(), "jsCall", "ShowdivAlarm();", true);  
    }

    /// <summary>
    /// Re-arms the timer for the active view: an enabled imgListView means tiles are showing, so
    /// tmrGrid runs; otherwise tmrList does.
    /// </summary>
    protected void ImageButton1_Click(object sender, ImageClickEventArgs e)
    {
        if (imgListView.Enabled == true)
        {
            tmrList.Enabled = false;
            tmrGrid.Enabled = true;
        }
        else
        {
            tmrList.Enabled = true;
            tmrGrid.Enabled = false;
        }
        ScriptManager.RegisterClientScriptBlock(this.Page, this.Page.GetType(), "jsCall", "HidedivAlarm();", true);
    }
}
