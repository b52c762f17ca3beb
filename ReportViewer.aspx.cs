/*
 * Builds a Crystal Reports document from query-string settings and database data, then hands it to
 * a shared print routine. During PreInit the page either reprints a document kept in session, or
 * copies session and query-string values into hidden fields, loads setup, branch notes and
 * equipment flags, and looks up the report's file and data source by report id. The main table
 * comes from one of four routes chosen by the ReportFrom column. Each subreport table is filled
 * from a procedure or table named by its location, with encrypted name columns decrypted and image
 * columns loaded from disk. Report parameters are set only where the report defines them, with
 * extra channel and MKT calculations for certain report files, and the helper methods fill hidden
 * fields that later steps read, so their call order matters.
 */
#pragma warning disable 1591

using System;
using System.Configuration;
using System.Data;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Text;
using System.Web;
using CrystalDecisions.CrystalReports.Engine;

/// <summary>
/// reportviewer class.
/// </summary>
public partial class ReportViewer : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState {
    
    /// <summary>
    /// Shared helper used here to print or export the finished report through PrintReport and to
    /// show error alerts from ParameterDataSource.
    /// </summary>
    private GeneralFunction GenFunction = new GeneralFunction();
    
    private PopulateObject FillObject = new PopulateObject();
    
    /// <summary>
    /// Head1 control.
    /// </summary>
    protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
    
    /// <summary>
    /// lblloading control.
    /// </summary>
    protected global::System.Web.UI.WebControls.Label lblloading;
    
    /// <summary>
    /// hdnDSPrint control.
    /// </summary>
    protected global::System.Web.UI.WebControls.HiddenField hdnDSPrint;
    
    /// <summary>
    /// hdnUserId control.
    /// </summary>
    protected global::System.Web.UI.WebControls.HiddenField hdnUserId;
    
    /// <summary>
    /// hdnBusinessUnitId control.
    /// </summary>
    protected global::System.Web.UI.WebControls.HiddenField hdnBusinessUnitId;
    
    /// <summary>
    /// hdnBranchId control.
    /// </summary>
    protected global::System.Web.UI.WebControls.HiddenField hdnBranchId;
    
    /// <summary>
    /// hdnCompanyName control.
    /// </summary>
    protected global::System.Web.UI.WebControls.HiddenField hdnCompanyName;
    
    /// <summary>
    /// hdnUserName control.
    /// </summary>
    protected global::System.Web.UI.WebControls.HiddenField hdnUserName;
    
    /// <summary>
    /// hdnReportDisplayDateTime control.
    /// </summary>
    protected global::System.Web.UI.WebControls.HiddenField hdnReportDisplayDateTime;
    
    /// <summary>
    /// hdnHeaderNote control.
    /// </summary>
    protected global::System.Web.UI.WebControls.HiddenField hdnHeaderNote;
    
    /// <summary>
    /// hdnFooterNote control.
    /// </summary>
    protected global::System.Web.UI.WebControls.HiddenField hdnFooterNote;
    
    /// <summary>
    /// hdnCO2HideValues control.
    /// </summary>
    protected global::System.Web.UI.WebControls.HiddenField hdnCO2HideValues;
    
    /// <summary>
    /// hdnReportId control.
    /// </summary>
    protected global::System.Web.UI.WebControls.HiddenField hdnReportId;
    
    /// <summary>
    /// hdnReportFilter control.
    /// </summary>
    protected global::System.Web.UI.WebControls.HiddenField hdnReportFilter;
    
    /// <summary>
    /// hdnFromDate control.
    /// </summary>
    protected global::System.Web.UI.WebControls.HiddenField hdnFromDate;
    
    /// <summary>
    /// hdnToDate control.
    /// </summary>
    protected global::System.Web.UI.WebControls.HiddenField hdnToDate;
    
    /// <summary>
    /// hdnRecordKeys control.
    /// </summary>
    protected global::System.Web.UI.WebControls.HiddenField hdnRecordKeys;
    
    /// <summary>
    /// hdnReportColumnQuery control.
    /// </summary>
    protected global::System.Web.UI.WebControls.HiddenField hdnReportColumnQuery;
    
    /// <summary>
    /// hdnSearchValue control.
    /// </summary>
    protected global::System.Web.UI.WebControls.HiddenField hdnSearchValue;
    
    /// <summary>
    /// hdnPRINTERNAME control.
    /// </summary>
    protected global::System.Web.UI.WebControls.HiddenField hdnPRINTERNAME;
    
    /// <summary>
    /// hdnPAPERSIZE control.
    /// </summary>
    protected global::System.Web.UI.WebControls.HiddenField hdnPAPERSIZE;
    
    /// <summary>
    /// hdnORIENTATION control.
    /// </summary>
    protected global::System.Web.UI.WebControls.HiddenField hdnORIENTATION;
    
    /// <summary>
    /// hdnNOCOPIES control.
    /// </summary>
    protected global::System.Web.UI.WebControls.HiddenField hdnNOCOPIES;
    
    /// <summary>
    /// hdnCOLLATE control.
    /// </summary>
    protected global::System.Web.UI.WebControls.HiddenField hdnCOLLATE;
    
    /// <summary>
    /// hdnPRINTMODE control.
    /// </summary>
    protected global::System.Web.UI.WebControls.HiddenField hdnPRINTMODE;
    
    /// <summary>
    /// hdnPRINTOUTPUT control.
    /// </summary>
    protected global::System.Web.UI.WebControls.HiddenField hdnPRINTOUTPUT;
    
    /// <summary>
    /// hdnUserIds control.
    /// </summary>
    protected global::System.Web.UI.WebControls.HiddenField hdnUserIds;
    
    /// <summary>
    /// iERPReportViewer control.
    /// </summary>
    protected global::CrystalDecisions.Web.CrystalReportViewer iERPReportViewer;
    
    /// <summary>
    /// iERPReportSource control.
    /// </summary>
    protected global::CrystalDecisions.Web.CrystalReportSource iERPReportSource;
    
    /// <summary>
    /// tdlReport control.
    /// </summary>
    protected global::System.Web.UI.HtmlControls.HtmlTable tdlReport;
    
    /// <summary>
    /// Form1 control.
    /// </summary>
    protected global::System.Web.UI.HtmlControls.HtmlForm Form1;
    
    /// <summary>
    /// Runs in PreInit, the last stage where Page.Theme may still be assigned, so the report is
    /// fully built before the viewer control renders. Failures inside the main try are written to
    /// the response as encoded text instead of propagating.
    /// </summary>
    protected void Page_PreInit(object sender, EventArgs e) {
        // A document kept from an earlier request is reprinted straight away when it has rows,
        // skipping all database work and the theme assignment.
        if (Session["reportDocument"] != null) {
            try {
                ReportDocument sessionReport = (ReportDocument)Session["reportDocument"];
                if (sessionReport.Rows.Count > 0) {
                    GenFunction.PrintReport(this.Page, sessionReport, iERPReportViewer, Request.QueryString["PRINTOUTPUT"].ToString());
                    return;
                }
                // A stored document with no rows is dropped so the full load below runs.
                Session["reportDocument"] = null;
            } catch (Exception) {
                // A cast or print failure also discards the stored document, so the page rebuilds
                // it from the database.
                Session["reportDocument"] = null;
            }
        }
        
        this.Page.Theme = ConfigurationManager.AppSettings["ColorTheme"];
        // Convert.ToString gives an empty string for a missing UserId or CompanyName, while the
        // ToString calls on BusinessUnitId, BranchId and UserName throw if those session entries
        // are absent.
        hdnUserId.Value = Convert.ToString(Session["UserId"]);
        hdnBusinessUnitId.Value = Session["BusinessUnitId"].ToString();
        hdnBranchId.Value = Session["BranchId"].ToString();
        hdnUserName.Value = Session["UserName"].ToString();
        hdnCompanyName.Value = Convert.ToString(Session["CompanyName"]);
        // GetBranchHeadeFooterDetails reads hdnBranchId, so it must run after that field is set
        // above; the setup flag and notes loaded here feed @ReportUserName, @HeaderNote and
        // @FooterNote later.
        GetApplicationSetupDetails();
        GetBranchHeadeFooterDetails();
        // Only the part before the first '~' is parsed as the equipment id, e.g. "15~A" gives 15;
        // the lookup fills hdnCO2HideValues for the CO2 datalog report.
        if (Request.QueryString["EquipmentName"] != null && Request.QueryString["EquipmentName"] != string.Empty) {
            EquipmentDataSource(Convert.ToInt64(Request.QueryString["EquipmentName"].ToString().Split('~')[0]));
        }
        // Each ^ becomes two single quotes; for the filter this happens before the | and ~ mapping
        // further down.
        hdnReportId.Value = Convert.ToString(Request.QueryString["REPORTID"]).Replace("^", "''");
        hdnReportFilter.Value = Convert.ToString(Request.QueryString["REPORTQUERY"]).Replace("^", "''");
        hdnSearchValue.Value = Convert.ToString(Request.QueryString["SEARCHVALUE"]).Replace("^", "''");
        // A missing or empty date falls back to today at midnight; a given date is parsed with the
        // server's current culture and stored in the fixed dd-MM-yyyy HH:mm form that the later
        // ParseExact calls depend on.
        if (Request.QueryString["REPORTFROMDATE"] == null || Request.QueryString["REPORTFROMDATE"] == "") {
            hdnFromDate.Value = DateTime.Today.ToString("dd-MM-yyyy HH:mm");
        } else {
            hdnFromDate.Value = Convert.ToDateTime(Request.QueryString["REPORTFROMDATE"].ToString()).ToString("dd-MM-yyyy HH:mm");
        }
        if (Request.QueryString["REPORTTODATE"] == null || Request.QueryString["REPORTTODATE"] == "") {
            hdnToDate.Value = DateTime.Today.ToString("dd-MM-yyyy HH:mm");
        } else {
            hdnToDate.Value = Convert.ToDateTime(Request.QueryString["REPORTTODATE"].ToString()).ToString("dd-MM-yyyy HH:mm");
        }
        hdnRecordKeys.Value = Convert.ToString(Request.QueryString["RECORDKEYS"]);
        hdnPRINTERNAME.Value = Convert.ToString(Request.QueryString["PRINTERNAME"]);
        hdnPAPERSIZE.Value = Convert.ToString(Request.QueryString["PAPERSIZE"]);
        hdnORIENTATION.Value = Convert.ToString(Request.QueryString["ORIENTATION"]);
        hdnNOCOPIES.Value = Convert.ToString(Request.QueryString["NOCOPIES"]);
        hdnCOLLATE.Value = Convert.ToString(Request.QueryString["COLLATE"]);
        hdnPRINTMODE.Value = Convert.ToString(Request.QueryString["PRINTMODE"]);
        hdnPRINTOUTPUT.Value = Convert.ToString(Request.QueryString["PRINTOUTPUT"]);
        
        DataSet reportData = new DataSet();
        iERP_DataLayer dataLayer = new iERP_DataLayer();
        SqlDataReader reader = null;
        // ProjectReports_ListData is called with the report id and returns one row per report to
        // build, carrying the file location, data procedure, source kind and title fields used
        // below.
        string reportListQuery = "ProjectReports_ListData";
        string subreportLocation = "";
        string subreportQuery = "";
        // Undoes the client encoding: | becomes a single quote and ~ a comma, so "|A|~|B|" turns
        // into "'A','B'".
        hdnReportFilter.Value = hdnReportFilter.Value.Replace("|", "'").Replace("~", ",");
        hdnSearchValue.Value = hdnSearchValue.Value.Replace("|", "'").Replace("~", ",");
        hdnRecordKeys.Value = hdnRecordKeys.Value.Replace("|", "'").Replace("~", ",");
        // The column query is kept raw; its quoting and splitting are handled by ProcedureData
        // with ';' as the separator.
        hdnReportColumnQuery.Value = Request.QueryString["REPORTCOLUMNQUERY"].ToString();
        try {
            reader = dataLayer.GetDataReader(reportListQuery, new SqlParameter[] { new SqlParameter("@ReportId", hdnReportId.Value) });
            if (reader.HasRows) {
                while (reader.Read()) {
                    // ReportFrom picks the data route: F splits the raw REPORTQUERY on '~' with ^
                    // as the quote token, R passes the decoded record keys as one argument, C
                    // splits the column query on ';' with doubled quotes as the quote token, and
                    // any other value goes through ExecuteReportData.
                    if (reader["ReportFrom"].ToString().ToUpper() == "F") {
                        // The raw query-string value is passed rather than hdnReportFilter, since
                        // the hidden field has already turned | into quotes and ProcedureData
                        // needs the | markers to find quoted text.
                        reportData = ProcedureData(dataLayer, reader["ReportProcedure"].ToString(), Convert.ToString(Request.QueryString["REPORTQUERY"]), '~', "^");
                    } else if (reader["ReportFrom"].ToString().ToUpper() == "R") {
                        // The whole record-key list, already mapped to quotes and commas, goes in
                        // as the single procedure argument.
                        reportData = dataLayer.GetDataSet(reader["ReportProcedure"].ToString(), dataLayer.GetSQLParameterFromProcedure(reader["ReportProcedure"].ToString(), new string[] { hdnRecordKeys.Value.Replace("|", "'").Replace("~", ",") }));
                    } else if (reader["ReportFrom"].ToString().ToUpper() == "C") {
                        reportData = ProcedureData(dataLayer, reader["ReportProcedure"].ToString(), hdnReportColumnQuery.Value, ';', "''");
                    } else {
                        reportData = dataLayer.ExecuteReportData(this.Page, reader["ReportProcedure"].ToString());
                        // LoginName values come back encrypted and are decrypted row by row so the
                        // report prints readable names; only the first table is touched.
                        if (reportData.Tables[0].Columns.Contains("LoginName")) {
                            for (int rowIndex = 0; rowIndex < reportData.Tables[0].Rows.Count; rowIndex++) {
                                reportData.Tables[0].Rows[rowIndex]["LoginName"] = Cryptography.Decrypt(reportData.Tables[0].Rows[rowIndex]["LoginName"].ToString());
                            }
                        }
                    }
                    
                    // Setting FileName loads the .rpt from ReportPathname\ReportFilename, so
                    // SetDataSource and all parameter calls must come after it.
                    iERPReportSource.Report.FileName = reader["ReportPathname"].ToString() + "\\" + reader["ReportFilename"];
                    iERPReportSource.ReportDocument.SetDataSource(reportData.Tables[0]);
                    // Kept in session so a later request can reprint it through the early branch
                    // at the top of this method without rebuilding it.
                    Session["reportDocument"] = iERPReportSource.ReportDocument;
                    
                    // Each table of each subreport is filled separately, and its Location decides
                    // whether the data comes from a procedure or a plain table.
                    for (int subreportIndex = 0; subreportIndex < iERPReportSource.ReportDocument.Subreports.Count; subreportIndex++) {
                        for (int tableIndex = 0; tableIndex < iERPReportSource.ReportDocument.Subreports[subreportIndex].Database.Tables.Count; tableIndex++) {
                            subreportLocation = iERPReportSource.ReportDocument.Subreports[subreportIndex].Database.Tables[tableIndex].Location;
                            // A location with a ';' after at least one character, such as
                            // "Proc_A;1", is treated as a procedure and cut to the name before the
                            // ';'; a location without one, or starting with ';', is read with
                            // SELECT * FROM.
                            if (subreportLocation.IndexOf(";") > 0) {
                                subreportLocation = subreportLocation.Substring(0, subreportLocation.IndexOf(";"));
                                iERP_DataLayer procedureLayer = new iERP_DataLayer();
                                string parameterList = "";
                                if (subreportLocation.Trim() != string.Empty) {
                                    parameterList = "";
                                    // Parameter values come from GetSQLParameterFromProcedure with
                                    // the page; Precision 0 is treated as text and wrapped in
                                    // single quotes, any other precision as a bare number, with
                                    // null becoming '' or 0. Example: a text value X and a null
                                    // number give 'X',0.
                                    SqlParameter[] parameters = procedureLayer.GetSQLParameterFromProcedure(subreportLocation.Trim(), this.Page);
                                    for (int parameterIndex = 0; parameterIndex < parameters.Length; parameterIndex++) {
                                        if (parameterList.Trim() != string.Empty) {
                                            parameterList += ",";
                                        }
                                        if (parameters[parameterIndex].Precision == 0) {
                                            if (parameters[parameterIndex].Value == null) {
                                                parameters[parameterIndex].Value = "";
                                            }
                                            parameterList = parameterList + "'" + parameters[parameterIndex].Value.ToString() + "'";
                                        } else {
                                            if (parameters[parameterIndex].Value == null) {
                                                parameters[parameterIndex].Value = 0;
                                            }
                                            parameterList += parameters[parameterIndex].Value.ToString();
                                        }
                                    }
                                }
                                // The call is built as SQL text, e.g. EXECUTE Proc_A  'X',0; a
                                // blank name leaves the argument list empty.
                                subreportQuery = "EXECUTE " + subreportLocation + "  " + parameterList;
                            } else {
                                subreportQuery = "SELECT * FROM " + subreportLocation;
                            }
                            
                            DataSet subreportData = new DataSet();
                            iERP_DataLayer subreportLayer = new iERP_DataLayer();
                            subreportData = subreportLayer.GetDataSetSql(subreportQuery);
                            // As with the main data, encrypted LoginName and Approver columns are
                            // decrypted before binding, and file-based images are loaded by
                            // UpdateImagesDataSet.
                            if (subreportData.Tables[0].Columns.Contains("LoginName")) {
                                for (int rowIndex = 0; rowIndex < subreportData.Tables[0].Rows.Count; rowIndex++) {
                                    subreportData.Tables[0].Rows[rowIndex]["LoginName"] = Cryptography.Decrypt(subreportData.Tables[0].Rows[rowIndex]["LoginName"].ToString());
                                }
                            }
                            if (subreportData.Tables[0].Columns.Contains("Approver")) {
                                for (int rowIndex = 0; rowIndex < subreportData.Tables[0].Rows.Count; rowIndex++) {
                                    subreportData.Tables[0].Rows[rowIndex]["Approver"] = Cryptography.Decrypt(subreportData.Tables[0].Rows[rowIndex]["Approver"].ToString());
                                }
                            }
                            UpdateImagesDataSet(subreportData);
                            // Only the first table of the subreport query is bound to this
                            // subreport table.
                            iERPReportSource.ReportDocument.Subreports[subreportIndex].Database.Tables[tableIndex].SetDataSource(subreportData.Tables[0]);
                        }
                    }
                    
                    ReportDocument report = iERPReportSource.ReportDocument;
                    // Each parameter below is set only when the report defines it, so one method
                    // serves many report files; values read from the query string throw when
                    // missing, which ends the load through the outer catch.
                    if (report.ParameterFields["@ISONo."] != null) {
                        report.SetParameterValue("@ISONo.", reader["ISONo"].ToString());
                    }
                    if (report.ParameterFields["@BusinessUnitId"] != null) {
                        report.SetParameterValue("@BusinessUnitId", hdnBusinessUnitId.Value);
                    }
                    if (report.ParameterFields["@BranchId"] != null) {
                        report.SetParameterValue("@BranchId", hdnBranchId.Value);
                    }
                    if (report.ParameterFields["@ReportId"] != null) {
                        report.SetParameterValue("@ReportId", reader["ReportId"].ToString());
                    }
                    if (report.ParameterFields["@ReportCode"] != null) {
                        report.SetParameterValue("@ReportCode", reader["ReportCode"].ToString());
                    }
                    if (report.ParameterFields["@ReportTitle"] != null) {
                        report.SetParameterValue("@ReportTitle", reader["ReportTitle"].ToString());
                    }
                    if (report.ParameterFields["@ReportHead"] != null) {
                        report.SetParameterValue("@ReportHead", reader["ReportHead"].ToString());
                    }
                    if (report.ParameterFields["@RepeatHeader"] != null) {
                        report.SetParameterValue("@RepeatHeader", Request.QueryString["RepeatHeader"].ToString());
                    }
                    if (report.ParameterFields["@ReportComments"] != null) {
                        // Free-text values get the full decoding: | to a quote, ~ to a comma and ^
                        // to two quotes.
                        report.SetParameterValue("@ReportComments", Request.QueryString["ReportComments"].ToString().Replace("|", "'").Replace("~", ",").Replace("^", "''"));
                    }
                    if (report.ParameterFields["@ReportOption"] != null) {
                        report.SetParameterValue("@ReportOption", reader["ReportOption"].ToString());
                    }
                    if (report.ParameterFields["@ReportFields"] != null) {
                        report.SetParameterValue("@ReportFields", reader["ReportFields"].ToString());
                    }
                    if (report.ParameterFields["@ReportPrePrint"] != null) {
                        report.SetParameterValue("@ReportPrePrint", 1);
                    }
                    if (report.ParameterFields["@BusinessUnitIds"] != null) {
                        report.SetParameterValue("@BusinessUnitIds", Request.QueryString["BusinessUnitIds"].ToString().Replace("|", "'").Replace("~", ",").Replace("^", "''"));
                    }
                    if (report.ParameterFields["@BranchIds"] != null) {
                        report.SetParameterValue("@BranchIds", Request.QueryString["BranchIds"].ToString().Replace("|", "'").Replace("~", ",").Replace("^", "''"));
                    }
                    if (report.ParameterFields["@BookIds"] != null) {
                        report.SetParameterValue("@BookIds", Request.QueryString["BookIds"].ToString().Replace("|", "'").Replace("~", ",").Replace("^", "''"));
                    }
                    if (report.ParameterFields["@BusinessUnitName"] != null) {
                        report.SetParameterValue("@BusinessUnitName", Request.QueryString["BusinessUnitName"].ToString().Replace("|", "'").Replace("~", ",").Replace("^", "''"));
                    }
                    if (report.ParameterFields["@BranchName"] != null) {
                        report.SetParameterValue("@BranchName", Request.QueryString["BranchName"].ToString().Replace("|", "'").Replace("~", ",").Replace("^", "''"));
                    }
                    if (report.ParameterFields["@BookName"] != null) {
                        report.SetParameterValue("@BookName", Request.QueryString["BookName"].ToString().Replace("|", "'").Replace("~", ",").Replace("^", "''"));
                    }
                    // Defaults to 1; the two MKT log reports below replace it with the ReportType
                    // query value.
                    if (report.ParameterFields["@ReportType"] != null) {
                        report.SetParameterValue("@ReportType", 1);
                    }
                    // The stored date is parsed with the exact format written earlier and
                    // formatted back the same way, so the report receives dd-MM-yyyy HH:mm text.
                    if (report.ParameterFields["@ReportFromDate"] != null) {
                        report.SetParameterValue("@ReportFromDate", DateTime.ParseExact(hdnFromDate.Value, "dd-MM-yyyy HH:mm", CultureInfo.InvariantCulture).ToString("dd-MM-yyyy HH:mm"));
                    }
                    if (report.ParameterFields["@ReportToDate"] != null) {
                        report.SetParameterValue("@ReportToDate", DateTime.ParseExact(hdnToDate.Value, "dd-MM-yyyy HH:mm", CultureInfo.InvariantCulture).ToString("dd-MM-yyyy HH:mm"));
                    }
                    // The user name is printed only when the setup flag read by
                    // GetApplicationSetupDetails is "Y"; otherwise the parameter is blanked.
                    if (report.ParameterFields["@ReportUserName"] != null) {
                        if (hdnReportDisplayDateTime.Value == "Y") {
                            report.SetParameterValue("@ReportUserName", hdnUserName.Value);
                        } else {
                            report.SetParameterValue("@ReportUserName", "");
                        }
                    }
                    if (report.ParameterFields["@HeaderNote"] != null) {
                        report.SetParameterValue("@HeaderNote", hdnHeaderNote.Value);
                    }
                    if (report.ParameterFields["@FooterNote"] != null) {
                        report.SetParameterValue("@FooterNote", hdnFooterNote.Value);
                    }
                    if (report.ParameterFields["@CompanyName"] != null) {
                        report.SetParameterValue("@CompanyName", hdnCompanyName.Value);
                    }
                    if (report.ParameterFields["@qsrParameterType"] != null) {
                        report.SetParameterValue("@qsrParameterType", Request.QueryString["ParameterType"].ToString());
                    }
                    
                    // For datalog reports reportData is replaced by the equipment's parameter
                    // list, so from here on its rows are channels, not report data; EquipmentName
                    // is parsed whole here, unlike the split used in PreInit.
                    if (reader["ReportFilename"].ToString().ToUpper().Contains("DATALOG")) {
                        reportData = ParameterDataSource(Convert.ToInt64(Request.QueryString["EquipmentName"].ToString()));
                        int channelNumber = 1;
                        // Cleared first so @PT1 and @PT2 stay empty when fewer than two channels
                        // are selected.
                        report.SetParameterValue("@PT1", "");
                        report.SetParameterValue("@PT2", "");
                        // The thaw report takes its range from the first parameter row, or "0" for
                        // both bounds when the equipment has none.
                        if (reader["ReportFilename"].ToString().ToUpper() == "DATALOG_T_THAW.RPT") {
                            if (reportData.Tables[0].Rows.Count > 0) {
                                report.SetParameterValue("@LowerRange", reportData.Tables[0].Rows[0]["LowerRange"].ToString());
                                report.SetParameterValue("@HigherRange", reportData.Tables[0].Rows[0]["HigherRange"].ToString());
                            } else {
                                report.SetParameterValue("@LowerRange", "0");
                                report.SetParameterValue("@HigherRange", "0");
                            }
                        }
                        if (reader["ReportFilename"].ToString().ToUpper() == "DATALOG_T_H_CO2.RPT") {
                            if (reportData.Tables[0].Rows.Count > 0) {
                                // Uses the CO2HidePanel value loaded by EquipmentDataSource, and
                                // "1" when the equipment has no parameter rows.
                                report.SetParameterValue("@HideO2Value", hdnCO2HideValues.Value);
                            } else {
                                report.SetParameterValue("@HideO2Value", "1");
                            }
                        }
                        // Channel is expected as a comma list with commas at both ends, since each
                        // 1-based row number is matched as ",n,". Example: ",1,3," selects rows 1
                        // and 3, giving @Ch1 the first row's ParameterName and @Ch2 the third's;
                        // only the first two selected rows also set @PT1 and @PT2.
                        for (int parameterRow = 1; parameterRow <= reportData.Tables[0].Rows.Count; parameterRow++) {
                            if (Request.QueryString["Channel"].ToString().Contains("," + parameterRow.ToString() + ",")) {
                                if (report.ParameterFields["@Ch" + channelNumber.ToString()] != null) {
                                    report.SetParameterValue("@Ch" + channelNumber.ToString(), reportData.Tables[0].Rows[parameterRow - 1]["ParameterName"].ToString());
                                }
                                if (channelNumber == 1 || channelNumber == 2) {
                                    if (report.ParameterFields["@PT" + channelNumber.ToString()] != null) {
                                        report.SetParameterValue("@PT" + channelNumber.ToString(), reportData.Tables[0].Rows[parameterRow - 1]["ParameterType"].ToString());
                                    }
                                }
                                channelNumber++;
                            }
                        }
                        // Channel parameters after the last filled one, up to @Ch32, are blanked
                        // so unused channels print empty.
                        for (int emptyChannel = channelNumber; emptyChannel <= 32; emptyChannel++) {
                            if (report.ParameterFields["@Ch" + emptyChannel.ToString()] != null) {
                                report.SetParameterValue("@Ch" + emptyChannel.ToString(), "");
                            }
                        }
                        if (report.ParameterFields["@DeviceName"] != null) {
                            report.SetParameterValue("@DeviceName", Request.QueryString["InstrumentName"].ToString());
                        }
                        if (report.ParameterFields["@intTotalChannel"] != null) {
                            report.SetParameterValue("@intTotalChannel", Request.QueryString["TotalChannel"].ToString());
                        }
                    }
                    
                    // These two log reports take dates without the time part, replacing the values
                    // set above.
                    if (reader["ReportFilename"].ToString().ToUpper() == "EQUIPMENTMASTERLOGMKT_RPT.RPT" || reader["ReportFilename"].ToString().ToUpper() == "EQUIPMENTMASTERLOGMOVINGMKT_RPT.RPT") {
                        if (report.ParameterFields["@ReportFromDate"] != null) {
                            report.SetParameterValue("@ReportFromDate", DateTime.ParseExact(hdnFromDate.Value, "dd-MM-yyyy HH:mm", CultureInfo.InvariantCulture).ToString("dd-MM-yyyy"));
                        }
                        if (report.ParameterFields["@ReportToDate"] != null) {
                            report.SetParameterValue("@ReportToDate", DateTime.ParseExact(hdnToDate.Value, "dd-MM-yyyy HH:mm", CultureInfo.InvariantCulture).ToString("dd-MM-yyyy"));
                        }
                        double mktValue = 0d;
                        double avgValue = 0d;
                        double deviation = 0d;
                        // For each of MeanValue1 to MeanValue20, every row's value is shifted by
                        // 273, turned into exp(-10000/x) and averaged, then mapped back as
                        // 10000/(-ln(average)) minus 273. Example with values 20 and 30: the terms
                        // are exp(-34.13) and exp(-33.00), the -ln of their mean is about 33.42,
                        // giving 299.26 and so 26.26, against a plain mean of 25 and a deviation
                        // of about 1.26.
                        if (reportData.Tables[0].Rows.Count > 0) {
                            for (int valueIndex = 1; valueIndex <= 20; valueIndex++) {
                                mktValue = 0d;
                                avgValue = 0d;
                                deviation = 0d;
                                double kelvinMkt = 10000d;
                                double sumExp = 0d;
                                double sumValue = 0d;
                                double exponent = 0d;
                                // All 20 MeanValue columns must exist and hold numbers; a missing
                                // column or a null value throws and ends the load through the
                                // outer catch.
                                for (int rowIndex = 0; rowIndex <= reportData.Tables[0].Rows.Count - 1; rowIndex++) {
                                    exponent = Convert.ToDouble(reportData.Tables[0].Rows[rowIndex]["MeanValue" + valueIndex.ToString()]) + 273d;
                                    exponent = -10000d / exponent;
                                    sumExp += Math.Exp(exponent);
                                    sumValue += Convert.ToDouble(reportData.Tables[0].Rows[rowIndex]["MeanValue" + valueIndex.ToString()]);
                                }
                                avgValue = sumValue / reportData.Tables[0].Rows.Count;
                                // If every exponential underflows to zero, the log is skipped and
                                // kelvinMkt keeps its starting value.
                                if (sumExp > 0d) {
                                    sumExp = -Math.Log(sumExp / reportData.Tables[0].Rows.Count);
                                    kelvinMkt = 10000d / sumExp;
                                } else {
                                    sumExp = 0d;
                                }
                                // With a single row the result equals the value itself: 25 becomes
                                // 298, exp(-33.56) averages to itself, maps back to 298 and then
                                // 25, so the deviation is 0.
                                mktValue = kelvinMkt - 273d;
                                deviation = kelvinMkt - 273d - avgValue;
                                if (report.ParameterFields["@MTKValue" + valueIndex.ToString()] != null) {
                                    report.SetParameterValue("@MTKValue" + valueIndex.ToString(), mktValue);
                                }
                                if (report.ParameterFields["@AvgValue" + valueIndex.ToString()] != null) {
                                    report.SetParameterValue("@AvgValue" + valueIndex.ToString(), avgValue);
                                }
                                if (report.ParameterFields["@Deviation" + valueIndex.ToString()] != null) {
                                    report.SetParameterValue("@Deviation" + valueIndex.ToString(), deviation);
                                }
                            }
                        } else {
                            // With no rows, every MTK, average and deviation parameter the report
                            // defines is set to 0.
                            for (int valueIndex = 1; valueIndex <= 20; valueIndex++) {
                                if (report.ParameterFields["@MTKValue" + valueIndex.ToString()] != null) {
                                    report.SetParameterValue("@MTKValue" + valueIndex.ToString(), 0);
                                }
                                if (report.ParameterFields["@AvgValue" + valueIndex.ToString()] != null) {
                                    report.SetParameterValue("@AvgValue" + valueIndex.ToString(), 0);
                                }
                                if (report.ParameterFields["@Deviation" + valueIndex.ToString()] != null) {
                                    report.SetParameterValue("@Deviation" + valueIndex.ToString(), 0);
                                }
                            }
                        }
                        if (report.ParameterFields["@DeviceName"] != null) {
                            report.SetParameterValue("@DeviceName", Request.QueryString["InstrumentName"].ToString());
                        }
                        if (report.ParameterFields["@intTotalChannel"] != null) {
                            // This report takes its count from TotalParameter, unlike the datalog
                            // branch, which uses TotalChannel.
                            report.SetParameterValue("@intTotalChannel", Request.QueryString["TotalParameter"].ToString());
                        }
                        if (report.ParameterFields["@ReportType"] != null) {
                            report.SetParameterValue("@ReportType", Request.QueryString["ReportType"].ToString());
                        }
                    }
                    
                    // The alarm audit report also takes dates without the time part.
                    if (reader["ReportFilename"].ToString().ToUpper() == "ALARMAUDITTRAIL_RPT.RPT") {
                        if (report.ParameterFields["@ReportFromDate"] != null) {
                            report.SetParameterValue("@ReportFromDate", DateTime.ParseExact(hdnFromDate.Value, "dd-MM-yyyy HH:mm", CultureInfo.InvariantCulture).ToString("dd-MM-yyyy"));
                        }
                        if (report.ParameterFields["@ReportToDate"] != null) {
                            report.SetParameterValue("@ReportToDate", DateTime.ParseExact(hdnToDate.Value, "dd-MM-yyyy HH:mm", CultureInfo.InvariantCulture).ToString("dd-MM-yyyy"));
                        }
                    }
                    
                    // Each report row is printed as soon as it is built; with several rows the
                    // same report source is reloaded and printed again for the next one.
                    GenFunction.PrintReport(this.Page, iERPReportSource.ReportDocument, iERPReportViewer, Request.QueryString["PRINTOUTPUT"].ToString());
                }
            }
        } catch (Exception ex) {
            // Any failure ends the loop and writes the exception message, HTML-encoded, into the
            // response.
            Response.Write(HttpUtility.HtmlEncode(ex.Message));
        } finally {
            // The data set and reader are disposed on every path, while the document itself stays
            // in session.
            reportData.Dispose();
            if (reader != null) {
                reader.Dispose();
            }
            dataLayer = null;
        }
    }
    
    /// <summary>
    /// The rows of the procedure called with the arguments of a print address: values between the
    /// separators, text between | (a ~ in it for a comma, the quote token for a quote), each value
    /// handed over as a parameter.
    /// </summary>
    private DataSet ProcedureData(iERP_DataLayer dataLayer, string procedure, string arguments, char separator, string quote) {
        List<string> values = new List<string>();
        StringBuilder value = new StringBuilder();
        bool quoted = false;
        // Walks the text once: | toggles quoting and is dropped, a separator outside quotes ends a
        // value, and ~ inside quotes becomes a comma. Example with '~' and "^": "12~|A~B|~x^y"
        // gives "12", "A,B" and "x'y".
        foreach (char c in arguments) {
            if (c == '|') {
                quoted = !quoted;
            } else if (c == separator && !quoted) {
                // The quote token is replaced per value only after splitting, so with the C route
                // "O''B" becomes "O'B".
                values.Add(value.ToString().Replace(quote, "'"));
                value.Clear();
            } else {
                value.Append(quoted && c == '~' ? ',' : c);
            }
        }
        // The last value is added after the loop, so empty input yields one empty value and a
        // trailing separator yields a trailing empty value.
        values.Add(value.ToString().Replace(quote, "'"));
        // The values are handed to GetSQLParameterFromProcedure as an array in the order they were
        // found.
        return dataLayer.GetDataSet(procedure, dataLayer.GetSQLParameterFromProcedure(procedure, values.ToArray()));
    }
    
    /// <summary>
    /// Returns the equipment's parameter rows from EquipmentMasterParameter_ListData; on failure it
    /// alerts the user and returns a DataSet with no tables, so a caller reading Tables[0] will
    /// throw.
    /// </summary>
    private DataSet ParameterDataSource(long Id) {
        iERP_DataLayer dataLayer = new iERP_DataLayer();
        DataSet parameterData = new DataSet();
        SqlParameter[] parameters = new SqlParameter[1];
        parameters[0] = new SqlParameter("@EquipmentMasterId", SqlDbType.BigInt);
        parameters[0].Value = Id;
        try {
            parameterData = dataLayer.GetDataSet("EquipmentMasterParameter_ListData", parameters);
        } catch (Exception ex) {
            GenFunction.AlertUser(ex.Message.ToString(), this.Page);
        } finally {
            dataLayer = null;
        }
        return parameterData;
    }
    
    /// <summary>
    /// Reads the CO2HidePanel flag for the equipment into hdnCO2HideValues; the id is written into
    /// the SQL text as a number, the last row read wins, and errors are ignored so the field keeps
    /// its earlier value.
    /// </summary>
    private void EquipmentDataSource(long Id) {
        iERP_DataLayer dataLayer = new iERP_DataLayer();
        SqlDataReader reader = null;
        string query = "Execute EquipmentMaster_ListData " + Id;
        try {
            reader = dataLayer.GetDataReader(query);
            if (reader.HasRows) {
                while (reader.Read()) {
                    hdnCO2HideValues.Value = reader["CO2HidePanel"].ToString();
                }
            }
        } catch {
        } finally {
            if (reader != null) {
                reader.Dispose();
            }
            dataLayer = null;
        }
    }
    
    /// <summary>
    /// Binds the head so its data-binding expressions are evaluated; all report work has already
    /// run in PreInit.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e) {
        this.Page.Header.DataBind();
    }
    
    /// <summary>
    /// Loads the ReportDisplayDateTime flag into a hidden field; with no rows or an error the field
    /// stays unchanged, and anything but "Y" blanks the user name on reports.
    /// </summary>
    private void GetApplicationSetupDetails() {
        iERP_DataLayer dataLayer = new iERP_DataLayer();
        SqlDataReader reader = null;
        string query = "Execute ApplicationSetup_ListData ";
        try {
            reader = dataLayer.GetDataReader(query);
            if (reader.HasRows) {
                while (reader.Read()) {
                    hdnReportDisplayDateTime.Value = reader["ReportDisplayDateTime"].ToString();
                }
            }
        } catch {
        } finally {
            if (reader != null) {
                reader.Dispose();
            }
            dataLayer = null;
        }
    }
    
    /// <summary>
    /// Loads the header and footer notes for the branch id already held in hdnBranchId; errors
    /// leave the notes unchanged.
    /// </summary>
    private void GetBranchHeadeFooterDetails() {
        iERP_DataLayer dataLayer = new iERP_DataLayer();
        SqlDataReader reader = null;
        string query = "Execute BranchMaster_ListData " + hdnBranchId.Value;
        try {
            reader = dataLayer.GetDataReader(query);
            if (reader.HasRows) {
                while (reader.Read()) {
                    hdnHeaderNote.Value = reader["HeaderNote"].ToString();
                    hdnFooterNote.Value = reader["FooterNote"].ToString();
                }
            }
        } catch {
        } finally {
            if (reader != null) {
                reader.Dispose();
            }
            dataLayer = null;
        }
    }
    
    /// <summary>
    /// Runs SQL text and returns its DataSet, or a DataSet with no tables when the query fails.
    /// </summary>
    private DataSet getDataSource(string ReportSubQuery) {
        iERP_DataLayer dataLayer = new iERP_DataLayer();
        DataSet subData = new DataSet();
        try {
            subData = dataLayer.GetDataSetSql(ReportSubQuery);
        } catch {
        } finally {
            dataLayer = null;
        }
        return subData;
    }
    
    /// <summary>
    /// A byte-array column is paired with the column named by its upper-cased name with IMAGELOGO
    /// replaced by IMAGEPATH, e.g. CompanyImageLogo with CompanyImagePath; Columns.Contains ignores
    /// case, so the upper-cased name still matches.
    /// </summary>
    private void UpdateImagesDataSet(DataSet ds) {
        try {
            string pathColumn = "";
            string imageColumn = "";
            byte[] imageBytes = null;
            bool hasImagePath = false;
            // A first pass looks for at least one such pair; without one the rows are left
            // untouched.
            if (ds != null) {
                for (int columnIndex = 0; columnIndex < ds.Tables[0].Columns.Count; columnIndex++) {
                    if (ds.Tables[0].Columns[columnIndex].DataType.Name == "Byte[]") {
                        imageColumn = ds.Tables[0].Columns[columnIndex].ColumnName;
                        pathColumn = imageColumn.ToUpper().Replace("IMAGELOGO", "IMAGEPATH");
                        if (ds.Tables[0].Columns.Contains(pathColumn)) {
                            hasImagePath = true;
                            break;
                        }
                    }
                }
                if (hasImagePath) {
                    for (int rowIndex = 0; rowIndex < ds.Tables[0].Rows.Count; rowIndex++) {
                        for (int columnIndex = 0; columnIndex < ds.Tables[0].Columns.Count; columnIndex++) {
                            pathColumn = "";
                            imageColumn = "";
                            if (ds.Tables[0].Columns[columnIndex].DataType.Name == "Byte[]") {
                                imageColumn = ds.Tables[0].Columns[columnIndex].ColumnName;
                                pathColumn = imageColumn.ToUpper().Replace("IMAGELOGO", "IMAGEPATH");
                                // For each row, the bytes of the file under ~/UploadImages named
                                // in the path column replace the image value; rows with a blank
                                // path keep their stored image, and an unreadable file is skipped
                                // for that cell only.
                                if (ds.Tables[0].Columns.Contains(pathColumn) && ds.Tables[0].Rows[rowIndex][pathColumn].ToString().Trim() != string.Empty) {
                                    try {
                                        string imagePath = Server.MapPath("~\\UploadImages\\" + ds.Tables[0].Rows[rowIndex][pathColumn].ToString().Trim());
                                        imageBytes = File.ReadAllBytes(imagePath);
                                        if (imageBytes != null) {
                                            ds.Tables[0].Rows[rowIndex][imageColumn] = imageBytes;
                                        }
                                    } catch {
                                    }
                                }
                            }
                        }
                    }
                    // AcceptChanges clears the modified state so the file bytes become the rows'
                    // current and original values; the outer catch ends the update quietly on any
                    // failure, such as a DataSet with no tables.
                    ds.AcceptChanges();
                }
            }
        } catch {
        }
    }
}

#pragma warning restore 1591
