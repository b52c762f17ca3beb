/*
 * Prints lists and reports and inspects what the viewer returns. The routes are the toolbar Print
 * of the master pages (ToolbarPrint), formats chosen in ReportBuilder (BuilderPrint), the log
 * pages' own print buttons, and ReportViewer URLs built directly by DataLog. Each print must
 * redirect to a viewer URL, which Follow loads. The body is then checked as PDF text (the
 * parenthesised strings before Tj), tab-separated XLS, padded DOC text or HTML. Ticked rows reach
 * the print through hdnRecordKeys and searches through the toolbar search fields, and the tests
 * check that each limits the printed rows. Rows inserted for a test are removed in finally.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xunit;

namespace iERP.Tests
{
    /// <summary>Reports: toolbar print, report builder formats, alarm, data-log and MKT reports.</summary>
    public class ReportTests
    {
        private const string CommGroup = "/App_Admin/BusinessUnitMaster.aspx?MDC=ADM&MNC=Administration&MNC=ADM02&MNN=Comm.+Group&PgAccess=11111&SearchCode=BusinessUnitSearch&BookType=";
        private const string Department = "/App_Admin/BranchMaster.aspx?MDC=ADM&MNC=Administration&MNC=ADM03&MNN=Department&PgAccess=11111&SearchCode=BranchMasterSearch&BookType=";
        private const string Builder = "/App_System/ReportBuilder.aspx?MDC=RPT&MNC=Reports&MNC=RPT01&MNN=Reports&PgAccess=11111&SearchCode=ReportSearch&DBType=0&BookType=";
        /// <summary>
        /// The common tail of the viewer URLs that DataLog builds: empty column query, keys and
        /// search, one copy, and instrument 300 with its name.
        /// </summary>
        private const string Viewer = "REPORTCOLUMNQUERY=&RECORDKEYS=&SEARCHVALUE=&PRINTERNAME=&PAPERSIZE=&ORIENTATION=0&NOCOPIES=1&COLLATE=false&PRINTMODE=false&STATUS=&EquipmentName=300&InstrumentName=Walk-in+Chamber";

        private static Browser Admin(string page)
        {
            return new Browser().Login("admin", "Admin@123").Get(page);
        }

        /// <summary>The toolbar's Print, then the popup's Print with the given output, then the viewer.</summary>
        private static Browser ToolbarPrint(string page, string output, params string[] pairs)
        {
            // The toolbar Print carries the caller's pairs, such as record keys or search fields,
            // and must open the print panel. The popup's Print with the chosen output radio must
            // then answer with a relative ReportViewer redirect. The coordinates 4 only need to be
            // present for the image button to fire.
            Browser browser = Admin(page);
            var click = Browser.Fields(pairs);
            click["iERPToolBar1$ibtPrint.x"] = "4";
            click["iERPToolBar1$ibtPrint.y"] = "4";
            Assert.Contains("ShowPnlPrint();", browser.Post(click).Html);
            browser.Post(Browser.Fields("iERPToolBar1$PrintOutput", output, "iERPToolBar1$btnPrintReport", "Print"));
            Assert.StartsWith("../ReportViewer.aspx?", browser.Location);
            return browser.Follow();
        }

        /// <summary>Chooses a ReportBuilder format and prints it with the given fields.</summary>
        private static Browser BuilderPrint(string book, string report, params string[] pairs)
        {
            Browser browser = Admin(Builder + book);
            // The format is chosen by the cmbReports change postback before the print fields are
            // posted.
            browser.Post(Browser.Fields("__EVENTTARGET", "cmbReports", "cmbReports", report));
            var print = Browser.Fields(pairs);
            // Both list boxes are put into every print post, set to null when the caller passes no
            // value for them.
            print["lstLoginName"] = print.ContainsKey("lstLoginName") ? print["lstLoginName"] : null;
            print["lstEquipmentName"] = print.ContainsKey("lstEquipmentName") ? print["lstEquipmentName"] : null;
            print["iERPPrintBar1$ibtPrint.x"] = "4";
            print["iERPPrintBar1$ibtPrint.y"] = "4";
            browser.Post(print);
            Assert.StartsWith("../ReportViewer.aspx?", browser.Location);
            return browser.Follow();
        }

        [Fact]
        public void CommGroupPrintGivesAPdfOfTheListedGroups()
        {
            // The PDF is read as text. It must start with the 1.4 header, hold the title and the
            // BU01 row as Tj strings, and end with %%EOF and a newline.
            Browser browser = ToolbarPrint(CommGroup, "rbtPDF");
            Assert.StartsWith("%PDF-1.4", browser.Html);
            Assert.Contains("(Comm. Group List) Tj", browser.Html);
            Assert.Contains("(BU01 | Main Unit) Tj", browser.Html);
            Assert.EndsWith("%%EOF\n", browser.Html);
            // The unit name contains an apostrophe, doubled in the SQL literal. A search with the
            // single quote must print that unit alone and leave out Main Unit.
            LoginTests.Execute("INSERT INTO BusinessUnit (BusinessUnitId, BusinessUnitCode, BusinessUnitName) VALUES (97, 'BU97', 'O''Brien Wing')");
            try
            {
                browser = ToolbarPrint(CommGroup, "rbtPDF", "iERPToolBar1$cmbSearch", "BusinessUnitName", "iERPToolBar1$hdnSearchComboValue", "1", "iERPToolBar1$txtSearch", "O'Brien");
                Assert.Contains("(BU97 | O'Brien Wing) Tj", browser.Html);
                Assert.DoesNotContain("Main Unit", browser.Html);
            }
            finally
            {
                LoginTests.Execute("DELETE FROM BusinessUnit WHERE BusinessUnitId = 97");
            }
        }

        [Fact]
        public void DepartmentPrintGivesTheTickedRowsAsDocXlsAndInTheViewer()
        {
            // With key 150 in hdnRecordKeys, the DOC output holds only Archive Lab: columns padded
            // and separated by " | ", and lines ended with CRLF. The XLS and viewer prints have no
            // keys, so they list Main Laboratory as well.
            Browser doc = ToolbarPrint(Department, "rbtDOC", "iERPToolBar1$hdnRecordKeys", "150");
            Assert.Contains("Department  | Comm. Group\r\nArchive Lab | Main Unit\r\n", doc.Html);
            Assert.DoesNotContain("Main Laboratory |", doc.Html);
            string xls = ToolbarPrint(Department, "rbtXLS").Html;
            Assert.Contains("Department\tComm. Group\r\nArchive Lab\tMain Unit\r\n", xls);
            Assert.Contains("\nMain Laboratory\tMain Unit\r\n", xls);
            string viewer = ToolbarPrint(Department, "rbtRPT").Html;
            Assert.Contains("<tr><th>Department</th><th>Comm. Group</th></tr><tr><td>Archive Lab</td><td>Main Unit</td></tr>", viewer);
            Assert.Contains("<tr><td>Main Laboratory</td>", viewer);
        }

        [Fact]
        public void PrintOfUsersGroupsInstrumentsAndTasksListsTheSearchOrTheTickedRows()
        {
            // Page, a key to tick, its row, another row of the search, a row the search leaves out.
            foreach (var book in new[] {
                new[] { "/App_Admin/UserMaster.aspx?SearchCode=UserMasterSearch&Type=D&MNC=ADM06&MNN=Users&PgAccess=11111", "803", "Group Viewer", "Near App", "Far App" },
                new[] { "/App_Admin/UserMaster.aspx?SearchCode=UserMasterSearch&Type=A&MNC=ADM05&MNN=Users&PgAccess=11111", "106", "Locker", "Changer", "Near App" },
                new[] { "/App_Admin/UserGroup.aspx?SearchCode=UserGroupSearch&MNC=ADM07&MNN=Users&PgAccess=11111", "2", "Supervisor", "Operator", null },
                new[] { "/App_Admin/InstrumentConfig.aspx?SearchCode=EquipmentMasterSearch&MNC=INS01&MNN=Instrument+Configuration&PgAccess=11111", "300", "Walk-in Chamber", "Cold Room 1", "Archive Freezer" },
                new[] { "/App_Admin/TaskMaster.aspx?SearchCode=TaskMasterSearch&MNC=ADM09&MNN=Task+Master&PgAccess=11111", "170", "Weekly check", "Monthly audit", "Archive sweep" } })
            {
                // For each page, the unticked print must hold the ticked row and the other
                // searched row, and must lack the fifth entry when one is given. With the key
                // ticked, only the ticked row remains. The ( prefix requires the name to start a
                // PDF text string.
                string all = ToolbarPrint(book[0], "rbtPDF").Html;
                Assert.StartsWith("%PDF-1.4", all);
                Assert.Contains("(" + book[2], all);
                Assert.Contains("(" + book[3], all);
                if (book[4] != null) Assert.DoesNotContain(book[4], all);
                string ticked = ToolbarPrint(book[0], "rbtPDF", "iERPToolBar1$hdnRecordKeys", book[1]).Html;
                Assert.Contains("(" + book[2], ticked);
                Assert.DoesNotContain("(" + book[3], ticked);
            }
        }

        [Fact]
        public void UserAuditTrailOfTodayListsTheAdminsLogins()
        {
            // Format 3 of book UAT for today and login 1, as XLS. The admin's logins must appear
            // with today's date in dd-MM-yyyy plus a time, and no operator row may appear.
            Browser browser = BuilderPrint("UAT", "3", "txtFromDate", DateTime.Today.ToString("dd-MMM-yyyy"), "lstLoginName", "1", "PrintOutput", "rbtXLS");
            Assert.Contains("Date Time\tLogin Name\tUser Name\tActivity", browser.Html);
            Assert.Matches(DateTime.Today.ToString("dd-MM-yyyy") + " \\d\\d:\\d\\d\tadmin\tAdministrator\tUser Logged In", browser.Html);
            Assert.DoesNotContain("operator", browser.Html);
        }

        [Fact]
        public void AlarmAuditTrailListsTheAlarmsOfTheTickedInstrumentsInTheRange()
        {
            // In C#, \0 is a NUL character and is not octal, so the list value is 300 and 2 joined
            // by NUL. Rows of both Walk-in Chamber and Incubator 2 appear.
            Browser browser = BuilderPrint("AAT", "6", "txtFromDate", "10-Nov-2026", "txtToDate", "03-Dec-2026", "lstEquipmentName", "300\02", "PrintOutput", "rbtXLS");
            Assert.Contains("10-11-2026 10:15\tWalk-in Chamber\tChamber Temp HIGH ALARM\tPending", browser.Html);
            Assert.Contains("\tIncubator 2\tPower Failure", browser.Html);
            Assert.DoesNotContain("Temperature High", browser.Html);
        }

        [Fact]
        public void ReviewAndApprovalAuditTrailListsTheReviewsAndApprovalsWithUsersAndComments()
        {
            // Each row gives the signing time, the instrument, the action, the signed range, the
            // comment and the signer.
            Browser browser = BuilderPrint("EATRA", "5", "txtFromDate", "10-Nov-2026", "txtToDate", "11-Nov-2026", "lstEquipmentName", "300", "PrintOutput", "rbtXLS");
            Assert.Contains("10-11-2026 18:00\tWalk-in Chamber\tReviewed\t09-11-2026 08:00\t09-11-2026 09:00\tReviewed for reports\tOperator", browser.Html);
            Assert.Contains("11-11-2026 09:00\tWalk-in Chamber\tApproved\t10-11-2026 10:00\t10-11-2026 10:30\tApproved for reports\tAdministrator", browser.Html);
        }

        [Fact]
        public void EmailAuditTrailListsTheQueuedMails()
        {
            // rdEmailStatus 0 must list the queued mail and leave out the sent one.
            Browser browser = BuilderPrint("EMAT", "27", "txtFromDate", "10-Nov-2026", "txtToDate", "11-Nov-2026", "rdEmailStatus", "0", "PrintOutput", "rbtXLS");
            Assert.Contains("10-11-2026 09:00\tWalk-in Chamber\tqa@lab.test\tQueued Report Mail\tTest mail\tQueued", browser.Html);
            Assert.DoesNotContain("Sent Report Mail", browser.Html);
        }

        [Fact]
        public void AlarmLogPrintListsTheInstrumentsAlarmsOfTheRange()
        {
            // The alarm log's own print goes to DatalogReportViewer. The PDF names the device and
            // lists its alarms with " | " separators, without the door alarm.
            Browser browser = Admin("/App_System/ADataLog.aspx?SearchCode=AlarmLogSearch&DBType=0&MNC=LOG,LOG01&MNN=Alarm+Log&PgAccess=11111");
            browser.Post(Browser.Fields("__EVENTTARGET", "cmbInstrument", "cmbInstrument", "300"));
            browser.Post(Browser.Fields("txtFromDate", "10-Nov-2026", "txtToDate", "11-Nov-2026", "iERPUtilityBar1$ibtPrint.x", "4", "iERPUtilityBar1$ibtPrint.y", "4"));
            Assert.Contains("/DatalogReportViewer.aspx?", browser.Location);
            browser.Follow();
            Assert.StartsWith("%PDF-1.4", browser.Html);
            Assert.Contains("(DeviceName: Walk-in Chamber) Tj", browser.Html);
            Assert.Matches("\\(10-11-2026 10:15 \\| Walk-in Chamber \\| Chamber Temp HIGH ALARM \\| Pending", browser.Html);
            Assert.DoesNotContain("Door Open", browser.Html);
        }

        [Fact]
        public void DataLogReportGivesTheChosenChannelsUnderTheirNames()
        {
            Browser browser = Admin("/App_System/DataLog.aspx?SearchCode=DataLogSearch&DBType=0&MNC=LOG,LOG06&PgAccess=11111&LogType=AL");
            browser.Post(Browser.Fields("__EVENTTARGET", "cmbInstrument", "cmbInstrument", "300"));
            // Posting the ctl03 checkbox as null leaves Chamber Temp and Probe Temp as the
            // columns. Each column is padded to its widest cell plus " | ": "Date Time" (9
            // characters) gets 7 spaces to match the 16 of "10-11-2026 10:00", and "20" gets 10 to
            // match "Chamber Temp".
            browser.Post(Browser.Fields("GVDeviceParameter$ctl03$chkRecordId", null, "txtFromDate", "10-Nov-2026", "txtToDate", "11-Nov-2026",
                "iERPDataLogPrintBar1$ibtPrint.x", "4", "iERPDataLogPrintBar1$ibtPrint.y", "4"));
            Assert.Contains("/ReportViewer.aspx?", browser.Location);
            Assert.Contains("(Date Time        | Chamber Temp | Probe Temp) Tj", browser.Follow().Html);
            Assert.Contains("(10-11-2026 10:00 | 20           | 21.5) Tj", browser.Html);
        }

        [Fact]
        public void MktOfTwentyTwentyFiveAndThirtyDegrees()
        {
            Browser browser = Admin("/App_System/MKT.aspx?MDC=LOG&MNC=Logs&MNC=LOG07&MNN=MKT&PgAccess=11111&SearchCode=MKTSearch&DBType=0&BookType=");
            browser.Post(Browser.Fields("__EVENTTARGET", "cmbInstrument", "cmbInstrument", "300"));
            Assert.DoesNotContain("Chamber RH", browser.Html);
            // The first chkRecordId name is taken from the HTML, so the test does not depend on
            // that row's ctl number.
            string box = Regex.Match(browser.Html, "name=\"([^\"]*chkRecordId)\"").Groups[1].Value;
            browser.Post(Browser.Fields(box, "on", "txtFromDate", "10-Nov-2026", "txtToDate", "10-Nov-2026", "iERPUtilityBar1$ibtPrint.x", "4", "iERPUtilityBar1$ibtPrint.y", "4"));
            // The print must use report 12 and give 25.86 for the day, higher than 25, the plain
            // average of the 20, 25 and 30 named in the test.
            Assert.Contains("REPORTID=12", browser.Location);
            Assert.Contains("(MTKValue1: 25.86) Tj", browser.Follow().Html);
        }

        private static string DataLog(string query)
        {
            // Opens ReportViewer directly for EquipmentMasterLog_rpt over a three-day window, log
            // type D, with the caller's report id, output and channel fields appended to the fixed
            // tail.
            return Admin("/ReportViewer.aspx?RND=1&REPORTQUERY=EquipmentMasterLog_rpt&REPORTFROMDATE=10-Nov-2026+00:00&REPORTTODATE=12-Nov-2026+23:59&"
                + Viewer + "&FilterParameter=&LogType=D&" + query).Html;
        }

        [Fact]
        public void LogRowsFollowTheStepTheApprovedRangesAndTheMovingMean()
        {
            // With Duration 60, channel 2 gives one row per hour: 10:00 and 11:00 on the first
            // day, then 10:00 two days later.
            string hourly = DataLog("REPORTID=9&PRINTOUTPUT=XLS&Channel=,2,&TotalChannel=1&Duration=60&ReviewApproveType=0");
            Assert.Contains("Date Time\tChamber RH\r\n10-11-2026 10:00\t55.5\r\n10-11-2026 11:00\t57.5\r\n12-11-2026 10:00\t99.9\r\n", hourly);
            // ReviewApproveType 2 with A keeps only approved data, so channel 1 must end with the
            // 10:00 and 10:30 rows.
            string approved = DataLog("REPORTID=9&PRINTOUTPUT=XLS&Channel=,1,&TotalChannel=1&Duration=0&ReviewApproveType=2&ReviewedApproved=A");
            Assert.EndsWith("Date Time\tChamber Temp\r\n10-11-2026 10:00\t20\r\n10-11-2026 10:30\t25\r\n", approved);
            // ActionMode 1 on report 12 must give AvgValue1 62.00 and a 99.00 row at midnight of
            // the last day.
            string moving = DataLog("REPORTID=12&PRINTOUTPUT=PDF&Parameter=,1,&ParameterName=,Chamber+Temp,&ActionMode=1&TotalParameter=1&ReportType=MKT");
            Assert.Contains("(AvgValue1: 62.00) Tj", moving);
            Assert.Contains("(12-11-2026 00:00 | 99.00   |", moving);
        }

        [Fact]
        public void ReportBuilderWantsAFormatAndAtMostAYear()
        {
            Browser browser = Admin(Builder + "SMSAT");
            // Printing with no format chosen gives Format Not Selected.
            Assert.Contains("alert('Format Not Selected...');", browser.Post(Browser.Fields("iERPPrintBar1$ibtPrint.x", "4", "iERPPrintBar1$ibtPrint.y", "4")).Html);
            browser.Post(Browser.Fields("__EVENTTARGET", "cmbReports", "cmbReports", "28"));
            // With format 28, a range of a year and a day must give Invalid Date Range and no
            // redirect, so Location stays null.
            browser.Post(Browser.Fields("txtFromDate", "10-Nov-2025", "txtToDate", "11-Nov-2026", "lstLoginName", null, "iERPPrintBar1$ibtPrint.x", "4", "iERPPrintBar1$ibtPrint.y", "4"));
            Assert.Null(browser.Location);
            Assert.Contains("alert('Invalid Date Range...');", browser.Html);

            // Report 90 of type R, with a file name, is added to book SMSAT. Choosing it shows the
            // file name, yet printing still reports Format Not Selected.
            LoginTests.Execute("INSERT INTO ProjectReports (ReportId, ReportCode, ReportName, ReportTitle, BookType, ReportType, ReportProcedure, ReportFilename) " +
                "VALUES (90, 'SMSX', 'SMS Summary', 'SMS Summary', 'SMSAT', 'R', 'SMSLog_rpt', 'SMSSummary_rpt.rpt')");
            try
            {
                browser = Admin(Builder + "SMSAT").Post(Browser.Fields("__EVENTTARGET", "cmbReports", "cmbReports", "90"));
                Assert.Contains("SMSSummary_rpt.rpt", browser.Html);
                Assert.Contains("alert('Format Not Selected...');", browser.Post(Browser.Fields("iERPPrintBar1$ibtPrint.x", "4", "iERPPrintBar1$ibtPrint.y", "4")).Html);
            }
            finally
            {
                LoginTests.Execute("DELETE FROM ProjectReports WHERE ReportId = 90");
            }
        }
    }
}
