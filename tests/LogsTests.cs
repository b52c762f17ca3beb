/*
 * Drives the alarm log, the data log review and approval pages and the data log graph pages for
 * instrument 600. It works through a Browser session that posts ASP.NET postbacks, and it checks
 * both the returned HTML and the database rows the pages write. Instrument logs in, opens a page
 * and selects the instrument. Click adds the coordinate fields that an image-button click needs,
 * and Sign runs the print, panel and signature sequence. Tests that write acknowledgements,
 * follow-ups, signatures, audit text or an extra instrument undo those writes in finally blocks,
 * so the fixtures stay as later assertions expect.
 */
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace iERP.Tests
{
    /// <summary>Alarm log, data log review and approval, data log graphs (instrument 600 of the fixtures).</summary>
    public class LogsTests
    {
        private const string AlarmLog = "/App_System/ADataLog.aspx?SearchCode=AlarmLogSearch&DBType=0&MNC=LOG,LOG01&MNN=Alarm+Log&PgAccess=11111";
        /// <summary>
        /// The query string ends with an empty LogType, so callers append DL for review, RL for
        /// approval or AL for the graph page. The other two page constants are complete as they
        /// stand.
        /// </summary>
        private const string DataLog = "/App_System/ManageDataLog.aspx?SearchCode=DataLogSearch&DBType=0&MNC=LOG,LOG03&PgAccess=11111&LogType=";
        private const string DataLogReport = "/App_System/DataLog.aspx?SearchCode=DataLogSearch&DBType=0&MNC=LOG,LOG06&PgAccess=11111&LogType=AL";

        /// <summary>
        /// Builds the post for an image button. ASP.NET raises an image button's click only when
        /// the form carries the button's name with .x and .y coordinates, so both are set to 1 on
        /// top of the given name/value pairs. Names containing $ are the form names of controls
        /// inside a user control.
        /// </summary>
        private static Dictionary<string, string> Click(string button, params string[] fields)
        {
            var form = Browser.Fields(fields);
            form[button + ".x"] = "1";
            form[button + ".y"] = "1";
            return form;
        }

        /// <summary>The page with instrument 600 chosen.</summary>
        private static Browser Instrument(string page)
        {
            // After login and the GET, it posts __EVENTTARGET cmbInstrument with the value 600,
            // which makes the page run the instrument dropdown's change postback as an
            // auto-postback would. Every later post in a test goes through this returned Browser.
            return new Browser().Login("admin", "Admin@123").Get(page).Post(Browser.Fields("__EVENTTARGET", "cmbInstrument", "cmbInstrument", "600"));
        }

        [Fact]
        public void AlarmLogListsTheRangeAndAcknowledgesTickedAlarmsAfterTheRelogin()
        {
            // The finally block clears the acknowledgement columns and deletes the follow-ups of
            // instrument 600 even when an assertion fails, so the next run again finds the alarms
            // pending.
            try
            {
                // Finding over the two-day range must list the pending shelf temperature alarm
                // with its time and the RH alarm, and must leave out the door alarm.
                Browser browser = Instrument(AlarmLog).Post(Click("ibtFind", "txtFromDate", "01-Jun-2025", "txtToDate", "02-Jun-2025"));
                Assert.Contains("<td>01-06-2025 10:15</td><td>Shelf Temp High Alarm</td><td>Pending</td>", browser.Html);
                Assert.Contains("Shelf RH Low Alarm", browser.Html);
                Assert.DoesNotContain("Door Open Alarm", browser.Html);

                // The utility bar's Save first asks for a re-login: the response must call
                // ShowdivLogin. Logging in with no row ticked then gives the select-record alert
                // and acknowledges nothing.
                browser.Post(Click("iERPUtilityBar1$ibtSave"));
                Assert.Contains("ShowdivLogin();", browser.Html);
                browser.Post(Browser.Fields("iERPUtilityBar1$txtPassword", "Admin@123", "iERPUtilityBar1$btnLogin", "Login"));
                Assert.Contains("alert('Please Select Record...')", browser.Html);

                // GridView data rows are named from ctl02 onward, so ctl02 and ctl03 tick the
                // first two listed alarms. The same dictionary is posted twice, first with a wrong
                // password and then with the right one.
                var ticked = Browser.Fields("GVSearch$ctl02$chkRecordId", "on", "GVSearch$ctl03$chkRecordId", "on", "iERPUtilityBar1$txtComments", "Door closed again", "iERPUtilityBar1$btnLogin", "Login");
                ticked["iERPUtilityBar1$txtPassword"] = "Wrong@1";
                browser.Post(ticked);
                Assert.Contains("INVALID LOGIN NAME OR PASSWORD !", browser.Html);
                // A failed login must write nothing: no alarm of 600 has AcknowledgedOn set yet.
                Assert.Equal(0, LoginTests.Count("SELECT COUNT(*) FROM EquipmentMasterAlarmAuditTrail WHERE EquipmentMasterId = 600 AND AcknowledgedOn IS NOT NULL"));

                // With the right password, both ticked alarms get user 1 and the comment. Both are
                // earlier than the second day, and exactly one alarm row of 600 stays
                // unacknowledged.
                ticked["iERPUtilityBar1$txtPassword"] = "Admin@123";
                browser.Post(ticked);
                Assert.Contains("alert('2 Alarm(s) Acknowledged')", browser.Html);
                Assert.Contains("<td>Shelf RH Low Alarm</td><td>Acknowledged</td><td>Administrator</td>", browser.Html);
                Assert.Equal(2, LoginTests.Count("SELECT COUNT(*) FROM EquipmentMasterAlarmAuditTrail WHERE EquipmentMasterId = 600 AND AcknowledgedBy = 1 AND Comments = 'Door closed again' AND AlarmLogDateTime < '2025-06-02'"));
                Assert.Equal(1, LoginTests.Count("SELECT COUNT(*) FROM EquipmentMasterAlarmAuditTrail WHERE EquipmentMasterId = 600 AND AcknowledgedOn IS NULL"));

                // This is the page's own ibtSave, not the utility bar's button. It must store two
                // FollowUp rows for user 1 that carry the same comment as the acknowledgement.
                browser.Post(Click("ibtSave"));
                Assert.Contains("alert('Follow Up Saved')", browser.Html);
                Assert.Equal(2, LoginTests.Count("SELECT COUNT(*) FROM FollowUp WHERE EquipmentMasterId = 600 AND UserId = 1 AND Comments = 'Door closed again'"));
            }
            finally
            {
                // The reset is by instrument rather than by row, so it also clears any
                // acknowledgement a failed earlier run left behind.
                LoginTests.Execute("UPDATE EquipmentMasterAlarmAuditTrail SET AcknowledgedBy = NULL, AcknowledgedOn = NULL, Comments = NULL WHERE EquipmentMasterId = 600");
                LoginTests.Execute("DELETE FROM FollowUp WHERE EquipmentMasterId = 600");
            }
        }

        /// <summary>Print, then the REVIEW/APPROVE button opens the login panel; Save signs with it.</summary>
        private static Browser Sign(Browser browser, string button, string password)
        {
            // Print must be posted before the review or approve button. The button is posted with
            // hdnShowHidePnl set to 1, and the response must contain the login panel's txtUserName
            // box before Save posts the password and a fixed comment. The Browser passed in is
            // returned, so callers can read its Html afterwards.
            browser.Post(Browser.Fields("BtnPrint1", "Print")).Post(Browser.Fields(button, button, "hdnShowHidePnl", "1"));
            Assert.Contains("id=\"txtUserName\"", browser.Html);
            return browser.Post(Browser.Fields("txtPassword", password, "txtComment", "Values in range", "btnSave1", "Save"));
        }

        [Fact]
        public void ReviewThenApprovalMarkTheOfferedValuesAndAreAudited()
        {
            // Concatenates the state of every EquipmentMasterLog_600 row in time order, one
            // character per row. The test expects six rows, 10:00 to 10:50: all 0 at first, the
            // first four 1 after the review, and 2 after the approval.
            const string states = "SELECT GROUP_CONCAT(EquipmentMasterLog_State(600, LogDateTime) ORDER BY LogDateTime SEPARATOR '') FROM EquipmentMasterLog_600";
            try
            {
                // In review mode the from date and hour come disabled and preset, at 10.
                Browser browser = Instrument(DataLog + "DL");
                Assert.Contains("value=\"01-Jun-2025\" name=\"txtFromDate\" disabled=\"disabled\"", browser.Html);
                Assert.Matches("cmbFromHours\"[^>]*disabled=\"disabled\">[\\s\\S]*?<option selected=\"selected\" value=\"10\">", browser.Html);
                // Ending the range at 10:30 limits the review to the rows from 10:00 to 10:30,
                // which is why only four of the six digits change.
                browser.Post(Browser.Fields("txtToDate", "01-Jun-2025", "cmbToHours", "10", "cmbToMins", "30"));
                // A wrong password shows the invalid-login message and leaves all six states at 0.
                Sign(browser, "BtnSubmit", "Wrong@1");
                Assert.Contains("INVALID LOGIN NAME OR PASSWORD !", browser.Html);
                Assert.Equal("000000", LoginTests.Query(states).Rows[0][0]);
                // The retry posts only the open login panel's fields. It does not go through Sign
                // again.
                browser.Post(Browser.Fields("txtPassword", "Admin@123", "txtComment", "Values in range", "btnSave1", "Save"));
                Assert.Contains("alert('Data Log of Log Chamber Reviewed From 01/06/2025 10:00 To 01/06/2025 10:30')", browser.Html);
                Assert.Equal("111100", LoginTests.Query(states).Rows[0][0]);
                // A fresh review page now starts at minute 40, the row after the last reviewed one
                // at 10:30.
                Assert.Matches("cmbFromMins[^>]*>[\\s\\S]*?<option selected=\"selected\" value=\"40\">", Instrument(DataLog + "DL").Html);

                // Approval mode presets and disables the end instead, at minute 30, so the
                // approval covers exactly the reviewed rows and turns their 1s into 2s.
                browser = Instrument(DataLog + "RL");
                Assert.Contains("value=\"01-Jun-2025\" name=\"txtToDate\" disabled=\"disabled\"", browser.Html);
                Assert.Matches("cmbToMins[^>]*>[\\s\\S]*?<option selected=\"selected\" value=\"30\">", browser.Html);
                Sign(browser, "BtnSubmit", "Admin@123");
                Assert.Contains("alert('Data Log of Log Chamber Approved From 01/06/2025 10:00 To 01/06/2025 10:30')", browser.Html);
                Assert.Equal("222200", LoginTests.Query(states).Rows[0][0]);
                // The %d in the LIKE pattern matches both "Reviewed" and "Approved", so the count
                // of 2 means one audit row per signature, each with the range and the comment.
                Assert.Equal(2, LoginTests.Count("SELECT COUNT(*) FROM UserAuditTrail WHERE UserId = 1 AND AuditText LIKE 'Data Log of Log Chamber %d From 01/06/2025 10:00 To 01/06/2025 10:30 Values in range'"));

                // A second approval of the same range on a new page must fail with the Operation
                // Failed alert.
                Assert.Contains("alert('Operation Failed  !!')", Sign(Instrument(DataLog + "RL"), "BtnSubmit", "Admin@123").Html);
            }
            finally
            {
                // Cleanup removes every signature of 600 and every audit text that starts with the
                // chamber's data log wording, including rows a failed run left behind.
                LoginTests.Execute("DELETE FROM EquipmentMasterLogReviewApprove WHERE EquipmentMasterId = 600");
                LoginTests.Execute("DELETE FROM UserAuditTrail WHERE AuditText LIKE 'Data Log of Log Chamber%'");
            }
        }

        [Fact]
        public void ViewDataLogGraphShowsTheTickedChannelsAndReplotsWithLimits()
        {
            // The checkboxes of GVDeviceParameter rows ctl03 and ctl05 are posted with empty
            // values. The graph table must then hold only the Shelf Temp and Door Temp columns.
            Browser browser = Instrument(DataLog + "AL").Post(Click("ibtGraph", "txtFromDate", "01-Jun-2025", "txtToDate", "02-Jun-2025",
                "GVDeviceParameter$ctl03$chkRecordId", "", "GVDeviceParameter$ctl05$chkRecordId", ""));
            Assert.Contains("<th>Shelf Temp</th><th>Door Temp</th></tr></thead><tbody><tr><td>01-06-2025 10:00</td><td>25.1</td><td>24.1</td></tr>", browser.Html);
            Assert.Contains("<td>01-06-2025 10:50</td><td>25.6</td><td>24.6</td>", browser.Html);
            // IndexOf returns -1 when chart1Div is missing, and Substring(-1) throws, so this
            // check also fails when no chart is rendered.
            Assert.DoesNotContain("Shelf RH", browser.Html.Substring(browser.Html.IndexOf("chart1Div")));

            // The chart's XML is read from FusionCharts/1.xml, two folders above the test's base
            // directory. It is read again after each post because the axis and plot settings are
            // checked there rather than in the HTML.
            string chart = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "../../FusionCharts/1.xml");
            // Replot with 20, 30 and 3 must keep the table values and write numVisiblePlot 3 with
            // an axis of 20 to 30.
            browser.Post(Click("imgbtnReplot", "txtPLL", "20", "txtPUL", "30", "txtNoOfPlots", "3"));
            Assert.Contains("<td>25.6</td><td>24.6</td>", browser.Html);
            Assert.Matches("numVisiblePlot=\"3\".*PYAxisMinValue=\"20\" PYAxisMaxValue=\"30\"", File.ReadAllText(chart));
            // Plus raises the visible plot count from 3 to 5, a step of two. Reset then sets it to
            // 6 and the axis minimum back to 0.
            browser.Post(Click("imgbtnPlus"));
            Assert.Contains("value=\"5\" name=\"txtNoOfPlots\"", browser.Html);
            browser.Post(Click("imgbtnReSet"));
            Assert.Contains("value=\"6\" name=\"txtNoOfPlots\"", browser.Html);
            Assert.Matches("numVisiblePlot=\"6\".*PYAxisMinValue=\"0\"", File.ReadAllText(chart));
        }

        [Fact]
        public void DataLogReportGraphDrawsThePicture()
        {
            string picture = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "../../TempImages/ChartPicture1.png");
            // The picture is deleted first, so the PNG check can pass only on a file this run
            // wrote. File.Delete does not throw when the file is absent.
            File.Delete(picture);
            Browser browser = Instrument(DataLogReport);
            Assert.Contains("<option value=\"B\">Both</option>", browser.Html);
            browser.Post(Click("iERPDataLogPrintBar1$ibtGraph", "txtFromDate", "01-Jun-2025", "txtToDate", "02-Jun-2025", "cmbParameterType", "B"));
            Assert.Contains("src=\"../TempImages/ChartPicture1.png?", browser.Html);
            Assert.Contains("ShowPnlGraph();", browser.Html);
            // The first four bytes must be the start of the PNG signature: 0x89 followed by P, N
            // and G.
            Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, new List<byte>(File.ReadAllBytes(picture)).GetRange(0, 4).ToArray());

            // The same graph button over a range a year earlier must render no picture tag.
            browser.Post(Click("iERPDataLogPrintBar1$ibtGraph", "txtFromDate", "01-Jun-2024", "txtToDate", "02-Jun-2024"));
            Assert.DoesNotContain("ChartPicture1.png", browser.Html);

            // Instrument 610 gets a pressure parameter and a humidity parameter. After 610 is
            // selected the type list must offer Humidity, so the list follows the chosen
            // instrument's parameters.
            LoginTests.Execute("INSERT INTO EquipmentMaster (EquipmentMasterId, BusinessUnitId, BranchId, EquipmentName, EquipmentType, EquipmentStatus) VALUES (610, 1, 1, 'Dry Cabinet', 'HCT1H1', 0)");
            LoginTests.Execute("INSERT INTO EquipmentMasterParameter (EquipmentMasterId, EquipmentMasterParameterNo, ParameterName, ParameterUnit, ParameterType) VALUES (610, 1, 'Cabinet Pressure', 'Pa', 'P'), (610, 2, 'Cabinet RH', '%RH', 'H')");
            try
            {
                browser.Get(DataLogReport).Post(Browser.Fields("__EVENTTARGET", "cmbInstrument", "cmbInstrument", "610"));
                Assert.Contains("<option value=\"H\">Humidity</option>", browser.Html);
            }
            finally
            {
                // The parameter rows are deleted before their instrument row.
                LoginTests.Execute("DELETE FROM EquipmentMasterParameter WHERE EquipmentMasterId = 610");
                LoginTests.Execute("DELETE FROM EquipmentMaster WHERE EquipmentMasterId = 610");
            }
        }
    }
}
