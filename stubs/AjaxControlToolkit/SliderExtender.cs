// Stand-in for the AjaxControlToolkit library (not served by any package registry here):
// a slider in place of the target text box, showing its value in the bound control.
using System.Web.UI;

namespace AjaxControlToolkit
{
    /// <summary>
    /// Needs no ScriptManager on the page, unlike the toolkit's extenders, which throw without one.
    /// </summary>
    public class SliderExtender : Control
    {
        public string TargetControlID { get; set; }
        public string BoundControlID { get; set; }
        public double Minimum { get; set; }
        public double Maximum { get; set; } = 100;
        public int Steps { get; set; }

        protected override void OnPreRender(System.EventArgs e)
        {
            base.OnPreRender(e);
            Control target = NamingContainer.FindControl(TargetControlID);
            Control bound = string.IsNullOrEmpty(BoundControlID) ? null : NamingContainer.FindControl(BoundControlID);
            double step = Steps > 1 ? (Maximum - Minimum) / (Steps - 1) : 1;
            string script = "(function(){var t=document.getElementById('" + target.ClientID + "');var b=" +
                (bound == null ? "null" : "document.getElementById('" + bound.ClientID + "')") +
                ";var r=document.createElement('input');r.type='range';r.min=" + Minimum + ";r.max=" + Maximum + ";r.step=" + step +
                ";r.value=t.value||" + Minimum + ";t.style.display='none';t.parentNode.insertBefore(r,t);" +
                "function s(){t.value=r.value;if(b){if('value' in b&&b.tagName=='INPUT')b.value=r.value;else b.innerHTML=r.value;}}" +
                "r.oninput=s;r.onchange=function(){s();if(t.onchange)t.onchange();};s();})();";
            ScriptManager.RegisterStartupScript(this, GetType(), ClientID, script, true);
        }
    }
}
