using System;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Web.Configuration;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

/// <summary>Helpers shared by the pages and bars: messages, controls, dates, lookups and audit trails.</summary>
public class GeneralFunction
{
    #region Messages
    public void AlertUser(string message, Page page)
    {
        string text = (message ?? "").Replace("\\", "\\\\").Replace("'", "\\'").Replace("\r", "").Replace("\n", "\\n");
        ScriptManager.RegisterClientScriptBlock(page, page.GetType(), "AlertUser" + text.GetHashCode(), "alert('" + text + "');", true);
    }

    public void NoRecordFound(Page page)
    {
        AlertUser("No records found...", page);
    }

    /// <summary>Strips the characters that would break a message inside a script alert.</summary>
    public string ReplaceASC(string message)
    {
        return (message ?? "").Replace("'", "").Replace(":", "").Replace(";", "").Replace("\r", "").Replace("\n", "");
    }
    #endregion

    #region Controls
    public void SetFocus(Page page, string clientId)
    {
        ScriptManager manager = ScriptManager.GetCurrent(page);
        if (manager != null) manager.SetFocus(clientId);
        else page.SetFocus(clientId);
    }

    /// <summary>Empties the input controls under root: text "", hidden fields "0", lists and boxes unselected.</summary>
    public void ClearAllControl(Control root, Control page)
    {
        foreach (Control control in root.Controls)
        {
            if (control is TextBox) ((TextBox)control).Text = "";
            else if (control is HiddenField) ((HiddenField)control).Value = "0";
            else if (control is ListControl) ((ListControl)control).ClearSelection();
            else if (control is CheckBox) ((CheckBox)control).Checked = false;
            else if (control is HtmlInputText) ((HtmlInputText)control).Value = "";
            if (control.HasControls() && !(control is UserControl)) ClearAllControl(control, page);
        }
    }

    /// <summary>Depth-first search of root and all its children for the control with that ID.</summary>
    public Control FindAllControl(Control root, string id)
    {
        if (root == null) return null;
        if (root.ID == id) return root;
        foreach (Control child in root.Controls)
        {
            Control found = FindAllControl(child, id);
            if (found != null) return found;
        }
        return null;
    }

    /// <summary>The control with that ID among the given ones (not their children), ignoring case.</summary>
    public Control GetObjectGridControls(ControlCollection controls, string id)
    {
        foreach (Control control in controls)
        {
            if (string.Equals(control.ID, id, StringComparison.OrdinalIgnoreCase)) return control;
        }
        return null;
    }
    #endregion

    #region Dates and text
    public string FormatDate(DateTime date)
    {
        return date.ToString("dd-MMM-yyyy", CultureInfo.InvariantCulture);
    }

    public string FormatNullableDate(string date)
    {
        if (string.IsNullOrEmpty(date) || date == "&nbsp;") return null;
        return FormatDate(Convert.ToDateTime(date));
    }

    public string FormatNullableDateTimeWithOutSec(string date)
    {
        if (string.IsNullOrEmpty(date) || date == "&nbsp;") return null;
        return Convert.ToDateTime(date).ToString("dd-MM-yyyy HH:mm", CultureInfo.InvariantCulture);
    }

    public string GetMonthName(int month, bool abbreviate)
    {
        DateTimeFormatInfo format = CultureInfo.InvariantCulture.DateTimeFormat;
        return abbreviate ? format.GetAbbreviatedMonthName(month) : format.GetMonthName(month);
    }

    /// <summary>The year two years back, or three before April (the financial year starts in April).</summary>
    public string getArchieveYear()
    {
        DateTime today = DateTime.Today;
        return (today.Year - (today.Month < 4 ? 3 : 2)).ToString();
    }

    public string getFirstDate()
    {
        return FormatDate(new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1));
    }

    /// <summary>Code, prefix, name and caption of a book type; only the code is known here.</summary>
    public string[] getBookMainInfo(string bookType)
    {
        return new string[] { bookType, "", "", "" };
    }

    public string TranslateNumber(string number)
    {
        return string.IsNullOrEmpty(number) ? "0" : number;
    }

    public string TranslateGridCountNumber(string number)
    {
        return string.IsNullOrEmpty(number) ? "25" : number;
    }

    public string Mid(string text, int start)
    {
        return start >= text.Length ? "" : text.Substring(Math.Max(start, 0));
    }

    public string Right(string text, int length)
    {
        return text.Substring(text.Length - length);
    }

    /// <summary>
    /// True when the web server runs files of that name or refuses to serve them (pages, handlers,
    /// services, code, configuration): a "*.ext" handler other than the static one matches it.
    /// </summary>
    public bool IsServerFile(string fileName)
    {
        HttpHandlersSection handlers = (HttpHandlersSection)WebConfigurationManager.GetSection("system.web/httpHandlers");
        foreach (HttpHandlerAction handler in handlers.Handlers)
        {
            if (handler.Path.StartsWith("*.") && !handler.Type.Contains("StaticFileHandler")
                && fileName.EndsWith(handler.Path.Substring(1), StringComparison.OrdinalIgnoreCase)) return true;
        }
        return false;
    }
    #endregion

    #region Database
    /// <summary>The first row's field, or "true"/"false" for existence when field is empty; "" when there is none.</summary>
    public string RecordFind(string sql, string field)
    {
        try
        {
            DataTable table = new iERP_DataLayer().GetDataTableSql(sql);
            if (field == "") return table.Rows.Count > 0 ? "true" : "false";
            return table.Rows.Count > 0 ? Convert.ToString(table.Rows[0][field]) : "";
        }
        catch (Exception)
        {
            return "";
        }
    }

    /// <summary>
    /// The rights of the session's user group on the page, as the left menu hands them on: show, add,
    /// edit, delete and print, each "1" or "0". They are those of the group's menus that open this
    /// page with the query values of this request; "00000" when there is none.
    /// </summary>
    public string PageAccess(Page page)
    {
        int[] rights = new int[5];
        DataSet ds = new iERP_DataLayer().GetDataSet("ProjectAccess_PageAccess", new SqlParameter[] {
            new SqlParameter("@UserGroupId", Convert.ToInt64(page.Session["UserGroupId"])),
            new SqlParameter("@PageName", System.IO.Path.GetFileName(page.Request.FilePath)) });
        foreach (DataRow row in ds.Tables[0].Rows)
        {
            string[] command = row["MenuCommand"].ToString().Split('?');
            string[] pairs = command.Length > 1 ? command[1].Split('&') : new string[0];
            if (!Array.TrueForAll(pairs, pair => page.Request.QueryString[pair.Split('=')[0]] == pair.Substring(pair.IndexOf('=') + 1))) continue;
            for (int i = 0; i < rights.Length; i++) rights[i] |= Convert.ToInt32(row[i + 1]);
        }
        return string.Concat(rights);
    }

    public void RecordExecute(string sql)
    {
        new iERP_DataLayer().ExecuteSqlNonQuery(sql);
    }

    public void UpdateUserAuditTrial(string userId, string action)
    {
        UpdateUserAuditTrial(new iERP_DataLayer(), userId, action);
    }

    /// <summary>Writes the action to the user's audit trail, inside dl's transaction when it has one.</summary>
    public void UpdateUserAuditTrial(iERP_DataLayer dl, string userId, string action)
    {
        dl.ExecuteNonQuery("UserAuditTrail_Manage", new SqlParameter[] {
            new SqlParameter("@UserId", userId), new SqlParameter("@AuditText", action) });
    }

    /// <summary>Records the user's visit: mode "a" at login or on a page's first load, "e" on every load.</summary>
    public void UpdateUserLogMaster(int userId, string remoteHost, string mode)
    {
        new iERP_DataLayer().ExecuteNonQuery("UserLogMaster_Manage", new SqlParameter[] {
            new SqlParameter("@UserId", userId), new SqlParameter("@IpAddress", remoteHost), new SqlParameter("@Mode", mode) });
    }

    public void UpdateEquipmentAuditTrial(iERP_DataLayer dl, string equipmentMasterId, string action, string oldValue, string newValue, string comments, string userId, string remarks)
    {
        dl.ExecuteNonQuery("EquipmentAuditTrail_Manage", new SqlParameter[] {
            new SqlParameter("@EquipmentMasterId", equipmentMasterId), new SqlParameter("@AuditText", action),
            new SqlParameter("@OldValue", oldValue), new SqlParameter("@NewValue", newValue),
            new SqlParameter("@Comments", comments), new SqlParameter("@UserId", userId), new SqlParameter("@Remarks", remarks) });
    }
    #endregion
    #region Reports
    /// <summary>Sends the report as PDF, DOC or XLS into the response; RPT shows it in the viewer.</summary>
    public void PrintReport(Page page, CrystalDecisions.CrystalReports.Engine.ReportDocument report, CrystalDecisions.Web.CrystalReportViewer viewer, string printOutput)
    {
        switch (printOutput.Trim().ToUpper())
        {
            case "PDF":
                report.ExportToHttpResponse(CrystalDecisions.Shared.ExportFormatType.PortableDocFormat, page.Response, false, "Report");
                break;
            case "DOC":
                report.ExportToHttpResponse(CrystalDecisions.Shared.ExportFormatType.WordForWindows, page.Response, true, "Report");
                break;
            case "XLS":
                report.ExportToHttpResponse(CrystalDecisions.Shared.ExportFormatType.Excel, page.Response, true, "Report");
                break;
            default:
                viewer.ReportSource = report;
                break;
        }
    }
    #endregion
}
