/*
 * These tests drive the administration pages for communication groups (BusinessUnit rows) and
 * departments (BranchMaster rows) through a Browser that posts toolbar button clicks and form
 * fields, then check the returned HTML and the database rows through the LoginTests helpers. Each
 * test logs in as admin, loads a page and clicks on the same Browser, reading b.Html afterwards
 * without using the value Click returns. So the tests rely on Browser keeping the last response.
 * Tests that change ApplicationSetup or BusinessUnit undo those changes in finally blocks. Several
 * tests assume rows with id 1 already exist.
 */
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using Xunit;

namespace iERP.Tests
{
    /// <summary>Communication groups and departments on the toolbar: search grid, add, edit, find, delete, attachments.</summary>
    public class CommGroupTests
    {
        /// <summary>
        /// Both page URLs are sent exactly as written, query string included. MNC appears twice in
        /// each.
        /// </summary>
        private const string CommGroup = "/App_Admin/BusinessUnitMaster.aspx?MDC=ADM&MNC=Administration&MNC=ADM02&MNN=Comm.+Group&PgAccess=11111&SearchCode=BusinessUnitSearch";
        private const string Department = "/App_Admin/BranchMaster.aspx?MDC=ADM&MNC=Administration&MNC=ADM03&MNN=Department&PgAccess=11111&SearchCode=BranchMasterSearch";
        /// <summary>
        /// This is the name prefix of controls inside the toolbar, since ASP.NET joins the names of
        /// nested controls with "$".
        /// </summary>
        private const string Bar = "iERPToolBar1$";

        /// <summary>The given fields; Browser.Post adds the rest of what a browser sends.</summary>
        private static Browser Click(Browser b, string button, params string[] pairs)
        {
            // The posted button name is the prefix plus the button, so "ibtSave" posts
            // "iERPToolBar1$ibtSave". The pairs alternate field name and value.
            return b.Click(Bar + button, pairs);
        }

        private static string[] Row(Browser b, string text)
        {
            // This finds the first search row whose code (column 2) or name (column 3) equals
            // text, as in the row {"0", id, "BU07", "East Wing"}. It returns null when no row
            // matches.
            return b.SearchRows().Find(r => r[2] == text || r[3] == text);
        }

        private static Browser DoubleClick(Browser b, string[] row)
        {
            // This simulates a double-click on a grid row by posting the row's first cell as
            // hdnRecordRows together with the double-click button.
            return b.Post(Browser.Fields(Bar + "hdnRecordRows", row[0], Bar + "btnDblclickRow", ""));
        }

        private static string Value(Browser b, string id)
        {
            // This takes the first input tag whose name is exactly id, then its value attribute.
            // The \s before "value" keeps it from matching inside a longer attribute name. It
            // returns "" if the input or its value is absent, and otherwise the HTML-decoded
            // value.
            Match m = Regex.Match(b.Html, "<input[^>]*name=\"" + Regex.Escape(id) + "\"[^>]*>");
            Match v = Regex.Match(m.Value, "\\svalue=\"([^\"]*)\"");
            return v.Success ? HttpUtility.HtmlDecode(v.Groups[1].Value) : "";
        }

        private static Browser Admin()
        {
            return new Browser().Login("admin", "Admin@123");
        }

        [Fact]
        public void CommGroupsAboveNinetyNineGetCodesOfTheirOwn()
        {
            // The next two groups then get ids 9527 and 9528. Their codes stay unpadded, because
            // PadLeft(2) only pads shorter ids: 7 gives "BU07", 9527 gives "BU9527".
            LoginTests.Execute("ALTER TABLE BusinessUnit AUTO_INCREMENT = 9527");
            try
            {
                Browser b = Admin().Get(CommGroup);
                foreach (string name in new[] { "Wing 9527", "Wing 9528" })
                {
                    // Refresh and then Add before each save, so each save inserts a new row
                    // instead of updating the previous one.
                    Click(b, "ibtRefresh");
                    Click(b, "ibtAdd", Bar + "hdnAddClick", "1");
                    Click(b, "ibtSave", "txtBusinessUnitName", name);
                }
                Assert.Equal(new object[] { "BU9527", "BU9528" },
                    LoginTests.Query("SELECT BusinessUnitCode FROM BusinessUnit WHERE BusinessUnitName LIKE 'Wing 95%' ORDER BY BusinessUnitId").Rows.FirstColumn());
            }
            finally
            {
                // Both rows are deleted even if the assertion failed. The AUTO_INCREMENT value is
                // left as it is.
                LoginTests.Execute("DELETE FROM BusinessUnit WHERE BusinessUnitName LIKE 'Wing 95%'");
            }
        }

        [Fact]
        public void CommGroupIsListedAddedFoundEditedAndDeleted()
        {
            Browser b = Admin().Get(CommGroup);
            Assert.Contains("Main Unit", b.SearchRows().ConvertAll(r => r[3]));
            // %2c is the escaped comma between the two menu codes in the help link.
            Assert.Contains("InformationPage.aspx?MENUCODE=Administration%2cADM02", Click(b, "ibtHelp").Html);
            Click(b, "ibtRefresh");
            Click(b, "ibtAdd", Bar + "hdnAddClick", "1");
            Assert.Contains(" Add... ", b.Html);
            Click(b, "ibtSave", "txtBusinessUnitName", "East Wing");
            Assert.Contains("alert('Record Saved Successfully...');", b.Html);
            string id = LoginTests.Query("SELECT BusinessUnitId, BusinessUnitCode FROM BusinessUnit WHERE BusinessUnitName = 'East Wing'").Rows[0][0].ToString();
            // The code is "BU" plus the id padded to two digits: id 5 must give "BU05".
            Assert.Equal("BU" + id.PadLeft(2, '0'), LoginTests.Query("SELECT BusinessUnitCode FROM BusinessUnit WHERE BusinessUnitId = " + id).Rows[0][0]);
            // A separate session is used to check that the new group is offered as an option on
            // the department page.
            Assert.Contains(">East Wing</option>", new Browser().Login("admin", "Admin@123").Get(Department).Html);

            b.Get(CommGroup);
            // Assert.Single below expects that no other group in the database matches the search
            // text "East".
            Click(b, "ibtFind", Bar + "cmbSearch", "BusinessUnitName", Bar + "hdnSearchComboValue", "1", Bar + "txtSearch", "East");
            List<string[]> found = b.SearchRows();
            Assert.Single(found);
            Assert.Equal(new[] { "0", id, "BU" + id.PadLeft(2, '0'), "East Wing" }, found[0]);

            DoubleClick(b, found[0]);
            Assert.Contains(" Edit... ", b.Html);
            Assert.Equal("East Wing", Value(b, "txtBusinessUnitName"));
            // An activation key is posted with the rename. The page then shows a progress panel
            // and waits for its timer postback.
            Click(b, "ibtSave", "txtBusinessUnitName", "East Wing 2", "txtActivationKey", "ABCD-EFGH-IJKL-MNOP-QRST");
            Assert.Contains("alert('Record Updated Successfully...');", b.Html);
            Assert.Contains("getElementById('pnlProgress').style.display='block'", b.Html);
            // This simulates the timer's postback. ASP.NET routes it by the control named in
            // __EVENTTARGET.
            b.Post(new Dictionary<string, string> { { "__EVENTTARGET", "tmrWait" }, { "__EVENTARGUMENT", "" } });
            Assert.Contains("InValid Activation Key", b.Html);
            var row = LoginTests.Query("SELECT BusinessUnitName, ActivationKey, ActivationRemainingTime, IFNULL(SoftKey, '') FROM BusinessUnit WHERE BusinessUnitId = " + id).Rows[0];
            // After the invalid-key message, the key is still stored, ActivationRemainingTime is
            // -1 and SoftKey is empty or null (IFNULL maps null to "").
            Assert.Equal(new object[] { "East Wing 2", "ABCD-EFGH-IJKL-MNOP-QRST", -1, "" }, row.ItemArray);

            Click(b, "ibtFind");
            Click(b, "ibtDelete", Bar + "hdnRecordKeys", id);
            Assert.Contains("alert('Comm. Group Delete Successfully...');", b.Html);
            Assert.Equal(0, LoginTests.Count("SELECT COUNT(*) FROM BusinessUnit WHERE BusinessUnitId = " + id));
            // The Browser shows the grid after the delete, which no longer lists the renamed
            // group.
            Assert.Null(Row(b, "East Wing 2"));
        }

        [Fact]
        public void DepartmentIsAddedShownAgainEditedAndDeleted()
        {
            // Email and SMS are switched off in the setup for this test. The finally block sets
            // both back to 1, whatever they were before.
            LoginTests.Execute("UPDATE ApplicationSetup SET EmailSystem = 0, SMSSystem = 0");
            try
            {
                Browser b = Admin().Get(Department);
                // Clicking Edit with no record selected must only raise an alert.
                Click(b, "ibtEdit");
                Assert.Contains("alert('Please Select Record...');", b.Html);
                Click(b, "ibtAdd", Bar + "hdnAddClick", "1");
                // The hours 9 and minutes 5 are expected back as "09:05", and each pair of
                // addresses, numbers and names is joined by a comma.
                Click(b, "ibtSave", "cmbBusinessUnitId", "1", "txtBranchName", "Stability Lab", "txtHeaderNote", "Stability Studies", "txtFooterNote", "Signed copy",
                    "cmbArchiveMonth", "3", "cmbEmailHours", "9", "cmbEmailMins", "5", "txtEmailAddress1", "a@lab.test", "txtEmailAddress2", "b@lab.test",
                    "txtSupervisorEmailAddress", "boss@lab.test", "txtmobileno1", "+4912345", "txtMobileUserName1", "Anna", "txtmobileno2", "+4967890", "txtMobileUserName2", "Ben");
                Assert.Contains("alert('Record Saved Successfully...');", b.Html);
                string id = LoginTests.Query("SELECT BranchId FROM BranchMaster WHERE BranchName = 'Stability Lab'").Rows[0][0].ToString();
                var saved = LoginTests.Query("SELECT HeaderNote, FooterNote, ArchiveMonth, DATE_FORMAT(EmailTime, '%H:%i'), EmailAddress, SupervisorEmailAddress, MobileNo, MobileUserName, EmailSystem, SMSSystem, EmailAlertDelay FROM BranchMaster WHERE BranchId = " + id).Rows[0];
                // EmailSystem and SMSSystem are expected as 0, matching the setup above.
                // EmailAlertDelay is expected as 10, though no field for it is posted.
                Assert.Equal(new object[] { "Stability Studies", "Signed copy", (byte)3, "09:05", "a@lab.test,b@lab.test", "boss@lab.test", "+4912345,+4967890", "Anna,Ben", (byte)0, (byte)0, 10 }, saved.ItemArray);

                Click(b, "ibtFind");
                DoubleClick(b, Row(b, "Stability Lab"));
                // The \s* allows for whitespace that the page may put between the textarea's
                // opening tag and its text.
                Assert.Matches(">\\s*Stability Studies</textarea>", b.Html);
                Assert.Matches(">\\s*Signed copy</textarea>", b.Html);
                Assert.Equal(new[] { "a@lab.test", "b@lab.test", "boss@lab.test", "+4967890", "Ben" },
                    new[] { Value(b, "txtEmailAddress1"), Value(b, "txtEmailAddress2"), Value(b, "txtSupervisorEmailAddress"), Value(b, "txtmobileno2"), Value(b, "txtMobileUserName2") });
                Assert.Contains("<option selected=\"selected\" value=\"3\">March</option>", b.Html);

                // Clearing the second number and name removes them from the stored lists:
                // "+4912345,+4967890" becomes "+4912345". With rdBtnDisabled posted, EmailSystem
                // is expected to be 1.
                Click(b, "ibtSave", "txtHeaderNote", "Stability Studies 2", "txtmobileno2", "", "txtMobileUserName2", "", "EmailSystem", "rdBtnDisabled");
                Assert.Contains("alert('Record Updated Successfully...');", b.Html);
                Assert.Equal(new object[] { "Stability Studies 2", "+4912345", "Anna", (byte)1 },
                    LoginTests.Query("SELECT HeaderNote, MobileNo, MobileUserName, EmailSystem FROM BranchMaster WHERE BranchId = " + id).Rows[0].ItemArray);

                Click(b, "ibtFind");
                Click(b, "ibtDelete", Bar + "hdnRecordKeys", id);
                Assert.Contains("alert('Department Delete Successfully...');", b.Html);
                Assert.Equal(0, LoginTests.Count("SELECT COUNT(*) FROM BranchMaster WHERE BranchId = " + id));
            }
            finally
            {
                LoginTests.Execute("UPDATE ApplicationSetup SET EmailSystem = 1, SMSSystem = 1");
            }
        }

        [Fact]
        public void AttachmentIsUploadedListedDownloadedAndDeleted()
        {
            Browser b = Admin().Get(CommGroup);
            Click(b, "ibtRefresh");
            // The attachment panel is opened for record key 1, the group with id 1.
            Click(b, "ibtAttach", Bar + "hdnRecordKeys", "1");
            Assert.Contains("ShowPnlAttach();", b.Html);
            // This is a multipart post with the file in field ImgTL. The stored file is named
            // after the table, the record id and the file name, and the caption drops the
            // extension.
            b.Post(Browser.Fields(Bar + "txtFileCaption", "manual.txt", Bar + "btnAttachSave", "Upload"), Bar + "ImgTL", "manual.txt", Encoding.UTF8.GetBytes("calibration manual"));
            Assert.Contains("<a href=\"../UploadDocuments/BusinessUnit-1-manual.txt\" target=\"_blank\">manual</a>", b.Html);
            Assert.Equal(1, LoginTests.Count("SELECT COUNT(*) FROM AttachDocument WHERE TableName = 'BusinessUnit' AND DocumentId = 1 AND FileCaption = 'manual'"));
            // A fresh Browser fetches the file over the server, without any login.
            Assert.Equal("calibration manual", new Browser().Get("/UploadDocuments/BusinessUnit-1-manual.txt").Html);
            // An upload of a .aspx file must be refused, and no such file must be reachable
            // afterwards.
            b.Post(Browser.Fields(Bar + "txtFileCaption", "manual.aspx", Bar + "btnAttachSave", "Upload"), Bar + "ImgTL", "manual.aspx", Encoding.UTF8.GetBytes("calibration manual"));
            Assert.Contains("Please Select File....", b.Html);
            Assert.NotEqual(200, new Browser().Get("/UploadDocuments/BusinessUnit-1-manual.aspx").Status);

            // The name of the attachment grid's checkbox is read from the HTML. Posting "on" for
            // it marks that row for deletion.
            string box = Regex.Match(b.Html, "name=\"(iERPToolBar1\\$GVAttach\\$[^\"]*)\"").Groups[1].Value;
            b.Post(Browser.Fields(box, "on", Bar + "btnAttachDelete", "Delete"));
            Assert.DoesNotContain("BusinessUnit-1-manual.txt", b.Html);
            // This counts every BusinessUnit attachment, so it assumes no other test left one
            // behind.
            Assert.Equal(0, LoginTests.Count("SELECT COUNT(*) FROM AttachDocument WHERE TableName = 'BusinessUnit'"));
            Assert.NotEqual(200, new Browser().Get("/UploadDocuments/BusinessUnit-1-manual.txt").Status);
        }

        [Fact]
        public void AlertPanelsFollowTheApplicationSetup()
        {
            // With email on and SMS off, the email fields must be left out of the page while the
            // mobile fields remain.
            LoginTests.Execute("UPDATE ApplicationSetup SET EmailSystem = 1, SMSSystem = 0");
            try
            {
                string page = Admin().Get(Department).Html;
                Assert.DoesNotContain("txtEmailAddress1", page);
                Assert.Contains("txtmobileno1", page);
            }
            finally
            {
                LoginTests.Execute("UPDATE ApplicationSetup SET EmailSystem = 1, SMSSystem = 1");
            }
        }

        [Fact]
        public void IncompleteRecordsAreRefusedAndRecordsInUseStay()
        {
            Browser b = Admin().Get(CommGroup);
            Click(b, "ibtRefresh");
            Click(b, "ibtAdd", Bar + "hdnAddClick", "1");
            // A name of a single space must be refused like an empty one.
            Click(b, "ibtSave", "txtBusinessUnitName", " ");
            Assert.Contains("alert('Please Enter Comm. Group...');", b.Html);
            Click(b, "ibtFind");
            // Deleting group 1 must fail, and the row must remain.
            Click(b, "ibtDelete", Bar + "hdnRecordKeys", "1");
            Assert.Contains("alert('Comm. Group Delete Failed...');", b.Html);
            Assert.Equal(1, LoginTests.Count("SELECT COUNT(*) FROM BusinessUnit WHERE BusinessUnitId = 1"));

            Browser d = Admin().Get(Department);
            Click(d, "ibtAdd", Bar + "hdnAddClick", "1");
            // No cmbBusinessUnitId is posted, so the save must ask for a group.
            Click(d, "ibtSave", "txtBranchName", "No Group");
            Assert.Contains("alert('Please Select Comm. Group...');", d.Html);
            Click(d, "ibtFind");
            // Deleting department 1 must fail, and the row must remain.
            Click(d, "ibtDelete", Bar + "hdnRecordKeys", "1");
            Assert.Contains("alert('Department Delete Failed...');", d.Html);
            Assert.Equal(1, LoginTests.Count("SELECT COUNT(*) FROM BranchMaster WHERE BranchId = 1"));
        }
    }
}
