/*
 * Drives the web application through a logged-in Browser and checks both the returned pages and
 * the database rows behind them. It covers data archiving, database backup and download, and
 * adding, editing and deleting a task in the task master. The helpers log in as admin, find a
 * user's grid check box by user id, and run an instrument log search on the live or archive
 * database. Later posts often depend on the Html of the response before them in the same Browser,
 * and database checks go through LoginTests.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xunit;

namespace iERP.Tests
{
    /// <summary>Data archive, database backup and download, task master.</summary>
    public class UtilityTests
    {
        private const string Tasks = "/App_Admin/TaskMaster.aspx?SearchCode=TaskMasterSearch&MNC=ADM09&MNN=Task+Master&PgAccess=11111";

        /// <summary>
        /// Returns the logged-in Browser already on page, so callers can chain further posts onto
        /// it.
        /// </summary>
        private static Browser Admin(string page)
        {
            return new Browser().Login("admin", "Admin@123").Get(page);
        }

        /// <summary>The name of the user grid's check box in the row of the user.</summary>
        private static string UserBox(Browser browser, string userId)
        {
            // Because the id must be followed directly by the cell's closing tag, an id of 1
            // matches only a cell holding exactly 1 and not the row of 104.
            return Regex.Match(browser.Html, "name=\"(GVUser\\$ctl\\d+\\$chkUser)\"[^>]*/></td><td>" + userId + "</td>").Groups[1].Value;
        }

        /// <summary>Instrument 150's page of the live (0) or archive (1) database, searched over 2024.</summary>
        private static string Archived(Browser browser, string page, string button, string dbType)
        {
            // Alarm pages search with AlarmLogSearch and the data log page with DataLogSearch;
            // dbType is passed on as DBType.
            browser.Get("/App_System/" + page + "?SearchCode=" + (page == "ADataLog.aspx" ? "AlarmLogSearch" : "DataLogSearch&LogType=AL") + "&DBType=" + dbType + "&MNC=LOG&PgAccess=11111");
            // Posts the instrument drop-down as the event target to select instrument 150 before
            // the search.
            browser.Post(Browser.Fields("__EVENTTARGET", "cmbInstrument", "cmbInstrument", "150"));
            // An image button is clicked by posting its .x and .y coordinates, and the record
            // check box of grid row ctl02 is ticked.
            return browser.Post(Browser.Fields("txtFromDate", "01-Jan-2024", "txtToDate", "31-Dec-2024", button + ".x", "1", button + ".y", "1",
                "GVDeviceParameter$ctl02$chkRecordId", "on")).Html;
        }

        [Fact]
        public void ArchiveMovesTheDepartmentsEarlierLogsAndAlarmsWhichTheArchivedViewsList()
        {
            Browser browser = new Browser().Login("archivist", "Right@1").Get("/App_Admin/DataArchive.aspx?PgAccess=11111&MNC=UTL02");
            Assert.Contains("value=\"01-Mar-2024\"", browser.Html);
            // After archiving, instrument 150 keeps one log row live and has one in the archive.
            Assert.Contains("Database Sync. Successfully...", browser.Post(Browser.Fields("btnArchive", "Archive")).Html);
            Assert.Equal(1, LoginTests.Count("SELECT COUNT(*) FROM iERP.EquipmentMasterLog_150"));
            Assert.Equal(1, LoginTests.Count("SELECT COUNT(*) FROM iERP_Archive.EquipmentMasterLog_150"));
            // The early alarm is listed only from the archive and the late alarm only from the
            // live database; the -20.5 and -19.5 values split the same way.
            string alarms = Archived(browser, "ADataLog.aspx", "ibtFind", "1");
            Assert.Contains("Early Alarm", alarms);
            Assert.DoesNotContain("Late Alarm", alarms);
            Assert.Contains("Late Alarm", Archived(browser, "ADataLog.aspx", "ibtFind", "0"));
            string values = Archived(browser, "ManageDataLog.aspx", "ibtGraph", "1");
            Assert.Contains("-20.5", values);
            Assert.DoesNotContain("-19.5", values);
            Assert.Contains("-19.5", Archived(browser, "ManageDataLog.aspx", "ibtGraph", "0"));
        }

        [Fact]
        public void BackupWritesTheDumpThatDownloadReturns()
        {
            // Starting the backup redirects to a wait page that refreshes to BackUpDataBase.aspx.
            Browser browser = Admin("/App_Admin/DBBackup.aspx").Post(Browser.Fields("BtnSubmit", "Start Backup"));
            Assert.EndsWith("/App_Admin/DBBackupWait.aspx", browser.Location);
            Assert.Contains("url=BackUpDataBase.aspx", browser.Follow().Html);
            browser.Get("/App_Admin/BackUpDataBase.aspx");
            Assert.Contains("Database Backup Successfull...", browser.Html);
            Assert.Contains("iERP.bak", browser.Html);
            browser.Post(Browser.Fields("btnDownDB", "Download"));
            Assert.Contains("CREATE TABLE `UserMaster`", browser.Html);
            // Removes the trailing " on ..." part of the last line so that the dump must end with
            // its completion marker.
            Assert.EndsWith("-- Dump completed", Regex.Replace(browser.Html, " on .*\\s*$", ""));
        }

        [Fact]
        public void TaskIsAddedWithItsUsersChangedAndDeleted()
        {
            Browser browser = Admin(Tasks);
            // The details are posted percent-encoded, and the edit view later expects the bold
            // markup back.
            var task = Browser.Fields("txtTaskName", "Calibrate probes", "txtTaskStartDate", "14-Dec-2026", "txtFromHour", "08", "txtTaskEndDate", "15-Dec-2026",
                "txtTaskDetails", System.Uri.EscapeDataString("<b>Check</b> every probe"), "iERPToolBar1$ibtSave.x", "1", "iERPToolBar1$ibtSave.y", "1");
            // Saving with no user ticked is refused, and the same fields are then reposted with
            // the boxes of users 104 and 105.
            Assert.Contains("Please Select Atleast One User !..", browser.Post(task).Html);
            task[UserBox(browser, "104")] = "on";
            task[UserBox(browser, "105")] = "on";
            Assert.Contains("Task Saved Successfully", browser.Post(task).Html);
            string id = LoginTests.Query("SELECT TaskMasterId FROM TaskMaster WHERE TaskName = 'Calibrate probes'").Rows[0][0].ToString();
            Assert.Equal(2, LoginTests.Count("SELECT COUNT(*) FROM TaskMasterDetails WHERE TaskMasterId = " + id + " AND TaskUserId IN (104, 105)"));

            browser.Post(Browser.Fields("iERPToolBar1$ibtFind.x", "1", "iERPToolBar1$ibtFind.y", "1"));
            // Takes the row index passed to editDblclickRow from the grid row whose hidden cell
            // holds the new id; the (?!</tr>) guard keeps the match inside one row.
            string row = Regex.Match(browser.Html, "editDblclickRow\\((\\d+)\\);\"(?:(?!</tr>)[\\s\\S])*class=\"hiddencol\"[^>]*>" + id + "<").Groups[1].Value;
            browser.Post(Browser.Fields("iERPToolBar1$hdnRecordRows", row, "iERPToolBar1$btnDblclickRow", ""));
            Assert.Contains("value=\"Calibrate probes\"", browser.Html);
            Assert.Contains("value=\"08\"", browser.Html);
            Assert.Contains("><b>Check</b> every probe</div>", browser.Html);
            Assert.Matches("checked=\"checked\"[^>]*/></td><td>105<", browser.Html);
            // Sends 104's box as null and ticks user 1, after which only users 1 and 105 remain on
            // the task.
            browser.Post(Browser.Fields(UserBox(browser, "104"), null, UserBox(browser, "1"), "on", "iERPToolBar1$ibtSave.x", "1", "iERPToolBar1$ibtSave.y", "1"));
            Assert.Equal("1,105", LoginTests.Query("SELECT GROUP_CONCAT(TaskUserId ORDER BY TaskUserId) FROM TaskMasterDetails WHERE TaskMasterId = " + id).Rows[0][0]);

            browser.Post(Browser.Fields("iERPToolBar1$ibtFind.x", "1", "iERPToolBar1$ibtFind.y", "1"));
            // Deletes the task by posting its id as the record key.
            browser.Post(Browser.Fields("iERPToolBar1$hdnRecordKeys", id, "iERPToolBar1$ibtDelete.x", "1", "iERPToolBar1$ibtDelete.y", "1"));
            Assert.Equal(0, LoginTests.Count("SELECT COUNT(*) FROM TaskMaster WHERE TaskMasterId = " + id));
        }
    }
}
