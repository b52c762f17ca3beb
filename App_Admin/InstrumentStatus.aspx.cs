/*
 * Runs an admin page that lists records in a configurable search grid and changes the status of
 * the checked rows inside one database transaction. Page_Load reads the page's access rights,
 * wires the save bar events and, on the first request, builds the grid columns and search options
 * from a configuration row chosen by the SearchCode query string, then binds the grid.
 * SearchBuildGrid must run before SearchGridDataSource, because it stores the query name and
 * parameter spec in ViewState, and SearchGridDataSource turns that spec into SQL parameters whose
 * values GetSqlValue resolves. A save comes either from the save bar or from btnLogin_Click after
 * a credential check. Both paths call SaveDataStatus inside a transaction, then commit or roll
 * back and rebind the grid. The selection, paging, sorting and search values survive postbacks in
 * hidden fields and ViewState.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using AjaxControlToolkit;

public partial class InstrumentStatus : System.Web.UI.Page
{

    /// <summary>
    /// Access string that PageAccess returns; the code reads it by position, so it must hold at
    /// least four characters or the Substring calls throw.
    /// </summary>
    private string PgAccess = "";
    /// <summary>
    /// Filled through the ref argument of each ExecuteUpdateData call in SaveDataStatus and shown
    /// after a commit; it is cleared before and after every save so no message carries over.
    /// </summary>
    private string ReturnMessage = "";
    
    private GeneralFunction GenFunction = new GeneralFunction();
    private PopulateObject FillObject = new PopulateObject();
    TextBox[] txtsrNo = new TextBox[21];
    TextBox[] txtlabel = new TextBox[21];
    TextBox[] txtvalue = new TextBox[21];
    HiddenField[] hdnDetailKeyId = new HiddenField[21];
    HiddenField[] hdnDetailRecorKeyId = new HiddenField[21];
    /// <summary>
    /// Data set last bound to GVSearch; it is restored from ViewState on postback and written back
    /// at the end of Page_Load so it survives the next round trip.
    /// </summary>
    private DataSet DSTempData;

    protected void Page_PreInit(object sender, EventArgs e)
    {
        // A theme can only be assigned during PreInit; ASP.NET rejects a Theme change made later
        // in the page life cycle.
        this.Page.Theme = ConfigurationManager.AppSettings["ColorTheme"];
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        
        // Evaluates the data-binding expressions in the page header, which ASP.NET does not bind
        // on its own.
        Page.Header.DataBind();

        if (Request.QueryString["MDN"] != null)
        {
            // Keeps the menu name in session so later requests without MDN still have it.
            Session["MENUNAME"] = Request.QueryString["MDN"].ToString();
        }
        //set Page access value iERPSaveBar1.PageAccess =  (0 - No Access, 1 - Read, 4 - Update, 2 - Add, 8 - Delete)          
        PgAccess = new GeneralFunction().PageAccess(this.Page);       
        // Characters one to four are read as the show, add, edit and delete flags.
        string showRight = PgAccess.Substring(0, 1);
        string addRight = PgAccess.Substring(1, 1);
        string editRight = PgAccess.Substring(2, 1);
        string deleteRight = PgAccess.Substring(3, 1);
        iERPSaveBar1.PageAccess = PgAccess;
        // Event handlers are not persisted between requests, so they are attached on every
        // request, postbacks included, before the save bar raises them.
        iERPSaveBar1.SaveBarSave += new EventHandler<SaveBarSaveArgs>(SaveBar_Save);
        iERPSaveBar1.SaveBarHelp += new EventHandler<SaveBarHelpArgs>(SaveBar_Help);
        iERPSaveBar1.SaveBarRefresh += new EventHandler<SaveBarRefreshArgs>(SaveBar_Refresh);
        iERPSaveBar1.SaveBarExit += new EventHandler<SaveBarExitArgs>(SaveBar_Exit);
        // MNC and SearchCode are required query string values; calling ToString on a missing key
        // throws a NullReferenceException.
        iERPSaveBar1.MenuCode = Request.QueryString["MNC"].ToString();
        iERPSaveBar1.SearchCode = Request.QueryString["SearchCode"].ToString();
      
        // Each keystroke in the page-size box runs the client check, since the text is later
        // parsed with Convert.ToInt32.
        txtGridPageSize.Attributes.Add("onkeyup", "return CheckGridPageSize(this);");

        //set page caption from menu grid and also form title
        iERPSaveBar1.Caption = Request.QueryString["MNN"]; 
        // Carries the signed-in user name to client script through a hidden field.
        hdnUserName.Value = Convert.ToString(Session["UserName"]);
        //set DataBase type and backup path                
        Context.Items["DBType"] = "0";

        // The client validateLogin runs first, and a false result cancels the postback of the
        // login button.
        btnLogin.Attributes.Add("onClick", "return validateLogin();");

        // Builds a script that moves focus to the save bar's refresh button when Enter is pressed
        // in the search box, so Enter runs the refresh instead of another submit.
        string script = null;
        script += @"<script  language = javascript>";
        script += @"function popup_drug(){";
        script += @"if (event.keyCode == 13) {";
        script += @"document.all.iERPSaveBar1_ibtRefresh.focus();return true;";
        script += @"}}";
        script += @"</script>";
        // The "startup" key registers the script once per page even if this code runs again.
        Page.RegisterStartupScript("startup", script);

        txtSearch.Attributes["onKeyPress"] = "popup_drug()";
       
        #region selectandedit
        // These three session values must exist; a missing one throws when ToString is called on
        // null.
        hdnUserId.Value = Session["UserId"].ToString();
        hdnBusinessUnitId.Value = Session["BusinessUnitId"].ToString();
        hdnBranchId.Value = Session["BranchId"].ToString();
        // On the first request the grid is built and filled from the database. On postback the
        // saved data set is restored and the client resize script is queued instead.
        if (!IsPostBack)
        {
            //set grid page size
            txtGridPageSize.Text = ConfigurationManager.AppSettings["GridPageSize"].ToString();
            //set search data grid control
            hdnCurrentStatus.Value = "0";
            // SearchBuildGrid has to come first, because it puts SearchQuery and SearchPara into
            // ViewState, and the data bind reads them from there.
            SearchBuildGrid();
            SearchGridDataBind();
            // The edit panel starts hidden and only SaveBar_Edit makes it visible.
            divEdit.Visible = false;
        }
        else
        {
            // Restores the data set saved by the previous request; it is null if nothing was
            // stored.
            DSTempData = (DataSet)ViewState["TempData"];
            ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "jsCall", "resizeObject();", true);
        }
        #endregion
        // Stores the data set again after either branch so the next postback can restore it.
        ViewState["TempData"] = DSTempData;
    }

    #region Edit
    /// <summary>
    /// Accepts exactly one selected key from hdnRecordKeys: an empty selection or a comma-separated
    /// list such as "12,15" raises an alert and returns. A single key goes into hdnRecordKeyId and
    /// the edit panel is shown.
    /// </summary>
    private void SaveBar_Edit(object sender, SaveBarSaveArgs e)
    {
        e.handled = true;
        iERPSaveBar1.RecordKey = CollectRecordKeys();
        if (iERPSaveBar1.RecordKey != string.Empty)
        {
            // A comma in the key string means more than one row was checked.
            if (iERPSaveBar1.RecordKey.Trim().IndexOf(",") != -1)
            {
                iERPSaveBar1.GenFunction.AlertUser("Multiple Record Selected...", this.Page);
                return;
            }
        }
        else
        {
            iERPSaveBar1.GenFunction.AlertUser("Please Select Record...", this.Page); return;
        }

        // After the single-key check the split yields one element, which becomes the record being
        // edited.
        string[] strRecord = iERPSaveBar1.RecordKey.Split(',');
        hdnRecordKeyId.Value = strRecord[0];

        iERP_DataLayer DL = new iERP_DataLayer();

        try
        {
            //set page visible
            divEdit.Visible = true;
             

            foreach (GridViewRow GR in GVSearch.Rows)
            {
                // Expects the row checkbox to be the second control in the first cell; a different
                // template layout makes this cast or index throw, and the catch below reports it.
                CheckBox rowCheck = (CheckBox)GR.Cells[0].Controls[1];
                
                if (rowCheck.Checked)
                {
                }
            }
        }
        catch (Exception ex)
        {
            // Passes the exception text through ReplaceASC before the alert and marks the event as
            // not handled.
            iERPSaveBar1.GenFunction.AlertUser(iERPSaveBar1.GenFunction.ReplaceASC(ex.Message), this.Page);
            e.handled = false;
        }
    }
    #endregion

    #region SAVE Data

    private void SaveBar_Save(object sender, SaveBarSaveArgs e)
    {
        // Copies the comment typed into the save bar into hdnLoginComments before the update runs,
        // the same hidden field that btnLogin_Click fills from txtComments.
        hdnLoginComments.Value = ((TextBox)iERPSaveBar1.FindControl("txtComments")).Text;

        // If a page validator failed, the method returns before any transaction is opened.
        if (!Page.IsValid)
        {
            e.handled = false;
            return;
        }        
        ReturnMessage = "";
        //DataBeginTran
        iERP_DataLayer DL = new iERP_DataLayer();
        // The transaction is opened before SaveDataStatus so that every per-row update is
        // committed or rolled back together.
        DL.DataBeginTran();

        //Save Detail
        e.handled = SaveDataStatus(DL);

        // SaveDataStatus returns true only when at least one row was checked and every update
        // returned a non-zero result.
        if (e.handled == true)
        {
            //set page control value for new entry
            DL.DataCommitTran();
            
            ((TextBox)iERPSaveBar1.FindControl("txtComments")).Text = string.Empty;
            
            //set alert message
           
            iERPSaveBar1.GenFunction.AlertUser(ReturnMessage, this.Page);
        }
        else
        {
            // Rollback covers every false result, including no action chosen and no row checked,
            // even though those cases ran no update.
            DL.DataRollback();
            iERPSaveBar1.GenFunction.AlertUser("Operation Failed  !!", this.Page);
        }

        // Resets the record hidden fields, then rebinds so the grid shows the new statuses.
        hdnRecordKeyId.Value = "0";
        hdnRecordIds.Value = "";
        ReturnMessage = "";
        DL = null;
        SearchGridDataBind();
    }
    #endregion

    #region Help
    private void SaveBar_Help(object sender, SaveBarHelpArgs e)
    {
        // Marks the help event as handled; nothing else happens.
        e.handled = true;
    }
    #endregion

    #region Refresh
    /// <summary>
    /// Clears the selection and goes back to the first grid page, then reruns the search with the
    /// filter values currently on the page.
    /// </summary>
    private void SaveBar_Refresh(object sender, SaveBarRefreshArgs e)
    {

        e.handled = true;

        iERPSaveBar1.RecordKey = "";
        hdnRecordKeys.Value = "";
        hdnSearchGridPageNo.Value = "0";
        SearchGridDataBind();
    }
    #endregion

    #region Exit
    private void SaveBar_Exit(object sender, SaveBarExitArgs e)
    {
        // Marks the exit event as handled; nothing else happens.
        e.handled = true;
    }
    #endregion

    //-------------------------DATA Manipulation----------------------------
    private void ClearData(Control cRoot)
    {
        // Clears the controls under cRoot through GenFunction.ClearAllControl.
        iERPSaveBar1.GenFunction.ClearAllControl(cRoot, this.Page);
    }

    #region Collect Record Keys
    /// <summary>
    /// The selected keys come from hdnRecordKeys as a comma-separated list, which
    /// btnDblclickRow_Click can set to a single key.
    /// </summary>
    private string CollectRecordKeys()
    {
        return hdnRecordKeys.Value;
    }
    #endregion

    #region Clear ALl Controls
    /// <summary>
    /// Resets a single control by exact type: a TextBox becomes empty and a HiddenField becomes
    /// "0". Derived types and child controls are left unchanged.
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
    #endregion

    #region setSaveInfo
    /// <summary>
    /// Needs the BookType query string; the caption is taken from the fourth element of the array
    /// that getBookMainInfo returns.
    /// </summary>
    private void setSaveInfo()
    {
        //get main info
        string[] strMainInfo = iERPSaveBar1.GenFunction.getBookMainInfo(Request.QueryString["BookType"].ToString());
        iERPSaveBar1.BookType = Request.QueryString["BookType"].ToString();
        iERPSaveBar1.Caption = strMainInfo[3].ToString();
    }
    #endregion

    #region SearchBuildGrid Start Here

    /// <summary>
    /// Loads the search configuration for the SearchCode query string and sets up the filter combo
    /// and the grid columns from it. Each configuration row overwrites the same hidden fields and
    /// ViewState entries, so when several rows come back the last one decides the query.
    /// </summary>
    private void SearchBuildGrid()
    {
        iERP_DataLayer DL = new iERP_DataLayer();
        DataSet DS = null;
        SqlParameter[] spar = new SqlParameter[1];
        spar[0] = new SqlParameter("@SearchCode", SqlDbType.VarChar, 50);
        spar[0].Value = Request.QueryString["SearchCode"].ToString();

        try
        {
            DS = DL.GetDataSet("ProjectSearch_ListData", spar);
            // With no configuration rows no columns or query are set up, and the user only gets
            // the no-record notice.
            if (DS.Tables[0].Rows.Count > 0)
            {
                for (int i = 0; i < DS.Tables[0].Rows.Count; i++)
                {
                    hdnSearchName.Value = DS.Tables[0].Rows[i]["SearchName"].ToString();
                    string strType = DS.Tables[0].Rows[i]["SearchType"].ToString();
                    string strColumn = DS.Tables[0].Rows[i]["SearchColumns"].ToString();
                    string strFilter = DS.Tables[0].Rows[i]["SearchFilter"].ToString();
                    string strBound = DS.Tables[0].Rows[i]["SearchBound"].ToString();
                    hdnSearchDelete.Value = DS.Tables[0].Rows[i]["SearchDelete"].ToString();
                    hdnSearchKey.Value = DS.Tables[0].Rows[i]["Searchkey"].ToString();
                    string strQuery = DS.Tables[0].Rows[i]["SearchQuery"].ToString();
                    iERPSaveBar1.MainTable = DS.Tables[0].Rows[i]["SearchTable"].ToString();

                    // When no book type is set yet, the main table name is used in its place.
                    if (iERPSaveBar1.BookType == null || iERPSaveBar1.BookType == "")
                    {
                        iERPSaveBar1.BookType = iERPSaveBar1.MainTable;
                    }


                    // SearchQuery has the form "queryName#parameterSpec". Without a '#' the second
                    // element does not exist and the IndexOutOfRangeException ends in the catch
                    // alert.
                    string[] strSetting = strQuery.Split('#');
                    ViewState["SearchQuery"] = hdnSearchQuery.Value = strSetting[0].ToString();
                    ViewState["SearchPara"] = hdnSearchPara.Value = strSetting[1].ToString();
                    // The combo is rebuilt from scratch on each call, with a placeholder at index
                    // 0 whose value is "0".
                    cmbSearch.Items.Clear();
                    cmbSearch.Items.Add("Search Option");
                    cmbSearch.Items[0].Value = "0";
                    // Filter entries are comma-separated, in the form "column@caption@type".
                    // Entries whose column is SHOWDATE are skipped, and intFilter counts only the
                    // added items. For example, "Name@Instrument@S,SHOWDATE@Date@D,Code@Code@S"
                    // gives the placeholder, then Instrument with value Name at index 1 and Code
                    // at index 2.
                    string[] comboFilter = strFilter.Split(',');
                    int intFilter = 0;

                    for (int cboindex = 0; cboindex < comboFilter.Length; cboindex++)
                    {
                        string[] fieldVal = comboFilter[cboindex].ToString().Split('@');

                        //fieldVal[0] = Data Column
                        //fieldVal[1] = Caption
                        //fieldVal[2] = DataType
                        if (!(fieldVal[0].ToString().ToUpper().Trim() == "SHOWDATE"))
                        {
                            cmbSearch.Items.Add(fieldVal[1].ToString());
                            cmbSearch.Items[intFilter + 1].Value = fieldVal[0].ToString();
                            cmbSearch.Items[intFilter + 1].Attributes["Type"] = fieldVal[2].ToString();
                            intFilter = intFilter + 1;
                        }
                    }
                    string[] fieldValueColumns = strColumn.Split(',');

                    //Create Dynamic Column
                    if (GVSearch.Columns.Count < 3)
                    {
                    for (int j = 0; j < fieldValueColumns.Length; j++)
                    {
                        // Column entries have the form "column@caption@type@size@align". For
                        // example, "Code@Code@S@20@L" gives a left-aligned Code column that is 20
                        // percent wide.
                        string[] fieldValue = fieldValueColumns[j].ToString().Split('@');

                        //fieldValue[0] = Data Column
                        //fieldValue[1] = Caption
                        //fieldValue[2] = DataType
                        //fieldValue[3] = Column Size
                        //fieldValue[4] = Column Align
                        BoundField Dynatempfild = new BoundField();
                        Dynatempfild.DataField = fieldValue[0].ToString();
                        Dynatempfild.SortExpression = fieldValue[0].ToString();
                        Dynatempfild.HeaderText = fieldValue[1].ToString();
                        Dynatempfild.HeaderStyle.CssClass = "DGR_HEADER";
                        // Size is a whole-number percentage; text that is not numeric throws a
                        // FormatException, which ends in the catch alert.
                        Dynatempfild.HeaderStyle.Width = System.Web.UI.WebControls.Unit.Percentage(Convert.ToInt32(fieldValue[3].ToString()));
                        Dynatempfild.HeaderStyle.Wrap = false;
                        Dynatempfild.ReadOnly = true;
                        // Type D shows a date as day, short month name and year, N rounds to a
                        // whole number and M shows two decimals; any other type is not formatted.
                        if (fieldValue[2].ToString().Trim().ToUpper() == "D")
                        {
                            Dynatempfild.DataFormatString = "{0:dd-MMM-yyyy}";
                        }
                        else if (fieldValue[2].ToString().Trim().ToUpper() == "N")
                        {
                            Dynatempfild.DataFormatString = "{0:0}";
                        }
                        else if (fieldValue[2].ToString().Trim().ToUpper() == "M")
                        {
                            Dynatempfild.DataFormatString = "{0:0.00}";
                        }
                        GVSearch.Columns.Add(Dynatempfild);

                        int colSize = Convert.ToInt32(fieldValue[3].ToString());
                        string fieldaling = fieldValue[4].ToString();

                        GVSearch.Columns[GVSearch.Columns.Count - 1].HeaderStyle.CssClass = "DGR_HEADER";
                        GVSearch.Columns[GVSearch.Columns.Count - 1].ItemStyle.Width = System.Web.UI.WebControls.Unit.Percentage(colSize);

                        // A size of 0 hides the column through the hiddencol CSS class, but its
                        // value is still rendered in the row cells.
                        if (colSize == 0)
                        {
                            GVSearch.Columns[GVSearch.Columns.Count - 1].ItemStyle.CssClass = "hiddencol";
                            GVSearch.Columns[GVSearch.Columns.Count - 1].HeaderStyle.CssClass = "hiddencol";
                        }
                        else if (fieldaling == "L")
                        {
                            GVSearch.Columns[GVSearch.Columns.Count - 1].ItemStyle.HorizontalAlign = System.Web.UI.WebControls.HorizontalAlign.Left;
                        }
                        else if (fieldaling == "C")
                        {
                            GVSearch.Columns[GVSearch.Columns.Count - 1].ItemStyle.HorizontalAlign = System.Web.UI.WebControls.HorizontalAlign.Center;
                        }
                        else if (fieldaling == "R")
                        {
                            GVSearch.Columns[GVSearch.Columns.Count - 1].ItemStyle.HorizontalAlign = System.Web.UI.WebControls.HorizontalAlign.Right;
                        }
                        
                    }
                    }
                    // Restores the previously chosen filter option when its saved index still
                    // exists in the rebuilt combo.
                    if (Convert.ToInt32(hdnSearchComboValue.Value) < cmbSearch.Items.Count)
                    {
                        cmbSearch.SelectedIndex = Convert.ToInt32(hdnSearchComboValue.Value);
                    }
                }
            }
            else
            {
                GenFunction.NoRecordFound(this.Page);
            }
        }
        catch (Exception ex)
        {
            GenFunction.AlertUser(ex.Message.ToString(), this.Page);
        }
        finally
        {
            DS = null;
            DL = null;
            spar = null;
        }
    }
    
    
    
    #endregion

    #region SearchGridDataBind
    /// <summary>
    /// Runs the search, stores the result in ViewState and binds the grid. When the grid has no
    /// rows it shows a background image; otherwise it restores the page index and checks again
    /// every row whose key is in hdnRecordKeys.
    /// </summary>
    private void SearchGridDataBind()
    {
        DSTempData = new DataSet();
        DSTempData = SearchGridDataSource();
        // Saved here as well as in Page_Load so that sorting and paging postbacks find the latest
        // result.
        ViewState["TempData"] = DSTempData;
        GVSearch.DataSource = DSTempData;
        try
        {
            GVSearch.DataBind();

            PanelSearchEntry.BackImageUrl = "";
            if (GVSearch.Rows.Count == 0)
            {
                PanelSearchEntry.BackImageUrl = "~/Images/GrigImage.PNG";
            }
            else
            {
                GVSearch.PageIndex = Convert.ToInt32(hdnSearchGridPageNo.Value);
                if (hdnRecordKeys.Value.Trim() != "")
                {
                    // Wrapping the key list and each cell text in commas makes the match exact: in
                    // ",1,12," the key 12 is found as ",12," but the key 2 (",2,") is not.
                    string strRecordKeys = "," + hdnRecordKeys.Value + ",";
                    foreach (GridViewRow GR in GVSearch.Rows)
                    {
                        // Cell 1 holds the row key, and its rendered text must equal the key
                        // exactly, including any HTML encoding.
                        if (strRecordKeys.IndexOf(("," + GR.Cells[1].Text + ",")) >= 0)
                        {
                            CheckBox rowCheck = (CheckBox)GR.Cells[0].Controls[1];
                            rowCheck.Checked = true;
                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            GenFunction.AlertUser(ex.Message.ToString(), this.Page);
        }       
    }

    #endregion

    #region SearchGridDataSource here
    private DataSet SearchGridDataSource()
    {
        DataSet tmpDS = new DataSet();
        iERP_DataLayer DL = new iERP_DataLayer();
        //Retrieve Set of Value From State Variable
        string strValue = Convert.ToString(ViewState["SearchPara"]);
        string[] strarrNameCollection = strValue.Split(',');

        //Creating Object Required For Retrieving Data
        SqlParameter[] spar = new SqlParameter[strarrNameCollection.Length];
        for (int j = 0; j < strarrNameCollection.Length; j++)
        {
            //Loop Type 1
            //  parameter  =  value1 
            //  parameter1 =  value2
            // Loop Type 2
            //@Countrycode =  India *Coutrycode         
            string[] strarrSpartNameValue = strarrNameCollection[j].ToString().Split('=');
                
            //Again Split the colume to get the Values
            //@Countrycode *Coutrycode
            //strarrDataType[0] = column name *Coutrycode
            //strarrDataType[1] = Data Type
            //strarrDataType[2] = Size

            string[] strarrDataType = strarrSpartNameValue[0].ToString().Split('@');
            string strValues = strarrSpartNameValue[1].ToString();

            // A search text longer than two characters replaces the (txtSearch) token, but only
            // for the parameter whose column matches the filter chosen on the client. For example,
            // "abc" replaces it while "ab" leaves the token in place.
            if (hdnSearchTextValue.Value != null && hdnSearchcmbSearchValue.Value.ToString() == strarrDataType[0].ToString() && hdnSearchTextValue.Value.ToString().Length > 2 && strValues == "(txtSearch)")
            {
                strValues = hdnSearchTextValue.Value.ToString();
            }
            // The status combo value replaces the (cmbStatus) token under the same rule of more
            // than two characters.
            if (hdnSearchcmbValue.Value != null && hdnSearchcmbValue.Value.ToString().Length > 2 && strValues == "(cmbStatus)")
            {
                strValues = hdnSearchcmbValue.Value.ToString();
            }

            // The dropdown value replaces the (ddlStatus) token under the same rule of more than
            // two characters.
            if (hdnSearchdllValue.Value != null && hdnSearchdllValue.Value.ToString().Length > 2 && strValues == "(ddlStatus)")
            {
                strValues = hdnSearchdllValue.Value.ToString();
            }     

           // A size of "0" creates the parameter without a size; any other size must be numeric.
           if (strarrDataType[2].ToString() == "0")
            {
                spar[j] = new SqlParameter("@" + strarrDataType[0].ToString().Trim(), GetSqlDbType(strarrDataType[1].ToString()));
            }
            else
            {
                spar[j] = new SqlParameter("@" + strarrDataType[0].ToString().Trim(), GetSqlDbType(strarrDataType[1].ToString()), Convert.ToInt32(strarrDataType[2].ToString()));
            }
            // A (txtSearch) token that was not replaced above gets the text box value only when
            // the selected combo option names this parameter's column; otherwise it gets an empty
            // string.
            if (strValues.Trim().ToLower() == "(txtsearch)")
            {
                if (strarrDataType[0].Trim().ToLower() == cmbSearch.SelectedValue.Trim().ToLower())
                {
                    spar[j].Value = GetSqlValue(strValues);
                }
                else
                {
                    spar[j].Value = "";
                }
            }
            else
            {
                // A value replaced above no longer starts with a bracket, so GetSqlValue passes it
                // through unchanged, apart from turning each ':' into ','.
                spar[j].Value = GetSqlValue(strValues);
                // Non-empty date values are parsed with the day-first culture in
                // dateFormatProvider and rewritten as "dd/MM/yyyy HH:mm".
                if ((strValues.Trim().ToUpper() == "(TXTFROMDATE)") && spar[j].Value.ToString().Trim() != string.Empty)
                {
                    spar[j].Value = Convert.ToDateTime(spar[j].Value, dateFormatProvider).ToString("dd/MM/yyyy HH:mm");
                }
                else if ((strValues.Trim().ToUpper() == "(TXTTODATE)") && spar[j].Value.ToString().Trim() != string.Empty)
                {
                    spar[j].Value = Convert.ToDateTime(spar[j].Value, dateFormatProvider).ToString("dd/MM/yyyy HH:mm");
                }
                else if (spar[j].DbType.ToString().ToUpper().Substring(0, 4) == "DATE" && spar[j].Value.ToString().Trim() != string.Empty)
                {
                    spar[j].Value = Convert.ToDateTime(spar[j].Value, dateFormatProvider).ToString("dd/MM/yyyy HH:mm");
                }
            }
        }

        try
        {
            // Stores the parameter values joined by '~'. A new SqlParameter has SourceVersion
            // Current, so each value is wrapped in pipes, for example "|abc|~|1|".
            hdnSearchValue.Value = "";
            for (int k = 0; k < spar.Length; k++)
            {
                if (hdnSearchValue.Value.Trim().ToString() != string.Empty)
                { hdnSearchValue.Value += "~"; }
                
                if (spar[k].SourceVersion.ToString().ToLower() == "current")
                {
                    hdnSearchValue.Value += "|" + spar[k].Value.ToString() + "|";
                }
                else
                {
                   hdnSearchValue.Value +=  spar[k].Value.ToString();
                }
            }
            // Reset first so that a failed or empty query shows a count of 0.
            lblRecCount.Text = "0";
            tmpDS = DL.GetDataSet(Convert.ToString(ViewState["SearchQuery"]), spar);
            if (tmpDS.Tables[0].Rows.Count > 0)
            {
                // The page size comes from the text box; text that is not numeric throws a
                // FormatException, which ends in the catch alert.
                GVSearch.PageSize = Convert.ToInt32(txtGridPageSize.Text.ToString());
                GVSearch.PagerSettings.Mode = PagerButtons.NumericFirstLast;
                GVSearch.PagerSettings.Position = PagerPosition.Bottom;
                GVSearch.PagerStyle.BackColor = System.Drawing.Color.Silver;
                GVSearch.PagerSettings.FirstPageImageUrl = "~/Images/recordtop.png";
                GVSearch.PagerSettings.LastPageImageUrl = "~/Images/recordbottom.png";

                lblRecCount.Text = tmpDS.Tables[0].Rows.Count.ToString();
            }
            else { GenFunction.NoRecordFound(this.Page);  }
           
        }
        catch (Exception ex)
        {
            GenFunction.AlertUser(ex.Message.ToString(), this.Page);
        }
        finally
        {
            spar = null;
            DL = null;
        }
        // The returned set is also kept in the field, even when the query failed and the set is
        // empty.
        DSTempData = tmpDS;
        return tmpDS;
    }
    #endregion

    #region Get Sql Value
    /// <summary>
    /// Resolves a value token by its first character: '|' reads Session, '[' reads the query
    /// string, '(' reads a page control, '{' is a literal, '&lt;' reads ViewState, and anything
    /// else is returned as it is. The token must not be empty, because Substring(0, 1) throws on an
    /// empty string.
    /// </summary>
    public string GetSqlValue(string DataValue)
    {
        string strValue = "";
        string strDatavalue = DataValue;
        switch (DataValue.Substring(0, 1))
        {
            case "|":
                // Replace removes every pipe, not only the outer ones; the named session value
                // must exist.
                strDatavalue = strDatavalue.Replace("|", "");
                strValue = Session[strDatavalue].ToString();
                break;
            case "[":
                strDatavalue = strDatavalue.Replace("[", "");
                strDatavalue = strDatavalue.Replace("]", "");
                // The named query string value must be present, or ToString throws on null.
                strValue = Request.QueryString[strDatavalue].ToString();
                break;
            case "(":
                strDatavalue = strDatavalue.Replace("(", "");
                strDatavalue = strDatavalue.Replace(")", "");
                Control ctr;
                // Page.FindControl searches only the page's own naming container; when it finds
                // nothing, GenFunction.FindAllControl is tried instead.
                ctr = this.Page.FindControl(strDatavalue);
                if (ctr != null)
                {
                    // Types are compared exactly, so derived controls or types not listed here
                    // leave the value empty.
                    if (ctr.GetType() == typeof(TextBox))
                    {
                        strValue = ((TextBox)ctr).Text;
                    }
                    else if (ctr.GetType() == typeof(HiddenField))
                    {
                        strValue = ((HiddenField)ctr).Value;
                    }
                    else if (ctr.GetType() == typeof(DropDownList))
                    {
                        // SelectedItem is null for a list with no items, and reading its Value
                        // then throws.
                        strValue = ((DropDownList)ctr).SelectedItem.Value;
                    }
                    else if (ctr.GetType() == typeof(RadioButtonList))
                    {
                        strValue = ((RadioButtonList)ctr).SelectedValue;
                    }
                    else if (ctr.GetType() == typeof(RadioButton))
                    {
                        strValue = ((RadioButton)ctr).Text;
                    }
                    else if (ctr.GetType() == typeof(CheckBox))
                    {
                        strValue = ((CheckBox)ctr).Checked.ToString();
                    }
                    else if (ctr.GetType() == typeof(CheckBoxList))
                    {
                        strValue = ((CheckBoxList)ctr).SelectedValue;
                    }
                }
                else 
                {
                    ctr = GenFunction.FindAllControl(this.Page, strDatavalue);
                    if (ctr != null)
                    {
                        if (ctr.GetType() == typeof(TextBox))
                        {
                            strValue = ((TextBox)ctr).Text;
                        }
                        else if (ctr.GetType() == typeof(HiddenField))
                        {
                            strValue = ((HiddenField)ctr).Value;
                        }
                        else if (ctr.GetType() == typeof(DropDownList))
                        {
                            strValue = ((DropDownList)ctr).SelectedItem.Value;
                        }
                        else if (ctr.GetType() == typeof(RadioButtonList))
                        {
                            strValue = ((RadioButtonList)ctr).SelectedValue;
                        }
                        else if (ctr.GetType() == typeof(RadioButton))
                        {
                            strValue = ((RadioButton)ctr).Text;
                        }
                        else if (ctr.GetType() == typeof(CheckBox))
                        {
                            strValue = ((CheckBox)ctr).Checked.ToString();
                        }
                        else if (ctr.GetType() == typeof(CheckBoxList))
                        {
                            strValue = ((CheckBoxList)ctr).SelectedValue;
                        }
                    }
                }
                break;

            case "{":
                strDatavalue = strDatavalue.Replace("{", "");
                strDatavalue = strDatavalue.Replace("}", "");
                strValue = strDatavalue;
                break;
            case "<":
                strDatavalue = strDatavalue.Replace("<", "");
                strDatavalue = strDatavalue.Replace(">", "");
                // The ViewState entry must hold a string; the cast and the Replace below both
                // depend on that.
                strValue = (string)ViewState[strDatavalue];
                break;
            default:
                strValue = strDatavalue;
                break;
        }
        // Every colon becomes a comma, so a value written as 1:2 is returned as 1,2.
        strValue = strValue.Replace(":", ",");

        return strValue;

    }
    #endregion

    #region Get SQL db type
    /// <summary>
    /// Maps a type name to SqlDbType, ignoring case and surrounding spaces; unknown names fall back
    /// to VarChar, so the BigInt initial value is always overwritten.
    /// </summary>
    public SqlDbType GetSqlDbType(string DataType)
    {
        SqlDbType value = SqlDbType.BigInt;
        switch (DataType.Trim().ToUpper())
        {
            case "TINYINT" :
                value = SqlDbType.TinyInt;
                break;
            case "BIGINT":
                value = SqlDbType.BigInt;
                break;
            case "VARCHAR":
                value = SqlDbType.VarChar;
                break;
            case "NVARCHAR":
                value = SqlDbType.NVarChar;
                break;
            case "DATETIME":
                value = SqlDbType.DateTime;
                break;
            case "SMALLINT":
                value = SqlDbType.SmallInt;
                break;
            default :
                value = SqlDbType.VarChar;
                break;
        
        }
        return value;

    }
    #endregion

    #region Search PageIndex Changing
    /// <summary>
    /// Stores the new page index so that SearchGridDataBind can restore it after the fresh query.
    /// </summary>
    protected void SearchChangePage(object sender, GridViewPageEventArgs e)
    {
        GVSearch.PageIndex = e.NewPageIndex;
        hdnSearchGridPageNo.Value = e.NewPageIndex.ToString();
        SearchGridDataBind();
    }
    #endregion

    #region Search Sorting
    /// <summary>
    /// Runs the search again, clears the selection and binds a DataView sorted by the clicked
    /// column. The sorted view is not written to ViewState.
    /// </summary>
    protected void SearchSortRecords(object sender, GridViewSortEventArgs e)
    {
        //get all the records
        DataSet tmpDS = SearchGridDataSource();
        //After getting the records if it contains some records then it sorts                

        if (tmpDS != null)
        {
            //DataSet to DataView
            iERPSaveBar1.RecordKey = "";
            hdnRecordKeys.Value="";
            DataView SortData = new DataView(tmpDS.Tables[0]);

            SortData.Sort = SearchSortExpression(e);

            //Sorting the view based on the sort expression
            GVSearch.DataSource = SortData;
            GVSearch.DataBind();
        }
    }

       
    /// <summary>
    /// Builds the sort text and switches the direction on repeated clicks of the same column. A
    /// first click stores ASC and returns the column with no direction, which DataView sorts
    /// ascending; the second click gives DESC and the third gives ASC. Clicking a different column
    /// clears the stored direction first.
    /// </summary>
    private string SearchSortExpression(GridViewSortEventArgs e)
    {
        string SortOrder = string.Empty;

        // Both sides are compared in lower case, because the stored expression is lowered when it
        // is saved.
        if (ViewState["SortExpression"] != null &&
              !(ViewState["SortExpression"].ToString().Equals(e.SortExpression.ToLower())))
        {
            ViewState["SortDirection"] = null;
        }

        if (ViewState["SortDirection"] != null)
        {
            if (ViewState["SortDirection"].ToString().Equals("ASC"))
            {
                SortOrder = "DESC";
                ViewState["SortDirection"] = "DESC";
            }
            else
            {
                SortOrder = "ASC";
                ViewState["SortDirection"] = "ASC";
            }
        }
        else
        {
            ViewState["SortDirection"] = "ASC";
        }

        ViewState["SortExpression"] = e.SortExpression.ToLower();

        return e.SortExpression + " " + SortOrder;
    }
    #endregion

    #region Search Grid RowDataBound
    protected void SearchRowDataBound(object sender, GridViewRowEventArgs e)
    {
        try
        {
            if ((e.Row.RowType == DataControlRowType.DataRow) || (e.Row.RowType == DataControlRowType.Separator))
            {
                // Data rows get client mouse handlers that call HighLightRow.
                e.Row.Attributes.Add("onmouseover", "HighLightRow(this, true);");
                e.Row.Attributes.Add("onmouseout", "HighLightRow(this, false);");

                int rowNumber = e.Row.RowIndex;

                if (rowNumber == -1)
                {
                    return;
                }
            }

        }
        catch 
        {
            throw;
        }
        
    }


    #endregion

    #region Show Record
    /// <summary>
    /// hdnRecordRows holds a row index within the current grid page. Only that row stays checked,
    /// and its key becomes the whole selection.
    /// </summary>
    protected void btnDblclickRow_Click(object sender, EventArgs e)
    {
        //Search DataGrid
        int rowIndex = 0;
        foreach (GridViewRow GR in GVSearch.Rows)
        {
            CheckBox rowCheck = (CheckBox)GR.Cells[0].Controls[1];

            rowCheck.Checked = false;

            if (rowIndex == Convert.ToInt32(hdnRecordRows.Value.ToString()))
            {
                rowCheck.Checked = true;
                hdnRecordKeys.Value = GR.Cells[1].Text.ToString();
            }

            rowIndex++;
        }
    }
    #endregion

    #region rblStatus_SelectedIndexChanged
    /// <summary>
    /// Fills the action list from the chosen status: 0 offers Not Active (value 2), 1 offers Active
    /// (value 0) and Not Active (value 2), and 2 offers Active (value 0). The choice is also stored
    /// in hdnCurrentStatus before the grid is rebound.
    /// </summary>
    protected void rblStatus_SelectedIndexChanged(object sender, EventArgs e)
    {
        rblAction.Items.Clear();
        if (rblStatus.SelectedValue == "0")
        {
            rblAction.Items.Add("Not Active");
            rblAction.Items[rblAction.Items.Count - 1].Value = "2";
        }
        else if (rblStatus.SelectedValue == "1")
        {
            rblAction.Items.Add("Active");
            rblAction.Items[rblAction.Items.Count - 1].Value = "0";
            rblAction.Items.Add("Not Active");
            rblAction.Items[rblAction.Items.Count - 1].Value = "2";
        }
        else if (rblStatus.SelectedValue == "2")
        {
            rblAction.Items.Add("Active");
            rblAction.Items[rblAction.Items.Count - 1].Value = "0";
        }
        hdnCurrentStatus.Value = rblStatus.SelectedValue;

        SearchGridDataBind();
    }
    #endregion

    #region SaveDataStatus
    /// <summary>
    /// Updates each checked row through the transaction owned by the caller, putting one key at a
    /// time into hdnRecordIds before each ExecuteUpdateData call. A zero result stops the loop and
    /// returns false, so true means every checked row was updated. The caller commits or rolls
    /// back.
    /// </summary>
    private bool SaveDataStatus(iERP_DataLayer EDEL)
    {
        bool returnVal = false;
        //Validation
        if (rblAction.SelectedIndex <= -1)
        {
            // With no action selected, the method returns before any row is touched.
            GenFunction.AlertUser("Please Select Action...", this.Page); 
            rblAction.Focus();
            return false;
        }


        // The chosen action value is placed in a hidden field before any row update runs.
        hdnActionStatus.Value = rblAction.SelectedValue;

        //Checking the record selected for posting    

        bool PostCheck = false;
        foreach (GridViewRow GR in GVSearch.Rows)
        {
            // The checkbox is looked up by its ID here, not by its position in the cell.
            CheckBox rowCheck = (CheckBox)GR.Cells[0].FindControl("chkRecordId");

            if (rowCheck.Checked)
            {
                PostCheck = true;
                hdnRecordIds.Value = GR.Cells[1].Text;
                //Update the status of this record
                long lngReturn = EDEL.ExecuteUpdateData(EDEL, this.Page, false, "EquipmentMaster_Status_Manage", "", ref ReturnMessage);

                if (lngReturn != 0)
                {
                    // Keeps the value returned by the last successful update.
                    hdnRecordKeyId.Value = lngReturn.ToString();
                    returnVal = true;
                }
                else
                {
                    returnVal = false;
                    break;
                }
            }
        }
        // If no row is checked, the result is false even though no update failed.
        if (!PostCheck)
        {
            GenFunction.AlertUser("Please Select Record...", this.Page); 
            return false;
        }
        return returnVal;
    }
    #endregion
    
    #region Follow up
    protected void GVFollowup_ChangePage(object sender, GridViewPageEventArgs e)
    {
        // Stores the new page index in GVSearch and in hdnSearchGridPageNo.
        GVSearch.PageIndex = e.NewPageIndex;
        hdnSearchGridPageNo.Value = e.NewPageIndex.ToString();
    }
    #endregion

    #region btnLogin_Click
    /// <summary>
    /// Checks the credentials typed into the login box before a status change. The login name and
    /// password are encrypted into hidden fields and validated through UserMaster_LoginValidation.
    /// A positive result runs the same transactional save as SaveBar_Save, using txtComments; any
    /// other result shows the returned error and reopens the login box through client script.
    /// </summary>
    protected void btnLogin_Click(object sender, EventArgs e)
    {
        string ErrMsg = "";        
        iERP_DataLayer DL = new iERP_DataLayer();
        // The encrypted values go into hidden fields before the validation call runs.
        hdnValidateLoginName.Value = Cryptography.Encrypt(txtLoginName.Text.Trim());
        hdnLoginPassword.Value = Cryptography.Encrypt(txtPassword.Text.Trim());
        long lngReturn = DL.ExecuteUpdateData(DL, this.Page, false, "UserMaster_LoginValidation", "", ref ErrMsg);

        // Only a result greater than zero counts as valid; zero or a negative result shows the
        // error path.
        if (lngReturn > 0)
        {
            //Save the changes.
            hdnLoginComments.Value = txtComments.Text;
            ErrMsg = "";
            // A separate data layer instance is used for the save transaction.
            iERP_DataLayer tDL = new iERP_DataLayer();
            //Save Detail
            tDL.DataBeginTran();
            if (SaveDataStatus(tDL))
            {
                tDL.DataCommitTran();

                txtComments.Text = string.Empty;

                //set alert message
                GenFunction.AlertUser("Operation Success !!", this.Page);
            }
            else
            {
                tDL.DataRollback();
                GenFunction.AlertUser("Operation Failed  !!", this.Page);
            }
            hdnRecordKeyId.Value = "0";
            hdnRecordIds.Value = "";
            ErrMsg = "";
            tDL = null;
            SearchGridDataBind();
            
        }
        else
        {
            
            ErrorMsg.Visible = true;
            
            lblError.Text = ErrMsg;
            // The client script runs ShowdivLogin so the login box opens again, showing the error
            // set above.
            ScriptManager.RegisterClientScriptBlock(this.Page, this.Page.GetType(), "jsCall", "ShowdivLogin();", true);
        }
    }
    #endregion

    /// <summary>
    /// Culture used to parse the date strings in SearchGridDataSource; it reads dates day first, so
    /// "03/05" is the third day of the fifth month.
    /// </summary>
    IFormatProvider dateFormatProvider = new System.Globalization.CultureInfo("es-ES", true);
}
