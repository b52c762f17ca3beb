// Stand-in for the AjaxControlToolkit library (not served by any package registry here):
// tabs that switch in the browser and remember the active tab across postbacks.
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace AjaxControlToolkit
{
    /// <summary>
    /// Needs no ScriptManager on the page, unlike the toolkit's TabContainer, which throws without
    /// one.
    /// </summary>
    [ParseChildren(typeof(TabPanel), DefaultProperty = "Tabs"), PersistChildren(false)]
    public class TabContainer : WebControl, INamingContainer
    {
        private int activeTabIndex;

        public TabContainer() : base(HtmlTextWriterTag.Div) { }

        [PersistenceMode(PersistenceMode.InnerDefaultProperty)]
        public ControlCollection Tabs { get { return Controls; } }

        public int ActiveTabIndex
        {
            get { return activeTabIndex; }
            // Any index is kept here; the toolkit throws ArgumentOutOfRangeException for one below
            // -1 or past the last tab.
            set { activeTabIndex = value; }
        }

        protected override void OnInit(System.EventArgs e)
        {
            base.OnInit(e);
            string posted = Page == null ? null : Page.Request.Form[UniqueID + "$ActiveTab"];
            if (!string.IsNullOrEmpty(posted)) int.TryParse(posted, out activeTabIndex);
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            writer.Write("<input type=\"hidden\" id=\"" + ClientID + "_ActiveTab\" name=\"" + UniqueID + "$ActiveTab\" value=\"" + activeTabIndex + "\" />");
            writer.Write("<div class=\"ajax__tab_header\">");
            for (int i = 0; i < Controls.Count; i++)
            {
                TabPanel tab = (TabPanel)Controls[i];
                if (!tab.Visible) continue;
                string script = "var c=document.getElementById('" + ClientID + "');document.getElementById('" + ClientID + "_ActiveTab').value=" + i +
                    ";for(var i=0;i<" + Controls.Count + ";i++){var t=document.getElementById('" + ClientID + "_tab'+i),h=document.getElementById('" + ClientID + "_head'+i);" +
                    "if(t)t.style.display=i==" + i + "?'':'none';if(h)h.className=i==" + i + "?'ajax__tab_active':'ajax__tab_tab';}return false;";
                writer.Write("<span id=\"" + ClientID + "_head" + i + "\" class=\"" + (i == activeTabIndex ? "ajax__tab_active" : "ajax__tab_tab") +
                    "\" style=\"cursor:pointer;padding:2px 8px;border:1px solid #999;\" onclick=\"" + script + "\">" + tab.HeaderText + "</span>");
            }
            writer.Write("</div><div class=\"ajax__tab_body\">");
            for (int i = 0; i < Controls.Count; i++)
            {
                TabPanel tab = (TabPanel)Controls[i];
                if (!tab.Visible) continue;
                writer.Write("<div id=\"" + ClientID + "_tab" + i + "\"" + (i == activeTabIndex ? "" : " style=\"display:none\"") + ">");
                tab.RenderControl(writer);
                writer.Write("</div>");
            }
            writer.Write("</div>");
        }
    }

    [ParseChildren(true), PersistChildren(false)]
    public class TabPanel : WebControl
    {
        private ITemplate contentTemplate;

        public TabPanel() : base(HtmlTextWriterTag.Div) { }

        public string HeaderText { get; set; }

        [PersistenceMode(PersistenceMode.InnerProperty), TemplateInstance(TemplateInstance.Single), Browsable(false)]
        public ITemplate ContentTemplate
        {
            get { return contentTemplate; }
            set { contentTemplate = value; if (value != null) value.InstantiateIn(this); }
        }
    }
}
