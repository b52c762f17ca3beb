<%@ Application Language="C#" %>
<script runat="server">
    // Inherits="ASP.global_asax" clashes with the class ASP.NET generates for this file, so the
    // one handler that matters, Application_Error of Global.asax.cs, is wired here.
    void Application_Error(object sender, EventArgs e)
    {
        Utilities.LastError = Server.GetLastError();
    }
</script>
