/*
 * Builds a left-hand navigation menu from database rows and lets the user search it. On the first
 * request, Page_LoadComplete calls GenerateProjectModule, which fills the numbered header controls
 * tb1..tb20 and their paired TreeViews trvtb1..trvtb20, one pair per module row. GenerateMenuTree
 * adds each module's top menu items, and MenuGroupTree recurses into deeper levels. On postbacks
 * nothing is rebuilt; a startup script collapses every visible module except the one held in
 * hdnTreeNo. The search button walks the visible trees depth-first and keeps its position in
 * hidden fields, so repeated clicks step through successive matches.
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
using System.Xml.Linq;
using System.Web.UI.WebControls.Expressions;
using System.Web.Management;

/// <summary>
/// IRequiresSessionState gives the handler read/write session access, which the menu needs for
/// UserGroupId, MENUNAME and UserId.
/// </summary>
public class LeftMenu : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    protected AjaxControlToolkit.ToolkitScriptManager ScriptManager1;
    /// <summary>
    /// hdnMenuName receives "tab" plus the slot number of the module named in Session["MENUNAME"];
    /// hdnModuleName is the value btnSetMenu copies back into that session key.
    /// </summary>
    protected HiddenField hdnMenuName;
    protected HiddenField hdnModuleName;
    protected HiddenField hdnSearch;
    /// <summary>
    /// Search state carried between postbacks: hdnTreeNo is the slot of the tree holding the last
    /// hit, hdnNodeNo is that hit's running position (-1 before any hit), and hdnRunningNo is the
    /// counter used during a walk.
    /// </summary>
    protected HiddenField hdnTreeNo;
    protected HiddenField hdnNodeNo;
    protected HiddenField hdnRunningNo;
    protected ImageButton imgbtnSearch;
    protected TextBox txtSearch;
    protected HtmlImage Img0;
    /// <summary>
    /// Headers and trees are paired by number and found by building "tb" + n and "trvtb" + n for
    /// Page.FindControl, so ids must keep this pattern. The loops only cover 1 through 20, which
    /// leaves tb0 outside them.
    /// </summary>
    protected HtmlGenericControl tb0;
    protected HtmlGenericControl tb1;
    protected TreeView trvtb1;
    protected HtmlGenericControl tb2;
    protected TreeView trvtb2;
    protected HtmlGenericControl tb3;
    protected TreeView trvtb3;
    protected HtmlGenericControl tb4;
    protected TreeView trvtb4;
    protected HtmlGenericControl tb5;
    protected TreeView trvtb5;
    protected HtmlGenericControl tb6;
    protected TreeView trvtb6;
    protected HtmlGenericControl tb7;
    protected TreeView trvtb7;
    protected HtmlGenericControl tb8;
    protected TreeView trvtb8;
    protected HtmlGenericControl tb9;
    protected TreeView trvtb9;
    protected HtmlGenericControl tb10;
    protected TreeView trvtb10;
    protected HtmlGenericControl tb11;
    protected TreeView trvtb11;
    protected HtmlGenericControl tb12;
    protected TreeView trvtb12;
    protected HtmlGenericControl tb13;
    protected TreeView trvtb13;
    protected HtmlGenericControl tb14;
    protected TreeView trvtb14;
    protected HtmlGenericControl tb15;
    protected TreeView trvtb15;
    protected HtmlGenericControl tb16;
    protected TreeView trvtb16;
    protected HtmlGenericControl tb17;
    protected TreeView trvtb17;
    protected HtmlGenericControl tb18;
    protected TreeView trvtb18;
    protected HtmlGenericControl tb19;
    protected TreeView trvtb19;
    protected HtmlGenericControl tb20;
    protected TreeView trvtb20;
    protected HtmlImage Img1;
    protected HtmlGenericControl Div1;
    protected HtmlTable tbltreesub;
    protected HtmlTable tbltree;
    protected HtmlGenericControl divLeftMenu;
    protected Label lblMenu;
    protected Button btnSetMenu;
    protected UpdatePanel UpdatePanel4;
    protected System.Web.UI.Timer Timer1;
    protected HtmlForm frmleft;

    /// <summary>
    /// Used here only to show the "No Match..." alert from the search handler.
    /// </summary>
    public GeneralFunction GenFunction = new GeneralFunction();
    protected void Page_PreInit(object sender, EventArgs e)
    {
        // PreInit is the last stage at which a page theme can be assigned; the theme name comes
        // from the ColorTheme app setting.
        Page.Theme = ConfigurationManager.AppSettings["ColorTheme"];
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        Page.Header.DataBind();
        if (!IsPostBack)
        {
            // LoadComplete runs later in this same request and overrides both values, so the
            // rendered first response shows the menu labelled "Menu".
            divLeftMenu.Visible = false;
            lblMenu.Text = "Please Wait...";
        }
    }

    protected void Page_LoadComplete(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            Page.Header.DataBind();
            // The menu is built only on the first request; postbacks rely on what the controls
            // carry over in view state.
            GenerateProjectModule();
            divLeftMenu.Visible = true;
            lblMenu.Text = "Menu";
        }
        else
        {
            // Builds one ModuleOpenClose call for each visible header whose number differs from
            // hdnTreeNo. For example, with tb1..tb3 visible and hdnTreeNo "2", the script is
            // "ModuleOpenClose('tb1','');ModuleOpenClose('tb3','');".
            string cCloseTab = "";
            for (int i = 1; i <= 20; i++)
            {
                string tbRowName = "tb" + i.ToString();
                System.Web.UI.Control ctrlRow = Page.FindControl(tbRowName);
                if ( ctrlRow.Visible && hdnTreeNo.Value != i.ToString())
                {
                    cCloseTab = cCloseTab + "ModuleOpenClose('" + tbRowName + "','');";
                }
            }
            if (cCloseTab != "")
                ScriptManager.RegisterStartupScript(Page, Page.GetType(), "jsCall", cCloseTab, true);
        }
   
    }

    protected void Timer1_Tick(object sender, EventArgs e)
    {

    }

    /// <summary>
    /// Converts the value to a string and doubles each single quote so it can sit inside a quoted
    /// SQL literal; for example, a'b becomes a''b.
    /// </summary>
    private static string SqlText(object value)
    {
        return Convert.ToString(value).Replace("'", "''");
    }
    
    /// <summary>
    /// Reads the module list for the session's user group and assigns row i to slot i + 1. It sets
    /// each header's click script, icon and caption, builds that slot's tree, and hides every slot
    /// left over.
    /// </summary>
    private void GenerateProjectModule()
    {
        iERP_DataLayer iERPData = new iERP_DataLayer();
        DataSet ds = new DataSet();
        ds = iERPData.GetDataSetSql("Execute ProjectModule_ListData '" + SqlText(Session["UserGroupId"]) + "'");

        string cModuleCodeName = "";
        if (Session["MENUNAME"] != null)
            cModuleCodeName = Session["MENUNAME"].ToString();

        string script = "PinUpOpen();";
        int iInitTabCount = 1;
        if (ds.Tables[0].Rows.Count > 0)
        {
            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
            {
                // The comparison ignores case and outer spaces. If several rows match, the last
                // one wins; if none match, hdnMenuName keeps its value.
                if (cModuleCodeName.Trim().ToUpper() ==
                    ds.Tables[0].Rows[i]["ModuleName"].ToString().Trim().ToUpper())
                    hdnMenuName.Value = "tab" + iInitTabCount.ToString().Trim();
                

                string tbRowName = "tb" + iInitTabCount.ToString();
                System.Web.UI.Control ctrlRow = Page.FindControl(tbRowName);
                if (ctrlRow != null)
                {
                    // Commands containing MAIN.ASPX or APPDETAIL.ASPX (case-insensitive) only call
                    // opn. Any other command also opens in the window named Details, which is the
                    // same target the tree nodes use.
                    if (ds.Tables[0].Rows[i]["ModuleCommand"].ToString().ToUpper().IndexOf("MAIN.ASPX") >= 0 ||
                        ds.Tables[0].Rows[i]["ModuleCommand"].ToString().ToUpper().IndexOf("APPDETAIL.ASPX") >= 0)
                        ((HtmlGenericControl)ctrlRow).Attributes.Add("onclick", "opn(this.id,'" +
                            ds.Tables[0].Rows[i]["ModuleName"].ToString() + "');");
                    else
                        ((HtmlGenericControl)ctrlRow).Attributes.Add("onclick", "opn(this.id,'" +
                            ds.Tables[0].Rows[i]["ModuleName"].ToString() + "'); window.open('" +
                            ds.Tables[0].Rows[i]["ModuleCommand"].ToString() +
                            "',               'Details');");

                    //****Module Image***
                    string img = "&nbsp;<img  id='Img" + iInitTabCount.ToString().Trim() + "' src='" + ds.Tables[0].Rows[i]["ModuleImagePath"].ToString() +
                        "' vspace='3'>";
                    img = img + "&nbsp;" + ds.Tables[0].Rows[i]["ModuleName"].ToString(); 
                    ((HtmlGenericControl)ctrlRow).InnerHtml = img;
                }


                // A slot whose header is missing can still get a tree, because the two lookups are
                // independent.
                string trvRowName = "trvtb" + iInitTabCount.ToString();
                Control ctrlTreeView = Page.FindControl(trvRowName);
                if (ctrlTreeView != null)
                    GenerateMenuTree((TreeView)ctrlTreeView, ds.Tables[0].Rows[i]["ModuleCode"].ToString());


                // Every row adds a collapse call after the initial PinUpOpen(). Rows beyond the
                // twentieth find no tb or trvtb control, so they get no header or tree, but their
                // call is still added.
                script = script + "ModuleOpenClose('" + tbRowName + "','');";
                iInitTabCount++;
            }
        }
        

        if (script != "")
            ScriptManager.RegisterStartupScript(Page, Page.GetType(), "jsCall", script, true);

        

        // iInitTabCount is now one past the last filled slot. With three modules it is 4, so slots
        // 4..20 are hidden and their trees emptied.
        for (int i = iInitTabCount; i <= 20; i++)
        {
            string tbRowName = "tb" + i.ToString();
            System.Web.UI.Control ctrlRow = Page.FindControl(tbRowName);
            ctrlRow.Visible = false;

            string trvRowName = "trvtb" + i.ToString();
            Control ctrlTreeView = Page.FindControl(trvRowName);
            if (ctrlTreeView != null)
            {
                ((TreeView)ctrlTreeView).Nodes.Clear();
                ctrlTreeView.Visible = false;
            }
        }

        ds.Dispose(); iERPData = null;
    }

    /// <summary>
    /// Adds the top-level items of module cModule to TreeObj. It calls ProjectMenu_Populate with
    /// the user group, level 0, the module code and an empty group code. Each row then hands its
    /// node to MenuGroupTree for the deeper levels.
    /// </summary>
    private void GenerateMenuTree(TreeView TreeObj, string cModule)
    {
        TreeObj.Nodes.Clear();
        TreeObj.NodeIndent = 10;

        TreeNode mNode;
        iERP_DataLayer iERPData = new iERP_DataLayer();
        DataSet ds = new DataSet();
        string nURL = "";

        string cSql = "Execute ProjectMenu_Populate " + Session["UserGroupId"] +
                      ",0,'" + SqlText(cModule) + "'," + "''";
                      

        try
        {
            ds = iERPData.GetDataSetSql(cSql);
            if (ds.Tables[0].Rows.Count > 0)
            {
                for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                {

                    nURL = ds.Tables[0].Rows[i]["MenuCommand"].ToString();
                    string[] aURL = ds.Tables[0].Rows[i]["MenuCommand"].ToString().Split('?');
                    // Concatenates the five right flags after converting each to Int16. Show 1,
                    // add 1, edit 0, delete 0 and print 1 give "11001".
                    string cPageLoadSecurity = string.Concat
                                              (Convert.ToInt16(ds.Tables[0].Rows[i]["MenuShowRight"]).ToString(),
                                              Convert.ToInt16(ds.Tables[0].Rows[i]["MenuAddRight"]).ToString(),
                                              Convert.ToInt16(ds.Tables[0].Rows[i]["MenuEditRight"]).ToString(),
                                              Convert.ToInt16(ds.Tables[0].Rows[i]["MenuDeleteRight"]).ToString(),
                                              Convert.ToInt16(ds.Tables[0].Rows[i]["MenuShowPrint"]).ToString()
                        );
                    // Keeps the command's path before '?', adds the MDC, MNC (module name), MNC
                    // (menu code), MNN and PgAccess parameters, and then appends the command's own
                    // query. For example, command "Forms/Item.aspx?BookType=S", module
                    // INV/Inventory, menu 101/Items and rights 11001 give
                    // "Forms/Item.aspx?MDC=INV&MNC=Inventory&MNC=101&MNN=Items&PgAccess=11001&BookType=S".
                    nURL = aURL[0] + "?MDC=" + ds.Tables[0].Rows[i]["ModuleCode"].ToString() + "&MNC=" + ds.Tables[0].Rows[i]["ModuleName"].ToString() +
                        "&MNC=" + ds.Tables[0].Rows[i]["MenuCode"].ToString() + "&MNN=" + ds.Tables[0].Rows[i]["MenuName"] + "&PgAccess=" + cPageLoadSecurity;

                    // Split on '?' yields more than two pieces when the command has several
                    // question marks; only the piece after the first one is appended.
                    if (aURL.Length >= 2)
                        nURL = nURL + "&" + aURL[1];

                    // The search ignores case. Because the command's query is always appended
                    // after "&", a BookType at its start is found. When the parameter is absent,
                    // an empty BookType is added so the target page always receives it.
                    if (nURL.ToUpper().IndexOf("&BOOKTYPE=") == -1)
                    {
                        nURL = nURL + "&BookType=";
                    }


                    mNode = new System.Web.UI.WebControls.TreeNode();
                    mNode.Value = ds.Tables[0].Rows[i]["MenuCode"].ToString();
                    mNode.Text = ds.Tables[0].Rows[i]["MenuName"].ToString();
                    mNode.ToolTip = ds.Tables[0].Rows[i]["MenuName"].ToString();

                    // Module-level commands (MAIN.ASPX or APPDETAIL.ASPX) only expand the node.
                    // Any other command both selects the node and navigates to nURL in the Details
                    // window.
                    if (ds.Tables[0].Rows[i]["MenuCommand"].ToString().ToUpper().IndexOf("MAIN.ASPX") >= 0
                        || ds.Tables[0].Rows[i]["MenuCommand"].ToString().ToUpper().IndexOf("APPDETAIL.ASPX") >= 0)
                    {
                        mNode.SelectAction = TreeNodeSelectAction.Expand;
                        if (!Convert.IsDBNull(ds.Tables[0].Rows[i]["MenuImagePath"]))
                        {
                            mNode.ImageUrl = ds.Tables[0].Rows[i]["MenuImagePath"].ToString();
                        }
                    }
                    else
                    {
                        mNode.SelectAction = TreeNodeSelectAction.SelectExpand;
                        mNode.NavigateUrl = nURL;
                        mNode.Target = "Details";
                        if (!Convert.IsDBNull(ds.Tables[0].Rows[i]["MenuImagePath"]))
                        {
                            mNode.ImageUrl = ds.Tables[0].Rows[i]["MenuImagePath"].ToString();
                        }
                    }

                    // Nodes start collapsed; the search handler later expands the path to a match.
                    mNode.CollapseAll();
                    TreeObj.Nodes.Add(mNode);

                    // Passes the row's own MenuLevel. Inside MenuGroupTree, the recursive calls
                    // pass the child's MenuLevel + 1 instead.
                    MenuGroupTree(mNode, mNode.Value,
                        Convert.ToInt16(ds.Tables[0].Rows[i]["MenuLevel"]));
                }
            }
        }
        catch (Exception ex)
        {
            // The error text is written into the response. Nodes added before the failure stay in
            // the tree.
            Response.Write(ex.Message.ToString());
        }
        finally
        {
            ds.Dispose();
            iERPData = null;
        }
    }


    /// <summary>
    /// Loads the items under group nMenuGroup at level nMenuLevel and adds them as children of
    /// mNode. For each child, a second query checks whether it has children one level down, and the
    /// method recurses only when that query returns rows. Each child therefore costs one extra
    /// query, and the depth follows the data.
    /// </summary>
    private void MenuGroupTree(TreeNode mNode, string nMenuGroup, int nMenuLevel)
    {
        TreeNode eNode;
        iERP_DataLayer iERPData = new iERP_DataLayer();
        DataSet ds = new DataSet();
        DataSet rds = new DataSet();
        string nURL = "";
        string cSql = "Execute ProjectMenu_Populate " + Session["UserGroupId"] + "," + nMenuLevel + ",''," +
                      "'" + SqlText(nMenuGroup) + "'";
        string cChkSql;

        try
        {
            ds = iERPData.GetDataSetSql(cSql);
            if (ds.Tables[0].Rows.Count > 0)
            {
                for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                {
                    nURL = ds.Tables[0].Rows[i]["MenuCommand"].ToString();
                    string[] aURL = ds.Tables[0].Rows[i]["MenuCommand"].ToString().Split('?');
                    string cPageLoadSecurity = string.Concat
                                             (Convert.ToInt16(ds.Tables[0].Rows[i]["MenuShowRight"]).ToString(),
                                              Convert.ToInt16(ds.Tables[0].Rows[i]["MenuAddRight"]).ToString(),
                                              Convert.ToInt16(ds.Tables[0].Rows[i]["MenuEditRight"]).ToString(),
                                              Convert.ToInt16(ds.Tables[0].Rows[i]["MenuDeleteRight"]).ToString(),
                                              Convert.ToInt16(ds.Tables[0].Rows[i]["MenuShowPrint"]).ToString()
                                             );
                    nURL = aURL[0] + "?MDC=" + ds.Tables[0].Rows[i]["ModuleCode"].ToString() + "&MNC=" + ds.Tables[0].Rows[i]["ModuleName"].ToString() +
                            "&MNC=" + ds.Tables[0].Rows[i]["MenuCode"].ToString() + "&MNN=" + ds.Tables[0].Rows[i]["MenuName"] + "&PgAccess=" + cPageLoadSecurity;

                    if (aURL.Length >= 2)
                        nURL = nURL + "&" + aURL[1];

                    if (nURL.ToUpper().IndexOf("&BOOKTYPE=") == -1)
                    {
                        nURL = nURL + "&BookType=";
                    }

                    eNode = new System.Web.UI.WebControls.TreeNode();
                    eNode.Value = ds.Tables[0].Rows[i]["MenuCode"].ToString();
                    eNode.Text = ds.Tables[0].Rows[i]["MenuName"].ToString();
                    eNode.ToolTip = ds.Tables[0].Rows[i]["MenuName"].ToString();
                    eNode.CollapseAll();

                    if (!Convert.IsDBNull(ds.Tables[0].Rows[i]["MenuImagePath"]))
                    {
                        eNode.ImageUrl = ds.Tables[0].Rows[i]["MenuImagePath"].ToString();
                    }

                    if (ds.Tables[0].Rows[i]["MenuCommand"].ToString().ToUpper().IndexOf("MAIN.ASPX") >= 0 ||
                        ds.Tables[0].Rows[i]["MenuCommand"].ToString().ToUpper().IndexOf("APPDETAIL.ASPX") >= 0)
                    {
                        eNode.SelectAction = TreeNodeSelectAction.Expand;
                    }
                    else
                    {
                        eNode.SelectAction = TreeNodeSelectAction.SelectExpand;
                        eNode.NavigateUrl = nURL;
                        eNode.Target = "Details";
                    }

                    mNode.ChildNodes.Add(eNode);
                    // This query has the same form as the one the recursive call will run for this
                    // child. Its row count decides whether to recurse.
                    cChkSql = "Execute ProjectMenu_Populate " + Session["UserGroupId"] + "," +
                              (Convert.ToInt16(ds.Tables[0].Rows[i]["MenuLevel"]) + 1) + ",''," +
                              "'" + SqlText(ds.Tables[0].Rows[i]["MenuCode"].ToString()) + "'";
                    rds = iERPData.GetDataSetSql(cChkSql);
                    if (rds.Tables[0].Rows.Count > 0)
                    {

                        MenuGroupTree(eNode, ds.Tables[0].Rows[i]["MenuCode"].ToString(),
                            Convert.ToInt16(ds.Tables[0].Rows[i]["MenuLevel"]) + 1);
                    }

                }
            }
        }
        catch (Exception)
        {

        }
        finally
        {
            ds.Dispose();
            if (rds != null)
                rds.Dispose();
            iERPData = null;
        }
    }

    /// <summary>
    /// A static page method reachable from client script. EnableSession lets it read
    /// Session["UserId"], which is recorded with the text 'User Logged Out' through
    /// UserAuditTrail_Manage.
    /// </summary>
    [System.Web.Services.WebMethod(EnableSession = true)]
    public static void LogOutuser()
    {
        iERP_DataLayer iERPData = new iERP_DataLayer(); 
        iERPData.ExcuteNonSQL("Execute UserAuditTrail_Manage '" + SqlText(System.Web.HttpContext.Current.Session["UserId"].ToString()) +
           "','User Logged Out'");
    }
    protected void btnSetMenu_Click(object sender, EventArgs e)
    {
        // GenerateProjectModule reads this key on a later first load of the page to set
        // hdnMenuName.
        Session["MENUNAME"] = hdnModuleName.Value;
    }

    /// <summary>
    /// Each click restarts the node count at 0 and walks all visible trees in pre-order, numbering
    /// every node. It selects the first leaf whose text contains the search text (ignoring case)
    /// and whose number is greater than hdnNodeNo. For example, suppose matching leaves are
    /// numbered 2 and 5. The first click selects 2, the second selects 5, and the third finds
    /// nothing and alerts.
    /// </summary>
    protected void imgbtnSearch_Click(object sender, ImageClickEventArgs e)
    {
        if (txtSearch.Text == string.Empty)
            return;

        // New search text resets the position, so the walk accepts the first match again.
        if (hdnSearch.Value != txtSearch.Text)
        {
            hdnTreeNo.Value = "1";
            hdnNodeNo.Value = "-1";
        }

        hdnSearch.Value = txtSearch.Text;
        hdnRunningNo.Value = "0";
        // Within one TreeView, selecting a node replaces its earlier selection, so this pass only
        // clears the selection in trees other than hdnTreeNo.
        for (int i = 1; i <= 20; i++)
        {
            string tbRowName = "tb" + i.ToString();
            System.Web.UI.Control ctrlRow = Page.FindControl(tbRowName);
            if (ctrlRow.Visible)
            {
                string trvRowName = "trvtb" + i.ToString();
                Control ctrlTreeView = Page.FindControl(trvRowName);
                if (ctrlTreeView != null && ctrlTreeView.Visible &&
                    ((TreeView)ctrlTreeView).SelectedNode != null && hdnTreeNo.Value != i.ToString())
                    ((TreeView)ctrlTreeView).SelectedNode.Selected = false;
            }
        }

        for (int i = 1; i <= 20; i++)
        {
            string tbRowName = "tb" + i.ToString();
            System.Web.UI.Control ctrlRow = Page.FindControl(tbRowName);
            if (ctrlRow.Visible)
            {
                string trvRowName = "trvtb" + i.ToString();
                Control ctrlTreeView = Page.FindControl(trvRowName);
                if (ctrlTreeView != null && ctrlTreeView.Visible)
                {
                    foreach (System.Web.UI.WebControls.TreeNode node in ((TreeView)ctrlTreeView).Nodes)
                    {

                        hdnRunningNo.Value = (Convert.ToInt32(hdnRunningNo.Value) + 1).ToString();
                        // Only leaves can match; parent nodes are counted but never selected.
                        if (node.ChildNodes.Count == 0)
                        {
                            if (node.Text.ToUpper().IndexOf(txtSearch.Text.ToUpper()) >= 0
                                && Convert.ToInt32(hdnRunningNo.Value) > Convert.ToInt32(hdnNodeNo.Value))
                            {
                                node.Selected = true;
                                node.Expanded = true;
                                hdnTreeNo.Value = i.ToString();
                                hdnNodeNo.Value = hdnRunningNo.Value;
                                return;
                            }
                        }
                        else
                        {
                            // FindTreeNode records hdnNodeNo itself; here the top node is expanded
                            // and its tree slot saved.
                            if (FindTreeNode(node))
                            {
                                node.Expanded = true;
                                hdnTreeNo.Value = i.ToString();
                                return;
                            }
                        }
                    }
                }
            }
        }
        // Clearing hdnSearch makes the next click count as new text, which resets hdnNodeNo to -1
        // and starts again from the first match.
        hdnSearch.Value = "";
        GenFunction.AlertUser("No Match...", Page);
    }

    /// <summary>
    /// Recursive pre-order walk of trNode's descendants. It increments the shared hdnRunningNo
    /// exactly as the top-level loop does, so node numbers match between clicks. On a hit, it
    /// selects the leaf, expands its parent and stores hdnNodeNo. As the true result returns
    /// upward, each ancestor on the path is expanded so the match is visible.
    /// </summary>
    private bool FindTreeNode(TreeNode trNode)
    {
        bool lNodefound = false;
        foreach (System.Web.UI.WebControls.TreeNode child in trNode.ChildNodes)
        {
            hdnRunningNo.Value = (Convert.ToInt32(hdnRunningNo.Value) + 1).ToString();
            if (child.ChildNodes.Count == 0)
            {
                if (child.Text.ToUpper().IndexOf(txtSearch.Text.ToUpper()) >= 0
                    && Convert.ToInt32(hdnRunningNo.Value) > Convert.ToInt32(hdnNodeNo.Value))
                {
                    child.Selected = true;
                    trNode.Expanded = true;
                    hdnNodeNo.Value = hdnRunningNo.Value;
                    lNodefound = true;
                    return lNodefound;
                }
            }
            else
            {
                lNodefound = FindTreeNode(child);
                if (lNodefound)
                {
                    child.Expanded = true;
                    return lNodefound;
                }
            }
        }
        return lNodefound;
    }
}
