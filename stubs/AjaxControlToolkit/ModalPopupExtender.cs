// Stand-in for the AjaxControlToolkit library (not served by any package registry here):
// shows its popup panel over the page in the answer to the request on which the server called Show().
using System.Web.UI;

namespace AjaxControlToolkit
{
    public class ModalPopupExtender : Control
    {
        private bool show;

        public string PopupControlID { get; set; }

        public void Show()
        {
            show = true;
        }

        protected override void OnPreRender(System.EventArgs e)
        {
            base.OnPreRender(e);
            if (!show) return;
            Control popup = NamingContainer.FindControl(PopupControlID);
            ScriptManager.RegisterStartupScript(this, GetType(), ClientID, "document.getElementById('" + popup.ClientID + "').style.display='block';", true);
        }
    }
}
