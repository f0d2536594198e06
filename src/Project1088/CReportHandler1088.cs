/*
 * Report handler that exports a report as PDF or PPT by filling a presentation template through
 * CPresentation. GenerateReport builds the file path under the user export folder, creating the
 * folder if it is absent, and appends the extension for ReportFormat. It then adds an app-name
 * token and writes the file. Any other format returns Success false without writing anything.
 */
using Aspose.Words;
using Aspose.Words.Drawing.Charts;
using Base.Business.Entities;
using Controller;
using Welravia.Library.Utils;
using Aspose.Slides;
using System;
using System.IO;
using Welravia.Web.Utils;

namespace Project1088
{
    [Serializable]
    public class CReportHandler1088 : CReportHandlerBase
    {
        public CReportHandler1088()
        {

        }

        private void setLicensePPT()
        {
            var licensePPT = new Aspose.Slides.License();
            // The license file is read from the license folder under FilePathBase before every
            // export.
            licensePPT.SetLicense(CAppManager.FilePathBase + @"license\Aspose.Slides.lic");
        }


        protected override CExportResult GenerateReport(enCReportExportType reportType)
        {
            CExportResult result = new CExportResult();

            string fileName = GetExportReportFileName();
            // userFileName is the full path on disk, while userFileNameSuffix is the path returned
            // when not exporting to the website path. For example, suffix "u/" and name "report"
            // with PDF give "u/report.pdf".
            string userFileNameSuffix = this.UserExportPathSuffix + fileName;
            String userFileName = "";
            userFileName = UserExportPathBase + fileName;

            if (!System.IO.Directory.Exists(UserExportPathBase))
            {
                Welravia.Web.Utils.CUtils.CreateDirectory(UserExportPathBase);
            }

            enCReportExportType reportExportType = CUtils.ForceValidEnumValue(GetReportField("ReportFormat"), enCReportExportType.None);

            switch (reportExportType)
            {
                case enCReportExportType.PPT:
                    userFileName = userFileName + ".ppt";
                    userFileNameSuffix = userFileNameSuffix + ".ppt";
                    break;
                case enCReportExportType.PDF:
                    userFileName = userFileName + ".pdf";
                    userFileNameSuffix = userFileNameSuffix + ".pdf";
                    break;
                default:
                    break;
            }

            if (reportExportType == enCReportExportType.PDF || reportExportType == enCReportExportType.PPT)
            {
                this.ReportFields.Add("%%APP_NAME%%", CAppManager.AppName);

                this.exportModelReport(reportExportType, userFileName);

                result.Success = true;
                result.ExportDownloadPath = userFileName;

                if (this.IsExportWebsitePath == enCETriState.True)
                {
                    result.ExportDownloadPath = System.IO.Path.GetFileName(result.ExportDownloadPath);
                    result.IsFilePathExport = false;
                }
                else
                {
                    result.ExportDownloadPath = userFileNameSuffix;
                }

                result.IsPrint = (this.IsPrint == enCETriState.True);
            }
            else
            {
                result.Success = false;
                result.ExportDownloadPath = null;
            }

            return result;
        }

        private void exportModelReport(enCReportExportType reportFormat, string path)
        {
            setLicensePPT();
            // The extension is stripped before the path reaches CPresentation, which gets the save
            // format separately: PDF maps to the Slides PDF format and PPT to Ppt.
            CPresentation presentation = new CPresentation(System.IO.Path.ChangeExtension(path, null), TemplatePresentationFilePath, ReportFields, ChartFileLookup, CAppManager.AppName,
                reportFormat == enCReportExportType.PDF ? Aspose.Slides.Export.SaveFormat.Pdf : Aspose.Slides.Export.SaveFormat.Ppt);
            presentation.GenerateFromTemplate();
        }
    }
}
