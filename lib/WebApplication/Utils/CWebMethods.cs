namespace WebApplication.Utils
{
    /// <summary>
    /// Names of the web methods that export a report in a given format (see CAttributeReportExportType).
    /// </summary>
    public static class CWebMethods
    {
        public const string WEB_METHOD_EXPORT_PDF = "EditorExportPDF";

        public const string WEB_METHOD_EXPORT_PPT = "EditorExportPPT";
    }
}
