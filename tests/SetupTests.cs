/*
 * Drives the company master and application setup admin pages through Browser sessions logged in
 * as the administrator. It posts forms and checks both the returned HTML and the rows read back
 * with LoginTests.Query and LoginTests.Count. Any test that changes shared rows or writes upload
 * files undoes this in a finally block, so later tests see the seeded values again. Click builds
 * an image-button postback, Admin opens a page in a new administrator session, and Picture makes
 * in-memory image bytes of a chosen size and format for the upload posts.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Xunit;

namespace iERP.Tests
{
    /// <summary>Company details and application setup on the utility bar.</summary>
    public class SetupTests
    {
        /// <summary>
        /// The query string carries menu code ADM01 and the five-flag access string 11111; the help
        /// test expects ADM01 to come back in the help link.
        /// </summary>
        private const string Company = "/App_Admin/CompanyMaster.aspx?SearchCode=CompanyMasterSearch&MNC=ADM01&PgAccess=11111";
        private const string Setup = "/App_Admin/ApplicationSetup.aspx?SearchCode=ApplicationSetupSearch&MNC=ADM08&MNN=Application+Setup&PgAccess=11111";

        /// <summary>
        /// Returns the fields from Browser.Fields plus button.x and button.y, both set to "1",
        /// which is how an ASP.NET image button reports a click in a postback. For example,
        /// Click("ImgOk", "txtFileCaption", "testlogo") gives the caption field plus ImgOk.x=1 and
        /// ImgOk.y=1.
        /// </summary>
        private static Dictionary<string, string> Click(string button, params string[] fields)
        {
            var form = Browser.Fields(fields);
            form[button + ".x"] = form[button + ".y"] = "1";
            return form;
        }

        /// <summary>
        /// Logs in a fresh Browser and then loads the page, so every test that starts here begins
        /// from a new session.
        /// </summary>
        private static Browser Admin(string page)
        {
            return new Browser().Login("admin", "Admin@123").Get(page);
        }

        /// <summary>
        /// Saves a blank width by height Bitmap in the given format and returns the encoded bytes,
        /// which the upload checks then measure. For example, 301 by 50 is one pixel wider than the
        /// 300-pixel limit named in the logo rejection message.
        /// </summary>
        private static byte[] Picture(int width, int height, ImageFormat format)
        {
            using (var image = new Bitmap(width, height))
            using (var data = new MemoryStream())
            {
                // The stream is read only after Save has finished writing, and ToArray returns a
                // copy, so disposing both afterwards is fine.
                image.Save(data, format);
                return data.ToArray();
            }
        }

        [Fact]
        public void CompanyDetailsAreSavedAndShownAgain()
        {
            try
            {
                Browser browser = Admin(Company);
                Assert.Contains("value=\"Demo Laboratory\"", browser.Html);
                // The address holds a CR LF pair, so the round trip also checks that a multi-line
                // value comes back unchanged in the textarea.
                browser.Post(Click("iERPUtilityBar1$ibtSave", "txtCompanyName", "Acme Labs", "txtAddress", "12 High St\r\nTown", "txtDate", "05-Mar-2025"));
                Assert.Contains("Company Details Saved Successfully", browser.Html);
                browser.Get(Company);
                Assert.Contains("value=\"Acme Labs\"", browser.Html);
                Assert.Contains("12 High St\r\nTown</textarea>", browser.Html);
                Assert.Contains("value=\"05-Mar-2025\"", browser.Html);
                // A second, separate login confirms that the header page and the company
                // information page show the saved name as well as the form does.
                Browser again = new Browser().Login("admin", "Admin@123");
                Assert.Contains("Acme Labs", again.Get("/App_System/App_TOP.aspx").Html);
                Assert.Contains("Acme Labs", again.Get("/App_System/CompanyInformation.aspx").Html);
            }
            finally
            {
                // Has no WHERE clause, so it resets every CompanyMaster row to the seeded name,
                // address and implementation value.
                LoginTests.Execute("UPDATE CompanyMaster SET CompanyName = 'Demo Laboratory', Address = 'Main Road', SystemImplemented = '2024-01-01'");
            }
        }

        [Fact]
        public void LogoIsStoredOnlyWithinTheAllowedSize()
        {
            // The expected path is two levels above the test output folder, under UploadImages;
            // the stored file name is the caption plus the extension of the uploaded file.
            string file = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "../../UploadImages/testlogo.jpg");
            try
            {
                Browser browser = Admin(Company);
                // A 301-pixel-wide JPEG must be refused: the page shows the size message, the
                // image panel is reopened through showdivImg('1'), and no file is written.
                browser.Post(Click("ImgOk", "txtFileCaption", "testlogo"), "ImgTL", "big.jpg", Picture(301, 50, ImageFormat.Jpeg));
                Assert.Contains("maximum 300 width x 100 height in pixel. Please reselect the image.", browser.Html);
                Assert.Contains("showdivImg('1');", browser.Html);
                Assert.False(File.Exists(file));
                // A PNG within the size limit still reopens the panel, and the test expects no
                // testlogo.png to be written.
                browser.Post(Click("ImgOk", "txtFileCaption", "testlogo"), "ImgTL", "small.png", Picture(50, 50, ImageFormat.Png));
                Assert.Contains("showdivImg('1');", browser.Html);
                Assert.False(File.Exists(Path.ChangeExtension(file, "png")));
                // The file name has two dots, and the stored name takes the last extension, giving
                // testlogo.jpg; the preview then points at it.
                browser.Post(Click("ImgOk", "txtFileCaption", "testlogo"), "ImgTL", "small.v2.jpg", Picture(50, 50, ImageFormat.Jpeg));
                Assert.Contains("src=\"../UploadImages/testlogo.jpg\"", browser.Html);
                // This save posts no image fields, so the ImagePath_1x1 value checked next must
                // come from what the page kept after the upload post.
                browser.Post(Click("iERPUtilityBar1$ibtSave"));
                Assert.Equal("testlogo.jpg", LoginTests.Query("SELECT ImagePath_1x1 FROM CompanyMaster").Rows[0][0]);
                // The file is fetched by a session that is not logged in, and status 200 shows it
                // is served without one.
                Assert.Equal(200, new Browser().Get("/UploadImages/testlogo.jpg").Status);
            }
            finally
            {
                // File.Delete does not throw when the file is absent, so cleanup also works when
                // the upload step failed.
                File.Delete(file);
                LoginTests.Execute("UPDATE CompanyMaster SET ImagePath_1x1 = NULL");
            }
        }

        [Fact]
        public void SetupImageIsStoredUnderItsCaptionWithItsFilesExtension()
        {
            string file = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "../../UploadImages/banner.png");
            try
            {
                Browser browser = Admin(Setup);
                // An upload with an .aspx extension gets the "Select File Name" prompt and leaves
                // no banner.aspx on disk.
                browser.Post(Click("ImgOk", "txtFileCaption", "banner"), "ImgTL", "banner.aspx", Picture(50, 50, ImageFormat.Png));
                Assert.Contains("Select File Name", browser.Html);
                Assert.False(File.Exists(Path.ChangeExtension(file, "aspx")));
                // Caption "banner" plus the last extension of banner.v2.png gives banner.png, and
                // an anonymous request finds it.
                browser.Post(Click("ImgOk", "txtFileCaption", "banner"), "ImgTL", "banner.v2.png", Picture(50, 50, ImageFormat.Png));
                Assert.Equal(200, new Browser().Get("/UploadImages/banner.png").Status);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void BarHelpOpensTheMenusHelpAndExitGoesHome()
        {
            // The Help postback emits a window.open call to the information page with the menu
            // code ADM01 taken from the page URL.
            Browser browser = Admin(Company).Post(Click("iERPUtilityBar1$ibtHelp"));
            Assert.Contains("window.open('../InformationPage.aspx?MENUCODE=ADM01'", browser.Html);
            // Exit answers with a redirect whose Location ends at the home detail page.
            Assert.EndsWith("/App_System/AppDetail.aspx", browser.Post(Click("iERPUtilityBar1$ibtExit")).Location);
        }

        [Fact]
        public void SetupIsSavedAndTheLoginBlocksAfterTheNewCount()
        {
            try
            {
                Browser browser = Admin(Setup);
                // Before any change, the lock-count list shows 3 as selected; the finally block
                // restores that value.
                Assert.Contains("<option selected=\"selected\" value=\"3\">", browser.Html);
                // Sets a 45-day password frequency, a lock after 2 failed logins and a 20-minute
                // auto log out.
                browser.Post(Click("iERPUtilityBar1$ibtSave", "txtPasswordFrequency", "45", "cmbUserLockCount", "2", "cmbAutoLogOutTime", "20"));
                Assert.Contains("Application Setup Saved Successfully", browser.Html);
                Assert.Contains("value=\"45\"", browser.Get(Setup).Html);
                var saved = LoginTests.Query("SELECT PasswordFrequency, NoOfAttemps, AutoLogOutTime FROM ApplicationSetup").Rows[0];
                // Joining the three columns into one string checks all of them in a single
                // assertion, whatever numeric type each column has.
                Assert.Equal("45 2 20", saved[0] + " " + saved[1] + " " + saved[2]);
                // The first wrong password for "locker" (user 106) must leave UserStatus at 0; the
                // second failure reaches the new count of 2, blocks the user and sets the status
                // to 2.
                new Browser().Login("locker", "Wrong@1");
                Assert.Equal(0, LoginTests.Count("SELECT UserStatus FROM UserMaster WHERE UserId = 106"));
                Assert.Contains("BLOCKED AFTER 2", new Browser().Login("locker", "Wrong@1").Html);
                Assert.Equal(2, LoginTests.Count("SELECT UserStatus FROM UserMaster WHERE UserId = 106"));
            }
            finally
            {
                // Restores the defaults of 90 days, 3 attempts and 10 minutes.
                LoginTests.Execute("UPDATE ApplicationSetup SET PasswordFrequency = 90, NoOfAttemps = 3, AutoLogOutTime = 10");
            }
        }

        [Fact]
        public void TestMailAndSmsAreQueuedPerAddress()
        {
            // __EVENTTARGET names the radio button that raised the autopostback, so these two
            // posts switch e-mail and SMS on before the test buttons are used.
            Browser browser = Admin(Setup).Post(new Dictionary<string, string> { { "__EVENTTARGET", "rdBtnEnabled" }, { "email", "rdBtnEnabled" } });
            browser.Post(new Dictionary<string, string> { { "__EVENTTARGET", "rdBtnSMSEnabled" }, { "sms", "rdBtnSMSEnabled" } });
            // Takes a baseline count because EmailLog is shared; the later checks compare against
            // it.
            int mails = LoginTests.Count("SELECT COUNT(*) FROM EmailLog");
            // Two comma-separated addresses must queue exactly two EmailLog rows, one per address.
            browser.Post(Click("imgBtntestmail", "txtTestEmail", "a@example.com,b@example.com"));
            Assert.Contains("Test mail send sucessfully", browser.Html);
            Assert.Equal(mails + 2, LoginTests.Count("SELECT COUNT(*) FROM EmailLog"));
            Assert.Equal(1, LoginTests.Count("SELECT COUNT(*) FROM EmailLog WHERE EmailToAddress = 'b@example.com'"));
            // An empty address list must queue nothing; the total stays at baseline plus 2.
            browser.Post(Click("imgBtntestmail", "txtTestEmail", ""));
            Assert.Equal(mails + 2, LoginTests.Count("SELECT COUNT(*) FROM EmailLog"));
            // The SMS test must queue one SMSLog row for the number, with a message that starts
            // with "Test message".
            browser.Post(Click("imgBtnTestSMS", "TxtTestSMS", "9876543210"));
            Assert.Equal(1, LoginTests.Count("SELECT COUNT(*) FROM SMSLog WHERE MobileNo = '9876543210' AND SMSMessage LIKE 'Test message%'"));
        }
    }
}
