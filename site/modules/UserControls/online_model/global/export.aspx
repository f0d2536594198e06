<%@ Page Language="C#" Inherits="BasePage" %>
<script runat="server">
    // The export page (wsShell.ExportURL): the project's report handler reads the posted form (ReportExportType,
    // ReportFileName, ChartIDs, FieldIDs, ...), builds the file and the browser is sent to its download.
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsLoggedIn)
        {
            return;   // BasePage has sent the visitor to the login page
        }
        CReportHandlerBase handler = ProjectHandler.GetReportHandlerInstance();
        handler.Populate(Request);
        CExportResult result = handler.Generate();
        if (!result.Success)
        {
            Response.StatusCode = 500;
            Response.Write("The export failed.");
            return;
        }
        string basePath = handler.IsExportWebsitePath == Welravia.Library.Utils.enCETriState.Yes ? CAppManager.WebsitePathBase : CAppManager.ProjectFilePathBase;
        GoToURL(ConstructDownloadFileURL(basePath + result.ExportDownloadPath, handler.ExportFileName), false);
    }
</script>
