/*
 * Drives the instrument status, alarm setup and biometric date sync pages. On the status and
 * biometric pages, a change is applied only after the save bar's re-login form is posted with the
 * admin password, a comment and the ticked grid boxes. Box finds each box's generated form name
 * from the grid row keyed by an instrument id. The alarm tests set e-mail and SMS switches in
 * ApplicationSetup and BranchMaster directly, open an instrument through a double-click post and
 * then check EquipmentAlarmConfig. Every test resets its instrument rows, audit rows and switches
 * in finally.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xunit;

namespace iERP.Tests
{
    /// <summary>Instrument status and biometric date sync on the save bar; alarm e-mail and SMS setup on the toolbar.</summary>
    public class StatusTests
    {
        /// <summary>
        /// Each URL carries the module, menu code, menu name, full access and search code for its
        /// page.
        /// </summary>
        private const string Status = "/App_Admin/InstrumentStatus.aspx?MDC=INS&MNC=INS03&MNN=Instrument+Status&PgAccess=11111&SearchCode=EquipmentStatusSearch";
        private const string Alarms = "/App_Admin/EmailSMSSetup.aspx?MDC=INS&MNC=INS04&MNN=Alarm+Setup&PgAccess=11111&SearchCode=EquipmentAlarmSearch";
        private const string Biometric = "/App_Admin/BIOMetricDateSync.aspx?MDC=INS&MNC=INS05&MNN=Biometric+Date+Sync&PgAccess=11111&SearchCode=BiometricSearch";

        /// <summary>
        /// Returns the name of the chkRecordId checkbox in the row whose next cell is exactly key,
        /// such as "951", or an empty string when no row matches. The key goes into the pattern
        /// unescaped, which is fine for digit ids.
        /// </summary>
        private static string Box(Browser b, string key)
        {
            return Regex.Match(b.Html, "name=\"([^\"]*chkRecordId)\"[^>]*/>\\s*</td><td[^>]*>" + key + "</td>").Groups[1].Value;
        }

        /// <summary>The save bar's re-login with the given password, with the given fields.</summary>
        private static Browser Login(Browser b, string password, params string[] pairs)
        {
            // The login name and the comment are fixed; the tests later find "Moved to store" in
            // EquipmentAuditTrail.
            var form = new Dictionary<string, string> {
                { "iERPSaveBar1$txtLoginName", "admin" }, { "iERPSaveBar1$txtPassword", password },
                { "iERPSaveBar1$txtComments", "Moved to store" }, { "iERPSaveBar1$btnLogin", "Login" } };
            // The pairs alternate between name and value, so an odd count would throw when reading
            // pairs[i + 1]. A later pair overwrites an earlier key.
            for (int i = 0; i < pairs.Length; i += 2) form[pairs[i]] = pairs[i + 1];
            return b.Post(form);
        }

        /// <summary>The instruments of the department's home page.</summary>
        private static string HomePage()
        {
            var names = new System.Text.StringBuilder();
            // Runs the home page procedure with arguments 1 and 1 and joins the names with a
            // trailing comma, so Contains can test for a prefix such as "Status Fridge".
            foreach (System.Data.DataRow row in LoginTests.Query("Execute EquipmentMaster_HomePage_Display 1, 1").Rows) names.Append(row["EquipmentName"]).Append(',');
            return names.ToString();
        }

        private static string States()
        {
            // Weights instrument 951 by ten, so the sum reads as two digits, 951 then 952. The
            // reset state (0 and 1) gives "1", both at 2 give "22", and both at 0 give "0".
            return LoginTests.Count("SELECT SUM(EquipmentStatus * IF(EquipmentMasterId = 951, 10, 1)) FROM EquipmentMaster WHERE EquipmentMasterId IN (951, 952)").ToString();
        }

        [Fact]
        public void InstrumentStatusChangesTickedInstrumentsAfterTheReLogin()
        {
            try
            {
                Browser b = new Browser().Login("admin", "Admin@123").Get(Status);
                // Save is wired to open the re-login panel and return false, so nothing is posted
                // until the login form is sent.
                Assert.Contains("saveRecord() { ShowdivLogin(); return false; }", b.Html);
                // With a wrong password nothing changes: the login error appears and States stays
                // at "1".
                Login(b, "Wrong@1", Box(b, "951"), "on", Box(b, "952"), "on", "rblAction", "2");
                Assert.Contains("INVALID LOGIN NAME OR PASSWORD !", b.Html);
                Assert.Equal("1", States());
                // Action 2 with the right password sets both ticked instruments to status 2 and
                // writes one 'Not Active' audit row for each.
                Login(b, "Admin@123", Box(b, "951"), "on", Box(b, "952"), "on", "rblAction", "2");
                Assert.Equal("22", States());
                Assert.Equal(2, LoginTests.Count("SELECT COUNT(*) FROM EquipmentAuditTrail WHERE EquipmentMasterId IN (951, 952) AND NewValue = 'Not Active' AND Comments = 'Moved to store' AND UserId = 1"));
                // "Status Fridge" matches both instruments, so this checks that neither is on the
                // home page any more.
                Assert.DoesNotContain("Status Fridge", HomePage());

                // Autopostback of the status filter set to 2, with a search query name that
                // matches no search; the grid then lists only the inactive instruments.
                b.Post(new Dictionary<string, string> { { "rblStatus", "2" }, { "__EVENTTARGET", "rblStatus" }, { "hdnSearchQuery", "NoSuchSearch" } });
                Assert.Contains(">Status Fridge A</td>", b.Html);
                Assert.DoesNotContain(">Cold Room 1</td>", b.Html);
                // Action 0 sets both to 0, and instrument 952 returns to the home page.
                Login(b, "Admin@123", Box(b, "951"), "on", Box(b, "952"), "on", "rblAction", "0");
                Assert.Equal("0", States());
                Assert.Contains("Status Fridge B", HomePage());
            }
            finally
            {
                // Restores the start state that States reads as "1" and removes the audit rows
                // these posts wrote.
                LoginTests.Execute("UPDATE EquipmentMaster SET EquipmentStatus = IF(EquipmentMasterId = 951, 0, 1) WHERE EquipmentMasterId IN (951, 952)");
                LoginTests.Execute("DELETE FROM EquipmentAuditTrail WHERE EquipmentMasterId IN (951, 952)");
            }
        }

        [Fact]
        public void SaveBarShowsResetForTemplates()
        {
            // With Type=T, the save button must carry the Reset title and the reset image; the
            // pattern needs name, title and image source in that order.
            Browser b = new Browser().Login("admin", "Admin@123").Get(Status + "&Type=T");
            Assert.Matches("name=\"iERPSaveBar1\\$ibtSave\"[^>]*title=\"Reset\"[^>]*CALVIVIOButtonReset.png", b.Html);
        }

        private static Browser OpenAlarms(Browser b, string name)
        {
            b.Get(Alarms);
            // The tempered group stops the lazy match from crossing another editDblclickRow call,
            // so the captured id is the one nearest before the name.
            string row = Regex.Match(b.Html, "editDblclickRow\\((\\d+)\\);\"(?:(?!editDblclickRow)[\\s\\S])*?>" + name + "<").Groups[1].Value;
            // Posts that id in the toolbar's hidden record field together with its double-click
            // button, which opens the record for editing.
            return b.Post(new Dictionary<string, string> { { "iERPToolBar1$hdnRecordRows", row }, { "iERPToolBar1$btnDblclickRow", "" } });
        }

        private static string Alarm(int index)
        {
            // Returns the id of the index-th SH1 alarm code, ordered by AlarmCode; the tests use
            // indexes 0 to 2, so at least three codes must exist.
            return LoginTests.Query("SELECT AlarmCodeLookUpId FROM AlarmCodeLookUp WHERE EquipmentType = 'SH1' ORDER BY AlarmCode").Rows[index][0].ToString();
        }

        [Fact]
        public void AlarmSetupSavesTheTicksAndGivesThemToTheType()
        {
            // Both the application-level and the department-level switches are set off here and
            // back to on in finally.
            LoginTests.Execute("UPDATE ApplicationSetup SET EmailSystem = 0, SMSSystem = 0");
            LoginTests.Execute("UPDATE BranchMaster SET EmailSystem = 0, SMSSystem = 0 WHERE BranchId = 1");
            try
            {
                Browser b = OpenAlarms(new Browser().Login("admin", "Admin@123"), "Shaker One");
                Assert.Contains("value=\"Shaker One\"", b.Html);
                // Ticks e-mail boxes 0 and 1 and SMS box 2, each posting its alarm id, plus the
                // save image button coordinates; the dictionary is reused for the second save.
                var ticks = new Dictionary<string, string> {
                    { "tabInstrument$ChkEmailStatus$0", Alarm(0) }, { "tabInstrument$ChkEmailStatus$1", Alarm(1) },
                    { "tabInstrument$ChkSMSStatus$2", Alarm(2) }, { "iERPToolBar1$ibtSave.x", "4" }, { "iERPToolBar1$ibtSave.y", "4" } };
                b.Post(ticks);
                Assert.Contains("Record Saved Sucessfully", b.Html);
                // Saving records three rows for Shaker One (957) and none for instrument 958.
                Assert.Equal(3, LoginTests.Count("SELECT COUNT(*) FROM EquipmentAlarmConfig WHERE EquipmentMasterId = 957"));
                Assert.Equal(0, LoginTests.Count("SELECT COUNT(*) FROM EquipmentAlarmConfig WHERE EquipmentMasterId = 958"));

                OpenAlarms(b, "Shaker One");
                // Reopening must show exactly those three boxes as checked, in their positions.
                Assert.Equal(3, Regex.Matches(b.Html, "Chk(Email|SMS)Status\\$\\d+\" checked=\"checked\"").Count);
                Assert.Matches("ChkEmailStatus\\$1\" checked=\"checked\"", b.Html);
                Assert.Matches("ChkSMSStatus\\$2\" checked=\"checked\"", b.Html);

                // With CheckBox1 on, a second save still leaves 957 with three rows and gives 958
                // the same two e-mail alarms and the SMS alarm of index 2.
                ticks["CheckBox1"] = "on";
                b.Post(ticks);
                Assert.Equal(3, LoginTests.Count("SELECT COUNT(*) FROM EquipmentAlarmConfig WHERE EquipmentMasterId = 957"));
                Assert.Equal(2, LoginTests.Count("SELECT COUNT(*) FROM EquipmentAlarmConfig WHERE EquipmentMasterId = 958 AND AlarmType = 'E'"));
                Assert.Equal(Alarm(2), LoginTests.Query("SELECT AlarmCodeLookUpId FROM EquipmentAlarmConfig WHERE EquipmentMasterId = 958 AND AlarmType = 'S'").Rows[0][0].ToString());
            }
            finally
            {
                LoginTests.Execute("DELETE FROM EquipmentAlarmConfig WHERE EquipmentMasterId IN (957, 958)");
                LoginTests.Execute("UPDATE ApplicationSetup SET EmailSystem = 1, SMSSystem = 1");
                LoginTests.Execute("UPDATE BranchMaster SET EmailSystem = 1, SMSSystem = 1 WHERE BranchId = 1");
            }
        }

        [Fact]
        public void AlarmListsAreOpenOnlyWhereSetupAndDepartmentSendThem()
        {
            // Setup sends e-mail but not SMS, and the department sends neither.
            LoginTests.Execute("UPDATE ApplicationSetup SET EmailSystem = 1, SMSSystem = 0");
            LoginTests.Execute("UPDATE BranchMaster SET EmailSystem = 0, SMSSystem = 0 WHERE BranchId = 1");
            try
            {
                Browser b = OpenAlarms(new Browser().Login("admin", "Admin@123"), "Shaker One");
                // Each check needs the attribute right after the name: the e-mail box is disabled,
                // and the SMS box has value next, not disabled.
                Assert.Contains("ChkEmailStatus$0\" disabled=\"disabled\"", b.Html);
                Assert.Contains("ChkSMSStatus$0\" value=", b.Html);
                LoginTests.Execute("UPDATE BranchMaster SET SMSSystem = 1 WHERE BranchId = 1");
                // Reopens so the page renders again after the department SMS switch was turned on;
                // the SMS box is then disabled.
                b = OpenAlarms(b, "Shaker One");
                Assert.Contains("ChkSMSStatus$0\" disabled=\"disabled\"", b.Html);
            }
            finally
            {
                LoginTests.Execute("UPDATE ApplicationSetup SET EmailSystem = 1, SMSSystem = 1");
                LoginTests.Execute("UPDATE BranchMaster SET EmailSystem = 1, SMSSystem = 1 WHERE BranchId = 1");
            }
        }

        [Fact]
        public void BiometricSyncQueuesARequestPerTickedReaderAndCancelsOne()
        {
            try
            {
                Browser b = new Browser().Login("admin", "Admin@123").Get(Biometric);
                // The lazy match stops at the first closing table tag, so the checks only see the
                // GVSearch grid.
                string grid = Regex.Match(b.Html, "id=\"GVSearch\"[\\s\\S]*?</table>").Value;
                Assert.Contains(">Door Reader Two</td>", grid);
                Assert.DoesNotContain(">Keypad Room</td>", grid);
                // A re-login with no ticked box gives "Please Select Record..." and queues no
                // BIORTC request.
                Login(b, "Admin@123");
                Assert.Contains("Please Select Record...", b.Html);
                Assert.Equal(0, LoginTests.Count("SELECT COUNT(*) FROM EquipmentMasterWrite WHERE EquipmentMasterId IN (961, 962) AND SettingParameterType = 'BIORTC'"));

                // Ticking both readers queues one pending BIORTC request per reader, whose value
                // is that reader's address, plus one audit row each with the comment.
                Login(b, "Admin@123", Box(b, "961"), "on", Box(b, "962"), "on");
                Assert.Contains("BioMetric Date Time Synchronize Request Sent!!", b.Html);
                Assert.Equal("10.0.19.61", LoginTests.Query("SELECT SettingParameterValue FROM EquipmentMasterWrite WHERE EquipmentMasterId = 961 AND SettingParameterType = 'BIORTC' AND Status = 'P'").Rows[0][0]);
                Assert.Equal(1, LoginTests.Count("SELECT COUNT(*) FROM EquipmentMasterWrite WHERE EquipmentMasterId = 962 AND SettingParameterValue = '10.0.19.62'"));
                Assert.Equal(2, LoginTests.Count("SELECT COUNT(*) FROM EquipmentAuditTrail WHERE EquipmentMasterId IN (961, 962) AND Comments = 'Moved to store'"));

                // The Timer1 postback refreshes the request grid, which must show both requests as
                // PENDING.
                b.Post(new Dictionary<string, string> { { "__EVENTTARGET", "Timer1" } });
                Assert.Equal(2, Regex.Matches(b.Html, "BioMetric RTC Update</td><td>10\\.0\\.19\\.6[12]</td><td>&nbsp;</td><td>PENDING").Count);
                // Finds the checkbox of the request row for reader 961 in the request status grid.
                string request = Regex.Match(b.Html, "name=\"(GVEquipmentWriteStatus[^\"]*chkRecordId)\"[^>]*/>\\s*</td><td[^>]*>\\d+</td><td[^>]*>961</td><td>Door Reader One</td><td>[^<]*</td><td>BioMetric RTC Update<").Groups[1].Value;
                // Cancelling that request marks 961 'C' and leaves 962 'P'.
                b.Post(new Dictionary<string, string> { { request, "on" }, { "BtnCancel", "Cancel Request" } });
                Assert.Contains("Record Cancelled Successfully", b.Html);
                Assert.Equal("C", LoginTests.Query("SELECT Status FROM EquipmentMasterWrite WHERE EquipmentMasterId = 961 AND SettingParameterType = 'BIORTC'").Rows[0][0]);
                Assert.Equal("P", LoginTests.Query("SELECT Status FROM EquipmentMasterWrite WHERE EquipmentMasterId = 962 AND SettingParameterType = 'BIORTC'").Rows[0][0]);
                Assert.Contains("CANCELED", b.Html);
            }
            finally
            {
                // Removes the queued requests and the audit rows so that reruns start from none.
                LoginTests.Execute("DELETE FROM EquipmentMasterWrite WHERE EquipmentMasterId IN (961, 962) AND SettingParameterType = 'BIORTC'");
                LoginTests.Execute("DELETE FROM EquipmentAuditTrail WHERE EquipmentMasterId IN (961, 962)");
            }
        }
    }
}
