/*
 * Runs the data log and alarm log import pages end to end. Open searches the toolbar grid and
 * selects the Import Chamber row, Import uploads a file through the BtnImport postback and shows
 * its preview, and Save stores that preview. Alert pulls out the message of the script alert each
 * answer carries. Re-importing the same file checks that nothing is added twice, and each test
 * deletes the log, alarm and audit rows it produced in finally.
 */
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace iERP.Tests
{
    /// <summary>Import of data log and alarm log files (.NEC) of instrument 501 (four channels, address 10.0.5.1).</summary>
    public class ImportTests
    {
        private const string DataPage = "/App_System/ImportDataLog.aspx?MDC=LOG&MNC=Logs&MNC=LOG08&MNN=Import+Data+Log&PgAccess=11111&SearchCode=ImportDataLogSearch";
        private const string AlarmPage = "/App_System/ImportAlarmLog.aspx?MDC=LOG&MNC=Logs&MNC=LOG09&MNN=Import+Alarm+Log&PgAccess=11111&SearchCode=ImportAlarmLogSearch";
        private const string Bar = "iERPToolBar1$";

        /// <summary>
        /// The fixture files sit one folder above the test output directory.
        /// </summary>
        private static byte[] File(string name)
        {
            return System.IO.File.ReadAllBytes(Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "../" + name));
        }

        /// <summary>The page with the instrument chosen in the toolbar's search grid.</summary>
        private static Browser Open(string page)
        {
            Browser b = new Browser().Login("admin", "Admin@123").Get(page).Post(Browser.Fields(Bar + "ibtFind.x", "1", Bar + "ibtFind.y", "1"));
            // Captures the row index passed to editDblclickRow from a table row that contains an
            // Import Chamber cell; the tempered token stops the match from running past the row's
            // closing tag.
            Match row = Regex.Match(b.Html, "editDblclickRow\\((\\d+)\\);\"[^>]*>(?:(?!</tr>)[\\s\\S])*?>Import Chamber</td>");
            Assert.True(row.Success);
            // Posting that index in hdnRecordRows together with btnDblclickRow acts as a double
            // click on the row and loads the instrument into the form.
            b.Post(Browser.Fields(Bar + "hdnRecordRows", row.Groups[1].Value, Bar + "btnDblclickRow", ""));
            Assert.Contains("value=\"Import Chamber\"", b.Html);
            return b;
        }

        private static Browser Import(Browser b, string fileName, byte[] file)
        {
            // The file travels in the ImpFU upload field of a multipart post whose event target is
            // BtnImport.
            return b.Post(Browser.Fields("__EVENTTARGET", "BtnImport", "__EVENTARGUMENT", ""), "ImpFU", fileName, file);
        }

        /// <summary>Save starts the timer; its tick stores the preview.</summary>
        private static Browser Save(Browser b)
        {
            // Saving takes two postbacks: the toolbar click, then the timer tick whose answer
            // carries the result alert.
            b.Post(Browser.Fields(Bar + "ibtSave.x", "1", Bar + "ibtSave.y", "1"));
            return b.Post(Browser.Fields("__EVENTTARGET", "tmrDataLog", "__EVENTARGUMENT", ""));
        }

        private static string Alert(Browser b)
        {
            // Returns an empty string when the page has no alert inside a CDATA script block.
            return Regex.Match(b.Html, "CDATA\\[\\s*alert\\('([^']*)'\\)").Groups[1].Value;
        }

        [Fact]
        public void DataLogFileIsPreviewedScaledAndAddedOnceToTheInstrumentsLog()
        {
            try
            {
                Browser b = Import(Open(DataPage), "501.NEC", File("ImportDataLog.NEC"));
                Assert.Equal("Import Successfull", Alert(b));
                // The fixture holds five readings, and each is expected as one preview row with
                // the instrument number.
                Assert.Equal(5, Regex.Matches(b.Html, "<td>501</td>").Count);
                // The preview is expected to show the four channels' values, one of them shown as
                // OPEN on a later row, and no column for a fifth channel.
                Assert.Contains("<td>05-11-2026 10:30</td><td>25.3</td><td>60.3</td><td>27.0</td><td>-5.0</td>", b.Html);
                Assert.Contains("<td>05-11-2026 10:40</td><td>25.4</td><td>60.4</td><td>28.0</td><td>OPEN</td>", b.Html);
                Assert.DoesNotContain("<th scope=\"col\">Ch 5</th>", b.Html);

                Assert.Equal("Records Added Successfully", Alert(Save(b)));
                Assert.Equal(5, LoginTests.Count("SELECT COUNT(*) FROM EquipmentMasterLog_501"));
                // One stored row is checked in full: its readings together with the lower and
                // upper limits and the alarm type stored beside them.
                Assert.Equal(1, LoginTests.Count("SELECT COUNT(*) FROM EquipmentMasterLog_501 WHERE LogDateTime = '2026-11-05 10:30' AND SensorValue1 = '25.3' AND SensorValue3 = '27.0' AND SensorValue4 = '-5.0' AND SensorLowerValue1 = '20' AND SensorUpperValue4 = '70' AND SensorAlarmType1 = 'LH'"));
                Assert.Equal(1, LoginTests.Count("SELECT COUNT(*) FROM UserAuditTrail WHERE UserId = 1 AND AuditText LIKE 'Data Log Imported Successfully%'"));

                // Changing one stored reading before importing again shows that the second save
                // neither adds rows nor overwrites the reading already stored.
                LoginTests.Execute("UPDATE EquipmentMasterLog_501 SET SensorValue1 = '99.9' WHERE LogDateTime = '2026-11-05 10:00'");
                Assert.Equal("Import Successfull", Alert(Import(b, "501.NEC", File("ImportDataLog.NEC"))));
                Assert.NotEqual("Records Added Successfully", Alert(Save(b)));
                Assert.Equal(5, LoginTests.Count("SELECT COUNT(*) FROM EquipmentMasterLog_501"));
                Assert.Equal("99.9", LoginTests.Query("SELECT SensorValue1 FROM EquipmentMasterLog_501 WHERE LogDateTime = '2026-11-05 10:00'").Rows[0][0]);
            }
            finally
            {
                LoginTests.Execute("DELETE FROM EquipmentMasterLog_501");
                LoginTests.Execute("DELETE FROM UserAuditTrail WHERE AuditText LIKE 'Data Log Imported%'");
            }
        }

        [Fact]
        public void DataLogImportRefusesAnotherInstrumentsFileAndAMissingFile()
        {
            byte[] other = File("ImportDataLog.NEC");
            // Changing one byte of the fixture is expected to make its content disagree with the
            // chosen instrument's configuration, so the page refuses the file and shows no
            // preview.
            other[3] = 2;
            Browser b = Import(Open(DataPage), "502.NEC", other);
            Assert.Equal("File Data Mismatch With  Instrument Configuration", Alert(b));
            Assert.DoesNotContain("<td>501</td>", b.Html);
            // An empty upload gets the same message as the script checked next, which lets only
            // names ending in .NEC through, in any case.
            Assert.Equal("Please Select DataLog File Only...", Alert(Import(b, "", new byte[0])));
            Assert.Contains("if (!/\\.NEC$/i.test($id('ImpFU').value)) { alert('Please Select DataLog File Only...'); return false; }", b.Html);
        }

        [Fact]
        public void AlarmLogFileAddsTheAlarmsTheAlarmLogLists()
        {
            try
            {
                Browser b = Import(Open(AlarmPage), "501.NEC", File("ImportAlarmLog.NEC"));
                Assert.Contains("<td>501</td><td>05-11-2026 10:05</td><td>Temperature 1 HIGH ALARM</td>", b.Html);
                Assert.Contains("<td>501</td><td>05-11-2026 10:25</td><td>Humidity 3 LOW ALARM</td>", b.Html);
                Assert.Equal("Records Added Successfully", Alert(Save(b)));
                Assert.Equal(2, LoginTests.Count("SELECT COUNT(*) FROM EquipmentMasterAlarmAuditTrail WHERE EquipmentMasterId = 501 AND AcknowledgedOn IS NULL"));
                // Importing and saving the same alarm file again must not report records added.
                Assert.NotEqual("Records Added Successfully", Alert(Save(Import(b, "501.NEC", File("ImportAlarmLog.NEC")))));
                // A two-byte file is expected to make the page show the array index exception's
                // message as its alert and to show no preview rows.
                Assert.Equal("Index was outside the bounds of the array.", Alert(Import(b, "501.NEC", new byte[] { 1, 2 })));
                Assert.DoesNotContain("<td>501</td>", b.Html);

                // The alarm log page then lists both imported alarms in upper case as still
                // pending for the chosen instrument and date range.
                b.Get("/App_System/ADataLog.aspx?SearchCode=AlarmLogSearch&DBType=0&MNC=LOG,LOG01&MNN=Alarm+Log&PgAccess=11111")
                    .Post(Browser.Fields("__EVENTTARGET", "cmbInstrument", "cmbInstrument", "501"))
                    .Post(Browser.Fields("ibtFind.x", "1", "ibtFind.y", "1", "txtFromDate", "05-Nov-2026", "txtToDate", "06-Nov-2026"));
                Assert.Contains("<td>05-11-2026 10:05</td><td>TEMPERATURE 1 HIGH ALARM</td><td>Pending</td>", b.Html);
                Assert.Contains("<td>05-11-2026 10:25</td><td>HUMIDITY 3 LOW ALARM</td><td>Pending</td>", b.Html);
            }
            finally
            {
                LoginTests.Execute("DELETE FROM EquipmentMasterAlarmAuditTrail WHERE EquipmentMasterId = 501");
                LoginTests.Execute("DELETE FROM UserAuditTrail WHERE AuditText LIKE 'Alarm Log Imported%'");
            }
        }
    }
}
