// Stand-in for the AjaxControlToolkit library (not served by any package registry here):
// only the members the pages and their markup use.
using System.Web.UI;

namespace AjaxControlToolkit
{
    /// <summary>The toolkit's script manager; Mono's own ScriptManager does the work.</summary>
    public class ToolkitScriptManager : ScriptManager
    {
    }
}
