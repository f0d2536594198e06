/*
 * Generates this project's presentation report from a template with Aspose.Slides. Populate adds a
 * chart legend SVG chosen by a form field, and GetExportReportFileName supplies a timestamped
 * default name. GenerateReport marks one of two tagged input slides for removal, fills the
 * template, and writes PowerPoint or PDF output.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Services;
using CalculationEngine;
using Aspose.Slides;
using Welravia.Library.Utils;
using System.IO;
using Welravia.Web.Utils;
using Base.Business.Entities;
using System.Collections;
using Aspose.Slides.Export;

namespace Project1047
{
    [Serializable]
    public class CReportHandler1047 : CReportHandlerBase
    {
        #region constants

        private const string REPORT_TITLE = "Contoso Portfolio Budget Impact Model";

        #endregion constants

        #region properties

        public override string TemplatePresentationFilePath
        {
            get
            {
                return GetTemplateFilePath("Template_PresentationReport", new string[] { ".ppt", ".pptx" });
            }
        }

        #endregion properties
        private void setLicensePPT()
        {
            Aspose.Slides.License license = new Aspose.Slides.License();
            license.SetLicense(CAppManager.FilePathBase + @"license\Aspose.Slides.lic");
        }
        public override void Populate(System.Web.HttpRequest request)
        {
            base.Populate(request);

            // A value of "1" keeps the chart_legend template; any other value switches to
            // chart_legend_soc.
            string comparisonSetting = CLibraryUtils.ForceString(request.Form["I_MarketComparison_1"]);
            string svgFile = GetTemplateFilePath("chart_legend", new string[] { ".svg", ".b64" });
            if(comparisonSetting != "1")
            {
                svgFile = GetTemplateFilePath("chart_legend_soc", new string[] { ".svg", ".b64" });
            }

            // An empty path means no template was found and no legend is added; otherwise the same
            // text is stored under both legend chart keys.
            if(!String.IsNullOrEmpty(svgFile))
            {
                var legendFile = System.IO.File.ReadAllText(svgFile);
                this.ChartSVG.Add("Chart_Analysis_Legend_1", legendFile);
                this.ChartSVG.Add("Chart_Analysis_Legend_2", legendFile);
            }
        }

        public override string GetExportReportFileName()
        {
            var ret = this.ExportFileName;
            // Without an explicit name, the current local time is used without zero padding; for
            // example, month 3, day 7 at 14:05:09 gives Export_{year}_3_7__14_5_9.
            if(CLibraryUtils.ForceString(ret) == "")
            {
                ret = String.Format("Export_{0}_{1}_{2}__{3}_{4}_{5}"
                                         , DateTime.Now.Year
                                         , DateTime.Now.Month
                                         , DateTime.Now.Day
                                         , DateTime.Now.Hour
                                         , DateTime.Now.Minute
                                         , DateTime.Now.Second
               );
            }
            return ret;
        }

        protected override CExportResult GenerateReport(enCReportExportType reportType)
        {
            CExportResult Result = new CExportResult();
            var exportFileName = GetExportReportFileName();
            var exportFilePathSuffix = String.Concat(this.UserExportPathSuffix, exportFileName);
            // Both paths share the base name and get the same extension once the format is chosen.
            var exportFilePath = String.Concat(this.UserExportPathBase, exportFileName);

            if(!Directory.Exists(this.UserExportPathBase))
                Welravia.Web.Utils.CUtils.CreateDirectory(this.UserExportPathBase);

            CPresentation pres = null;
            // The license is applied before CPresentation opens the template.
            setLicensePPT();
            if(reportType == enCReportExportType.PPT)
            {
                pres = new CPresentation(exportFilePath
                                            , this.TemplatePresentationFilePath
                                            , this.ReportFields
                                            , this.ChartFileLookup
                                            , REPORT_TITLE
               );
                #region conditionally Delete input slide(s)

                // The notes scan stops once both tagged slides are found, and a tag that never
                // appears leaves its index at -1.
                pres.SlideRemoval = new List<int>();
                var directInput_ON_SlideIndex = -1;
                var directInput_OFF_SlideIndex = -1;
                foreach(Aspose.Slides.Slide slide in pres.Presentation.Slides)
                {
                    if(slide.Notes != null)
                    {
                        var notesString = CLibraryUtils.ForceString(slide.Notes.Text);
                        if(notesString == "%%TOKEN_CONDITIONAL_INPUT_DIRECT_INPUT_OFF%%")
                        {
                            directInput_OFF_SlideIndex = slide.SlidePosition - 1;//minus one for slide removal, this is because the positions start at one, but the removal is zero index
                        }
                        else if(notesString == "%%TOKEN_CONDITIONAL_INPUT_DIRECT_INPUT_ON%%")
                        {
                            directInput_ON_SlideIndex = slide.SlidePosition - 1;//minus one for slide removal, this is because the positions start at one, but the removal is zero index
                        }

                        if(directInput_ON_SlideIndex > -1 && directInput_OFF_SlideIndex > -1) //default found slides, so we can move on
                            break;
                    }
                }

                // Exactly one slide is queued. When DirectInput_Value is "1", the slide tagged _ON
                // is removed, otherwise the slide tagged _OFF, and -1 is queued if that tag was
                // not found.
                pres.SlideRemoval.Add(
                    this.ReportFields["DirectInput_Value"] == "1" ? directInput_ON_SlideIndex : directInput_OFF_SlideIndex
                ); //because we can reverse it here

                #endregion conditionally Delete input slide(s)

                // SlideRemoval is filled before the template is generated.
                pres.GenerateFromTemplate();

                enCReportExportType reportFormatType = CUtils.ForceValidEnumValue<enCReportExportType>(GetReportField("ReportFormat"), enCReportExportType.None);
                // A ReportFormat of PPT keeps the presentation format (.pptx for Pptx, .ppt
                // otherwise); any other value saves a PDF copy here.
                if(reportFormatType == enCReportExportType.PPT)
                {
                    exportFilePath += pres.ExportFormatType == SaveFormat.Pptx ? ".pptx" : ".ppt";
                    exportFilePathSuffix += pres.ExportFormatType == SaveFormat.Pptx ? ".pptx" : ".ppt";
                }
                else
                {
                    exportFilePath += ".pdf";
                    exportFilePathSuffix += ".pdf";
                    pres.Presentation.Save(exportFilePath, SaveFormat.Pdf);
                }

                Result.Success = pres.Success;
                Result.ExportDownloadPath = exportFilePath;

                // Website exports return just the file name and clear IsFilePathExport; other
                // exports return the user-relative suffix path.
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
                // Only the PPT report type is handled; other types return an unsuccessful result
                // with no path.
                Result.Success = false;
                Result.ExportDownloadPath = null;
                return Result;
            }
        }

        private IEnumerable<string> getKeyDelimitedList(string value)
        {
            return value.Split(new char[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries);
        }
    }
}
