using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xunit;

namespace iERP.Tests
{
    /// <summary>Live monitoring: real-time display and its data stream, I/O status, running hours, diagnosis.</summary>
    public class MonitoringTests
    {
        private static Browser Admin()
        {
            return new Browser().Login("admin", "Admin@123");
        }

        private static void Sql(string sql)
        {
            new iERP_DataLayer().ExcuteNonSQL(sql);
        }

        [Fact]
        public void RealTimeDisplayShowsTheValuesAgainstTheLimitsAndTheChartSeries()
        {
            Browser browser = Admin().Get("/App_System/RealTimeDisplay.aspx?PgAccess=11111&Eid=701");
            Assert.Contains("<option selected=\"selected\" value=\"701\">Stability Chamber</option>", browser.Html);
            Assert.Matches("class=\"real-time-summary-Red\"><span[^>]*>32.5</span>", browser.Html);
            Assert.Matches("class=\"real-time-summary-text2\"><span[^>]*>61.2</span>", browser.Html);
            Assert.Contains("<th>Chamber Temp</th><th>Chamber RH</th>", browser.Html);
            Assert.Contains("u='OnlineGraphData.aspx'", browser.Html);

            Sql("UPDATE EquipmentMasterParameter SET ParameterRealValue = '24.0' WHERE EquipmentMasterId = 701 AND EquipmentMasterParameterNo = 1");
            browser.Post(new Dictionary<string, string> { { "__EVENTTARGET", "tmrTemp" }, { "__EVENTARGUMENT", "" } });
            Assert.Matches("class=\"real-time-summary-text2\"><span[^>]*>24.0</span>", browser.Html);

            browser.Post(new Dictionary<string, string> { { "txtPLL", "10" }, { "txtPUL", "40" }, { "imgbtnReplot.x", "1" }, { "imgbtnReplot.y", "1" } });
            Assert.Contains("RealTimeDisplay.aspx?PgAccess=11111&Eid=701&PLL=10&PUL=40&SLL=40&SUL=80", browser.Location);
            Assert.Matches("value=\"10\" name=\"txtPLL\"", browser.Follow().Html);
        }

        [Fact]
        public void OnlineGraphDataAnswersTheChosenInstrumentsValues()
        {
            Browser browser = Admin();
            browser.Get("/App_System/OnlineGraphData.aspx");
            Assert.DoesNotContain("&value=", browser.Html);
            browser.Get("/App_System/RealTimeDisplay.aspx?PgAccess=11111&Eid=702");
            Assert.Contains("id=\"txtSoakTime\">02:00</span>", browser.Html);
            Assert.Matches("^&label=\\d\\d:\\d\\d:\\d\\d&value=3.5\\|<", browser.Get("/App_System/OnlineGraphData.aspx").Html);
            Sql("UPDATE EquipmentMasterParameter SET ParameterRealValue = '4.25' WHERE EquipmentMasterId = 702");
            Assert.StartsWith("&value=4.25|<", Regex.Match(browser.Get("/App_System/OnlineGraphData.aspx").Html, "&value=.{6}").Value);
        }
    }
}
