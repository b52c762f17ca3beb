/*
 * A toolbar user control with Refresh, Print, Help, Exit and Graph image buttons, which a host
 * page listens to through events. On every load it copies the menu, search and book values from
 * the query string into view state. It then reads the page's access string, and assigning it to
 * PageAccess re-applies button enabling, images and the mode label through SetButtons. A button
 * click sets a status text and then raises the matching event. Exit redirects only when a handler
 * marks its arguments handled, and Help opens an information page instead of raising its event.
 * GetSqlValue and GetSqlDbType turn prefixed value tokens and type names into values and SqlDbType
 * members.
 */
using System;
using System.Data;
using System.Configuration;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Drawing;
using System.Data.SqlClient;

public partial class iERPDataLogPrintBar : System.Web.UI.UserControl
{
    /// <summary>
    /// Used for the user-log updates in Page_Load and for showing exception messages to the user as
    /// alerts.
    /// </summary>
    public GeneralFunction GenFunction = new GeneralFunction();
    public PopulateObject FillObject = new PopulateObject();

    #region "Events/Action"
    public enum DataLogPrintBarActionArgs { Refresh };
    /// <summary>
    /// Selects which button SetButtonMode changes; only these two members are handled there.
    /// </summary>
    public enum DataLogPrintBarButton { Refresh = 7, Print = 8 };
    #endregion

    #region "EventHandler"
    /// <summary>
    /// Host pages subscribe to these events; each On... method acts only when at least one handler
    /// is attached, so with no subscriber a click just sets its status text.
    /// </summary>
    public event System.EventHandler<DataLogPrintBarRefreshArgs> DataLogPrintBarRefresh;
    public event System.EventHandler<DataLogPrintBarPrintArgs> DataLogPrintBarPrint;
    /// <summary>
    /// This event is never raised; an attached handler only works as the switch that lets OnHelp
    /// open the information window.
    /// </summary>
    public event System.EventHandler<DataLogPrintBarHelpArgs> DataLogPrintBarHelp;
    public event System.EventHandler<DataLogPrintBarExitArgs> DataLogPrintBarExit;
    public event System.EventHandler<DataLogPrintBarGraphArgs> DataLogPrintBarGraph;
    #endregion
    
    #region "Property"
    //============================[Property]=================================//
    public String Caption
    {
        // Every property below keeps its value in view state so it survives postbacks; a missing
        // entry is first stored as an empty string, so the getter returns "" rather than null.
        get
        {
            if (this.ViewState["Caption"] == null)
            {
                this.ViewState["Caption"] = String.Empty;
            }
            return ((string)ViewState["Caption"]) != null ? ((string)ViewState["Caption"]) : "Caption";
        }
        set { this.ViewState["Caption"] = value; }
    }

    public String PageAccess
    {
        get
        {
            if (this.ViewState["PageAccess"] == null)
            {
                this.ViewState["PageAccess"] = String.Empty;
            }
            // An empty or missing access string reads as "11111", so every right counts as
            // granted; SetButtons reads its fifth character as the print right.
            return !string.IsNullOrEmpty((string)ViewState["PageAccess"]) ? ((string)ViewState["PageAccess"]) : "11111";
        }
        set 
        {
            this.ViewState["PageAccess"] = value;
            // Each assignment immediately rebuilds buttons, images and the mode label using the
            // current PageMode.
            InitButtons(value);
        }
    }

    /// <summary>
    /// Read by SetMode: "A" shows Add, "E" shows Edit, and any other value, including the empty
    /// default, shows Print.
    /// </summary>
    public String PageMode
    {
        //=====================[Page Mode]================================================//
        // A = Add Page Mode
        // E = Edit Page Mode
        //==================================================================================//

        get
        {
            if (this.ViewState["PageMode"] == null)
            {
                this.ViewState["PageMode"] = String.Empty;
            }
            return ((string)ViewState["PageMode"]) != null ? ((string)ViewState["PageMode"]) : "P";
        }
        set
        {
            this.ViewState["PageMode"] = value;
        }
    }

    public String SearchCode
    {
        get
        {
            if (this.ViewState["SearchCode"] == null)
            {
                this.ViewState["SearchCode"] = String.Empty;
            }
            return ((string)ViewState["SearchCode"]) != null ? ((string)ViewState["SearchCode"]) : String.Empty;
        }
        set
        {
            this.ViewState["SearchCode"] = value;
        }
    }

    public String MenuCode
    {
        get
        {
            if (this.ViewState["MenuCode"] == null)
            {
                this.ViewState["MenuCode"] = String.Empty;
            }
            return ((string)ViewState["MenuCode"]) != null ? ((string)ViewState["MenuCode"]) : String.Empty;
        }
        set
        {
            this.ViewState["MenuCode"] = value;
        }
    }

    public String MainTable
    {
        get
        {
            if (this.ViewState["MainTable"] == null)
            {
                this.ViewState["MainTable"] = String.Empty;
            }
            return ((string)ViewState["MainTable"]) != null ? ((string)ViewState["MainTable"]) : String.Empty;
        }
        set
        {
            this.ViewState["MainTable"] = value;
        }
    }

    public String RecordKey
    {
        get
        {
            if (this.ViewState["RecordKey"] == null)
            {
                this.ViewState["RecordKey"] = String.Empty;
            }
            return ((string)ViewState["RecordKey"]) != null ? ((string)ViewState["RecordKey"]) : String.Empty;
        }
        set
        {
            this.ViewState["RecordKey"] = value;
        }
    }

    public String BookID
    {
        get
        {
            if (this.ViewState["BookID"] == null)
            {
                this.ViewState["BookID"] = String.Empty;
            }
            return ((string)ViewState["BookID"]) != null ? ((string)ViewState["BookID"]) : String.Empty;
        }
        set
        {
            this.ViewState["BookID"] = value;
        }
    }

    public String BookCode
    {
        get
        {
            if (this.ViewState["BookCode"] == null)
            {
                this.ViewState["BookCode"] = String.Empty;
            }
            return ((string)ViewState["BookCode"]) != null ? ((string)ViewState["BookCode"]) : String.Empty;
        }
        set
        {
            this.ViewState["BookCode"] = value;
        }
    }

    public String BookPrefix
    {
        get
        {
            if (this.ViewState["BookPrefix"] == null)
            {
                this.ViewState["BookPrefix"] = String.Empty;
            }
            return ((string)ViewState["BookPrefix"]) != null ? ((string)ViewState["BookPrefix"]) : String.Empty;
        }
        set
        {
            this.ViewState["BookPrefix"] = value;
        }
    }

    public String BookName
    {
        get
        {
            if (this.ViewState["BookName"] == null)
            {
                this.ViewState["BookName"] = String.Empty;
            }
            return ((string)ViewState["BookName"]) != null ? ((string)ViewState["BookName"]) : String.Empty;
        }
        set
        {
            this.ViewState["BookName"] = value;
        }
    }

    public String BookKey
    {
        get
        {
            if (this.ViewState["BookKey"] == null)
            {
                this.ViewState["BookKey"] = String.Empty;
            }
            return ((string)ViewState["BookKey"]) != null ? ((string)ViewState["BookKey"]) : String.Empty;
        }
        set
        {
            this.ViewState["BookKey"] = value;
        }
    }

    public String BookType
    {
        get
        {
            if (this.ViewState["BookType"] == null)
            {
                this.ViewState["BookType"] = String.Empty;
            }
            return ((string)ViewState["BookType"]) != null ? ((string)ViewState["BookType"]) : String.Empty;
        }
        set
        {
            this.ViewState["BookType"] = value;
        }
    }
    #endregion

    #region "Control Process"
    protected void Page_Load(object sender, EventArgs e)
    {
        // Evaluates data-binding expressions placed in the page header.
        this.Page.Header.DataBind();

        // Runs on every load, so a caption the host sets before this point appears in the label.
        lblCaption.Text = Caption;
        
        // Unlike the book values below, these two are converted with ToString and so must be
        // present in the query string.
        MenuCode = Request.QueryString["MNC"].ToString();
        SearchCode = Request.QueryString["SearchCode"].ToString();
        // A missing book key stores null, which the property reads back as an empty string; for
        // example, no BookType in the URL makes BookType return "".
        BookID = Request.QueryString["BookID"];
        BookCode = Request.QueryString["BookCode"];
        BookPrefix = Request.QueryString["BookPrefix"];
        BookKey = Request.QueryString["BookKey"];
        BookType = Request.QueryString["BookType"];
        // Assigning PageAccess also runs InitButtons, so button state and the mode label are set
        // here on every request.
        PageAccess = new GeneralFunction().PageAccess(this.Page);
        // Makes a client click on Refresh post back with ibtRefresh as the event target.
        SetButtonScript();

        // The client functions decide first; returning false from them stops the browser from
        // submitting the click.
        ibtPrint.Attributes.Add("onClick", "return validateRecord();");
        ibtRefresh.Attributes.Add("onClick", "return refreshRecord();");

        try
        {
            // Logged with flag "e" on every request; a missing UserId session value converts to 0,
            // and any failure is shown as an alert instead of stopping the page.
            GenFunction.UpdateUserLogMaster(Convert.ToInt32(Session["UserId"]), Request.ServerVariables["REMOTE_HOST"].ToString(), "e");
        }
        catch (Exception ex)
        {
            GenFunction.AlertUser(ex.Message.ToString(), this.Page);
        }
        // On first load only, the hidden action field starts with the loading text and a second
        // log entry with flag "a" is written.
        if (!IsPostBack)
        {
            this.hdnPageAction.Value = "...Loading...";

            try
            {
                GenFunction.UpdateUserLogMaster(Convert.ToInt32(Session["UserId"]), Request.ServerVariables["REMOTE_HOST"].ToString(), "a");
            }
            catch (Exception ex)
            {
                GenFunction.AlertUser(ex.Message.ToString(), this.Page);
            }

          string username = System.Security.Principal.WindowsIdentity.GetCurrent().Name.ToString();
          string[] words;
          string cusername;

          words = username.Split('\\');
          cusername = "";
          for (int index = 0; index < words.Length; index++)
          {
            if (cusername.Trim() != "")
            {
              cusername = cusername + "||";
            }
            cusername = cusername + words[index];
          }
        }
    }
    #endregion

    #region "Event Handling"
    protected void ibtPrint_Click(object sender, ImageClickEventArgs e)
    {
        // The status text goes into both the label and the hidden field so client script can see
        // which action is running, before the event is raised.
        lblloading.Text = "...Printing...";
        this.hdnPageAction.Value = lblloading.Text;
        OnPrint();
    }

    protected void ibtRefresh_Click(object sender, ImageClickEventArgs e)
    {
        lblloading.Text = "...Refreshing...";
        this.hdnPageAction.Value = lblloading.Text;
        OnRefresh();
    }

    protected void ibtGraph_Click(object sender, ImageClickEventArgs e)
    {
        OnGraph();
    }

    protected void ibtHelp_Click(object sender, ImageClickEventArgs e)
    {
        OnHelp();
    }

    protected void ibtExit_Click(object sender, ImageClickEventArgs e)
    {
        // The redirect itself, if any, happens in OnExit after the handlers run.
        lblloading.Text = "...Closing...";
        this.hdnPageAction.Value = lblloading.Text;
        OnExit();
    }
    #endregion

    #region "Buttons"
    //================[On Print Button]=========================================//
    protected void OnPrint()
    {
        if (DataLogPrintBarPrint != null)
        {
            DataLogPrintBarPrintArgs e = new DataLogPrintBarPrintArgs(DataLogPrintBarPrintArgs.DataLogPrintBarPrint.Print);
            this.DataLogPrintBarPrint(this, e);
        }
    }
    //================[ON Refresh Button]=======================================//
    protected void OnRefresh()
    {
        if (DataLogPrintBarRefresh != null)
        {
            DataLogPrintBarRefreshArgs e = new DataLogPrintBarRefreshArgs(DataLogPrintBarRefreshArgs.DataLogPrintBarRefresh.Refresh);
            this.DataLogPrintBarRefresh(this, e);
            // After the host's handlers refresh the data, buttons, images and the mode label are
            // rebuilt from PageAccess and PageMode; this runs only when a refresh handler is
            // attached.
            SetButtons("F");
        }
    }
    //================[On Graph Button]========================================//
    protected void OnGraph()
    {
        if (DataLogPrintBarGraph != null)
        {
            DataLogPrintBarGraphArgs e = new DataLogPrintBarGraphArgs(DataLogPrintBarGraphArgs.DataLogPrintBarGraph.Graph);
            this.DataLogPrintBarGraph(this, e);
        }
    }

    //================[ON Help Button]========================================//
    protected void OnHelp()
    {
        if (DataLogPrintBarHelp != null)
        {
            string RelaPath = Server.MapPath("../InformationPage.aspx");
            // The menu code is URL-encoded, e.g. "AB 1" becomes "AB+1"; the relative path is
            // resolved by the browser against the current page.
            string pagename = "../InformationPage.aspx" + "?MENUCODE=" + HttpUtility.UrlEncode(this.MenuCode);
            // Registers script that opens the information page in a new window when the response
            // loads; the "Windowopen" key keeps it to one registration per response.
            ScriptManager.RegisterClientScriptBlock(this.Page, this.Page.GetType(), "Windowopen", "window.open('" + pagename + "','', 'top=20,left=20,title=no,scrollbars=yes,resizable=yes,status=yes');", true);
        }
    }

    //================[On Exit Button]=========================================//
    protected void OnExit()
    {
        if (DataLogPrintBarExit != null)
        {
            DataLogPrintBarExitArgs e = new DataLogPrintBarExitArgs(DataLogPrintBarExitArgs.DataLogPrintBarExit.Exit);
            this.DataLogPrintBarExit(this, e);

            // Redirects only if a handler set handled to true; Response.Redirect ends the current
            // response, so nothing after it runs.
            if (e.handled)
            {
                Response.Redirect("~/App_System/AppDetail.aspx");
            }
        }
    }
    #endregion

    #region "Event Function"
    /// <summary>
    /// The argument is not inspected; any action re-applies buttons for the current PageMode.
    /// </summary>
    public void DataLogPrintBarAction(iERPDataLogPrintBar.DataLogPrintBarActionArgs a)
    {
        //===================[Refresh]======================================//
        this.SetButtons(this.PageMode);
    }
    #endregion

    #region "Setting Function"
    /// <summary>
    /// Changes one button and its image together, e.g. disabling Print gives
    /// "~/ToolBarIcon/CALVIVIOButtonPrintDisable.png" and enabling it gives
    /// "CALVIVIOButtonPrint.png"; other enum values leave everything unchanged.
    /// </summary>
    public void SetButtonMode(iERPDataLogPrintBar.DataLogPrintBarButton Button, bool enable)
    {
        string sFooter = "";

        switch (Button)
        {
            case iERPDataLogPrintBar.DataLogPrintBarButton.Print:
                ibtPrint.Enabled = enable;
                ibtPrint.ImageUrl = "~/ToolBarIcon/" + "CALVIVIOButtonPrint" + ((ibtPrint.Enabled) ? sFooter.Trim() + ".png" : "Disable.png");
                break;
            case iERPDataLogPrintBar.DataLogPrintBarButton.Refresh:
                ibtRefresh.Enabled = enable;
                ibtRefresh.ImageUrl = "~/ToolBarIcon/" + "CALVIVIOButtonRefresh" + ((ibtRefresh.Enabled) ? sFooter.Trim() + ".png" : "Disable.png");
                break;
        }
    }

    protected void InitButtons(String PgAccess)
    {
        // The access string is read inside SetButtons through the PageAccess property, so the
        // parameter only triggers the rebuild.
        SetButtons(this.PageMode);
    }

    protected void SetButtons(String cAction)
    {
        // The ColorTheme app setting must exist; it is split on '/', e.g. "Blue/Dark" gives type
        // "Blue", and any type other than yellow, compared in upper case, turns the caption and
        // mode labels antique white.
        String cColorTheme = System.Configuration.ConfigurationManager.AppSettings["ColorTheme"].ToString();
        string[] sColor = cColorTheme.Split('/');

        String sType = sColor[0];
        String sFooter = sColor[0];

        if (sColor.Length > 1)
        {
            sFooter = sColor[1];
        }

        if (sType.ToUpper() != "YELLOW")
        {
            lblCaption.ForeColor = System.Drawing.Color.AntiqueWhite;
            lblMode.ForeColor = System.Drawing.Color.AntiqueWhite;
        }

        
        sFooter = "";
        // All four images are first reset to their enabled versions, before the access check
        // decides Print's state.
        ibtRefresh.ImageUrl = "~/ToolBarIcon/" + "CALVIVIOButtonRefresh" + sFooter.Trim() + ".png";
        ibtPrint.ImageUrl = "~/ToolBarIcon/" + "CALVIVIOButtonPrint" + sFooter.Trim() + ".png";
        ibtHelp.ImageUrl = "~/ToolBarIcon/" + "CALVIVIOButtonHelp" + sFooter.Trim() + ".png";
        ibtExit.ImageUrl = "~/ToolBarIcon/" + "CALVIVIOButtonExit" + sFooter.Trim() + ".png";
        // Refresh is always enabled here, while Print is only ever disabled here and never
        // re-enabled, so otherwise its state comes from the markup or SetButtonMode.
        ibtRefresh.Enabled = true;
        // The fifth character of the access string is the print right, e.g. "11110" disables Print
        // and "11111" leaves it alone; the string must have at least five characters.
        String printRight = PageAccess.Substring(4, 1);
        if (printRight == "0") { ibtPrint.Enabled = false; }

        //--[Set Mode]---//
        SetMode(this.PageMode);

        //-------[Set Button Image]--------//
        ibtPrint.ImageUrl = "~/ToolBarIcon/" + "CALVIVIOButtonPrint" + ((ibtPrint.Enabled) ? sFooter.Trim() + ".png" : "Disable.png");
        // Each disabled button gets the "Disable.png" variant, e.g. a disabled Print shows
        // CALVIVIOButtonPrintDisable.png, so images always match the Enabled flags set above.
        ibtRefresh.ImageUrl = "~/ToolBarIcon/" + "CALVIVIOButtonRefresh" + ((ibtRefresh.Enabled) ? sFooter.Trim() + ".png" : "Disable.png");
        ibtHelp.ImageUrl = "~/ToolBarIcon/" + "CALVIVIOButtonHelp" + ((ibtHelp.Enabled) ? sFooter.Trim() + ".png" : "Disable.png");
        ibtExit.ImageUrl = "~/ToolBarIcon/" + "CALVIVIOButtonExit" + ((ibtExit.Enabled) ? sFooter.Trim() + ".png" : "Disable.png");
    }

    protected void SetMode(String cMode)
    {
        // Print is the default label, so any mode other than A or E, including F, shows Print.
        lblMode.Text = " Print... ";

        if (cMode == "A")
        {
            lblMode.Text = " Add... ";
        }
        else if (cMode == "E")
        {
            lblMode.Text = " Edit... ";
        }
        else if (cMode == "F")
        {
            lblMode.Text = " Print... ";
        }
    }

    private void SetResizeScript()
    {
        StringBuilder sbrResize = new StringBuilder();
        sbrResize.Append("resizeHolder();");
    }

    private void SetButtonScript()
    {
        StringBuilder sbrClose = new StringBuilder();

        // Gives a client script call that posts the form back with ibtRefresh as the event target;
        // the semicolon lets further script follow it.
        sbrClose.Append(this.Page.GetPostBackEventReference(ibtRefresh));
        sbrClose.Append(";");

        this.ibtRefresh.Attributes.Add("onclick", sbrClose.ToString());
    }
    #endregion

    //============================[Class Member]=================================//
    #region "Function"
    //============================================================
    //--[Get SQL Value]--//
    //============================================================
    public String GetSqlValue(String DataValue)
    {
        String cRetVal = "";

        string cKey = DataValue;
        // The first character picks the value source, so the token must not be empty.
        switch (DataValue.Substring(0, 1))
        {
            case "|":
                // Every occurrence of the delimiter is removed, not only the ends, e.g. "|UserId|"
                // reads Session["UserId"].
                cKey = cKey.Replace("|", "");
                cRetVal = Session[cKey].ToString();
                break;
            case "[":
                cKey = cKey.Replace("[", "");
                cKey = cKey.Replace("]", "");
                // For example, "[BookID]" returns the BookID query-string value.
                cRetVal = Request.QueryString[cKey].ToString();
                break;
            case "(":
                cKey = cKey.Replace("(", "");
                cKey = cKey.Replace(")", "");
                // For example, "(txtName)" looks up a control by ID through the page's
                // FindControl; an unknown ID or an unlisted control type leaves the result empty.
                var cCtrl = this.Page.FindControl(cKey);

                if (cCtrl != null)
                {
                    // Types are compared exactly, so a class derived from one of these controls
                    // matches no branch and yields "".
                    if (cCtrl.GetType() == typeof(TextBox))
                    {
                        cRetVal = ((TextBox)cCtrl).Text;
                    }
                    else if (cCtrl.GetType() == typeof(DropDownList))
                    {
                        // A drop-down gives the value of its selected item, not its display text.
                        cRetVal = ((DropDownList)cCtrl).SelectedItem.Value;
                    }
                    else if (cCtrl.GetType() == typeof(RadioButtonList))
                    {
                        cRetVal = ((RadioButtonList)cCtrl).SelectedValue;
                    }
                    else if (cCtrl.GetType() == typeof(RadioButton))
                    {
                        // A radio button gives its Text, while a check box gives "True" or
                        // "False".
                        cRetVal = ((RadioButton)cCtrl).Text;
                    }
                    else if (cCtrl.GetType() == typeof(CheckBox))
                    {
                        cRetVal = ((CheckBox)cCtrl).Checked.ToString();
                    }
                    else if (cCtrl.GetType() == typeof(CheckBoxList))
                    {
                        cRetVal = ((CheckBoxList)cCtrl).SelectedValue;
                    }
                }
                break;
            case "{":
                cKey = cKey.Replace("{", "");
                cKey = cKey.Replace("}", "");
                // Braces mark a literal, e.g. "{abc}" returns "abc".
                cRetVal = cKey;
                break;
            case "<":
                cKey = cKey.Replace("<", "");
                cKey = cKey.Replace(">", "");
                // Reads this control's own view state, e.g. "<BookCode>" returns the value stored
                // by the BookCode property.
                cRetVal = (String)(ViewState[cKey]);
                break;
            default:
                // A token with no known prefix passes through unchanged.
                cRetVal = cKey;
                break;
        }
        // Colons become commas in every result, e.g. "{1:2:3}" returns "1,2,3".
        cRetVal = cRetVal.Replace(":", ",");

        return cRetVal;
    }

    public SqlDbType GetSqlDbType(string DataType)
    {
        // The initial BigInt is always replaced; names are matched after trimming and
        // upper-casing, e.g. " nvarchar " gives NVarChar, while unlisted names such as "INT" fall
        // back to VarChar.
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
    #endregion

    public void RefreshDataLogPrintBar()
    {
        // Public entry for a host page to re-apply button state after changing PageMode or access.
        SetButtons(this.PageMode);
    }

    public void InitDataLogPrintBarEvents()
    {
       
    }
}

//-[DataLogPrintBarPrintArgs]-//
public class DataLogPrintBarPrintArgs : EventArgs
{
    /// <summary>
    /// Each argument class carries a single-value action and a handled flag that a handler can set;
    /// in this control only the Exit arguments' flag is read.
    /// </summary>
    public enum DataLogPrintBarPrint { Print };

    public DataLogPrintBarPrint action;
    public bool handled;

    public DataLogPrintBarPrintArgs(DataLogPrintBarPrint a)
    {
        action = a;
    }

} //-[end of DataLogPrintBarPrintArgs-]-//

//-[DataLogPrintBarGraphArgs]-//
public class DataLogPrintBarGraphArgs : EventArgs
{
    /// <summary>
    /// Raised from ibtGraph_Click, though SetButtons sets no image or enabling for a graph button.
    /// </summary>
    public enum DataLogPrintBarGraph { Graph };

    public DataLogPrintBarGraph action;
    public bool handled;

    public DataLogPrintBarGraphArgs(DataLogPrintBarGraph a)
    {
        action = a;
    }

} //-[end of DataLogPrintBarGraphArgs-]-//

//-[DataLogPrintBarRefreshArgs]-//
public class DataLogPrintBarRefreshArgs : EventArgs
{
    public enum DataLogPrintBarRefresh { Refresh };

    public DataLogPrintBarRefresh action;
    public bool handled;

    public DataLogPrintBarRefreshArgs(DataLogPrintBarRefresh a)
    {
        action = a;
    }
} //-[end of DataLogPrintBarRefreshArgs-]-//

//-[DataLogPrintBarHelpArgs]-//
public class DataLogPrintBarHelpArgs : EventArgs
{
    /// <summary>
    /// No Help arguments are created in this control, since OnHelp opens a window instead of
    /// raising its event.
    /// </summary>
    public enum DataLogPrintBarHelp { Help };

    public DataLogPrintBarHelp action;
    public bool handled;

    public DataLogPrintBarHelpArgs(DataLogPrintBarHelp a)
    {
        action = a;
    }
} //-[end of DataLogPrintBarHelpArgs-]-//

//-[DataLogPrintBarExitArgs]-//
public class DataLogPrintBarExitArgs : EventArgs
{
    public enum DataLogPrintBarExit { Exit };

    public DataLogPrintBarExit action;
    /// <summary>
    /// A handler sets this to true to make OnExit redirect to the application detail page.
    /// </summary>
    public bool handled;

    public DataLogPrintBarExitArgs(DataLogPrintBarExit a)
    {
        action = a;
    }

} //-[end of DataLogPrintBarExitArgs-]-//
