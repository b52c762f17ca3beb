<%@ Application Language="C#" %>
<script runat="server">
    // Inherits="ASP.global_asax" clashes with the class ASP.NET generates for this file, so the
    // one handler that matters, Application_Error of Global.asax.cs, is wired here.
    void Application_Error(object sender, EventArgs e)
    {
        Utilities.LastError = Server.GetLastError();
    }

    // Mono renders a disabled drop-down with the class aspNetDisabled alone, so a browser posts
    // what the code locked. Each gets disabled="disabled", as .NET renders it, once the view
    // state is saved (it is not kept there).
    void Application_PreRequestHandlerExecute(object sender, EventArgs e)
    {
        Page page = Context.Handler as Page;
        if (page != null) page.SaveStateComplete += delegate { DisableLists(page, true); };
    }

    static void DisableLists(Control parent, bool enabled)
    {
        foreach (Control c in parent.Controls)
        {
            WebControl w = c as WebControl;
            bool on = enabled && (w == null || w.Enabled);
            if (!on && c is DropDownList) w.Attributes["disabled"] = "disabled";
            DisableLists(c, on);
        }
    }
</script>
