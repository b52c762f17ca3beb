// Stand-in for the HtmlColorDropDown web control (a sample control with no package): a drop-down
// list of the named web colours, chosen by name, that gives the chosen colour as #RRGGBB.
using System.Drawing;
using System.Web.UI.WebControls;

namespace UNLV.IAP.WebControls
{
    public class HtmlColorDropDown : DropDownList
    {
        public HtmlColorDropDown()
        {
            foreach (KnownColor k in System.Enum.GetValues(typeof(KnownColor)))
            {
                Color c = Color.FromKnownColor(k);
                if (!c.IsSystemColor && c.A == 255) Items.Add(new ListItem(c.Name, c.Name));
            }
        }

        public string SelectedColorName
        {
            get { return SelectedValue; }
            set { ListItem i = Items.FindByValue(value ?? ""); if (i != null) SelectedValue = i.Value; }
        }

        public string SelectedColorHexValue
        {
            get { Color c = Color.FromName(SelectedValue); return "#" + c.R.ToString("X2") + c.G.ToString("X2") + c.B.ToString("X2"); }
        }
    }
}
