using System.Collections.Specialized;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace iERPControls
{
    /// <summary>A label the user edits in place (a grid's channel name and unit): shown as a text box,
    /// it takes the posted text as its Text, so code that reads the Label gets what the user typed.</summary>
    public class InputLabel : Label, IPostBackDataHandler
    {
        protected override void Render(HtmlTextWriter writer)
        {
            AddAttributesToRender(writer);
            writer.AddAttribute(HtmlTextWriterAttribute.Type, "text");
            writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
            writer.AddAttribute(HtmlTextWriterAttribute.Value, Text);
            writer.RenderBeginTag(HtmlTextWriterTag.Input);
            writer.RenderEndTag();
        }

        public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            string posted = postCollection[postDataKey];
            if (posted == null || posted == Text) return false;
            Text = posted;
            return true;
        }

        public void RaisePostDataChangedEvent() { }
    }
}
