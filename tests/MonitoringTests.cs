/*
 * Checks the live monitoring pages of instruments 701 and 702 as the admin. These are the
 * real-time display and the OnlineGraphData stream it polls, the I/O status page, component
 * running hours, and the current and old system diagnosis pages. Each test changes fixture rows
 * directly through LoginTests, then refreshes the page by posting the tmrTemp timer's postback or
 * by reloading it, and checks the HTML or the EquipmentMasterWrite queue. Requests such as I/O
 * reads, running-hour resets and diagnoses are expected as pending rows in that queue. An operator
 * session checks that the same buttons are rendered disabled and that posting them adds no row.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xunit;

namespace iERP.Tests
{
    /// <summary>Live monitoring: real-time display and its data stream, I/O status, running hours, diagnosis.</summary>
    public class MonitoringTests
    {
        private static Browser Admin()
        {
            // Returns a fresh logged-in session, so each test starts with no page state carried
            // over.
            return new Browser().Login("admin", "Admin@123");
        }

        [Fact]
        public void RealTimeDisplayShowsTheValuesAgainstTheLimitsAndTheChartSeries()
        {
            // Eid picks the instrument in the dropdown. The 32.5 reading must carry the
            // real-time-summary-Red class and the 61.2 reading the real-time-summary-text2 class.
            Browser browser = Admin().Get("/App_System/RealTimeDisplay.aspx?PgAccess=11111&Eid=701");
            Assert.Contains("<option selected=\"selected\" value=\"701\">Stability Chamber</option>", browser.Html);
            Assert.Matches("class=\"real-time-summary-Red\"><span[^>]*>32.5</span>", browser.Html);
            Assert.Matches("class=\"real-time-summary-text2\"><span[^>]*>61.2</span>", browser.Html);
            Assert.Contains("<th>Chamber Temp</th><th>Chamber RH</th>", browser.Html);
            // The page's script names OnlineGraphData.aspx as the URL its chart series polls.
            Assert.Contains("u='OnlineGraphData.aspx'", browser.Html);

            // After ParameterRealValue of parameter 1 is set to 24.0, posting the timer's
            // __EVENTTARGET must make the page reread it and show 24.0 with the text2 class.
            LoginTests.Execute("UPDATE EquipmentMasterParameter SET ParameterRealValue = '24.0' WHERE EquipmentMasterId = 701 AND EquipmentMasterParameterNo = 1");
            browser.Post(new Dictionary<string, string> { { "__EVENTTARGET", "tmrTemp" }, { "__EVENTARGUMENT", "" } });
            Assert.Matches("class=\"real-time-summary-text2\"><span[^>]*>24.0</span>", browser.Html);

            // Replot answers with a redirect back to the same page that carries the posted 10 and
            // 40 as PLL and PUL, and SLL and SUL as 40 and 80, which were not posted. Follow loads
            // that URL, and txtPLL must show 10.
            browser.Post(new Dictionary<string, string> { { "txtPLL", "10" }, { "txtPUL", "40" }, { "imgbtnReplot.x", "1" }, { "imgbtnReplot.y", "1" } });
            Assert.Contains("RealTimeDisplay.aspx?PgAccess=11111&Eid=701&PLL=10&PUL=40&SLL=40&SUL=80", browser.Location);
            Assert.Matches("value=\"10\" name=\"txtPLL\"", browser.Follow().Html);
        }

        [Fact]
        public void OnlineGraphDataAnswersTheChosenInstrumentsValues()
        {
            // The stream answers for the instrument this session last displayed. Before any
            // display the answer has no value part. After 702 is shown, the answer is one
            // "&label=hh:mm:ss&value=3.5|" entry, and it follows the database change to 4.25.
            Browser browser = Admin();
            browser.Get("/App_System/OnlineGraphData.aspx");
            Assert.DoesNotContain("&value=", browser.Html);
            browser.Get("/App_System/RealTimeDisplay.aspx?PgAccess=11111&Eid=702");
            // 702's display shows a soak time of 02:00.
            Assert.Contains("id=\"txtSoakTime\">02:00</span>", browser.Html);
            Assert.Matches("^&label=\\d\\d:\\d\\d:\\d\\d&value=3.5\\|$", browser.Get("/App_System/OnlineGraphData.aspx").Html);
            LoginTests.Execute("UPDATE EquipmentMasterParameter SET ParameterRealValue = '4.25' WHERE EquipmentMasterId = 702");
            Assert.EndsWith("&value=4.25|", browser.Get("/App_System/OnlineGraphData.aspx").Html);
        }
        [Fact]
        public void IOStatusListsTheInputsAndOutputsAndQueuesItsRequests()
        {
            // Each I/O row shows the state above the name: Door is OPEN with the Red class and
            // Compressor is ON with the text2 class.
            Browser browser = Admin().Get("/App_System/IOStatus.aspx?PgAccess=11111&Eid=701");
            Assert.Matches("class=\"real-time-summary-Red\"><span[^>]*>OPEN</span></td></tr>\\s*<tr><td><span[^>]*>Door</span>", browser.Html);
            Assert.Matches("class=\"real-time-summary-text2\"><span[^>]*>ON</span></td></tr>\\s*<tr><td><span[^>]*>Compressor</span>", browser.Html);
            // Opening the page queues a pending IO request for user 1. Loading it a second time
            // must still leave one such row, so an open request is not queued twice.
            browser.Get("/App_System/IOStatus.aspx?PgAccess=11111&Eid=701");
            Assert.Equal(1, LoginTests.Count("SELECT COUNT(*) FROM EquipmentMasterWrite WHERE EquipmentMasterId = 701 AND SettingParameterType = 'IO' AND Status = 'P' AND UserId = 1"));

            browser.Get("/App_System/IOStatus.aspx?PgAccess=11111&Eid=702");
            // For 702, three kinds of pending request are queued: IO, IOCS and IOCSP.
            Assert.Equal(3, LoginTests.Count("SELECT COUNT(*) FROM EquipmentMasterWrite WHERE EquipmentMasterId = 702 AND SettingParameterType IN ('IO', 'IOCS', 'IOCSP') AND Status = 'P'"));
            // The value written into the IOCS request is what the timer refresh shows as the cycle
            // status, next to the 02:00 soak time.
            LoginTests.Execute("UPDATE EquipmentMasterWrite SET SettingParameterValue = 'SOAKING' WHERE EquipmentMasterId = 702 AND SettingParameterType = 'IOCS'");
            browser.Post(new Dictionary<string, string> { { "__EVENTTARGET", "tmrTemp" }, { "__EVENTARGUMENT", "" } });
            Assert.Contains("id=\"lblCycleStatus\">SOAKING</span>", browser.Html);
            Assert.Contains("id=\"lblSoakTime\">02:00</span>", browser.Html);
            // With the IO request deleted, a timer refresh queues a new one. The new row must
            // carry business unit and branch 1 even though the hidden fields post 2.
            LoginTests.Execute("DELETE FROM EquipmentMasterWrite WHERE EquipmentMasterId = 702 AND SettingParameterType = 'IO'");
            browser.Post(Browser.Fields("__EVENTTARGET", "tmrTemp", "hdnBusinessUnitId", "2", "hdnBranchId", "2"));
            Assert.Equal(1, LoginTests.Count("SELECT COUNT(*) FROM EquipmentMasterWrite WHERE EquipmentMasterId = 702 AND SettingParameterType = 'IO' AND BusinessUnitId = 1 AND BranchId = 1"));
        }

        [Fact]
        public void ComponentRunningHoursResetQueuesOneRequestAndCancelMarksIt()
        {
            Browser browser = Admin().Get("/App_System/ComponentRunningHours.aspx?PgAccess=11111&Eid=701");
            // Each component is listed as its name, then its state, then its hours: Compressor 1
            // is ON with 1234.5, and another component is OFF with the Red class and 87.0.
            Assert.Matches("Compressor 1</span></td></tr>\\s*<tr><td[^>]*class=\"real-time-summary-text2\"><span[^>]*>ON</span></td></tr>\\s*<tr><td><span[^>]*>1234.5</span>", browser.Html);
            Assert.Matches("class=\"real-time-summary-Red\"><span[^>]*>OFF</span></td></tr>\\s*<tr><td><span[^>]*>87.0</span>", browser.Html);

            // Ticking DLCRH row ctl03 and pressing Reset must queue one request of type RSRHRHH1
            // with label HH1 and value 0.
            browser.Post(new Dictionary<string, string> { { "DLCRH$ctl03$chkId", "on" }, { "btnReset", "Reset" } });
            Assert.Contains("Request To Reset Running Hours of Stability Chamber Sent Successfully", browser.Html);
            var request = LoginTests.Query("SELECT EquipmentMasterWriteId, SettingParameterLabel, SettingParameterValue FROM EquipmentMasterWrite WHERE EquipmentMasterId = 701 AND SettingParameterType = 'RSRHRHH1'");
            Assert.Equal(1, request.Rows.Count);
            Assert.Equal("HH1", request.Rows[0]["SettingParameterLabel"]);
            Assert.Equal("0", request.Rows[0]["SettingParameterValue"]);

            // The request's checkbox in GVEquipmentWriteStatus has a ctl number that depends on
            // the rows listed. The regex therefore captures the checkbox name from the cell that
            // holds the request's id.
            string id = request.Rows[0]["EquipmentMasterWriteId"].ToString();
            Match row = Regex.Match(browser.Html, "name=\"(GVEquipmentWriteStatus\\$ctl\\d+\\$chkId)\" /></td><td>" + id + "</td>");
            Assert.True(row.Success);
            // Cancel must set the row's Status to C and list it as CANCELED, with the label, type
            // and value unchanged.
            browser.Post(new Dictionary<string, string> { { row.Groups[1].Value, "on" }, { "BtnCancel", "Cancel" } });
            Assert.Contains("Record Cancelled Successfully", browser.Html);
            Assert.Matches("<td>" + id + "</td>.*<td>HH1</td><td>RSRHRHH1</td><td>0</td><td>CANCELED</td>", browser.Html);
            Assert.Equal("C", LoginTests.Query("SELECT Status FROM EquipmentMasterWrite WHERE EquipmentMasterWriteId = " + id).Rows[0][0]);
            // The operator's page renders btnReset disabled. Posting the same reset fields anyway
            // must leave the count at 1, which is the cancelled admin request.
            Browser operatorUser = new Browser().Login("operator", "Right@1").Get("/App_System/ComponentRunningHours.aspx?PgAccess=11111&Eid=701");
            Assert.Contains("disabled", UserTests.Input(operatorUser, "btnReset"));
            operatorUser.Post(new Dictionary<string, string> { { "DLCRH$ctl03$chkId", "on" }, { "btnReset", "Reset" } });
            Assert.Equal(1, LoginTests.Count("SELECT COUNT(*) FROM EquipmentMasterWrite WHERE EquipmentMasterId = 701 AND SettingParameterType = 'RSRHRHH1'"));
        }
        [Fact]
        public void SystemDiagnosisShowsInstrumentsAndServicesResetsAndRequestsRestarts()
        {
            // Flagging 702 with a communication failure and the dongle service as FAILED before
            // the page loads makes both show in red. Incubator 2 shows Offline from the fixtures
            // alone.
            LoginTests.Execute("UPDATE EquipmentMaster SET CommunicationFailure = 1 WHERE EquipmentMasterId = 702");
            LoginTests.Execute("UPDATE ServiceStatus SET ServiceStatus = 'FAILED' WHERE ServiceName = 'DONGLE SERVICE'");
            Browser browser = Admin().Get("/App_Admin/SystemDiagnosis.aspx?PgAccess=11111");
            Assert.Contains("<td>701</td><td>Stability Chamber</td><td style=\"color:Green;font-weight:bold;\">Online</td>", browser.Html);
            Assert.Contains("<td>2</td><td>Incubator 2</td><td style=\"color:Red;font-weight:bold;\">Offline</td>", browser.Html);
            Assert.Contains("<td>702</td><td>Thaw Unit</td><td style=\"color:Red;font-weight:bold;\">Offline</td>", browser.Html);
            Assert.Contains("<td style=\"color:Red;\">DONGLE SERVICE</td><td>FAILED</td>", browser.Html);

            // Reset must bring 702 back Online. It must also leave no communication failure in
            // branch 1 and no non-empty service status in business unit 1.
            browser.Post(new Dictionary<string, string> { { "imgBtnReset.x", "1" }, { "imgBtnReset.y", "1" } });
            Assert.Contains("Equipment Reset Successfully", browser.Html);
            Assert.Contains("<td>702</td><td>Thaw Unit</td><td style=\"color:Green;font-weight:bold;\">Online</td>", browser.Html);
            Assert.Equal(0, LoginTests.Count("SELECT COUNT(*) FROM EquipmentMaster WHERE CommunicationFailure <> 0 AND BranchId = 1"));
            Assert.Equal(0, LoginTests.Count("SELECT COUNT(*) FROM ServiceStatus WHERE BusinessUnitId = 1 AND ServiceStatus <> ''"));

            // Start/Stop stops the diagnosis: the button now offers Start Diagnosis, and the page
            // carries "enabled":false.
            browser.Post(new Dictionary<string, string> { { "imgbtnStartStop.x", "1" }, { "imgbtnStartStop.y", "1" } });
            Assert.Contains("title=\"Start Diagnosis\" src=\"../Images/Start.png\"", browser.Html);
            Assert.Contains("\"enabled\":false", browser.Html);

            browser.Post(new Dictionary<string, string> { { "imgBtnStartStopServerService.x", "1" }, { "imgBtnStartStopServerService.y", "1" } });
            Assert.Contains("Server Service will be restart", browser.Html);
            // Count reads the ServiceRestart column itself rather than a row count, so 1 means the
            // server restart flag is set. The local restart below sets the same flag on business
            // unit 1, as chosen in cmbBusinessUnitId.
            Assert.Equal(1, LoginTests.Count("SELECT ServiceRestart FROM ApplicationSetup"));
            browser.Post(new Dictionary<string, string> { { "cmbBusinessUnitId", "1" }, { "imgBtnStartStopLocalService.x", "1" }, { "imgBtnStartStopLocalService.y", "1" } });
            Assert.Contains("Local Service will be restart", browser.Html);
            Assert.Equal(1, LoginTests.Count("SELECT ServiceRestart FROM BusinessUnit WHERE BusinessUnitId = 1"));
        }

        [Fact]
        public void OldDiagnosisListsTheDevicesAndQueuesTheirDiagnosisOnReset()
        {
            Browser browser = Admin().Get("/App_Admin/Systemdiagnosis_old.aspx?PgAccess=11111");
            Assert.Contains("<td>701</td><td>Stability Chamber</td><td style=\"color:Green;font-weight:bold;\">Online</td>", browser.Html);
            Assert.Contains("<td>2</td><td>Incubator 2</td><td style=\"color:Red;font-weight:bold;\">Offline</td>", browser.Html);
            // The old page lists the same devices. Its Reset queues a pending SYD request for 701.
            browser.Post(new Dictionary<string, string> { { "BtnReset", "Reset" } });
            Assert.Contains("Device Reset Successfully", browser.Html);
            Assert.Equal(1, LoginTests.Count("SELECT COUNT(*) FROM EquipmentMasterWrite WHERE EquipmentMasterId = 701 AND SettingParameterType = 'SYD' AND Status = 'P'"));

            // The current page renders imgBtnReset with the aspNetDisabled class for the operator,
            // and the old page disables BtnReset. The operator's post must add no second SYD row.
            Browser operatorUser = new Browser().Login("operator", "Right@1");
            Assert.Contains("aspNetDisabled", UserTests.Input(operatorUser.Get("/App_Admin/SystemDiagnosis.aspx?PgAccess=11111"), "imgBtnReset"));
            Assert.Contains("disabled", UserTests.Input(operatorUser.Get("/App_Admin/Systemdiagnosis_old.aspx?PgAccess=11111"), "BtnReset"));
            operatorUser.Post(new Dictionary<string, string> { { "BtnReset", "Reset" } });
            Assert.Equal(1, LoginTests.Count("SELECT COUNT(*) FROM EquipmentMasterWrite WHERE EquipmentMasterId = 701 AND SettingParameterType = 'SYD'"));
        }
    }
}
