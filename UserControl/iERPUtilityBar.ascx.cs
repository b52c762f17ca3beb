/*
 * Renders a toolbar of image buttons for a hosting page and turns their clicks into events the
 * page subscribes to; most clicks first set a progress label and the hidden page-action field. All
 * settings live in ViewState so they survive postbacks. SetButtons combines the PageAccess string,
 * the PageMode letter and the Disable flags to re-enable buttons, apply access and flags, and pick
 * the normal or disabled icon, and it reruns after save, attach, delete and a handled refresh.
 * Page_Load rereads menu, search and book codes from the query string on every request and writes
 * user-log entries. Saving can be gated behind a login dialog that validates credentials before
 * the save event is raised, and helpers resolve prefixed value tokens, map SQL type names, load
 * book details and stream grids or tables to the response as spreadsheet downloads.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Security.Principal;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Configuration;
using System.Web.Security;

public partial class iERPUtilityBar : System.Web.UI.UserControl
{
    #region "Delegates and events"
    /// <summary>
    /// Argument for UtilityBarAction: Refresh takes the implicit value 0, and any value other than
    /// Edit or Delete only reapplies the button state.
    /// </summary>
    public enum UtilityBarActionArgs
    {
        Refresh,
        Edit = 2,
        Delete = 3
    }

    // These events are raised when the customer actuates the either of the edit/save button
    
    public event EventHandler<UtilityBarEditArgs> UtilityBarEdit;
    public event EventHandler<UtilityBarDeleteArgs> UtilityBarDelete;
    public event EventHandler<UtilityBarSaveArgs> UtilityBarSave;
    public event EventHandler<UtilityBarAttachArgs> UtilityBarAttach;
    public event EventHandler<UtilityBarRefreshArgs> UtilityBarRefresh;
    public event EventHandler<UtilityBarPrintArgs> UtilityBarPrint;
    public event EventHandler<UtilityBarHelpArgs> UtilityBarHelp;
    public event EventHandler<UtilityBarExitArgs> UtilityBarExit;

    /// <summary>
    /// Shared helper instance used for user-log writes, browser alerts and the fallback control
    /// search in GetSqlValue.
    /// </summary>
    public GeneralFunction GenFunction = new GeneralFunction();
    public PopulateObject FillObject = new PopulateObject();


    #region "Button"
    /// <summary>
    /// Selects the button for SetButtonMode, which has cases for Edit, Delete, Save, Refresh and
    /// Print only, so Attach changes nothing there.
    /// </summary>
    public enum UtilityBarButton
    {
        Edit = 2,
        Delete = 3,
        Save = 4,
        Refresh = 7,
        Print = 8,
        Attach = 9

    }

    #region UtilityBarProperties

    // Set the property of the Page Caption
    public string Caption
    {
        // Reading an unset caption stores an empty string in ViewState and returns it, so an unset
        // caption reads as empty.
        get
        {
            if (ViewState["Caption"] == null) { ViewState["Caption"] = string.Empty; }
            string sCaption = (string)ViewState["Caption"];
            return sCaption != null ? sCaption : "Caption";
        }
        set
        {
            // The setter writes the label at once, and Page_Load copies the stored value back into
            // the label on every request.
            ViewState["Caption"] = value;
            lblCaption.Text = value;
        }
    }

    // Set the property of the Page Access
    public string PageAccess
    {
        // An unset PageAccess reads as "11111".
        get
        {
            // An empty string stored here also reads as the default, because of the IsNullOrEmpty
            // test.
            if (ViewState["PageAccess"] == null) { ViewState["PageAccess"] = string.Empty; }
            string sPageAccess = (string)ViewState["PageAccess"];
            return !string.IsNullOrEmpty(sPageAccess) ? sPageAccess : "11111";
        }
        set
        {
            // Stored before InitButtons runs, because SetButtons reads the access again through
            // the getter; a 0 at position 1, 2, 3 or 4 disables save, edit, delete or print, and
            // position 0 is not read in this code.
            ViewState["PageAccess"] = value;
            InitButtons(value);
        }
    }

    // Set the property of the Page Mode
    public string PageMode
    {
        get
        {
            // Unset reads as empty; SetButtons only ever writes D or F here, so other letters come
            // from callers of the public setter.
            if (ViewState["PageMode"] == null) { ViewState["PageMode"] = string.Empty; }
            string sPageMode = (string)ViewState["PageMode"];
            return sPageMode != null ? sPageMode : "A";
        }
        set { ViewState["PageMode"] = value; }
    }




    // Set the property of the Search Code
    public string SearchCode
    {
        // Page_Load overwrites this from the query string on every request, and SetButtons
        // compares it with DataLogSearch to swap the save icon and tooltip.
        get
        {
            if (ViewState["SearchCode"] == null) { ViewState["SearchCode"] = string.Empty; }
            string sSearchCode = (string)ViewState["SearchCode"];
            return sSearchCode != null ? sSearchCode : string.Empty;
        }
        set { ViewState["SearchCode"] = value; }
    }

    // Set the property of the Menu Code
    public string MenuCode
    {
        // Overwritten from the MNC query value on every load and sent, URL-encoded, to the
        // information page by OnHelp.
        get
        {
            if (ViewState["MenuCode"] == null) { ViewState["MenuCode"] = string.Empty; }
            string sMenuCode = (string)ViewState["MenuCode"];
            return sMenuCode != null ? sMenuCode : string.Empty;
        }
        set { ViewState["MenuCode"] = value; }
    }

    // Set the property of the Main Table
    public string MainTable
    {
        // Filled from the BookTable column by SetBookDetails.
        get
        {
            if (ViewState["MainTable"] == null) { ViewState["MainTable"] = string.Empty; }
            string sMainTable = (string)ViewState["MainTable"];
            return sMainTable != null ? sMainTable : string.Empty;
        }
        set { ViewState["MainTable"] = value; }
    }

    // Set the property of the Record Key
    public string RecordKey
    {
        // Cleared together with hdnRecordKeys after a delete.
        get
        {
            if (ViewState["RecordKey"] == null) { ViewState["RecordKey"] = string.Empty; }
            string sRecordKey = (string)ViewState["RecordKey"];
            return sRecordKey != null ? sRecordKey : string.Empty;
        }
        set { ViewState["RecordKey"] = value; }
    }
    #endregion

    #region BookMasterProperties

    // Set the property of the Book ID
    public string BookID
    {
        // Input to SetBookDetails, where it becomes the @BookId parameter.
        get
        {
            if (ViewState["BookID"] == null) { ViewState["BookID"] = string.Empty; }
            string sBookId = (string)ViewState["BookID"];
            return sBookId != null ? sBookId : string.Empty;
        }
        set { ViewState["BookID"] = value; }
    }
    // Set the property of the Book Code
    public string BookCode
    {
        // Page_Load overwrites this from the BookCode query value on each request; when that value
        // is absent null is stored and the getter then reads it as empty. SetBookDetails also
        // fills it.
        get
        {
            if (ViewState["BookCode"] == null) { ViewState["BookCode"] = string.Empty; }
            string sBookCode = (string)ViewState["BookCode"];
            return sBookCode != null ? sBookCode : string.Empty;
        }
        set { ViewState["BookCode"] = value; }
    }

    /// <summary>
    /// Filled by SetBookDetails from the first row the procedure returns.
    /// </summary>
    public string BookPrefix
    {
        get
        {
            if (ViewState["BookPrefix"] == null) { ViewState["BookPrefix"] = string.Empty; }
            string sBookPrefix = (string)ViewState["BookPrefix"];
            return sBookPrefix != null ? sBookPrefix : string.Empty;
        }
        set { ViewState["BookPrefix"] = value; }
    }

    /// <summary>
    /// Filled by SetBookDetails from the first row the procedure returns.
    /// </summary>
    public string BookName
    {
        get
        {
            if (ViewState["BookName"] == null) { ViewState["BookName"] = string.Empty; }
            string sBookName = (string)ViewState["BookName"];
            return sBookName != null ? sBookName : string.Empty;
        }
        set { ViewState["BookName"] = value; }
    }

    // Set the property of the Book Key
    public string BookKey
    {
        // Filled by SetBookDetails from the first row the procedure returns.
        get
        {
            if (ViewState["BookKey"] == null) { ViewState["BookKey"] = string.Empty; }
            string sBookKey = (string)ViewState["BookKey"];
            return sBookKey != null ? sBookKey : string.Empty;
        }
        set { ViewState["BookKey"] = value; }
    }

    // Set the property of the Book Type
    public string BookType
    {
        get
        {
            if (ViewState["BookType"] == null) { ViewState["BookType"] = string.Empty; }
            string sBookType = (string)ViewState["BookType"];
            return sBookType != null ? sBookType : string.Empty;
        }
        set { ViewState["BookType"] = value; }
    }

    // Set the property of the Page Locked
    public Boolean Locked
    {
        get
        {
            // Defaults to false on first read; the cast needs a bool in this ViewState key, so the
            // key should only be written through the typed setter.
            if (ViewState["Locked"] == null) { ViewState["Locked"] = false; }
            bool bLocked = (bool)ViewState["Locked"];
            return bLocked;
        }
        set { ViewState["Locked"] = value; }
    }

    #endregion

    #region "LoginProperties"
    /// <summary>
    /// When true, OnSave opens the login dialog instead of raising the save event, and the save is
    /// raised later from btnLogin_Click once the credentials pass.
    /// </summary>
    public Boolean ValidateLogin
    {
        get
        {
            if (ViewState["ValidateLogin"] == null) { ViewState["ValidateLogin"] = false; }
            Boolean bValidateLogin = (bool)ViewState["ValidateLogin"];
            return bValidateLogin;
        }
        set { ViewState["ValidateLogin"] = value; }
    }
    #endregion

    #region "EnableDisbaleButtons"
    /// <summary>
    /// Each Disable flag works twice: its setter updates the button at once through SetButtonMode,
    /// and SetButtons rereads the flag so the disable survives later rebuilds that re-enable the
    /// buttons.
    /// </summary>
    public Boolean DisableEdit
    {
        get
        {
            if (ViewState["DisableEdit"] == null) { ViewState["DisableEdit"] = false; }
            Boolean DisableEdit = (bool)ViewState["DisableEdit"];
            return DisableEdit;
        }
        set
        {
            ViewState["DisableEdit"] = value;
            SetButtonMode(UtilityBarButton.Edit, !value);
        }
    }

    /// <summary>
    /// SetButtonMode has no Attach case and SetButtons does not read this flag, so the setter only
    /// records the value.
    /// </summary>
    public Boolean DisableAttachment
    {
        get
        {
            if (ViewState["DisableAttachment"] == null) { ViewState["DisableAttachment"] = false; }
            Boolean DisableAttach = (bool)ViewState["DisableAttachment"];
            return DisableAttach;
        }
        set { 
            ViewState["DisableAttachment"] = value;
            SetButtonMode(UtilityBarButton.Attach, !value);
        }
    }

    public Boolean DisableSave
    {
        get
        {
            if (ViewState["DisableSave"] == null) { ViewState["DisableSave"] = false; }
            Boolean DisableSave = (bool)ViewState["DisableSave"];
            return DisableSave;
        }
        set { 
            ViewState["DisableSave"] = value;
            SetButtonMode(UtilityBarButton.Save, !value);
        }
    }

    public Boolean DisableDelete
    {
        get
        {
            if (ViewState["DisableDelete"] == null) { ViewState["DisableDelete"] = false; }
            Boolean DisableDelete = (bool)ViewState["DisableDelete"];
            return DisableDelete;
        }
        set { 
            ViewState["DisableDelete"] = value;
            SetButtonMode(UtilityBarButton.Delete, !value);
        }
    }


    public Boolean DisablePrint
    {
        get
        {
            if (ViewState["DisablePrint"] == null) { ViewState["DisablePrint"] = false; }
            Boolean DisablePrint = (bool)ViewState["DisablePrint"];
            return DisablePrint;
        }
        set
        {
            ViewState["DisablePrint"] = value;
            SetButtonMode(UtilityBarButton.Print, !value);
        }
    }
    #endregion

    #endregion

    // Page setup and event handling
    protected void Page_Load(object sender, EventArgs e)
    {

        // Evaluates data-binding expressions in the page head on every request, postbacks
        // included.
        Page.Header.DataBind();

        lblCaption.Text = this.Caption;

        // MNC and SearchCode must be present in the query string because ToString is called on
        // them; BookCode is copied as it is and may be null.
        MenuCode = Request.QueryString["MNC"].ToString();
        SearchCode = Request.QueryString["SearchCode"].ToString();
        BookCode = Request.QueryString["BookCode"];

        // BookMode drives both the mode label and the first button state; SetButtons records only
        // D or F as PageMode, so other letters leave PageMode unchanged.
        SetMode(Request.QueryString["BookMode"]);
        SetButtons(Request.QueryString["BookMode"]);

        // Each onClick returns the client function's result, and when it returns false the browser
        // does not post back, so the server handler does not run.
        btnLogin.Attributes.Add("onClick", "return validateLogin();");
        SetButtonScript();

        ibtPrint.Attributes.Add("onClick", "return validatePrint();");
        ibtEdit.Attributes.Add("onClick", "return editRecord();");
        ibtDelete.Attributes.Add("onClick", "return deleteRecord();");
        ibtSave.Attributes.Add("onClick", "return saveRecord();");
        ibtRefresh.Attributes.Add("onClick", "return refreshRecord();");

        try
        {
            // Logs with code e on every request, postbacks included; a null UserId session value
            // converts to 0, and any failure is shown as a browser alert instead of stopping the
            // load.
            GenFunction.UpdateUserLogMaster(Convert.ToInt32(Session["UserId"]), Request.ServerVariables["REMOTE_HOST"].ToString(), "e");
        }
        catch (Exception ex)
        {
            GenFunction.AlertUser(ex.Message.ToString(), this.Page);
        }

        if (!IsPostBack)
        {
            // First load only: primes the hidden action field and writes a second log entry with
            // code a.
            hdnPageAction.Value = "...Loading...";

            try
            {
                GenFunction.UpdateUserLogMaster(Convert.ToInt32(Session["UserId"]), Request.ServerVariables["REMOTE_HOST"].ToString(), "a");
            }
            catch (Exception ex)
            {
                GenFunction.AlertUser(ex.Message.ToString(), this.Page);
            }
        }

    }
    /// <summary>
    /// Sets the progress label, copies it into hdnPageAction, then raises the edit event through
    /// OnEdit.
    /// </summary>
    protected void ibtEdit_Click(object sender, ImageClickEventArgs e)
    {
        lblloading.Text = "...Editing...";
        hdnPageAction.Value = lblloading.Text;
        OnEdit();
    }

    protected void ibtSave_Click(object sender, ImageClickEventArgs e)
    {
        lblloading.Text = "...Saving...";
        hdnPageAction.Value = lblloading.Text;
        OnSave();
    }

    protected void ibtDelete_Click(object sender, ImageClickEventArgs e)
    {
        lblloading.Text = "...Deleting...";
        hdnPageAction.Value = lblloading.Text;
        OnDelete();
        // Clears the keys after OnDelete, which also clears them, so no record stays selected
        // after the click.
        hdnRecordKeys.Value = "";
        RecordKey = "";
    }

    protected void ibtRefresh_Click(object sender, ImageClickEventArgs e)
    {
        lblloading.Text = "...Refreshing...";
        hdnPageAction.Value = lblloading.Text;
        OnRefresh();
    }

    /// <summary>
    /// Help sets no progress text and only opens the information window through OnHelp.
    /// </summary>
    protected void ibtHelp_Click(object sender, ImageClickEventArgs e)
    {
        OnHelp();
    }

    protected void ibtExit_Click(object sender, ImageClickEventArgs e)
    {
        lblloading.Text = "...Closing...";
        hdnPageAction.Value = lblloading.Text;
        OnExit();
    }

    /// <summary>
    /// Raises UtilityBarEdit only when a handler is subscribed; the button state is not rebuilt
    /// here.
    /// </summary>
    protected void OnEdit()
    {
        if (this.UtilityBarEdit != null)
        {
            UtilityBarEditArgs args = new UtilityBarEditArgs(UtilityBarEditArgs.UtilityBarEdit.Edit);
            UtilityBarEdit(this, args);
        }
    }

    protected void OnSave()
    {
        if (this.UtilityBarSave != null)
        {

            // The dialog is prefilled with the session login name, earlier errors are hidden, and
            // client script opens it; returning here means this click raises no save event.
            if (ValidateLogin == true)
            {
                ErrorMsg.Visible = false;
                lblError.Text = "";
                txtLoginName.Text = Convert.ToString(Session["LoginName"]);

                ScriptManager.RegisterClientScriptBlock(this.Page, this.Page.GetType(), "jsCall", "ShowdivLogin();", true);
                return;
            }


            // Without the login gate the save event fires straight away and the buttons are
            // rebuilt for the current PageMode.
            UtilityBarSaveArgs args = new UtilityBarSaveArgs(UtilityBarSaveArgs.UtilityBarSave.Save);
            UtilityBarSave(this, args);

            SetButtons(PageMode);

        }
    }

    /// <summary>
    /// Raises the attach event when subscribed and then rebuilds the buttons for the current mode.
    /// </summary>
    protected void OnAttach()
    {
        if (this.UtilityBarAttach != null)
        {
            UtilityBarAttachArgs args = new UtilityBarAttachArgs(UtilityBarAttachArgs.UtilityBarAttach.Attach);
            UtilityBarAttach(this, args);
            SetButtons(PageMode);
        }
    }

    protected void OnDelete()
    {
        if (this.UtilityBarDelete != null)
        {
            UtilityBarDeleteArgs args = new UtilityBarDeleteArgs(UtilityBarDeleteArgs.UtilityBarDelete.Delete);
            UtilityBarDelete(this, args);
            // Whether or not a handler marks the delete as handled, the record key and hidden keys
            // are cleared and the bar switches to mode F.
            if (args.handled)
            {
                RecordKey = "";
                hdnRecordKeys.Value = "";
                SetButtons("F");
            }
            else
            {
                RecordKey = "";
                hdnRecordKeys.Value = "";
                SetButtons("F");
            }

        }
    }

    protected void OnPrint()
    {
        if (UtilityBarPrint != null)
        {
            UtilityBarPrintArgs args = new UtilityBarPrintArgs(UtilityBarPrintArgs.UtilityBarPrint.Print);
            UtilityBarPrint(this, args);
        }
    }

    protected void OnRefresh()
    {
        if (this.UtilityBarRefresh != null)
        {
            UtilityBarRefreshArgs args = new UtilityBarRefreshArgs(UtilityBarRefreshArgs.UtilityBarRefresh.Refresh);
            UtilityBarRefresh(this, args);

            // Buttons are rebuilt only when a handler sets handled; otherwise their current
            // enabled state stays.
            if (args.handled)
            {
                SetButtons(PageMode);
            }
        }
    }

    protected void OnHelp()
    {
        // Needs a UtilityBarHelp subscriber to do anything, though the event itself is not raised;
        // the method only opens the window.
        if (UtilityBarHelp != null)
        {
            string path = Server.MapPath("../InformationPage.aspx");

            // MenuCode is URL-encoded for the query string, and the whole URL is
            // JavaScript-string-encoded before it goes inside the single-quoted window.open call,
            // so quotes in it are escaped.
            string sUrl = "../InformationPage.aspx?MENUCODE=" + HttpUtility.UrlEncode(MenuCode.ToString());
 
            ScriptManager.RegisterClientScriptBlock(this.Page, this.Page.GetType(), "Windowopen", "window.open('" + HttpUtility.JavaScriptStringEncode(sUrl) + "','', 'top=20,left=20,title=no,scrollbars=yes,resizable=yes,status=yes');", true);

        }

    }

    protected void OnExit()
    {
        if (this.UtilityBarExit != null)
        {
            UtilityBarExitArgs args = new UtilityBarExitArgs(UtilityBarExitArgs.UtilityBarExit.Exit);
            UtilityBarExit(this, args);
            // The redirect happens only when a handler sets handled.
            if (args.handled)
            {
                Response.Redirect("~/App_System/AppDetail.aspx");
            }
        }
    }
    #endregion

    #region UtilityBar Methods

    //Events

    public void UtilityBarAction(UtilityBarActionArgs a)
    {
        // Delete and Edit run the same paths as their buttons but set no progress text; Refresh or
        // any other value only calls SetButtons(PageMode) and raises no refresh event.
        if (a == UtilityBarActionArgs.Delete)
        {
            OnDelete();
        }
        else if (a == UtilityBarActionArgs.Edit)
        {
            OnEdit();
        }
        else
        {
            SetButtons(PageMode);
        }
    }

    /// <summary>
    /// Sets one button's Enabled flag and icon: enabled gives NAME.png and disabled gives
    /// NAMEDisable.png, e.g. a disabled Save becomes CALVIVIOButtonSaveDisable.png; imgstyle is
    /// empty, so no theme suffix is added.
    /// </summary>
    public void SetButtonMode(UtilityBarButton Button, Boolean enable)
    {
        string imgstyle = "";

        // Attach, or any value without a case, falls through and changes nothing.
        switch (Button)
        {
            case UtilityBarButton.Edit:
                ibtEdit.Enabled = enable;
                ibtEdit.ImageUrl = "~/ToolBarIcon/CALVIVIOButtonEdit" + ((ibtEdit.Enabled == true) ? (imgstyle.Trim() + ".png") : "Disable.png");
                break;
            case UtilityBarButton.Delete:
                ibtDelete.Enabled = enable;
                ibtDelete.ImageUrl = "~/ToolBarIcon/CALVIVIOButtonDelete" + ((ibtDelete.Enabled == true) ? (imgstyle.Trim() + ".png") : "Disable.png");
                break;
            case UtilityBarButton.Print:
                ibtPrint.Enabled = enable;
                ibtPrint.ImageUrl = "~/ToolBarIcon/CALVIVIOButtonPrint" + ((ibtPrint.Enabled == true) ? (imgstyle.Trim() + ".png") : "Disable.png");
                break;
            case UtilityBarButton.Refresh:
                ibtRefresh.Enabled = enable;
                ibtRefresh.ImageUrl = "~/ToolBarIcon/CALVIVIOButtonRefresh" + ((ibtRefresh.Enabled == true) ? (imgstyle.Trim() + ".png") : "Disable.png");
                break;
            case UtilityBarButton.Save:
                ibtSave.Enabled = enable;
                ibtSave.ImageUrl = "~/ToolBarIcon/CALVIVIOButtonSave" + ((ibtSave.Enabled == true) ? (imgstyle.Trim() + ".png") : "Disable.png");
                break;
        }

    }

    /// <summary>
    /// Disables save, edit and delete for a 0 at positions 1, 2 and 3, e.g. 10111 disables only
    /// Save; needs at least four characters. SetButtons then re-enables and reapplies from the
    /// stored PageAccess, so the final state is decided there.
    /// </summary>
    protected void InitButtons(string PgAccess)
    {

        string SaveAccess = PgAccess.Substring(1, 1);
        string EditAccess = PgAccess.Substring(2, 1);
        string DeleteAccess = PgAccess.Substring(3, 1);

        if (SaveAccess == "0")
            ibtSave.Enabled = false;

        if (EditAccess == "0")
            ibtEdit.Enabled = false;

        if (DeleteAccess == "0")
            ibtDelete.Enabled = false;

        SetButtons(PageMode);
    }

    /// <summary>
    /// Rebuilds the whole bar: applies the theme colour, sets the normal icons, re-enables edit,
    /// save, delete and refresh, records D or F as PageMode, then disables by access string and
    /// Disable flags and swaps in disabled icons. Print, Help and Exit are never set to enabled
    /// here, so they keep their earlier state.
    /// </summary>
    protected void SetButtons(string cAction)
    {

        // ColorTheme must exist in appSettings; its text is split at '/', so Blue/Dark gives theme
        // Blue and style Dark, and a value with no slash uses the same text for both.
        string style = ConfigurationManager.AppSettings["ColorTheme"].ToString();

        string[] sImageSet = style.Split('/');
        string themeColor = sImageSet[0];
        string imgstyle = sImageSet[0];

        if (sImageSet.Length > 1)
            imgstyle = sImageSet[1];

        // Any theme other than yellow, compared case-insensitively, gets AntiqueWhite caption and
        // mode text.
        if (themeColor.ToUpper() != "YELLOW")
        {
            lblCaption.ForeColor = Color.AntiqueWhite;
            lblMode.ForeColor = Color.AntiqueWhite;
        }

        // imgstyle is always blanked here, so the theme suffix read above never reaches an image
        // name and every enabled icon uses the plain ".png" name.
        imgstyle = "";

        ibtEdit.ImageUrl = "~/ToolBarIcon/CALVIVIOButtonEdit" + (imgstyle.Trim()) + ".png";

        // On the data-log search the save button becomes Review for LogType DL or Approve for RL;
        // any other LogType leaves its icon and tooltip as they were.
        if (SearchCode == "DataLogSearch")
        {
            if (Request.QueryString["LogType"] == "DL")
            {
                ibtSave.ImageUrl = "~/ToolBarIcon/CALVIVIOButtonReview" + (imgstyle.Trim()) + ".png";
                ibtSave.ToolTip = "Review";
            }
            else if (Request.QueryString["LogType"] == "RL")
            {
                ibtSave.ImageUrl = "~/ToolBarIcon/CALVIVIOButtonApprove" + (imgstyle.Trim()) + ".png";
                ibtSave.ToolTip = "Approve";
            }
        }
        else
        {
            ibtSave.ImageUrl = "~/ToolBarIcon/CALVIVIOButtonSave" + (imgstyle.Trim()) + ".png";
        }

        ibtDelete.ImageUrl = "~/ToolBarIcon/CALVIVIOButtonDelete" + (imgstyle.Trim()) + ".png";

        ibtRefresh.ImageUrl = "~/ToolBarIcon/CALVIVIOButtonRefresh" + (imgstyle.Trim()) + ".png";

        ibtPrint.ImageUrl = "~/ToolBarIcon/CALVIVIOButtonPrint" + (imgstyle.Trim()) + ".png";
        ibtHelp.ImageUrl = "~/ToolBarIcon/CALVIVIOButtonHelp" + (imgstyle.Trim()) + ".png";
        ibtExit.ImageUrl = "~/ToolBarIcon/CALVIVIOButtonExit" + (imgstyle.Trim()) + ".png";

        // Reset before the access rules run, so a disable from an earlier call does not linger for
        // these four buttons.
        ibtEdit.Enabled = true;
        ibtSave.Enabled = true;
        ibtDelete.Enabled = true;
        ibtRefresh.Enabled = true;

        // Only D and F change PageMode; any other argument keeps the stored mode.
        if (cAction == "D")
        {
            PageMode = "D";
        }
        else if (cAction == "F")
        {
            PageMode = "F";
        }

        // Read through the getter, so an unset access becomes 11111 and enables everything; a
        // stored access needs at least five characters.
        string sPageSaveAccess = PageAccess.Substring(1, 1);
        string sPageEditAccess = PageAccess.Substring(2, 1);
        string sPageDeleteAccess = PageAccess.Substring(3, 1);
        string sPagePrintAccess = PageAccess.Substring(4, 1);

        if (sPageSaveAccess == "0")
            ibtSave.Enabled = false;

        if (sPageEditAccess == "0")
            ibtEdit.Enabled = false;

        if (sPageDeleteAccess == "0")
            ibtDelete.Enabled = false;

        if (sPagePrintAccess == "0")
            ibtPrint.Enabled = false;

        // Delete mode without delete access restarts the rebuild in mode F; that inner call
        // finishes the flags and icons, and the return keeps this call from repeating them. The
        // inner call cannot recurse again because PageMode is then F.
        if ((PageMode == "D") && (sPageDeleteAccess == "0"))
        {
            SetButtons("F");
            return;
        }

        // Code added to disable buttons manually

        if (DisableEdit == true)
            ibtEdit.Enabled = false;

        if (DisableSave == true)
            ibtSave.Enabled = false;

        if (DisableDelete == true)
            ibtDelete.Enabled = false;

        if (DisablePrint == true)
            ibtPrint.Enabled = false;


        // Second icon pass: with Enabled now final, each disabled button gets its Disable.png
        // variant. Help and Exit use their current Enabled, which this method never changes.
        if (SearchCode == "DataLogSearch")
        {
            if (Request.QueryString["LogType"] == "DL")
                ibtSave.ImageUrl = "~/ToolBarIcon/CALVIVIOButtonReview" + (ibtSave.Enabled == true ? (imgstyle.Trim()) + ".png" : "Disable.png");
            else if (Request.QueryString["LogType"] == "RL")
                ibtSave.ImageUrl = "~/ToolBarIcon/CALVIVIOButtonApprove" + (ibtSave.Enabled == true ? (imgstyle.Trim()) + ".png" : "Disable.png");
        }
        else
            ibtSave.ImageUrl = "~/ToolBarIcon/CALVIVIOButtonSave" + (ibtSave.Enabled == true ? (imgstyle.Trim()) + ".png" : "Disable.png");

        ibtEdit.ImageUrl = "~/ToolBarIcon/CALVIVIOButtonEdit" + (ibtEdit.Enabled == true ? (imgstyle.Trim()) + ".png" : "Disable.png");
        ibtDelete.ImageUrl = "~/ToolBarIcon/CALVIVIOButtonDelete" + (ibtDelete.Enabled == true ? (imgstyle.Trim()) + ".png" : "Disable.png");
        ibtPrint.ImageUrl = "~/ToolBarIcon/CALVIVIOButtonPrint" + (ibtPrint.Enabled == true ? (imgstyle.Trim()) + ".png" : "Disable.png");
        ibtRefresh.ImageUrl = "~/ToolBarIcon/CALVIVIOButtonRefresh" + (ibtRefresh.Enabled == true ? (imgstyle.Trim()) + ".png" : "Disable.png");
        ibtHelp.ImageUrl = "~/ToolBarIcon/CALVIVIOButtonHelp" + (ibtHelp.Enabled == true ? (imgstyle.Trim()) + ".png" : "Disable.png");
        ibtExit.ImageUrl = "~/ToolBarIcon/CALVIVIOButtonExit" + (ibtExit.Enabled == true ? (imgstyle.Trim()) + ".png" : "Disable.png");
    }

    /// <summary>
    /// Sets the mode label: A, F, T and S map to their captions, and any other value, null
    /// included, leaves it empty. PageMode is not changed.
    /// </summary>
    public void SetMode(string cMode)
    {

        lblMode.Text = "";

        if (cMode == "A")
            lblMode.Text = " Approval... ";
        else if (cMode == "F")
            lblMode.Text = " FollowUp... ";
        else if (cMode == "T")
            lblMode.Text = " Templates... ";
        else if (cMode == "S")
            lblMode.Text = " Status... ";


    }

    private void SetResizeScript()
    {
        StringBuilder sbScript = new StringBuilder();
        sbScript.Append("resizeHolder();");
    }

    private void SetButtonScript()
    {
        StringBuilder sbScript = new StringBuilder();
    }

    /// <summary>
    /// Resolves a token by its first character: |name| reads Session, [name] the query string,
    /// (name) a page control, {text} the literal text, &lt;name&gt; this control's ViewState, and
    /// anything else is used as it is. Every colon then becomes a comma, e.g. {1:2} gives 1,2.
    /// DataValue needs at least one character, and each Replace removes every bracket character,
    /// not only the outer ones.
    /// </summary>
    public string GetSqlValue(string DataValue)
    {
        string DbValue = "";

        string tVal = DataValue;

        if (DataValue.Substring(0, 1) == "|")
        {
            tVal = tVal.Replace("|", "");
            // The session or query key must exist, since ToString is called on the value it
            // returns.
            DbValue = Session[tVal].ToString();
        }
        else if (DataValue.Substring(0, 1) == "[")
        {
            tVal = tVal.Replace("[", "");
            tVal = tVal.Replace("]", "");
            DbValue = Request.QueryString[tVal].ToString();
        }
        else if (DataValue.Substring(0, 1) == "(")
        {
            tVal = tVal.Replace("(", "");
            tVal = tVal.Replace(")", "");

            // When the page-level FindControl finds nothing, GenFunction.FindAllControl is tried
            // with the same name.
            Control ctr = this.Page.FindControl(tVal);
            if (ctr != null)
            {
                // Types are compared exactly, so a subclass of these controls matches no branch
                // and yields an empty value; a CheckBox gives True or False, and a DropDownList
                // needs a selected item.
                if (ctr.GetType() == typeof(TextBox))
                    DbValue = ((TextBox)ctr).Text;
                else if (ctr.GetType() == typeof(HiddenField))            
                    DbValue = ((HiddenField)ctr).Value;
                else if (ctr.GetType() == typeof(DropDownList))                
                    DbValue = ((DropDownList)ctr).SelectedItem.Value;
                else if (ctr.GetType() == typeof(RadioButtonList))                
                    DbValue = ((RadioButtonList)ctr).SelectedValue;
                else if (ctr.GetType() == typeof(RadioButton))                
                    DbValue = ((RadioButton)ctr).Text;
                else if (ctr.GetType() == typeof(CheckBox))
                {
                    DbValue = ((CheckBox)ctr).Checked.ToString();
                }
                else if (ctr.GetType() == typeof(CheckBoxList))
                    DbValue = ((CheckBoxList)ctr).SelectedValue;
            }
            else
            {
                Control ctrl = GenFunction.FindAllControl(Page, tVal);
                if (ctrl != null)
                {
                    if (ctrl.GetType() == typeof(TextBox))
                        DbValue = ((TextBox)ctrl).Text;
                    else if (ctrl.GetType() == typeof(HiddenField))
                        DbValue = ((HiddenField)ctrl).Value;
                    else if (ctrl.GetType() == typeof(DropDownList))
                        DbValue = ((DropDownList)ctrl).SelectedItem.Value;
                    else if (ctrl.GetType() == typeof(RadioButtonList))
                        DbValue = ((RadioButtonList)ctrl).SelectedValue;
                    else if (ctrl.GetType() == typeof(RadioButton))
                        DbValue = ((RadioButton)ctrl).Text;
                    else if (ctrl.GetType() == typeof(CheckBox))
                        DbValue = ((CheckBox)ctrl).Checked.ToString();
                    else if (ctrl.GetType() == typeof(CheckBoxList))
                        DbValue = ((CheckBoxList)ctrl).SelectedValue;
                }
            }
        }
        else if (DataValue.Substring(0, 1) == "{")
        {
            tVal = tVal.Replace("{", "");
            tVal = tVal.Replace("}", "");

            DbValue = tVal;
        }
        else if (DataValue.Substring(0, 1) == "<")
        {
            tVal = tVal.Replace("<", "");
            tVal = tVal.Replace(">", "");

            // The key must exist in ViewState, since the colon replace below needs a non-null
            // value.
            DbValue = (string)this.ViewState[tVal];
        }
        else
        {
            DbValue = tVal;
        }

        DbValue = DbValue.Replace(":", ",");

        return DbValue;
    }

    /// <summary>
    /// Maps a type name, trimmed and upper-cased, to SqlDbType, e.g. " nvarchar " gives NVarChar.
    /// Only the six listed names are recognised; every other name, INT included, maps to VarChar,
    /// and the BigInt start value is always overwritten.
    /// </summary>
    public SqlDbType GetSqlDbType(string DataType)
    {
        SqlDbType DbType = SqlDbType.BigInt;

        switch (DataType.Trim().ToUpper())
        {
            case "TINYINT":
                DbType = SqlDbType.TinyInt;
                break;
            case "BIGINT":
                DbType = SqlDbType.BigInt;
                break;
            case "VARCHAR":
                DbType = SqlDbType.VarChar;
                break;
            case "NVARCHAR":
                DbType = SqlDbType.NVarChar;
                break;
            case "DATETIME":
                DbType = SqlDbType.DateTime;
                break;
            case "SMALLINT":
                DbType = SqlDbType.SmallInt;
                break;
            default:
                DbType = SqlDbType.VarChar;
                break;
        }

        return DbType;
    }

    /// <summary>
    /// Public way to rerun SetButtons for the current PageMode without raising any event.
    /// </summary>
    public void RefreshUtilityBar()
    {
        SetButtons(PageMode);
    }

    /// <summary>
    /// Returns the keys held in hdnRecordKeys, which the delete path clears.
    /// </summary>
    private string CollectRecordKeys()
    {

        return hdnRecordKeys.Value;
    }

    #endregion

    // When Print Option is Clicked

    protected void btnPrintReport_Click(object sender, EventArgs e)
    {
        // Resets to mode F before the client script shows the print panel.
        SetButtons("F");
        ScriptManager.RegisterClientScriptBlock(this.Page, this.Page.GetType(), "jsCall", "ShowPnlPrint();", true);
    }

    #region "Export_To_Excel"

    /// <summary>
    /// Walks the control tree recursively, replacing each LinkButton, DropDownList, LiteralControl,
    /// Literal and CheckBox with a Literal of its visible text at the same index, so the rendered
    /// output holds plain text. A header or data cell at index 1 is removed, dropping that column.
    /// Types are matched exactly, and a DropDownList needs a selected item.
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
            else if ((gv.Controls[i].GetType() == typeof(DataControlFieldHeaderCell)) && (i == 1))
            {
                gv.Controls.Remove(gv.Controls[i]);
            }
            else if ((gv.Controls[i].GetType() == typeof(DataControlFieldCell)) && (i == 1))
            {
                gv.Controls.Remove(gv.Controls[i]);
            }
            else if (gv.Controls[i].GetType() == typeof(CheckBox))
            {
                l.Text = (gv.Controls[i] as CheckBox).Checked ? "True" : "False";
                gv.Controls.Remove(gv.Controls[i]);
                gv.Controls.AddAt(i, l);
            }
            // A removal can shorten the collection, so the index is checked again before
            // descending into the child.
            if (i < gv.Controls.Count && gv.Controls[i].HasControls())
            {
                PrepareGridViewForExport(gv.Controls[i]);
            }
        }
    }

    /// <summary>
    /// Renders the prepared grid inside a new form added to this control and writes the HTML as an
    /// .xls attachment named from hdnSearchName; Response.End stops the rest of the page.
    /// </summary>
    private void ExportToExcel(GridView GV)
    {

        PrepareGridViewForExport(GV);
        HtmlForm frm = new HtmlForm();
        frm.Controls.Add(GV);
        string attachment;

        attachment = hdnSearchName.Value.ToString();

        Response.ClearContent();
        Response.AddHeader("content-disposition", "attachment; filename=" +
          attachment + ".xls");
        Response.Charset = "";
        Response.ContentType = "application/vnd.xls";
        StringWriter stringWrite = new StringWriter();
        HtmlTextWriter htmlWrite =
          new HtmlTextWriter(stringWrite);
        HtmlForm form = new HtmlForm();

        this.Controls.Add(form);
        form.Controls.Add(GV);
        form.RenderControl(htmlWrite);

        Response.Write(stringWrite.ToString());
        Response.End();
    }

    /// <summary>
    /// Renders the GVSearch grid found inside this control, with sorting off so header cells render
    /// as text, and sends it inline as an .xls named from hdnSearchName; the cast needs that grid
    /// to exist.
    /// </summary>
    public void ExportToExcel()
    {

        String sReportName;

        sReportName = hdnSearchName.Value.ToString();

        Response.ContentType = "application/xls";
        Response.AddHeader("content-disposition", "inline;filename=" + sReportName + ".xls");

        StringWriter sw = new StringWriter();
        HtmlTextWriter htw = new HtmlTextWriter(sw);

        GridView gv = (GridView)this.FindControl("GVSearch");
        gv.AllowSorting = false;
        gv.RenderControl(htw);

        Response.Write(sw);
        Response.End();
    }

    /// <summary>
    /// Writes the table as semicolon-separated text: a line of column names, then one line per row,
    /// with ';' after each field. Semicolons are removed from values so they cannot split a field,
    /// e.g. a;b and 5 give ab;5;. A null table writes nothing and the method returns normally.
    /// </summary>
    public void ExportToSpreadsheet(DataTable table)
    {
        string attachment;

        attachment = hdnSearchName.Value.ToString();


        if (table != null)
        {
            var context = HttpContext.Current;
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
            context.Response.AddHeader("Content-Disposition", "attachment;filename=" + attachment + ".xls");

            context.Response.End();



        }
    }

    #endregion

    #region "Populate Object Declarations"

    public void InitUtilityBarEvents()
    {
    }

    #endregion

    /// <summary>
    /// Loads code, prefix, name, main table and key for BookID from the BookMaster_InfoData
    /// procedure, using only the first row; BookID is passed as a string to a BigInt parameter. An
    /// empty result or any error leaves the properties unchanged, since the catch discards
    /// exceptions.
    /// </summary>
    public void SetBookDetails()
    {
        DataSet ds = new DataSet();
        iERP_DataLayer iERPData = new iERP_DataLayer();

        SqlParameter[] prm = new SqlParameter[1];
        prm[0] = new SqlParameter("@BookId", SqlDbType.BigInt);
        prm[0].Value = BookID.ToString();

        try
        {
            ds = iERPData.GetDataSet("BookMaster_InfoData", prm);
            if (ds.Tables[0].Rows.Count > 0)
            {
                BookCode = ds.Tables[0].Rows[0]["BookCode"].ToString();
                BookPrefix = ds.Tables[0].Rows[0]["BookPrefix"].ToString();
                BookName = ds.Tables[0].Rows[0]["BookName"].ToString();
                MainTable = ds.Tables[0].Rows[0]["BookTable"].ToString();
                BookKey = ds.Tables[0].Rows[0]["BookKey"].ToString();
            }
        }
        catch { }
        finally
        {
            ds = null;
            iERPData = null;
            prm = null;
        }
    }

    /// <summary>
    /// Handles the login dialog's submit: the trimmed name and password are encrypted into hidden
    /// fields before the data-layer call, which receives the page and the current PageMode. A
    /// result of -1 shows the returned error and reopens the dialog.
    /// </summary>
    protected void btnLogin_Click(object sender, EventArgs e)
    {
        string ReError = "";

        iERP_DataLayer iERPData = new iERP_DataLayer();

        hdnValidateLoginName.Value = Cryptography.Encrypt(txtLoginName.Text.Trim());
        hdnLoginPassword.Value = Cryptography.Encrypt(txtPassword.Text.Trim());

        long ret = iERPData.ExecuteUpdateData(iERPData, this.Page, false, "UserMaster_LoginValidation", PageMode, ref ReError);

        if (ret != -1)
        {
            // Raises the save event directly instead of through OnSave, so ValidateLogin does not
            // reopen the dialog; a handled save in mode E goes on to OnEdit, and any other handled
            // save rebuilds the buttons.
            UtilityBarSaveArgs args = new UtilityBarSaveArgs(UtilityBarSaveArgs.UtilityBarSave.Save);
            UtilityBarSave(this, args);

            if (args.handled)
            {
                if (PageMode == "E")
                    OnEdit();
                else
                    SetButtons(PageMode);
            }
        }
        else
        {
            ErrorMsg.Visible = true;
            lblError.Text = ReError;
            ScriptManager.RegisterClientScriptBlock(this.Page, this.Page.GetType(), "jsCall", "ShowdivLogin();", true);
        }

    }

    /// <summary>
    /// Runs only if the client validatePrint() allowed the postback; sets the progress text and
    /// raises the print event through OnPrint.
    /// </summary>
    protected void ibtPrint_Click(object sender, ImageClickEventArgs e)
    {
        lblloading.Text = "...Printing...";
        hdnPageAction.Value = lblloading.Text;
        OnPrint();
    }
}
