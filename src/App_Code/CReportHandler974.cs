/*
 * Builds a PowerPoint report from the base handler's template, report fields and chart files.
 * According to the ReportFormat field, it then publishes the report as PPT/PPTX or converts it to
 * PDF. GenerateReport applies the Aspose.Slides license before creating the presentation. The
 * download path it returns is either a bare file name or a user-relative path, depending on
 * IsExportWebsitePath. Any requested type other than PPT comes back unsuccessful with no path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Aspose.Slides;
using Aspose.Slides.Export;
using System.Drawing;
using Welravia.Library.Utils;
using Project974.Business.Entities;
using Project974.Service.Client;
using System.Xml.XPath;
using System.Xml.Xsl;
using Welravia.Web.Utils;


/// <summary>
/// CReportHandler974 class to handle report operations for project 974.
/// </summary>
[Serializable]
public class CReportHandler974 : CReportHandlerBase {
    private const string REPORT_TITLE = "Teflaro Drug Acquisition Cost Calculator";

    public override string TemplatePresentationFilePath
    {
        get
        {
            // Looks up the template named Template_PresentationReport with a .ppt or .pptx
            // extension.
            return GetTemplateFilePath("Template_PresentationReport", new string[] { ".ppt", ".pptx" });
        }
    }

    private void setLicensePPT() {
        Aspose.Slides.License lic = new Aspose.Slides.License();
        lic.SetLicense(CAppManager.FilePathBase + "license\\Aspose.Slides.lic");
    }


    /// <summary>
    /// Without a preset name, the current time parts are joined without zero padding; example:
    /// 9:05:03 ends the name with "__9_5_3".
    /// </summary>
    public override string GetExportReportFileName() {

        string exportFileName = ExportFileName;
        if (CLibraryUtils.ForceString(exportFileName) == "") {

            exportFileName = string.Format("Export_{0}_{1}_{2}__{3}_{4}_{5}",
                                            DateTime.Now.Year,
                                            DateTime.Now.Month,
                                            DateTime.Now.Day,
                                            DateTime.Now.Hour,
                                            DateTime.Now.Minute,
                                            DateTime.Now.Second);

        }

        return exportFileName;
    }

    protected override CExportResult GenerateReport(enCReportExportType reportType) {

        // Prepare export file destination
        CExportResult rtn = new CExportResult();

        // The suffix path is relative to the user's export area, and the base path is its full
        // location; both get the same extension below.
        string strExportFileName = GetExportReportFileName();
        string strExportFilePathSuffix = UserExportPathSuffix + strExportFileName;
        string strExportFilePath = UserExportPathBase + strExportFileName;

        if (!Directory.Exists(UserExportPathBase)) {
            CUtils.CreateDirectory(UserExportPathBase);
        }


        CPresentation pptDocument = null;
        setLicensePPT();

        if (reportType == enCReportExportType.PPT) {

            #region Power Point Report
            pptDocument = new CPresentation(strExportFilePath,
                                    TemplatePresentationFilePath,
                                    ReportFields,
                                    ChartFileLookup,
                                    REPORT_TITLE);

            // Must run before saving or converting, because the constructor no longer fills the
            // presentation.
            pptDocument.GenerateFromTemplate();  // based on new requirements GenerateFromTemplate is no longer called in the constructor

            // The ReportFormat field, not reportType, picks the output. PPT keeps the
            // presentation's own format, and any other or missing value produces a PDF.
            enCReportExportType eType = CUtils.ForceValidEnumValue<enCReportExportType>(GetReportField("ReportFormat"), enCReportExportType.None);
            if (eType == enCReportExportType.PPT) {
                // publish
                strExportFilePath += pptDocument.ExportFormatType == SaveFormat.Pptx ? ".pptx" : ".ppt";
                strExportFilePathSuffix += pptDocument.ExportFormatType == SaveFormat.Pptx ? ".pptx" : ".ppt";
            }
            else {
                // convert to PDF and publish
                strExportFilePath += ".pdf";
                strExportFilePathSuffix += ".pdf";
                pptDocument.Presentation.SaveToPdf(strExportFilePath);
            }

            rtn.Success = pptDocument.Success;
            rtn.ExportDownloadPath = strExportFilePath;

            // For website exports only the file name is returned and IsFilePathExport is cleared;
            // otherwise the user-relative suffix path is returned.
            if (this.IsExportWebsitePath == enCETriState.Yes) {
                rtn.ExportDownloadPath = Path.GetFileName(rtn.ExportDownloadPath);
                rtn.IsFilePathExport = false;
            }
            else {
                rtn.ExportDownloadPath = strExportFilePathSuffix;
            }
            #endregion

            return rtn;
        }
        else {
            rtn.Success = false;
            rtn.ExportDownloadPath = null;
            return rtn;
        }


    }


    private IEnumerable<string> getKeyDelimitedList(string value) {
        string[] values = value.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);

        return values;
        
    }



}
