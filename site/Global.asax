<%@ Application Language="C#" %>
<script runat="server">
    // The project handler is created once, at start (CAppManager.ProjectHandler), and told that the application is up.
    void Application_Start(object sender, EventArgs e)
    {
        CAppManager.ProjectHandler.OnApplicationStartUp();
    }

    // A session that ends (logout or time-out) leaves the active sessions list.
    void Session_End(object sender, EventArgs e)
    {
        CAppManager.ActiveSessions.RemoveItem(Session);
    }
</script>
