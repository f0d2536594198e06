<%@ Page Language="C#" %>
<script runat="server">
    // Stand-in for the extension exporter site (CAppManager.ExtensionExporterSiteURL, by default {SiteURL}exporter/):
    // a separate PowerPoint renderer, with the handler classes that ProjectExporterHandlerClass names, that is not in the
    // first commit and is not rebuilt. CPluginEditorController.ConstructExtensionExportURL sends the action in the query
    // and ext_export_output_params as the form; the renderer writes its slides through Aspose.Slides, so, as
    // CPresentationV2.Export does, it sets the licence first, and every request stops at that check here.
    protected void Page_Load(object sender, EventArgs e)
    {
        new EditorExporter.CPresentationV2().SetLicense();
    }
</script>
