/*
 * Drives the user controls example page through a logged-in Browser and checks the HTML it
 * returns: menu links, the lift grid with its coloured cells, parameter readings, and how the
 * online grid's rows expand, sort and page. Each test builds its own Browser, so no session is
 * shared between them. The paging test inserts its own equipment and parameter rows and deletes
 * them in finally, whether or not its checks pass.
 */
using System.Collections.Generic;
using Xunit;

namespace iERP.Tests
{
    /// <summary>The example page of the user controls that no page of the program hosts.</summary>
    public class ControlsTests
    {
        [Fact]
        public void ExamplePageShowsLiftsParametersReadingsAndSubMenus()
        {
            Browser browser = new Browser().Login("admin", "Admin@123")
                .Get("/App_System/ControlsExample.aspx?MEC=LOG02&BookType=LFT&BuId=1&BId=1&GId=160&LiftId=160&Eid=701&EName=Stability+Chamber");
            Assert.Contains(">Review Data Log</a>", browser.Html);
            Assert.Contains(">Data Log Report</a>", browser.Html);
            Assert.Contains(">Tower Lifts</span>", browser.Html);
            // The cell styles are matched as literal text, so any change in attribute order, case
            // or spacing in the rendered markup fails these checks even when the colours stay the
            // same.
            Assert.Contains("COLOR: White; BACKGROUND-COLOR:Red\">Lift A</td>", browser.Html);
            Assert.Contains("<td style=\"background-color:Red;color:White;\">640</td>", browser.Html);
            Assert.Matches("<td>Chamber Temp</td><td>[0-9.]+</td>", browser.Html);
            // Limits is expected to appear only once a row is expanded, so its absence here is
            // what gives the later check its meaning.
            Assert.DoesNotContain("Limits", browser.Html);
            // An image button posts back as its name with .x and .y coordinates; sending both
            // makes the page treat the button of the grid's first data row (ctl02) as clicked.
            browser.Post(new Dictionary<string, string> { { "OnlineGrid1$GVOnline$ctl02$imgExpandColaps.x", "1" }, { "OnlineGrid1$GVOnline$ctl02$imgExpandColaps.y", "1" } });
            Assert.Contains("minus-icon.jpg", browser.Html);
            Assert.Contains("Limits", browser.Html);
        }

        [Fact]
        public void OnlineGridPagesKeepTheChosenOrder()
        {
            LoginTests.Execute("INSERT INTO EquipmentMaster (EquipmentMasterId, BusinessUnitId, BranchId, EquipmentName, EquipmentType, EquipmentStatus) VALUES (620, 1, 1, 'Rack Monitor', 'TCT1', 0)");
            // Padding the numbers to two digits makes the text order match the numeric order, so
            // Probe 02 sorts before Probe 10. Eleven rows give the grid more than one page.
            for (int i = 1; i <= 11; i++)
                LoginTests.Execute("INSERT INTO EquipmentMasterParameter (EquipmentMasterId, EquipmentMasterParameterNo, ParameterName, ParameterUnit, ParameterType) VALUES (620, " + i + ", 'Probe " + i.ToString("00") + "', 'Deg C', 'T')");
            try
            {
                Browser browser = new Browser().Login("admin", "Admin@123").Get("/App_System/ControlsExample.aspx?MEC=LOG02&BookType=LFT&BuId=1&BId=1&GId=160&LiftId=160&Eid=620&EName=Rack+Monitor");
                var sort = new Dictionary<string, string> { { "__EVENTTARGET", "OnlineGrid1$GVOnline" }, { "__EVENTARGUMENT", "Sort$ParameterName" } };
                // Sorting twice is expected to leave the order descending. With ten rows a page,
                // descending puts Probe 11 to Probe 02 on page 1 and Probe 01 on page 2, while
                // ascending would put Probe 11 on page 2.
                browser.Post(sort).Post(sort);
                browser.Post(new Dictionary<string, string> { { "__EVENTTARGET", "OnlineGrid1$GVOnline" }, { "__EVENTARGUMENT", "Page$2" } });
                Assert.Contains("<td>Probe 01</td>", browser.Html);
                Assert.DoesNotContain("<td>Probe 11</td>", browser.Html);
            }
            finally
            {
                // The parameter rows are deleted before the master row they belong to.
                LoginTests.Execute("DELETE FROM EquipmentMasterParameter WHERE EquipmentMasterId = 620");
                LoginTests.Execute("DELETE FROM EquipmentMaster WHERE EquipmentMasterId = 620");
            }
        }

        [Fact]
        public void LiftParameterGridOfABadGroupIdIsEmpty()
        {
            // GId=x1 is not a number; the page must still answer 200 with its menu but show no
            // lift readings.
            Browser browser = new Browser().Login("admin", "Admin@123").Get("/App_System/ControlsExample.aspx?MEC=LOG02&BookType=LFT&BuId=1&BId=1&GId=x1&LiftId=160");
            Assert.Equal(200, browser.Status);
            Assert.Contains(">Review Data Log</a>", browser.Html);
            Assert.DoesNotContain(">640</td>", browser.Html);
        }
    }
}
