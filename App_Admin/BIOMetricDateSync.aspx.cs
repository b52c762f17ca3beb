/*
 * Queues date-time synchronisation requests for biometric devices and shows the status of the
 * queued writes. On first load it reads a search definition through ProjectSearch_ListData. From
 * that definition it builds the search grid's columns and filter list, then binds results from the
 * stored procedure the definition names, keeping the result set in ViewState between postbacks.
 * Saving from the save bar runs one transaction that writes a request row and an audit entry for
 * each checked grid row, then enables a timer whose ticks rebind the write-status grid. Hidden
 * fields carry the selection, paging and filter state that the methods hand to each other.
 */
using System;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Globalization;
using System.Data.SqlClient;

public partial class BIOMetricDateSync : System.Web.UI.Page
{
    /// <summary>
    /// Access string from PageAccess; Page_Load takes its first four characters, so it must be at
    /// least four long or Substring throws.
    /// </summary>
    string PgAccess = "";
    /// <summary>
    /// Passed by ref to ExecuteUpdateData in ibtSave_Click and reset to empty around each save.
    /// </summary>
    string ReturnMessage = "";
    GeneralFunction GenFunction = new GeneralFunction();
    PopulateObject FillObject = new PopulateObject();
    TextBox[] txtsrNo = new TextBox[21];
    TextBox[] txtlabel = new TextBox[21];
    TextBox[] txtvalue = new TextBox[21];
    HiddenField[] hdnDetailKeyId = new HiddenField[21];
    HiddenField[] hdnDetailRecorKeyId = new HiddenField[21];
    /// <summary>
    /// Spanish culture, so dates in text are parsed day before month when converted in
    /// SearchGridDataSource.
    /// </summary>
    IFormatProvider dateFormatProvider = new CultureInfo("es-ES", true);
    /// <summary>
    /// Last search result; copied to and from ViewState["TempData"] so it survives postbacks.
    /// </summary>
    private DataSet DSTempData;
    protected void Page_PreInit(object sender, EventArgs e)
    {
        // The theme can only be assigned in PreInit; ASP.NET throws if it is set later in the page
        // life cycle.
        this.Page.Theme = ConfigurationManager.AppSettings["ColorTheme"];
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        Page.Header.DataBind();
        // Optional menu name; only stored when present, otherwise the session keeps its previous
        // value.
        if (Request.QueryString["MDN"] != null)
        {
            Session["MENUNAME"] = Request.QueryString["MDN"].ToString();
        }
        // Split into four single-character flags, while the whole string is handed to the save
        // bar.
        PgAccess = new GeneralFunction().PageAccess(this.Page);
        string showRight = PgAccess.Substring(0, 1);
        string addRight = PgAccess.Substring(1, 1);
        string editRight = PgAccess.Substring(2, 1);
        string deleteRight = PgAccess.Substring(3, 1);
        iERPSaveBar1.PageAccess = PgAccess;
        // Event subscriptions are not kept between requests, so the save bar handlers are wired on
        // every request, postbacks included; without this the buttons would not reach this page on
        // postback.
        iERPSaveBar1.SaveBarSave += new EventHandler<SaveBarSaveArgs>(SaveBar_Save);
        iERPSaveBar1.SaveBarHelp += new EventHandler<SaveBarHelpArgs>(SaveBar_Help);
        iERPSaveBar1.SaveBarRefresh += new EventHandler<SaveBarRefreshArgs>(SaveBar_Refresh);
        iERPSaveBar1.SaveBarExit += new EventHandler<SaveBarExitArgs>(SaveBar_Exit);
        // MNC and SearchCode are required in the query string; ToString on a missing key throws a
        // NullReferenceException.
        iERPSaveBar1.MenuCode = Request.QueryString["MNC"].ToString();
        iERPSaveBar1.SearchCode = Request.QueryString["SearchCode"].ToString();
        Context.Items["DBType"] = "0";
        txtGridPageSize.Attributes.Add("onkeyup", "return CheckGridPageSize(this);");
        iERPSaveBar1.DisableSave = false;
        iERPSaveBar1.Caption = Request.QueryString["MNN"];
        // UserName goes through Convert.ToString, so a missing value gives an empty string, while
        // the next three session values must exist or ToString throws.
        hdnUserName.Value = Convert.ToString(Session["UserName"]);
        hdnUserId.Value = Session["UserId"].ToString();
        hdnBusinessUnitId.Value = Session["BusinessUnitId"].ToString();
        hdnBranchId.Value = Session["BranchId"].ToString();
        // On first load SearchBuildGrid has to run before SearchGridDataBind, because it stores
        // SearchQuery and SearchPara in ViewState and the data source reads them.
        if (!IsPostBack)
        {
            txtGridPageSize.Text = ConfigurationManager.AppSettings["GridPageSize"].ToString();
            hdnCurrentStatus.Value = "0";
            SearchBuildGrid();
            SearchGridDataBind();
            BindEquipmentWriteStatus();
            divEdit.Visible = false;
        }
        else
        {
            ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "jsCall", "resizeObject();", true);

            // On postback the cached search result is restored from ViewState instead of querying
            // again.
            DSTempData = (DataSet)this.ViewState["TempData"];

        }
        
        // Writes the result back so it stays in ViewState for the next request; on first load
        // SearchGridDataBind has already set it.
        this.ViewState["TempData"] = DSTempData;
    }
    private void SaveBar_Save(object sender, SaveBarSaveArgs e)
    {
        // The comments are copied before validation so the audit entry written in SaveDataStatus
        // can read them from the hidden field.
        hdnLoginComments.Value = ((TextBox)iERPSaveBar1.FindControl("txtComments")).Text;
        if (!Page.IsValid)
        {
            e.handled = false;
            return;
        }
        ReturnMessage = "";
        iERP_DataLayer objDAL = new iERP_DataLayer();
        // The transaction begins before SaveDataStatus so every request and audit row it writes
        // commits or rolls back together.
        objDAL.DataBeginTran();
        e.handled = SaveDataStatus(objDAL);
        if (e.handled == true)
        {
            objDAL.DataCommitTran();
            ((TextBox)iERPSaveBar1.FindControl("txtComments")).Text = string.Empty;
            iERPSaveBar1.GenFunction.AlertUser("BioMetric Date Time Synchronize Request Sent!!", this.Page);
            // Starts polling; each tick rebinds the write-status grid through Timer1_Tick.
            Timer1.Enabled = true;
        }
        else
        {
            objDAL.DataRollback();
            iERPSaveBar1.GenFunction.AlertUser("Operation Failed  !!", this.Page);
        }
        // Clears the record key and rebinds so the grid reflects the saved requests whether the
        // save succeeded or not.
        hdnRecordKeyId.Value = "0";
        ReturnMessage = "";
        objDAL = null;
        SearchGridDataBind();
    }
    private void SaveBar_Help(object sender, SaveBarHelpArgs e)
    {
        e.handled = true;
    }
    /// <summary>
    /// Refresh drops any selection and goes back to the first grid page before rebinding.
    /// </summary>
    private void SaveBar_Refresh(object sender, SaveBarRefreshArgs e)
    {
        e.handled = true;
        iERPSaveBar1.RecordKey = "";
        hdnRecordKeys.Value = "";
        hdnSearchGridPageNo.Value = "0";
            SearchGridDataBind();
    }
    private void SaveBar_Exit(object sender, SaveBarExitArgs e)
    {
        e.handled = true;
    }
    private void ClearData(Control cRoot)
    {
        iERPSaveBar1.GenFunction.ClearAllControl(cRoot, this.Page);
    }    
    /// <summary>
    /// Returns the comma-separated keys of the selected rows as kept in the hidden field.
    /// </summary>
    private string CollectRecordKeys()
    {
        return hdnRecordKeys.Value;
    }
    /// <summary>
    /// Only clears the control passed in, not its children; the type test is exact, so subclasses
    /// of TextBox or HiddenField are left alone, and hidden fields are reset to "0" rather than
    /// empty.
    /// </summary>
    protected void clearControls(Control ctr)
    {
        if (ctr != null)
        {
            if (ctr.GetType() == typeof(TextBox))
            {
                ((TextBox)ctr).Text = "";
            }

            if (ctr.GetType() == typeof(HiddenField))
            {
                ((HiddenField)ctr).Value = "0";
            }
        }
    }
    /// <summary>
    /// Needs BookType in the query string, and getBookMainInfo must return at least four entries
    /// because the fourth one becomes the caption.
    /// </summary>
    private void setSaveInfo()
    {
        string[] BookInfo = iERPSaveBar1.GenFunction.getBookMainInfo(Request.QueryString["BookType"].ToString());        
        iERPSaveBar1.BookType = Request.QueryString["BookType"].ToString();
        iERPSaveBar1.Caption = BookInfo[3].ToString();        
    }
    /// <summary>
    /// Reads the search definition rows for the save bar's SearchCode. Each row overwrites the same
    /// hidden fields and combo, so with several rows the last one wins. The SearchQuery column has
    /// the form "procedure#parameters", SearchFilter holds comma-separated "value@text@type" items,
    /// and SearchColumns holds comma-separated "field@header@format@width@align" items.
    /// </summary>
    private void SearchBuildGrid()
    {
        iERP_DataLayer objDAL = new iERP_DataLayer();
        DataSet dsRecord = null;
        SqlParameter[] sqlParam = new SqlParameter[1];
        sqlParam[0] = new SqlParameter("@SearchCode", SqlDbType.VarChar, 50);
        sqlParam[0].Value = iERPSaveBar1.SearchCode.ToString();
        try
        {
            dsRecord = objDAL.GetDataSet("ProjectSearch_ListData", sqlParam);
            if (dsRecord.Tables[0].Rows.Count > 0)
            {
                for (int intcol = 0; intcol < dsRecord.Tables[0].Rows.Count; intcol++)
                {
                    hdnSearchName.Value = dsRecord.Tables[0].Rows[intcol]["SearchName"].ToString();
                    string strType = dsRecord.Tables[0].Rows[intcol]["SearchType"].ToString();
                    string strSearchColumn = dsRecord.Tables[0].Rows[intcol]["SearchColumns"].ToString();
                    string strSearchCombo = dsRecord.Tables[0].Rows[intcol]["SearchFilter"].ToString();
                    string strBoundColumn = dsRecord.Tables[0].Rows[intcol]["SearchBound"].ToString();
                    hdnSearchDelete.Value = dsRecord.Tables[0].Rows[intcol]["SearchDelete"].ToString();
                    hdnSearchKey.Value = dsRecord.Tables[0].Rows[intcol]["Searchkey"].ToString();
                    string strQryParams = dsRecord.Tables[0].Rows[intcol]["SearchQuery"].ToString();
                    iERPSaveBar1.MainTable = dsRecord.Tables[0].Rows[intcol]["SearchTable"].ToString();
                    // BookType falls back to the main table name when it has not been set.
                    if (iERPSaveBar1.BookType == null || iERPSaveBar1.BookType == "")
                    {
                        iERPSaveBar1.BookType = iERPSaveBar1.MainTable;
                    }
                    // A query text without '#' leaves only one part, so index 1 throws; the catch
                    // below shows that as an alert.
                    string[] strSplitQry = strQryParams.Split('#');
                    ViewState["SearchQuery"] = hdnSearchQuery.Value = strSplitQry[0];
                    ViewState["SearchPara"] = hdnSearchPara.Value = strSplitQry[1];
                    cmbSearch.Items.Clear();
                    cmbSearch.Items.Add("Search Option");
                    cmbSearch.Items[0].Value = "0";
                    // For example "Code@Device Code@S" adds an item whose text is "Device Code",
                    // value "Code" and Type attribute "S"; items whose value is SHOWDATE are
                    // skipped.
                    string[] strArrCombo = strSearchCombo.Split(',');
                    int intCboCount = 0;
                    for (int iCol = 0; iCol < strArrCombo.Length; iCol++)
                    {
                        string strCombo = strArrCombo[iCol];
                        string[] strComboAttr = strCombo.Split('@');
                        if (strComboAttr[0].ToUpper().Trim() != "SHOWDATE")
                        {
                            cmbSearch.Items.Add(strComboAttr[1]);
                            // The offset of one is there because index 0 is the "Search Option"
                            // placeholder.
                            cmbSearch.Items[intCboCount + 1].Value = strComboAttr[0];
                            cmbSearch.Items[intCboCount + 1].Attributes["Type"] = strComboAttr[2];
                            intCboCount = intCboCount + 1;
                        }
                    }
                    string[] strArrCol = strSearchColumn.Split(',');
                    // The columns from the definition are appended only while the grid holds fewer
                    // than three columns.
                    if (GVSearch.Columns.Count < 3)
                    {
                        for (int intCol = 0; intCol < strArrCol.Length; intCol++)
                        {
                            string strCol = strArrCol[intCol];
                            string[] strArrColAttr = strCol.Split('@');
                            // For example "DeviceName@Device@S@20@L" gives a read-only column on
                            // DeviceName headed "Device", with no format, 20 percent width and
                            // left alignment.
                            BoundField bndColumn = new BoundField
                            {
                                DataField = strArrColAttr[0],
                                SortExpression = strArrColAttr[0],
                                HeaderText = strArrColAttr[1],
                            };
                            bndColumn.HeaderStyle.CssClass = "DGR_HEADER";
                            bndColumn.HeaderStyle.Width = Unit.Percentage(Convert.ToInt32(strArrColAttr[3]));
                            bndColumn.HeaderStyle.Wrap = false;
                            bndColumn.ReadOnly = true;
                            // Format codes: D shows a day-month-year date, N a whole number, M two
                            // decimals; any other code leaves the value unformatted.
                            if (strArrColAttr[2].Trim().ToUpper() == "D")
                            {
                                bndColumn.DataFormatString = "{0:dd-MMM-yyyy}";
                            }
                            else if (strArrColAttr[2].Trim().ToUpper() == "N")
                            {
                                bndColumn.DataFormatString = "{0:0}";
                            }
                            else if (strArrColAttr[2].Trim().ToUpper() == "M")
                            {
                                bndColumn.DataFormatString = "{0:0.00}";
                            }
                            GVSearch.Columns.Add(bndColumn);
                            int intColWidth = Convert.ToInt32(strArrColAttr[3]);
                            string strAlignment = strArrColAttr[4];
                            GVSearch.Columns[GVSearch.Columns.Count - 1].HeaderStyle.CssClass = "DGR_HEADER";
                            GVSearch.Columns[GVSearch.Columns.Count - 1].ItemStyle.Width = Unit.Percentage(intColWidth);
                            // A width of 0 keeps the column in the grid but styles both header and
                            // cells with the hiddencol class, and alignment is then skipped.
                            if (intColWidth == 0)
                            {
                                GVSearch.Columns[GVSearch.Columns.Count - 1].ItemStyle.CssClass = "hiddencol";
                                GVSearch.Columns[GVSearch.Columns.Count - 1].HeaderStyle.CssClass = "hiddencol";
                            }
                            else
                            {
                                if (strAlignment == "L")
                                {
                                    GVSearch.Columns[GVSearch.Columns.Count - 1].ItemStyle.HorizontalAlign = HorizontalAlign.Left;
                                }
                                else if (strAlignment == "C")
                                {
                                    GVSearch.Columns[GVSearch.Columns.Count - 1].ItemStyle.HorizontalAlign = HorizontalAlign.Center;
                                }
                                else if (strAlignment == "R")
                                {
                                    GVSearch.Columns[GVSearch.Columns.Count - 1].ItemStyle.HorizontalAlign = HorizontalAlign.Right;
                                }
                            }
                        };
                    }
                    // Restores the filter choice made earlier; the hidden field must hold an
                    // integer or Convert throws.
                    if (Convert.ToInt32(hdnSearchComboValue.Value) <= cmbSearch.Items.Count)
                    {
                        cmbSearch.SelectedIndex = Convert.ToInt32(hdnSearchComboValue.Value);
                    }
                }
            }
            else
            {
                // With no definition rows, the user gets the no-record notice and no columns are
                // added.
                GenFunction.NoRecordFound(this.Page);
            }
        }
        catch (Exception Ex)
        {
            // Any failure, including a malformed definition string, is shown as an alert instead
            // of being rethrown.
            GenFunction.AlertUser(Ex.Message.ToString(), this.Page);
        }
        finally
        {
            dsRecord = null;
            objDAL = null;
            sqlParam = null;
        }
    }
    /// <summary>
    /// Queries through SearchGridDataSource, caches the result in ViewState and binds it. When rows
    /// exist it re-checks the rows whose key cell is in hdnRecordKeys.
    /// </summary>
    private void SearchGridDataBind()
    {
        DSTempData = new DataSet();
        DSTempData = SearchGridDataSource();
        this.ViewState["TempData"] = DSTempData;
        GVSearch.DataSource = DSTempData;
        try
        {
            GVSearch.DataBind();
            PanelSearchEntry.BackImageUrl = "";
            if (GVSearch.Rows.Count == 0)
            {
                // An empty result shows a background image in a 200 pixel high panel instead of an
                // empty grid.
                PanelSearchEntry.BackImageUrl = "~/Images/GrigImage.PNG";
                PanelSearchEntry.Height = Unit.Pixel(200);
            }
            else
            {
                GVSearch.PageIndex = Convert.ToInt32(hdnSearchGridPageNo.Value);
                if (hdnRecordKeys.Value.Trim() != "")
                {
                    // Wrapping the list in commas makes the match whole-key only: for keys "12,45"
                    // the text becomes ",12,45,", so a row with key 4 searches for ",4," and is
                    // not checked.
                    string strIds = "," + hdnRecordKeys.Value + ",";
                    foreach (GridViewRow gvr in GVSearch.Rows)
                    {
                        if (strIds.IndexOf("," + gvr.Cells[1].Text + ",") >= 0)
                        {
                            // The cast needs the second control of the first cell to be a
                            // CheckBox; anything else throws and is caught below.
                            CheckBox cb = (CheckBox)gvr.Cells[0].Controls[1];
                            cb.Checked = true;
                        }
                    }
                }
            }
        }
        catch (Exception Ex)
        {
            GenFunction.AlertUser(Ex.Message.ToString(), this.Page);
        }
    }
    /// <summary>
    /// Builds one SqlParameter for each comma-separated entry in SearchPara, each of the form
    /// "name@type@size=value". A value may be a placeholder token that is swapped for a hidden
    /// field's content, and date values are reformatted before the stored procedure named by
    /// SearchQuery runs.
    /// </summary>
    private DataSet SearchGridDataSource()
    {
        DataSet dsRecord = new DataSet();
        iERP_DataLayer objDAL = new iERP_DataLayer();        
        string strPrams = Convert.ToString(ViewState["SearchPara"]);
        string[] strArrParams = strPrams.Split(',');
        SqlParameter[] SqlParam = new SqlParameter[strArrParams.Length];
        for (int intRows = 0; intRows < strArrParams.Length; intRows++)
        {            
            string strParam = strArrParams[intRows];
            string[] strParamParts = strParam.Split('=');
            string strParamSpec = strParamParts[0];
            string[] strParamAttr = strParamSpec.Split('@');
            string strParamValue = strParamParts[1];
            // The search text replaces the (txtSearch) token only for the parameter matching the
            // chosen filter column and only when the text is longer than two characters; "ab"
            // leaves the token in place.
            if (hdnSearchTextValue.Value != null)
            {
                if (hdnSearchcmbSearchValue.Value == strParamAttr[0])
                {
                    if (hdnSearchTextValue.Value.Length > 2 && strParamValue == "(txtSearch)")
                    {
                        strParamValue = hdnSearchTextValue.Value;
                    }
                }
            }
            if (hdnSearchcmbValue.Value != null)
            {
                if (hdnSearchcmbValue.Value.Length > 2 && strParamValue == "(cmbStatus)")
                {
                    strParamValue = hdnSearchcmbValue.Value;
                }
            }
            if (hdnSearchdllValue.Value != null)
            {
                if ((hdnSearchdllValue.Value.Length > 2 && strParamValue == "(ddlStatus)") )
                {
                    strParamValue = hdnSearchdllValue.Value;
                }
              }
            // A size of "0" creates the parameter without a size.
            if (strParamAttr[2] == "0")
            {
                SqlParam[intRows] = new SqlParameter("@" + strParamAttr[0].Trim(), iERPSaveBar1.GetSqlDbType(strParamAttr[1]));
            }
            else
            {
                SqlParam[intRows] = new SqlParameter("@" + strParamAttr[0].Trim(), iERPSaveBar1.GetSqlDbType(strParamAttr[1]), Convert.ToInt32(strParamAttr[2]));
            }
            // A token that was not replaced is resolved by GetSqlValue only for the parameter
            // matching the combo's selected value, compared without case; every other parameter
            // gets an empty string, which leaves that filter blank.
            if (strParamValue.Trim().ToLower() == "(txtsearch)")
            {
                if (strParamAttr[0].Trim().ToLower() == cmbSearch.SelectedValue.Trim().ToLower())
                {
                    SqlParam[intRows].Value = iERPSaveBar1.GetSqlValue(strParamValue);
                }
                else
                {
                    SqlParam[intRows].Value = "";
                }
            }
            else
            {
                SqlParam[intRows].Value = iERPSaveBar1.GetSqlValue(strParamValue);
                // From and to dates, and any parameter whose DbType name starts with "DATE" (Date,
                // DateTime, DateTime2, DateTimeOffset), are parsed with the Spanish culture and
                // rewritten as "dd/MM/yyyy HH:mm"; empty values are left as they are.
                if (strParamValue.Trim().ToUpper() == "(TXTFROMDATE)" && SqlParam[intRows].Value.ToString().Trim() != string.Empty)
                {
                    SqlParam[intRows].Value = Convert.ToDateTime(SqlParam[intRows].Value, dateFormatProvider).ToString("dd/MM/yyyy HH:mm");
                }
                else if (strParamValue.Trim().ToUpper() == "(TXTTODATE)" && SqlParam[intRows].Value.ToString().Trim() != string.Empty)
                {
                    SqlParam[intRows].Value = Convert.ToDateTime(SqlParam[intRows].Value, dateFormatProvider).ToString("dd/MM/yyyy HH:mm");
                }
                else if (SqlParam[intRows].DbType.ToString().ToUpper().Substring(0, 4) == "DATE" && SqlParam[intRows].Value.ToString().Trim() != string.Empty)
                {
                    SqlParam[intRows].Value = Convert.ToDateTime(SqlParam[intRows].Value, dateFormatProvider).ToString("dd/MM/yyyy HH:mm");
                }
            }
        }
        try
        {
            // Records the parameter values in a hidden field, separated by "~". A new
            // SqlParameter's SourceVersion defaults to Current, so values are wrapped in pipes:
            // "A" followed by an empty value gives "|A|~||".
            hdnSearchValue.Value = "";
            for (int intRows = 0; intRows < SqlParam.Length; intRows++)
            {
                if (hdnSearchValue.Value.Trim() != string.Empty)
                {
                    hdnSearchValue.Value = hdnSearchValue.Value + "~";
                }
                if (SqlParam[intRows].SourceVersion.ToString().ToLower() == "current")
                {
                    hdnSearchValue.Value = hdnSearchValue.Value + "|" + SqlParam[intRows].Value.ToString() + "|";
                }
                else
                {
                    hdnSearchValue.Value = hdnSearchValue.Value + SqlParam[intRows].Value.ToString();
                }
            }
            lblRecCount.Text = "0";
            dsRecord = objDAL.GetDataSet(Convert.ToString(ViewState["SearchQuery"]), SqlParam);
            if (dsRecord.Tables[0].Rows.Count > 0)
            {
                // Paging uses the page size text box, which must hold an integer.
                GVSearch.PageSize = Convert.ToInt32(txtGridPageSize.Text);
                GVSearch.PagerSettings.Mode = PagerButtons.NumericFirstLast;
                GVSearch.PagerSettings.Position = PagerPosition.Bottom;
                GVSearch.PagerStyle.BackColor = System.Drawing.Color.Silver;
                GVSearch.PagerSettings.FirstPageImageUrl = "~/Images/recordtop.png";
                GVSearch.PagerSettings.LastPageImageUrl = "~/Images/recordbottom.png";
                lblRecCount.Text = dsRecord.Tables[0].Rows.Count.ToString();
            }
            else
            {
                GenFunction.NoRecordFound(this.Page);
            }
        }
        catch (Exception Ex)
        {
            GenFunction.AlertUser(Ex.Message.ToString(), this.Page);
        }
        finally
        {
            SqlParam = null;
            objDAL = null;
        }
        // Also caches the result on the page, so callers such as SearchSortRecords get the same
        // set.
        this.DSTempData = dsRecord;
        return dsRecord;
    }
    /// <summary>
    /// Stores the new page index in the hidden field so SearchGridDataBind applies it when it
    /// rebinds.
    /// </summary>
    protected void SearchChangePage(object sender, GridViewPageEventArgs e)
    {
        GVSearch.PageIndex = e.NewPageIndex;
        hdnSearchGridPageNo.Value = (e.NewPageIndex).ToString();
        SearchGridDataBind();
    }
    /// <summary>
    /// Queries the data again, clears the selection and binds a DataView sorted by
    /// SearchSortExpression.
    /// </summary>
    protected void SearchSortRecords(object sender, GridViewSortEventArgs e)
    {
        DataSet dsSearchResult = SearchGridDataSource();
        if (dsSearchResult != null)
        {
            iERPSaveBar1.RecordKey = "";
            hdnRecordKeys.Value = "";
            DataView objDataView = new DataView(dsSearchResult.Tables[0]);
            objDataView.Sort = SearchSortExpression(e);
            GVSearch.DataSource = objDataView;
            GVSearch.DataBind();
        }
    }
    /// <summary>
    /// Toggles the direction for repeated clicks on one column, comparing without case. First click
    /// on "Name": no stored direction, so ASC is stored and "Name " is returned, which a DataView
    /// sorts ascending. Second click: stored ASC gives "Name DESC". Third: "Name ASC". Clicking a
    /// different column clears the stored direction and starts again.
    /// </summary>
    private string SearchSortExpression(GridViewSortEventArgs e)
    {
        string strSortDirection = string.Empty;
        if ((ViewState["SortExpression"] != null) && !ViewState["SortExpression"].ToString().Equals(e.SortExpression.ToLower()))
        { ViewState["SortDirection"] = null; }
        if (ViewState["SortDirection"] != null)
        {
            if (ViewState["SortDirection"].ToString().Equals("ASC"))
            {
                strSortDirection = "DESC";
                ViewState["SortDirection"] = "DESC";
            }
            else
            {
                strSortDirection = "ASC";
                ViewState["SortDirection"] = "ASC";
            }
        }
        else
        { ViewState["SortDirection"] = "ASC"; }
        ViewState["SortExpression"] = e.SortExpression.ToLower();
        return e.SortExpression + " " + strSortDirection;
    }
    /// <summary>
    /// Adds hover highlighting to data and separator rows and hides any row whose fifth cell shows
    /// "...".
    /// </summary>
    protected void SearchRowDataBound(object sender, GridViewRowEventArgs e)
    {
        try
        {
            if ((e.Row.RowType == DataControlRowType.DataRow) || (e.Row.RowType == DataControlRowType.Separator))
            {
                e.Row.Attributes["onmouseover"] = "HighLightRow(this, true);";
                e.Row.Attributes["onmouseout"] = "HighLightRow(this, false);";
                int index = e.Row.RowIndex;
                if (index == -1) { return; }
            if (e.Row.Cells[4].Text == "...")
            {
                e.Row.Visible = false;
            }
            else
            {
                    e.Row.Visible = true;
            }
            }
        }
        catch
        {
            throw;
        }
        // Shows the empty-grid image when no rows have been added to the grid yet.
        if (GVSearch.Rows.Count == 0) { PanelSearchEntry.BackImageUrl = "~/Images/GrigImage.PNG"; }
    }
    /// <summary>
    /// Checks only the row whose position on the current page matches hdnRecordRows, unchecks all
    /// others, and makes that row's key the only selected key.
    /// </summary>
    protected void btnDblclickRow_Click(object sender, EventArgs e)
    {
        int RowNo = 0;
        foreach (GridViewRow gvr in GVSearch.Rows)
        {
            CheckBox cb = (CheckBox)gvr.Cells[0].Controls[1];
            cb.Checked = false;
            if (RowNo == Convert.ToInt32(hdnRecordRows.Value))
            {
                cb.Checked = true;
                hdnRecordKeys.Value = gvr.Cells[1].Text;
            }
            RowNo++;
        }
    }
    /// <summary>
    /// Writes a request and an audit entry for each checked row on the caller's open transaction.
    /// The first failure stops the loop and returns false so the caller rolls back; true means
    /// every checked row was written. With nothing checked the user is alerted and false is
    /// returned.
    /// </summary>
    private bool SaveDataStatus(iERP_DataLayer EDEL)
    {
        bool blnRet = false;
        bool blnSelect = false;
        foreach (GridViewRow gvr in GVSearch.Rows)
        {
            CheckBox chkRecordId  = (CheckBox)gvr.Cells[0].FindControl("chkRecordId");
            if (chkRecordId.Checked == true)
            {
                blnSelect = true;
                try
                {
                    // The second cell holds the equipment key; the fifth cell's text becomes the
                    // request's setting value.
                    DeviceMasterWrite(gvr.Cells[1].Text, EDEL, gvr.Cells[4].Text);
                    GenFunction.UpdateEquipmentAuditTrial(EDEL, gvr.Cells[1].Text, "BioMetric Machine  Date Time Synchronize Request Sent!!", "", "", hdnLoginComments.Value, hdnUserId.Value, "");
                }
                catch (Exception)
                {
                    blnRet = false;
                    break;
                }
                blnRet = true;
            }
        }
        if (!blnSelect)
        {
            iERPSaveBar1.GenFunction.AlertUser("Please Select Record...", this.Page);
            return false;
        }
        return blnRet;
    }
    /// <summary>
    /// Inserts one write request through EquipmentMasterWrite_Manage on the DAL passed in, so it
    /// joins that DAL's transaction. Type, label, status and parameter number are fixed, and the
    /// value comes from the grid cell. Exceptions propagate so SaveDataStatus can stop and report
    /// failure.
    /// </summary>
    private  void DeviceMasterWrite(string equipmentMasterId, iERP_DataLayer DAL, string strBioIPAdd)
    {
        SqlParameter[] sqlParam = new SqlParameter[10];
        try
        {
            sqlParam[0] = new SqlParameter("@hdnBusinessUnitId", SqlDbType.BigInt);
            sqlParam[0].Value = hdnBusinessUnitId.Value;
            sqlParam[1] = new SqlParameter("@hdnBranchId", SqlDbType.BigInt);
            sqlParam[1].Value = hdnBranchId.Value;
            sqlParam[2] = new SqlParameter("@EquipmentMasterId", SqlDbType.BigInt);
            sqlParam[2].Value = equipmentMasterId;
            sqlParam[3] = new SqlParameter("@EquipmentMasterParameterNo", SqlDbType.TinyInt);
            sqlParam[3].Value = "1";
            sqlParam[4] = new SqlParameter("@UserId", SqlDbType.BigInt);
            sqlParam[4].Value = Convert.ToInt64(hdnUserId.Value);
            sqlParam[5] = new SqlParameter("@SettingParameterType", SqlDbType.NVarChar,10);
            sqlParam[5].Value = "BIORTC";
            sqlParam[6] = new SqlParameter("@SettingParameterLabel", SqlDbType.NVarChar,100);
            sqlParam[6].Value = "BioMetric RTC Update";
            sqlParam[7] = new SqlParameter("@SettingParameterValue", SqlDbType.NVarChar,50);
            sqlParam[7].Value = strBioIPAdd;
            sqlParam[8] = new SqlParameter("@Status", SqlDbType.NVarChar,10);
            sqlParam[8].Value = "P";
            sqlParam[9] = new SqlParameter("@Comments", SqlDbType.NVarChar,255);
            sqlParam[9].Value = string.Empty;
            DAL.ExecuteNonQuery("EquipmentMasterWrite_Manage", sqlParam);
        }
        catch
        {
            throw;
        }
    }
    /// <summary>
    /// Only updates the page index on the grid and in the hidden field.
    /// </summary>
    protected void GVFollowup_ChangePage(object sender, GridViewPageEventArgs e)
    {
        GVSearch.PageIndex = e.NewPageIndex;
        hdnSearchGridPageNo.Value = (e.NewPageIndex).ToString();
    }
    /// <summary>
    /// Hides the edit area, re-enables the header and child sections, clears the record key and
    /// rebinds the search grid.
    /// </summary>
    protected void ibtCancel_Click(object sender, EventArgs e)
    {
        divEdit.Visible = false;
        divHeader.Disabled = divEdit.Visible;
        divChildBody.Disabled = divEdit.Visible;
        hdnRecordKeyId.Value = "";
        SearchGridDataBind();
    }
    /// <summary>
    /// Runs FollowUp_Manage in mode "A" in its own transaction, committing when it returns a
    /// non-zero value and rolling back on zero.
    /// </summary>
    protected void ibtSave_Click(object sender, ImageClickEventArgs e)
    {
        iERP_DataLayer objDAL = new iERP_DataLayer();
        objDAL.DataBeginTran();
        long lngReturn = objDAL.ExecuteUpdateData(objDAL, this.Page, true, "FollowUp_Manage", "A", ref ReturnMessage);
        if (lngReturn != 0)
        {
            objDAL.DataCommitTran();
            return;
        }
        else
        {
            objDAL.DataRollback();
            return;
        }
    }
    /// <summary>
    /// Rows whose ninth cell reads CANCELED, DONE or FAILED, compared without case, get a disabled
    /// checkbox, so BtnCancel_Click cannot select them.
    /// </summary>
    protected void ItemDataBoundWriteStatus(object sender, GridViewRowEventArgs e)
    {
        try
        {
            if ((e.Row.RowType == DataControlRowType.DataRow) || (e.Row.RowType == DataControlRowType.Separator))
            {
                int index = e.Row.RowIndex;
                if (index == -1) { return; }
                    CheckBox chkRecordId = (CheckBox)e.Row.Cells[0].Controls[1];
                    if (e.Row.Cells[8].Text.Trim().ToUpper() == "CANCELED" || e.Row.Cells[8].Text.Trim().ToUpper() == "DONE" || e.Row.Cells[8].Text.Trim().ToUpper() == "FAILED")
                    {
                        chkRecordId.Enabled = false;
                    }                
            }
        }
        catch
        {
            throw;
        }
    }
    /// <summary>
    /// Records the current record key, or "0", in the session. It then lists write requests for
    /// hdnRecordIds and the current user into the status grid, keeping its header visible when the
    /// list is empty.
    /// </summary>
    private void BindEquipmentWriteStatus()
    {
        iERP_DataLayer objDAL = new iERP_DataLayer();
        DataSet dsReturn = new DataSet();
        if (hdnRecordKeyId.Value != "")
        {
            Session["EquipmentMasterId"] = hdnRecordKeyId.Value;
        }
        else
        {
            Session["EquipmentMasterId"] = "0";
        }
        SqlParameter[] sqlParam = new SqlParameter[2];
        sqlParam[0] = new SqlParameter("@EquipmentMasterId", SqlDbType.NVarChar,500);
        sqlParam[0].Value = hdnRecordIds.Value;
        sqlParam[1] = new SqlParameter("@UserId", SqlDbType.BigInt);
        sqlParam[1].Value = Session["UserId"].ToString();
        try
        {
            dsReturn = objDAL.GetDataSet("EquipmentMasterWrite_ListData", sqlParam);
            GVEquipmentWriteStatus.DataSource = dsReturn;
            GVEquipmentWriteStatus.DataBind();
            EmptyGridFix(GVEquipmentWriteStatus);
            // Timer1_Tick binds before it increments the counter, so the check first sees 6 on the
            // seventh tick; from then on, while rows exist, the timer slows to 20 seconds.
            if (dsReturn.Tables[0].Rows.Count != 0 && intTimerStopEvent > 5)
            {
                Timer1.Interval = 20000;
            }
        }
        catch (Exception Ex)
        {
            GenFunction.AlertUser(Ex.Message.ToString(), this.Page);
        }
        finally
        {
            objDAL = null;
        }
    }
    protected void Timer1_Tick(object sender, EventArgs e)
    {
        // Each tick refreshes the status grid and counts the tick.
        BindEquipmentWriteStatus();
        intTimerStopEvent++;
    }
    /// <summary>
    /// Tick count kept in ViewState so it survives the timer's postbacks; an unset entry converts
    /// to 0.
    /// </summary>
    int intTimerStopEvent { get { return Convert.ToInt32(ViewState["TimerStopEvent"]); } set { ViewState["TimerStopEvent"] = value; } }
    /// <summary>
    /// Cancels each checked status row separately with its own DAL and no shared transaction,
    /// alerting and rebinding after each one. Cells 1, 2 and 5 supply the write key, the equipment
    /// key and the label, which gets " Cancelled" appended, with status "C". With nothing checked
    /// the user is alerted.
    /// </summary>
    protected void BtnCancel_Click(object sender, EventArgs e)
    {
        bool blnSelect = false;
        foreach (GridViewRow gvr in GVEquipmentWriteStatus.Rows)
        {
            CheckBox chkRecordId = (CheckBox)gvr.Cells[0].Controls[1];
            if (chkRecordId.Checked == true)
            {
                blnSelect = true;
                iERP_DataLayer DAL = new iERP_DataLayer();
                SqlParameter[] sqlParam = new SqlParameter[5];
                sqlParam[0] = new SqlParameter("@EquipmentMasterWriteId", SqlDbType.BigInt);
                sqlParam[0].Value = gvr.Cells[1].Text;
                sqlParam[1] = new SqlParameter("@Status", SqlDbType.NVarChar,5);
                sqlParam[1].Value = "C";
                sqlParam[2] = new SqlParameter("@EquipmentMasterId", SqlDbType.BigInt);
                sqlParam[2].Value = gvr.Cells[2].Text;
                sqlParam[3] = new SqlParameter("@ParameterLabel", SqlDbType.NVarChar,100);
                sqlParam[3].Value = gvr.Cells[5].Text + " Cancelled";
                sqlParam[4] = new SqlParameter("@sssUserId", SqlDbType.BigInt);
                sqlParam[4].Value = hdnUserId.Value;
                try
                {
                    DAL.ExecuteNonQuery("EquipmentMasterWrite_Status_Manage", sqlParam);
                    GenFunction.AlertUser("Record Cancelled Successfully", this.Page);
                    BindEquipmentWriteStatus();
                }
                catch (Exception Ex)
                {
                    GenFunction.AlertUser(Ex.Message.ToString(), this.Page);
                }
                finally
                {
                    DAL = null;
                }
            }
        }
        if (blnSelect == false)
        {
            GenFunction.AlertUser("Select Atleast One Record To Cancel", this.Page);
        }
    }
    /// <summary>
    /// Handles two empty cases: a grid bound from a DataSet or DataTable with no rows, and a grid
    /// whose single row has only empty cells.
    /// </summary>
    protected void EmptyGridFix(GridView grdView)
    {
        //When the items are empty, create a dummy row so that the grid header is still shown
        if (grdView.Rows.Count == 0 && grdView.DataSource != null)//For Ad hoc data binding, when there are no rows
        {
            DataTable FrmTable = null;
            if (grdView.DataSource is DataSet)
            {
                // Clone copies only the table's schema, not its rows.
                FrmTable = ((DataSet)grdView.DataSource).Tables[0].Clone();
            }
            else if (grdView.DataSource is DataTable)
            {
                FrmTable = ((DataTable)grdView.DataSource).Clone();
            }
            // Any other kind of data source is left unchanged.
            if (FrmTable == null) { return; }

            // Binding one blank row makes the grid render its header; the row is then hidden and
            // emptied.
            FrmTable.Rows.Add(FrmTable.NewRow());
            grdView.DataSource = FrmTable;
            grdView.DataBind();
            grdView.Rows[0].Visible = false;
            grdView.Rows[0].Controls.Clear();
        }
        if (grdView.Rows.Count == 1 && grdView.DataSource == null)//For Form Grid data binding, when there are no rows
        {
            // The row is hidden only if every cell's text is empty.
            Boolean isEmpty = true;
            for (int i = 0; i < grdView.Rows[0].Cells.Count; i++)
            {
                if (grdView.Rows[0].Cells[i].Text != string.Empty)
                {
                    isEmpty = false;
                }
            }
            if (isEmpty)
            {
                grdView.Rows[0].Visible = false;
                grdView.Rows[0].Controls.Clear();
            }
        }
    }
}
