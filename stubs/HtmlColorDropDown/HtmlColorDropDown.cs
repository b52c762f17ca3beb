// Stand-in for the UNLV.IAP.WebControls HtmlColorDropDown control (no package serves it): a drop-down
// of the named HTML colours, each shown in its colour, with the chosen colour's name and #RRGGBB value.
using System;
using System.Drawing;
using System.Web.UI.WebControls;

namespace UNLV.IAP.WebControls
{
    public class HtmlColorDropDown : DropDownList
    {
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            foreach (KnownColor k in Enum.GetValues(typeof(KnownColor)))
            {
                Color c = Color.FromKnownColor(k);
                if (c.IsSystemColor || c.A < 255) continue;
                ListItem item = new ListItem(c.Name, c.Name);
                item.Attributes["style"] = "background-color:" + Hex(c) + (c.GetBrightness() < 0.4 ? ";color:white" : "");
                Items.Add(item);
            }
        }

        public string SelectedColorName
        {
            get { return SelectedValue; }
            set { ListItem item = Items.FindByValue(value ?? ""); if (item != null) SelectedValue = item.Value; }
        }

        public string SelectedColorHexValue
        {
            get { return SelectedValue == "" ? "" : Hex(Color.FromName(SelectedValue)); }
        }

        private static string Hex(Color c)
        {
            return "#" + c.R.ToString("X2") + c.G.ToString("X2") + c.B.ToString("X2");
        }
    }
}
