/*
 * Handles ASP.NET application and session lifecycle events. It forces a garbage collection when
 * the application ends, when a session ends, and when an unhandled error occurs. The error handler
 * first records the server's last exception in Utilities.LastError.
 */
using System;
using System.Web;

namespace ASP
{
    [System.Runtime.CompilerServices.CompilerGlobalScopeAttribute()]
    public class global_asax : System.Web.HttpApplication
    {
        static bool __initialized;

        private void Application_Start(object sender, EventArgs e)
        {
        }

        private void Application_End(object sender, EventArgs e)
        {
            GC.Collect();
            this.Session.Abandon();
        }

        private void Application_Error(object sender, EventArgs e)
        {
            Utilities.LastError = this.Server.GetLastError();
            GC.Collect();
        }

        private void Session_Start(object sender, EventArgs e)
        {
        }

        private void Session_End(object sender, EventArgs e)
        {
            GC.Collect();
        }

        [System.Diagnostics.DebuggerNonUserCode()]
        public global_asax() {
            // Because __initialized is static, the first instance constructed sets it to true, and
            // it stays true for later instances in the same application domain.
            if ((__initialized == false)) {
                __initialized = true;
            }
        }
    }
}
