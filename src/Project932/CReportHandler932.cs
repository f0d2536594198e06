/*
 * Builds a report file from a slide template: it chooses the template by view mode and sets up a
 * presentation builder with layout, font sizes, titles, hospital IDs, analysis types and legend
 * colours, all read from report fields. It then exports the deck and can convert it to PDF with
 * Aspose.Slides. GenerateReport drives the flow: it calls getReportPresentation, which in turn
 * calls configureStyleFields once per styled analysis type and once for the national colour. The
 * static label arrays come in grid and list pairs, and the list variants insert line breaks for
 * narrower cells.
 */
using Welravia.Library.Utils;
using Project1024.Business.Entities;
using Project1024.Business.Entities.Generated;
using Project1024.Service.Client;
using Project1024.Service.Client.Generated;
using Project865.Business.Entities;
using Project932.Business.Entities;
using Project932.Service.Client;
using Project932.Service.Client.Generated;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Wp = Aspose.Slides.Pptx;
using S = Aspose.Slides;
using Zxy.AsposeSlidesExtension.Pptx;
using Zxy.AsposeSlidesExtension;
using Welravia.Web.Utils;
using WebApplication.Base;
using Zxy.AsposeSlidesExtension.Svg;
using System.IO;
namespace Project932
{
    /// <summary>
    /// Report Handler for 932
    /// </summary>
    [Serializable]
    public class CReportHandler932 : CReportHandlerBase
    {
        /// <summary>
        /// The list variant breaks the label onto two lines for the narrower list layout.
        /// </summary>
        public const String EXPORT_LABEL_NATIONAL_AVERAGE_GRID = "National Average";
        public const String EXPORT_LABEL_NATIONAL_AVERAGE_LIST = "National\nAverage";

        #region Constructor(s)
        public CReportHandler932()
        {
        }
        #endregion

        /// <summary>
        /// Read from the "AnalysisExportViewMode" report field, with Grid passed as the fallback
        /// value.
        /// </summary>
        public enCAnalysisResultViewMode932 AnalysisExportViewMode
        {
            get
            {
                return CUtils.ForceValidEnumValue<enCAnalysisResultViewMode932>(GetReportField("AnalysisExportViewMode"), enCAnalysisResultViewMode932.Grid);
            }
        }

        /// <summary>
        /// Only List mode gets "Template_Report_List". Grid, Slides and any other value share
        /// "Template_Report", and both .ppt and .pptx are offered as extensions.
        /// </summary>
        public String ReportTemplatePresentationFilePath
        {
            get
            {
                String templateName = "";
                switch (AnalysisExportViewMode)
                {
                    case enCAnalysisResultViewMode932.Grid:
                        templateName = "Template_Report";
                        break;
                    case enCAnalysisResultViewMode932.List:
                        templateName = "Template_Report_List";
                        break;
                    case enCAnalysisResultViewMode932.Slides:
                        templateName = "Template_Report";
                        break;
                    default:
                        templateName = "Template_Report";
                        break;
                }
                return GetTemplateFilePath(templateName, new string[] { ".ppt", ".pptx" });
            }
        }

        /// <summary>
        /// Keeps two paths in step: userExportFilePath under UserExportPathBase is where files are
        /// written, and exportFullPath under UserExportPathSuffix is returned to callers. Every
        /// extension is appended to both, and exceptions propagate rather than producing a failed
        /// result.
        /// </summary>
        protected override CExportResult GenerateReport(enCReportExportType reportType)
        {
            CExportResult eExportResult = new CExportResult();
            String fileName = GetExportReportFileName();
            String exportFullPath = UserExportPathSuffix + fileName;

            String userExportFilePath = "";
            userExportFilePath = UserExportPathBase + fileName;


            // The export directory must exist before the builder writes into it.
            if (!System.IO.Directory.Exists(UserExportPathBase))
            {
                CUtils.CreateDirectory(UserExportPathBase);
            }

            CPresentationBuilder932 pres = getReportPresentation();

            var reportFormat = CUtils.ForceValidEnumValue<enCReportExportType>(GetReportField("ReportFormat"), enCReportExportType.None);
            // The returned path may carry a different extension than the ".ppt" requested, so
            // later steps check the actual file.
            String path = pres.Export(userExportFilePath + ".ppt");
            // For PDF, an exported file on disk is reloaded and saved as PDF. Otherwise the
            // builder's in-memory presentation is saved directly.
            if (reportFormat == enCReportExportType.PDF)
            {
                if (CLibraryUtils.ForceString(path) != "" && File.Exists(path))
                {
                    try
                    {
                        var p = new Wp.PresentationEx(path);
                        p.Save(userExportFilePath + ".pdf", S.Export.SaveFormat.Pdf);

                        userExportFilePath += ".pdf";
                        exportFullPath += ".pdf";
                    }
                    catch (Exception ex)
                    {
                        throw;
                    }
                }
                else
                {
                    pres.Presentation.Save(userExportFilePath + ".pdf", S.Export.SaveFormat.Pdf);

                    userExportFilePath += ".pdf";
                    exportFullPath += ".pdf";
                }
            }
            else
            {
                // The file's real extension is used. For example, if Export returned
                // "...report.pptx", both paths end in ".pptx". With no file on disk, ".ppt" is
                // assumed.
                if (CLibraryUtils.ForceString(path) != "" && File.Exists(path))
                {
                    string ext = Path.GetExtension(path);
                    userExportFilePath += ext;
                    exportFullPath += ext;
                }
                else
                {
                    userExportFilePath += ".ppt";
                    exportFullPath += ".ppt";
                }

            }
            eExportResult.Success = true;
            eExportResult.ExportDownloadPath = userExportFilePath;

            // For website exports only the file name (for example "report.pdf") is returned and
            // IsFilePathExport is cleared. Otherwise the suffix-relative path replaces the
            // filesystem path.
            if (IsExportWebsitePath == enCETriState.Yes)
            {
                eExportResult.ExportDownloadPath = Path.GetFileName(eExportResult.ExportDownloadPath);
                eExportResult.IsFilePathExport = false;
            }
            else
            {
                eExportResult.ExportDownloadPath = exportFullPath;
            }
            eExportResult.IsPrint = IsPrint == enCETriState.Yes;
            return eExportResult;
        }

        /// <summary>
        /// Creates and fully configures the builder that GenerateReport exports. The builder
        /// receives this handler so it can reach report data while rendering.
        /// </summary>
        private CPresentationBuilder932 getReportPresentation()
        {
            CPresentationBuilder932 pres = new CPresentationBuilder932(this.ReportTemplatePresentationFilePath, CAppManager.FilePathBase + "\\license\\Aspose.Slides.lic");
            pres.ReportHandlerInstance = this;
            pres.LookupChartImageFilePath = ChartFileLookup;

            // List mode starts content nearer the top-left (0.55 cm, 2.22 cm) than the other modes
            // (1.32 cm, 3.2 cm). The content area is 25.4 × 19 cm in both.
            if (AnalysisExportViewMode == enCAnalysisResultViewMode932.List)
            {
                pres.ContentOffsetPosition.X = CPresentationBuilder932.ConvertFromCM(0.55d);
                pres.ContentOffsetPosition.Y = CPresentationBuilder932.ConvertFromCM(2.22d);

                pres.ContentSlideDimension.Width = CPresentationBuilder932.ConvertFromCM(25.4d);
                pres.ContentSlideDimension.Height = CPresentationBuilder932.ConvertFromCM(19d);
            }
            else
            {
                pres.ContentOffsetPosition.X = CPresentationBuilder932.ConvertFromCM(1.32d);
                pres.ContentOffsetPosition.Y = CPresentationBuilder932.ConvertFromCM(3.2d);

                pres.ContentSlideDimension.Width = CPresentationBuilder932.ConvertFromCM(25.4d);
                pres.ContentSlideDimension.Height = CPresentationBuilder932.ConvertFromCM(19d);
            }

            // Maps the builder's size names to point sizes from 10 to 18.
            pres.LookupFontSize.Add(enCSlideTextFontSize10.ExtraSmall, (short)10);
            pres.LookupFontSize.Add(enCSlideTextFontSize10.Small, (short)12);
            pres.LookupFontSize.Add(enCSlideTextFontSize10.Normal, (short)14);
            pres.LookupFontSize.Add(enCSlideTextFontSize10.Medium, (short)16);
            pres.LookupFontSize.Add(enCSlideTextFontSize10.Large, (short)18);

            pres.PresentationDetail.Title = String.Format("{0} - Report", CAppManager.AppName);
            pres.PresentationDetail.Subtitle = String.Format("Time Horizon: {0}", CLibraryUtils.ForceString(GetReportField("TimeHorizon")));
            pres.AnalysisExportViewMode = AnalysisExportViewMode;

            // AnalysisHospitalIDs is pipe-separated. Entries that don't parse, or parse to 0, are
            // dropped and duplicates are kept, so "12|abc||7|7" gives [12, 7, 7].
            String[] hospitalIDs = null;
            List<int> hosIDs = new List<int>();
            hospitalIDs = GetReportField("AnalysisHospitalIDs").Split(new string[] { "|" }, StringSplitOptions.RemoveEmptyEntries);
            if (hospitalIDs != null)
            {
                int retID = 0;
                foreach (String strResultAnalysisType in hospitalIDs)
                {
                    retID = CLibraryUtils.ForceInt(strResultAnalysisType, 0);
                    if (retID != 0)
                    {
                        hosIDs.Add(retID);
                    }
                }
            }

            pres.ScenarioHospitalIDs = hosIDs;

            List<enCEAnalysisType932> anaTypes = new List<enCEAnalysisType932>();
            // Reuses the same array for ScenarioAnalysisTypeIDs. Here duplicates are removed, so
            // "3|3|5" gives the types with values 3 and 5.
            hospitalIDs = GetReportField("ScenarioAnalysisTypeIDs").Split(new string[] { "|" }, StringSplitOptions.RemoveEmptyEntries);

            int iAnalysisId;
            if (hospitalIDs != null)
            {
                foreach (String strResultAnalysisType in hospitalIDs)
                {
                    iAnalysisId = CLibraryUtils.ForceInt(strResultAnalysisType, 0);
                    if (iAnalysisId != 0 && !anaTypes.Contains((enCEAnalysisType932)iAnalysisId))
                    {
                        anaTypes.Add((enCEAnalysisType932)iAnalysisId);
                    }
                }
            }
            pres.ScenarioAnalysisTypes = anaTypes;
            
            // Legend colours are copied for these three analysis types only. The null call adds
            // the national average colour.
            configureStyleFields(pres, enCEAnalysisType932.Monthly_Discharge_Clasification_Medicare_Type);
            configureStyleFields(pres, enCEAnalysisType932.Discharge_Mix_by_Payer);
            configureStyleFields(pres, enCEAnalysisType932.Monthly_Discharge_Mix_by_Payer_Type);
            configureStyleFields(pres, null);
            
            return pres;
        }

        /// <summary>
        /// Copies one analysis type's legend settings, or the national colour when the type is
        /// null, from report fields into the builder's ReportStyleFields. For a type with value 4
        /// and LegendCount_4 = "2", it adds LegendCount_4, LegendColor_4_1 and LegendColor_4_2. A
        /// count of zero adds only the count key.
        /// </summary>
        void configureStyleFields(CPresentationBuilder932 presBuilder, enCEAnalysisType932? analysisType)
        {
            if (analysisType != null && analysisType.HasValue)
            {
                Int32 legendCnt = 0;
                String keyLegendCount = String.Format("LegendCount_{0}", (Int32)analysisType.Value);
                // The doubled braces leave a literal "{0}" placeholder, which the loop fills with
                // the 1-based colour index.
                String keyLegendColor = String.Format("LegendColor_{0}_{{0}}", (Int32)analysisType.Value);
                legendCnt = CLibraryUtils.ForceInt(GetReportField(keyLegendCount));
                presBuilder.ReportStyleFields.Add(keyLegendCount, legendCnt.ToString()); 
                for (Int32 i = 0; i < legendCnt; i++)
                {
                    String keyCount = String.Format(keyLegendColor, (i + 1));
                    presBuilder.ReportStyleFields.Add(keyCount, GetReportField(keyCount, ""));
                
                }
            }
            else
            {
                presBuilder.ReportStyleFields.Add("LegendColor_Nation", GetReportField("LegendColor_Nation"));
            }
        }

        /// <summary>
        /// The grid and list arrays for each category list the same items in the same order (12
        /// disease and 21 operational), so an index means the same category in both views.
        /// </summary>
        public static String[] EXPORT_LABELS_DISCHARGES = new String[] { "Medicare", "Medicaid", "Other" };

        public static String[] EXPORT_LABELS_DISEASE_COST_CATEGORY_GRID = new String[] {
             "Anesthesia", "Cardiology", "Critical Care", "Drugs", "ER", "ESRD", "General Ward",
                        "Laboratory", "Medical Surgical Supplies", "Operating Room", "Other", "Radiology/MRI"
        };

        public static String[] EXPORT_LABELS_DISEASE_COST_CATEGORY_LIST = new String[] {
            "Anesthesia", "Cardiology", "Critical Care", "Drugs", "ER", "ESRD", "General Ward", "Laboratory",
                "Medical\nSurgical\nSupplies", "Operating\nRoom", "Other", "Radiology /\nMRI"
        };

        public static String[] EXPORT_LABELS_OPERATIONAL_COST_CATEGORY_GRID = new String[] {
            "General Care", "Critical Care", "Subprovider", "Long Term Care", "Operating Room", 
            "Observation Beds", "Labor & Delivery", "Nursery", "Anesthesia", "Radiology / Imaging",
            "Cardiac Catheterization", "Laboratory", "Pharmacy", "Drugs", "Renal Dialysis", 
            "Emergency", "Clinics / ASCs", "Medical Supplies", "Implantable Devices", "Other Ancillary", "Other"
        };

        public static String[] EXPORT_LABELS_OPERATIONAL_COST_CATEGORY_LIST = new String[] {
            "General Care", "Critical Care", "Subprovider", "Long \nTerm Care",
                "Operating\nRoom", "Observation\nBeds", "Labor &\nDelivery", "Nursery", "Anesthesia", "Radiology /\nImaging",
                "Cardiac\nCatheterization", "Laboratory", "Pharmacy", "Drugs", "Renal Dialysis", "Emergency", "Clinics / ASCs",
                "Medical\nSupplies", "Implantable\nDevices", "Other Ancillary", "Other"
        };
    }
}
