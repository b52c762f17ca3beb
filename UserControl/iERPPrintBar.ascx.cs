/*
 * Renders a print toolbar user control with Refresh, Print, Help and Exit image buttons, and
 * passes their clicks to the host page through events. Page_Load copies menu and book values from
 * the query string into view-state properties. Assigning PageAccess runs SetButtons, which sets
 * the icons, enables or disables Print from the fifth access character and sets the mode label.
 * Click handlers write a status text to lblloading and hdnPageAction, then raise PrintBarPrint,
 * PrintBarRefresh or PrintBarExit. GetSqlValue and GetSqlDbType turn marker-prefixed strings and
 * type names into parameter values and SqlDbType values.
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
using System.Text;
using System.Drawing;

/// <summary>
/// Every property keeps its value in ViewState under a key equal to its own name, so values set by
/// the host page survive postbacks of this control.
/// </summary>
public class iERPPrintBar : System.Web.UI.UserControl
{
    protected HtmlGenericControl divAnimate;
    protected Label lblloading;
    protected HiddenField hdnPageAction;
    protected HiddenField hdnReportQuery;
    protected HiddenField hdnReportPara;
    protected UpdateProgress UpdateProgress1;
    protected Label lblCaption;
    protected Label lblMode;
    protected ImageButton ibtRefresh;
    protected HtmlTableCell tclRefresh;
    protected ImageButton ibtPrint;
    protected ImageButton ibtHelp;
    protected ImageButton ibtExit;
    protected HtmlGenericControl divHeader;
    protected UpdatePanel uplHeader;

    public enum PrintBarActionArgs
    {
        Refresh
    }

    /// <summary>
    /// The numeric values 7 and 8 are only used to pick a case in SetButtonMode; any other value is
    /// ignored there.
    /// </summary>
    public enum PrintBarButton
    {
        Refresh = 7,
        Print = 8
    }

    public GeneralFunction GenFunction = new GeneralFunction();
    public PopulateObject FillObject = new PopulateObject();

    /// <summary>
    /// Events start as null; each On method checks for a subscriber first, so with no handler
    /// attached a click does nothing beyond its status text.
    /// </summary>
    public event EventHandler<PrintBarRefreshArgs> PrintBarRefresh = null;
    public event EventHandler<PrintBarPrintArgs> PrintBarPrint = null;
    public event EventHandler<PrintBarHelpArgs> PrintBarHelp = null;
    public event EventHandler<PrintBarExitArgs> PrintBarExit = null;

    #region "PROPERTIES"
    /// <summary>
    /// Written by the host page and copied into lblCaption on every Page_Load; an unset value is
    /// stored and returned as an empty string.
    /// </summary>
    public string Caption
    {
        get
        {
            if (ViewState["Caption"] == null)
            {
                ViewState["Caption"] = string.Empty;
            }
            return (string)ViewState["Caption"] ?? "Caption";
        }
        set
        {
            ViewState["Caption"] = value;
        }
    }
    /// <summary>
    /// An unset or empty value reads as "11111", granting every right. The setter immediately
    /// re-lays out the buttons through InitButtons. SetButtons reads the fifth character, so a
    /// stored value needs at least five characters.
    /// </summary>
    public string PageAccess
    {
        get
        {
            if (ViewState["PageAccess"] == null)
            {
                ViewState["PageAccess"] = string.Empty;
            }
            return string.IsNullOrEmpty((string)ViewState["PageAccess"]) ? "11111" : (string)ViewState["PageAccess"];
        }
        set
        {
            ViewState["PageAccess"] = value;
            InitButtons(value);
        }
    }
    /// <summary>
    /// Read by SetButtons to choose the mode label: "A" shows Add, "E" shows Edit, and any other
    /// value, including empty, shows Print.
    /// </summary>
    public string PageMode
    {
        get
        {
            if (ViewState["PageMode"] == null)
            {
                ViewState["PageMode"] = string.Empty;
            }
            return (string)ViewState["PageMode"] ?? "P";
        }
        set
        {
            ViewState["PageMode"] = value;
        }

    }
    /// <summary>
    /// This property and the ones below it store an empty string in ViewState on the first read
    /// when unset, so they return "" rather than null.
    /// </summary>
    public string SearchCode
    {
        get
        {
            if (ViewState["SearchCode"] == null)
            {
                ViewState["SearchCode"] = string.Empty;
            }
            return (string)ViewState["SearchCode"] ?? string.Empty;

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
            return (string)ViewState["MenuCode"] ?? string.Empty;
        }
        set
        {
            ViewState["MenuCode"] = value;
        }
    }
    public string MainTable
    {
        get
        {
            if (ViewState["MainTable"] == null)
            {
                ViewState["MainTable"] = string.Empty;
            }
            return (string)ViewState["MainTable"] ?? string.Empty;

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
            return (string)ViewState["RecordKey"] ?? string.Empty;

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
            return (string)ViewState["BookID"] ?? string.Empty;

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
            return (string)ViewState["BookCode"] ?? string.Empty;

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
            return (string)ViewState["BookPrefix"] ?? string.Empty;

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
            return (string)ViewState["BookName"] ?? string.Empty;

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
            return (string)ViewState["BookKey"] ?? string.Empty;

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
            return (string)ViewState["BookType"] ?? string.Empty;

        }
        set
        {
            ViewState["BookType"] = value;
        }
    }
    #endregion

    /// <summary>
    /// Runs on every request, postbacks included, so the query-string values and the button layout
    /// are refreshed each time.
    /// </summary>
    protected void Page_Load(object sender, System.EventArgs e)
    {
        {
            // Evaluates data-binding expressions inside the page head, which requires the head to
            // be a server control.
            Page.Header.DataBind();

            lblCaption.Text = Caption;
            // MNC and SearchCode must be present in the query string, because calling ToString on
            // a missing value throws; the book values below are copied as-is and may be null.
            MenuCode = Request.QueryString["MNC"].ToString();
            SearchCode = Request.QueryString["SearchCode"].ToString();
            BookID = Request.QueryString["BookID"];
            BookCode = Request.QueryString["BookCode"];
            BookPrefix = Request.QueryString["BookPrefix"];
            BookKey = Request.QueryString["BookKey"];
            BookType = Request.QueryString["BookType"];

            // Assigning PageAccess runs InitButtons and then SetButtons, so the buttons are laid
            // out here using the current PageMode.
            PageAccess = new GeneralFunction().PageAccess(this.Page);

            SetButtonScript();

            // Returning false from these client functions cancels the image button's submit, so
            // the server click handlers run only when the script returns true.
            ibtPrint.Attributes.Add("onClick", "return validateRecord();");
            ibtRefresh.Attributes.Add("onClick", "return refreshRecord();");

            // The "e" log entry is written on every load. A failure is shown to the user through
            // AlertUser instead of stopping the page.
            try
            {
                GenFunction.UpdateUserLogMaster(Convert.ToInt32(Session["UserId"]), Request.ServerVariables["REMOTE_HOST"].ToString(), "e");
            }
            catch (Exception ex)
            {
                GenFunction.AlertUser(ex.Message.ToString(), this.Page);
            }

            // The "...Loading..." status and the "a" log entry happen only on the first request
            // for the page.
            if (!this.IsPostBack)
            {
                hdnPageAction.Value = "...Loading...";
                try
                {
                    GenFunction.UpdateUserLogMaster(Convert.ToInt32(Session["UserId"]), Request.ServerVariables["REMOTE_HOST"].ToString(), "a");
                }
                catch (Exception ex)
                {
                    GenFunction.AlertUser(ex.Message.ToString(), this.Page);
                }

                string LogUserInfo = System.Security.Principal.WindowsIdentity.GetCurrent().Name.ToString();
                string[] str = LogUserInfo.Split(new char[] { '\\' });
                string UserInfo = "";
                for (int i = 0; i < str.Length; i++)
                {
                    if (UserInfo.Trim() != "")
                    {
                        UserInfo += "||";
                    }
                    UserInfo += str[i];
                }
            }
        }
    }

    /// <summary>
    /// Each click handler writes its status text to both the label and the hidden field before
    /// raising the event, so the text is set even when no handler is attached.
    /// </summary>
    protected void ibtPrint_Click(object sender, ImageClickEventArgs e)
    {
        lblloading.Text = "...Printing...";
        hdnPageAction.Value = lblloading.Text;
        OnPrint();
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

    /// <summary>
    /// The args object is new on every click; its handled flag is not read after the handler
    /// returns.
    /// </summary>
    protected void OnPrint()
    {
        if (PrintBarPrint != null)
        {
            PrintBarPrintArgs args = new PrintBarPrintArgs(PrintBarPrintArgs.PrintBarPrint.Print);
            PrintBarPrint(this, args);
        }

    }
    /// <summary>
    /// The buttons are re-laid out only when a refresh handler exists, which undoes any enabled
    /// states the handler changed.
    /// </summary>
    protected void OnRefresh()
    {
        if (PrintBarRefresh != null)
        {
            PrintBarRefreshArgs args = new PrintBarRefreshArgs(PrintBarRefreshArgs.PrintBarRefresh.Refresh);
            this.PrintBarRefresh(this, args);
            SetButtons("F");
        }
    }
    /// <summary>
    /// A subscribed PrintBarHelp handler only switches this behaviour on and is never invoked. The
    /// control itself opens InformationPage.aspx in a new window for the current MenuCode. The URL
    /// is JavaScript-encoded so that quotes in MenuCode cannot end the script string.
    /// </summary>
    protected void OnHelp()
    {
        if (PrintBarHelp != null)
        {
            string apppath = Server.MapPath("../InformationPage.aspx");

            String questr;
            questr = "../InformationPage.aspx?MENUCODE=" + MenuCode.ToString();

            ScriptManager.RegisterClientScriptBlock(this.Page, this.Page.GetType(), "Windowopen", "window.open('" + HttpUtility.JavaScriptStringEncode(questr) + "','', 'top=20,left=20,title=no,scrollbars=yes,resizable=yes,status=yes');", true);
        }
    }
    /// <summary>
    /// The redirect to AppDetail.aspx happens only if the handler sets args.handled to true.
    /// Response.Redirect ends the current response, so nothing after it runs.
    /// </summary>
    protected void OnExit()
    {
        if (PrintBarExit != null)
        {
            PrintBarExitArgs args = new PrintBarExitArgs(PrintBarExitArgs.PrintBarExit.Exit);
            PrintBarExit(this, args);
            if (args.handled)
            {
                Response.Redirect("~/App_System/AppDetail.aspx");
            }
        }
    }

    /// <summary>
    /// The argument is not used; the call re-lays out the buttons from the current PageMode.
    /// </summary>
    public void PrintBarAction(PrintBarActionArgs a)
    {
        SetButtons(PageMode);
    }

    /// <summary>
    /// Enabled buttons get the plain icon and disabled ones get the Disable variant. For example,
    /// SetButtonMode(PrintBarButton.Print, false) sets ibtPrint.ImageUrl to
    /// "~/ToolBarIcon/CALVIVIOButtonPrintDisable.png".
    /// </summary>
    public void SetButtonMode(PrintBarButton Button, bool enable)
    {
        string imgstyle = "";

        String imgid;
        switch (Button)
        {
            case PrintBarButton.Print:
                this.ibtPrint.Enabled = enable;
                imgid = this.ibtPrint.Enabled ? imgstyle.Trim() + ".png" : "Disable.png";
                this.ibtPrint.ImageUrl = "~/ToolBarIcon/CALVIVIOButtonPrint" + (imgid);
                break;
            case PrintBarButton.Refresh:
                this.ibtRefresh.Enabled = enable;
                imgid = this.ibtRefresh.Enabled ? imgstyle.Trim() + ".png" : "Disable.png";
                this.ibtRefresh.ImageUrl = "~/ToolBarIcon/CALVIVIOButtonRefresh" + (imgid);
                break;
            default:
                break;
        }
    }
    protected void InitButtons(string PgAccess)
    {
        SetButtons(this.PageMode);
    }
    /// <summary>
    /// The ColorTheme app setting must exist, because ToString on a missing value throws. Its text
    /// is split on '/' and the first part is the theme name. For example, "Blue/Dark" gives "Blue",
    /// which is not YELLOW in any letter case, so both labels turn AntiqueWhite.
    /// </summary>
    protected void SetButtons(string cAction)
    {
        string CurrTheme = System.Configuration.ConfigurationManager.AppSettings["ColorTheme"].ToString();
        string[] cThemes = CurrTheme.Split(new char[] { '/' });
        string cTheme = cThemes[0];
        string imgstyle = cThemes[0];
        if (cThemes.Length > 1)
        {
            imgstyle = cThemes[1];
        }
        if (cTheme.ToString().ToUpper() != "YELLOW")
        {
            this.lblCaption.ForeColor = System.Drawing.Color.AntiqueWhite;
            this.lblMode.ForeColor = System.Drawing.Color.AntiqueWhite;
        }
        // The icon suffix is cleared, so enabled icons end in ".png" whatever the theme's second
        // part was.
        imgstyle = "";
        this.ibtRefresh.ImageUrl = "~/ToolBarIcon/CALVIVIOButtonRefresh" + imgstyle.Trim() + ".png";
        this.ibtPrint.ImageUrl = "~/ToolBarIcon/CALVIVIOButtonPrint" + imgstyle.Trim() + ".png";
        this.ibtHelp.ImageUrl = "~/ToolBarIcon/CALVIVIOButtonHelp" + imgstyle.Trim() + ".png";
        this.ibtExit.ImageUrl = "~/ToolBarIcon/CALVIVIOButtonExit" + imgstyle.Trim() + ".png";
        // Refresh is always enabled here. Print is only ever turned off in this method, so a Print
        // button disabled earlier in the request stays disabled.
        this.ibtRefresh.Enabled = true;

        // The fifth access character (index 4) is the print right. For example, "11110" yields "0"
        // and disables Print, while "11111" leaves it unchanged.
        string printRight = this.PageAccess.Substring(4, 1);
        if (printRight == "0")
        {
            this.ibtPrint.Enabled = false;
        }
        this.SetMode(this.PageMode);
        // The icons are chosen after the Enabled flags are final, so a disabled button shows its
        // Disable image.
        string imgid = this.ibtPrint.Enabled ? imgstyle.Trim() + ".png" : "Disable.png";
        this.ibtPrint.ImageUrl = "~/ToolBarIcon/CALVIVIOButtonPrint" + imgid;

        imgid = this.ibtRefresh.Enabled ? imgstyle.Trim() + ".png" : "Disable.png";
        this.ibtRefresh.ImageUrl = "~/ToolBarIcon/CALVIVIOButtonRefresh" + imgid;

        imgid = this.ibtHelp.Enabled ? imgstyle.Trim() + ".png" : "Disable.png";
        this.ibtHelp.ImageUrl = "~/ToolBarIcon/CALVIVIOButtonHelp" + imgid;

        imgid = this.ibtExit.Enabled ? imgstyle.Trim() + ".png" : "Disable.png";
        this.ibtExit.ImageUrl = "~/ToolBarIcon/CALVIVIOButtonExit" + imgid;
    }
    /// <summary>
    /// "F" and any unrecognised mode both leave the default " Print... " label.
    /// </summary>
    protected void SetMode(string cMode)
    {
        this.lblMode.Text = " Print... ";
        if (cMode == "A")
        {
            this.lblMode.Text = " Add... ";
        }
        else if (cMode == "E")
        {
            this.lblMode.Text = " Edit... ";
        }
        else if (cMode == "F")
        {
            this.lblMode.Text = " Print... ";
        }

    }
    private void SetResizeScript()
    {
        StringBuilder sb = new StringBuilder();
        sb.Append("resizeHolder();");
    }
    /// <summary>
    /// Sets the refresh button's client click to the standard postback call for ibtRefresh,
    /// followed by a semicolon.
    /// </summary>
    private void SetButtonScript()
    {
        StringBuilder sb = new StringBuilder();
        sb.Append(Page.GetPostBackEventReference(ibtRefresh));
        sb.Append(";");
        ibtRefresh.Attributes.Add("onclick", sb.ToString());
    }

    /// <summary>
    /// The first character selects the source: "|Name|" reads Session, "[Name]" reads the query
    /// string, "(Id)" reads a page control, "{text}" is taken literally, "&lt;Key&gt;" reads
    /// ViewState, and anything else is returned unchanged. DataValue must be non-empty, because
    /// Substring(0, 1) throws on an empty string. Replace removes every occurrence of the marker
    /// characters, not only those at the ends.
    /// </summary>
    public string GetSqlValue(string DataValue)
    {
        string retString = "";
        string sVal = DataValue;
        if (DataValue.Substring(0, 1) == "|")
        {
            sVal = sVal.Replace("|", "");
            retString = Session[sVal].ToString();
        }
        else if (DataValue.Substring(0, 1) == "[")
        {
            sVal = sVal.Replace("[", "");
            sVal = sVal.Replace("]", "");
            retString = Request.QueryString[sVal].ToString();
        }
        else if (DataValue.Substring(0, 1) == "(")
        {
            sVal = sVal.Replace("(", "");
            sVal = sVal.Replace(")", "");

            // Page.FindControl searches from the page's own naming container, and a control that
            // is not found leaves the result empty.
            Control ctrl = Page.FindControl(sVal);

            if (ctrl != null)
            {
                // Types are compared exactly, so a subclass of these controls, or any other
                // control type, yields an empty string.
                if (ctrl.GetType() == typeof(TextBox))
                {
                    retString = ((TextBox)ctrl).Text;
                }
                else if (ctrl.GetType() == typeof(DropDownList))
                {
                    retString = ((DropDownList)ctrl).SelectedItem.Value;
                }
                else if (ctrl.GetType() == typeof(RadioButtonList))
                {
                    retString = ((RadioButtonList)ctrl).SelectedValue;
                }
                else if (ctrl.GetType() == typeof(RadioButton))
                {
                    retString = ((RadioButton)ctrl).Text;
                }
                else if (ctrl.GetType() == typeof(CheckBox))
                {
                    retString = ((CheckBox)ctrl).Checked.ToString();
                }
                else if (ctrl.GetType() == typeof(CheckBoxList))
                {
                    retString = ((CheckBoxList)ctrl).SelectedValue;
                }
            }
        }
        else if (DataValue.Substring(0, 1) == "{")
        {
            sVal = sVal.Replace("{", "");
            sVal = sVal.Replace("}", "");
            retString = sVal;
        }
        else if (DataValue.Substring(0, 1) == "<")
        {
            sVal = sVal.Replace("<", "");
            sVal = sVal.Replace(">", "");
            retString = ((string)ViewState[sVal]);

        }
        else
        {
            retString = sVal;
        }

        // Every colon becomes a comma. For example, "[BookID]" with BookID=5:7 in the query string
        // returns "5,7".
        retString = retString.Replace(":", ",");
        return retString;
    }
    /// <summary>
    /// Matching trims the name and ignores letter case, so " nvarchar " maps to NVarChar. Any name
    /// not listed, including INT, maps to VarChar, and the BigInt starting value is always replaced
    /// by the switch.
    /// </summary>
    public SqlDbType GetSqlDbType(string DataType)
    {
        SqlDbType retType = SqlDbType.BigInt;
        switch (DataType.Trim().ToUpper())
        {
            case "TINYINT":
                retType = SqlDbType.TinyInt;
                break;
            case "BIGINT":
                retType = SqlDbType.BigInt;
                break;
            case "VARCHAR":
                retType = SqlDbType.VarChar;
                break;
            case "NVARCHAR":
                retType = SqlDbType.NVarChar;
                break;
            case "DATETIME":
                retType = SqlDbType.DateTime;
                break;
            case "SMALLINT":
                retType = SqlDbType.SmallInt;
                break;
            default:
                retType = SqlDbType.VarChar;
                break;
        }

        return retType;
    }
    /// <summary>
    /// Lets the host page re-apply the icons, print right and mode label after it changes PageMode
    /// or PageAccess.
    /// </summary>
    public void RefreshPrintBar()
    {
        SetButtons(PageMode);
    }
    public void InitPrintBarEvents()
    {
    }
}
/// <summary>
/// This class and the other three event-argument classes below each carry one fixed action value
/// and a handled flag. In the code shown, only OnExit reads handled.
/// </summary>
public class PrintBarPrintArgs : EventArgs
{
    public enum PrintBarPrint
    {
        Print
    }
    public PrintBarPrint action;
    public bool handled = false;
    public PrintBarPrintArgs(PrintBarPrint a)
    {
        this.action = a;
    }
}
public class PrintBarRefreshArgs : EventArgs
{
    public enum PrintBarRefresh
    {
        Refresh
    }
    public PrintBarRefresh action;
    public bool handled = false;
    public PrintBarRefreshArgs(PrintBarRefresh a)
    {
        this.action = a;
    }
}
public class PrintBarHelpArgs : EventArgs
{
    public enum PrintBarHelp
    {
        Help
    }
    public PrintBarHelp action;
    public bool handled = false;
    public PrintBarHelpArgs(PrintBarHelp a)
    {
        this.action = a;
    }
}
public class PrintBarExitArgs : EventArgs
{
    public enum PrintBarExit
    {
        Exit
    }
    public PrintBarExit action;
    public bool handled = false;
    public PrintBarExitArgs(PrintBarExit a)
    {
        this.action = a;
    }
}
