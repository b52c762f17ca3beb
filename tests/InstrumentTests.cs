/*
 * Drives the instrument configuration and instrument settings pages through a logged-in Browser
 * and checks both the returned HTML and the database. Recognising a new instrument is a handshake
 * through EquipmentMasterWrite. The availability check queues rows with status SP for instrument
 * 0, the test plays the device's side by updating those rows, and each post of the
 * tmrCheckInstrument timer makes the page read them back. Changes on the settings page are written
 * only after the toolbar's re-login succeeds, and a changed set value is queued as a pending write
 * request. Each test restores or deletes the rows it touched in finally, so instrument 900 and the
 * write table start each run in the same state.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Web;
using Xunit;

namespace iERP.Tests
{
    /// <summary>Instrument configuration (check availability, add, edit) and instrument settings (channels, set values, requests).</summary>
    public class InstrumentTests
    {
        private const string Config = "/App_Admin/InstrumentConfig.aspx?MDC=INS&MNC=Instruments&MNC=INS01&MNN=Instrument+Configuration&PgAccess=11111&SearchCode=EquipmentMasterSearch";
        private const string Setting = "/App_Admin/InstrumentSetting.aspx?MDC=INS&MNC=Instruments&MNC=INS02&MNN=Instrument+Settings&PgAccess=11111&SearchCode=EquipmentMasterParameterSearch";
        private const string Bar = "iERPToolBar1$";

        private static Browser Post(Browser b, params string[] pairs)
        {
            // Fields turns the alternating name and value strings into the posted form fields.
            return b.Post(Browser.Fields(pairs));
        }

        private static Browser Click(Browser b, string button, params string[] pairs)
        {
            return b.Click(button, pairs);
        }

        /// <summary>Opens the instrument named in the toolbar's search grid for editing (double click on its row).</summary>
        private static Browser Open(Browser b, string name)
        {
            // Searching first narrows the toolbar grid so that the row for the given name is on
            // the page when the regex looks for it.
            Click(b, Bar + "ibtFind", Bar + "txtSearch", name);
            // The name is escaped so its characters match literally, and the tempered token keeps
            // the match inside a single table row.
            Match row = Regex.Match(b.Html, "editDblclickRow\\((\\d+)\\);\"[^>]*>(?:(?!</tr>)[\\s\\S])*?>" + Regex.Escape(name) + "</td>");
            Assert.True(row.Success, name + " is not listed");
            return Post(b, Bar + "hdnRecordRows", row.Groups[1].Value, Bar + "btnDblclickRow", "");
        }

        private static string Value(Browser b, string namePart)
        {
            // Finds the first input whose name ends with namePart, then its value attribute,
            // HTML-decoded; it returns an empty string when either is missing. Grid fields are
            // found by a suffix such as GVDeviceParameter$ctl02$lblUnit because the page adds its
            // own prefixes.
            Match m = Regex.Match(b.Html, "<input[^>]*name=\"[^\"]*" + Regex.Escape(namePart) + "\"[^>]*>");
            Match v = Regex.Match(m.Value, "\\svalue=\"([^\"]*)\"");
            return v.Success ? HttpUtility.HtmlDecode(v.Groups[1].Value) : "";
        }

        private static string Name(Browser b, string namePart)
        {
            // Returns the full generated name of the first field ending with namePart, or an empty
            // string. Only the first match counts, so each suffix must belong to one field alone.
            return Regex.Match(b.Html, "name=\"([^\"]*" + Regex.Escape(namePart) + ")\"").Groups[1].Value;
        }

        private static Browser CheckAvailability(Browser b, string address)
        {
            // The dotted address fills the four part boxes; an address with fewer than four parts
            // throws an index exception here.
            string[] parts = address.Split('.');
            return Click(b, "imgbtnCheckAvailable", "txtEquipmentId1", parts[0], "txtEquipmentId2", parts[1], "txtEquipmentId3", parts[2], "txtEquipmentId4", parts[3]);
        }

        private static Browser Tick(Browser b, string timer)
        {
            // A timer tick is a postback with the timer as event target and an empty argument.
            return Post(b, "__EVENTTARGET", timer, "__EVENTARGUMENT", "");
        }

        [Fact]
        public void InstrumentIsRecognizedAddedListedAndEdited()
        {
            Browser b = new Browser().Login("admin", "Admin@123").Get(Config);
            try
            {
                Click(b, Bar + "ibtAdd", Bar + "hdnAddClick", "1");
                CheckAvailability(b, "10.0.0.91");
                // The availability check is expected to queue exactly three pending requests for
                // instrument 0, one each for PLCC, PLCTS and PLCV, each carrying the address.
                Assert.Equal(3, LoginTests.Count("SELECT COUNT(*) FROM EquipmentMasterWrite WHERE EquipmentMasterId = 0 AND Status = 'SP' AND BusinessUnitId = 1 AND SettingParameterValue = '10.0.0.91' AND SettingParameterType IN ('PLCC', 'PLCTS', 'PLCV')"));
                Tick(b, "tmrCheckInstrument");
                // While the rows still have status SP, the tick must not report recognition.
                Assert.DoesNotContain("Equipment Recognized", b.Html);
                // Plays the instrument's reply: status SD with DC for PLCC, 4 for PLCTS and 401
                // for PLCV. The saved row below shows where each lands: group DC, 4 active
                // channels and version 401.
                LoginTests.Execute("UPDATE EquipmentMasterWrite SET Status = 'SD', SettingParameterValue = CASE SettingParameterType WHEN 'PLCC' THEN 'DC' WHEN 'PLCTS' THEN '4' ELSE '401' END WHERE Status = 'SP'");
                Tick(b, "tmrCheckInstrument");
                Assert.Contains("alert('Equipment Recognized Successfully');", b.Html);
                // From that reply the page is expected to fill the type DCT2T2 and to delete all
                // the handshake rows of instrument 0.
                Assert.Equal("DCT2T2", Value(b, "txtEquipmentType"));
                Assert.Equal(0, LoginTests.Count("SELECT COUNT(*) FROM EquipmentMasterWrite WHERE EquipmentMasterId = 0"));

                // Saving also sends a name and a log rate of 5; both are checked in the new master
                // row.
                Click(b, Bar + "ibtSave", "txtEquipmentName", "Dual Chamber 91", "cmbEquipmnetLogRate", "5");
                Assert.Contains("alert('Record Saved Successfully...');", b.Html);
                var row = LoginTests.Query("SELECT EquipmentMasterId, EquipmentId, EquipmentType, EquipmentTypeGroup, EquipmnetLogRate, ActiveChannel, Version FROM EquipmentMaster WHERE EquipmentName = 'Dual Chamber 91'").Rows[0];
                string id = row[0].ToString();
                // The new master row must carry the address, the recognised type and group, the
                // chosen log rate, the channel count and the version from the reply.
                Assert.Equal(new object[] { "10.0.0.91", "DCT2T2", "DC", 5, 4, 401 }, new object[] { row[1], row[2], row[3], row[4], row[5], row[6] });
                // One parameter row is expected for each of the 4 channels, with types T1, T1, T2,
                // T2 in channel order.
                Assert.Equal("T1,T1,T2,T2", LoginTests.Query("SELECT GROUP_CONCAT(ParameterType ORDER BY EquipmentMasterParameterNo) FROM EquipmentMasterParameter WHERE EquipmentMasterId = " + id).Rows[0][0]);
                // Saving also creates a log table for the instrument, named EquipmentMasterLog_
                // followed by its id, with 130 columns.
                Assert.Equal(130, LoginTests.Count("SELECT COUNT(*) FROM information_schema.COLUMNS WHERE TABLE_SCHEMA = DATABASE() AND TABLE_NAME = 'EquipmentMasterLog_" + id + "'"));
                // A second, separate login checks that the app detail page lists the new
                // instrument for another session too.
                Assert.Contains("Dual Chamber 91", new Browser().Login("admin", "Admin@123").Get("/App_System/AppDetail.aspx").Html);

                // Reopening the record from the configuration page loads the saved values,
                // including the address's last part in the fourth box.
                Open(b.Get(Config), "Dual Chamber 91");
                Assert.Equal("Dual Chamber 91", Value(b, "txtEquipmentName"));
                Assert.Equal("91", Value(b, "txtEquipmentId4"));
                // Saving an opened record is expected to update it in place, keeping its id and
                // its four parameter rows.
                Click(b, Bar + "ibtSave", "txtEquipmentName", "Dual Chamber 92");
                Assert.Contains("alert('Record Updated Successfully...');", b.Html);
                Assert.Equal(1, LoginTests.Count("SELECT COUNT(*) FROM EquipmentMaster WHERE EquipmentName = 'Dual Chamber 92' AND EquipmentMasterId = " + id));
                Assert.Equal(4, LoginTests.Count("SELECT COUNT(*) FROM EquipmentMasterParameter WHERE EquipmentMasterId = " + id));
            }
            finally
            {
                // The log tables are dropped first because their names come from the ids of the
                // master rows deleted below, and parameter rows go before their master rows.
                foreach (System.Data.DataRow r in LoginTests.Query("SELECT EquipmentMasterId FROM EquipmentMaster WHERE EquipmentName LIKE 'Dual Chamber 9%'").Rows)
                    LoginTests.Execute("DROP TABLE IF EXISTS EquipmentMasterLog_" + r[0]);
                LoginTests.Execute("DELETE FROM EquipmentMasterParameter WHERE EquipmentMasterId IN (SELECT EquipmentMasterId FROM EquipmentMaster WHERE EquipmentName LIKE 'Dual Chamber 9%')");
                LoginTests.Execute("DELETE FROM EquipmentMaster WHERE EquipmentName LIKE 'Dual Chamber 9%'");
                LoginTests.Execute("DELETE FROM EquipmentMasterWrite WHERE EquipmentMasterId = 0");
            }
        }

        [Fact]
        public void CheckAvailabilityAnsweredAsFailedOrBrokenOffRecognizesNothing()
        {
            Browser b = new Browser().Login("admin", "Admin@123").Get(Config);
            try
            {
                Click(b, Bar + "ibtAdd", Bar + "hdnAddClick", "1");
                CheckAvailability(b, "10.0.0.92");
                // Marking only the PLCV request as failed is enough for the tick to report a
                // failed recognition, leave the type empty and delete the failed rows.
                LoginTests.Execute("UPDATE EquipmentMasterWrite SET Status = 'F' WHERE Status = 'SP' AND SettingParameterType = 'PLCV'");
                Tick(b, "tmrCheckInstrument");
                Assert.Contains("alert('Equipment Not Recognized, Please Try Again');", b.Html);
                Assert.Equal("", Value(b, "txtEquipmentType"));
                Assert.Equal(0, LoginTests.Count("SELECT COUNT(*) FROM EquipmentMasterWrite WHERE EquipmentMasterId = 0 AND Status = 'F'"));

                LoginTests.Execute("DELETE FROM EquipmentMasterWrite WHERE EquipmentMasterId = 0");
                CheckAvailability(b, "10.0.0.92");
                Assert.Contains("id=\"divCheckInstrument\"", b.Html);
                // Breaking off the check is expected to delete the queued rows at once and to hide
                // the wait panel on the next tick.
                Click(b, "imgbtnBreakCheck", "hdnBusinessUnitId", "2");
                Assert.Equal(0, LoginTests.Count("SELECT COUNT(*) FROM EquipmentMasterWrite WHERE EquipmentMasterId = 0"));
                Tick(b, "tmrCheckInstrument");
                Assert.DoesNotContain("id=\"divCheckInstrument\"", b.Html);
            }
            finally
            {
                LoginTests.Execute("DELETE FROM EquipmentMasterWrite WHERE EquipmentMasterId = 0");
            }
        }

        [Fact]
        public void ChannelsAndSetValueAreSavedAfterTheReLogin()
        {
            Browser b = new Browser().Login("admin", "Admin@123").Get(Setting);
            try
            {
                Open(b, "Settings Chamber");
                Assert.Equal("Temperature 1", Value(b, "GVDeviceParameter$ctl02$lblParameterName"));
                Assert.Equal("%RH", Value(b, "GVDeviceParameter$ctl03$lblUnit"));
                Assert.Contains("<option selected=\"selected\" value=\"Red\"", b.Html);
                // Ticking the row's check box posts back with the box as event target, and this is
                // expected to enable that row's colour list.
                Post(b, "__EVENTTARGET", Name(b, "GVDeviceParameter$ctl02$chkRecordId"), Name(b, "GVDeviceParameter$ctl02$chkRecordId"), "on");
                Assert.DoesNotContain("disabled", Regex.Match(b.Html, "<select[^>]*name=\"[^\"]*ctl02\\$cmbColors\"[^>]*>").Value);
                // Field names are read from the page because the grid generates them. Each suffix
                // is unique either to grid row ctl02 or to the temperature set value box.
                string[] changes = { Name(b, "ctl02$lblParameterName"), "Shelf Temp", Name(b, "ctl02$lblUnit"), "DegC", Name(b, "ctl02$txtParameterLowerLimit"), "18.5",
                    Name(b, "ctl02$txtParameterUpperLimit"), "31", Name(b, "ctl02$cmbColors"), "Teal", Name(b, "txtTempratureSetValue"), "27" };
                Click(b, Bar + "ibtSave", changes);
                // Save does not write yet; it answers with the login panel, and the changes wait
                // for a successful login.
                Assert.Contains("ShowdivLogin();", b.Html);
                // A wrong password keeps the panel up and leaves the parameter's stored name
                // unchanged.
                Post(b, Bar + "txtLoginName", "admin", Bar + "txtPassword", "Wrong@1", Bar + "btnLogin", "Login");
                Assert.Contains("ShowdivLogin();", b.Html);
                Assert.Equal(1, LoginTests.Count("SELECT COUNT(*) FROM EquipmentMasterParameter WHERE EquipmentMasterId = 900 AND ParameterName = 'Temperature 1'"));
                // The right password together with a comment commits the pending changes.
                Post(b, Bar + "txtLoginName", "admin", Bar + "txtPassword", "Admin@123", Bar + "txtComments", "new shelf", Bar + "btnLogin", "Login");
                var p = LoginTests.Query("SELECT ParameterName, ParameterUnit, ParameterLowerLimit, ParameterUpperLimit, ParameterColor, ParameterColorCode FROM EquipmentMasterParameter WHERE EquipmentMasterId = 900 AND EquipmentMasterParameterNo = 1").Rows[0];
                // Teal is stored with its colour code. The limits come back as doubles, so 31 must
                // be written as 31.0 for the object arrays to compare equal.
                Assert.Equal(new object[] { "Shelf Temp", "DegC", 18.5, 31.0, "Teal", "#008080" }, p.ItemArray);
                // Only the temperature set value changed: humidity keeps 60, and only a TSV write
                // request with status P is queued, none for HSV.
                Assert.Equal(1, LoginTests.Count("SELECT COUNT(*) FROM EquipmentMaster WHERE EquipmentMasterId = 900 AND TempratureSetValue = 27 AND HumiditySetValue = 60"));
                Assert.Equal(1, LoginTests.Count("SELECT COUNT(*) FROM EquipmentMasterWrite WHERE EquipmentMasterId = 900 AND SettingParameterType = 'TSV' AND SettingParameterValue = '27' AND Status = 'P'"));
                Assert.Equal(0, LoginTests.Count("SELECT COUNT(*) FROM EquipmentMasterWrite WHERE EquipmentMasterId = 900 AND SettingParameterType = 'HSV'"));
                Assert.Equal("Shelf Temp", Value(b, "GVDeviceParameter$ctl02$lblParameterName"));
                Assert.Contains("<option selected=\"selected\" value=\"Teal\"", b.Html);

                Assert.Contains(">Temperature Set Value</td><td>27</td>", b.Html);
                // The write status grid lists the pending request. Ticking it and clicking Cancel
                // is expected to set its status to C and show it as CANCELED.
                string write = Name(b, "GVEquipmentWriteStatus$ctl02$chkRecordId");
                Post(b, write, "on", Name(b, "BtnCancel"), "Cancel");
                Assert.Contains("alert('Record Cancelled Successfully');", b.Html);
                Assert.Equal(1, LoginTests.Count("SELECT COUNT(*) FROM EquipmentMasterWrite WHERE EquipmentMasterId = 900 AND SettingParameterType = 'TSV' AND Status = 'C'"));
                Assert.Contains(">CANCELED</td>", b.Html);
            }
            finally
            {
                // Restores the values the test expects at its start, so a later run reads the same
                // parameter name, unit, limits and colour.
                LoginTests.Execute("UPDATE EquipmentMasterParameter SET ParameterName = 'Temperature 1', ParameterUnit = 'Deg C', ParameterLowerLimit = 20, ParameterUpperLimit = 30, ParameterColor = 'Red', ParameterColorCode = '#FF0000' WHERE EquipmentMasterId = 900 AND EquipmentMasterParameterNo = 1");
                LoginTests.Execute("UPDATE EquipmentMaster SET TempratureSetValue = 25 WHERE EquipmentMasterId = 900");
                LoginTests.Execute("DELETE FROM EquipmentMasterWrite WHERE EquipmentMasterId = 900");
                LoginTests.Execute("DELETE FROM EquipmentAuditTrail WHERE EquipmentMasterId = 900");
            }
        }

        [Fact]
        public void ReadValuesQueuesTheInstrumentsReadRequest()
        {
            Browser b = new Browser().Login("admin", "Admin@123").Get(Setting);
            try
            {
                Open(b, "Settings Chamber");
                // Read values is expected to queue one DI request with status P, recorded against
                // the logged-in user 1.
                Click(b, Name(b, "btnEquipmentDetails"));
                Assert.Contains("alert('Request Sent Successfully ,Wait for some time...');", b.Html);
                Assert.Equal(1, LoginTests.Count("SELECT COUNT(*) FROM EquipmentMasterWrite WHERE EquipmentMasterId = 900 AND SettingParameterType = 'DI' AND Status = 'P' AND UserId = 1"));
            }
            finally
            {
                LoginTests.Execute("DELETE FROM EquipmentMasterWrite WHERE EquipmentMasterId = 900");
            }
        }
    }
}
