// Stand-in for the AjaxControlToolkit library (not served by any package registry here):
// a rich-text box (bold, italic, underline, lists) whose Content is the HTML typed in; the HTML
// travels URI-encoded, as request validation refuses markup in posted fields.
using System.Collections.Specialized;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace AjaxControlToolkit.HTMLEditor
{
    public class Editor : WebControl, IPostBackDataHandler, ITextControl
    {
        public Editor() : base(HtmlTextWriterTag.Div) { }

        public string Content
        {
            get { return (string)ViewState["Content"] ?? ""; }
            set { ViewState["Content"] = value; }
        }

        /// <summary>The content, for whatever reads a control's text.</summary>
        public string Text { get { return Content; } set { Content = value; } }

        public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            if (postCollection[UniqueID] == null) return false;
            Content = System.Uri.UnescapeDataString(postCollection[UniqueID]);
            return true;
        }

        public void RaisePostDataChangedEvent() { }

        protected override void OnPreRender(System.EventArgs e)
        {
            base.OnPreRender(e);
            Page.RegisterRequiresPostBack(this);
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            string box = ClientID + "_box", field = ClientID + "_content";
            foreach (string[] b in new[] { new[] { "bold", "B" }, new[] { "italic", "I" }, new[] { "underline", "U" }, new[] { "insertUnorderedList", "&bull;" } })
                writer.Write("<button type=\"button\" onclick=\"document.execCommand('" + b[0] + "');document.getElementById('" + box + "').oninput();\">" + b[1] + "</button>");
            writer.Write("<div id=\"" + box + "\" contenteditable=\"true\" style=\"border:1px solid #aaa;min-height:100px;width:" + (Width.IsEmpty ? "400px" : Width.ToString()) +
                "\" oninput=\"document.getElementById('" + field + "').value=encodeURIComponent(this.innerHTML);\">" + Content + "</div>");
            writer.Write("<input type=\"hidden\" id=\"" + field + "\" name=\"" + UniqueID + "\" value=\"" + System.Uri.EscapeDataString(Content) + "\" />");
        }
    }
}
