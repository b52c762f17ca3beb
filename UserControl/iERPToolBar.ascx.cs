/*
 * Runs a reusable record toolbar that sits on a host page, together with a search grid, an
 * attachment panel and a print panel. Button clicks raise events to the host, read the handled
 * flag back from the event args, and then call SetButtons to pick a mode ("A" add, "E" edit, "D",
 * "F" search) and to enable buttons. The enabled buttons follow the mode, the positional
 * PageAccess string, Locked and the Disable flags. The search grid's columns, filter options,
 * stored query and parameter list all come from the ProjectSearch_ListData rows for SearchCode.
 * GetSqlValue turns parameter tokens into values taken from the session, the query string,
 * controls, literals or view state. State lives in ViewState-backed properties and in hidden
 * fields shared with client script, and printing ends in a redirect to ReportViewer.aspx carrying
 * the built query strings.
 */
using System;
using System.Configuration;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.IO;
using System.Data.SqlClient;
using System.Web.UI.WebControls.Expressions;
using Microsoft.VisualBasic;


public partial class iERPToolBar : System.Web.UI.UserControl
{
    #region <<ToolBar Events>>

    /// <summary>
    /// Raised by the On... methods below. Each handler reports success through the args' handled
    /// field, and the toolbar reads that field after the call to choose the next button mode.
    /// </summary>
    public event EventHandler<ToolBarAddArgs> ToolBarAdd;
    public event EventHandler<ToolBarEditArgs> ToolBarEdit;
    public event EventHandler<ToolBarDeleteArgs> ToolBarDelete;
    /// <summary>
    /// Raised in place of ToolBarDelete while the search grid is visible. OnDelete only reaches it
    /// when ToolBarDelete also has a subscriber.
    /// </summary>
    public event EventHandler<ToolBarDeleteBulkArgs> ToolBarDeleteBulk;
    public event EventHandler<ToolBarSaveArgs> ToolBarSave;
    public event EventHandler<ToolBarAttachArgs> ToolBarAttach;
    public event EventHandler<ToolBarFindArgs> ToolBarFind;
    public event EventHandler<ToolBarRefreshArgs> ToolBarRefresh;
    public event EventHandler<ToolBarPrintArgs> ToolBarPrint;
    public event EventHandler<ToolBarHelpArgs> ToolBarHelp;
    public event EventHandler<ToolBarExitArgs> ToolBarExit;

    /// <summary>
    /// Button identifiers for SetButtonMode. ButView and ButEdit are aliases with the same values
    /// as Find and Edit. SaveAs and EditByIDFIND match no enabling branch, so passing them changes
    /// nothing.
    /// </summary>
    public enum ToolBarButton
    {
        Add = 1,
        Edit = 2,
        Delete = 3,
        Save = 4,
        SaveAs = 5,
        Find = 6,
        Refresh = 7,
        Print = 8,
        Attach = 9,
        ButView = Find,
        ButEdit = Edit,
        EditByIDFIND = 10,

    }
    #endregion

    #region <<CALVIVIO GeneralFunction>>

    /// <summary>
    /// Helper instances used for alerts, date formatting, user logging and list filling. Each
    /// toolbar instance creates its own pair.
    /// </summary>
    public GeneralFunction GenFunction = new GeneralFunction();
    public PopulateObject FillObject = new PopulateObject();

    #endregion

    /// <summary>
    /// Upload result flag. UPLoadImage sets it to 1 when the file was written and to 0 otherwise,
    /// and btnAttachSave_Click reads it straight after that call to commit or roll back. It is a
    /// plain field, so it only means something within the same request.
    /// </summary>
    private short img;
    private string strFileName;

    #region <<Properties>>
    /// <summary>
    /// Actions a host can pass to ToolBarAction. Aliases share values: New and ToolBarAdd equal
    /// Add; ActFind, actSearch and NoRecord equal Find; Load, Open and Save equal Refresh. Only
    /// Add, Edit, Delete and Find get their own branch, so every other value, ClearAll and da_None
    /// included, just reapplies the current PageMode.
    /// </summary>
    public enum ToolBarActionArgs
    {
        Refresh = 0,
        Add = 1,
        Edit = 2,
        Delete = 3,
        Find = 4,
        ActFind = Find,
        da_None = 5,
        New = Add,
        actSearch = Find,
        ClearAll = 6,
        NoRecord = Find,
        ToolBarAdd = Add,
        Load = Refresh,
        Open = Refresh,
        Save = Refresh
    }

    /// <summary>
    /// The getter stores an empty string before reading, so an unset caption reads back as an empty
    /// string. The setter also writes the label right away, so the change shows without waiting for
    /// Page_Load.
    /// </summary>
    public string Caption
    {
        get
        {
            if (ViewState["Caption"] == null)
                ViewState["Caption"] = string.Empty;
            string cs = (string)ViewState["Caption"];
            if (cs != null)
                return cs;
            else
                return "Caption";
        }
        set
        {
            ViewState["Caption"] = value;
            lblCaption.Text = value;
        }
    }
    /// <summary>
    /// Positional access flags, one character each: index 0 find, 1 add, 2 edit, 3 delete, 4 print.
    /// An optional index 5 set to "1" blocks save, attach and delete in edit mode and attach in
    /// every mode. For example, "10111" allows everything except add. An empty value reads as
    /// "11111". The setter calls InitButtons, which needs at least four characters, and SetButtons
    /// needs five.
    /// </summary>
    public string PageAccess
    {
        get
        {
            if (ViewState["PageAccess"] == null)
                ViewState["PageAccess"] = string.Empty;
            string cs = (string)ViewState["PageAccess"];
            if (!string.IsNullOrEmpty(cs))
                return cs;
            else
                return "11111";
        }
        set
        {
            ViewState["PageAccess"] = value;
            InitButtons(value);
        }
    }
    /// <summary>
    /// Current mode letter, written by SetButtons. Because the getter first stores an empty string,
    /// an unset mode reads as "" rather than "A".
    /// </summary>
    public string PageMode
    {
        get
        {
            if (ViewState["PageMode"] == null)
                ViewState["PageMode"] = string.Empty;
            string cs = (string)ViewState["PageMode"];
            if (cs != null)
                return cs;
            else
                return "A";
        }
        set
        {
            ViewState["PageMode"] = value;
        }
    }

    /// <summary>
    /// Key used to look up the search configuration and the report list. Page_Load reloads it from
    /// the query string on every request.
    /// </summary>
    public string SearchCode
    {
        get
        {
            if (ViewState["SearchCode"] == null)
                ViewState["SearchCode"] = string.Empty;
            string cs = (string)ViewState["SearchCode"];
            if (cs != null)
                return cs;
            else
                return string.Empty;
        }
        set
        {
            ViewState["SearchCode"] = value;
        }
    }
    /// <summary>
    /// Menu code from the MNC query parameter. OnHelp passes it, URL-encoded, to the information
    /// page.
    /// </summary>
    public string MenuCode
    {
        get
        {
            if (ViewState["MenuCode"] == null)
                ViewState["MenuCode"] = string.Empty;
            string cs = (string)ViewState["MenuCode"];
            if (cs != null)
                return cs;
            else
                return string.Empty;
        }
        set
        {
            ViewState["MenuCode"] = value;
        }
    }

    /// <summary>
    /// Table name, overwritten by SearchBuildGrid from the SearchTable column and by SetBookDetails
    /// from BookTable. The attachment code uses it for the stored row, the file name and the
    /// attachment search.
    /// </summary>
    public string MainTable
    {
        get
        {
            if (ViewState["MainTable"] == null)
                ViewState["MainTable"] = string.Empty;
            string cs = (string)ViewState["MainTable"];
            if (cs != null)
                return cs;
            else
                return string.Empty;
        }
        set
        {
            ViewState["MainTable"] = value;
        }
    }

    /// <summary>
    /// Comma-separated keys copied from hdnRecordKeys by CollectRecordKeys. Edit accepts exactly
    /// one key: "12" passes, while "12,15" is rejected as a multiple selection.
    /// </summary>
    public string RecordKey
    {
        get
        {
            if (ViewState["RecordKey"] == null)
                ViewState["RecordKey"] = string.Empty;
            string cs = (string)ViewState["RecordKey"];
            if (cs != null)
                return cs;
            else
                return string.Empty;
        }
        set
        {
            ViewState["RecordKey"] = value;
        }
    }
    /// <summary>
    /// Page_Load assigns this and the other Book values straight from the query string. A missing
    /// parameter reads back as an empty string, because the getter turns a null entry into one.
    /// </summary>
    public string BookID
    {
        get
        {
            if (ViewState["BookID"] == null)
                ViewState["BookID"] = string.Empty;
            string cs = (string)ViewState["BookID"];
            if (cs != null)
                return cs;
            else
                return string.Empty;
        }
        set
        {
            ViewState["BookID"] = value;
        }
    }
    public string BookCode
    {
        get
        {
            if (ViewState["BookCode"] == null)
                ViewState["BookCode"] = string.Empty;
            string cs = (string)ViewState["BookCode"];
            if (cs != null)
                return cs;
            else
                return string.Empty;
        }
        set
        {
            ViewState["BookCode"] = value;
        }
    }
    public string BookPrefix
    {
        get
        {
            if (ViewState["BookPrefix"] == null)
                ViewState["BookPrefix"] = string.Empty;
            string cs = (string)ViewState["BookPrefix"];
            if (cs != null)
                return cs;
            else
                return string.Empty;
        }
        set
        {
            ViewState["BookPrefix"] = value;
        }
    }
    public string BookName
    {
        get
        {
            if (ViewState["BookName"] == null)
                ViewState["BookName"] = string.Empty;
            string cs = (string)ViewState["BookName"];
            if (cs != null)
                return cs;
            else
                return string.Empty;
        }
        set
        {
            ViewState["BookName"] = value;
        }
    }
    public string BookKey
    {
        get
        {
            if (ViewState["BookKey"] == null)
                ViewState["BookKey"] = string.Empty;
            string cs = (string)ViewState["BookKey"];
            if (cs != null)
                return cs;
            else
                return string.Empty;
        }
        set
        {
            ViewState["BookKey"] = value;
        }
    }
    /// <summary>
    /// When empty, SearchBuildGrid fills it from MainTable. Page_Load then uses it to filter the
    /// report list.
    /// </summary>
    public string BookType
    {
        get
        {
            if (ViewState["BookType"] == null)
                ViewState["BookType"] = string.Empty;
            string cs = (string)ViewState["BookType"];
            if (cs != null)
                return cs;
            else
                return string.Empty;
        }
        set
        {
            ViewState["BookType"] = value;
        }
    }
    /// <summary>
    /// The setter refreshes the mode label at once. SetButtons also reads the flag: in modes A and
    /// E it turns off save, attach and delete, and SetMode shows " View... " instead of the Add or
    /// Edit label.
    /// </summary>
    public bool Locked
    {
        get
        {
            if (ViewState["Locked"] == null)
                ViewState["Locked"] = false;
            bool cs = (bool)ViewState["Locked"];
            return cs;
        }
        set
        {
            ViewState["Locked"] = value;
            SetMode(this.PageMode);
        }
    }
    /// <summary>
    /// When true, Save does not raise ToolBarSave directly. OnSave opens the login dialog instead,
    /// and btnLogin_Click raises the event only after the credentials pass.
    /// </summary>
    public bool ValidateLogin
    {
        get
        {
            if (ViewState["ValidateLogin"] == null)
                ViewState["ValidateLogin"] = false;
            bool cs = (bool)ViewState["ValidateLogin"];
            return cs;
        }
        set
        {
            ViewState["ValidateLogin"] = value;
        }
    }

    /// <summary>
    /// The setter applies the flag at once through SetButtonMode. SetButtons rereads all six
    /// Disable flags near its end, so a disabled button stays disabled across later mode changes.
    /// </summary>
    public bool DisableAdd
    {
        get
        {
            if (ViewState["DisableAdd"] == null)
                ViewState["DisableAdd"] = false;
            bool cs = (bool)ViewState["DisableAdd"];
            return cs;
        }
        set
        {
            ViewState["DisableAdd"] = value;
            SetButtonMode(ToolBarButton.Add, !value);
        }
    }
    public bool DisableEdit
    {
        get
        {
            if (ViewState["DisableEdit"] == null)
                ViewState["DisableEdit"] = false;
            bool cs = (bool)ViewState["DisableEdit"];
            return cs;
        }
        set
        {
            ViewState["DisableEdit"] = value;
            SetButtonMode(ToolBarButton.Edit, !value);
        }
    }
    /// <summary>
    /// Maps to the Attach button. The same override pattern as DisableAdd applies.
    /// </summary>
    public bool DisableAttachment
    {
        get
        {
            if (ViewState["DisableAttachment"] == null)
                ViewState["DisableAttachment"] = false;
            bool cs = (bool)ViewState["DisableAttachment"];
            return cs;
        }
        set
        {
            ViewState["DisableAttachment"] = value;
            SetButtonMode(ToolBarButton.Attach, !value);
        }
    }
    public bool DisableSave
    {
        get
        {
            if (ViewState["DisableSave"] == null)
                ViewState["DisableSave"] = false;
            bool cs = (bool)ViewState["DisableSave"];
            return cs;
        }
        set
        {
            ViewState["DisableSave"] = value;
            SetButtonMode(ToolBarButton.Save, !value);
        }
    }
    public bool DisableDelete
    {
        get
        {
            if (ViewState["DisableDelete"] == null)
                ViewState["DisableDelete"] = false;
            bool cs = (bool)ViewState["DisableDelete"];
            return cs;
        }
        set
        {
            ViewState["DisableDelete"] = value;
            SetButtonMode(ToolBarButton.Delete, !value);
        }
    }    
    public bool DisablePrint
    {
        get
        {
            if (ViewState["DisablePrint"] == null)
                ViewState["DisablePrint"] = false;
            bool cs = (bool)ViewState["DisablePrint"];
            return cs;
        }
        set
        {
            ViewState["DisablePrint"] = value;
            SetButtonMode(ToolBarButton.Print, !value);
        }
    }

    #endregion

    #region <<Main>>

    /// <summary>
    /// Runs on every request. It reads the query string, wires the client onclick scripts, logs the
    /// user, and on first load sets defaults and the report list. It then rebuilds and requeries
    /// the search grid in both branches, so the grid reflects the current filter on every postback.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        this.Page.Header.DataBind();
        lblCaption.Text =  Caption;
        // The host URL must carry MNC and SearchCode, because calling ToString on a missing value
        // throws here.
        MenuCode = Request.QueryString["MNC"].ToString();
        SearchCode = Request.QueryString["SearchCode"].ToString();
        BookID = Request.QueryString["BookID"];
        BookCode = Request.QueryString["BookCode"];
        BookPrefix = Request.QueryString["BookPrefix"];
        BookKey = Request.QueryString["BookKey"];
        BookType = Request.QueryString["BookType"];
        // Client-side checks run first. Returning false from these functions stops the postback.
        btnLogin.Attributes.Add("onClick", "return validateLogin();");
        SetButtonScript();
        string strscript = null;
        // Startup script: pressing Enter (key code 13) in the search box moves focus to the
        // Refresh button. Registering under the fixed key "startup" keeps it from being added
        // twice.
        strscript = "<script  language = javascript>";
        strscript = strscript + "function popup_drug(){";
        strscript = strscript + "if (event.keyCode == 13) {";
        strscript = strscript + "document.all." + ibtRefresh.ClientID + ".focus();";
        strscript = strscript + "return true;";
        strscript = strscript + "}";
        strscript = strscript + "}";
        strscript = strscript + "</script>";
        this.Page.RegisterStartupScript("startup", strscript);
        this.txtSearch.Attributes["onKeyPress"] = "popup_drug()";
        ibtAdd.Attributes.Add("onClick", "return addRecord();");
        ibtEdit.Attributes.Add("onClick", "return editRecord();");
        ibtDelete.Attributes.Add("onClick", "return deleteRecord();");
        ibtRefresh.Attributes.Add("onClick", "return refreshRecord();");
        ibtFind.Attributes.Add("onClick", "return findRecord();");
        ibtSave.Attributes.Add("onClick", "return saveRecord();");
        btnAttachDelete.Attributes.Add("onClick", "return CheckDocumentSelection(this);");
        btnAttachSave.Attributes.Add("onClick", "return PopPnlAttach();");
        txtGridPageSize.Attributes.Add("onkeyup", "return CheckGridPageSize(this);");
        // The print panel is hidden on the server for every request. ShowPnlPrint reopens it on
        // the client when needed.
        pnlPrintOption.Visible = false;
        chkPrintMode.Visible = false;
        try
        {
          
            // Logs the request with code "e" on every load, and the first load logs again with "a"
            // below. A failure only raises an alert, so the toolbar still renders.
            GenFunction.UpdateUserLogMaster(Convert.ToInt32(Session["UserId"]), Request.ServerVariables["REMOTE_HOST"].ToString(), "e");
        }
        catch (Exception ex)
        {
            GenFunction.AlertUser(ex.Message.ToString(), this.Page);
        }

        if (!IsPostBack)
        {
            // The GridPageSize app setting must exist. The value placed here later becomes the
            // grid's PageSize in SearchGridDataSource.
            txtGridPageSize.Text = System.Configuration.ConfigurationManager.AppSettings["GridPageSize"].ToString();
            hdnPageAction.Value = "...Loading...";
            try
            {
              
                GenFunction.UpdateUserLogMaster(Convert.ToInt32(Session["UserId"]), Request.ServerVariables["REMOTE_HOST"].ToString(), "a");
            }
            catch (Exception ex)
            {
                GenFunction.AlertUser(ex.Message.ToString(), this.Page);
            }
            txtFromDate.Text =  GenFunction.FormatDate(System.DateTime.Now);
            txtToDate.Text =  GenFunction.FormatDate(System.DateTime.Now);
            string StrUserName = System.Security.Principal.WindowsIdentity.GetCurrent().Name.ToString();
            string[] psplit = StrUserName.Split(new Char[] { '\\' });
            string strPrinter = "";
            for (int j = 0; j < psplit.Length; j++)
            {
                if (strPrinter.Trim() != "")
                    strPrinter += "||";

                strPrinter += psplit[j].ToString();
          
            }
            // SearchBuildGrid must run before SearchRefresh. It fills ViewState SearchQuery and
            // SearchPara and the cmbSearch items that SearchRefresh and SearchGridDataSource read.
            SearchBuildGrid();
            SearchRefresh();
            // Parameter string format is "Name@Type@Size=value", joined by "~". This one passes
            // BookType, the report type DC and SearchCode.
            FillObject.FillListBox("ProjectReports_Populate", "BookType@NVarchar@100=" + BookType.ToString() + "~ReportType@NVarchar@100=DC~SearchCode@NVarchar@50=" + SearchCode.ToString(), this.lbxReports);
            if (lbxReports.Items.Count > 0)
            {
                lbxReports.SelectedIndex = 0;
                // Passing a null sender loads the first report's settings without registering the
                // ShowPnlPrint script, so the print panel stays closed on first load.
                this.lbxReports_SelectedIndexChanged(null, null);
            }

            // Runs after the report handler above, so on first load the session's REPORTOPTION
            // decides the output radio, overriding the selected report's ReportOutPut. The
            // REPORTOPTION session value must exist, and any value other than PDF, DOC or XLS
            // selects RPT.
            switch (System.Web.HttpContext.Current.Session["REPORTOPTION"].ToString().Trim().ToUpper())
            {
                case "PDF":
                    rbtPDF.Checked = true;
                    break;
                case "DOC":
                    rbtDOC.Checked = true;
                    break;
                case "XLS":
                    rbtXLS.Checked = true;
                    break;
                default:
                    rbtRPT.Checked = true;
                    break;
            }
            // SearchBuildGrid has already set pnlDate from a SHOWDATE filter entry. A ShowDate=YES
            // query value can only turn the panel on here, not off.
            if (Convert.ToString(Request.QueryString["ShowDate"])!= null && Convert.ToString(Request.QueryString["ShowDate"]).ToUpper() == "YES")
                pnlDate.Visible = true;
        }
        else
        {
            SearchBuildGrid();
            SearchRefresh();
        }
        // Expects the client to have put a whole number in hdnScreenheight. For example, 800 gives
        // a grid panel of 675 px with the date panel shown and 695 px without it; values of 200 or
        // less leave the height alone.
        if (Convert.ToInt32(hdnScreenheight.Value) > 200)
        {
            if (pnlDate.Visible)
                PanelSearchEntry.Height =  Unit.Pixel(Convert.ToInt32(hdnScreenheight.Value) - 125);
            else
                PanelSearchEntry.Height =  Unit.Pixel(Convert.ToInt32(hdnScreenheight.Value) - 105);
        }
    }

    #endregion

    #region <<Events>>

    /// <summary>
    /// Clears the selection so the add handler sees no current record key.
    /// </summary>
    protected void ibtAdd_Click(object sender, ImageClickEventArgs e)
    {
        lblloading.Text = "...Adding...";
        hdnPageAction.Value = lblloading.Text;

        hdnRecordKeys.Value = "";
        RecordKey = "";
        this.OnAdd();
    }
    /// <summary>
    /// Continues only with exactly one selected key. No selection or a comma-separated list shows
    /// an alert and returns to search mode.
    /// </summary>
    protected void ibtEdit_Click(object sender, ImageClickEventArgs e)
    {
        lblloading.Text = "...Editing...";
        hdnPageAction.Value = lblloading.Text;

        RecordKey = CollectRecordKeys();
        if (RecordKey.Trim() != "")
        {
            int charPos = RecordKey.Trim().IndexOf(",");
            if (charPos == -1)
            {
                this.OnEdit();
            }
            else
            {
                GenFunction.AlertUser("Multiple Record Selected...", this.Page);
                SetButtons("F");
            }
        }
        else
        {
            GenFunction.AlertUser("Please Select Record...", this.Page);
            SetButtons("F");
        }
    }
    protected void ibtSave_Click(object sender, ImageClickEventArgs e)
    {
        lblloading.Text = "...Saving...";
        hdnPageAction.Value = lblloading.Text;

        OnSave();
    }
    /// <summary>
    /// Keys are cleared after OnDelete whatever the outcome, so the next action starts with no
    /// selection.
    /// </summary>
    protected void ibtDelete_Click(object sender, ImageClickEventArgs e)
    {
        lblloading.Text = "...Deleting...";
        hdnPageAction.Value = lblloading.Text;

        RecordKey = CollectRecordKeys();
        if (RecordKey.Trim() != "")
        {
            this.OnDelete();
        }
        else
        {
            GenFunction.AlertUser("Please Select Record...", this.Page);
          
            SetButtons("F");
        }
        hdnRecordKeys.Value = "";
        RecordKey = "";
    }
    /// <summary>
    /// Needs a selection. OnAttach only opens the panel when the host has subscribed to
    /// ToolBarEdit, and the toolbar returns to search mode either way.
    /// </summary>
    protected void ibtAttach_Click(object sender, ImageClickEventArgs e)
    {
        lblloading.Text = "...Loading...";
        hdnPageAction.Value = lblloading.Text;

        RecordKey = CollectRecordKeys();
        if (RecordKey.Trim() != "")
        {
            this.OnAttach();
            SetButtons("F");
        }
        else
        {
            GenFunction.AlertUser("Please Select Record...", this.Page);

            SetButtons("F");


        }
    }
    protected void ibtFind_Click(object sender, ImageClickEventArgs e)
    {
        lblloading.Text = "...Searching...";
        hdnPageAction.Value = lblloading.Text;
        this.OnFind();
    }
    /// <summary>
    /// Needs at least one report in lbxReports. RecordKey is refreshed first so the print query
    /// carries the current selection.
    /// </summary>
    protected void ibtPrint_Click(object sender, ImageClickEventArgs e)
    {
        lblloading.Text = "...Printing...";
        hdnPageAction.Value = lblloading.Text;

        RecordKey = CollectRecordKeys();
        if (lbxReports.Items.Count > 0)
            this.OnPrint();
        else
            GenFunction.AlertUser("Report Not Available...", this.Page);

        SetButtons("F");
    }    
    protected void ibtRefresh_Click(object sender, ImageClickEventArgs e)
    {
        lblloading.Text = "...Refreshing...";
        hdnPageAction.Value = lblloading.Text;

        this.OnRefresh();
    }
    protected void ibtHelp_Click(object sender, ImageClickEventArgs e)
    {
        this.OnHelp();
    }
    protected void ibtExit_Click(object sender, ImageClickEventArgs e)
    {
        lblloading.Text = "...Closing...";
        hdnPageAction.Value = lblloading.Text;
        this.OnExit();
    }   
    /// <summary>
    /// Without a subscriber nothing changes. A handled add switches to mode "A"; otherwise the
    /// toolbar falls back to search mode "F".
    /// </summary>
    protected void OnAdd()
    {
        if (ToolBarAdd != null)
        {
            ToolBarAddArgs tArgs = new ToolBarAddArgs(ToolBarAddArgs.ToolBarAdd.Add);
            ToolBarAdd(this, tArgs);
            if (tArgs.handled)
            {
                SetButtons("A");
            }
            else
            {
                SetButtons("F");
            }
        }
    }
    /// <summary>
    /// Same pattern as OnAdd: mode "E" when handled, search mode otherwise.
    /// </summary>
    protected void OnEdit()
    {
        if (ToolBarEdit != null)
        {
            ToolBarEditArgs tArgs = new ToolBarEditArgs(ToolBarEditArgs.ToolBarEdit.Edit);
            ToolBarEdit(this, tArgs);
            if (tArgs.handled)
            {
                SetButtons("E");
            }
            else
            {
                SetButtons("F");
            }
        }
    }
    /// <summary>
    /// With ValidateLogin on, it prefills the login name from the session, clears old errors and
    /// opens the login dialog; btnLogin_Click finishes the save. Without it, a handled save in mode
    /// A calls OnAdd, which raises ToolBarAdd again so the host can start the next record. In mode
    /// E it re-raises edit, and in other modes it reapplies the mode. An unhandled save leaves the
    /// buttons as they were.
    /// </summary>
    protected void OnSave()
    {
        if (ToolBarSave != null)
        {
            if (ValidateLogin == true)
            {
                ErrorMsg.Visible = false;
                lblError.Text = "";
                this.txtLoginName.Text = Convert.ToString(Session["LoginName"]);
                ScriptManager.RegisterClientScriptBlock(this.Page, this.Page.GetType(), "jsCall", "ShowdivLogin();", true);
            }
            else
            {
                ToolBarSaveArgs tArgs = new ToolBarSaveArgs(ToolBarSaveArgs.ToolBarSave.Save);
                ToolBarSave(this, tArgs);
                if (tArgs.handled)
                {
                    if (PageMode == "A")
                    {
                        OnAdd();
                    }
                    else if (PageMode == "E")
                    {
                        OnEdit();
                    }
                    else
                    {
                        SetButtons(PageMode);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Clears the caption box, asks the client to show the attachment panel, and binds the
    /// attachment grid for the current MainTable and RecordKey.
    /// </summary>
    protected void OnAttach()
    {
        if (ToolBarEdit != null)
        {
            txtFileCaption.Text = "";
            ScriptManager.RegisterClientScriptBlock(this.Page, this.Page.GetType(), "jsCall", "ShowPnlAttach();", true);
            AttachDataBind();
        }
    }
    /// <summary>
    /// While the search grid is visible, the bulk delete event is raised; otherwise the single
    /// delete event is. Both outcomes clear the selection, requery the grid and return to search
    /// mode. With no bulk subscriber, handled keeps the default value the args class gives it.
    /// </summary>
    protected void OnDelete()
    {
        if (ToolBarDelete != null)
        {
            if (divSearch.Visible)
            {
                ToolBarDeleteBulkArgs DBulkArgs = new ToolBarDeleteBulkArgs(ToolBarDeleteBulkArgs.ToolBarDeleteBulk.Delete);
                ToolBarDeleteBulk?.Invoke(this, DBulkArgs);
                if (DBulkArgs.handled)
                {
                    RecordKey = "";
                    hdnRecordKeys.Value = "";
                    SearchRefresh();
                    SetButtons("F");
                }
                else
                {
                    RecordKey = "";
                    hdnRecordKeys.Value = "";
                    SearchRefresh();
                    SetButtons("F");
                }
            }
            else
            {
                ToolBarDeleteArgs DArgs = new ToolBarDeleteArgs(ToolBarDeleteArgs.ToolBarDelete.Delete);
                ToolBarDelete(this, DArgs);
                if (DArgs.handled)
                {
                    RecordKey = "";
                    hdnRecordKeys.Value = "";
                    SearchRefresh();
                    SetButtons("F");
                }
                else
                {
                    RecordKey = "";
                    hdnRecordKeys.Value = "";
                    SearchRefresh();
                    SetButtons("F");
                }
            }
        }
    }
    /// <summary>
    /// In search mode, Find just requeries with the current filter. Outside it, the host's
    /// ToolBarFind handler must report handled before the toolbar switches to search mode.
    /// </summary>
    protected void OnFind()
    {
        if (divSearch.Visible)
        {
            RecordKey = "";
            SearchRefresh();
            SetButtons("F");
        }
        else
        {
            if (ToolBarFind != null)
            {
                ToolBarFindArgs tArgs = new ToolBarFindArgs(ToolBarFindArgs.ToolBarFind.Find);
                ToolBarFind(this, tArgs);
                if (tArgs.handled)
                {
                    RecordKey = "";
                    SearchRefresh();
                    SetButtons("F");
                }
            }
        }
    }
    protected void OnPrint()
    {
        if (ToolBarPrint != null)
        {
            ScriptManager.RegisterClientScriptBlock(this.Page, this.Page.GetType(), "jsCall", "ShowPnlPrint();", true);
        }
    }
    /// <summary>
    /// In search mode, this resets the pager to page 0, clears the selection and requeries. Outside
    /// it, a handled host refresh re-enters the current mode: in mode E that means OnEdit raises
    /// ToolBarEdit again.
    /// </summary>
    protected void OnRefresh()
    {
        if (divSearch.Visible)
        {
            RecordKey = "";
            hdnRecordKeys.Value = "";
            hdnSearchGridPageNo.Value = "0";
            SearchRefresh();
            SetButtons("F");
        }
        else
        {
            if (ToolBarRefresh != null)
            {
                ToolBarRefreshArgs tArgs = new ToolBarRefreshArgs(ToolBarRefreshArgs.ToolBarRefresh.Refresh);
                ToolBarRefresh(this, tArgs);
                if (tArgs.handled)
                {
                    if (PageMode == "A")
                    {
                        OnAdd();
                    }
                    else if (PageMode == "E")
                    {
                        OnEdit();
                    }
                    else
                    {
                        SetButtons(PageMode);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Opens the information page in a new browser window, with MENUCODE set to the URL-encoded
    /// MenuCode.
    /// </summary>
    protected void OnHelp()
    {
        if (ToolBarHelp != null)
        {
            string strInformationPagePath = Server.MapPath(@"../InformationPage.aspx");//real path where the file exists
            string strInformationPage = "../InformationPage.aspx" + "?MENUCODE=" + HttpUtility.UrlEncode(MenuCode.ToString());
            ScriptManager.RegisterClientScriptBlock(this.Page, this.Page.GetType(), "Windowopen", "window.open('" + strInformationPage + "','', 'top=20,left=20,title=no,scrollbars=yes,resizable=yes,status=yes');", true);
        }
    }
    /// <summary>
    /// Redirects to the application detail page only when the host reports handled; the redirect
    /// ends the current response.
    /// </summary>
    protected void OnExit()
    {
        if (ToolBarExit != null)
        {
            ToolBarExitArgs tArgs =  new ToolBarExitArgs(ToolBarExitArgs.ToolBarExit.Exit);
            ToolBarExit(this, tArgs);
            if (tArgs.handled)
            {
                Response.Redirect(@"~/App_System/AppDetail.aspx");
            }
        }
    }

    #endregion

    #region <<Methods>>

    /// <summary>
    /// Public entry point for the host to drive the toolbar. Enum aliases compare equal, so passing
    /// New behaves exactly like Add.
    /// </summary>
    public void ToolBarAction(ToolBarActionArgs a)
    {
        if (a == ToolBarActionArgs.Add)
        {
            OnAdd();
        }
        else if (a == ToolBarActionArgs.Edit)
        {
            OnEdit();
        }
        else if (a == ToolBarActionArgs.Delete)
        {
            OnDelete();
        }
        else if (a == ToolBarActionArgs.Find)
        {
            OnFind();
        }
        else
        {
            SetButtons(PageMode);
        }
    }
    /// <summary>
    /// Changes one button's state and icon. cColor is empty, so an enabled Add button shows
    /// "CALVIVIOButtonAdd.png" and a disabled one "CALVIVIOButtonAddDisable.png". Help and Exit are
    /// not covered.
    /// </summary>
    public void SetButtonMode(ToolBarButton Button, bool enable)
    {
        string cColor = "";
        switch (Button)
        {
            case ToolBarButton.Add:
                ibtAdd.Enabled = enable;
                ibtAdd.ImageUrl = @"~/ToolBarIcon/CALVIVIOButtonAdd" + (ibtAdd.Enabled == true ? cColor.Trim() + ".png" : "Disable.png");
                break;
            case ToolBarButton.Delete:
                ibtDelete.Enabled = enable;
                ibtDelete.ImageUrl = @"~/ToolBarIcon/CALVIVIOButtonDelete" + (ibtDelete.Enabled == true ? cColor.Trim() + ".png" : "Disable.png");
                break;
            case ToolBarButton.Edit:
                ibtEdit.Enabled = enable;
                ibtEdit.ImageUrl = @"~/ToolBarIcon/CALVIVIOButtonEdit" + (ibtEdit.Enabled == true ? cColor.Trim() + ".png" : "Disable.png");
                break;
            case ToolBarButton.Attach:
                ibtAttach.Enabled = enable;
                ibtAttach.ImageUrl = @"~/ToolBarIcon/CALVIVIOButtonAttach" + (ibtAttach.Enabled == true ? cColor.Trim() + ".png" : "Disable.png");
                break;
            case ToolBarButton.Find:
                ibtFind.Enabled = enable;
                ibtFind.ImageUrl = @"~/ToolBarIcon/CALVIVIOButtonFind" + (ibtFind.Enabled == true ? cColor.Trim() + ".png" : "Disable.png");
                break;
            case ToolBarButton.Print:
                ibtPrint.Enabled = enable;
                ibtPrint.ImageUrl = @"~/ToolBarIcon/CALVIVIOButtonPrint" + (ibtPrint.Enabled == true ? cColor.Trim() + ".png" : "Disable.png");
                break;
            case ToolBarButton.Refresh:
                ibtRefresh.Enabled = enable;
                ibtRefresh.ImageUrl = @"~/ToolBarIcon/CALVIVIOButtonRefresh" + (ibtRefresh.Enabled == true ? cColor.Trim() + ".png" : "Disable.png");
                break;
            case ToolBarButton.Save:
                ibtSave.Enabled = enable;
                ibtSave.ImageUrl = @"~/ToolBarIcon/CALVIVIOButtonSave" + (ibtSave.Enabled == true ? cColor.Trim() + ".png" : "Disable.png");
                break;
            case ToolBarButton.SaveAs:
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// PgAccess needs at least four characters. SetButtons resets every button and applies the same
    /// access checks again, so the final state comes from that call.
    /// </summary>
    protected void InitButtons(string PgAccess)
    {
        string showRight = PgAccess.Substring(0, 1);
        string addRight = PgAccess.Substring(1, 1);
        string editRight = PgAccess.Substring(2, 1);
        string deleteRight = PgAccess.Substring(3, 1);
        if (showRight == "0") ibtFind.Enabled = false;
        if (addRight == "0") ibtAdd.Enabled = false;
        if (editRight == "0") ibtEdit.Enabled = false;
        if (deleteRight == "0") ibtDelete.Enabled = false;
        SetButtons(PageMode);
    }
    /// <summary>
    /// Central button state machine. It resets icons and sets a baseline, applies the mode, then
    /// the access string, empty-grid and index-5 rules, then the label. A mode the access string
    /// forbids falls back to search, the Disable flags are applied last, and the icons are finally
    /// swapped to match Enabled.
    /// </summary>
    protected void SetButtons(string cAction)
    {
        // The ColorTheme app setting must exist and is split on '/'. For example, "Blue/White"
        // gives theme "Blue" and second part "White", while a single value fills both. Any theme
        // other than YELLOW turns both labels AntiqueWhite.
        string cColor = ConfigurationManager.AppSettings["ColorTheme"].ToString();

        string[] strTheme = cColor.Split(new Char[] { '/' });
        string strThemeColor = strTheme[0];
        string strFonColor = strTheme[0];
        if (strTheme.Length > 1)
        {
            strFonColor = strTheme[1];
        }

        if (strThemeColor.ToUpper() != "YELLOW")
        {
            lblCaption.ForeColor = System.Drawing.Color.AntiqueWhite;
            lblMode.ForeColor = System.Drawing.Color.AntiqueWhite;
        }

        // Cleared so the icon file names carry no theme suffix.
        cColor = "";

        ibtAdd.ImageUrl = @"~/ToolBarIcon/CALVIVIOButtonAdd" + cColor.Trim() + ".png";
        ibtEdit.ImageUrl = @"~/ToolBarIcon/CALVIVIOButtonEdit" + cColor.Trim() + ".png";
        ibtSave.ImageUrl = @"~/ToolBarIcon/CALVIVIOButtonSave" + cColor.Trim() + ".png";
        ibtAttach.ImageUrl = @"~/ToolBarIcon/CALVIVIOButtonAttach" + cColor.Trim() + ".png";
        ibtDelete.ImageUrl = @"~/ToolBarIcon/CALVIVIOButtonDelete" + cColor.Trim() + ".png";
        ibtFind.ImageUrl = @"~/ToolBarIcon/CALVIVIOButtonFind" + cColor.Trim() + ".png";
        ibtRefresh.ImageUrl = @"~/ToolBarIcon/CALVIVIOButtonRefresh" + cColor.Trim() + ".png";
        ibtPrint.ImageUrl = @"~/ToolBarIcon/CALVIVIOButtonPrint" + cColor.Trim() + ".png";
        ibtHelp.ImageUrl = @"~/ToolBarIcon/CALVIVIOButtonHelp" + cColor.Trim() + ".png";
        ibtExit.ImageUrl = @"~/ToolBarIcon/CALVIVIOButtonExit" + cColor.Trim() + ".png";
        // Baseline before the mode overrides: find, edit and refresh on; add, save, delete and
        // attach off, since attach is set false two lines after being set true.
        ibtFind.Enabled = true;
        //Status
        ibtAdd.Enabled = false;
        ibtEdit.Enabled = true;
        ibtAttach.Enabled = true;
        ibtSave.Enabled = false;
        ibtAttach.Enabled = false;
        ibtDelete.Enabled = false;
        ibtRefresh.Enabled = true;
        // Add mode leaves save as the only record action and hides the search grid. Locked also
        // turns save off, leaving the form view-only.
        if (cAction == "A")
        {
            ibtEdit.Enabled = false;
            ibtSave.Enabled = true;
            ibtDelete.Enabled = false;
            ibtAttach.Enabled = false;
            PageMode = "A";
            divSearch.Visible = false;
            if (Locked == true)
            {
                ibtSave.Enabled = false;
                ibtAttach.Enabled = false;
                ibtDelete.Enabled = false;
            }
        }
        else if (cAction == "E")
        {
            ibtAdd.Enabled = true;
            ibtEdit.Enabled = false;
            ibtSave.Enabled = true;
            // Delete is turned on unless the second access character is "0". The fourth character
            // is checked again further down and can still turn delete off.
            if (PageAccess.Substring(1, 1) != "0")
                ibtDelete.Enabled = true;
            // An index-5 character of "1" makes the edited record read-only: save, attach and
            // delete go off even with full access.
            if (PageAccess.Length > 5)
            {
                if (PageAccess.Substring(5, 1) == "1")
                {
                    ibtSave.Enabled = false;
                    ibtAttach.Enabled = false;
                    ibtDelete.Enabled = false;
                }
            }
            if (Locked == true)
            {
                ibtSave.Enabled = false;
                ibtAttach.Enabled = false;
                ibtDelete.Enabled = false;
            }
            PageMode = "E";
            divSearch.Visible = false;
        }
        else if (cAction == "D")
        {
            PageMode = "D";
        }
        else if (cAction == "F")
        {
            // Search mode shows the grid and enables add, attach and delete for selected rows.
            // Find is disabled because the grid already is the search.
            PageMode = "F";
            divSearch.Visible = true;
            ibtAttach.Enabled = true;
            ibtAdd.Enabled = true;
            ibtDelete.Enabled = true;
            ibtFind.Enabled = false;
        }
        // These reads need PageAccess to hold at least five characters, otherwise Substring
        // throws.
        string cFind = PageAccess.Substring(0, 1);
        string cAdd = PageAccess.Substring(1, 1);
        string cEdit = PageAccess.Substring(2, 1);
        string cDelete = PageAccess.Substring(3, 1);
        string cPrint = PageAccess.Substring(4, 1);
        if (cFind == "0") ibtFind.Enabled = false;
        if (cAdd == "0") ibtAdd.Enabled = false;
        if (cEdit == "0") ibtEdit.Enabled = false;
        if (cDelete == "0") ibtDelete.Enabled = false;
        if (cPrint == "0") ibtPrint.Enabled = false;
        // An empty result grid gives nothing to select, so the row actions go off.
        if (GVSearch.Rows.Count == 0 && divSearch.Visible == true)
        {
            ibtEdit.Enabled = false;
            ibtDelete.Enabled = false;
            ibtAttach.Enabled = false;
        }
        if (PageAccess.Length > 5)
        {
            if (PageAccess.Substring(5, 1) == "1")
            {
                ibtAttach.Enabled = false;
            }
        }
        SetMode(PageMode);
        // Falls back to search when the access string forbids the chosen mode. "F" never matches
        // these three checks, so the recursion goes at most one call deep.
        if (PageMode == "A" && cAdd == "0")
        {
            SetButtons("F");
            return;
        }
        if (PageMode == "E" && cEdit == "0")
        {
            SetButtons("F");
            return;
        }
        if (PageMode == "D" && cDelete == "0")
        {
            SetButtons("F");
            return;
        }

        // The Disable flags come after the mode and access rules, so they override both.
        if (DisableAdd == true)
        {
            ibtAdd.Enabled = false;
        }
        if (DisableEdit == true)
        {
                ibtEdit.Enabled = false;
        }
        if (DisableAttachment == true)
        {
            ibtAttach.Enabled = false;
        }
        if (DisableSave == true)
        {
            ibtSave.Enabled = false;
        }
        if (DisableDelete == true)
        {
            ibtDelete.Enabled = false;
        }
        if (DisablePrint == true)
        {
            ibtPrint.Enabled = false;
        }

        // Icons are set from the final Enabled state: ".png" when enabled, "Disable.png" when not.
        ibtAdd.ImageUrl = @"~/ToolBarIcon/CALVIVIOButtonAdd" + (ibtAdd.Enabled == true ? cColor.Trim() + ".png" : "Disable.png");
        ibtEdit.ImageUrl = @"~/ToolBarIcon/CALVIVIOButtonEdit" + (ibtEdit.Enabled == true ? cColor.Trim() + ".png" : "Disable.png");
        ibtSave.ImageUrl = @"~/ToolBarIcon/CALVIVIOButtonSave" + (ibtSave.Enabled == true ? cColor.Trim() + ".png" : "Disable.png");
        ibtAttach.ImageUrl = @"~/ToolBarIcon/CALVIVIOButtonAttach" + (ibtAttach.Enabled == true ? cColor.Trim() + ".png" : "Disable.png");
        ibtDelete.ImageUrl = @"~/ToolBarIcon/CALVIVIOButtonDelete" + (ibtDelete.Enabled == true ? cColor.Trim() + ".png" : "Disable.png");
        ibtFind.ImageUrl = @"~/ToolBarIcon/CALVIVIOButtonFind" + (ibtFind.Enabled == true ? cColor.Trim() + ".png" : "Disable.png");
        ibtPrint.ImageUrl = @"~/ToolBarIcon/CALVIVIOButtonPrint" + (ibtPrint.Enabled == true ? cColor.Trim() + ".png" : "Disable.png");
        ibtRefresh.ImageUrl = @"~/ToolBarIcon/CALVIVIOButtonRefresh" + (ibtRefresh.Enabled == true ? cColor.Trim() + ".png" : "Disable.png");
        ibtHelp.ImageUrl = @"~/ToolBarIcon/CALVIVIOButtonHelp" + (ibtHelp.Enabled == true ? cColor.Trim() + ".png" : "Disable.png");
        ibtExit.ImageUrl = @"~/ToolBarIcon/CALVIVIOButtonExit" + (ibtExit.Enabled == true ? cColor.Trim() + ".png" : "Disable.png");

    }
    /// <summary>
    /// Default label is " View... ". Locked keeps that label in modes A and E. The two import-log
    /// search codes blank the label in edit mode.
    /// </summary>
    protected void SetMode(string cMode)
    {
        lblMode.Text = " View... ";
        if (cMode == "A")
        {
            if (Locked == false)
                lblMode.Text = " Add... ";
        }
        else if (cMode == "E")
        {
            if (Locked == false)
                lblMode.Text = " Edit... ";
            if (SearchCode == "ImportDataLogSearch" || SearchCode == "ImportAlarmLogSearch")
                lblMode.Text = "";
        }
        else if (cMode == "F")
        {
            lblMode.Text = " Search... ";
        }
    }
    private void SetResizeScript()
    {
        System.Text.StringBuilder jsAdd = new System.Text.StringBuilder();
        jsAdd.Append("resizeHolder();");
    }
    /// <summary>
    /// Sets the Add button's onclick to a direct postback call for that button.
    /// </summary>
    private void SetButtonScript()
    {
        System.Text.StringBuilder jsAdd = new System.Text.StringBuilder();
        jsAdd.Append(Page.GetPostBackEventReference(ibtAdd));
        jsAdd.Append(";");
        ibtAdd.Attributes.Add("onclick", jsAdd.ToString());
    }
    /// <summary>
    /// Appends a "Detail" template column whose items use the HyperLink template, at 10% width and
    /// centered.
    /// </summary>
    private void BuildGridForTemplate()
    {
        TemplateField TempField = new TemplateField();
        TempField.ShowHeader = true;
        TempField.HeaderTemplate = new GridViewTemplate(DataControlRowType.Header, "Detail", "", "");
        TempField.ItemTemplate = new GridViewTemplate(DataControlRowType.DataRow, "Detail", "", "HyperLink");

        this.GVSearch.Columns.Add(TempField);
        this.GVSearch.Columns[this.GVSearch.Columns.Count - 1].ItemStyle.Width = Unit.Percentage(10);
        this.GVSearch.Columns[this.GVSearch.Columns.Count - 1].ItemStyle.HorizontalAlign = HorizontalAlign.Center;
    }
    /// <summary>
    /// Reads the configuration rows for SearchCode. Each row overwrites the hidden fields,
    /// MainTable, the saved query and the filter list, so with several rows the last one wins. Grid
    /// columns are only added while the grid holds fewer than three, so calling this on every
    /// postback does not duplicate them. Any exception is shown as an alert.
    /// </summary>
    private void SearchBuildGrid()
    {
        iERP_DataLayer objDataLayer = new iERP_DataLayer();
        System.Data.DataSet objDs = null;
        System.Data.SqlClient.SqlParameter[] arrParam = new System.Data.SqlClient.SqlParameter[1];
        arrParam[0] = new System.Data.SqlClient.SqlParameter("@SearchCode", System.Data.SqlDbType.VarChar, 50);
        arrParam[0].Value = SearchCode.ToString();
        try
        {
            objDs = objDataLayer.GetDataSet("ProjectSearch_ListData", arrParam);
            if (objDs.Tables[0].Rows.Count > 0)
            {
                for (int i = 0; i < objDs.Tables[0].Rows.Count; i++)
                {
                    hdnSearchName.Value = objDs.Tables[0].Rows[i]["SearchName"].ToString();
                    string strType = objDs.Tables[0].Rows[i]["SearchType"].ToString();
                    string strGridColumn = objDs.Tables[0].Rows[i]["SearchColumns"].ToString();
                    string strSearch = objDs.Tables[0].Rows[i]["SearchFilter"].ToString();
                    string strBound = objDs.Tables[0].Rows[i]["SearchBound"].ToString();
                    hdnSearchDelete.Value = objDs.Tables[0].Rows[i]["SearchDelete"].ToString();
                    hdnSearchKey.Value = objDs.Tables[0].Rows[i]["Searchkey"].ToString();
                    string strQuery = objDs.Tables[0].Rows[i]["SearchQuery"].ToString();
                    MainTable = objDs.Tables[0].Rows[i]["SearchTable"].ToString();
                    if (BookType == null || BookType == "")
                        BookType = MainTable;
                    // SearchQuery must look like "procedure#parameters". For example,
                    // "Item_Search#Code@VarChar@20=(txtSearch)" stores "Item_Search" as the query
                    // and the rest as the parameter list. A value without '#' throws on p[1],
                    // which ends in the catch below.
                    string[] p = strQuery.Split(new Char[] { '#' });
                    ViewState["SearchQuery"] = hdnSearchQuery.Value = p[0].ToString();
                    ViewState["SearchPara"] = hdnSearchPara.Value = p[1].ToString();
                    // The filter combo is rebuilt each time, with item 0 as the "Search Option"
                    // placeholder valued "0".
                    cmbSearch.Items.Clear();
                    cmbSearch.Items.Add("Search Option");
                    cmbSearch.Items[0].Value = "0";
                    // SearchFilter is a comma list of "field@label@type" entries. "Code@Item
                    // Code@T" adds an option with text "Item Code", value "Code" and a Type
                    // attribute of "T". The special entry "SHOWDATE@YES" (or another second part)
                    // toggles the date panel instead of adding an option.
                    String[] word = strSearch.Split(new Char[] { ',' });
                    int m = 0;
                    for (int x = 0; x < word.Length; x++)
                    {
                        string strsList = word[x].ToString();
                        String[] words = strsList.Split(new Char[] { '@' });
                        if (words[0].ToString().ToUpper().Trim() == "SHOWDATE")
                        {
                            if (words[1].ToString().ToUpper().Trim() == "YES")
                                pnlDate.Visible = true;
                            else
                                pnlDate.Visible = false;
                        }
                        else
                        {
                            cmbSearch.Items.Add(words[1].ToString());
                            // m counts only real options, so m + 1 skips the placeholder and never
                            // leaves gaps for SHOWDATE entries.
                            cmbSearch.Items[m + 1].Value = words[0].ToString();
                            cmbSearch.Items[m + 1].Attributes["Type"] = words[2].ToString();
                            m = m + 1;
                        }
                    }

                    // SearchColumns is a comma list of "field@header@format@width@align". Format D
                    // shows dd-MMM-yyyy, N a whole number and M two decimals. Width is a
                    // percentage, where 0 hides the column with the hiddencol class, and align is
                    // L, C or R. For example, "Amount@Amount@M@15@R" gives a 15% right-aligned
                    // column showing 12.5 as 12.50.
                    String[] hName = strGridColumn.Split(new Char[] { ',' });
                    // Columns already in the grid, from markup or an earlier pass, count toward
                    // this limit; at three or more, nothing is added.
                    if (this.GVSearch.Columns.Count < 3)
                    {
                        for (int j = 0; j < hName.Length; j++)
                        {
                            string strsList = hName[j].ToString();
                            String[] words = strsList.Split(new Char[] { '@' });
                            BoundField tFieldBound = new BoundField();
                            tFieldBound.DataField = words[0].ToString();
                            tFieldBound.SortExpression = words[0].ToString();
                            tFieldBound.HeaderText = words[1].ToString();
                            tFieldBound.HeaderStyle.CssClass = "DGR_HEADER";
                            tFieldBound.HeaderStyle.Width = Unit.Percentage(Convert.ToInt32(words[3].ToString()));
                            tFieldBound.HeaderStyle.Wrap = false;
                            tFieldBound.ReadOnly = true;
                            if (words[2].ToString().Trim().ToUpper() == "D")
                                tFieldBound.DataFormatString = "{0:dd-MMM-yyyy}";
                            else if (words[2].ToString().Trim().ToUpper() == "N")
                                tFieldBound.DataFormatString = "{0:0}";
                            else if (words[2].ToString().Trim().ToUpper() == "M")
                                tFieldBound.DataFormatString = "{0:0.00}";

                            this.GVSearch.Columns.Add(tFieldBound);
                            int nWidth = Convert.ToInt32(words[3].ToString());
                            string nAlignment = words[4].ToString();

                            this.GVSearch.Columns[this.GVSearch.Columns.Count - 1].HeaderStyle.CssClass = "DGR_HEADER";
                            this.GVSearch.Columns[this.GVSearch.Columns.Count - 1].ItemStyle.Width = Unit.Percentage(nWidth);
                            if (nWidth == 0)
                            {
                                this.GVSearch.Columns[this.GVSearch.Columns.Count - 1].ItemStyle.CssClass = "hiddencol";
                                this.GVSearch.Columns[this.GVSearch.Columns.Count - 1].HeaderStyle.CssClass = "hiddencol";
                            }
                            else if (nAlignment == "L")
                            {
                                this.GVSearch.Columns[this.GVSearch.Columns.Count - 1].ItemStyle.HorizontalAlign = HorizontalAlign.Left;
                            }
                            else if (nAlignment == "C")
                            {
                                this.GVSearch.Columns[this.GVSearch.Columns.Count - 1].ItemStyle.HorizontalAlign = HorizontalAlign.Center;
                            }
                            else if (nAlignment == "R")
                            {
                                this.GVSearch.Columns[this.GVSearch.Columns.Count - 1].ItemStyle.HorizontalAlign = HorizontalAlign.Right;
                            }
                        }
                    }
                    // Restores the previously chosen filter option from hdnSearchComboValue, which
                    // must hold a whole number.
                    if (Convert.ToInt32(hdnSearchComboValue.Value) <= cmbSearch.Items.Count)
                    {
                        cmbSearch.SelectedIndex = Convert.ToInt32(hdnSearchComboValue.Value);
                    }
                }
            }
            else
            {
                // No configuration rows: the no-record notice appears only while the search grid
                // is visible.
                if (divSearch.Visible)
                    GenFunction.NoRecordFound(this.Page);
            }
        }
        catch (Exception ex)
        {
            GenFunction.AlertUser(ex.Message.ToString(), this.Page);
        }
        finally
        {
            objDs = null;
            objDataLayer = null;
            arrParam = null;
        }
    }
    /// <summary>
    /// Binds the query result. An empty result shows a background image. Otherwise it restores the
    /// saved page index and rechecks every row whose key in cell 1 appears in hdnRecordKeys. Each
    /// row's checkbox is expected to be the second control of its first cell.
    /// </summary>
    private void SearchGridDataBind()
    {
        GVSearch.DataSource = SearchGridDataSource();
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
                    // Wrapping the list in commas makes the match whole-key. With keys "5,12" the
                    // text becomes ",5,12,", so a row with key "1" searches for ",1," and is not
                    // checked by mistake.
                    string recordKey = "," + hdnRecordKeys.Value + ",";
                    foreach (GridViewRow GV in GVSearch.Rows)
                    {
                        if (recordKey.IndexOf("," + GV.Cells[1].Text + ",") >= 0)
                        {
                            CheckBox c = ((CheckBox)GV.Cells[0].Controls[1]);
                            c.Checked = true;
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
    /// <summary>
    /// Stores the new page in a hidden field so later binds, including SearchGridDataBind's
    /// restore, reuse it.
    /// </summary>
    protected void SearchChangePage(object sender, System.Web.UI.WebControls.GridViewPageEventArgs e)
    {
        GVSearch.PageIndex = e.NewPageIndex;
        hdnSearchGridPageNo.Value = e.NewPageIndex.ToString();
        SearchGridDataBind();
        SetButtons("F");
    }
    /// <summary>
    /// Runs the search again and binds a sorted view of it. The selection is cleared because row
    /// positions change.
    /// </summary>
    protected void SearchSortRecords(object sender, System.Web.UI.WebControls.GridViewSortEventArgs e)
    {
        DataSet dtSearch = this.SearchGridDataSource();
        if (dtSearch != null)
        {
            RecordKey = "";
            hdnRecordKeys.Value = "";
            DataView dv = new DataView(dtSearch.Tables[0]);
            dv.Sort = this.SearchSortExpression(e);
            GVSearch.DataSource = dv;
            GVSearch.DataBind();
        }

    }
    /// <summary>
    /// Toggles the direction per column. The first click on "Code" returns "Code " (DataView
    /// ascending) and stores ASC; the next returns "Code DESC"; the next returns "Code ASC".
    /// Clicking another column clears the stored direction, so it starts ascending. The stored
    /// expression is lower-cased, so the column match ignores case.
    /// </summary>
    private string SearchSortExpression(GridViewSortEventArgs e)
    {
        string sortExpression = String.Empty;
        if ((ViewState["SortExpression"] != null) && !ViewState["SortExpression"].ToString().Equals(e.SortExpression.ToLower()))
        {
            ViewState["SortDirection"] = null;
        }
        if (ViewState["SortDirection"] != null)
        {
            if (ViewState["SortDirection"].ToString().Equals("ASC"))
            {
                sortExpression = "DESC";
                ViewState["SortDirection"] = "DESC";
            }
            else
            {
                sortExpression = "ASC";
                ViewState["SortDirection"] = "ASC";
            }
        }
        else
        {
            ViewState["SortDirection"] = "ASC";
        }

        ViewState["SortExpression"] = e.SortExpression.ToLower();
        return e.SortExpression + " " + sortExpression;
    }
    /// <summary>
    /// The reader is disposed in finally, so it is closed even when binding fails. A null reader,
    /// from a failed lookup, binds no rows.
    /// </summary>
    private void AttachDataBind()
    {
        SqlDataReader reader = AttachGridDataSource();
        GVAttach.DataSource = reader;
        try
        {
            GVAttach.DataBind();
            PanelAttachDocument.BackImageUrl = "";
            if (GVAttach.Rows.Count == 0)
            {
                PanelAttachDocument.BackImageUrl = "~/Images/GrigImage.PNG";
            }
        }
        catch (Exception ex)
        {
            GenFunction.AlertUser(ex.Message.ToString(), this.Page);
        }
        finally
        {
            if (reader != null) reader.Dispose();
        }
    }
    protected void btnAttachReset_Click(object sender, EventArgs e)
    {
        txtFileCaption.Text = "";
        this.SetButtons("F");
        ScriptManager.RegisterClientScriptBlock(this.Page, this.Page.GetType(), "jsCall", "ShowPnlAttach();", true);
    }
    /// <summary>
    /// Deletes each checked attachment in its own transaction. Cell 1 holds the attachment id,
    /// which is placed in hdnAttachId just before the delete call that receives the page. The label
    /// in cell 3 holds the stored file name. The file is removed only when the delete returned
    /// non-zero and the path resolves inside UploadDocuments, and the commit comes after the file
    /// removal.
    /// </summary>
    protected void btnAttachDelete_Click(object sender, EventArgs e)
    {
        iERP_DataLayer DataLayer = new iERP_DataLayer();
        foreach (GridViewRow GV in GVAttach.Rows)
        {
            CheckBox c = ((CheckBox)GV.Cells[0].Controls[1]);
            Label complabel = ((Label)GV.Cells[3].Controls[1]);
            if (c.Checked == true)
            {
                hdnAttachId.Value = GV.Cells[1].Text;
                string strFileName = complabel.Text;
                string strpath = MapPath(@"~/UploadDocuments/") + strFileName;
                DataLayer.DataBeginTran();
                long lngReturn = DataLayer.ExecuteDeleteData(DataLayer, this.Page, false, "AttachDocument_Delete");
                if (lngReturn != 0)
                {
                    if (IsInsideFolder(MapPath(@"~/UploadDocuments/"), strpath) && System.IO.File.Exists(strpath))
                    {
                        System.IO.File.Delete(strpath);
                    }
                    DataLayer.DataCommitTran();
                }
                else
                {
                    DataLayer.DataRollback();
                }
            }
        }
        // Resets the id afterwards, rebinds the attachment list and reopens the panel on the
        // client.
        hdnAttachId.Value = "0";
        AttachDataBind();
        this.SetButtons("F");
        ScriptManager.RegisterClientScriptBlock(this.Page, this.Page.GetType(), "jsCall", "ShowPnlAttach();", true);
    }    
    /// <summary>
    /// Adds one attachment for the selection. The caption must be non-empty, must not start with a
    /// dot (".pdf" leaves psplit[0] empty), and must not fail the IsServerFile check. Only the
    /// first checked search row gates the work, and the break ends the loop there. The keys
    /// themselves come from hdnRecordKeys, not from that row.
    /// </summary>
    protected void btnAttachSave_Click(object sender, EventArgs e)
    {
        long lngReturn = 0;
        string strMessage = "";
        iERP_DataLayer DataLayer = new iERP_DataLayer();
        System.Data.SqlClient.SqlParameter[] arrParam;
        string strFileName = "";
        string FileName = txtFileCaption.Text;
        string[] psplit = FileName.Split(new Char[] { '.' });
        if (txtFileCaption.Text == string.Empty || psplit[0] == string.Empty || GenFunction.IsServerFile(FileName))
        {
            GenFunction.AlertUser("Please Select File....", this.Page);
            return;
        }
        else
        {
            foreach (GridViewRow GV in GVSearch.Rows)
            {
                CheckBox c = ((CheckBox)GV.Cells[0].Controls[1]);
                if (c.Checked == true)
                {
                    RecordKey = CollectRecordKeys();
                    if (RecordKey.Trim() != "")
                    {
                        DataLayer.DataBeginTran();
                        // The output parameters ReturnMessage and ReturnId come back through
                        // ExecuteSP's ref arguments. A returned id of 0 means the insert failed
                        // and its message is shown.
                        arrParam = new System.Data.SqlClient.SqlParameter[10];
                        arrParam[0] = new System.Data.SqlClient.SqlParameter("@AttachId", System.Data.SqlDbType.BigInt);
                        arrParam[1] = new System.Data.SqlClient.SqlParameter("@TableName", System.Data.SqlDbType.NVarChar, 100);
                        arrParam[2] = new System.Data.SqlClient.SqlParameter("@BookType", System.Data.SqlDbType.NVarChar, 2);
                        arrParam[3] = new System.Data.SqlClient.SqlParameter("@BookId", System.Data.SqlDbType.BigInt);
                        arrParam[4] = new System.Data.SqlClient.SqlParameter("@DocumentId", System.Data.SqlDbType.BigInt);
                        arrParam[5] = new System.Data.SqlClient.SqlParameter("@DocumentDetailId", System.Data.SqlDbType.BigInt);
                        arrParam[6] = new System.Data.SqlClient.SqlParameter("@FileCaption", System.Data.SqlDbType.NVarChar, 100);
                        arrParam[7] = new System.Data.SqlClient.SqlParameter("@FileName", System.Data.SqlDbType.NVarChar, 4000);
                        arrParam[8] = new System.Data.SqlClient.SqlParameter("@ReturnMessage", System.Data.SqlDbType.VarChar, 100);
                        arrParam[8].Direction = ParameterDirection.Output;
                        arrParam[9] = new System.Data.SqlClient.SqlParameter("@ReturnId", System.Data.SqlDbType.BigInt);
                        arrParam[9].Direction = ParameterDirection.Output;
                        // Stored name is table-key-caption. For example, table "Orders", key "42"
                        // and caption "Invoice.pdf" give "Orders-42-Invoice.pdf", while
                        // FileCaption receives "Invoice", the text before the first dot.
                        strFileName = MainTable + "-" + RecordKey + "-" + txtFileCaption.Text;
                        arrParam[0].Value = 0;
                        arrParam[1].Value = MainTable;
                        arrParam[2].Value = "";
                        arrParam[3].Value = 0;
                        arrParam[4].Value = RecordKey;
                        arrParam[5].Value = 0;
                        arrParam[6].Value = psplit[0];
                        arrParam[7].Value = strFileName;
                        arrParam[8].Value = "";
                        arrParam[9].Value = "0";
                        try
                        {
                            DataLayer.ExecuteSP("AttachDocument_Manage", arrParam, ref strMessage, ref lngReturn);
                            if (lngReturn == 0)
                            {
                                GenFunction.AlertUser(strMessage, this.Page);
                                DataLayer.DataRollback();
                                this.SetButtons("F");
                                return;
                            }
                            else
                            {
                                // The upload happens inside the open transaction. If no file was
                                // written (img is 0), the row is rolled back, so no database
                                // record outlives a missing file; the commit comes only after a
                                // successful save.
                                UPLoadImage(RecordKey, strFileName);
                                if (img == 0)
                                {
                                    GenFunction.AlertUser(string.Concat("Please ReSelect File...."), this.Page);
                                    DataLayer.DataRollback();
                                    this.SetButtons("F");
                                    return;
                                }
                                else
                                {
                                    DataLayer.DataCommitTran();
                                    txtFileCaption.Text = "";
                                    ImgTL.Focus();
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            GenFunction.AlertUser(ex.Message.ToString(), this.Page);
                            DataLayer.DataRollback();
                            this.SetButtons("F");
                            return;
                        }
                        finally
                        {
                            arrParam = null;
                            DataLayer = null;
                        }
                    }
                    AttachDataBind();

                    break;
                }
            }

        }
        this.SetButtons("F");
        // Set only when the method reaches its end, not on the early returns for a bad caption, a
        // failed insert or a failed upload.
        hdnAttachFlag.Value = "1";
    }

    /// <summary>
    /// Writes the posted file to UploadDocuments under the given name, but only when the target
    /// path resolves inside that folder, and records the result in img. Any exception is shown as
    /// an alert and leaves img at 0.
    /// </summary>
    private void UPLoadImage(string RecordKey, string strFileName)
    {

        string strpath = MapPath(@"~/UploadDocuments\");
        if ((this.ImgTL.Value != null))
        {
            try
            {
                int nPointPos = Strings.InStrRev(this.ImgTL.PostedFile.FileName, ".", -1, CompareMethod.Binary);
                string strFileExt = GenFunction.Mid(this.ImgTL.PostedFile.FileName, nPointPos);
                string strTargetPath = strpath + strFileName;
                if (IsInsideFolder(strpath, strTargetPath))
                {
                    ImgTL.PostedFile.SaveAs(Path.GetFullPath(strTargetPath));
                    img = 1;
                }
                else
                {
                    img = 0;
                }
            }
            catch (Exception ex)
            {
                GenFunction.AlertUser(ex.Message, this.Page);
                img = 0;
            }
        }
        else
        {
            strFileName = null;
            img = 0;
        }
    }
    /// <summary>
    /// Resolves both paths and adds a trailing separator to the folder, so "UploadDocuments2" does
    /// not count as inside "UploadDocuments". The comparison ignores case. For example,
    /// "C:\site\UploadDocuments\..\web.config" resolves to "C:\site\web.config" and gives false.
    /// Any exception, such as illegal path characters, also gives false.
    /// </summary>
    private static bool IsInsideFolder(string strFolder, string strPath)
    {
        try
        {
            string strBase = Path.GetFullPath(strFolder);
            if (!strBase.EndsWith(Path.DirectorySeparatorChar.ToString()))
                strBase += Path.DirectorySeparatorChar;
            return Path.GetFullPath(strPath).StartsWith(strBase, StringComparison.OrdinalIgnoreCase);
        }
        catch
        {
            return false;
        }
    }
    /// <summary>
    /// Builds the EXEC text with single quotes doubled, so a table named O'Brien is sent as
    /// 'O''Brien'. Returns an open reader that the caller must dispose, or null after an alert on
    /// failure.
    /// </summary>
    private SqlDataReader AttachGridDataSource()
    {
        iERP_DataLayer objDataLayer = new iERP_DataLayer();
        SqlDataReader objDs = null;
        string sqlAttach = "Execute AttachDocument_Search " + "'" + MainTable.Replace("'", "''") + "','" + RecordKey.ToString().Replace("'", "''") + "'";
        try
        {
            objDs = objDataLayer.GetDataReader(sqlAttach);
            if (objDs.HasRows == true)
            {
            }
        }
        catch (Exception ex)
        {
            GenFunction.AlertUser(GenFunction.ReplaceASC(ex.Message), this.Page);
        }
        return objDs;
    }
    /// <summary>
    /// Runs the configured search. SearchPara is a comma list of "name@type@size=token". Each token
    /// is swapped for the live filter where one applies, resolved through GetSqlValue, and date
    /// parameters are reformatted. The parameter values are also recorded in hdnSearchValue for
    /// printing. The stored query then runs, the pager is configured and the record count label is
    /// set.
    /// </summary>
    private DataSet SearchGridDataSource()
    {

        System.Data.DataSet objDs = new System.Data.DataSet();
        iERP_DataLayer objDataLayer = new iERP_DataLayer();
        string strParamNames = Convert.ToString(ViewState["SearchPara"]);
        string[] lsarrNames = strParamNames.Split(new Char[] { ',' });
        System.Data.SqlClient.SqlParameter[] arrParam = new System.Data.SqlClient.SqlParameter[lsarrNames.Length];
        for (int i = 0; i < lsarrNames.Length; i++)
        {
            String[] lsarrVal = lsarrNames[i].ToString().Split(new Char[] { '=' });
            String[] lsarrParam = lsarrVal[0].ToString().Split(new Char[] { '@' });
            String strArg = "";
            strArg = lsarrVal[1].ToString();

            // hdnSearchTextValue holds the search text wrapped in braces, so a length over 2 means
            // at least one character was typed. For example, "abc" is stored as "{abc}" (length 5)
            // and replaces (txtSearch), but only for the parameter whose name matches the chosen
            // filter option.
            if (hdnSearchTextValue.Value != null && hdnSearchcmbSearchValue.Value.ToString() == lsarrParam[0].ToString() && hdnSearchTextValue.Value.ToString().Length > 2)
            {
                if (strArg == "(txtSearch)")
                    strArg = hdnSearchTextValue.Value.ToString();
            }
            if (hdnSearchcmbValue.Value != null && hdnSearchcmbValue.Value.ToString().Length > 2)
            {
                if (strArg == "(cmbStatus)")
                    strArg = hdnSearchcmbValue.Value.ToString();
            }
            if (hdnSearchdllValue.Value != null && hdnSearchdllValue.Value.ToString().Length > 2)
            {
                if (strArg == "(ddlStatus)")
                    strArg = hdnSearchdllValue.Value.ToString();
            }
            if (lsarrParam[2].ToString() == "0")
            {
                // A size of "0" creates the parameter without a length; any other value must parse
                // as an integer size.
                arrParam[i] = new System.Data.SqlClient.SqlParameter("@" + lsarrParam[0].ToString().Trim(), GetSqlDbType(lsarrParam[1].ToString()));
            }
            else
            { 
                arrParam[i] = new System.Data.SqlClient.SqlParameter("@" + lsarrParam[0].ToString().Trim(), GetSqlDbType(lsarrParam[1].ToString()), Convert.ToInt32(lsarrParam[2].ToString()));
            }
            // Reached only when no substitution happened above, because "{abc}" no longer equals
            // "(txtsearch)". The parameter for the selected option then reads the txtSearch
            // control directly, and every other (txtSearch) parameter gets an empty string.
            if (strArg.Trim().ToLower() == "(txtsearch)")
            {
                if (lsarrParam[0].Trim().ToLower() == cmbSearch.SelectedValue.Trim().ToLower())
                {
                    arrParam[i].Value = GetSqlValue(strArg);
                }
                else
                {
                    arrParam[i].Value = "";
                }
            }
            else
            {
            arrParam[i].Value = GetSqlValue(strArg);

                // Non-empty date values, whether from the from/to date tokens or any parameter
                // whose DbType name begins with DATE, are reparsed and sent as "dd/MM/yyyy HH:mm".
                if (strArg.Trim().ToUpper() == "(TXTFROMDATE)" && arrParam[i].Value.ToString().Trim() != string.Empty)
                {
                    arrParam[i].Value = System.Convert.ToDateTime(arrParam[i].Value).ToString("dd/MM/yyyy HH:mm");
                }
                else if (strArg.Trim().ToUpper() == "(TXTTODATE)" && arrParam[i].Value.ToString().Trim() != string.Empty)
                {
                    arrParam[i].Value = System.Convert.ToDateTime(arrParam[i].Value).ToString("dd/MM/yyyy HH:mm");
                }
                else if (arrParam[i].DbType.ToString().ToUpper().Substring(0, 4) == "DATE" && arrParam[i].Value.ToString().Trim() != string.Empty)
                {
                    arrParam[i].Value = System.Convert.ToDateTime(arrParam[i].Value).ToString("dd/MM/yyyy HH:mm");
                }
            }
        }
        try
        {
            // Parameters created here keep the default Current source version, so each value is
            // wrapped in pipes and joined by '~'. For example, values "abc" and "10" give
            // "|abc|~|10|". SetReportQuery and the print URL reuse this string.
            hdnSearchValue.Value = "";
            for (int p = 0; p < arrParam.Length; p++)
            {
                if (hdnSearchValue.Value.Trim().ToString() != string.Empty)
                    hdnSearchValue.Value += "~";

                if (arrParam[p].SourceVersion.ToString().ToLower() == "current")
                {
                    hdnSearchValue.Value += "|" + arrParam[p].Value.ToString() + "|";
                }
                else
                {
                    hdnSearchValue.Value += arrParam[p].Value.ToString();
                }
            }
            lblRecCount.Text = "0";
            objDs = objDataLayer.GetDataSet(Convert.ToString(ViewState["SearchQuery"]), arrParam);
            if (objDs.Tables[0].Rows.Count > 0)
            {
                this.GVSearch.PageSize = Convert.ToInt32(txtGridPageSize.Text.ToString());
                this.GVSearch.PagerSettings.Mode = PagerButtons.NumericFirstLast;
                this.GVSearch.PagerSettings.Position = PagerPosition.Bottom;
                this.GVSearch.PagerStyle.BackColor = System.Drawing.Color.Silver;
                this.GVSearch.PagerSettings.FirstPageImageUrl = "~/Images/recordtop.png";
                this.GVSearch.PagerSettings.LastPageImageUrl = "~/Images/recordbottom.png";
                lblRecCount.Text = objDs.Tables[0].Rows.Count.ToString(); 
            }
            else
            {
                // A non-empty hdnAddClick suppresses the no-record notice once and is then
                // cleared.
                if (divSearch.Visible && hdnAddClick.Value == "")
                    GenFunction.NoRecordFound(this.Page);
                hdnAddClick.Value = "";
            }
        }
        catch (Exception ex)
        {
            GenFunction.AlertUser(ex.Message.ToString(), this.Page);
        }
        finally
        {
            arrParam = null;
            objDataLayer = null;
        }
        return objDs;
    }
    /// <summary>
    /// Resolves a parameter token by its first character: |name| reads the session, [name] the
    /// query string, (name) a control's value, {text} a literal, &lt;name&gt; view state, and
    /// anything else passes through unchanged. Every ':' in the result then becomes ',', so "{a:b}"
    /// yields "a,b". An empty token throws on Substring.
    /// </summary>
    public string GetSqlValue(String DataValue)
    {
        string strReturn = "";
        string strValue = DataValue;
        switch (DataValue.Substring(0, 1))
        {
            case "|":
                strValue = strValue.Replace("|", "");
                strReturn = Session[strValue].ToString();
                break;
            case "[":
                strValue = strValue.Replace("[", "");
                strValue = strValue.Replace("]", "");
                strReturn = Request.QueryString[strValue].ToString();

                break;
            case "(":
                strValue = strValue.Replace("(", "");
                strValue = strValue.Replace(")", "");
                // Page.FindControl only sees top-level names, so GenFunction.FindAllControl is
                // tried when it finds nothing. Types are matched exactly, so a control of any
                // other type yields an empty string, and a RadioButton yields its Text rather than
                // its checked state.
                Control c = this.Page.FindControl(strValue);
                if (c != null)
                {
                    if (c.GetType() == typeof(TextBox))
                    {
                        strReturn = ((TextBox)c).Text;
                    }
                    else if (c.GetType() == typeof(HiddenField))
                    {
                        strReturn = ((HiddenField)c).Value;
                    }
                    else if (c.GetType() == typeof(DropDownList))
                    {
                        strReturn = ((DropDownList)c).SelectedItem.Value;
                    }
                    else if (c.GetType() == typeof(RadioButtonList))
                    {
                        strReturn = ((RadioButtonList)c).SelectedValue;
                    }
                    else if (c.GetType() == typeof(RadioButton))
                    {
                        strReturn = ((RadioButton)c).Text;
                    }
                    else if (c.GetType() == typeof(CheckBox))
                    {
                        strReturn = ((CheckBox)c).Checked.ToString();
                    }
                    else if (c.GetType() == typeof(CheckBoxList))
                    {
                        strReturn = ((CheckBoxList)c).SelectedValue;
                    }
                }
                else
                {
                    Control c1 = GenFunction.FindAllControl(this.Page, strValue);
                    if (c1 != null)
                    {
                        if (c1.GetType() == typeof(TextBox))
                        {
                            strReturn = ((TextBox)c1).Text;
                        }
                        else if (c1.GetType() == typeof(HiddenField))
                        {
                            strReturn = ((HiddenField)c1).Value;
                        }
                        else if (c1.GetType() == typeof(DropDownList))
                        {
                            strReturn = ((DropDownList)c1).SelectedItem.Value;
                        }
                        else if (c1.GetType() == typeof(RadioButtonList))
                        {
                            strReturn = ((RadioButtonList)c1).SelectedValue;
                        }
                        else if (c1.GetType() == typeof(RadioButton))
                        {
                            strReturn = ((RadioButton)c1).Text;
                        }
                        else if (c1.GetType() == typeof(CheckBox))
                        {
                            strReturn = ((CheckBox)c1).Checked.ToString();
                        }
                        else if (c1.GetType() == typeof(CheckBoxList))
                        {
                            strReturn = ((CheckBoxList)c1).SelectedValue;
                        }
                    }
                }
                break;
            case "{":
                strValue = strValue.Replace("{", "");
                strValue = strValue.Replace("}", "");
                strReturn = strValue;
                break;
            case "<":
                strValue = strValue.Replace("<", "");
                strValue = strValue.Replace(">", "");
                // A missing key gives null here, which makes the Replace below throw.
                strReturn = (string)ViewState[strValue];
                break;
            default:
                strReturn = strValue;
                break;
        }
        strReturn = strReturn.Replace(":", ",");
        return strReturn;
    }
    /// <summary>
    /// Matches type names without regard to case or surrounding spaces. Any name not listed, such
    /// as INT or DECIMAL, maps to VarChar, so the initial BigInt value is always replaced.
    /// </summary>
    public System.Data.SqlDbType GetSqlDbType(string DataType)
    {
        System.Data.SqlDbType dbType = System.Data.SqlDbType.BigInt;
        switch (DataType.Trim().ToUpper())
        {
            case "TINYINT":
                dbType = System.Data.SqlDbType.TinyInt;
                break;
            case "BIGINT":
                dbType = System.Data.SqlDbType.BigInt;
                break;
            case "VARCHAR":
                dbType = System.Data.SqlDbType.VarChar;
                break;
            case "NVARCHAR":
                dbType = System.Data.SqlDbType.NVarChar;
                break;
            case "DATETIME":
                dbType = System.Data.SqlDbType.DateTime;
                break;
            case "SMALLINT":
                dbType = System.Data.SqlDbType.SmallInt;
                break;
            default:
                dbType = System.Data.SqlDbType.VarChar;
                break;
        }
        return dbType;
    }
    /// <summary>
    /// Lets the host reapply the current mode, for instance after changing Locked or a Disable
    /// flag.
    /// </summary>
    public void RefreshToolBar()
    {
        this.SetButtons(PageMode);
    }
    /// <summary>
    /// Captures the chosen filter field and the search text in braces, which GetSqlValue treats as
    /// a literal, then binds. Any failure, such as an empty cmbSearch with no selected item, leaves
    /// the grid unbound without an alert.
    /// </summary>
    private void SearchRefresh()
    {
        try
        {
            hdnSearchcmbSearchValue.Value = cmbSearch.SelectedItem.Value;
            hdnSearchTextValue.Value = "{" + txtSearch.Text.Trim() + "}";
            SearchGridDataBind();
        }
        catch
        { }
    }
    /// <summary>
    /// Adds hover highlighting to rows. When the Edit button is visible and the third access
    /// character is "1", it also adds a double-click script that receives the row's index on the
    /// current page. Rows with index -1 get only the hover scripts.
    /// </summary>
    protected void SearchRowDataBound(object sender, GridViewRowEventArgs e)
    {
        try
        {
            if (e.Row.RowType == DataControlRowType.DataRow ||
                  e.Row.RowType == DataControlRowType.Separator)
            {
                e.Row.Attributes["onmouseover"] = "HighLightRow(this, true);";
                e.Row.Attributes["onmouseout"] = "HighLightRow(this, false);";
                int i = e.Row.RowIndex;
                if (i == -1) return;
                if (ibtEdit.Visible == true && PageAccess.Substring(2, 1) == "1")
                {
                    e.Row.Attributes["ondblclick"] = "editDblclickRow(" + i + ");";

                    e.Row.ToolTip = "DoubleClick To Edit...";
                    e.Row.Style.Add("cursor", "pointer");
                }
            }
          
        }
        catch
        {
            throw;
        }
    }
    /// <summary>
    /// Returns the comma-separated keys as the page last posted them in hdnRecordKeys.
    /// </summary>
    private string CollectRecordKeys()
    {
        return hdnRecordKeys.Value;
    }

    #endregion

    #region Print and Export

    /// <summary>
    /// Clears the cached report document in the session before building the report URL.
    /// </summary>
    protected void btnPrintReport_Click(object sender, EventArgs e)
    {
        Session["reportDocument"] = null;
        this.OnPrintReport();
        this.SetButtons("F");
        ScriptManager.RegisterClientScriptBlock(this.Page, this.Page.GetType(), "jsCall", "ShowPnlPrint();", true);
    }
    /// <summary>
    /// Loads the chosen report's procedure, parameter list and source into hidden fields. It opens
    /// the report file to read its paper size and orientation, then syncs the printer, page-size,
    /// orientation and output controls. Errors are swallowed, and SetReportQuery always runs in
    /// finally.
    /// </summary>
    protected void lbxReports_SelectedIndexChanged(object sender, EventArgs e)
    {
        lblReportSize.Text = "";
        lblReportOrientation.Text = "";
        if (lbxReports.SelectedIndex >= 0)
        {
            CrystalDecisions.Web.CrystalReportSource crpReport = new CrystalDecisions.Web.CrystalReportSource();
            iERP_DataLayer objData = new iERP_DataLayer();
            DataSet objTable = null;
            string strsql = "";
            hdnreportQuery.Value = "";
            hdnreportPara.Value = "";
            hdnreportFrom.Value = "";
            try
            {
                // Quotes in the report id are doubled before it is placed inside the EXEC text.
                strsql = "Execute ProjectReports_ListData " + "'" + lbxReports.SelectedValue.ToString().Replace("'", "''") + "'";
                objTable = objData.GetDataSetSql(strsql);
                if (objTable.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < objTable.Tables[0].Rows.Count; i++)
                    {
                        hdnreportQuery.Value = objTable.Tables[0].Rows[i]["ReportProcedure"].ToString();
                        hdnreportPara.Value = objTable.Tables[0].Rows[i]["ReportValue"].ToString();
                        hdnreportFrom.Value = objTable.Tables[0].Rows[i]["ReportFrom"].ToString();
                        crpReport.Report.FileName = "~/" + objTable.Tables[0].Rows[i]["ReportPathname"].ToString() + "/" + objTable.Tables[0].Rows[i]["ReportFilename"].ToString();

                        crpReport.ReportDocument.Refresh();
                        // The paper-size enum name loses its "Paper" prefix, so a value named
                        // PaperA4 shows as "A4", the text later matched in cmbPageSize.
                        lblReportSize.Text = (crpReport.ReportDocument.PrintOptions.PaperSize).ToString().Replace("Paper", "");
                        lblReportOrientation.Text = (crpReport.ReportDocument.PrintOptions.PaperOrientation).ToString();

                        int cmbIndex = cmbPrinters.SelectedIndex;
                        this.FillObject.SetObjectText(this.cmbPrinters, crpReport.ReportDocument.PrintOptions.PrinterName.ToString());
                        // A changed printer selection reloads the page sizes for that printer;
                        // otherwise only the size is reselected in the current list.
                        if (cmbPrinters.SelectedIndex != cmbIndex)
                        {
                            this.cmbPrinters_SelectedIndexChanged(null, null);
                        }
                        else
                        {
                            if (cmbPageSize.Items.Count > 0)
                                this.FillObject.SetObjectText(this.cmbPageSize, lblReportSize.Text);
                        }

                        rltOrientation.SelectedIndex = 0;
                        // Orientation index 1 is chosen when the name starts with "L", as in
                        // Landscape; anything else keeps index 0.
                        if (lblReportOrientation.Text.Substring(0, 1) == "L")
                        {
                            rltOrientation.SelectedIndex = 1;
                        }

                        switch (objTable.Tables[0].Rows[i]["ReportOutPut"].ToString().Trim().ToUpper())
                        {
                            case "PDF":
                                rbtPDF.Checked = true;
                                break;
                            case "DOC":
                                rbtDOC.Checked = true;
                                break;
                            case "XLS":
                                rbtXLS.Checked = true;
                                break;
                            default:
                                rbtRPT.Checked = true;
                                break;
                        }

                    }

                }

            }
            catch
            {
            }
            finally
            {
                objTable = null;
                objData = null;
                SetReportQuery();
            }


        }
        // Programmatic calls pass a null sender and skip reopening the print panel.
        if (sender != null)
        {
            ScriptManager.RegisterClientScriptBlock(this.Page, this.Page.GetType(), "jsCall", "ShowPnlPrint();", true);
        }
    }
    /// <summary>
    /// Rebuilds hdnreportQuery from the hdnreportPara list, with entries joined by '~'. The names
    /// hdnSearchValue, hdnRecordKeys and hdnRecordRows copy those hidden values, so keys "5,12"
    /// become "|5~12|". Other size-"0" entries add their raw value only when they are the selected
    /// filter. Sized entries are pipe-wrapped when selected or when the token contains "hdn", and
    /// "||" otherwise. Single quotes finally become '^'.
    /// </summary>
    private void SetReportQuery()
    {
        // The field held the report procedure name until now; from here on it carries the
        // parameter values instead.
        hdnreportQuery.Value = "";
        string strParamNames = hdnreportPara.Value.ToString();
        string[] lsarrNames = strParamNames.Split(new Char[] { ',' });
        for (int i = 0; i < lsarrNames.Length; i++)
        {
            String[] lsarrVal = lsarrNames[i].ToString().Split(new Char[] { '=' });
            String[] lsarrParam = lsarrVal[0].ToString().Split(new Char[] { '@' });
            String strArg = "";
            strArg = lsarrVal[1].ToString();
            if (hdnSearchTextValue.Value != null && hdnSearchcmbSearchValue.Value.ToString() == lsarrParam[0].ToString() && hdnSearchTextValue.Value.ToString().Length > 2)
            {
                if (strArg == "(txtSearch)")
                    strArg = hdnSearchTextValue.Value.ToString();

            }
            if (hdnSearchcmbValue.Value != null && hdnSearchcmbValue.Value.ToString().Length > 2)
            {
                if (strArg == "(cmbStatus)")
                    strArg = hdnSearchcmbValue.Value.ToString();
            }
            if (hdnSearchdllValue.Value != null && hdnSearchdllValue.Value.ToString().Length > 2)
            {
                if (strArg == "(ddlStatus)")
                    strArg = hdnSearchdllValue.Value.ToString();
            }

            if (hdnreportQuery.Value.Trim().ToString() != string.Empty)
                hdnreportQuery.Value += "~";

            if (lsarrParam[0].ToLower() == "hdnsearchvalue")
            {
                hdnreportQuery.Value += hdnSearchValue.Value;
            }
            else if (lsarrParam[0].ToLower() == "hdnrecordkeys")
            {
                hdnreportQuery.Value += "|" + hdnRecordKeys.Value.Replace(",", "~") + "|";
            }
            else if (lsarrParam[0].ToLower() == "hdnrecordrows")
            {
                hdnreportQuery.Value += "|" + hdnRecordRows.Value.Replace(",", "~") + "|";
            }
            else if (lsarrParam[2].ToString() == "0")
            {
                if (cmbSearch.SelectedItem.Value.ToLower() == lsarrParam[0].ToLower())
                {
                    hdnreportQuery.Value += GetSqlValue(strArg);
                }
                else
                {
                    hdnreportQuery.Value += "";
                }
            }
            else
            {
                if (cmbSearch.SelectedItem.Value.ToLower() == lsarrParam[0].ToLower() || strArg.Contains("hdn"))
                {
                    hdnreportQuery.Value += "|" + GetSqlValue(strArg) + "|";
                }
                else
                {
                    hdnreportQuery.Value += "||";
                }
            }
        }
        hdnreportQuery.Value = hdnreportQuery.Value.Replace("'", "^");
    }
    // The values of the report's parameters for reports read by column (ReportFrom "C"), separated
    // by ';', quoted text written as |...| and commas as ~.
    private void SetReportColumnQuery()
    {
        // Quotes are doubled before commas become '~'. For example, a sized parameter with value
        // "a,b" gives "|a~b|", while a size-"0" one gives "a~b".
        hdnreportColumnQuery.Value = "";
        if (hdnreportPara.Value.Trim() == string.Empty)
            return;
        string[] lsarrNames = hdnreportPara.Value.ToString().Split(new Char[] { ',' });
        for (int i = 0; i < lsarrNames.Length; i++)
        {
            String[] lsarrVal = lsarrNames[i].ToString().Split(new Char[] { '=' });
            String[] lsarrParam = lsarrVal[0].ToString().Split(new Char[] { '@' });
            string strValue = GetSqlValue(lsarrVal[1].ToString()).Replace("'", "''").Replace(",", "~");
            if (i > 0)
                hdnreportColumnQuery.Value += ";";
            hdnreportColumnQuery.Value += lsarrParam[2].ToString() == "0" ? strValue : "|" + strValue + "|";
        }
    }
    protected void cmbPrinters_SelectedIndexChanged(object sender, EventArgs e)
    {
        string StrUserName = System.Security.Principal.WindowsIdentity.GetCurrent().Name.ToString();
        string[] psplit = StrUserName.Split(new Char[] { '\\' });
        string strPrinter = "";
        for (int j = 0; j < psplit.Length; j++)
        {
            if (strPrinter.Trim() != "")
                strPrinter += "||";

            strPrinter += psplit[j].ToString();
      
        }
        FillObject.FillDropDown("PrinterMaster_PaperSize", "OwnerName@NVarchar@100=" + strPrinter + "~PrinterName@NVarchar@100=" + cmbPrinters.SelectedItem.Text, this.cmbPageSize,"");
        if (cmbPageSize.Items.Count > 0)
            FillObject.SetObjectText(cmbPageSize, lblReportSize.Text);
        if (sender != null)
        {
            ScriptManager.RegisterClientScriptBlock(this.Page, this.Page.GetType(), "jsCall", "ShowPnlPrint();", true);
        }
    }
    /// <summary>
    /// Recomputes both report queries and redirects to ReportViewer.aspx with everything in the
    /// query string. RND (0 to 999) varies the URL between requests. The from/to date boxes and the
    /// copies box must parse, or Convert throws. The session values BusinessUnitId, BranchId and
    /// BranchName must exist, while BusinessUnitName may be missing. Values are appended as they
    /// stand, so the viewer receives the ~, | and ^ markers built above.
    /// </summary>
    private void OnPrintReport()
    {
        SetReportQuery();
        SetReportColumnQuery();
        Random rndNo = new Random();
        int nRnd = rndNo.Next(0, 1000);
        string strReportPathFile = "";
        strReportPathFile += "../ReportViewer.aspx";
        strReportPathFile = strReportPathFile + "?RND=" + nRnd.ToString();
        strReportPathFile = strReportPathFile + "&REPORTID=" + lbxReports.SelectedItem.Value.ToString();
        strReportPathFile = strReportPathFile + "&REPORTQUERY=" + hdnreportQuery.Value.ToString();
        strReportPathFile = strReportPathFile + "&REPORTCOLUMNQUERY=" + hdnreportColumnQuery.Value.ToString();
        strReportPathFile = strReportPathFile + "&REPORTFROMDATE=" + System.Convert.ToDateTime(txtFromDate.Text).ToString("dd/MM/yyyy HH:mm");
        strReportPathFile = strReportPathFile + "&REPORTTODATE=" + System.Convert.ToDateTime(txtToDate.Text).ToString("dd/MM/yyyy HH:mm");
        strReportPathFile = strReportPathFile + "&RECORDKEYS=" + RecordKey.ToString();
        strReportPathFile = strReportPathFile + "&SEARCHVALUE=" + hdnSearchValue.Value.ToString();
        strReportPathFile = strReportPathFile + "&PRINTERNAME=";
        strReportPathFile = strReportPathFile + "&PAPERSIZE=";
        strReportPathFile = strReportPathFile + "&ORIENTATION=" + rltOrientation.SelectedValue.ToString();
        strReportPathFile = strReportPathFile + "&NOCOPIES=" + Convert.ToInt16(txtNoOfCopies.Text.ToString());
        strReportPathFile = strReportPathFile + "&COLLATE=" + chkCollate.Checked;
        strReportPathFile = strReportPathFile + "&PRINTMODE=" + chkPrintMode.Checked;
        strReportPathFile = strReportPathFile + "&STATUS=";
        if (rbtPDF.Checked == true)
        {
            strReportPathFile = strReportPathFile + "&PRINTOUTPUT=PDF";
        }
        else if (rbtDOC.Checked == true)
        {
            strReportPathFile = strReportPathFile + "&PRINTOUTPUT=DOC";
        }
        else if (rbtXLS.Checked == true)
        {
            strReportPathFile = strReportPathFile + "&PRINTOUTPUT=XLS";
        }
        else
        {
            strReportPathFile = strReportPathFile + "&PRINTOUTPUT=RPT";
        }
        strReportPathFile = strReportPathFile + "&BUSINESSUNITIDS=" + Session["BusinessUnitId"].ToString();
        strReportPathFile = strReportPathFile + "&BRANCHIDS=" + Session["BranchId"].ToString();
        strReportPathFile = strReportPathFile + "&BOOKIDS=" + BookID.ToString();
        strReportPathFile = strReportPathFile + "&BUSINESSUNITNAME=" + Convert.ToString(Session["BusinessUnitName"]);
        strReportPathFile = strReportPathFile + "&BRANCHNAME=" + Session["BranchName"].ToString();
        strReportPathFile = strReportPathFile + "&BOOKNAME=" + BookName.ToString();
        strReportPathFile = strReportPathFile + "&REPEATHEADER=0";
        strReportPathFile = strReportPathFile + "&REPORTCOMMENTS=";

        Response.Redirect(strReportPathFile);
    }

    /// <summary>
    /// Walks a control tree and replaces link buttons, drop-downs, literal controls, literals and
    /// checkboxes with plain Literals holding their text ("True" or "False" for checkboxes). A
    /// header or data cell sitting at position 1 of its parent is removed. Because removal shortens
    /// the collection, the recursion checks the index first.
    /// </summary>
    private void PrepareGridViewForExport(Control gv)
    {
        Literal l = new Literal();
        for (int i = 0; i < gv.Controls.Count; i++)
        {
            l = new Literal();
            if (gv.Controls[i].GetType() == typeof(LinkButton))
            {
                l.Text = (gv.Controls[i] as LinkButton).Text;
                gv.Controls.Remove(gv.Controls[i]);
                gv.Controls.AddAt(i, l);
            }
            else if (gv.Controls[i].GetType() == typeof(DropDownList))
            {
                l.Text = (gv.Controls[i] as DropDownList).SelectedItem.Text;
                gv.Controls.Remove(gv.Controls[i]);
                gv.Controls.AddAt(i, l);
            }
            else if (gv.Controls[i].GetType() == typeof(LiteralControl))
            {
                l.Text = (gv.Controls[i] as LiteralControl).Text;
                gv.Controls.Remove(gv.Controls[i]);
                gv.Controls.AddAt(i, l);
            }
            else if (gv.Controls[i].GetType() == typeof(Literal))
            {
                l.Text = (gv.Controls[i] as Literal).Text;
                gv.Controls.Remove(gv.Controls[i]);
                gv.Controls.AddAt(i, l);
            }
            else if (gv.Controls[i].GetType() == typeof(DataControlFieldHeaderCell) && i == 1)
            {
                gv.Controls.Remove(gv.Controls[i]);
            }
            else if (gv.Controls[i].GetType() == typeof(DataControlFieldCell) && i == 1)
            {
                gv.Controls.Remove(gv.Controls[i]);
            }
            else if (gv.Controls[i].GetType() == typeof(CheckBox))
            {
                l.Text = (gv.Controls[i] as CheckBox).Checked ? "True" : "False";
                gv.Controls.Remove(gv.Controls[i]);
                gv.Controls.AddAt(i, l);
            }
            if (i < gv.Controls.Count && gv.Controls[i].HasControls())
            {
                PrepareGridViewForExport(gv.Controls[i]);
            }
        }

    }
    /// <summary>
    /// Flattens the grid, places it in a new form added to this control, renders that to a string
    /// and sends it as an .xls attachment named after hdnSearchName, ending the response.
    /// </summary>
    private void ExportToExcel(GridView GV)
    {
        PrepareGridViewForExport(GV);
        HtmlForm frm = new HtmlForm();
        frm.Controls.Add(GV);

        string strExcelName = hdnSearchName.Value.ToString();

        Response.ClearContent();
        Response.AddHeader("content-disposition", "attachment; filename=" + strExcelName + ".xls");
        Response.Charset = "";
        Response.ContentType = "application/vnd.xls";

        System.IO.StringWriter stringWrite = new System.IO.StringWriter();
        System.Web.UI.HtmlTextWriter htmlWrite = new HtmlTextWriter(stringWrite);
        HtmlForm form = new HtmlForm();
        this.Controls.Add(form);
        form.Controls.Add(GV);
        form.RenderControl(htmlWrite);
        Response.Write(stringWrite.ToString());
        Response.End();
    }
    /// <summary>
    /// Sends the rendered search grid inline as .xls. Sorting is switched off first so the headers
    /// render as plain text rather than postback links.
    /// </summary>
    public void ExportToExcel()
    {
        string strExcelName = hdnSearchName.Value.ToString();
        Response.ContentType = "application/xls";
        Response.AddHeader("content-disposition", "inline;filename=" + strExcelName + ".xls");
        System.IO.StringWriter stringWrite = new System.IO.StringWriter();

        HtmlTextWriter htmlWrite = new HtmlTextWriter(stringWrite);

        GridView myGridview = (GridView)this.FindControl("GVSearch");
        myGridview.AllowSorting = false;
        myGridview.RenderControl(htmlWrite);
        Response.Write(stringWrite);
        Response.End();
    }
    /// <summary>
    /// Writes a header line of column names, then one line per row, each value followed by ';'.
    /// Semicolons inside values are removed, so the values "a;b" and "c" become "ab;c;". A null
    /// table writes nothing.
    /// </summary>
    public void ExportToSpreadsheet(DataTable table)
    {
        string strExcelName = hdnSearchName.Value.ToString();
        if (table != null)
        {
            HttpContext context = HttpContext.Current;
            context.Response.Clear();

            foreach (DataColumn column in table.Columns)
            {
                context.Response.Write(column.ColumnName + ";");
            }

            context.Response.Write(Environment.NewLine);

            foreach (DataRow row in table.Rows)
            {
                for (int i = 0; i < table.Columns.Count; i++)
                {
                    context.Response.Write(row[i].ToString().Replace(";", string.Empty) + ";");
                }

                context.Response.Write(Environment.NewLine);
            }

            context.Response.ContentType = "application/excel";
            context.Response.AddHeader("Content-Disposition", "attachment;filename=" + strExcelName + ".xls");
            context.Response.End();
        }
    }

    #endregion

    #region <<ManageLogin>>

    public void InitToolBarEvents()
    {

    }
    /// <summary>
    /// Loads the book by BookID and copies the first row's code, prefix, name, table and key into
    /// the properties. A failure is ignored and leaves the old values in place.
    /// </summary>
    public void SetBookDetails()
    {
        System.Data.DataSet objDsBook = new DataSet();
        iERP_DataLayer objDataLayer = new iERP_DataLayer();
        System.Data.SqlClient.SqlParameter[] arrParam = new System.Data.SqlClient.SqlParameter[1];
        arrParam[0] = new System.Data.SqlClient.SqlParameter("@BookId", System.Data.SqlDbType.BigInt);
        arrParam[0].Value = BookID.ToString();
        try
        {
            objDsBook = objDataLayer.GetDataSet("BookMaster_InfoData", arrParam);
            if (objDsBook.Tables[0].Rows.Count > 0)
            {
                BookCode = objDsBook.Tables[0].Rows[0]["BookCode"].ToString();
                BookPrefix = objDsBook.Tables[0].Rows[0]["BookPrefix"].ToString();
                BookName = objDsBook.Tables[0].Rows[0]["BookName"].ToString();
                MainTable = objDsBook.Tables[0].Rows[0]["BookTable"].ToString();
                BookKey = objDsBook.Tables[0].Rows[0]["BookKey"].ToString();
            }
        }
        catch
        {
        }
        finally
        {
            objDsBook = null;
            objDataLayer = null;
            arrParam = null;
        }

    }
    /// <summary>
    /// hdnRecordRows holds the double-clicked row's index on the current page; for example, 2 means
    /// the third row. Every box is unchecked, that row alone is checked and its key becomes the
    /// selection, so ibtEdit_Click sees exactly one key.
    /// </summary>
    protected void btnDblclickRow_Click(object sender, EventArgs e)
    {
        if (ibtEdit.Visible == true && PageAccess.Substring(2, 1) == "1")
        {
            int indx = 0;
            foreach (GridViewRow GV in GVSearch.Rows)
            {
                CheckBox c = ((CheckBox)GV.Cells[0].Controls[1]);
                c.Checked = false;
                if (indx == Convert.ToInt32(hdnRecordRows.Value))
                {
                    c.Checked = true;
                    hdnRecordKeys.Value = GV.Cells[1].Text.ToString();
                }
                indx = indx + 1;
            }
            ibtEdit_Click(null, null);
        }
    }
    /// <summary>
    /// Puts the encrypted login name and password into hidden fields just before the validation
    /// call, which receives the page and current mode. A positive result raises ToolBarSave and
    /// follows the same mode handling as OnSave, then clears the comments box. Otherwise it shows
    /// the returned message and reopens the login dialog.
    /// </summary>
    protected void btnLogin_Click(object sender, EventArgs e)
    {
        string strMessage = "";
        iERP_DataLayer objDataLayer = new iERP_DataLayer();
        hdnValidateLoginName.Value =  Cryptography.Encrypt(txtLoginName.Text.Trim());
        hdnLoginPassword.Value =  Cryptography.Encrypt(txtPassword.Text.Trim());
        long lngReturn = objDataLayer.ExecuteUpdateData(objDataLayer, this.Page, false, "UserMaster_LoginValidation", this.PageMode, ref strMessage);
        if (lngReturn > 0)
        {
            ToolBarSaveArgs tArgs = new ToolBarSaveArgs(ToolBarSaveArgs.ToolBarSave.Save);
            ToolBarSave(this, tArgs);
            if (tArgs.handled)
            {
                if (PageMode == "A")
                {
                    OnAdd();
                }
                else if (PageMode == "E")
                {
                    OnEdit();
                }
                else
                {
                    SetButtons(PageMode);
                }
            }
            txtComments.Text = string.Empty;
        }
        else
        {
            ErrorMsg.Visible = true;
            lblError.Text = strMessage;
            ScriptManager.RegisterClientScriptBlock(this.Page, this.Page.GetType(), "jsCall", "ShowdivLogin();", true);
        }

    }
    #endregion

   
}
