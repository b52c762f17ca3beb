/*
 * Backs a page with a slider extender, text box and label, and exposes a static web method that
 * builds a command by name, runs it on the given data and returns the result with the
 * caller-supplied target method name.
 */
#pragma warning disable 1591

using System;
using System.IO;
using System.Web;
using System.Web.Caching;
using System.Web.SessionState;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.Services;

public class App_Admin_Defaulttest : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState {
    
    protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
    
    protected global::AjaxControlToolkit.ToolkitScriptManager MainSM;
    
    protected global::AjaxControlToolkit.SliderExtender seUpdateSpeed;
    
    protected global::System.Web.UI.WebControls.TextBox tbSlider;
    
    protected global::System.Web.UI.WebControls.Label lblSlider;
    
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    
    protected void Page_Load(object sender, EventArgs e) {
    }
    
    [global::System.Web.Services.WebMethod()]
    public static object[] ExecuteCommand(string commandName, string targetMethod, object data) {
        try {
            // Element 0 holds the command's result and element 1 echoes targetMethod unchanged.
            return new object[] {
                    global::LoadingScript.Command.Create(commandName).Execute(data), targetMethod};
        }
        catch {
            // Rethrows the original exception with its stack trace intact.
            throw;
        }
    }
}

#pragma warning restore 1591
