/*
 * Shows the last recorded error in a grid, with stack trace, source, target and all server
 * variables added only for requests from the server itself, and puts a generic notice with the
 * session's page name into a label. All binding happens on the first load; postbacks only toggle
 * the details panel.
 */
using System;
using System.Configuration;
using System.Data;
using System.Drawing;

public partial class ErrorPage : System.Web.UI.Page
{
    protected void Page_PreInit(object sender, EventArgs e)
    {
        // A page theme can only be assigned in PreInit, so the setting is read here rather than in
        // Page_Load.
        Page.Theme = Convert.ToString(ConfigurationManager.AppSettings["ColorTheme"]);
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs on every request, postbacks included, so binding expressions in the head resolve
        // each time.
        Page.Header.DataBind();
        if (!(IsPostBack))
        {
            BindError();
            // Where the error happened and what the server holds is shown on the server itself only.
            if (Request.IsLocal) BindServerVariables();
            LogError();
            // Must come after the grid sources are set, since this one call binds both grids and
            // the page.
            this.DataBind();
        }
    }

    private void BindError()
    {
        // Create Last Error Table
        DataTable tblLastError = new DataTable();
        tblLastError.Columns.Add(new DataColumn("Error Item"));
        tblLastError.Columns.Add(new DataColumn("Error Value"));
        // Add Rows
        DataRow row;
        // Message
        row = tblLastError.NewRow();
        row[0] = "Message";
        // Reads the inner exception of the stored error rather than the error itself.
        row[1] = Utilities.LastError.InnerException.Message;
        tblLastError.Rows.Add(row);
        dgLastError.DataSource = tblLastError;
        // The source is set before this return, so a remote request binds a one-row table, while a
        // local one keeps filling the same table.
        if (!Request.IsLocal) return;
        // StackTrace
        row = tblLastError.NewRow();
        row[0] = "StackTrace";
        row[1] = Utilities.LastError.InnerException.StackTrace;
        tblLastError.Rows.Add(row);
        // Source
        row = tblLastError.NewRow();
        row[0] = "Source";
        row[1] = Utilities.LastError.InnerException.Source;
        tblLastError.Rows.Add(row);
        // Error Target Source
        row = tblLastError.NewRow();
        row[0] = "ErrorTarget";
        row[1] = Utilities.LastError.InnerException.TargetSite;
        tblLastError.Rows.Add(row);
        dgLastError.DataSource = tblLastError;
    }

    private void BindUserInfo()
    {
    }


    private void BindServerVariables()
    {
        DataTable tblServerVariables = new DataTable();
        tblServerVariables.Columns.Add(new DataColumn("Server Variable"));
        tblServerVariables.Columns.Add(new DataColumn("Value"));
        // Enumerating the collection yields variable names; each row pairs a name with its value.
        foreach (string key in Request.ServerVariables)
        {
            DataRow row;
            row = tblServerVariables.NewRow();
            row[0] = key;
            row[1] = Request.ServerVariables[key];
            tblServerVariables.Rows.Add(row);
        }
        dgServerVariables.DataSource = tblServerVariables;
    }

    private void LogError()
    {
        // Display
        string displayString = "<FONT size='2'><U><b>Error Details:</b></U></font><br><br>";
        // A missing session entry converts to an empty string, leaving the page name blank.
        displayString = displayString + "<b>Page Name: " + System.Convert.ToString(Session["PageName"]) + "</b><br><br><br>";
        displayString = displayString + "<b>Error in application please contact system administrator." + "We appreciate your patience. </b>";
        this.lblError.Text = displayString;
    }

    protected void btnShowHide_Click(object sender, EventArgs e)
    {
        // Each click flips the panel's visibility and sets the button text to the opposite action.
        if (pnlErrorInfo.Visible == false)
        {
            btnShowHide.Text = "hide";
            btnShowHide.ForeColor = Color.Red;
            pnlErrorInfo.Visible = true;
        }
        else
        {
            btnShowHide.Text = "show";
            btnShowHide.ForeColor = Color.Red;
            pnlErrorInfo.Visible = false;
        }
    }

}
