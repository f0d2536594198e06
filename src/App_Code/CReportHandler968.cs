/*
 * Builds the report export: for the PPT report type it fills a CPresentation from a template, the
 * report fields and the chart lookup, removes one of two alternative slides based on the input
 * mode, and then keeps it as PowerPoint or saves it as PDF according to the ReportFormat field.
 * File names default to a timestamp, and the returned download path is either the bare file name
 * or the user-relative export path, depending on IsExportWebsitePath. Any other report type
 * returns an unsuccessful result with no path.
 */
using System;
using System.Collections.Generic;
using Welravia.Library.Utils;
using Welravia.Web.Utils;
using System.IO;

using Aspose.Slides;
using Base.Business.Entities;

[Serializable]
public class CReportHandler968 : CReportHandlerBase
{
    private const string REPORT_TITLE = "ORKAMBI Budget Impact Model";

    public override string TemplatePresentationFilePath
    {
        get
        {
            // The template is located by base name and accepts either a .ppt or a .pptx extension.
            return GetTemplateFilePath("Template_PresentationReport", new string[] { ".ppt", ".pptx" });
        }
    }

    private void setLicensePPT()
    {
        Aspose.Slides.License license = new Aspose.Slides.License();
        // The license path is relative to the application's base file path; GenerateReport sets it
        // before any presentation is built.
        license.SetLicense(CAppManager.FilePathBase + @"license\Aspose.Slides.lic");
    }

    public override string GetExportReportFileName()
    {
        string exportFilename = ExportFileName;

        if (CLibraryUtils.ForceString(exportFilename) == "")
        {
            // The parts are not zero-padded, so a time of 9:05 contributes "9_5".
            exportFilename = "Export_" + DateTime.Now.Year + "_" + DateTime.Now.Month + "_" + DateTime.Now.Day + "__" + DateTime.Now.Hour + "_" + DateTime.Now.Minute + "_" + DateTime.Now.Second;
        }

        return exportFilename;
    }

    protected override CExportResult GenerateReport(enCReportExportType reportType)
    {
        CExportResult result = new CExportResult();
        string fileName = this.GetExportReportFileName();
        // Holds the user-relative path, while the next line holds the absolute path on disk; both
        // get the same extension later.
        string exportPath = this.UserExportPathSuffix + fileName;
        string exportAbsolutePath = this.UserExportPathBase + fileName;

        if (!Directory.Exists(this.UserExportPathBase))
        {
            Welravia.Web.Utils.CUtils.CreateDirectory(this.UserExportPathBase);
        }

        CPresentation presentation = null;

        setLicensePPT();
        if (reportType == enCReportExportType.PPT)
        {
            presentation = new CPresentation(exportAbsolutePath,
                this.TemplatePresentationFilePath,
                this.ReportFields,
                this.ChartFileLookup,
                REPORT_TITLE);

            presentation.SlideRemoval = new List<int>();

            // Input mode "1" removes slide 10 and any other value removes slide 9, so exactly one
            // of the two alternative slides is kept.
            if(ReportFields["I_InputMode_1"] == "1")
            {
                presentation.SlideRemoval.Add(10);
            }
            else
            {
                presentation.SlideRemoval.Add(9);
            }

            // SlideRemoval has to be filled before this call so that the removals take effect in
            // the generated file.
            presentation.GenerateFromTemplate();

            // An unrecognised or missing ReportFormat falls back to None and therefore takes the
            // PDF branch.
            enCReportExportType paginatedReportFormat = CUtils.ForceValidEnumValue(this.GetReportField("ReportFormat"), enCReportExportType.None);
            if (paginatedReportFormat == enCReportExportType.PPT)
            {
                // The PowerPoint branch only appends the extension that matches the presentation's
                // format; no save call is made here.
                exportAbsolutePath += presentation.ExportFormatType == Aspose.Slides.Export.SaveFormat.Pptx ? ".pptx" : ".ppt";
                exportPath += presentation.ExportFormatType == Aspose.Slides.Export.SaveFormat.Pptx ? ".pptx" : ".ppt";
            }
            else 
            {
                exportAbsolutePath += ".pdf";
                exportPath += ".pdf";
                // have Aspose save the pptx as pdf ...
                presentation.Presentation.SaveToPdf(exportAbsolutePath);
            }

            // Success comes from the presentation itself, not from the PDF save.
            result.Success = presentation.Success;
            result.ExportDownloadPath = exportAbsolutePath;
            // For website exports only the file name is returned and the result is marked as not a
            // file path; otherwise the user-relative path is returned.
            if (IsExportWebsitePath == enCETriState.True)
            {
                result.ExportDownloadPath = Path.GetFileName(result.ExportDownloadPath);
				result.IsFilePathExport = false;
            }
            else
            {
                result.ExportDownloadPath = exportPath;
            }

            return result;
        }

        result.Success = false;
        result.ExportDownloadPath = null;
        return result;

    }


    IEnumerable<string> getKeyDelimitedList(string value)
    {
        // Splits on ';' and drops empty pieces, so "a;;b;" yields "a" and "b".
        return value.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
    }

}
