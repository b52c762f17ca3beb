/*
 * Exercises the pages a user sees after logging in: the frameset and header, the timer tick with
 * its idle and expired-session checks, the rights-filtered left menu, the help page, the home page
 * instrument list, password change, log out and the error page. Each test builds fresh Browser
 * sessions for the role it needs, such as admin, operator, changer or expired, so no login state
 * carries from one test to another. Where a test has to force a condition, such as idle time or an
 * apostrophe in a name, it updates the database directly with LoginTests.Execute and undoes the
 * change in finally.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xunit;

namespace iERP.Tests
{
    /// <summary>The shell after login: frameset, header, menu, help, home page, password, log out, errors.</summary>
    public class ShellTests
    {
        private static Browser Admin()
        {
            return new Browser().Login("admin", "Admin@123");
        }

        [Fact]
        public void FramesetAndHeaderShowTheSession()
        {
            // After login, the first Follow takes the login redirect and the second lands on the
            // /App_System/ frameset.
            Browser browser = Admin().Follow();
            Assert.EndsWith("/App_System/", browser.Follow().Url);
            // The [\s\S]* gaps let the match cross line breaks while still requiring the header,
            // left menu, side menu and Details frames in this order.
            Assert.Matches("src=\"App_TOP.aspx\"[\\s\\S]*src=\"LeftMenu.aspx\"[\\s\\S]*src=\"SideMenu.aspx\"[\\s\\S]*name=\"Details\" src=\"AppDetail.aspx\"", browser.Html);
            browser.Get("/App_System/App_TOP.aspx");
            foreach (string text in new[] { "Demo Laboratory", "Administrator", "Main Unit", "Main Laboratory" })
                Assert.Contains(text, browser.Html);
            Assert.Contains("height: calc(100vh - 100px);", new Browser().Login("admin", "Admin@123").Get("/App_System/ToolbarEmpty.aspx").Html);
            // Imitates the header's Timer1 postback; the same dictionary is posted again after the
            // idle time is changed.
            var tick = new Dictionary<string, string> { { "__EVENTTARGET", "Timer1" }, { "__EVENTARGUMENT", "" } };
            browser.Post(tick);
            // With fresh activity, the tick reports the offline state but does not emit
            // TimeOutRedirect.
            Assert.Contains("Communication Offline", browser.Html);
            Assert.DoesNotContain("TimeOutRedirect();", browser.Html);
            // Moves the admin's last activity 20 minutes back, beyond the 10-minute auto log out
            // that the setup tests restore, so the next tick emits the timeout redirect.
            LoginTests.Execute("UPDATE UserLogMaster SET LastActivityDateTime = DATE_SUB(NOW(), INTERVAL 20 MINUTE) WHERE UserId = 1");
            Assert.Contains("TimeOutRedirect();", browser.Post(tick).Html);

            // This tick also posts hidden member id 1, group 1 and a theme, as if the sender were
            // the administrator.
            tick = new Dictionary<string, string> { { "__EVENTTARGET", "Timer1" }, { "HdnMemberId", "1" }, { "HdnGroupId", "1" }, { "HdnColorTheme", "Blue" } };
            // The operator posts the administrator's ids, yet the menu still hides Administration,
            // so the menu follows the logged-in session rather than the posted hidden fields.
            Browser operatorUser = new Browser().Login("operator", "Right@1").Get("/App_System/App_TOP.aspx").Post(tick);
            Assert.DoesNotContain("Administration", operatorUser.Get("/App_System/LeftMenu.aspx").Html);
            // A session that never logged in gets SESSION EXPIRED on the tick, and the menu shows
            // no Administration even with group 1 posted.
            Browser expired = new Browser().Get("/App_System/App_TOP.aspx");
            Assert.Contains("SESSION EXPIRED", expired.Post(tick).Html);
            Assert.DoesNotContain("Administration", expired.Get("/App_System/LeftMenu.aspx").Html);
        }

        [Fact]
        public void MenuFollowsTheGroupRightsAndOpensPagesInDetails()
        {
            string menu = Admin().Get("/App_System/LeftMenu.aspx").Html;
            Assert.Contains("Administration", menu);
            // The captured group is the HTML-encoded href of the ChangePassword link that targets
            // the Details frame.
            Match link = Regex.Match(menu, "href=\"(\\.\\./App_Admin/ChangePassword\\.aspx\\?[^\"]*)\" target=\"Details\"");
            Assert.True(link.Success);
            // The link carries two MNC parameters, the module code and the menu code, written as
            // &amp; in the HTML.
            Assert.Contains("MNC=Utilities&amp;MNC=UTL01", link.Value);
            Assert.Contains("PgAccess=11111", link.Value);

            Browser operatorUser = new Browser().Login("operator", "Right@1");
            string operatorMenu = operatorUser.Get("/App_System/LeftMenu.aspx").Html;
            Assert.Contains("Monitoring", operatorMenu);
            Assert.DoesNotContain("Administration", operatorMenu);
            Assert.DoesNotContain("UserMaster.aspx", operatorMenu);
            // HtmlDecode turns &amp; back into &, and the ../ path is resolved from /App_System/;
            // the operator can open the administrator's link, and the page shows the Operator
            // name.
            string page = operatorUser.Get("/App_System/" + System.Web.HttpUtility.HtmlDecode(link.Groups[1].Value)).Html;
            Assert.Contains("Operator", page);
        }

        [Fact]
        public void HelpShowsTheMenusText()
        {
            // MENUCODE pairs the module and menu codes with a comma; an unknown menu and a missing
            // parameter both get the fallback text.
            Assert.Contains("Changes your own password", new Browser().Get("/InformationPage.aspx?MENUCODE=Utilities,UTL01").Html);
            Assert.Contains("Sorry, Information Not Available...", new Browser().Get("/InformationPage.aspx?MENUCODE=Utilities,NONE").Html);
            Assert.Contains("Sorry, Information Not Available...", new Browser().Get("/InformationPage.aspx").Html);
        }

        [Fact]
        public void HomePageListsInstrumentsAndTheirAlarms()
        {
            Browser browser = Admin().Get("/App_System/AppDetail.aspx");
            Assert.Contains("Cold Room 1", browser.Html);
            // Incubator 2 must have the offline icon directly before its name span.
            Assert.Matches("offline-status.gif\" />\\s*<span[^>]*>Incubator 2", browser.Html);
            Assert.Contains(">(2)</span>", browser.Html);
            // Posts the hidden id and name with btnDblclickRow, which is what a double-click on a
            // grid row sends; only this instrument's alarms are listed.
            browser.Post(new Dictionary<string, string> { { "hdnEquipmentMasterId", "1" }, { "hdnEquipmentName", "Cold Room 1" }, { "btnDblclickRow", "" } });
            Assert.Contains("Cold Room 1 Alarm Details (Total Alarms : 2 )", browser.Html);
            Assert.Contains("Temperature High", browser.Html);
            Assert.Contains("01-12-2026 10:00", browser.Html);
            Assert.DoesNotContain("Power Failure", browser.Html);
            // Clicks the list-view image button, after which the instruments appear as table rows.
            browser.Post(new Dictionary<string, string> { { "imgListView.x", "1" }, { "imgListView.y", "1" } });
            Assert.Matches("<td>3</td><td>Freezer 3</td>", browser.Html);
            // The doubled quote is an SQL literal apostrophe, which puts a quote into the name
            // that the row handler must carry.
            LoginTests.Execute("UPDATE EquipmentMaster SET EquipmentName = 'Cold Room 1''s' WHERE EquipmentMasterId = 1");
            try
            {
                Assert.Contains("editDblclickRow(&#39;1&#39;,&#39;Cold Room 1\\u0027s&#39;);", Admin().Get("/App_System/AppDetail.aspx").Html);
            }
            finally
            {
                LoginTests.Execute("UPDATE EquipmentMaster SET EquipmentName = 'Cold Room 1' WHERE EquipmentMasterId = 1");
            }
        }

        /// <summary>
        /// Loads the change password page and posts the old password, the new password and a
        /// confirmation equal to the new one, together with the Submit button.
        /// </summary>
        private static Browser ChangePassword(Browser browser, string oldPassword, string newPassword)
        {
            return browser.Get("/App_Admin/ChangePassword.aspx").Post(new Dictionary<string, string> {
                { "txtOldPassword", oldPassword }, { "txtNewPassword", newPassword }, { "txtConfPassword", newPassword }, { "BtnSubmit", "Submit" } });
        }

        [Fact]
        public void ChangePasswordChecksTheOldOneAndReplacesIt()
        {
            // A user whose password has expired is redirected to the change password page at
            // login.
            Assert.EndsWith("/App_Admin/ChangePassword.aspx", new Browser().Login("expired", "Right@1").Location);
            Browser browser = new Browser().Login("changer", "Right@1");
            // A wrong old password must not change the password; the same session then succeeds
            // with the right one.
            Assert.DoesNotContain("PASSWORD CHANGED SUCCESSFULLY", ChangePassword(browser, "Wrong@1", "New@2").Html);
            Assert.Contains("PASSWORD CHANGED SUCCESSFULLY", ChangePassword(browser, "Right@1", "New@2").Html);
            // Status 302 is the redirect of a successful login; after that, the old password is
            // refused.
            Assert.Equal(302, new Browser().Login("changer", "New@2").Status);
            Assert.Contains("INVALID LOGIN NAME OR PASSWORD !", new Browser().Login("changer", "Right@1").Html);
        }

        [Fact]
        public void LogOutEndsTheSession()
        {
            Browser browser = Admin();
            // Takes a baseline of logout audit rows, since the table keeps rows from earlier runs.
            int logouts = LoginTests.Count("SELECT COUNT(*) FROM UserAuditTrail WHERE UserId = 1 AND AuditText = 'User Logged Out'");
            browser.Get("/LogOut.aspx");
            // Log out answers with a redirect, and following it shows the login form with its user
            // name field.
            Assert.Equal(302, browser.Status);
            Assert.Contains("txtUserName", browser.Follow().Html);
            Assert.Equal(logouts + 1, LoginTests.Count("SELECT COUNT(*) FROM UserAuditTrail WHERE UserId = 1 AND AuditText = 'User Logged Out'"));
            // After log out, a protected page redirects to the error page, and the header no
            // longer shows the user.
            browser.Get("/App_System/AppDetail.aspx");
            Assert.Contains("/ErrorPage.aspx", browser.Location);
            Assert.DoesNotContain("Administrator", browser.Get("/App_System/App_TOP.aspx").Html);
        }

        [Fact]
        public void AnUnhandledErrorLandsOnTheErrorPage()
        {
            // The page fails while handling the request; the redirect goes to ErrorPage, which
            // shows the FormatException message that .NET gives for a failed number parse.
            Browser browser = new Browser().Get("/ThrowError.aspx");
            Assert.Contains("/ErrorPage.aspx", browser.Location);
            Assert.Contains("Input string was not in a correct format.", browser.Follow().Html);
        }
    }
}
