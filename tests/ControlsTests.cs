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
            Assert.Contains("COLOR: White; BACKGROUND-COLOR:Red\">Lift A</td>", browser.Html);
            Assert.Contains("<td style=\"background-color:Red;color:White;\">640</td>", browser.Html);
            Assert.Matches("<td>Chamber Temp</td><td>[0-9.]+</td>", browser.Html);
            Assert.DoesNotContain("Limits", browser.Html);
            browser.Post(new Dictionary<string, string> { { "OnlineGrid1$GVOnline$ctl02$imgExpandColaps.x", "1" }, { "OnlineGrid1$GVOnline$ctl02$imgExpandColaps.y", "1" } });
            Assert.Contains("minus-icon.jpg", browser.Html);
            Assert.Contains("Limits", browser.Html);
        }

        [Fact]
        public void LiftParameterGridOfABadGroupIdIsEmpty()
        {
            Browser browser = new Browser().Login("admin", "Admin@123").Get("/App_System/ControlsExample.aspx?MEC=LOG02&BookType=LFT&BuId=1&BId=1&GId=x1&LiftId=160");
            Assert.Equal(200, browser.Status);
            Assert.Contains(">Review Data Log</a>", browser.Html);
            Assert.DoesNotContain(">640</td>", browser.Html);
        }
    }
}
