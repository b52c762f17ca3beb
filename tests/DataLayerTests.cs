/*
 * Exercises iERP_DataLayer without a web server by building a fake HttpContext. The request's
 * query string carries SearchCode, the session holds UserId, and a Page holds a panel with a
 * hidden name field, an amount box, a checked box and a drop-down with its second item selected.
 * ExecuteUpdateData is expected to fill the stored procedure's parameters from those controls, the
 * session and the query string. Save sets only the name before each call, and Row reads the stored
 * row back by its id. xUnit creates a new instance for each test, so the controls start fresh each
 * time, and each constructor replaces the static HttpContext.Current.
 */
using System;
using System.Data;
using System.IO;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using Xunit;

namespace iERP.Tests
{
    public class DataLayerTests
    {
        private readonly Page page = new Page();
        private readonly HiddenField name = new HiddenField { ID = "hdnName" };
        private readonly TextBox amount = new TextBox { ID = "txtAmount" };

        public DataLayerTests()
        {
            // With a request under way, Mono reads the settings through the application's folder.
            AppDomain.CurrentDomain.SetData(".appPath", AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/') + "/");
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            // This query string is the source of the SearchCode value checked in the stored row.
            var context = new HttpContext(new HttpRequest("", "http://127.0.0.1/Test.aspx", "SearchCode=UserSearch"), new HttpResponse(new StringWriter()));
            SessionStateUtility.AddHttpSessionStateToContext(context, new HttpSessionStateContainer("test", new SessionStateItemCollection(),
                new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
            // The session holds UserId as the string 7; the stored row is expected to hold it as
            // the number 7.
            context.Session["UserId"] = "7";
            HttpContext.Current = context;
            var kind = new DropDownList { ID = "cmbKind" };
            kind.Items.Add("Alpha"); kind.Items.Add("Beta"); kind.SelectedIndex = 1;
            var panel = new Panel();
            panel.Controls.Add(name); panel.Controls.Add(amount); panel.Controls.Add(new CheckBox { ID = "chkActive", Checked = true }); panel.Controls.Add(kind);
            page.Controls.Add(panel);
        }

        /// <summary>
        /// The page is the control tree the parameters are read from, and A is the page mode
        /// expected in the PageMode column. The returned id is positive on success and zero on
        /// error.
        /// </summary>
        private long Save(iERP_DataLayer layer, string value, ref string message)
        {
            name.Value = value;
            return layer.ExecuteUpdateData(layer, page, false, "DataLayerTest_Manage", "A", ref message);
        }

        /// <summary>
        /// Returns null when no row has the id, which lets the rollback test tell a discarded
        /// insert from a stored one.
        /// </summary>
        private static DataRow Row(long id)
        {
            DataTable table = new iERP_DataLayer().GetDataSetSql("SELECT * FROM DataLayerTest WHERE Id = " + id).Tables[0];
            return table.Rows.Count == 0 ? null : table.Rows[0];
        }

        [Fact]
        public void ParametersComeFromControlsSessionAndQueryString()
        {
            string message = "";
            amount.Text = "42";
            long id = Save(new iERP_DataLayer(), "Bound", ref message);
            Assert.True(id > 0);
            Assert.Equal("Record Saved", message);
            DataRow row = Row(id);
            Assert.Equal("Bound", row["Name"]);
            Assert.Equal(42, Convert.ToInt32(row["Amount"]));
            // The checked box is expected to be stored as 1, and the drop-down as the text of its
            // selected item.
            Assert.Equal(1, Convert.ToInt32(row["Active"]));
            Assert.Equal("Beta", row["Kind"]);
            Assert.Equal(7L, Convert.ToInt64(row["UserId"]));
            Assert.Equal("UserSearch", row["SearchCode"]);
            Assert.Equal("A", row["PageMode"]);
        }

        [Fact]
        public void TransactionRollsBackOrCommits()
        {
            var layer = new iERP_DataLayer();
            string message = "";
            // An empty amount is expected to be stored as 0, which is checked on the kept row.
            amount.Text = "";
            layer.DataBeginTran();
            // Inside the transaction the insert still returns a positive id, but after the
            // rollback no row with that id may remain.
            long dropped = Save(layer, "Dropped", ref message);
            layer.DataRollback();
            // This second rollback, like the second commit below, has no open transaction left to
            // end; it must not throw for the test to pass.
            layer.DataRollback();
            Assert.True(dropped > 0);
            Assert.Null(Row(dropped));

            layer.DataBeginTran();
            long kept = Save(layer, "Kept", ref message);
            layer.DataCommitTran();
            layer.DataCommitTran();
            Assert.Equal(0, Convert.ToInt32(Row(kept)["Amount"]));
        }

        [Fact]
        public void AnErrorReturnsZeroWithTheDatabaseMessage()
        {
            string message = "";
            // The value fail makes the procedure raise an error. The call is expected to return 0
            // and to put the database's error text in message.
            Assert.Equal(0, Save(new iERP_DataLayer(), "fail", ref message));
            Assert.Contains("Name is refused", message);
        }
    }
}
