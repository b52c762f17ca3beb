/*
 * Calls the Cryptography and GeneralFunction helpers directly, without a browser. Encryption must
 * give the same cipher on every call and decrypt back to the input. The GeneralFunction checks
 * cover finding and clearing controls, looking up one value from a procedure's result, and small
 * string helpers.
 */
using System.Web.UI;
using System.Web.UI.WebControls;
using Xunit;

namespace iERP.Tests
{
    public class GeneralTests
    {
        [Fact]
        public void CryptographyIsDeterministicAndReversible()
        {
            string cipher = Cryptography.Encrypt("Admin@123");
            Assert.NotEqual("Admin@123", cipher);
            Assert.Equal(cipher, Cryptography.Encrypt("Admin@123"));
            Assert.Equal("Admin@123", Cryptography.Decrypt(cipher));
            // Text that is not a cipher is expected to come back unchanged rather than throw.
            Assert.Equal("plain text", Cryptography.Decrypt("plain text"));
        }

        [Fact]
        public void GeneralFunctionRules()
        {
            var general = new GeneralFunction();
            var root = new Panel();
            var inner = new Panel();
            var hidden = new HiddenField { ID = "hdnKey", Value = "5" };
            var text = new TextBox { ID = "txtName", Text = "x" };
            inner.Controls.Add(hidden); inner.Controls.Add(text); root.Controls.Add(inner);
            Assert.Same(hidden, general.FindAllControl(root, "hdnKey"));
            Assert.Null(general.FindAllControl(root, "hdnNone"));
            // GetObjectGridControls matches IDs without regard to case, but unlike FindAllControl
            // it looks only at the given collection's direct children, so searching from root
            // misses the nested text box.
            Assert.Same(text, general.GetObjectGridControls(inner.Controls, "TXTNAME"));
            Assert.Null(general.GetObjectGridControls(root.Controls, "txtName"));
            // Clearing sets hidden fields to "0" and text boxes to an empty string.
            general.ClearAllControl(root, root);
            Assert.Equal("0", hidden.Value);
            Assert.Equal("", text.Text);

            Assert.Equal("Demo Laboratory", general.RecordFind("Execute CompanyMaster_ListData 1", "CompanyName"));
            Assert.Equal("", general.RecordFind("Execute CompanyMaster_ListData 99", "CompanyName"));
            // With no field name, RecordFind reports whether any row came back; an unknown company
            // gives the text false.
            Assert.Equal("false", general.RecordFind("Execute CompanyMaster_ListData 99", ""));
            Assert.Equal("0", general.TranslateNumber(""));
            // Mid counts from 1: position 5 of logo.jpg is the j, and a start at the last
            // character of logo is expected to give an empty string. Right(",1,2", 3) keeps the
            // last three characters, "1,2".
            Assert.Equal("jpg", general.Mid("logo.jpg", 5));
            Assert.Equal("", general.Mid("logo", 4));
            Assert.Equal("1,2", general.Right(",1,2", 3));
            // Quotes, colons, semicolons and line breaks are expected to be removed, so "Bad
            // 'value': 1;2\r\n" becomes "Bad value 12".
            Assert.Equal("Bad value 12", general.ReplaceASC("Bad 'value': 1;2\r\n"));
        }
    }
}
