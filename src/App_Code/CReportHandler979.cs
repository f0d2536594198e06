/*
 * Produces this project's downloadable presentation report from a PowerPoint template using
 * Aspose.Slides. GenerateReport loads the license and fills the template through CPresentation
 * with the report fields and chart lookup. It then either keeps the presentation format or saves a
 * PDF, depending on the ReportFormat field. Template paths come from GetTemplateFilePath, which is
 * given the file extensions it may accept.
 */
using Aspose.Slides;
using Aspose.Slides.Export;
using Welravia.Library.Utils;
using Welravia.Web.Utils;
using System;
using System.IO;

/// <summary>
/// Summary description for CReportHandler979
/// </summary>
[Serializable]
public class CReportHandler979 : CReportHandlerBase
{
    #region constants

    private const string REPORT_TITLE = "Budget Impact Model";

    #endregion constants

    #region properties

    public enCExportTemplateType10 ExportTemplateType
    {
        get
        {
            // Falls back to None when the stored field does not parse to a defined value of the
            // enum.
            var ret = CUtils.ForceValidEnumValue<enCExportTemplateType10>(GetReportField("ExportTemplateType"), enCExportTemplateType10.None);

            return ret;
        }
    }

    public override string TemplatePresentationFilePath
    {
        get
        {
            return GetTemplateFilePath("Template_PresentationReport", new string[] { ".ppt", ".pptx" });
        }
    }

    public override string TemplateWordFilePath
    {
        get
        {
            return GetTemplateFilePath("Template_ModelReport", new string[] { ".doc", ".docx" });
        }
    }

    #endregion properties
    private void setLicensePPT()
    {
        Aspose.Slides.License license = new Aspose.Slides.License();
        // The path is built by plain concatenation, so FilePathBase has to end with a directory
        // separator for the license file to be found.
        license.SetLicense(CAppManager.FilePathBase + @"license\Aspose.Slides.lic");
    }
    protected override CExportResult GenerateReport(enCReportExportType reportType)
    {
        CExportResult Result = new CExportResult();
        var exportFileName = GetExportReportFileName();
        // The suffix form and the full path share the same base name, and both get the same
        // extension once the output format is known; for example, name Report1 with a PDF result
        // ends in Report1.pdf.
        var exportFilePathSuffix = String.Concat(this.UserExportPathSuffix, exportFileName);
        var exportFilePath = String.Concat(this.UserExportPathBase, exportFileName);

        if(!Directory.Exists(this.UserExportPathBase))
            Welravia.Web.Utils.CUtils.CreateDirectory(this.UserExportPathBase);

        CPresentation pres = null;
        // The license is applied before CPresentation opens the template, so Aspose.Slides runs
        // with it already loaded.
        setLicensePPT();
        if(reportType == enCReportExportType.PPT)
        {
            pres = new CPresentation(exportFilePath
                                        , this.TemplatePresentationFilePath
                                        , this.ReportFields
                                        , this.ChartFileLookup
                                        , REPORT_TITLE
           );

            pres.GenerateFromTemplate();
            enCReportExportType reportFormatType = CUtils.ForceValidEnumValue<enCReportExportType>(GetReportField("ReportFormat"), enCReportExportType.None);

            // The report type selects this presentation pipeline, while the ReportFormat field
            // selects the output file. PPT keeps an extension matching pres.ExportFormatType
            // (.pptx for Pptx, .ppt otherwise), and any other value, None included, produces a
            // PDF.
            if(reportFormatType == enCReportExportType.PPT)
            {
                exportFilePath += pres.ExportFormatType == SaveFormat.Pptx ? ".pptx" : ".ppt";
                exportFilePathSuffix += pres.ExportFormatType == SaveFormat.Pptx ? ".pptx" : ".ppt";
            }
            else
            {
                exportFilePath += ".pdf";
                exportFilePathSuffix += ".pdf";
                pres.Presentation.SaveToPdf(exportFilePath);
            }

            Result.Success = pres.Success;
            Result.ExportDownloadPath = exportFilePath;

            // For exports under the website path, only the bare file name is returned and
            // IsFilePathExport is cleared; otherwise the user-relative suffix path is returned.
            if(this.IsExportWebsitePath == enCETriState.True)
            {
                Result.ExportDownloadPath = System.IO.Path.GetFileName(Result.ExportDownloadPath);
                Result.IsFilePathExport = false;
            }
            else
            {
                Result.ExportDownloadPath = exportFilePathSuffix;
            }

            return Result;

        }
        else
        {
            // Any report type other than PPT is reported as unsuccessful with no download path.
            Result.Success = false;
            Result.ExportDownloadPath = null;
            return Result;
        }
    }
}
