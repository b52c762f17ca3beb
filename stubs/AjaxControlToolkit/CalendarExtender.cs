// Stand-in for the AjaxControlToolkit library (not served by any package registry here):
// a date popup on the popup button that writes the picked date into the target text box.
using System.Web.UI;

namespace AjaxControlToolkit
{
    public class CalendarExtender : Control
    {
        public string TargetControlID { get; set; }
        public string PopupButtonID { get; set; }
        public string Format { get; set; } = "dd-MMM-yyyy";

        protected override void OnPreRender(System.EventArgs e)
        {
            base.OnPreRender(e);
            Control target = NamingContainer.FindControl(TargetControlID);
            Control button = string.IsNullOrEmpty(PopupButtonID) ? target : NamingContainer.FindControl(PopupButtonID);
            if (!button.Visible) return; // a hidden popup button is not rendered
            string script = "(function(){var t=document.getElementById('" + target.ClientID + "'),b=document.getElementById('" + button.ClientID + "');" +
                "var p=document.createElement('input');p.type='date';p.style.position='absolute';p.style.visibility='hidden';b.parentNode.insertBefore(p,b);" +
                "var m=['Jan','Feb','Mar','Apr','May','Jun','Jul','Aug','Sep','Oct','Nov','Dec'];" +
                "b.onclick=function(){p.showPicker?p.showPicker():p.click();return false;};" +
                "p.onchange=function(){var d=p.value.split('-');if(d.length<3)return;t.value='" + Format + "'.replace('yyyy',d[0])" +
                ".replace('MMM',m[d[1]-1]).replace('MM',d[1]).replace('dd',d[2]);if(t.onchange)t.onchange();};})();";
            ScriptManager.RegisterStartupScript(this, GetType(), ClientID, script, true);
        }
    }
}
