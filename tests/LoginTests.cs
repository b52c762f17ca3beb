/*
 * Tests the login page and the UserMaster_Login procedure. It also gives the other test classes
 * Query, Execute and Count, each of which runs SQL through a new iERP_DataLayer. The page tests
 * count visit and audit rows before and after a login, so they hold even when earlier runs have
 * left rows behind.
 */
using System.Collections.Generic;
using System.Data;
using Xunit;

namespace iERP.Tests
{
    public class LoginTests
    {
        private static Browser Login(string name, string password)
        {
            return new Browser().Login(name, password);
        }

        public static DataTable Query(string sql)
        {
            return new iERP_DataLayer().GetDataSetSql(sql).Tables[0];
        }

        public static void Execute(string sql)
        {
            new iERP_DataLayer().ExcuteNonSQL(sql);
        }

        public static int Count(string sql)
        {
            // Reads the first column of the first row; a query that returns no rows throws here.
            return System.Convert.ToInt32(Query(sql).Rows[0][0]);
        }

        [Fact]
        public void AdministratorLogsInAndIsRecorded()
        {
            Assert.Contains("txtUserName", new Browser().Get("/").Html);
            int visits = Count("SELECT COUNT(*) FROM UserLogMaster WHERE UserId = 1 AND Status = 'a'");
            int logins = Count("SELECT COUNT(*) FROM UserAuditTrail WHERE UserId = 1 AND AuditText = 'User Logged In'");
            Browser browser = Login("admin", "Admin@123");
            // A successful login answers with a redirect to the system area rather than a page.
            Assert.Equal(302, browser.Status);
            Assert.EndsWith("/App_System", browser.Location);
            Assert.Equal(visits + 1, Count("SELECT COUNT(*) FROM UserLogMaster WHERE UserId = 1 AND Status = 'a'"));
            Assert.Equal(logins + 1, Count("SELECT COUNT(*) FROM UserAuditTrail WHERE UserId = 1 AND AuditText = 'User Logged In'"));
        }

        [Fact]
        public void WrongOrMissingInputStaysOnTheFormWithItsMessage()
        {
            // An empty name or an empty password each get their own message, and a wrong pair gets
            // the general one while the form stays on the page.
            Browser browser = Login("", "x");
            Assert.Equal(200, browser.Status);
            Assert.Contains("PLEASE ENTER LOGIN NAME !", browser.Html);
            browser = Login("admin", "");
            Assert.Contains("PLEASE ENTER PASSWORD !", browser.Html);
            browser = Login("admin", "wrong");
            Assert.Equal(200, browser.Status);
            Assert.Contains("INVALID LOGIN NAME OR PASSWORD !", browser.Html);
            Assert.Contains("txtUserName", browser.Html);
        }

        [Fact]
        public void NoOfAttempsWrongPasswordsBlockTheUser()
        {
            Assert.Contains("INVALID LOGIN NAME OR PASSWORD !", Login("blockme", "wrong").Html);
            Assert.Contains("INVALID LOGIN NAME OR PASSWORD !", Login("blockme", "wrong").Html);
            // The third wrong password in a row is expected to block the user, after which even
            // the correct password only gets the blocked message.
            Assert.Contains("USER IS BLOCKED AFTER 3 WRONG PASSWORDS", Login("blockme", "wrong").Html);
            Browser browser = Login("blockme", "Right@1");
            Assert.Equal(200, browser.Status);
            Assert.Contains("USER IS BLOCKED !", browser.Html);
        }

        private static string[] CallLogin(string name, string password)
        {
            var layer = new iERP_DataLayer();
            var values = new string[18];
            // The procedure takes eighteen values: the encrypted name, the plain name and the
            // encrypted password, with all the others empty.
            values[0] = Cryptography.Encrypt(name); values[1] = name; values[2] = Cryptography.Encrypt(password);
            for (int i = 3; i < 18; i++) values[i] = "";
            return layer.ExecuteSPWithOutPut("UserMaster_Login", 3, 18, layer.GetSQLParameterFromProcedure("UserMaster_Login", values));
        }

        [Fact]
        public void LoginProcedureAnswersEachCase()
        {
            string[] ok = CallLogin("admin", "Admin@123");
            // Sixteen values are expected back; the first is the status, 1 for a valid login.
            Assert.Equal(16, ok.Length);
            Assert.Equal(new[] { "1", "Administrator", "1", "1", "1", "1" }, new[] { ok[0], ok[1], ok[2], ok[3], ok[4], ok[5] });
            Assert.Equal("Main Unit", ok[7]);
            Assert.Equal("Main Laboratory", ok[8]);
            Assert.Equal("Demo Laboratory", ok[12]);
            Assert.Equal("", ok[15]);

            // The status is 2 for an expired user and 0 for an inactive or unknown one; for an
            // inactive user the last value holds the reason.
            Assert.Equal("2", CallLogin("expired", "Right@1")[0]);
            string[] inactive = CallLogin("inactive", "Right@1");
            Assert.Equal("0", inactive[0]);
            Assert.Contains("INACTIVE", inactive[15]);
            Assert.Equal("0", CallLogin("nobody", "Right@1")[0]);
        }
    }
}
