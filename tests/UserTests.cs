/*
 * Drives the user master and user group pages through the toolbar. The page URLs come from one
 * format string; Click presses toolbar image buttons, and Open opens a search row by its name
 * column. Input returns single input tags from the HTML, and Right returns rights checkbox names.
 * The tests add records, log in as them, check the menu and UserAuditTrail, then delete them
 * again. The group test moves user 803 into the new group and puts it back in group 3 in finally,
 * before deleting the group.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Web;
using Xunit;

namespace iERP.Tests
{
    /// <summary>Users with their status and user groups with their rights, on the toolbar.</summary>
    public class UserTests
    {
        /// <summary>
        /// {0} is the page, {1} the menu code and {2} the search code with any extra parameters;
        /// AdminUsers fills {2} with "UserMasterSearch&amp;Type=A".
        /// </summary>
        private const string Menu = "/App_Admin/{0}?MDC=ADM&MNC=Administration&MNC={1}&MNN=Users&PgAccess=11111&SearchCode={2}";
        private static readonly string AdminUsers = string.Format(Menu, "UserMaster.aspx", "ADM05", "UserMasterSearch&Type=A");
        private static readonly string AppUsers = string.Format(Menu, "UserMaster.aspx", "ADM06", "UserMasterSearch&Type=D");
        private static readonly string Groups = string.Format(Menu, "UserGroup.aspx", "ADM07", "UserGroupSearch");
        /// <summary>
        /// Prefix of the toolbar's control names in form posts.
        /// </summary>
        private const string Bar = "iERPToolBar1$";

        /// <summary>
        /// Adds the toolbar prefix to the button name and passes the field pairs on to
        /// Browser.Click.
        /// </summary>
        private static Browser Click(Browser b, string button, params string[] pairs)
        {
            return b.Click(Bar + button, pairs);
        }

        private static Browser Open(Browser b, string text)
        {
            // Matches the third column of the search rows exactly; if no row matches, Find returns
            // null and reading row[0] throws.
            string[] row = b.SearchRows().Find(r => r[2] == text);
            // Posts the first column as the toolbar's record field with its double-click button to
            // open that record.
            return b.Post(new Dictionary<string, string> { { Bar + "hdnRecordRows", row[0] }, { Bar + "btnDblclickRow", "" } });
        }

        internal static string Input(Browser b, string name)
        {
            // Escaping is needed because names such as iERPToolBar1$ibtAdd contain $. A missing
            // input gives an empty string, so Contains assertions fail instead of throwing.
            return Regex.Match(b.Html, "<input[^>]*name=\"" + Regex.Escape(name) + "\"[^>]*>").Value;
        }

        /// <summary>The form names of a rights row's boxes (Read, Write, Edit, Delete, Print) for the menu.</summary>
        private static string Right(Browser b, string menuCode, string box)
        {
            // The tempered group keeps the match inside one tr, ending at the hidden cell that
            // holds menuCode, so the checkbox is taken from that menu's row.
            string row = Regex.Match(b.Html, "<tr[^>]*>((?:(?!</tr>)[\\s\\S])*?class=\"hiddencol\">" + menuCode + "</td>)").Value;
            return Regex.Match(row, "name=\"([^\"]*chkForm" + box + ")\"").Groups[1].Value;
        }

        private static string Menus(string login)
        {
            // Logs the user in with the test password and returns the left menu HTML, which the
            // group test reads twice.
            return new Browser().Login(login, "Right@1").Get("/App_System/LeftMenu.aspx").Html;
        }

        [Fact]
        public void ApplicationUserIsAddedLogsInFollowsItsStatusAndIsDeleted()
        {
            Browser b = new Browser().Login("admin", "Admin@123").Get(AppUsers);
            Assert.Matches(">\\s*Application User\\s*<", b.Html);
            // The hidden add flag must come with the Add click for the form to open in add mode.
            Click(b, "ibtAdd", Bar + "hdnAddClick", "1");
            Assert.Contains(" Add... ", b.Html);
            // The new user's department is preselected and locked, and the password frequency
            // defaults to 90.
            Assert.Matches("<option selected=\"selected\" value=\"1\">Main Laboratory</option>", b.Html);
            Assert.Matches("<select name=\"cmbBranchId\"[^>]*disabled=\"disabled\">", b.Html);
            Assert.Matches("value=\"90\"", Input(b, "txtPwdFrequency"));
            Click(b, "ibtSave", "txtUserName", "New Operator", "txtLoginName", "newop", "txtUserPassword", "Pass@123", "cmbUserGroupId", "3");
            Assert.Contains("alert('Record Saved Successfully...');", b.Html);
            var user = LoginTests.Query("SELECT UserId, UserType, BusinessUnitId, BranchId, UserGroupId, UserStatus, UserPassword FROM UserMaster WHERE UserName = 'New Operator'").Rows[0];
            string id = user[0].ToString();
            // Expects type D, business unit 1, department 1, group 3, status 0 and the
            // Cryptography.Encrypt form of the password; 1L and the byte cast match the column
            // types.
            Assert.Equal(new object[] { "D", 1L, 1L, 3L, (byte)0, Cryptography.Encrypt("Pass@123") }, new[] { user[1], user[2], user[3], user[4], user[5], user[6] });

            Browser newop = new Browser().Login("newop", "Pass@123");
            Assert.Equal(302, newop.Status);
            string menu = newop.Get("/App_System/LeftMenu.aspx").Html;
            Assert.Contains("Real Time Display", menu);
            Assert.DoesNotContain("Administration", menu);

            b.Get(AppUsers);
            Open(b, "New Operator");
            Assert.Contains("value=\"newop\"", Input(b, "txtLoginName"));
            Assert.DoesNotContain("Pass@123", b.Html);
            // Each pair is a status radio and the message a new login must show; null means the
            // login must succeed with 302. Active comes last, so the user ends up active.
            foreach (var status in new[] { new[] { "rdBtnDeActive", "USER IS INACTIVE !" }, new[] { "rdBtnBlocked", "USER IS BLOCKED !" }, new[] { "rdBtnActive", null } })
            {
                Click(b, "ibtSave", "UserStatus", status[0]);
                Assert.Contains("alert('Record Updated Successfully...');", b.Html);
                Browser login = new Browser().Login("newop", "Pass@123");
                if (status[1] == null) Assert.Equal(302, login.Status);
                else Assert.Contains(status[1], login.Html);
            }
            // One Created and three Modified audit rows, in id order, record the status after each
            // save.
            Assert.Equal(new object[] { "User Login newop Created (Active)", "User Login newop Modified (Inactive)", "User Login newop Modified (Blocked)", "User Login newop Modified (Active)" },
                LoginTests.Query("SELECT AuditText FROM UserAuditTrail WHERE UserId = 1 AND AuditText LIKE 'User Login newop %' ORDER BY UserAuditTrailId").Rows.FirstColumn());

            // Find first, then Delete with the user id in the hidden keys field.
            Click(b, "ibtFind");
            Click(b, "ibtDelete", Bar + "hdnRecordKeys", id);
            Assert.Contains("alert('Application User Delete Successfully...');", b.Html);
            Assert.Equal(0, LoginTests.Count("SELECT COUNT(*) FROM UserMaster WHERE UserId = " + id));
            Assert.Equal(1, LoginTests.Count("SELECT COUNT(*) FROM UserAuditTrail WHERE UserId = 1 AND AuditText = 'User Login newop Deleted'"));
        }

        [Fact]
        public void AdministrativeUsersSpanDepartmentsApplicationUsersOnlyTheirOwnAndTheAdminStays()
        {
            Browser b = new Browser().Login("admin", "Admin@123").Get(AdminUsers);
            // The third search column is the user name; the admin list spans departments, so Far
            // Admin is listed and application users are not.
            List<string> names = b.SearchRows().ConvertAll(r => r[2]);
            Assert.Contains("Far Admin", names);
            Assert.Contains("Administrator", names);
            Assert.DoesNotContain("Near App", names);
            // Deleting user 1 is refused, and the row stays.
            Click(b, "ibtDelete", Bar + "hdnRecordKeys", "1");
            Assert.Contains("alert('Admin User Can Not Delete As Administrator...');", b.Html);
            Assert.Equal(1, LoginTests.Count("SELECT COUNT(*) FROM UserMaster WHERE UserId = 1"));
            Open(b, "Administrator");
            // The administrator's login name and user name inputs are disabled.
            Assert.Contains("disabled", Input(b, "txtLoginName"));
            Assert.Contains("disabled", Input(b, "txtUserName"));

            b.Get(AdminUsers);
            Click(b, "ibtAdd", Bar + "hdnAddClick", "1");
            // Two autopostbacks, business unit and then department 800, fill the accessible
            // department list with Main Laboratory.
            b.Post(new Dictionary<string, string> { { "__EVENTTARGET", "cmbBusinessUnitId" }, { "cmbBusinessUnitId", "1" } });
            b.Post(new Dictionary<string, string> { { "__EVENTTARGET", "cmbBranchId" }, { "cmbBranchId", "800" } });
            Assert.Matches("<select[^>]*name=\"lstAccessibleBranchId\"[\\s\\S]*>Main Laboratory</option>", b.Html);
            Click(b, "ibtSave", "txtUserName", "Far Chief", "txtLoginName", "farchief", "txtUserPassword", "Chief@1", "cmbUserGroupId", "2", "lstAccessibleBranchId", "1");
            Assert.Contains("alert('Record Saved Successfully...');", b.Html);
            var chief = LoginTests.Query("SELECT UserId, UserType, BranchId, AccessibleBranchId FROM UserMaster WHERE UserName = 'Far Chief'").Rows[0];
            // Expects type A, department 800 and the accessible department list stored as the
            // string "1".
            Assert.Equal(new object[] { "A", 800L, "1" }, new[] { chief[1], chief[2], chief[3] });
            Click(b, "ibtFind");
            Assert.Contains("Far Chief", b.SearchRows().ConvertAll(r => r[2]));
            Click(b, "ibtDelete", Bar + "hdnRecordKeys", chief[0].ToString());
            Assert.Contains("alert('Admin User Delete Successfully...');", b.Html);

            // The application user list shows only users of the admin's department, so Far App and
            // Far Admin are left out.
            names = b.Get(AppUsers).SearchRows().ConvertAll(r => r[2]);
            Assert.Contains("Near App", names);
            Assert.DoesNotContain("Far App", names);
            Assert.DoesNotContain("Far Admin", names);
        }

        [Fact]
        public void GroupRightsMakeTheMenuAndProtectedGroupsStay()
        {
            Browser b = new Browser().Login("admin", "Admin@123").Get(Groups);
            Assert.Contains(" Add... ", b.Html);
            // The rights box names are read from the add page before posting: Read and Edit for
            // ADM02 and ADM03.
            Click(b, "ibtSave", "txtGroupName", "Test Viewers", "txtDescription", "Two menus",
                Right(b, "ADM02", "Read"), "on", Right(b, "ADM02", "Edit"), "on", Right(b, "ADM03", "Read"), "on", Right(b, "ADM03", "Edit"), "on");
            Assert.Contains("alert('Record Saved Successfully...');", b.Html);
            string id = LoginTests.Query("SELECT UserGroupId FROM UserGroup WHERE UserGroupName = 'Test Viewers'").Rows[0][0].ToString();
            // The five flags are Show, Add, Edit, Delete and Print, so Read plus Edit gives 10100.
            // Menus whose flags are all zero are filtered out.
            Assert.Equal(new object[] { "ADM02:10100", "ADM03:10100" }, LoginTests.Query("SELECT CONCAT(MenuCode, ':', MenuShowRight, MenuAddRight, MenuEditRight, MenuDeleteRight, MenuShowPrint) FROM ProjectAccess WHERE UserGroupId = "
                + id + " AND MenuShowRight + MenuAddRight + MenuEditRight + MenuDeleteRight + MenuShowPrint > 0 ORDER BY MenuCode").Rows.FirstColumn());
            try
            {
                // User 803, "groupviewer", is moved into the new group so its menu is built from
                // these rights.
                LoginTests.Execute("UPDATE UserMaster SET UserGroupId = " + id + " WHERE UserId = 803");
                string menu = Menus("groupviewer");
                MatchCollection links = Regex.Matches(menu, "href=\"([^\"]*)\" target=\"Details\"");
                // Exactly two links, ADM02 then ADM03, each carrying PgAccess 10100, the same
                // flags that were stored.
                Assert.Equal(2, links.Count);
                Assert.Contains("MNC=ADM02&amp;MNN=Comm. Group&amp;PgAccess=10100", links[0].Value);
                Assert.Contains("MNC=ADM03&amp;MNN=Department&amp;PgAccess=10100", links[1].Value);
                Browser viewer = new Browser().Login("groupviewer", "Right@1");
                // Opens the department link; with the Add flag at 0, the Add button shows the
                // disabled image here and on the group and admin user pages.
                viewer.Get("/App_System/" + HttpUtility.HtmlDecode(links[1].Groups[1].Value));
                Assert.Contains("Main Laboratory", viewer.Html);
                Assert.Contains("CALVIVIOButtonAddDisable.png", Input(viewer, Bar + "ibtAdd"));
                foreach (string page in new[] { Groups, AdminUsers })
                    Assert.Contains("CALVIVIOButtonAddDisable.png", Input(viewer.Get(page), Bar + "ibtAdd"));

                b.Get(Groups);
                Click(b, "ibtFind");
                Open(b, "Test Viewers");
                Assert.Contains("checked", Input(b, Right(b, "ADM02", "Read")));
                // Posts null for ADM02's Read and Edit boxes; after the update, the menu loses
                // ADM02 and keeps ADM03.
                Click(b, "ibtSave", Right(b, "ADM02", "Read"), null, Right(b, "ADM02", "Edit"), null);
                Assert.Contains("alert('Record Updated Successfully...');", b.Html);
                menu = Menus("groupviewer");
                Assert.DoesNotContain("MNC=ADM02", menu);
                Assert.Contains("MNC=ADM03", menu);
                // The audit text spells out all five flags of the changed menu.
                Assert.Equal(1, LoginTests.Count("SELECT COUNT(*) FROM UserAuditTrail WHERE UserId = 1 AND AuditText = 'User Group Test Viewers Rights On Comm. Group Changed To Show 0 Add 0 Edit 0 Delete 0 Print 0'"));
            }
            finally
            {
                // Puts user 803 back in group 3 even when the checks above fail.
                LoginTests.Execute("UPDATE UserMaster SET UserGroupId = 3 WHERE UserId = 803");
            }

            Click(b, "ibtFind");
            // Group 3 cannot be deleted; deleting the new group also removes its ProjectAccess
            // rows.
            Click(b, "ibtDelete", Bar + "hdnRecordKeys", "3");
            Assert.Contains("alert('Can Not Delete This Group...');", b.Html);
            Click(b, "ibtDelete", Bar + "hdnRecordKeys", id);
            Assert.Contains("alert('User Group Delete Successfully...');", b.Html);
            Assert.Equal(0, LoginTests.Count("SELECT COUNT(*) FROM ProjectAccess WHERE UserGroupId = " + id));
            Assert.Equal(1, LoginTests.Count("SELECT COUNT(*) FROM UserGroup WHERE UserGroupId = 3"));
        }
    }

    /// <summary>
    /// Provides FirstColumn for DataRowCollection.
    /// </summary>
    internal static class RowsExtension
    {
        /// <summary>
        /// Collects row[0] of each row in order into an array so that Assert.Equal can compare it
        /// element by element with an expected array; an empty collection gives an empty array.
        /// </summary>
        public static object[] FirstColumn(this System.Data.DataRowCollection rows)
        {
            var values = new List<object>();
            foreach (System.Data.DataRow row in rows) values.Add(row[0]);
            return values.ToArray();
        }
    }
}
