/*
 * Server-side toolbar control that ERP pages embed to get Save, Refresh, Help and Exit buttons, a
 * caption, a mode label and an optional login prompt before saving. Its settings live in
 * properties backed by ViewState, so they survive postbacks. Page_Load reads the query string and
 * sets up labels and buttons. Each button click sets a status text and then calls an On* method,
 * which raises the matching event to the host page if one is subscribed. SetButtons decides button
 * state and images from PageAccess, PageMode, DisableSave and the Type query value. The remaining
 * helpers resolve SQL parameter tokens, map type names, write grid or table data as spreadsheet
 * downloads and load book details.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Drawing;
using System.Data.SqlClient;
using System.IO;
using System.Text;
using System.Configuration;
using System.Web.SessionState;
using System.Drawing.Drawing2D;

public partial class iERPSaveBar : System.Web.UI.UserControl
{
    #region Save Bar Constants

    /// <summary>
    /// Passed to SaveBarAction, which ignores the value and only re-applies SetButtons with the
    /// current PageMode.
    /// </summary>
    public enum SaveBarActionArgs
    {
        Refresh = 0, Edit = 2, Delete = 3
    }

    /// <summary>
    /// SetButtonMode handles only Refresh and Save; passing any other member falls through its
    /// switch and changes nothing.
    /// </summary>
    public enum SaveBarButton
    {
        Edit = 2, Delete = 3, Save = 4, Refresh = 7, Print = 8, Attach = 9
    }

    #endregion

    #region Declarations

    /// <summary>
    /// Used to write the user log, show alert messages and search nested controls when GetSqlValue
    /// cannot find a control directly on the page.
    /// </summary>
    public GeneralFunction GenFunction = new GeneralFunction();
    public PopulateObject FillObject = new PopulateObject();

    #endregion

    #region Event Methods

    /// <summary>
    /// The host page subscribes to these. Each On* method first checks for a subscriber, so with
    /// none attached a click does nothing. SaveBarHelp is only tested for a subscriber; OnHelp
    /// opens the help window itself and never invokes it.
    /// </summary>
    public event EventHandler<SaveBarSaveArgs> SaveBarSave;
    public event EventHandler<SaveBarRefreshArgs> SaveBarRefresh;
    public event EventHandler<SaveBarHelpArgs> SaveBarHelp;
    public event EventHandler<SaveBarExitArgs> SaveBarExit;

    #endregion

    #region Properties

    /// <summary>
    /// A missing entry is first stored as an empty string, so the getter returns "" rather than the
    /// "Caption" fallback until a caption is set.
    /// </summary>
    public string Caption
    {
        get
        {
            if (ViewState["Caption"] == null)
            {
                ViewState["Caption"] = string.Empty;
            }

            string lcRetVal = ((string)ViewState["Caption"]);
            return ((lcRetVal == null) ? "Caption" : lcRetVal);
        }

        // Writes the label as well as ViewState so the text shows at once; Page_Load copies the
        // stored value to the label again on each request.
        set
        {
            ViewState["Caption"] = value;
            lblCaption.Text = value;
        }
    }

    /// <summary>
    /// Five-character flag string read by position as View, Add, Edit, Delete and Print; a "0" at a
    /// position turns that right off. When it is unset or empty the getter returns "11111", which
    /// allows everything. SetButtons reads index 4, so any value stored here must be at least five
    /// characters long.
    /// </summary>
    public string PageAccess
    {
        get
        {
            if (ViewState["PageAccess"] == null)
            {
                ViewState["PageAccess"] = string.Empty;
            }

            string lcRetVal = ((string)ViewState["PageAccess"]);
            return (string.IsNullOrEmpty(lcRetVal) ? "11111" : lcRetVal);
        }

        set
        {
            ViewState["PageAccess"] = value;
            // The setter stores the value before calling InitButtons, so the SetButtons call
            // inside InitButtons already reads the new flags.
            InitButtons(value);
        }
    }

    /// <summary>
    /// Because an unset entry is seeded with an empty string, the getter returns "" rather than
    /// "A". SetButtons writes "D" or "F" here when it is called with those actions.
    /// </summary>
    public string PageMode
    {
        get
        {
            if (ViewState["PageMode"] == null)
            {
                ViewState["PageMode"] = string.Empty;
            }

            string lcRetVal = ((string)ViewState["PageMode"]);
            return ((lcRetVal == null) ? "A" : lcRetVal);
        }

        set
        {
            ViewState["PageMode"] = value;
        }
    }

    /// <summary>
    /// This property and the ones after it follow the same pattern: a ViewState-backed string that
    /// reads as "" until it is set and keeps its value across postbacks.
    /// </summary>
    public string SearchCode
    {
        get
        {

            if (ViewState["SearchCode"] == null)
            {
                ViewState["SearchCode"] = string.Empty;
            }

            string lcRetVal = ((string)ViewState["SearchCode"]);
            return ((lcRetVal == null) ? string.Empty : lcRetVal);
        }
        set
        {
            ViewState["SearchCode"] = value;
        }
    }

    public string MenuCode
    {
        get
        {

            if (ViewState["MenuCode"] == null)
            {
                ViewState["MenuCode"] = string.Empty;
            }

            string lcRetVal = ((string)ViewState["MenuCode"]);
            return ((lcRetVal == null) ? string.Empty : lcRetVal);
        }
        set
        {
            ViewState["MenuCode"] = value;
        }
    }

    /// <summary>
    /// Filled by SetBookDetails from the BookTable column of the book lookup.
    /// </summary>
    public string MainTable
    {
        get
        {

            if (ViewState["MainTable"] == null)
            {
                ViewState["MainTable"] = string.Empty;
            }

            string lcRetVal = ((string)ViewState["MainTable"]);
            return ((lcRetVal == null) ? string.Empty : lcRetVal);
        }

        set
        {
            ViewState["MainTable"] = value;
        }
    }

    public string RecordKey
    {
        get
        {

            if (ViewState["RecordKey"] == null)
            {
                ViewState["RecordKey"] = string.Empty;
            }

            string lcRetVal = ((string)ViewState["RecordKey"]);
            return ((lcRetVal == null) ? string.Empty : lcRetVal);
        }

        set
        {
            ViewState["RecordKey"] = value;
        }
    }

    public string BookID
    {
        get
        {

            if (ViewState["BookID"] == null)
            {
                ViewState["BookID"] = string.Empty;
            }

            string lcRetVal = ((string)ViewState["BookID"]);
            return ((lcRetVal == null) ? string.Empty : lcRetVal);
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
            {
                ViewState["BookCode"] = string.Empty;
            }

            string lcRetVal = ((string)ViewState["BookCode"]);
            return ((lcRetVal == null) ? string.Empty : lcRetVal);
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
            {
                ViewState["BookPrefix"] = string.Empty;
            }

            string lcRetVal = ((string)ViewState["BookPrefix"]);
            return ((lcRetVal == null) ? string.Empty : lcRetVal);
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
            {
                ViewState["BookName"] = string.Empty;
            }

            string lcRetVal = ((string)ViewState["BookName"]);
            return ((lcRetVal == null) ? string.Empty : lcRetVal);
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
            {
                ViewState["BookKey"] = string.Empty;
            }

            string lcRetVal = ((string)ViewState["BookKey"]);
            return ((lcRetVal == null) ? string.Empty : lcRetVal);
        }

        set
        {
            ViewState["BookKey"] = value;
        }
    }

    public string BookType
    {
        get
        {

            if (ViewState["BookType"] == null)
            {
                ViewState["BookType"] = string.Empty;
            }

            string lcRetVal = ((string)ViewState["BookType"]);
            return ((lcRetVal == null) ? string.Empty : lcRetVal);
        }

        set
        {
            ViewState["BookType"] = value;
        }
    }

    public bool Locked
    {
        get
        {

            if (ViewState["Locked"] == null)
            {
                ViewState["Locked"] = false;
            }

            bool lcRetVal = ((bool)ViewState["Locked"]);
            return (lcRetVal);
        }

        set
        {
            ViewState["Locked"] = value;
        }
    }

    /// <summary>
    /// When true, OnSave shows the login panel instead of raising SaveBarSave. The save event is
    /// then raised from btnLogin_Click once the credentials pass the data-layer check.
    /// </summary>
    public bool ValidateLogin
    {
        get
        {

            if (ViewState["ValidateLogin"] == null)
            {
                ViewState["ValidateLogin"] = false;
            }

            bool lcRetVal = ((bool)ViewState["ValidateLogin"]);
            return (lcRetVal);
        }

        set
        {
            ViewState["ValidateLogin"] = value;
        }
    }

    /// <summary>
    /// The setter updates the Save button immediately through SetButtonMode, and every SetButtons
    /// run applies the flag again after it re-enables Save.
    /// </summary>
    public bool DisableSave
    {
        get
        {
            if (ViewState["DisableSave"] == null)
            {
                ViewState["DisableSave"] = false;
            }

            bool lcRetVal = ((bool)ViewState["DisableSave"]);
            return (lcRetVal);
        }

        set
        {
            ViewState["DisableSave"] = value;
            SetButtonMode(SaveBarButton.Save, !value);
        }
    }

    #endregion

    #region Page Event

    #region Page Load

    /// <summary>
    /// Runs on every request, including postbacks, so the query-string values and the button setup
    /// are re-applied each time, before any button click handler runs.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // Evaluates data-binding expressions in the page header.
        this.Page.Header.DataBind();

        lblCaption.Text = Caption;

        // MNC and SearchCode become "" when absent. BookCode is stored as-is, and a null entry is
        // turned into "" the next time the getter reads it.
        MenuCode = Request.QueryString["MNC"] ?? "";
        SearchCode = Request.QueryString["SearchCode"] ?? "";
        BookCode = Request.QueryString["BookCode"];

        // BookMode drives both the mode label text and the button state; a value of "D" or "F" is
        // also saved as PageMode by SetButtons.
        SetMode(Request.QueryString["BookMode"]);
        SetButtons(Request.QueryString["BookMode"]);

        // When the client function returns false, the browser cancels the postback, so the server
        // click handlers run only after the script allows it.
        btnLogin.Attributes.Add("onClick", "return validateLogin();");
        SetButtonScript();

        ibtSave.Attributes.Add("onClick", "return saveRecord();");
        ibtRefresh.Attributes.Add("onClick", "return refreshRecord();");

        try
        {
            // Logs an "e" entry on every request and an "a" entry only on first load. A failure is
            // shown to the user as an alert and does not stop the page. A missing UserId session
            // value converts to 0.
            GenFunction.UpdateUserLogMaster(Convert.ToInt32(Session["UserId"]), Request.ServerVariables["REMOTE_HOST"].ToString(), "e");
        }
        catch (Exception ie)
        {
            GenFunction.AlertUser(ie.Message.ToString(), this.Page);
        }

        if (!IsPostBack)
        {
            // Gives the hidden status field its first-load text; the button handlers overwrite it
            // with their own status text.
            hdnPageAction.Value = @"...Loading...";
            try
            {
                GenFunction.UpdateUserLogMaster(Convert.ToInt32(Session["UserId"]), Request.ServerVariables["REMOTE_HOST"].ToString(), "a");
            }
            catch (Exception ie)
            {
                GenFunction.AlertUser(ie.Message.ToString(), this.Page);
            }
            // Joins the parts of the current Windows identity with "||". For example, "a\b" splits
            // into "a" and "b" and becomes "a||b". Because the separator is added only after a
            // non-blank part, "\b" becomes just "b".
            string name = System.Security.Principal.WindowsIdentity.GetCurrent().Name.ToString();
            char[] delimiterChars = { '\\' };
            string[] words = name.Split(delimiterChars);
            string ownerName = "";
            for (int i = 0; i < words.Length; i++)
            {
                if (ownerName.Trim() != "")
                {
                    ownerName = ownerName + "||";
                }
                ownerName = ownerName + words[i];
            }

        }
    }

    #endregion

    #region Other SaveBar Events

    protected void ibtSave_Click(object sender, ImageClickEventArgs e)
    {
        // The status text goes into both the visible label and the hidden field before the save
        // event is raised, so the page renders it after the postback.
        lblloading.Text = "...Saving...";
        hdnPageAction.Value = lblloading.Text;
        OnSave();
    }

    protected void ibtRefresh_Click(object sender, ImageClickEventArgs e)
    {
        lblloading.Text = "...Refreshing...";
        hdnPageAction.Value = lblloading.Text;
        OnRefresh();
    }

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

    #endregion

    #endregion

    #region Event Methods

    /// <summary>
    /// With a subscriber and ValidateLogin off, it raises Save and then rebuilds the buttons
    /// whether or not the handler set handled. With ValidateLogin on, it only resets the error
    /// display, fills the login name from the session and registers the script that shows the login
    /// panel.
    /// </summary>
    protected void OnSave()
    {
        if (SaveBarSave != null)
        {
            if (ValidateLogin == true)
            {
                ErrorMsg.Visible = false;
                lblError.Text = "";
                txtLoginName.Text = Convert.ToString(Session["LoginName"]);
                ScriptManager.RegisterClientScriptBlock(this.Page, this.Page.GetType(), "jsCall", "ShowdivLogin();", true);
            }
            else
            {
                SaveBarSaveArgs args = new SaveBarSaveArgs(SaveBarSaveArgs.SaveBarSave.Save);
                this.SaveBarSave(this, args);
                SetButtons(PageMode);
            }
        }
    }

    /// <summary>
    /// Unlike OnSave, it rebuilds the buttons only when the handler sets args.handled.
    /// </summary>
    protected void OnRefresh()
    {
        if (SaveBarRefresh != null)
        {
            SaveBarRefreshArgs args = new SaveBarRefreshArgs(SaveBarRefreshArgs.SaveBarRefresh.Refresh);
            this.SaveBarRefresh(this, args);
            if (args.handled)
            {
                SetButtons(PageMode);
            }
        }
    }

    protected void OnHelp()
    {
        if (SaveBarHelp != null)
        {
            string path = Server.MapPath("../InformationPage.aspx");

            string url;
            // The menu code is URL-encoded for the query string. The whole URL is then
            // JavaScript-string-encoded so it can sit inside the quoted window.open argument.
            url = "../InformationPage.aspx?MENUCODE=" + HttpUtility.UrlEncode(MenuCode.ToString());
            ScriptManager.RegisterClientScriptBlock(this.Page, this.Page.GetType(), "Windowopen", "window.open('" + HttpUtility.JavaScriptStringEncode(url) + "','', 'top=20,left=20,title=no,scrollbars=yes,resizable=yes,status=yes');", true);
        }
    }

    /// <summary>
    /// The redirect happens only when the handler sets handled, so a handler can cancel leaving the
    /// page by leaving the flag unset.
    /// </summary>
    protected void OnExit()
    {
        if (SaveBarExit != null)
        {
            SaveBarExitArgs args = new SaveBarExitArgs(SaveBarExitArgs.SaveBarExit.Exit);
            this.SaveBarExit(this, args);
            if (args.handled)
            {
                Response.Redirect("~/App_System/AppDetail.aspx");
            }
        }
    }

    public void SaveBarAction(SaveBarActionArgs a)
    {
        SetButtons(PageMode);
    }

    /// <summary>
    /// The image name is the base name plus ".png" when the button is enabled or "Disable.png" when
    /// it is disabled. imgPath is empty here, so an enabled Save button gets the plain base name
    /// with ".png".
    /// </summary>
    public void SetButtonMode(SaveBarButton Button, bool enable)
    {
        var imgPath = "";

        switch (Button)
        {
            case SaveBarButton.Refresh:

                this.ibtRefresh.Enabled = enable;
                this.ibtRefresh.ImageUrl = @"~/ToolBarIcon/CALVIVIOButtonRefresh" + ((this.ibtRefresh.Enabled == true) ? imgPath.Trim() + ".png" : "Disable.png");
                break;

            case SaveBarButton.Save:

                this.ibtSave.Enabled = enable;
                this.ibtSave.ImageUrl = @"~/ToolBarIcon/CALVIVIOButtonSave" + ((this.ibtSave.Enabled == true) ? imgPath.Trim() + ".png" : "Disable.png");
                break;
        }
    }

    /// <summary>
    /// Reads only the first four flag characters and disables Save when Add is "0". SetButtons then
    /// re-enables Save and applies the same Add check again from the stored PageAccess.
    /// </summary>
    protected void InitButtons(string PgAccess)
    {
        string View = PgAccess.Substring(0, 1);
        string Add = PgAccess.Substring(1, 1);
        string Edit = PgAccess.Substring(2, 1);
        string Delete = PgAccess.Substring(3, 1);
        if (Add == "0")
        {
            ibtSave.Enabled = false;
        }

        SetButtons(PageMode);
    }

    /// <summary>
    /// Rebuilds all toolbar images and enabled states from scratch. It applies the theme colours,
    /// resets Save and Refresh to enabled, saves the action as PageMode for "D" or "F", applies the
    /// access flags and DisableSave, and finally sets the images and the Reset variant.
    /// </summary>
    protected void SetButtons(string cAction)
    {

        // The ColorTheme app setting must be present, because ToString is called on it. Its form
        // is "colour" or "colour/suffix". For example, "Blue/X" gives ThemeColor "Blue" and
        // imgPath "X", and any colour other than YELLOW turns the caption and mode label
        // AntiqueWhite.
        var ColorTheme = ConfigurationManager.AppSettings["ColorTheme"].ToString();

        string[] words = ColorTheme.Split('/');

        var ThemeColor = words[0];
        var imgPath = words[0];

        if (words.Length > 1) { imgPath = words[1]; }

        if (ThemeColor.ToString().ToUpper() != "YELLOW")
        {
            lblCaption.ForeColor = System.Drawing.Color.AntiqueWhite; lblMode.ForeColor = System.Drawing.Color.AntiqueWhite;
        }

        // The suffix read from the setting is cleared here, so every image name below uses the
        // base name with no theme suffix.
        imgPath = "";

        ibtSave.ImageUrl = @"~/ToolBarIcon/CALVIVIOButtonSave" + imgPath.Trim() + ".png";
        ibtRefresh.ImageUrl = @"~/ToolBarIcon/CALVIVIOButtonRefresh" + imgPath.Trim() + ".png";
        ibtHelp.ImageUrl = @"~/ToolBarIcon/CALVIVIOButtonHelp" + imgPath.Trim() + ".png";
        ibtExit.ImageUrl = @"~/ToolBarIcon/CALVIVIOButtonExit" + imgPath.Trim() + ".png";

        // With Type=T in the query string, the Save button shows the Reset image and tooltip. This
        // is repeated at the end because the image lines after it overwrite it.
        if (Request.QueryString["Type"] != null)
        {
            if (Request.QueryString["Type"].ToString() == "T")
            {
                ibtSave.ImageUrl = @"~/ToolBarIcon/CALVIVIOButtonReset" + imgPath.Trim() + ".png"; ibtSave.ToolTip = "Reset";
            }
        }

        // Starting from enabled makes the result depend only on the current flags, not on earlier
        // calls.
        ibtSave.Enabled = true;
        ibtRefresh.Enabled = true;

        // Only "D" and "F" change PageMode; "R", "P" and any other value leave the stored mode as
        // it is.
        if (cAction == "D") { PageMode = "D"; }
        else if (cAction == "F") { PageMode = "F"; }
        else if (cAction == "R") { }
        else if (cAction == "P") { }

        string View = PageAccess.Substring(0, 1);
        string Add = PageAccess.Substring(1, 1);
        string Edit = PageAccess.Substring(2, 1);
        string Delete = PageAccess.Substring(3, 1);
        string Print = PageAccess.Substring(4, 1);

        if (Add == "0")
        {
            ibtSave.Enabled = false;
        }

        // Delete mode without delete rights falls back to mode "F". For example, PageAccess
        // "11101" with PageMode "D" calls SetButtons("F"), which stores "F", so the recursion
        // stops after one level.
        if (PageMode == "D" && Delete == "0")
        {
            SetButtons("F"); return;
        }

        if (DisableSave)
        {
            ibtSave.Enabled = false;
        }

        ibtSave.ImageUrl = @"~/ToolBarIcon/CALVIVIOButtonSave" + imgPath.Trim() + ".png";
        // Refresh, Help and Exit show the "Disable.png" image whenever their Enabled flag is
        // false.
        ibtRefresh.ImageUrl = @"~/ToolBarIcon/CALVIVIOButtonRefresh" + ((ibtRefresh.Enabled == true) ? imgPath.Trim() + ".png" : "Disable.png");
        ibtHelp.ImageUrl = @"~/ToolBarIcon/CALVIVIOButtonHelp" + ((ibtHelp.Enabled == true) ? imgPath.Trim() + ".png" : "Disable.png");
        ibtExit.ImageUrl = @"~/ToolBarIcon/CALVIVIOButtonExit" + ((ibtExit.Enabled == true) ? imgPath.Trim() + ".png" : "Disable.png");

        if (Request.QueryString["Type"] != null)
        {
            if (Request.QueryString["Type"].ToString() == "T")
            {
                ibtSave.ImageUrl = @"~/ToolBarIcon/CALVIVIOButtonReset" + imgPath.Trim() + ".png"; ibtSave.ToolTip = "Reset";
            }
        }

    }

    /// <summary>
    /// Any value other than A, F, T or S, including null, leaves the mode label empty.
    /// </summary>
    public void SetMode(string cMode)
    {
        lblMode.Text = "";
        if (cMode == "A") { lblMode.Text = " Approval... "; }
        else if (cMode == "F") { lblMode.Text = " FollowUp... "; }
        else if (cMode == "T") { lblMode.Text = " Templates... "; }
        else if (cMode == "S") { lblMode.Text = " Status... "; }
    }

    private void SetResizeScript()
    {
        StringBuilder statup = new StringBuilder();
        statup.Append("resizeHolder();");
    }

    private void SetButtonScript()
    {
        StringBuilder statup = new StringBuilder();
    }

    /// <summary>
    /// Resolves a parameter token by its first character. "|Key|" reads a session value, "[Key]" a
    /// query-string value, "(Id)" the value of a page control, "{text}" the literal text and
    /// "&lt;Key&gt;" this control's ViewState; anything else is used as given. Every colon in the
    /// result then becomes a comma, so "{a:b}" yields "a,b". DataValue must not be empty, and a
    /// session or query key must exist, because its value is converted with ToString.
    /// </summary>
    public string GetSqlValue(string DataValue)
    {
        string Value = "";

        string inner = DataValue;
        switch (DataValue.Substring(0, 1))
        {
            case "|":
                // Replace strips every occurrence of the delimiter, not only the outer ones, so
                // "|A|B|" looks up the key "AB".
                inner = inner.Replace("|", ""); Value = Session[inner].ToString(); break;

            case "[":
                inner = inner.Replace("[", ""); inner = inner.Replace("]", ""); Value = Request.QueryString[inner].ToString(); break;

            case "(":
                inner = inner.Replace("(", ""); inner = inner.Replace(")", "");
                Control ctrl = this.Page.FindControl(inner);

                if (ctrl != null)
                {
                    // Type checks use exact equality, so a control of a derived type matches no
                    // branch and yields "". A CheckBox yields "True" or "False", and a RadioButton
                    // yields its Text, not its checked state.
                    if (ctrl.GetType() == typeof(TextBox))
                    {
                        Value = ((TextBox)ctrl).Text.ToString();
                    }
                    else if (ctrl.GetType() == typeof(HiddenField))
                    {
                        Value = ((HiddenField)ctrl).Value.ToString();
                    }
                    else if (ctrl.GetType() == typeof(DropDownList))
                    {
                        Value = ((DropDownList)ctrl).SelectedItem.Value;
                    }
                    else if (ctrl.GetType() == typeof(RadioButtonList))
                    {
                        Value = ((RadioButtonList)ctrl).SelectedValue;
                    }
                    else if (ctrl.GetType() == typeof(RadioButton))
                    {
                        Value = ((RadioButton)ctrl).Text;
                    }
                    else if (ctrl.GetType() == typeof(CheckBox))
                    {
                        Value = ((CheckBox)ctrl).Checked.ToString();
                    }
                    else if (ctrl.GetType() == typeof(CheckBoxList))
                    {
                        Value = ((CheckBoxList)ctrl).SelectedValue;
                    }
                }
                else
                {
                    // When the control is not found directly on the page,
                    // GenFunction.FindAllControl is used to look it up, and the result is read
                    // with the same type rules.
                    Control ctrl1 = null;

                    ctrl1 = GenFunction.FindAllControl(this.Page, inner);
                    if (ctrl1 != null)
                    {
                        if (ctrl1.GetType() == typeof(TextBox))
                        {
                            Value = ((TextBox)ctrl1).Text.ToString();
                        }
                        else if (ctrl1.GetType() == typeof(HiddenField))
                        {
                            Value = ((HiddenField)ctrl1).Value.ToString();
                        }
                        else if (ctrl1.GetType() == typeof(DropDownList))
                        {
                            Value = ((DropDownList)ctrl1).SelectedItem.Value;
                        }
                        else if (ctrl1.GetType() == typeof(RadioButtonList))
                        {
                            Value = ((RadioButtonList)ctrl1).SelectedValue;
                        }
                        else if (ctrl1.GetType() == typeof(RadioButton))
                        {
                            Value = ((RadioButton)ctrl1).Text;
                        }
                        else if (ctrl1.GetType() == typeof(CheckBox))
                        {
                            Value = ((CheckBox)ctrl1).Checked.ToString();
                        }
                        else if (ctrl1.GetType() == typeof(CheckBoxList))
                        {
                            Value = ((CheckBoxList)ctrl1).SelectedValue;
                        }
                    }
                }
                break;

            case "{":
                inner = inner.Replace("{", ""); inner = inner.Replace("}", ""); Value = inner;
                break;

            case "<":

                inner = inner.Replace("<", ""); inner = inner.Replace(">", "");
                // A missing ViewState key gives null here, and the Replace call after the switch
                // needs a non-null value, so the key must exist.
                Value = ((string)ViewState[inner]);
                break;

            default:
                Value = inner;
                break;
        }

        Value = Value.Replace(":", ",");
        return Value;
    }

    /// <summary>
    /// The match ignores case and surrounding spaces, so " datetime " maps to DateTime. Any name
    /// not listed, including INT or DECIMAL, maps to VarChar; the BigInt starting value is always
    /// replaced by the switch.
    /// </summary>
    public SqlDbType GetSqlDbType(string DataType)
    {
        SqlDbType DbType = SqlDbType.BigInt;

        switch (DataType.Trim().ToUpper())
        {
            case "TINYINT": DbType = SqlDbType.TinyInt; break;
            case "BIGINT": DbType = SqlDbType.BigInt; break;
            case "VARCHAR": DbType = SqlDbType.VarChar; break;
            case "NVARCHAR": DbType = SqlDbType.NVarChar; break;
            case "DATETIME": DbType = SqlDbType.DateTime; break;
            case "SMALLINT": DbType = SqlDbType.SmallInt; break;
            default: DbType = SqlDbType.VarChar; break;
        }

        return DbType;
    }

    #endregion

    #region Search Bar events and procedures

    public void RefreshSaveBar()
    {
        SetButtons(PageMode);
    }

    /// <summary>
    /// Returns the raw hidden-field text as it was posted from the client.
    /// </summary>
    private string CollectRecordKeys()
    {
        return this.hdnRecordKeys.Value;
    }

    protected void btnPrintReport_Click(object sender, EventArgs e)
    {
        // Passing "F" also stores "F" as PageMode before the print panel script is registered.
        SetButtons("F");
        ScriptManager.RegisterClientScriptBlock(this.Page, this.Page.GetType(), "jsCall", "ShowPnlPrint();", true);

    }

    /// <summary>
    /// Walks the control tree recursively and swaps link buttons, drop-downs, literals and check
    /// boxes for plain Literals that hold their displayed text, so the grid renders as static HTML.
    /// Header or data cells at index 1 of a row are removed, which drops that column from the
    /// export.
    /// </summary>
    private void PrepareGridViewForExport(Control gv)
    {
        LinkButton lb = new LinkButton();

        Literal l = new Literal();
        string name = String.Empty;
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
            // The bounds check is needed because a removal above can shorten the collection so
            // that index i no longer exists.
            if (i < gv.Controls.Count && gv.Controls[i].HasControls())
            {
                PrepareGridViewForExport(gv.Controls[i]);
            }
        }
    }

    //this function is used to extract the gridview details
    //to excel sheet..

    private void ExportToExcel(GridView GV)
    {
        // The grid is first flattened to plain text, then rendered inside a new form added to this
        // control. The resulting HTML is sent as an attachment named after the search-name hidden
        // field with an .xls extension. Response.End stops the rest of the page from rendering
        // after the data.
        PrepareGridViewForExport(GV);
        HtmlForm Form = new HtmlForm();
        Form.Controls.Add(GV);
        string Name = this.hdnSearchName.Value.ToString();

        Response.ClearContent();
        Response.AddHeader("content-disposition", "attachment; filename=" + Name + ".xls");
        Response.Charset = "";
        Response.ContentType = "application/vnd.xls";

        StringWriter stringWrite = new StringWriter();
        HtmlTextWriter htmlWrite = new HtmlTextWriter(stringWrite);

        HtmlForm frm = new HtmlForm();
        this.Controls.Add(frm);
        frm.Controls.Add(GV);

        frm.RenderControl(htmlWrite);
        Response.Write(stringWrite.ToString());
        Response.End();
    }

    //this function is used to extract the
    //gridview details to excel sheet..

    public void ExportToExcel()
    {
        // Looks up the grid with the ID GVSearch inside this control, turns sorting off so headers
        // render without sort links, and writes its HTML inline as an .xls response. Response.End
        // then stops the rest of the page.
        string Name = this.hdnSearchName.Value.ToString();
        Response.ContentType = "application/xls";
        Response.AddHeader("content-disposition", "inline;filename=" + Name + ".xls");
        System.IO.StringWriter stringWrite = new System.IO.StringWriter();
        System.Web.UI.HtmlTextWriter htmlWrite = new HtmlTextWriter(stringWrite);
        GridView GV = (GridView)this.FindControl("GVSearch");
        GV.AllowSorting = false;

        GV.RenderControl(htmlWrite);
        Response.Write(stringWrite);
        Response.End();
    }

    //This one is to export the grid data to excel.

    public void ExportToSpreadsheet(DataTable table)
    {
        // Writes semicolon-separated text with a header line of column names and one line per row,
        // and each field, including the last, ends with ";". Semicolons inside values are removed,
        // so the values "a;b" and "c" give "ab;c;". A null table writes nothing and leaves the
        // response running.
        string Name = this.hdnSearchName.Value.ToString();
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
            context.Response.AddHeader("Content-Disposition", "attachment;filename=" + Name + ".xls");
            context.Response.End();
        }
    }

    public void InitSaveBarEvents()
    {

    }

    public void SetBookDetails()
    {
        // Loads the book row for BookID through the BookMaster_InfoData procedure and copies five
        // columns from its first row into the matching properties. With no row, or when the call
        // throws, the catch block swallows the error and the properties keep their previous
        // values.
        DataSet DS = new DataSet();
        iERP_DataLayer idl = new iERP_DataLayer();
        string[] getparavalues = this.hdnSearchPara.Value.ToString().Split(',');
        SqlParameter[] p = new SqlParameter[1];

        p[0] = new SqlParameter("@BookId", SqlDbType.BigInt); p[0].Value = BookID.ToString();

        try
        {
            DS = idl.GetDataSet("BookMaster_InfoData", p);
            if (DS.Tables[0].Rows.Count > 0)
            {
                BookCode = DS.Tables[0].Rows[0]["BookCode"].ToString();
                BookPrefix = DS.Tables[0].Rows[0]["BookPrefix"].ToString();
                BookName = DS.Tables[0].Rows[0]["BookName"].ToString();
                MainTable = DS.Tables[0].Rows[0]["BookTable"].ToString();
                BookKey = DS.Tables[0].Rows[0]["BookKey"].ToString();
            }
        }
        catch { }
        finally { DS = null; idl = null; p = null; }
    }

    /// <summary>
    /// Puts the encrypted, trimmed login name and password into hidden fields before calling the
    /// UserMaster_LoginValidation update with this page and PageMode. A positive status raises the
    /// save event. Otherwise the returned message is shown and the login panel opens again so the
    /// user can retry.
    /// </summary>
    protected void btnLogin_Click(object sender, EventArgs e)
    {
        string retval = "";
        iERP_DataLayer idl = new iERP_DataLayer();
        hdnValidateLoginName.Value = Cryptography.Encrypt(txtLoginName.Text.Trim());
        hdnLoginPassword.Value = Cryptography.Encrypt(txtPassword.Text.Trim());
        long Status = idl.ExecuteUpdateData(idl, this.Page, false, "UserMaster_LoginValidation", PageMode, ref retval); 

        if (Status > 0)
        {
            SaveBarSaveArgs args = new SaveBarSaveArgs(SaveBarSaveArgs.SaveBarSave.Save);
            this.SaveBarSave(this, args);
            if (args.handled)
            {
                SetButtons(PageMode);
            } 
        }
        else
        {
            ErrorMsg.Visible = true; lblError.Text = retval;
            ScriptManager.RegisterClientScriptBlock(this.Page, this.Page.GetType(), "jsCall", "ShowdivLogin();", true);
        }
    }

    #endregion
}
