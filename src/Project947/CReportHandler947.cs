/*
 * Produces downloadable report files from settings held in report fields, choosing what to build
 * from the ExportTemplateType field. GenerateReport sends each template type to its own generator:
 * a dashboard submission sheet, engagement plan slides (saved as PowerPoint or PDF), an engagement
 * plan Word report, a multi-sheet site statistics workbook, a stakeholder engagement plan DOCX
 * built from metadata-driven property lists, or a user summary sheet. Any type not matched falls
 * through to merging per-subsection slide decks and recording export statistics. Every branch
 * writes under UserExportPathBase and fills a CExportResult; when IsExportWebsitePath is True the
 * download path is reduced to a bare file name, otherwise it is relative to UserExportPathSuffix.
 * The nested helper and renderer classes wrap an Aspose.Words DocumentBuilder, and the renderers
 * draw stakeholder files, legacy maps and category badges inside the DOCX report.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.IO;
using System.Reflection;
using System.Drawing;

using HtmlAgilityPack;
using SpreadsheetGear;
using Aspose.Slides;
using Aspose.Slides.Pptx;
using Welravia.Library.Utils;
using Project947.Business.Entities;
using Project947.Service.Client;
using Project947.Business.Service.Utils;
using Welravia.Web.Utils;
using Project947.Service.Client.Utils;
using Business = Base.Business;

using Aspose.Words;
using Aspose.Words.Drawing;
using Aspose.Words.Tables;
using Welravia.Library;

using Project947.Data.DataAccess;
using Base.Service.Client;
using Project947.Business.Service;
using Project947.Business.Entities.Generated;
using Project947.Business.Service.Bases;

using Project947.Service.Client.Generated;
using Base.Business.Service;
using Base.Business.Service.Utils;
using System.Drawing.Imaging;

namespace Project947
{
    /// <summary>
    /// Report handler for this project. Most properties read their value from GetReportField on
    /// each access, so they follow whatever report fields are set when the export runs; only the
    /// column selection is cached on the instance.
    /// </summary>
    [Serializable()]
    public class CReportHandler947 : CReportHandlerBase
    {
        /// <summary>
        /// GenerateEngagementPlanReport writes its field keys as literal strings starting with this
        /// same text, but it uses this constant to check for badge keys. If the value changes,
        /// those literals must change with it, or every badge picture will be treated as absent and
        /// removed.
        /// </summary>
        public const string PREFIX_FIELD_ENGAGEMENT_PLAN_REPORT = "EngagementPlan_";

        /// <summary>
        /// Backing field for ExportSelectionSubmissionColumns. It is null until the first read and
        /// never reset, so later changes to the ColumnSelectionListJSON field have no effect on
        /// this instance.
        /// </summary>
        private List<CSubmissionDashboardColumn947> m_exportSelectionSubmissionColumns;

        /// <summary>
        /// Gives the dashboard columns the user picked, parsed once from JSON. A missing field, an
        /// empty string or JSON that deserializes to null all produce an empty list, never null. An
        /// empty list means GenerateDashboardListViewReport skips the submission query and writes
        /// no header styling.
        /// </summary>
        protected List<CSubmissionDashboardColumn947> ExportSelectionSubmissionColumns
        {
            get
            {
                if (m_exportSelectionSubmissionColumns == null)
                {
                    string json = CLibraryUtils.ForceString(GetReportField("ColumnSelectionListJSON"));
                    // Only non-empty text is handed to the deserializer. The null check that
                    // follows also covers JSON that parses to null.
                    if (json != "")
                    {
                        m_exportSelectionSubmissionColumns = CEntitiesRenderer.DeserializeJSON<List<CSubmissionDashboardColumn947>>(json);
                    }
                    if (m_exportSelectionSubmissionColumns == null)
                    {
                        m_exportSelectionSubmissionColumns = new List<CSubmissionDashboardColumn947>();
                    }
                }
                return m_exportSelectionSubmissionColumns;
            }
        }

        /// <summary>
        /// Every construction registers the Aspose.Slides license again before any presentation
        /// work. This lets the PowerPoint branches of GenerateReport run in the same request
        /// without a separate setup step.
        /// </summary>
        public CReportHandler947()
        {
            SetLicensePPT();
        }

        /// <summary>
        /// Hard cast of the application-wide project handler. If CAppManager.ProjectHandler is some
        /// other type, this throws InvalidCastException, and that affects IsDemoMode, the
        /// stylesheet tokens and the metadata lookups that depend on it.
        /// </summary>
        public CProjectHandler947 ProjectHandler
        {
            get { return (CProjectHandler947)CAppManager.ProjectHandler; }
        }

        /// <summary>
        /// Parsed fresh from the ExportTemplateType report field on each access. Missing or invalid
        /// values become None, and None matches no explicit branch in GenerateReport, so it runs
        /// the default slide-merge export.
        /// </summary>
        public enCExportTemplateType947 ExportTemplateType
        {
            get
            {
                enCExportTemplateType947 templateType = CUtils.ForceValidEnumValue<enCExportTemplateType947>(GetReportField("ExportTemplateType"), enCExportTemplateType947.None);
                return templateType;
            }
        }

        public bool IsDemoMode
        {
            get { return ProjectHandler.IsDemoMode; }
        }

        /// <summary>
        /// Demo mode swaps in a separate template name. Both the old and new Excel extensions are
        /// accepted when the base class resolves the file.
        /// </summary>
        public string DashboardListViewExcelTemplateFilePath
        {
            get { return base.GetTemplateFilePath(IsDemoMode ? "Template_DashboardListView_demo" : "Template_DashboardListView", new string[] { ".xls", ".xlsx" }); }
        }

        /// <summary>
        /// Returns a path only outside demo mode. In demo mode CPresentation receives null as its
        /// template path.
        /// </summary>
        public string EngagementPlanReportTemplateFilePath
        {
            get
            {
                if (!IsDemoMode)
                {
                    return base.GetTemplateFilePath("Template_EngagementPlanReport", new string[] { ".ppt", ".pptx" });
                }
                return null;
            }
        }

        /// <summary>
        /// Same demo-mode rule as the PowerPoint template: in demo mode no Word template path is
        /// given to the CWord used by GenerateEngagementPlansWordReport.
        /// </summary>
        public string EngagementPlanWordReportTemplateFilePath
        {
            get
            {
                if (!IsDemoMode)
                {
                    return base.GetTemplateFilePath("Template_EngagementPlanWordReport", new string[] { ".doc", ".docx" });
                }
                return null;
            }
        }

        public string SiteStatsExcelTemplateFilePath
        {
            get { return base.GetTemplateFilePath("Template_SiteStats", new string[] { ".xls", ".xlsx" }); }
        }

        /// <summary>
        /// Override used by the base handler. It resolves the same template name as
        /// EngagementPlanWordReportTemplateFilePath but does not check demo mode.
        /// </summary>
        public override string TemplateWordFilePath
        {
            get { return GetTemplateFilePath("Template_EngagementPlanWordReport", new string[] { ".doc", ".docx" }); }
        }

        /// <summary>
        /// The license file path is built by plain string concatenation, so
        /// CAppManager.FilePathBase must already end with a directory separator.
        /// </summary>
        public static void SetLicensePPT()
        {
            Aspose.Slides.License license = new Aspose.Slides.License();
            license.SetLicense(CAppManager.FilePathBase + "license\\Aspose.Slides.lic");
        }

        /// <summary>
        /// Returns a base name with no extension; GenerateReport appends the extension that matches
        /// each format. The StakeholderEngagementPlan type always replaces ExportFileName with a
        /// date-stamped name whose month and day are zero-padded, so month 3 becomes "03". The
        /// fallback name, used when the result is still empty, does not pad its parts, so 9:05:07
        /// becomes "9_5_7". A double underscore separates its date part from its time part.
        /// </summary>
        public override string GetExportReportFileName()
        {
            string fileName = ExportFileName;
            if (ExportTemplateType == enCExportTemplateType947.StakeholderEngagementPlan)
            {
                DateTime now = DateTime.Now;
                fileName = string.Format("Engagement Plan Report_{0}_{1}_{2}", now.Year, now.Month.ToString("00"), now.Day.ToString("00"));
            }
            if (CLibraryUtils.ForceString(fileName) == "")
            {
                fileName = string.Format("Export_{0}_{1}_{2}__{3}_{4}_{5}", DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second);
            }
            return fileName;
        }

        /// <summary>
        /// filePath is the absolute location on disk and downloadPath the user-relative one; both
        /// start without an extension, and each branch appends its own. The branches are checked in
        /// order, and the controller export mode wins over any template type.
        /// </summary>
        protected override CExportResult GenerateReport(enCReportExportType reportType)
        {
            CExportResult result = new CExportResult();
            string fileName = GetExportReportFileName();
            string downloadPath = UserExportPathSuffix + fileName;
            string filePath = UserExportPathBase + fileName;

            // In controller export mode the base implementation builds the whole result, and the
            // template type is never read.
            if (IsControllerExportMode)
            {
                result = base.GenerateReport(reportType);
            }
            else if (ExportTemplateType == enCExportTemplateType947.DashboardListView)
            {
                // The generator gets the bare name and exports from it. The result path here
                // assumes the written file ends in ".xls".
                GenerateDashboardListViewReport(fileName);
                filePath += ".xls";
                downloadPath += ".xls";
                result.Success = true;
                result.ExportDownloadPath = filePath;
                // When IsExportWebsitePath is True, the result carries only the file name and
                // IsFilePathExport is cleared. Otherwise it carries the path relative to the
                // user's export folder. The other branches repeat this same rule.
                if (IsExportWebsitePath == enCETriState.True)
                {
                    result.ExportDownloadPath = Path.GetFileName(result.ExportDownloadPath);
                    result.IsFilePathExport = false;
                }
                else
                {
                    result.ExportDownloadPath = downloadPath;
                }
                // The print flag comes straight from the IsPrint report field; only an explicit
                // True turns it on.
                result.IsPrint = IsPrint == enCETriState.True;
            }
            else if (ExportTemplateType == enCExportTemplateType947.EngagementPlanReport)
            {
                // The presentation is already filled from its template when it returns. Only the
                // output format is decided here.
                CPresentation presentation = GenerateEngagementPlansReport(filePath);
                enCReportExportType format = CUtils.ForceValidEnumValue<enCReportExportType>(GetReportField("ReportFormat"), enCReportExportType.None);
                // For PPT only the extension is chosen, from the presentation's ExportFormatType,
                // so it matches the format the presentation reports. Any other format, including
                // None, goes down the PDF path, where the file is saved explicitly.
                if (format == enCReportExportType.PPT)
                {
                    filePath += presentation.ExportFormatType == Aspose.Slides.Export.SaveFormat.Pptx ? ".pptx" : ".ppt";
                    downloadPath += presentation.ExportFormatType == Aspose.Slides.Export.SaveFormat.Pptx ? ".pptx" : ".ppt";
                }
                else
                {
                    filePath += ".pdf";
                    downloadPath += ".pdf";
                    presentation.Presentation.SaveToPdf(filePath);
                }
                // Success mirrors what CPresentation reports rather than being forced to true as
                // in the other branches.
                result.Success = presentation.Success;
                result.ExportDownloadPath = filePath;
                if (IsExportWebsitePath == enCETriState.True)
                {
                    result.ExportDownloadPath = Path.GetFileName(result.ExportDownloadPath);
                    result.IsFilePathExport = false;
                }
                else
                {
                    result.ExportDownloadPath = downloadPath;
                }
            }
            else if (ExportTemplateType == enCExportTemplateType947.EngagementPlanWordReport)
            {
                // The CWord is passed through a CExportBase variable because
                // ConfigureExportInstance takes its argument by ref as the base type. Export then
                // returns the real file name, including the extension it chose from
                // ExportFormatType.
                CWord word = GenerateEngagementPlansWordReport(filePath);
                CExportBase exportInstance = word;
                ConfigureExportInstance(ref exportInstance);
                string exportedFileName = word.Export(GetExportReportFileName(), true);
                result.ExportDownloadPath = UserExportPathSuffix + exportedFileName;
                result.Success = true;
                if (IsExportWebsitePath == enCETriState.True)
                {
                    result.ExportDownloadPath = Path.GetFileName(result.ExportDownloadPath);
                    result.IsFilePathExport = false;
                }
                else
                {
                    result.ExportDownloadPath = UserExportPathSuffix + exportedFileName;
                }
            }
            else if (ExportTemplateType == enCExportTemplateType947.SiteStats)
            {
                GenerateSiteStatsReport(fileName);
                filePath += ".xls";
                downloadPath += ".xls";
                result.Success = true;
                result.ExportDownloadPath = filePath;
                if (IsExportWebsitePath == enCETriState.True)
                {
                    result.ExportDownloadPath = Path.GetFileName(result.ExportDownloadPath);
                    result.IsFilePathExport = false;
                }
                else
                {
                    result.ExportDownloadPath = downloadPath;
                }
                result.IsPrint = IsPrint == enCETriState.True;
            }
            else if (ExportTemplateType == enCExportTemplateType947.StakeholderEngagementPlan)
            {
                // This report is always DOCX. filterID starts empty and is set by the generator
                // only when several stakeholders are exported; see
                // exportStakeholderEngagementPlanReportV2.
                filePath += ".docx";
                downloadPath += ".docx";
                string filterID = "";
                try
                {
                    exportStakeholderEngagementPlanReportV2(ref filterID, filePath, "Engagement Plan Report");
                }
                catch (Exception ex)
                {
                    // The error is logged and then rethrown, so unlike the slide-merge branch the
                    // caller sees the failure. The finally block still runs first.
                    CUtils.Log(ex, true);
                    throw;
                }
                finally
                {
                    // Any temporary filter ID created during the export is passed to
                    // SaveAllByFilterEntityType with a null value list, whether the export
                    // succeeded or not. Failures in this cleanup are swallowed so they cannot
                    // replace the export's own exception.
                    if (CLibraryUtils.ForceString(filterID) != "")
                    {
                        try
                        {
                            CSCEditorTempUserFilterValue.Instance().SaveAllByFilterEntityType(CAppManager.AppSettings, filterID, 0, null, true, false);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
                result.Success = true;
                result.ExportDownloadPath = filePath;
                if (IsExportWebsitePath == enCETriState.True)
                {
                    result.ExportDownloadPath = Path.GetFileName(result.ExportDownloadPath);
                    result.IsFilePathExport = false;
                }
                else
                {
                    result.ExportDownloadPath = downloadPath;
                }
                result.IsPrint = IsPrint == enCETriState.True;
            }
            else if (ExportTemplateType == enCExportTemplateType947.UserSummaryReport)
            {
                // The extension is added before the call because exportUserSummaryReport removes
                // it again and uses only the directory and the bare file name.
                filePath += ".xls";
                downloadPath += ".xls";
                exportUserSummaryReport(filePath);
                result.Success = true;
                result.ExportDownloadPath = filePath;
                if (IsExportWebsitePath == enCETriState.True)
                {
                    result.ExportDownloadPath = Path.GetFileName(result.ExportDownloadPath);
                    result.IsFilePathExport = false;
                }
                else
                {
                    result.ExportDownloadPath = downloadPath;
                }
                result.IsPrint = IsPrint == enCETriState.True;
            }
            else
            {
                // Default branch: merges the title deck with one deck per subsection the user
                // picked. Its file name is recomputed here with a fixed ".pptx" extension.
                fileName = GetExportReportFileName() + ".pptx";
                downloadPath = UserExportPathSuffix + fileName;
                DateTime now = DateTime.Now;

                // Export statistics are kept as one row per user. The existing row is deleted and
                // a new one saved with the count plus one; for example, NumExports 4 becomes 5
                // with LastExport set to now. These rows and the history row below are saved
                // before the try block, so they are recorded even if building the presentation
                // fails.
                CEExportStats947 existingStats = CSCExportStats947.Instance().GetByPrimaryKey((int)AuthUserID);
                CEExportStats947 stats = new CEExportStats947();
                stats.UserID = (int)AuthUserID;
                stats.LastExport = now;
                if (existingStats != null)
                {
                    stats.NumExports = existingStats.NumExports + 1;
                    CSCExportStats947.Instance().Delete(CAppManager.AppSettings, existingStats);
                }
                else
                {
                    stats.NumExports = 1;
                }
                CSCExportStats947.Instance().Save(CAppManager.AppSettings, stats, "Export");

                CEExportHistory947 history = new CEExportHistory947();
                history.UserID = (int)AuthUserID;
                history.DateExport = now;
                CSCExportHistory947.Instance().Save(CAppManager.AppSettings, history, "export");

                // Fetches the subsection selections stored for this user. Sorting by SubsectionID
                // fixes the slide order in the merged output, whichever order they were selected
                // in.
                CEUserExport947s userExports = CSCUserExport947.Instance().GetByForeignKey((int)AuthUserID, 0, 1, 1);
                userExports.Sort(enColUserExport947.SubsectionID);

                filePath = UserExportPathBase + fileName;
                // The export folder may not exist yet for a new user; both the in-process save and
                // the external merge app write into it.
                if (!Directory.Exists(UserExportPathBase))
                {
                    Welravia.Web.Utils.CUtils.CreateDirectory(UserExportPathBase);
                }

                try
                {
                    CExportOptionArgument947 mergeOptions = null;
                    PresentationEx presentation = null;
                    // There are two ways to merge. In external mode, file names are collected into
                    // an options object for a separate process. Otherwise every slide is cloned
                    // into an Aspose presentation opened from the title deck. In both modes
                    // Title.pptx comes first.
                    bool isExternalPresentation = CProjectHandler947.IsExternalPresentationMode;
                    if (isExternalPresentation)
                    {
                        mergeOptions = new CExportOptionArgument947() { BaseFolderPath = CProjectController947.BaseExportPresentationsPath, SaveDestinationFolderPath = UserExportPathBase, SaveFileName = fileName };
                        mergeOptions.MergePresentationFileNames.Add("Title.pptx");
                    }
                    else
                    {
                        presentation = new PresentationEx(string.Format("{0}Template\\ExportPresentations\\Title.pptx", CAppManager.ProjectFilePathBase));
                    }

                    foreach (CEUserExport947 userExport in userExports)
                    {
                        if (isExternalPresentation)
                        {
                            mergeOptions.MergePresentationFileNames.Add(string.Format("{0}.pptx", userExport.SubsectionID));
                        }
                        else
                        {
                            // Each subsection deck is loaded from "<SubsectionID>.pptx" under the
                            // project template folder, and its slides are cloned onto the end of
                            // the title presentation, in order.
                            PresentationEx subsectionPresentation = new PresentationEx(string.Format("{0}Template\\ExportPresentations\\{1}.pptx", CAppManager.ProjectFilePathBase, userExport.SubsectionID));
                            foreach (SlideEx slide in subsectionPresentation.Slides)
                            {
                                presentation.Slides.AddClone(slide);
                            }
                        }

                        // A usage row is recorded for each exported subsection with
                        // SubsectionStatsTypeID 2. GenerateSiteStatsReport later counts these rows
                        // on its subsection sheets.
                        CESubsectionStats947 subsectionStats = new CESubsectionStats947();
                        subsectionStats.UserID = (int)AuthUserID;
                        subsectionStats.SubsectionID = userExport.SubsectionID;
                        subsectionStats.SubsectionStatsTypeID = 2;
                        CSCSubsectionStats947.Instance().Save(CAppManager.AppSettings, subsectionStats, "Export Subsection " + userExport.SubsectionID);
                    }

                    if (isExternalPresentation)
                    {
                        // The merge app gets a single quoted argument: the path of the options
                        // file written by SaveToFile into the user's export folder. The call
                        // blocks until the process exits. The app is expected to write
                        // SaveFileName into SaveDestinationFolderPath, which is where downloadPath
                        // points.
                        System.Diagnostics.Process process = new System.Diagnostics.Process();
                        process.StartInfo.CreateNoWindow = true;
                        process.StartInfo.FileName = string.Format("{0}Applications\\builds\\PresentationMergeApp\\PresentationMergeApp.exe", CAppManager.ProjectFilePathBase);
                        process.StartInfo.Arguments = string.Format("\"{0}\"", mergeOptions.SaveToFile(UserExportPathBase));
                        process.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
                        process.Start();
                        process.WaitForExit();
                    }
                    else
                    {
                        presentation.Save(filePath, Aspose.Slides.Export.SaveFormat.Pptx);
                    }
                    // This branch always reports a file-path export and never prints, whatever
                    // IsExportWebsitePath or IsPrint say.
                    result.Success = true;
                    result.ExportDownloadPath = downloadPath;
                    result.IsFilePathExport = true;
                    result.IsPrint = false;
                }
                catch (Exception ex)
                {
                    CUtils.Log(ex, false);
                    result.Success = false;
                }
            }
            return result;
        }

        /// <summary>
        /// Writes text into the active worksheet at the current position, then moves one column to
        /// the right. The site stats and user summary sheets rely on this to fill rows left to
        /// right.
        /// </summary>
        private void AddCellTextAndIncrementCol(ref int row, ref int col, string text, CExcel excel)
        {
            excel.SetWorksheetCellText(ref row, ref col, text, excel.ActiveWorksheet.Index, false, false, -1);
            col++;
        }

        /// <summary>
        /// Builds the dashboard sheet. Rows 0–3 are a title area that is merged at the end, the
        /// header is row 4 and data starts at row 5. Each submission takes one row per product (at
        /// least one), and its submission-level cells are merged down across those rows.
        /// Submissions are queried only when a ClassificationID is given and at least one column is
        /// selected; otherwise the sheet gets headers only, or nothing.
        /// </summary>
        private void GenerateDashboardListViewReport(string fileName)
        {
            NameValueCollection styles = ProjectHandler.GetDynamicStylesheetTokens();
            CExcel excel = new CExcel(DashboardListViewExcelTemplateFilePath);
            int row = 4;
            int col = 0;
            SpreadsheetGear.IRange range = null;
            // The header color comes from the COLOR_SECONDARY stylesheet token, so the sheet
            // follows the project's theme.
            System.Drawing.Color colorHeader = ColorTranslator.FromHtml(styles["COLOR_SECONDARY"]);
            System.Drawing.Color colorRowShaded = ColorTranslator.FromHtml("#FAFAFA");
            System.Drawing.Color colorRowWhite = System.Drawing.Color.White;
            ws947 service = new ws947();
            int classificationID = CLibraryUtils.ForceInt(GetReportField("ClassificationID"), 0);
            CServiceResult serviceResult = null;
            bool hasColumns = ExportSelectionSubmissionColumns.Count > 0;

            if (classificationID != 0)
            {
                if (hasColumns)
                {
                    // Sorting, region flags, the region ID and the FilterID are taken from report
                    // fields. Unset tri-state fields become NotSet, and the sort direction
                    // defaults to ascending.
                    serviceResult = service.SubmissionGetByForeignKey(0, 0, 0, 0, 0, 0, 0, classificationID, null, null,
                        (int)CUtils.ForceTriState(GetReportField("IsPublicRegion"), enCETriState.NotSet),
                        (int)CUtils.ForceTriState(GetReportField("IsFilterPrimaryCountry"), enCETriState.NotSet),
                        CLibraryUtils.ForceInt(GetReportField("RegionID"), 0),
                        CUtils.ForceValidEnumValue<enColSubmission947>(GetReportField("SortColumn"), default(enColSubmission947)),
                        CUtils.ForceTriState(GetReportField("SortASC"), enCETriState.True) == enCETriState.True,
                        0, 0, true, GetReportField("FilterID"), 1);
                }
            }

            // The service data is cast to CServiceDataEnumerable. A null result, null data or a
            // list of another type all end up as an empty submission list.
            CESubmission947s submissions = serviceResult != null && serviceResult.Data != null ? ((CServiceDataEnumerable)serviceResult.Data).List as CESubmission947s : null;
            if (submissions == null)
            {
                submissions = new CESubmission947s();
            }

            excel.SetActiveWorksheet(0);
            List<CSubmissionDashboardColumn947> submissionColumns = new List<CSubmissionDashboardColumn947>();
            List<CSubmissionDashboardColumn947> productColumns = new List<CSubmissionDashboardColumn947>();

            // Headers are written in selection order. At the same time the columns are split so
            // that product fields, which repeat once per product row, are kept apart from
            // submission fields, which appear once per submission.
            foreach (CSubmissionDashboardColumn947 column in ExportSelectionSubmissionColumns)
            {
                excel.SetWorksheetCellText(ref row, ref col, column.Heading, excel.ActiveWorksheet.Index, false, true, column.ExportCellWidth);
                switch (column.Index)
                {
                    case enCSubmissionDashboardColumnIndex947.CatalogNo:
                    case enCSubmissionDashboardColumnIndex947.ProductDescription:
                    case enCSubmissionDashboardColumnIndex947.InitialPrice:
                    case enCSubmissionDashboardColumnIndex947.FloorPrice:
                    case enCSubmissionDashboardColumnIndex947.Quantity:
                    case enCSubmissionDashboardColumnIndex947.ProbabilityWinning:
                    case enCSubmissionDashboardColumnIndex947.FinalPrice:
                    case enCSubmissionDashboardColumnIndex947.CommittedQuantity:
                    case enCSubmissionDashboardColumnIndex947.ActualQuantity:
                    case enCSubmissionDashboardColumnIndex947.Decision:
                        productColumns.Add(column);
                        break;
                    default:
                        submissionColumns.Add(column);
                        break;
                }
            }

            if (hasColumns)
            {
                // col is the last column reached by the header loop, so this styles exactly the
                // header cells that were written.
                range = excel.ActiveWorksheet.Cells[row, 0, row, col - 1];
                range.Interior.Color = (SpreadsheetGear.Drawing.Color)colorHeader;
                range.Font.Bold = true;
                range.Font.Color = (SpreadsheetGear.Drawing.Color)System.Drawing.Color.White;
                range.HorizontalAlignment = SpreadsheetGear.HAlign.Center;
            }
            row++;

            // Shading alternates per submission block, not per sheet row, so all product rows of
            // one submission share a color. The first block gets the shaded color.
            bool isWhiteRow = false;
            foreach (CESubmission947 submission in submissions)
            {
                int startRow = row;
                col = 0;
                foreach (CSubmissionDashboardColumn947 column in submissionColumns)
                {
                    string text = "";
                    switch (column.Index)
                    {
                        case enCSubmissionDashboardColumnIndex947.SubmissionType:
                            text = submission.SubmissionTypeIDName;
                            break;
                        case enCSubmissionDashboardColumnIndex947.TenderOwner:
                            text = submission.TenderOwnerDisplayName;
                            break;
                        case enCSubmissionDashboardColumnIndex947.Country:
                            text = submission.CountryIDName;
                            break;
                        case enCSubmissionDashboardColumnIndex947.Currency:
                            text = submission.CurrencyIDName;
                            break;
                        case enCSubmissionDashboardColumnIndex947.CustomerName:
                            text = submission.CustomerIDName;
                            break;
                        case enCSubmissionDashboardColumnIndex947.Status:
                            text = submission.SubmissionStatusIDName;
                            break;
                        case enCSubmissionDashboardColumnIndex947.SubmissionDate:
                            text = submission.SubmissionDate.ToString("MMM dd, yyyy");
                            break;
                        case enCSubmissionDashboardColumnIndex947.NewAccount:
                            text = submission.IsNewAccount ? "New Account" : "Existing Account";
                            break;
                        case enCSubmissionDashboardColumnIndex947.ContractPeriod:
                            text = string.Format("{0} - {1}", submission.ContractStartDate.ToString("MMM dd, yyyy"), submission.ContractEndDate.ToString("MMM dd, yyyy"));
                            break;
                        case enCSubmissionDashboardColumnIndex947.ContractDuration:
                            TimeSpan duration = submission.ContractEndDate - submission.ContractStartDate;
                            // The duration counts both the start and end days, so a contract that
                            // starts and ends on the same day shows "1 day(s)". TotalDays is a
                            // double, so dates that carry times can produce fractional values.
                            text = (duration.TotalDays + 1) + " day(s)";
                            break;
                        case enCSubmissionDashboardColumnIndex947.ExpectedDecisionDate:
                            text = submission.ExpectedDecisionDate.ToString("MMM dd, yyyy");
                            break;
                        case enCSubmissionDashboardColumnIndex947.RecurringTender:
                            text = submission.IsRecurringTender ? "Recurring Tender" : "Non Recurring Tender";
                            break;
                        default:
                            // Any selected submission-level column that has no case here stops the
                            // whole export with an exception that names the column index and
                            // heading.
                            throw new Exception("Column is not supported for the export - " + column.Index + " | " + column.Heading);
                    }
                    excel.SetWorksheetCellText(ref row, ref col, text);
                    col++;
                }

                // Product cells start to the right of every submission column. Each product row
                // resets col to this value.
                int productStartCol = col;
                if (submission.SubmissionProducts == null)
                {
                    // Null product arrays are replaced on the entity itself, so the Length checks
                    // below and the merge step can rely on a non-null array.
                    submission.SubmissionProducts = new CESubmissionProduct947[0];
                }
                bool hasProducts = productColumns.Count > 0 && submission.SubmissionProducts.Length > 0;

                if (hasProducts)
                {
                    for (int productIndex = 0; productIndex < submission.SubmissionProducts.Length; productIndex++)
                    {
                        CESubmissionProduct947 product = submission.SubmissionProducts[productIndex];
                        // The first product shares the submission's row, and each later product
                        // moves down one row. For example, three products fill rows startRow
                        // through startRow+2, and row ends at startRow+2.
                        if (productIndex > 0)
                        {
                            row++;
                        }
                        col = productStartCol;
                        foreach (CSubmissionDashboardColumn947 column in productColumns)
                        {
                            string text = "";
                            bool alignLeft = false;
                            switch (column.Index)
                            {
                                case enCSubmissionDashboardColumnIndex947.CatalogNo:
                                    text = product.ProductIDName;
                                    alignLeft = true;
                                    break;
                                case enCSubmissionDashboardColumnIndex947.ProductDescription:
                                    text = product.ProductSpecification;
                                    break;
                                case enCSubmissionDashboardColumnIndex947.InitialPrice:
                                    text = product.InitialPrice.ToString();
                                    break;
                                case enCSubmissionDashboardColumnIndex947.FloorPrice:
                                    text = product.FloorPrice.ToString();
                                    break;
                                case enCSubmissionDashboardColumnIndex947.Quantity:
                                    text = product.Quantity.ToString();
                                    break;
                                case enCSubmissionDashboardColumnIndex947.ProbabilityWinning:
                                    text = product.Probability.ToString() + "%";
                                    break;
                                case enCSubmissionDashboardColumnIndex947.FinalPrice:
                                    text = product.FinalPrice.ToString();
                                    break;
                                case enCSubmissionDashboardColumnIndex947.CommittedQuantity:
                                    text = product.CommittedQuantity.ToString();
                                    break;
                                case enCSubmissionDashboardColumnIndex947.ActualQuantity:
                                    text = product.ActualQuantity.ToString();
                                    break;
                                case enCSubmissionDashboardColumnIndex947.Decision:
                                    // Decision codes 1, 2 and 3 map to the labels below. A null
                                    // decision or any other code leaves the cell empty.
                                    if (product.Decision.HasValue)
                                    {
                                        switch (product.Decision.Value)
                                        {
                                            case 2:
                                                text = "Won";
                                                break;
                                            case 3:
                                                text = "Lost";
                                                break;
                                            case 1:
                                                text = "Submitted - Pending Decision";
                                                break;
                                        }
                                    }
                                    break;
                                default:
                                    throw new Exception("Column is not supported for the export - " + column.Index + " | " + column.Heading);
                            }
                            excel.SetWorksheetCellText(ref row, ref col, text);
                            if (alignLeft)
                            {
                                // Only the catalogue number cell is left-aligned.
                                excel.ActiveWorksheet.Cells[row, col].HorizontalAlignment = SpreadsheetGear.HAlign.Left;
                            }
                            col++;
                        }
                    }
                }

                // Shades every row this submission used, from startRow to the current row, up to
                // the last column written for it.
                for (int rowIndex = startRow; rowIndex <= row; rowIndex++)
                {
                    range = excel.ActiveWorksheet.Cells[rowIndex, 0, rowIndex, col - 1];
                    range.Interior.Color = (SpreadsheetGear.Drawing.Color)(isWhiteRow ? colorRowWhite : colorRowShaded);
                }

                // Merges each submission-level column down across the product rows. With three
                // products, each of columns 0 to productStartCol−1 becomes one cell covering
                // startRow to startRow+2.
                if (hasProducts)
                {
                    int lastProductOffset = submission.SubmissionProducts.Length - 1;
                    for (int colIndex = 0; colIndex < productStartCol; colIndex++)
                    {
                        range = excel.ActiveWorksheet.Cells[startRow, colIndex, startRow + lastProductOffset, colIndex];
                        range.Merge();
                    }
                }
                isWhiteRow = !isWhiteRow;
                // Moves past the submission's last row so the next submission starts on a fresh
                // row.
                row++;
            }

            if (hasColumns)
            {
                // Borders, top alignment and wrapping are applied to the whole used range once all
                // data is written. The title rows 0–3 are then merged across to the last column
                // written.
                range = excel.ActiveWorksheet.UsedRange;
                range.VerticalAlignment = SpreadsheetGear.VAlign.Top;
                range.Cells.Borders.Weight = SpreadsheetGear.BorderWeight.Thin;
                range.Cells.Borders.Color = (SpreadsheetGear.Drawing.Color)ColorTranslator.FromHtml("#E0E0E0");
                range.WrapText = true;
                range = excel.ActiveWorksheet.Cells[0, 0, 3, col - 1];
                range.Merge();
            }
            // Images are resolved against the user's export folder, and the file name passed in
            // has no extension.
            excel.BaseImagesPath = UserExportPathBase;
            excel.Export(fileName);
        }

        /// <summary>
        /// Fills one cloned slide for a stakeholder. A table cell is treated as a placeholder when
        /// its whole text equals a field key; picture frames whose alternative text is
        /// "CategoryBadge_&lt;id&gt;" are kept only when the stakeholder has that badge. Null field
        /// values leave the placeholder text unchanged.
        /// </summary>
        private void GenerateEngagementPlanReport(Aspose.Slides.Slide slide, CEStakeholder947 stakeholder)
        {
            Dictionary<string, string> fields = new Dictionary<string, string>();
            fields.Add("EngagementPlan_Country", stakeholder.CountryIDName);
            fields.Add("EngagementPlan_StakeholderType", stakeholder.StakeholderTypeIDName);
            fields.Add("EngagementPlan_Role", stakeholder.Role);

            // The engaging text is "Yes" when engaging. When explicitly not engaging it is "No",
            // followed by ". Yes" or ". No" when Ready is set, giving for example "No. Yes". A
            // null Engaging gives an empty string.
            string engaging = "";
            if (stakeholder.Engaging == true)
            {
                engaging = "Yes";
            }
            else if (stakeholder.Engaging == false)
            {
                engaging = "No";
                if (stakeholder.Ready == true)
                {
                    engaging += ". Yes";
                }
                else if (stakeholder.Ready == false)
                {
                    engaging += ". No";
                }
            }
            fields.Add("EngagementPlan_Engaging", engaging);
            fields.Add("EngagementPlan_StakeholderInterest", stakeholder.StakeholderInterest);
            fields.Add("EngagementPlan_Proposition", stakeholder.ValueProposition);
            fields.Add("EngagementPlan_Tools", stakeholder.Tools);
            // Each badge the stakeholder holds adds a key with the value "1", and only the
            // presence of that key is checked later. The same badge ID appearing twice makes
            // Dictionary.Add throw ArgumentException.
            foreach (CEStakeholderCategoryBadge947 badge in stakeholder.StakeholderCategoryBadges)
            {
                fields.Add("EngagementPlan_CategoryBadge_" + badge.CategoryBadgeID.ToString(), "1");
            }

            Aspose.Slides.Shapes shapes = slide.Shapes;
            List<Aspose.Slides.PictureFrame> picturesToRemove = new List<Aspose.Slides.PictureFrame>();
            // Every category badge enum value is checked against each picture, so pictures for
            // badges that no stakeholder uses are still recognised and can be removed.
            List<int> categoryBadgeIDs = CUtils.GetEnumValues<enCECategoryBadge947>();

            foreach (Aspose.Slides.Shape shape in shapes)
            {
                if (shape is Aspose.Slides.Table)
                {
                    Aspose.Slides.Table table = (Aspose.Slides.Table)shape;
                    for (int columnIndex = 0; columnIndex < table.ColumnsNumber; columnIndex++)
                    {
                        for (int rowIndex = 0; rowIndex < table.RowsNumber; rowIndex++)
                        {
                            // Aspose.Slides GetCell takes the column index first and then the row
                            // index, which matches the order of the loops.
                            Aspose.Slides.Cell cell = table.GetCell(columnIndex, rowIndex);
                            Aspose.Slides.TextFrame textFrame = cell.TextFrame;
                            foreach (KeyValuePair<string, string> field in fields)
                            {
                                if (textFrame.Text == field.Key && field.Value != null)
                                {
                                    // Only the first portion of the first paragraph is
                                    // overwritten, so the cell keeps that portion's formatting.
                                    textFrame.Paragraphs[0].Portions[0].Text = field.Value;
                                }
                            }
                        }
                    }
                }
                if (shape is Aspose.Slides.PictureFrame)
                {
                    Aspose.Slides.PictureFrame picture = (Aspose.Slides.PictureFrame)shape;
                    foreach (int badgeID in categoryBadgeIDs)
                    {
                        string badgeKey = "CategoryBadge_" + badgeID.ToString();
                        if (picture.AlternativeText == badgeKey && !fields.ContainsKey(PREFIX_FIELD_ENGAGEMENT_PLAN_REPORT + badgeKey))
                        {
                            picturesToRemove.Add(picture);
                        }
                    }
                }
            }
            // Pictures are removed only after the shape loop ends, because removing them while
            // enumerating slide.Shapes would change the collection being iterated.
            foreach (Aspose.Slides.PictureFrame picture in picturesToRemove)
            {
                slide.Shapes.Remove(picture);
            }
        }

        /// <summary>
        /// The template deck must have a filter slide at index 0 and a per-stakeholder template
        /// slide at index 1. One copy of the template is appended for each selected stakeholder and
        /// filled in; then the template is removed, and the filter slide is either removed or has
        /// its badge pictures pruned. GenerateFromTemplate runs last with the report fields passed
        /// to the CPresentation constructor.
        /// </summary>
        private CPresentation GenerateEngagementPlansReport(string fileName)
        {
            CPresentation presentation = new CPresentation(fileName, EngagementPlanReportTemplateFilePath, ReportFields, ChartFileLookup, "Engagement Plan Report");
            Aspose.Slides.Slide filterSlide = presentation.Presentation.Slides[0];
            Aspose.Slides.Slide templateSlide = presentation.Presentation.Slides[1];
            // Stakeholder IDs are compared as exact strings, so "1, 2" with a space does not match
            // 2. An empty field splits to a single empty string and matches no stakeholder.
            string[] stakeholderIDs = CLibraryUtils.ForceString(GetReportField("StakeholderIDs")).Split(new char[] { ',' });
            CEStakeholder947s stakeholders = CSCStakeholder947.Instance().GetAll();
            CEStakeholderCategoryBadge947s allBadges = CSCStakeholderCategoryBadge947.Instance().GetAll();

            // Slides follow the order GetAll returns stakeholders in, not the order of the IDs in
            // the field.
            foreach (CEStakeholder947 stakeholder in stakeholders)
            {
                if (stakeholderIDs.Contains(stakeholder.StakeholderID.ToString()))
                {
                    CEStakeholderCategoryBadge947s badges = new CEStakeholderCategoryBadge947s();
                    foreach (CEStakeholderCategoryBadge947 badge in allBadges)
                    {
                        if (badge.StakeholderID == stakeholder.StakeholderID)
                        {
                            badges.Add(badge);
                        }
                    }
                    // Each selected stakeholder's badges are collected by scanning all badges once
                    // per stakeholder. GenerateEngagementPlanReport reads this array.
                    stakeholder.StakeholderCategoryBadges = badges.ToArray();
                    // Each copy is inserted at position Count+1, which puts it after every
                    // existing slide, so the stakeholder slides end up in loop order.
                    Aspose.Slides.Slide slide = presentation.Presentation.CloneSlide(templateSlide, presentation.Presentation.Slides.Count + 1);
                    GenerateEngagementPlanReport(slide, stakeholder);
                }
            }
            presentation.Presentation.Slides.Remove(templateSlide);

            bool includeFilters = CLibraryUtils.ForceBool(GetReportField("IncludeFilters"), false);
            if (!includeFilters)
            {
                presentation.Presentation.Slides.Remove(filterSlide);
            }
            else
            {
                Aspose.Slides.Shapes shapes = filterSlide.Shapes;
                List<Aspose.Slides.PictureFrame> picturesToRemove = new List<Aspose.Slides.PictureFrame>();
                List<int> categoryBadgeIDs = CUtils.GetEnumValues<enCECategoryBadge947>();
                foreach (Aspose.Slides.Shape shape in shapes)
                {
                    if (shape is Aspose.Slides.PictureFrame)
                    {
                        Aspose.Slides.PictureFrame picture = (Aspose.Slides.PictureFrame)shape;
                        foreach (int badgeID in categoryBadgeIDs)
                        {
                            // Filter-slide badge pictures use the "_Filter" suffix and are kept
                            // only when the report fields themselves contain the prefixed key. The
                            // stakeholder's own badges are not consulted here.
                            string badgeKey = "CategoryBadge_" + badgeID.ToString() + "_Filter";
                            if (picture.AlternativeText == badgeKey && !ReportFields.ContainsKey(PREFIX_FIELD_ENGAGEMENT_PLAN_REPORT + badgeKey))
                            {
                                picturesToRemove.Add(picture);
                            }
                        }
                    }
                }
                foreach (Aspose.Slides.PictureFrame picture in picturesToRemove)
                {
                    filterSlide.Shapes.Remove(picture);
                }
            }
            presentation.GenerateFromTemplate();
            return presentation;
        }

        /// <summary>
        /// Returns true only for .jpg, .bmp, .gif and .png, ignoring case. ".jpeg" and paths with
        /// no extension return false.
        /// </summary>
        private bool PathIsImage(string path)
        {
            string[] imageExtensions = new string[] { ".jpg", ".bmp", ".gif", ".png" };
            string extension = Path.GetExtension(path).ToLower();
            return imageExtensions.Contains(extension);
        }

        /// <summary>
        /// Appends one stakeholder's section at the builder's current position. Font and paragraph
        /// settings persist between writes, so each block sets its own alignment, size and color.
        /// Stakeholder map files that are images are inserted at the full text width of the page;
        /// other files are listed by their original name.
        /// </summary>
        private CWord GenerateEngagementPlanWordReport(CWord word, CEStakeholder947 stakeholder, bool addCountry)
        {
            word.DocBuilder.ParagraphFormat.Alignment = Aspose.Words.ParagraphAlignment.Center;
            word.DocBuilder.Font.Size = 24;
            // In summary mode the cover page already names the country, so the caller passes false
            // and the country line is left out.
            if (addCountry)
            {
                word.DocBuilder.Write(stakeholder.CountryIDName);
                word.DocBuilder.InsertParagraph();
            }
            word.DocBuilder.Write(stakeholder.StakeholderTypeIDName);
            word.DocBuilder.InsertParagraph();

            word.DocBuilder.ParagraphFormat.Alignment = Aspose.Words.ParagraphAlignment.Center;
            word.DocBuilder.Font.Size = 18;
            word.DocBuilder.Font.Color = System.Drawing.Color.Blue;
            word.DocBuilder.Write("Stakeholder Maps");
            word.DocBuilder.Font.Color = System.Drawing.Color.Black;
            word.DocBuilder.InsertParagraph();

            word.DocBuilder.ParagraphFormat.Alignment = Aspose.Words.ParagraphAlignment.Center;
            word.DocBuilder.Font.Size = 14;
            if (!stakeholder.StakeholderMaps.Any())
            {
                word.DocBuilder.Write("No Stakeholder Maps were found.");
            }
            else
            {
                foreach (CEStakeholderMap947 map in stakeholder.StakeholderMaps)
                {
                    // Each map is handled inside its own try block with errors swallowed, so a
                    // missing or unreadable file skips only that map.
                    try
                    {
                        string mapPath = CAppManager.ProjectFilePathBase + map.FilePath;
                        if (PathIsImage(mapPath))
                        {
                            word.DocBuilder.InsertParagraph();
                            // The width passed is the page width minus both margins, so the image
                            // fills the printable width; the helper given only a width scales the
                            // height.
                            CWord.InsertDocumentBuilderImageOnlyWidth(word.DocBuilder, mapPath, word.DocBuilder.PageSetup.PageWidth - word.DocBuilder.PageSetup.LeftMargin - word.DocBuilder.PageSetup.RightMargin);
                        }
                        else
                        {
                            word.DocBuilder.Write(map.FileOriginalName);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            word.DocBuilder.InsertParagraph();
            word.DocBuilder.InsertParagraph();

            word.DocBuilder.ParagraphFormat.Alignment = Aspose.Words.ParagraphAlignment.Center;
            word.DocBuilder.Font.Size = 18;
            word.DocBuilder.Font.Color = System.Drawing.Color.Blue;
            word.DocBuilder.Write("Engagement Plan");
            word.DocBuilder.Font.Color = System.Drawing.Color.Black;
            word.DocBuilder.InsertParagraph();
            word.DocBuilder.InsertParagraph();

            word.DocBuilder.ParagraphFormat.Alignment = Aspose.Words.ParagraphAlignment.Left;
            word.DocBuilder.Font.Size = 12;
            word.DocBuilder.Font.Bold = true;
            word.DocBuilder.Write("Role / Responsibilities / Power");
            word.DocBuilder.InsertParagraph();
            word.DocBuilder.Font.Bold = false;
            word.DocBuilder.Write(stakeholder.Role);
            word.DocBuilder.InsertParagraph();
            word.DocBuilder.InsertParagraph();

            word.DocBuilder.Font.Bold = true;
            word.DocBuilder.Write("Are we engaging?");
            word.DocBuilder.InsertParagraph();
            string engaging = "";
            if (stakeholder.Engaging == true)
            {
                engaging = "Yes";
            }
            else if (stakeholder.Engaging == false)
            {
                engaging = "No";
            }
            word.DocBuilder.Font.Bold = false;
            word.DocBuilder.Write(engaging);
            word.DocBuilder.InsertParagraph();
            word.DocBuilder.InsertParagraph();

            // The readiness question appears only when Engaging is explicitly false; a null
            // Engaging skips it.
            if (stakeholder.Engaging == false)
            {
                string ready = "";
                if (stakeholder.Ready == true)
                {
                    ready = "Yes";
                }
                else if (stakeholder.Ready == false)
                {
                    ready = "No";
                }
                word.DocBuilder.Font.Bold = true;
                word.DocBuilder.Write("If not, are we ready?");
                word.DocBuilder.InsertParagraph();
                word.DocBuilder.Font.Bold = false;
                word.DocBuilder.Write(ready);
                word.DocBuilder.InsertParagraph();
                word.DocBuilder.InsertParagraph();
            }

            word.DocBuilder.Font.Bold = true;
            word.DocBuilder.Write("What does the stakeholder care about?");
            word.DocBuilder.InsertParagraph();
            word.DocBuilder.Font.Bold = false;
            word.DocBuilder.Write(stakeholder.StakeholderInterest);
            word.DocBuilder.InsertParagraph();
            word.DocBuilder.InsertParagraph();

            word.DocBuilder.Font.Bold = true;
            word.DocBuilder.Write("BD value proposition / message");
            word.DocBuilder.InsertParagraph();
            word.DocBuilder.Font.Bold = false;
            // Predefined value messages are listed one per line, followed by the free-text
            // ValueProposition. The tools block below follows the same pattern.
            foreach (CEValueMessage947 message in stakeholder.ValueMessagesAll)
            {
                word.DocBuilder.Write(message.Description);
                word.DocBuilder.InsertParagraph();
            }
            word.DocBuilder.Write(stakeholder.ValueProposition);
            word.DocBuilder.InsertParagraph();
            word.DocBuilder.InsertParagraph();

            word.DocBuilder.Font.Bold = true;
            word.DocBuilder.Write("Tools / evidence / materials needed to support value prop & resources");
            word.DocBuilder.InsertParagraph();
            word.DocBuilder.Font.Bold = false;
            foreach (CEMarketAccessTool947 tool in stakeholder.MarketAccessToolsAll)
            {
                word.DocBuilder.Write(tool.Name);
                word.DocBuilder.InsertParagraph();
            }
            word.DocBuilder.Write(stakeholder.Tools);
            word.DocBuilder.InsertParagraph();
            return word;
        }

        /// <summary>
        /// Builds the Word engagement plan. In summary mode it first writes a cover page, a page
        /// header and one table per selected stakeholder, each followed by a page break. Then, in
        /// both modes, it writes a detail section for each selected stakeholder. The output format
        /// is decided last from the ReportFormat field.
        /// </summary>
        private CWord GenerateEngagementPlansWordReport(string fileName)
        {
            string countryFilter = CLibraryUtils.ForceString(GetReportField("EngagementPlan_CountryFilter"));
            string stakeholderTypeFilter = CLibraryUtils.ForceString(GetReportField("EngagementPlan_StakeholderTypeFilter"));
            string[] stakeholderIDs = CLibraryUtils.ForceString(GetReportField("StakeholderIDs")).Split(new char[] { ',' });
            CEStakeholder947s stakeholders = CSCStakeholder947.Instance().GetAll();
            CWord word = new CWord(EngagementPlanWordReportTemplateFilePath);
            word.BaseImagesPath = UserExportPathBase;
            // Merge fields in the template are filled through PopulateMergeFieldWordCallback when
            // the CWord populates them.
            word.PopulateMergeField = new DelegateWordPopulateMergeField(PopulateMergeFieldWordCallback);
            enCReportExportType format = CUtils.ForceValidEnumValue<enCReportExportType>(GetReportField("ReportFormat"), enCReportExportType.None);
            bool isSummary = CLibraryUtils.ForceBool(GetReportField("IsSummary"), false);
            word.DocBuilder.Font.Color = System.Drawing.Color.Black;

            if (isSummary)
            {
                // The cover page is written at the start of the template document so it comes
                // before any template content; the page break separates it from the pages that
                // follow.
                word.DocBuilder.MoveToDocumentStart();
                word.DocBuilder.ParagraphFormat.Alignment = Aspose.Words.ParagraphAlignment.Center;
                word.DocBuilder.Font.Size = 26;
                word.DocBuilder.InsertParagraph();
                word.DocBuilder.InsertParagraph();
                word.DocBuilder.Write("Stakeholder Mapping and Engagement Plan");
                word.DocBuilder.InsertParagraph();
                word.DocBuilder.InsertParagraph();
                word.DocBuilder.Font.Size = 24;
                word.DocBuilder.Write(countryFilter);
                word.DocBuilder.InsertParagraph();
                word.DocBuilder.Font.Size = 20;
                word.DocBuilder.Write(stakeholderTypeFilter);
                word.DocBuilder.InsertBreak(Aspose.Words.BreakType.PageBreak);

                // The primary page header gets the title and the country filter. MoveToDocumentEnd
                // then returns the builder to the body so the summary tables are appended after
                // the cover.
                word.DocBuilder.MoveToHeaderFooter(Aspose.Words.HeaderFooterType.HeaderPrimary);
                word.DocBuilder.Font.Size = 12;
                word.DocBuilder.Write("Stakeholder Mapping and Engagement Plan");
                word.DocBuilder.InsertParagraph();
                word.DocBuilder.Write(countryFilter);
                word.DocBuilder.MoveToDocumentEnd();

                word.DocBuilder.Font.Size = 24;
                word.DocBuilder.Write("Payer / Channel Type Summary");
                word.DocBuilder.InsertParagraph();
                word.DocBuilder.ParagraphFormat.Alignment = Aspose.Words.ParagraphAlignment.Left;
                // Summary tables use row banding and a highlighted first column.
                TableStyleOptions tableOptions = TableStyleOptions.RowBands | TableStyleOptions.FirstColumn;

                foreach (CEStakeholder947 stakeholder in stakeholders)
                {
                    if (stakeholderIDs.Contains(stakeholder.StakeholderID.ToString()))
                    {
                        word.DocBuilder.Font.Size = 16;
                        word.DocBuilder.Write(stakeholder.StakeholderTypeIDName);
                        word.DocBuilder.InsertParagraph();
                        word.DocBuilder.Font.Size = 12;

                        List<string[]> rows = new List<string[]>();
                        rows.Add(new string[] { "Role / Responsibilities / Power", stakeholder.Role });

                        string engaging = "";
                        if (stakeholder.Engaging == true)
                        {
                            engaging = "Yes";
                        }
                        else if (stakeholder.Engaging == false)
                        {
                            engaging = "No";
                        }
                        rows.Add(new string[] { "Are we engaging?", engaging });

                        string ready = "";
                        if (stakeholder.Ready == true)
                        {
                            ready = "Yes";
                        }
                        else if (stakeholder.Ready == false)
                        {
                            ready = "No";
                        }
                        rows.Add(new string[] { "If not, are we ready?", ready });
                        rows.Add(new string[] { "What does the stakeholder care about?", stakeholder.StakeholderInterest });
                        rows.Add(new string[] { "BD value proposition / message", stakeholder.ValueProposition });
                        rows.Add(new string[] { "Tools / evidence / materials needed to support value prop & resources", stakeholder.Tools });

                        // Each table holds label–value pairs. Unlike the detail section, the
                        // "ready" row is always included, and it is blank when Ready is null.
                        CWord.InsertDocumentBuilderTable(word.DocBuilder, rows.ToArray(), StyleIdentifier.TableList1, tableOptions, AutoFitBehavior.AutoFitToContents);
                        word.DocBuilder.InsertBreak(Aspose.Words.BreakType.PageBreak);
                    }
                }
            }

            word.DocBuilder.ParagraphFormat.Alignment = Aspose.Words.ParagraphAlignment.Center;
            // A page break goes before every detail section except the first. In summary mode the
            // last summary table already ends with a page break, so the first detail section still
            // starts a new page.
            bool isFirst = true;
            foreach (CEStakeholder947 stakeholder in stakeholders)
            {
                if (stakeholderIDs.Contains(stakeholder.StakeholderID.ToString()))
                {
                    if (!isFirst)
                    {
                        word.DocBuilder.InsertBreak(Aspose.Words.BreakType.PageBreak);
                    }
                    // The stakeholder is fetched again by primary key with the second argument
                    // true, and this fetched entity is what the detail section reads.
                    CEStakeholder947 fullStakeholder = CSCStakeholder947.Instance().GetByPrimaryKey(stakeholder.StakeholderID, true);
                    GenerateEngagementPlanWordReport(word, fullStakeholder, !isSummary);
                    isFirst = false;
                }
            }

            // WordDoc and WordDocx pick their formats; PDF, None and any other value produce PDF.
            switch (format)
            {
                case enCReportExportType.WordDoc:
                    word.ExportFormatType = Aspose.Words.SaveFormat.Doc;
                    break;
                case enCReportExportType.WordDocx:
                    word.ExportFormatType = Aspose.Words.SaveFormat.Docx;
                    break;
                case enCReportExportType.PDF:
                default:
                    word.ExportFormatType = Aspose.Words.SaveFormat.Pdf;
                    break;
            }
            return word;
        }

        /// <summary>
        /// Builds the V2 DOCX report. A single stakeholder is used when the StakeholderID field is
        /// set or the selection holds exactly one ID; otherwise the stakeholders are loaded under a
        /// new filter ID that is returned through filterID for the caller to clean up. Each
        /// stakeholder is written as a list of metadata-driven properties, and badges and files are
        /// drawn by custom renderers.
        /// </summary>
        private void exportStakeholderEngagementPlanReportV2(ref string filterID, string path, string title = "Engagement Plan Report")
        {
            CWord word = new CWord(GetTemplateFilePath(IsDemoMode ? "Template_StakeholderEngagementPlanReportV2_demo" : "Template_StakeholderEngagementPlanReportV2", new string[] { ".docx" }));
            CWordDocumentBuilderHelper builder = new CWordDocumentBuilderHelper(word.DocBuilder, 0.65);
            CProjectController947 projectController = ProjectHandler.GetController<CProjectController947>("Project", false);
            CPropertyDetails properties = getMetadataProperties(20, "EngagementPlan");
            Dictionary<string, Type> lookupCustomRenderers = new Dictionary<string, Type>();
            // Any value other than 0 turns on legacy map rendering, including a missing field,
            // which defaults to -1. Only an explicit 0 turns it off.
            bool isRenderLegacyFiles = CLibraryUtils.ForceInt(GetReportField("IsRenderLegacyFiles"), -1) != 0;
            int classificationID = CLibraryUtils.ForceInt(GetReportField("ClassificationID"), 0);
            int stakeholderID = CLibraryUtils.ForceInt(GetReportField("StakeholderID"), 0);
            bool isSingleStakeholder = stakeholderID != 0;
            CEStakeholder947 stakeholder = null;
            CEStakeholder947s stakeholders = null;

            if (!isSingleStakeholder)
            {
                // A null result from the JSON is treated as an empty selection. An empty selection
                // takes the multi-stakeholder path and produces a document with only the title and
                // summary subtitle.
                int[] selection = CEntitiesRenderer.DeserializeJSON<int[]>(GetReportField("SelectionListJSON"));
                if (selection == null)
                {
                    selection = new int[0];
                }
                if (selection.Length == 1)
                {
                    isSingleStakeholder = true;
                    stakeholderID = selection.First();
                }
                else
                {
                    title = "Stakeholder Mapping and Engagement Plan Report";
                    // A new GUID names a temporary filter. The stakeholder query and the file and
                    // map queries below all receive this ID, and GenerateReport uses it afterwards
                    // for cleanup.
                    filterID = Guid.NewGuid().ToString();
                    if (selection.Any())
                    {
                        stakeholders = projectController.StakeholderGetByForeignKey(filterID, null, selection, true, 0, 0, classificationID, 1, -1, -1, 0, -1, 0, 1, -1, enColStakeholder947.CountryIDName, true, 0, 0);
                    }
                    if (stakeholders == null)
                    {
                        stakeholders = new CEStakeholder947s();
                    }

                    // All files for the filtered set are fetched in one query and then given to
                    // stakeholders with IsMatchStakeholder, instead of querying once per
                    // stakeholder.
                    CEStakeholderFile947s allFiles = CSCStakeholderFile947.Instance().GetByForeignKey(0, 0, 0, 0, filterID, enColStakeholderFile947.DateAdded, true, 0, 0);
                    if (allFiles == null)
                    {
                        allFiles = new CEStakeholderFile947s();
                    }
                    foreach (CEStakeholder947 current in stakeholders)
                    {
                        current.StakeholderFiles = new CEStakeholderFile947s();
                        foreach (CEStakeholderFile947 file in allFiles)
                        {
                            if (file.IsMatchStakeholder(current))
                            {
                                current.StakeholderFiles.Add(file);
                            }
                        }
                    }

                    // Legacy maps are loaded only when they will be rendered. Otherwise
                    // StakeholderMaps is left as loaded, and the suffix and renderer ignore it
                    // because the flag is off.
                    if (isRenderLegacyFiles)
                    {
                        CEStakeholderMap947s allMaps = CSCStakeholderMap947.Instance().GetByForeignKey(0, 0, filterID, enColStakeholderMap947.DateAdded, true, 0, 0);
                        if (allMaps == null)
                        {
                            allMaps = new CEStakeholderMap947s();
                        }
                        foreach (CEStakeholder947 current in stakeholders)
                        {
                            CEStakeholderMap947s maps = new CEStakeholderMap947s();
                            foreach (CEStakeholderMap947 map in allMaps)
                            {
                                if (map.IsMatchStakeholder(current))
                                {
                                    maps.Add(map);
                                }
                            }
                            current.StakeholderMaps = maps.ToArray();
                        }
                    }
                }
            }

            if (isSingleStakeholder)
            {
                // A missing stakeholder becomes an empty entity so the property loop can still
                // run. stakeholderID can be 0 here when the selection held a single 0, which is
                // why files are only fetched for a non-zero ID.
                stakeholder = projectController.StakeholderGetByPrimaryKey(stakeholderID, false);
                if (stakeholder == null)
                {
                    stakeholder = new CEStakeholder947();
                }
                CEStakeholderFile947s files = null;
                if (stakeholderID != 0)
                {
                    files = CSCStakeholderFile947.Instance().GetByForeignKey(0, 0, 0, stakeholderID, null, enColStakeholderFile947.DateAdded, true, 0, 0);
                    if (isRenderLegacyFiles)
                    {
                        CEStakeholderMap947s maps = CSCStakeholderMap947.Instance().GetByForeignKey(0, stakeholderID, null, enColStakeholderMap947.DateAdded, true, 0, 0);
                        if (maps != null)
                        {
                            stakeholder.StakeholderMaps = maps.ToArray();
                        }
                    }
                }
                // files stays null when no ID was given. The heading suffix and the map renderer
                // both treat null as an empty list.
                stakeholder.StakeholderFiles = files;
            }

            // Property names are taken from expressions so that comparisons with metadata names
            // follow any rename of the entity's properties.
            string propertyReady = CUtils.GetPropertyName<CEStakeholder947>(o => o.Ready);
            string propertyStakeholderFiles = CUtils.GetPropertyName<CEStakeholder947>(o => o.StakeholderFiles);

            // Called by ApplyRenderer on each renderer it creates, before Build runs. It gives
            // every renderer the project controller, and gives the map renderer the legacy flag,
            // which otherwise defaults to true.
            Func<IWordBuilderRenderer, bool> configureInstance = (IWordBuilderRenderer instance) =>
            {
                if (instance is CWordRendererStakeholderMap)
                {
                    ((CWordRendererStakeholderMap)instance).IsRenderLegacyFiles = isRenderLegacyFiles;
                }
                instance.ProjectController = projectController;
                return true;
            };

            // Adds a count to the files heading only. For example, with 2 files and 1 legacy map
            // and the flag on, the heading becomes "Stakeholder Maps (3)". Any other property gets
            // an empty suffix.
            Func<string, CEStakeholder947, object, string> onSuffixPropertyHeading = (string prop, CEStakeholder947 current, object val) =>
            {
                string suffix = "";
                if (prop == propertyStakeholderFiles)
                {
                    int count = 0;
                    CEStakeholderFile947s files = val as CEStakeholderFile947s;
                    if (files == null)
                    {
                        files = new CEStakeholderFile947s();
                    }
                    count += files.Count;
                    if (isRenderLegacyFiles && current != null && current.StakeholderMaps != null)
                    {
                        count += current.StakeholderMaps.Length;
                    }
                    suffix = string.Format(" ({0})", count);
                }
                return suffix;
            };

            // Keyed by whether the stakeholder is engaging; the "ready" question only applies when not engaging
            Dictionary<bool, CPropertyDetails> lookupPropertiesByEngaging = new Dictionary<bool, CPropertyDetails>();
            // Pass 0 fills the list under key true (engaging) and leaves Ready out; pass 1 fills
            // key false and keeps it. Both passes move the files property to the end, creating it
            // if the metadata lacks one, and mark it visible. Both lists share that same property
            // object.
            for (int pass = 0; pass < 2; pass++)
            {
                CPropertyDetails list = new CPropertyDetails();
                CPropertyDetail propertyFiles = null;
                foreach (CPropertyDetail property in properties)
                {
                    bool include = true;
                    if (property.Name == propertyReady && pass == 0)
                    {
                        include = false;
                    }
                    else if (property.Name == propertyStakeholderFiles)
                    {
                        propertyFiles = property;
                        include = false;
                    }
                    if (include)
                    {
                        list.Add(property);
                    }
                }
                if (propertyFiles == null)
                {
                    propertyFiles = new CPropertyDetail() { Name = propertyStakeholderFiles, DisplayName = "Stakeholder Maps" };
                }
                propertyFiles.IsRenderVisible = true;
                list.Add(propertyFiles);
                lookupPropertiesByEngaging[pass == 0] = list;
            }

            // Properties with a renderer listed here are drawn by that renderer instead of as
            // plain text.
            lookupCustomRenderers[CUtils.GetPropertyName<CEStakeholder947>(o => o.StakeholderCategoryBadges)] = typeof(CWordRendererCategoryBadge);
            lookupCustomRenderers[propertyStakeholderFiles] = typeof(CWordRendererStakeholderMap);

            builder.WriteTitle(title);

            if (isSingleStakeholder)
            {
                // A null Engaging is treated as not engaging, so the readiness property is shown.
                bool isEngaging = CLibraryUtils.ForceBool(stakeholder.Engaging, false);
                CPropertyDetails current = lookupPropertiesByEngaging[isEngaging];
                // A themed divider line goes above the property list, and the first heading gets
                // 10 points of space before it.
                builder.InsertLine(builder.ColorSecondary, 1.25);
                for (int i = 0; i < current.Count; i++)
                {
                    appendStakeholderProperty(builder, current[i], stakeholder, i, current.Count, lookupCustomRenderers, onSuffixPropertyHeading, 10, false, configureInstance);
                }
            }
            else
            {
                // In multi mode stakeholders are grouped by type. Each group starts on a new page
                // under a heading such as "Payer (3)", and each stakeholder after the first within
                // a group also starts a new page. The first property's value is highlighted, and
                // the first heading gets 6 points of space before it.
                List<CExportStakeholderEngagementPlanSummary> summaries = getStakeholderEngagementPlanMultipleSummary(stakeholders);
                builder.InsertSubtitle("Payer / Channel Type Summary");
                for (int summaryIndex = 0; summaryIndex < summaries.Count; summaryIndex++)
                {
                    CExportStakeholderEngagementPlanSummary summary = summaries[summaryIndex];
                    if (summaryIndex > 0)
                    {
                        builder.Instance.InsertBreak(Aspose.Words.BreakType.PageBreak);
                    }
                    builder.InsertSubHeading(string.Format("{0} ({1})", summary.StakeholderTypeName, summary.List.Count));
                    for (int stakeholderIndex = 0; stakeholderIndex < summary.List.Count; stakeholderIndex++)
                    {
                        if (stakeholderIndex > 0)
                        {
                            builder.Instance.InsertBreak(Aspose.Words.BreakType.PageBreak);
                        }
                        CEStakeholder947 current = summary.List[stakeholderIndex];
                        bool isEngaging = CLibraryUtils.ForceBool(current.Engaging, false);
                        CPropertyDetails currentProperties = lookupPropertiesByEngaging[isEngaging];
                        builder.InsertLine(builder.ColorSecondary, 1.25);
                        for (int i = 0; i < currentProperties.Count; i++)
                        {
                            appendStakeholderProperty(builder, currentProperties[i], current, i, currentProperties.Count, lookupCustomRenderers, onSuffixPropertyHeading, 6, i == 0, configureInstance);
                        }
                    }
                }
            }

            word.DocumentTitle = title;
            // The export folder and base name come from path, which already ends in ".docx" from
            // GenerateReport, so saving as Docx produces a file at that exact path.
            word.BaseImagesPath = Path.GetDirectoryName(path) + Path.DirectorySeparatorChar;
            word.ExportFormatType = Aspose.Words.SaveFormat.Docx;
            word.Export(Path.GetFileNameWithoutExtension(path), true);
        }

        /// <summary>
        /// Groups stakeholders by type ID and orders the groups by the type name of each group's
        /// first member. The summary constructor then sorts each group by country name and then
        /// date added. A null list gives an empty result.
        /// </summary>
        private List<CExportStakeholderEngagementPlanSummary> getStakeholderEngagementPlanMultipleSummary(CEStakeholder947s list)
        {
            List<CExportStakeholderEngagementPlanSummary> result = new List<CExportStakeholderEngagementPlanSummary>();
            if (list != null)
            {
                result.AddRange(list
                    .GroupBy(x => x.StakeholderTypeID)
                    .OrderBy(g => g.First().StakeholderTypeIDName)
                    .Select(g => new CExportStakeholderEngagementPlanSummary(g.Key, g.First().StakeholderTypeIDName, g.ToList())));
            }
            return result;
        }

        /// <summary>
        /// Keeps only visible metadata properties, ordered by RenderDisplayOrder and then by name.
        /// For the engagement plan, the CountryID and StakeholderTypeID entries are renamed to
        /// their Name properties, so reflection in appendStakeholderProperty reads display text
        /// instead of IDs. The rename changes the property objects returned by GetEntityMetadata.
        /// </summary>
        private CPropertyDetails getMetadataProperties(int moduleID, string param)
        {
            CPropertyDetails result = new CPropertyDetails();
            CPropertyDetails metadata = ProjectHandler.GetEntityMetadata(moduleID, param);
            if (metadata == null)
            {
                metadata = new CPropertyDetails();
            }
            result.AddRange(metadata.Where(o => o.IsRenderVisible).OrderBy(o2 => o2.RenderDisplayOrder).ThenBy(o3 => o3.Name));

            if (param == "EngagementPlan")
            {
                string propertyCountryID = CUtils.GetPropertyName<CEStakeholder947>(o => o.CountryID);
                string propertyStakeholderTypeID = CUtils.GetPropertyName<CEStakeholder947>(o => o.StakeholderTypeID);
                foreach (CPropertyDetail property in result)
                {
                    if (property.Name == propertyCountryID)
                    {
                        property.Name = CUtils.GetPropertyName<CEStakeholder947>(o => o.CountryIDName);
                    }
                    else if (property.Name == propertyStakeholderTypeID)
                    {
                        property.Name = CUtils.GetPropertyName<CEStakeholder947>(o => o.StakeholderTypeIDName);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Writes one property as a Heading2 heading followed by either its value or the output of
        /// a custom renderer. property.Name must match a public property of CEStakeholder947;
        /// otherwise GetProperty returns null and GetValue throws NullReferenceException.
        /// </summary>
        private void appendStakeholderProperty(CWordDocumentBuilderHelper builder, CPropertyDetail property, CEStakeholder947 item, int index, int length, Dictionary<string, Type> lookupCustomRenderers, Func<string, CEStakeholder947, object, string> onSuffixPropertyHeading, double offsetFirstLine = 0, bool highlightHeadingValue = false, Func<IWordBuilderRenderer, bool> configureInstance = null)
        {
            PropertyInfo propertyInfo = typeof(CEStakeholder947).GetProperty(property.Name);
            object value = propertyInfo.GetValue(item);
            string heading = CLibraryUtils.ForceString(property.DisplayName);
            Type rendererType = null;

            if (lookupCustomRenderers == null)
            {
                lookupCustomRenderers = new Dictionary<string, Type>();
            }
            if (lookupCustomRenderers.ContainsKey(property.Name))
            {
                rendererType = lookupCustomRenderers[property.Name];
            }

            // Boolean and checkbox values become "Yes" or "No"; for example, Engaging true prints
            // "Yes". A null value stays null and prints as an empty string.
            switch (property.DataType)
            {
                case enCDataFormat.Boolean:
                case enCDataFormat.Checkbox:
                    if (value != null)
                    {
                        value = CLibraryUtils.ForceBool(value, false) ? "Yes" : "No";
                    }
                    break;
            }

            // An empty display name falls back to the raw property name. The suffix callback, such
            // as the file count, is added after that.
            if (heading == "")
            {
                heading = property.Name;
            }
            if (onSuffixPropertyHeading != null)
            {
                heading += CLibraryUtils.ForceString(onSuffixPropertyHeading(property.Name, item, value));
            }

            builder.CurrentStyle(StyleIdentifier.Heading2);
            builder.ClearSpacing();
            // Only the first property gets the extra space before its heading, which separates it
            // from the divider line above.
            if (index == 0 && builder.CurrentParagraphFormat != null && offsetFirstLine > 0)
            {
                builder.CurrentParagraphFormat.SpaceBefore = offsetFirstLine;
            }
            builder.Write(heading, false);

            if (rendererType == null)
            {
                builder.Instance.InsertParagraph();
                builder.DefaultStyle();
                builder.ClearSpacing();
                // Highlighting makes the value bold and one point larger than the size the default
                // style gives.
                if (highlightHeadingValue)
                {
                    builder.Instance.Font.Bold = true;
                    builder.Instance.Font.Size += 1;
                }
                builder.Write(CLibraryUtils.ForceString(value), true);
            }
            else
            {
                // The renderer path starts a new paragraph in NoSpacing style and writes an empty
                // run first, so the renderer draws into an empty paragraph under the heading.
                builder.Instance.InsertParagraph();
                builder.CurrentStyle(StyleIdentifier.NoSpacing);
                builder.Write("", false);
                builder.ApplyRenderer(rendererType, property, item, value, index, length, configureInstance);
                builder.Instance.InsertParagraph();
                builder.CurrentStyle(StyleIdentifier.NoSpacing);
            }

            // A blank line separates properties but is not added after the last one. DefaultStyle
            // then resets the formatting for whatever is written next.
            if (index != length - 1)
            {
                builder.WriteNewline();
            }
            builder.DefaultStyle();
        }

        /// <summary>
        /// Fills a six-sheet workbook template. Sheet 1 holds logins, 2 exports, 3 individual
        /// subsection events, 4 per-user event counts, 5 event totals, and sheet 0 summarises the
        /// filters. Rows are written only for users returned by the filtered user query. The two
        /// sentinel dates stand for an unset date filter and are compared on sheet 0 to decide
        /// whether to print the bounds.
        /// </summary>
        private void GenerateSiteStatsReport(string fileName)
        {
            CExcel excel = new CExcel(SiteStatsExcelTemplateFilePath);
            DateTime minDate = new DateTime(1900, 1, 1);
            DateTime maxDate = new DateTime(2099, 12, 31);
            int countryID = CLibraryUtils.ForceInt(GetReportField("FilterCountry"), 0);
            int roleID = CLibraryUtils.ForceInt(GetReportField("FilterRole"), 0);
            DateTime dateFrom = CLibraryUtils.ForceDate(GetReportField("FilterDateFrom"), minDate);
            DateTime dateTo = CLibraryUtils.ForceDate(GetReportField("FilterDateTo"), maxDate);
            int row = 0;
            int col = 0;
            SpreadsheetGear.IRange range = null;
            System.Drawing.Color colorRowShaded = ColorTranslator.FromHtml("#FAF7F2");
            System.Drawing.Color colorRowWhite = ColorTranslator.FromHtml("#FFFFFF");
            bool isShadedRow = false;

            // Login aggregates for the filters, ordered by last login. Their user IDs decide which
            // users may get country columns.
            CELoginAccessHistory947Aggregates logins = new CDALoginAccessHistory947().GetLoginAccessHistory947Aggregate((int)AuthUserID, 0, countryID, roleID, dateFrom, dateTo, 0, enColLoginAccessHistory947Aggregate.LastLogin, true, 0, 0);
            excel.SetActiveWorksheet(1);
            CUserSummary947s users = new CSProject947().UserGetByForeignKeyFilter((int)AuthUserID, 0, 0, roleID, 0, -1, countryID, null, 0, 0, 0, enColUser947.LastName, true, 0, 0);
            CEUserDetail947s userDetails = CSCUserDetail947.Instance().GetAll();
            Base.Business.Entities.CEUserRoles userRoles = CSCUserRole.Instance().GetAll();
            CEUserCountry947s userCountries = CSCUserCountry947.Instance().GetByForeignKey(0, 0, enColUserCountry947.UserID, true, 0, 0);

            // These dictionaries are used as sets keyed by user ID, plus a list of extra countries
            // per user.
            Dictionary<int, List<CEUserCountry947>> lookupUserCountries = new Dictionary<int, List<CEUserCountry947>>();
            Dictionary<int, int> lookupUsers = new Dictionary<int, int>();
            Dictionary<int, int> lookupUsersWithLogin = new Dictionary<int, int>();

            foreach (CELoginAccessHistory947Aggregate login in logins)
            {
                if (!lookupUsersWithLogin.ContainsKey(login.UserID))
                {
                    lookupUsersWithLogin.Add(login.UserID, login.UserID);
                }
            }
            foreach (CUserSummary947 user in users)
            {
                // Dictionary.Add throws ArgumentException if the user query returns the same user
                // ID twice.
                lookupUsers.Add(user.UserID, user.UserID);
                lookupUserCountries.Add(user.UserID, new List<CEUserCountry947>());
            }

            // Sets how many "Other Country" columns the login sheet needs, counting only users
            // that are both listed and have a login. For example, users with 2 and 3 extra
            // countries give 3 columns.
            int maxOtherCountries = 0;
            foreach (CEUserCountry947 userCountry in userCountries)
            {
                if (lookupUsers.ContainsKey(userCountry.UserID) && lookupUsersWithLogin.ContainsKey(userCountry.UserID))
                {
                    List<CEUserCountry947> countries = lookupUserCountries[userCountry.UserID];
                    countries.Add(userCountry);
                    maxOtherCountries = Math.Max(maxOtherCountries, countries.Count());
                }
            }

            // Login summary sheet
            col = 6;
            row = 0;
            for (int i = 0; i < maxOtherCountries; i++)
            {
                AddCellTextAndIncrementCol(ref row, ref col, "Other Country", excel);
            }
            AddCellTextAndIncrementCol(ref row, ref col, "Roles", excel);
            range = excel.ActiveWorksheet.Cells[row, 0, row, 6 + maxOtherCountries];
            range.Interior.Color = (SpreadsheetGear.Drawing.Color)ColorTranslator.FromHtml("#C0C0C0");
            range.Font.Bold = true;

            row = 1;
            foreach (CELoginAccessHistory947Aggregate login in logins)
            {
                col = 0;
                if (lookupUsers.ContainsKey(login.UserID))
                {
                    // Only the first five columns of each login row get the row shading.
                    range = excel.ActiveWorksheet.Cells[row, 0, row, 4];
                    range.Interior.Color = (SpreadsheetGear.Drawing.Color)(isShadedRow ? colorRowShaded : colorRowWhite);
                    range.Font.Bold = false;
                    range.HorizontalAlignment = SpreadsheetGear.HAlign.Left;
                    range.Style.VerticalAlignment = SpreadsheetGear.VAlign.Top;

                    AddCellTextAndIncrementCol(ref row, ref col, login.FirstName, excel);
                    AddCellTextAndIncrementCol(ref row, ref col, login.LastName, excel);
                    AddCellTextAndIncrementCol(ref row, ref col, login.Email, excel);
                    AddCellTextAndIncrementCol(ref row, ref col, login.LoginNum.ToString(), excel);
                    AddCellTextAndIncrementCol(ref row, ref col, login.LastLogin.ToString(), excel);

                    // The primary country comes from the first user detail whose UserID matches.
                    foreach (CEUserDetail947 userDetail in userDetails)
                    {
                        if (login.UserID == userDetail.UserID)
                        {
                            string primaryCountry = CLibraryUtils.ForceString(userDetail.CountryIDName);
                            AddCellTextAndIncrementCol(ref row, ref col, primaryCountry, excel);
                            break;
                        }
                    }

                    List<CEUserCountry947> otherCountries = lookupUserCountries[login.UserID];
                    foreach (CEUserCountry947 otherCountry in otherCountries)
                    {
                        AddCellTextAndIncrementCol(ref row, ref col, otherCountry.CountryIDName, excel);
                    }
                    // Blank cells pad the row up to maxOtherCountries, so the roles text lines up
                    // under the Roles header.
                    for (int i = otherCountries.Count(); i < maxOtherCountries; i++)
                    {
                        AddCellTextAndIncrementCol(ref row, ref col, "", excel);
                    }

                    string roles = "";
                    foreach (Base.Business.Entities.CEUserRole userRole in userRoles)
                    {
                        if (login.UserID == userRole.UserID)
                        {
                            // Role names are joined in the order the user-role list returns them.
                            roles = roles + (roles != "" ? " ," : "") + userRole.RoleIDName;
                        }
                    }
                    AddCellTextAndIncrementCol(ref row, ref col, roles, excel);

                    // Column 4 holds the last login value, and the date-time number format is
                    // applied to it.
                    range = excel.ActiveWorksheet.Cells[row, 4, row, 4];
                    range.NumberFormat = "MM/DD/YYYY HH:mm:ss";
                    // The row and the shading flip advance only for listed users, so skipped
                    // logins leave no gaps.
                    row++;
                    isShadedRow = !isShadedRow;
                }
            }

            // Export history sheet
            row = 1;
            excel.SetActiveWorksheet(2);
            // The shading flag is not reset between sheets, so the first row here continues the
            // alternation from the login sheet.
            CEExportHistory947Aggregates exports = new CDAExportHistory947().GetExportHistory947Aggregate((int)AuthUserID, 0, countryID, roleID, dateFrom, dateTo, 0, enColExportHistory947Aggregate.LastExport, true, 0, 0);
            foreach (CEExportHistory947Aggregate export in exports)
            {
                if (lookupUsers.ContainsKey(export.UserID))
                {
                    col = 0;
                    range = excel.ActiveWorksheet.Cells[row, 0, row, 2];
                    range.Interior.Color = (SpreadsheetGear.Drawing.Color)(isShadedRow ? colorRowShaded : colorRowWhite);
                    range.Font.Bold = false;
                    range.HorizontalAlignment = SpreadsheetGear.HAlign.Left;
                    range.Style.VerticalAlignment = SpreadsheetGear.VAlign.Top;

                    AddCellTextAndIncrementCol(ref row, ref col, export.Email, excel);
                    AddCellTextAndIncrementCol(ref row, ref col, export.ExportNum.ToString(), excel);
                    AddCellTextAndIncrementCol(ref row, ref col, export.LastExport.ToString(), excel);

                    range = excel.ActiveWorksheet.Cells[row, 2, row, 2];
                    range.NumberFormat = "MM/DD/YYYY HH:mm:ss";
                    row++;
                    isShadedRow = !isShadedRow;
                }
            }

            // Subsection activity sheet
            row = 1;
            excel.SetActiveWorksheet(3);
            CESubsectionStats947s subsectionStats = CSCSubsectionStats947.Instance().GetByForeignKey(0, 0, 0, countryID, roleID, dateFrom, dateTo, 0);
            // Attaches the matching user summary to each stat. Rows are only written when
            // lookupUsers contains the stat's user, which means User was set by this loop before
            // its Username is read.
            foreach (CESubsectionStats947 stat in subsectionStats)
            {
                foreach (CUserSummary947 user in users)
                {
                    if (stat.UserID == user.UserID)
                    {
                        stat.User = user;
                    }
                }
            }
            foreach (CESubsectionStats947 stat in subsectionStats)
            {
                if (lookupUsers.ContainsKey(stat.UserID))
                {
                    col = 0;
                    range = excel.ActiveWorksheet.Cells[row, 0, row, 3];
                    range.Interior.Color = (SpreadsheetGear.Drawing.Color)(isShadedRow ? colorRowShaded : colorRowWhite);
                    range.Font.Bold = false;
                    range.HorizontalAlignment = SpreadsheetGear.HAlign.Left;
                    range.Style.VerticalAlignment = SpreadsheetGear.VAlign.Top;

                    AddCellTextAndIncrementCol(ref row, ref col, stat.User.Username, excel);
                    AddCellTextAndIncrementCol(ref row, ref col, stat.SubsectionIDName, excel);
                    AddCellTextAndIncrementCol(ref row, ref col, stat.SubsectionStatsTypeIDName.ToString(), excel);
                    AddCellTextAndIncrementCol(ref row, ref col, stat.DateAdded.ToString(), excel);

                    range = excel.ActiveWorksheet.Cells[row, 3, row, 3];
                    range.NumberFormat = "MM/DD/YYYY HH:mm:ss";
                    row++;
                    isShadedRow = !isShadedRow;
                }
            }

            // Subsection activity per user sheet
            row = 1;
            excel.SetActiveWorksheet(4);
            // Aggregates by user, subsection and stat type. The first stat of each group becomes
            // the aggregate row, and its Count is set on that same object from subsectionStats.
            // For example, three events of one type on one subsection by one user give one row
            // with Count 3.
            CESubsectionStats947s statsPerUser = new CESubsectionStats947s();
            foreach (CESubsectionStats947 stat in subsectionStats)
            {
                bool found = false;
                foreach (CESubsectionStats947 existing in statsPerUser)
                {
                    if (stat.UserID == existing.UserID && stat.SubsectionID == existing.SubsectionID && stat.SubsectionStatsTypeID == existing.SubsectionStatsTypeID)
                    {
                        existing.Count += 1;
                        found = true;
                        break;
                    }
                }
                if (!found)
                {
                    stat.Count = 1;
                    statsPerUser.Add(stat);
                }
            }
            foreach (CESubsectionStats947 stat in statsPerUser)
            {
                if (lookupUsers.ContainsKey(stat.UserID))
                {
                    col = 0;
                    range = excel.ActiveWorksheet.Cells[row, 0, row, 2];
                    range.Interior.Color = (SpreadsheetGear.Drawing.Color)(isShadedRow ? colorRowShaded : colorRowWhite);
                    range.Font.Bold = false;
                    range.HorizontalAlignment = SpreadsheetGear.HAlign.Left;
                    range.Style.VerticalAlignment = SpreadsheetGear.VAlign.Top;

                    AddCellTextAndIncrementCol(ref row, ref col, stat.User.Username, excel);
                    AddCellTextAndIncrementCol(ref row, ref col, stat.SubsectionIDName, excel);
                    AddCellTextAndIncrementCol(ref row, ref col, stat.SubsectionStatsTypeIDName.ToString(), excel);
                    AddCellTextAndIncrementCol(ref row, ref col, stat.Count.ToString(), excel);
                    row++;
                    isShadedRow = !isShadedRow;
                }
            }

            // Subsection activity totals sheet
            row = 1;
            excel.SetActiveWorksheet(5);
            // Totals are grouped by subsection and stat type across all users. The first stat of
            // each group is again the carrier and its Count is reset to 1 here. That can overwrite
            // a per-user count on the same object, but sheet 4 has already been written.
            CESubsectionStats947s statsTotals = new CESubsectionStats947s();
            foreach (CESubsectionStats947 stat in subsectionStats)
            {
                bool found = false;
                foreach (CESubsectionStats947 existing in statsTotals)
                {
                    if (stat.SubsectionID == existing.SubsectionID && stat.SubsectionStatsTypeID == existing.SubsectionStatsTypeID)
                    {
                        existing.Count += 1;
                        found = true;
                        break;
                    }
                }
                if (!found)
                {
                    stat.Count = 1;
                    statsTotals.Add(stat);
                }
            }
            foreach (CESubsectionStats947 stat in statsTotals)
            {
                if (lookupUsers.ContainsKey(stat.UserID))
                {
                    col = 0;
                    range = excel.ActiveWorksheet.Cells[row, 0, row, 3];
                    range.Interior.Color = (SpreadsheetGear.Drawing.Color)(isShadedRow ? colorRowShaded : colorRowWhite);
                    range.Font.Bold = false;
                    range.HorizontalAlignment = SpreadsheetGear.HAlign.Left;
                    range.Style.VerticalAlignment = SpreadsheetGear.VAlign.Top;

                    AddCellTextAndIncrementCol(ref row, ref col, stat.SubsectionIDName, excel);
                    AddCellTextAndIncrementCol(ref row, ref col, stat.SubsectionStatsTypeIDName.ToString(), excel);
                    AddCellTextAndIncrementCol(ref row, ref col, stat.Count.ToString(), excel);
                    row++;
                    isShadedRow = !isShadedRow;
                }
            }

            // Filter summary sheet
            excel.SetActiveWorksheet(0);
            if (countryID != 0)
            {
                string countryName = CLibraryUtils.ForceString(GetReportField("FilterCountryStr"));
                row = 9;
                col = 1;
                excel.SetWorksheetCellText(ref row, ref col, countryName, 0, false, false, -1);
            }
            if (roleID != 0)
            {
                string roleName = CLibraryUtils.ForceString(GetReportField("FilterRoleStr"));
                row = 10;
                col = 1;
                excel.SetWorksheetCellText(ref row, ref col, roleName, 0, false, false, -1);
            }
            if (dateFrom != minDate)
            {
                row = 11;
                col = 1;
                excel.SetWorksheetCellText(ref row, ref col, dateFrom.ToString(), 0, false, false, -1);
                range = excel.ActiveWorksheet.Cells[row, col, row, col];
                range.NumberFormat = "MM/DD/YYYY";
            }
            if (dateTo != maxDate)
            {
                row = 12;
                col = 1;
                excel.SetWorksheetCellText(ref row, ref col, dateTo.ToString(), 0, false, false, -1);
                range = excel.ActiveWorksheet.Cells[row, col, row, col];
                range.NumberFormat = "MM/DD/YYYY";
            }
            row = 14;
            col = 1;
            excel.SetWorksheetCellText(ref row, ref col, DateTime.Now.ToString(), 0, false, false, -1);
            range = excel.ActiveWorksheet.Cells[row, col, row, col];
            range.NumberFormat = "MM/DD/YYYY HH:mm:ss";

            excel.BaseImagesPath = UserExportPathBase;
            excel.Export(fileName);
        }

        /// <summary>
        /// Builds the user summary sheet from the service's filtered user list. Each column is
        /// declared once through addReportProperty, which keeps three parallel lists of heading,
        /// reflected property and width. The header goes in row 4, one data row follows per user,
        /// and rows 0–3 are merged as a title area. The extension in path is removed before
        /// exporting.
        /// </summary>
        private void exportUserSummaryReport(string path)
        {
            ws947 service = new ws947();
            // Each filter is read as an integer with a default of 0, except the email-request
            // filter, which defaults to -1. Sorting defaults to last name, ascending.
            CServiceResult serviceResult = service.UserGetByForeignKeyFilter(
                0,
                getReportFilterID("FilterAccountStatus", 0),
                getReportFilterID("FilterRole", 0),
                getReportFilterID("FilterDepartment", 0),
                getReportFilterID("FilterEmailRequest", -1),
                getReportFilterID("FilterCountry", 0),
                GetReportField("FilterTextSearch"),
                getReportFilterID("FilterRegion", 0),
                getReportFilterID("FilterClassification", 0),
                getReportFilterID("FilterPlatform", 0),
                CUtils.ForceValidEnumValue<enColUser947>(GetReportField("SortColumn"), enColUser947.LastName),
                CLibraryUtils.ForceBool(GetReportField("SortASC"), true),
                0, 0);
            // A null result, null data or a list of another type leave users null; they are
            // replaced by an empty list before rendering.
            CServiceDataEnumerable data = serviceResult != null ? serviceResult.Data as CServiceDataEnumerable : null;
            CUserSummary947s users = data != null ? data.List as CUserSummary947s : null;
            NameValueCollection styles = ProjectHandler.GetDynamicStylesheetTokens();
            CExcel excel = new CExcel(GetTemplateFilePath(IsDemoMode ? "Template_UserSummary_demo" : "Template_UserSummary", new string[] { ".xls" }));
            int sheetIndex = excel.ActiveWorksheet.Index;
            int col = 0;
            int row = 0;
            List<string> headers = new List<string>();
            List<PropertyInfo> properties = new List<PropertyInfo>();
            List<double> columnWidths = new List<double>();
            List<int> centeredColumns = new List<int>();
            SpreadsheetGear.IRange range;

            // These render settings drive ApplyCellRangeRenderStyles below: a themed, centered,
            // bold header and alternating backgrounds for content rows.
            excel.RenderSetting.HeaderRow.HorizontalAlignment = SpreadsheetGear.HAlign.Center;
            excel.RenderSetting.HeaderRow.BackgroundColor = ColorTranslator.FromHtml(styles["COLOR_SECONDARY"]);
            excel.RenderSetting.HeaderRow.ForegroundColor = System.Drawing.Color.White;
            excel.RenderSetting.HeaderRow.ToggleBold = true;
            excel.RenderSetting.ContentRowOdd.BackgroundColor = ColorTranslator.FromHtml("#FAFAFA");
            excel.RenderSetting.ContentRowEven.BackgroundColor = System.Drawing.Color.White;

            this.addReportProperty<CUserSummary947>("First Name", o => o.FirstName, headers, properties, columnWidths, 22);
            this.addReportProperty<CUserSummary947>("Last Name", o => o.LastName, headers, properties, columnWidths, 22);
            this.addReportProperty<CUserSummary947>("E-mail", o => o.Username, headers, properties, columnWidths, 30);
            // headers.Count is read before the next property is added, so it is the zero-based
            // index of that column. Login Count is column 3 and Last Login column 4.
            centeredColumns.Add(headers.Count);
            this.addReportProperty<CUserSummary947>("Login Count", o => o.LoginNum, headers, properties, columnWidths, 12);
            centeredColumns.Add(headers.Count);
            this.addReportProperty<CUserSummary947>("Last Login", o => o.LastLogin, headers, properties, columnWidths, 20);
            this.addReportProperty<CUserSummary947>("User Type", o => o.UserRoleName, headers, properties, columnWidths, 20);
            this.addReportProperty<CUserSummary947>("Department", o => o.UserDepartmentName, headers, properties, columnWidths, 25);
            this.addReportProperty<CUserSummary947>("Primary Country", o => o.UserPrimaryCountryName, headers, properties, columnWidths, 25);
            this.addReportProperty<CUserSummary947>("Other Countries", o => o.UserSecondaryCountryName, headers, properties, columnWidths, 25);
            this.addReportProperty<CUserSummary947>("Status", o => o.UserAccountStatusDisplayName, headers, properties, columnWidths, 14);
            // Demo mode only changes the heading text; the data still comes from
            // UserAccessPlatforms.
            this.addReportProperty<CUserSummary947>(ProjectHandler.IsDemoMode ? "Products" : "Platforms", o => o.UserAccessPlatforms, headers, properties, columnWidths, 25);
            this.addReportProperty<CUserSummary947>("Franchises", o => o.UserAccessClassifications, headers, properties, columnWidths, 25);

            if (users == null)
            {
                users = new CUserSummary947s();
            }

            row = 4;
            col = 0;
            for (int i = 0; i < headers.Count; i++)
            {
                excel.SetWorksheetCellText(ref row, ref col, headers[i], sheetIndex, false, true, columnWidths[i]);
            }
            row++;

            for (int userIndex = 0; userIndex < users.Count; userIndex++)
            {
                CUserSummary947 user = users[userIndex];
                col = 0;
                for (int propertyIndex = 0; propertyIndex < properties.Count; propertyIndex++)
                {
                    PropertyInfo property = properties[propertyIndex];
                    // Null values print as empty text and dates use a month-name format with
                    // seconds and AM/PM; anything else goes through string.Format.
                    object value = property.GetValue(user);
                    if (value == null)
                    {
                        value = "";
                    }
                    else if (value is DateTime)
                    {
                        value = ((DateTime)value).ToString("MMM dd, yyyy h:mm:ss tt");
                    }
                    excel.SetWorksheetCellText(ref row, ref col, string.Format("{0}", value));
                    col++;
                }
                range = excel.ActiveWorksheet.Cells[row, 0, row, col - 1];
                range.Cells.Interior.Color = (SpreadsheetGear.Drawing.Color)System.Drawing.Color.Red;
                // The last argument picks the even-row style. The first user (index 0) gives
                // (0+1)%2 = 1, so it uses the odd style, and the second uses the even style.
                excel.ApplyCellRangeRenderStyles(row, 0, 1, col, false, (userIndex + 1) % 2 == 0);
                row++;
            }

            range = excel.ActiveWorksheet.UsedRange;
            range.VerticalAlignment = SpreadsheetGear.VAlign.Top;
            range.Cells.Borders.Weight = SpreadsheetGear.BorderWeight.Thin;
            range.Cells.Borders.Color = (SpreadsheetGear.Drawing.Color)ColorTranslator.FromHtml("#E0E0E0");
            range.WrapText = true;

            // Restyles the header row (row 4, across every header column) after the borders pass,
            // so these settings are applied last.
            range = excel.ApplyCellRangeRenderStyles(4, 0, 1, headers.Count, true, false);
            range.HorizontalAlignment = SpreadsheetGear.HAlign.Center;
            range.VerticalAlignment = SpreadsheetGear.VAlign.Center;
            range.Font.Bold = true;
            range.RowHeight = 20;

            int usedRowCount = excel.ActiveWorksheet.UsedRange.RowCount;
            foreach (int columnIndex in centeredColumns)
            {
                // Centers the Login Count and Last Login columns from the first data row, row 5,
                // down to row 4 + usedRowCount − 1.
                range = excel.ActiveWorksheet.Cells[5, columnIndex, 4 + usedRowCount - 1, columnIndex];
                range.HorizontalAlignment = SpreadsheetGear.HAlign.Center;
            }

            // Merges the title area, rows 0–3, across the width of the header row.
            range = excel.ActiveWorksheet.Cells[0, 0, 3, headers.Count - 1];
            range.Merge();

            excel.BaseImagesPath = Path.GetDirectoryName(path);
            excel.Export(Path.GetFileNameWithoutExtension(path));
        }

        /// <summary>
        /// Adds one column definition. The three lists always grow together, so index i of headers,
        /// properties and columnWidthList describe the same column.
        /// </summary>
        private void addReportProperty<T>(string heading, System.Linq.Expressions.Expression<Func<T, object>> expression, List<string> headers, List<PropertyInfo> properties, List<double> columnWidthList, double columnWidth = 20)
        {
            PropertyInfo property = CUtils.GetProperty<T>(expression);
            headers.Add(heading);
            properties.Add(property);
            columnWidthList.Add(columnWidth);
        }

        /// <summary>
        /// Reads an integer report field, returning defaultValue when it is missing or not a
        /// number.
        /// </summary>
        private int getReportFilterID(string key, int defaultValue = 0)
        {
            return CLibraryUtils.ForceInt(GetReportField(key), defaultValue);
        }

        /// <summary>
        /// One group in the engagement plan summary. The constructor copies the given members
        /// sorted by country name and then by date added; a null list gives an empty group.
        /// </summary>
        protected class CExportStakeholderEngagementPlanSummary
        {
            public int StakeholderTypeID { get; set; }
            public string StakeholderTypeName { get; set; }
            public Project947.Business.Entities.CEStakeholder947s List { get; set; }

            public CExportStakeholderEngagementPlanSummary(int mStakeholderTypeID, string mName, System.Collections.Generic.List<Project947.Business.Entities.CEStakeholder947> mList)
            {
                this.StakeholderTypeID = mStakeholderTypeID;
                this.StakeholderTypeName = mName;
                this.List = new Project947.Business.Entities.CEStakeholder947s();
                if (mList != null)
                {
                    this.List.AddRange(mList.OrderBy(o => o.CountryIDName).ThenBy(o => o.DateAdded));
                }
            }
        }

        /// <summary>
        /// Wraps an Aspose.Words DocumentBuilder with style, spacing, title, line and image helpers
        /// for the V2 report and its renderers. Style and spacing changes apply to the paragraph at
        /// the builder's cursor, so callers set them just before writing. Theme colors are read
        /// lazily from the project's stylesheet tokens and cached on the instance.
        /// </summary>
        protected class CWordDocumentBuilderHelper
        {
            private double m_imagePageSizePct;
            private NameValueCollection m_projectStyles;
            private System.Drawing.Color? m_colorPrimary;
            private System.Drawing.Color? m_colorSecondary;
            public DocumentBuilder Instance { get; set; }

            public NameValueCollection ProjectStyles { get { if (m_projectStyles == null) { m_projectStyles = CAppManager.ProjectHandler.GetDynamicStylesheetTokens(); } return m_projectStyles; } }

            /// <summary>
            /// Sets the share of the page an auto-sized image may fill. Zero or negative values are
            /// replaced with 0.35.
            /// </summary>
            public CWordDocumentBuilderHelper(DocumentBuilder doc, double imagePageSizePct = 0.65)
            {
                this.Instance = doc;
                this.m_imagePageSizePct = imagePageSizePct;
                if (this.m_imagePageSizePct <= 0)
                {
                    this.m_imagePageSizePct = 0.35;
                }
            }

            /// <summary>
            /// Each color is parsed from its token on first use and then reused; the null check and
            /// the HasValue check test the same thing.
            /// </summary>
            public System.Drawing.Color ColorPrimary { get { if ((m_colorPrimary == null || !m_colorPrimary.HasValue)) { m_colorPrimary = System.Drawing.ColorTranslator.FromHtml(ProjectStyles["COLOR_PRIMARY"]); } return m_colorPrimary.Value; } }
            public System.Drawing.Color ColorSecondary { get { if ((m_colorSecondary == null || !m_colorSecondary.HasValue)) { m_colorSecondary = System.Drawing.ColorTranslator.FromHtml(ProjectStyles["COLOR_SECONDARY"]); } return m_colorSecondary.Value; } }

            public Aspose.Words.Paragraph CurrentParagraph { get { return this.Instance.CurrentParagraph; } }
            public Aspose.Words.ParagraphFormat CurrentParagraphFormat { get { return this.CurrentParagraph.ParagraphFormat; } }

            public void AlignParagraph(Aspose.Words.ParagraphAlignment alignment = Aspose.Words.ParagraphAlignment.Left)
            {
                this.CurrentParagraphFormat.Alignment = alignment;
            }

            public void CurrentStyle(Aspose.Words.StyleIdentifier style = StyleIdentifier.Normal)
            {
                this.CurrentParagraphFormat.StyleIdentifier = style;
            }

            public void ClearSpacing()
            {
                this.CurrentParagraphFormat.SpaceBeforeAuto = false;
                this.CurrentParagraphFormat.SpaceBefore = 0;
                this.CurrentParagraphFormat.SpaceAfterAuto = false;
                this.CurrentParagraphFormat.SpaceAfter = 0;
            }

            /// <summary>
            /// Null text is written as an empty string. With newline set, Writeln ends the current
            /// paragraph, so later style changes apply to the next one.
            /// </summary>
            public void Write(string text, bool newline = false)
            {
                text = CLibraryUtils.ForceString(text);
                if (newline)
                {
                    this.Instance.Writeln(text);
                }
                else
                {
                    this.Instance.Write(text);
                }
            }

            public void WriteNewline()
            {
                this.Write("", true);
            }

            /// <summary>
            /// The Title style and centering apply only to the title paragraph; Writeln moves to a
            /// new paragraph, and DefaultStyle resets that new paragraph to left-aligned plain
            /// formatting.
            /// </summary>
            public void WriteTitle(string title)
            {
                this.CurrentParagraph.ParagraphFormat.StyleIdentifier = StyleIdentifier.Title;
                this.AlignParagraph(Aspose.Words.ParagraphAlignment.Center);
                this.Write(title, true);
                DefaultStyle();
            }

            /// <summary>
            /// Inserts an image, or writes "File not found" with the file name when the path does
            /// not exist. When both width and height are given they are used unchanged. Otherwise
            /// the pixel size is converted to points and fitted into a box of page width and height
            /// times the size share. For example, with a share of 0.65 and a 612×792-point page the
            /// box is 397.8×514.8; an 800×600-pixel image is 600×450 points, so it is scaled to
            /// 397.8×298.35. imageLink, when given, makes the image a hyperlink.
            /// </summary>
            public void InsertImage(string path, double? width = null, double? height = null, string imageLink = null)
            {
                if (File.Exists(path))
                {
                    double tWidth;
                    double tHeight;

                    if (width != null && width.HasValue && height != null && height.HasValue)
                    {
                        tWidth = width.Value;
                        tHeight = height.Value;
                    }
                    else
                    {
                        var pageWidth = this.Instance.PageSetup.PageWidth * m_imagePageSizePct;
                        var pageHeight = this.Instance.PageSetup.PageHeight * m_imagePageSizePct;

                        using (var image = System.Drawing.Image.FromFile(path))
                        {
                            var imageWidth = Aspose.Words.ConvertUtil.PixelToPoint(image.Width);
                            var imageHeight = Aspose.Words.ConvertUtil.PixelToPoint(image.Height);

                            if (imageWidth <= pageWidth && imageHeight <= pageHeight)
                            {
                                tWidth = imageWidth;
                                tHeight = imageHeight;
                            }
                            else if (imageWidth <= pageWidth && imageHeight > pageHeight)
                            {   // Given height is greater than the page height, but the width will fit by padding the width with white space
                                tHeight = pageHeight;   // 0.65*8.0 = 5.2
                                double ratioWidth = pageHeight / (imageHeight * 1.0);   // (0.65*8.0) / (6.0) *1.0  = 5.2 / 6.0
                                tWidth = imageWidth * ratioWidth;   // 4.0 * (5.2 / 6.0)  = 3.4666
                            }
                            else if (imageHeight <= pageHeight && imageWidth > pageWidth)
                            {   // Given width is greater than the page width, but the height will fit by padding the height with white space
                                tWidth = pageWidth;  // 0.65*10.0 = 6.5
                                double ratioWidth = pageWidth / (imageWidth * 1.0);  // (0.65*10.00) / (5.0) *1.0 = 6.5 / 5.0
                                tHeight = imageHeight * ratioWidth;  // 6.0 * (6.5 / 5.0) = 7.8 
                            }
                            else
                            {   // Make the images equal in width and height by extending the height on the bottom with white space
                                tWidth = pageWidth;
                                double ratioWidth = pageWidth / (imageWidth * 1.0); 
                                tHeight = imageHeight * ratioWidth; 
                            }
                        }
                    }

                    Aspose.Words.Drawing.Shape imageShape = this.Instance.InsertImage(path, tWidth, tHeight);
                    if (imageLink != null)
                    {
                        imageShape.HRef = imageLink;
                    }
                }
                else
                {
                    this.Instance.Write("File not found: " + Path.GetFileName(path));
                }
            }
            /// <summary>
            /// Inserts a horizontal rule as wide as the current section's text area, centered on
            /// the page and positioned relative to the current paragraph. A missing color becomes
            /// dark gray, and a non-positive weight becomes 1.
            /// </summary>
            public Aspose.Words.Drawing.Shape InsertLine(System.Drawing.Color? color = null, double weight = 1)
            {
                if (color == null || !color.HasValue)
                {
                    color = System.Drawing.Color.DarkGray;
                }
                if (weight <= 0)
                {
                    weight = 1.0;
                }

                Aspose.Words.PageSetup pageSetup = this.Instance.CurrentSection.PageSetup;
                Aspose.Words.Drawing.Shape shape = new Aspose.Words.Drawing.Shape(Instance.Document, Aspose.Words.Drawing.ShapeType.Line);
                shape.StrokeWeight = weight;
                shape.StrokeColor = color.Value;
                shape.Width = pageSetup.PageWidth - (pageSetup.LeftMargin + pageSetup.RightMargin);
                shape.RelativeHorizontalPosition = RelativeHorizontalPosition.Page;
                shape.HorizontalAlignment = Aspose.Words.Drawing.HorizontalAlignment.Center;
                shape.RelativeVerticalPosition = RelativeVerticalPosition.Paragraph;
                this.Instance.InsertNode(shape);
                return shape;
            }

            /// <summary>
            /// Resets the builder to left alignment and clears both font and paragraph formatting,
            /// so the styling of one block does not carry into the next.
            /// </summary>
            public void DefaultStyle()
            {
                this.AlignParagraph();
                this.Instance.Font.ClearFormatting();
                this.Instance.ParagraphFormat.ClearFormatting();
            }
            /// <summary>
            /// mType needs a public parameterless constructor and must implement
            /// IWordBuilderRenderer, or the cast fails. configureInstance runs before Build and its
            /// return value is ignored. Any exception is logged and rethrown.
            /// </summary>
            public void ApplyRenderer(Type mType, CPropertyDetail property, object item, object value, int index, int length, Func<IWordBuilderRenderer, bool> configureInstance = null)
            {
                IWordBuilderRenderer renderer = (IWordBuilderRenderer)Activator.CreateInstance(mType);
                try
                {
                    if (configureInstance != null)
                    {
                        configureInstance(renderer);
                    }

                    renderer.Build(this, property, item, value, index, length);
                }
                catch (Exception e)
                {
                    CUtils.Log(e, true);
                    throw;
                }
            }

            /// <summary>
            /// Writes one Subtitle paragraph and resets to Normal style, then to default
            /// formatting, for the text that follows.
            /// </summary>
            public void InsertSubtitle(string val)
            {
                this.CurrentStyle(Aspose.Words.StyleIdentifier.Subtitle);
                this.Write(val, true);
                this.CurrentStyle(StyleIdentifier.Normal);
                this.DefaultStyle();
            }

            /// <summary>
            /// Same pattern as InsertSubtitle, with the Heading1 style; used for the stakeholder
            /// type group headings.
            /// </summary>
            public void InsertSubHeading(string val)
            {
                this.CurrentStyle(Aspose.Words.StyleIdentifier.Heading1);
                this.Write(val, true);
                this.CurrentStyle(StyleIdentifier.Normal);
                this.DefaultStyle();
            }
        }

        /// <summary>
        /// Contract for the custom property renderers created by ApplyRenderer. ProjectController
        /// is set through the configureInstance callback before Build is called.
        /// </summary>
        protected interface IWordBuilderRenderer
        {
            CProjectController947 ProjectController { get; set; }

            void Build(CWordDocumentBuilderHelper builder, CPropertyDetail property, object item, object value, int index, int length);
        }

        /// <summary>
        /// Default renderer with an empty Build. Subclasses call it before drawing their own
        /// content.
        /// </summary>
        protected class CWordRendererBase : IWordBuilderRenderer
        {
            public CProjectController947 ProjectController { get; set; }

            public CWordRendererBase()
            {
            }

            public virtual void Build(CWordDocumentBuilderHelper builder, CPropertyDetail property, object item, object value, int index, int length)
            {

            }
        }

        /// <summary>
        /// Draws a stakeholder's files, and its legacy maps when enabled, as titled entries. Each
        /// entry is an embedded image, a hyperlink, a details link or a "not available" note. When
        /// there is nothing to show it writes an italic notice instead.
        /// </summary>
        protected class CWordRendererStakeholderMap : CWordRendererBase
        {
            private const string MESSAGE_NO_ITEMS_FOUND = "There are no Stakeholder Maps available for the country’s payer / channel type and category.";

            private System.Drawing.Color? m_hyperlinkColor;

            // Local copy of our project editor path so we can embed the files without "web" streams that may timeout
            private string m_filePathBase;

            /// <summary>
            /// Resolved once from CAppManager and reused for every file this renderer embeds.
            /// </summary>
            public string FilePathBase { get { if (m_filePathBase == null) { m_filePathBase = CAppManager.ProjectEditorPathBase; } return m_filePathBase; } }

            public System.Drawing.Color HyperlinkColor { get { if (m_hyperlinkColor == null || !m_hyperlinkColor.HasValue) { m_hyperlinkColor = System.Drawing.ColorTranslator.FromHtml("#2196F3"); } return m_hyperlinkColor.Value; } }

            public bool IsRenderLegacyFiles { get; set; }



            /// <summary>
            /// Legacy files are on by default; the V2 report's configureInstance callback replaces
            /// this with its own setting.
            /// </summary>
            public CWordRendererStakeholderMap()
            {
                this.IsRenderLegacyFiles = true;
            }

            /// <summary>
            /// Only jpg, png and bmp are embedded; the comparison ignores case and expects the
            /// extension without a dot. Anything else, including gif, is shown as a link.
            /// </summary>
            private bool canEmbedImage(object item)
            {
                bool result = false;

                string extension = null;
                if (item is CEStakeholderFile947)
                {
                    extension = ((CEStakeholderFile947)item).RepositoryResourceFileExtension;
                }
                else if (item is CEStakeholderMap947)
                {
                    extension = ((CEStakeholderMap947)item).FileExtension;
                }

                extension = CLibraryUtils.ForceString(extension).ToLower();
                switch (extension)
                {
                    case "jpg":
                    case "png":
                    case "bmp":
                        result = true;
                        break;
                };

                return result;
            }

            /// <summary>
            /// value is the stakeholder's file list and item the stakeholder. Legacy maps are
            /// written first, then repository files. Both share one running index, so the spacing
            /// and the check for the last entry cover the combined list.
            /// </summary>
            public override void Build(CWordDocumentBuilderHelper builder, CPropertyDetail property, object item, object value, int index, int length)
            {
                base.Build(builder, property, item, value, index, length);

                bool isPlural = true;

                CEStakeholder947 stakeholder = item as CEStakeholder947;
                CEStakeholderFile947s files = value as CEStakeholderFile947s;
                CEStakeholderMap947s lstMaps = null;

                if (this.IsRenderLegacyFiles && stakeholder != null && stakeholder.StakeholderMaps != null)
                {
                    lstMaps = new CEStakeholderMap947s();
                    lstMaps.AddRange(stakeholder.StakeholderMaps);
                    // ConfigureFilePathEntityOptions is called on the stakeholder before its maps
                    // are drawn, and it needs ProjectController to have been set by the configure
                    // callback.
                    ProjectController.ConfigureFilePathEntityOptions(stakeholder);
                }
                if (files == null)
                {
                    files = new CEStakeholderFile947s();
                }
                if (lstMaps == null)
                {
                    lstMaps = new CEStakeholderMap947s();
                }

                // isPlural is false only when there are neither files nor legacy maps to show, and
                // then the notice is written instead of any entries.
                if (files.Count() <= 0 && lstMaps.Count() <= 0)
                {
                    isPlural = false;
                }

                if (isPlural)
                {
                    int desiredIndex = 0;
                    // Maps are counted only when legacy rendering is on; for example, 1 map and 2
                    // files give a count of 3.
                    int combinedCount = files.Count + (this.IsRenderLegacyFiles ? lstMaps.Count : 0);
                    if (this.IsRenderLegacyFiles)
                    {
                        foreach (var f in lstMaps)
                        {
                            this.writeFile(builder, stakeholder, f, ref desiredIndex, combinedCount);
                        }
                    }
                    foreach (var f in files)
                    {
                        this.writeFile(builder, stakeholder, f, ref desiredIndex, combinedCount);
                    }
                }
                else
                {
                    builder.CurrentStyle(StyleIdentifier.NoSpacing);
                    builder.ClearSpacing();
                    builder.Write(MESSAGE_NO_ITEMS_FOUND);
                    builder.CurrentParagraphFormat.Style.Font.Italic = true;
                }
            }

            /// <summary>
            /// Writes one entry and advances the shared index. The stakeholder is passed as the
            /// child-file handler, which builds the link and file path for legacy maps. For
            /// example, with three entries the indexes are 0, 1 and 2: only index 0 gets the
            /// smaller 4-point space before its title, and no blank line follows index 2.
            /// </summary>
            private void writeFile(CWordDocumentBuilderHelper builder, IStakeholderChildFileHandler childFileHandler, object item, ref int index, int count)
            {
                string title = "";
                string sameTabURL = null;
                bool isExternal = false;
                bool isValidFile = false;
                string path = null;

                if (item is CEStakeholderFile947)
                {
                    CEStakeholderFile947 fileObject = (CEStakeholderFile947)item;
                    title = fileObject.RepositoryResourceIDName;
                    // Repository files link to the plugin editor's viewer for their resource ID.
                    sameTabURL = Controller.CPluginEditorController.ConstructModuleRedirectEntity(Controller.CPluginEditorController.enCPluginEditorDataEntityType.RepositoryResource, CLibraryUtils.ForceInt(fileObject.RepositoryResourceID), "viewer", null, "PluginEditor");
                    isExternal = CLibraryUtils.ForceInt(fileObject.RepositoryResourceID) != 0; // file objects with resource id's always point to external resource modules
                    isValidFile = fileObject.RepositoryResourceFileID != 0; // link for the checking is if we have the resource file id, we know there is an uploaded file
                    path = fileObject.RepositoryResourceFileDisplayName;
                }
                else if (item is CEStakeholderMap947)
                {
                    CEStakeholderMap947 fileObject = (CEStakeholderMap947)item;
                    path = fileObject.GetProperFileName();
                    title = path;
                    sameTabURL = CProjectController947.ConstructModuleRedirectStakeholderMapLegacy(childFileHandler, fileObject);
                    isValidFile = CLibraryUtils.ForceString(fileObject.FilePath) != ""; // link for the checking is if we have the file path and known good extension, we know there is an uploaded file
                }

                // Print the displayable title
                builder.CurrentStyle(StyleIdentifier.Heading3);
                builder.ClearSpacing();
                // The first entry sits closer to the heading above it, and later entries get more
                // separation.
                builder.CurrentParagraphFormat.SpaceBefore = (index > 0 ? 8.0 : 4.0);
                builder.Write(title, true);
                builder.DefaultStyle();

                // Print the URL or Embeded Image
                builder.ClearSpacing();
                if (isValidFile)
                {
                    if (this.canEmbedImage(item))  // Check if we need to embed an image or a link to the type of file, assume PDF is the only exception that can't be encoded, there may be more ... for right now we only support images and PDF
                    {
                        string newPath = null;
                        if (item is CEStakeholderFile947)
                        {
                            CEStakeholderFile947 fileObject = (CEStakeholderFile947)item;
                            // Reconstruct the full path of the asset ourselves to avoid requesting it through an endpoint that doesn't exist on the local dev server
                            newPath = Path.Combine(this.FilePathBase, string.Format("{0}.{1}", fileObject.RepositoryResourceFileID, fileObject.RepositoryResourceFileExtension));
                        }
                        else if (item is CEStakeholderMap947)
                        {
                            newPath = childFileHandler.ConstructChildFilePath(childFileHandler, ((CEStakeholderMap947)item));
                        }

                        // The embedded image keeps the same link as the title, so clicking it
                        // opens the file's viewer.
                        builder.InsertImage(newPath, null, null, sameTabURL);
                        builder.WriteNewline();
                    }
                    else
                    {
                        builder.Instance.Font.Color = HyperlinkColor;
                        builder.Instance.Font.Underline = Aspose.Words.Underline.Single;
                       
                        // A valid file that cannot be embedded is shown as a hyperlink whose text
                        // is the file's display name.
                        builder.Instance.InsertHyperlink(path, sameTabURL, false);
                        builder.DefaultStyle();
                    }
                }
                else if (isExternal)
                {
                    builder.Instance.Font.Color = HyperlinkColor;
                    builder.Instance.Font.Underline = Aspose.Words.Underline.Single;
                    // External resources without an uploaded file get a generic "[View Details]"
                    // link to the resource.
                    builder.Instance.InsertHyperlink("[View Details]", sameTabURL, false);
                    builder.DefaultStyle();
                }
                else
                {
                    builder.Write("File not available");
                }

                if (index != (count - 1))
                {
                    builder.WriteNewline();
                }
                index++;
            }
        }

        /// <summary>
        /// Draws every known category badge as a 30×30-point image. Badges the stakeholder holds
        /// use the full-color file and the rest use the "off_" version. The badge list comes from
        /// the application cache, or from the database on a cache miss, so every stakeholder shows
        /// the same badges in the same order.
        /// </summary>
        protected class CWordRendererCategoryBadge : CWordRendererBase
        {
            private const double IMAGE_SIZE = 30;
            private Dictionary<int, string> m_lookupCategoryBadgeImageName;
            private CECategoryBadge947s m_categoryBadges;
            /// <summary>
            /// Maps badge IDs to image file names. A badge ID not listed here makes Build throw
            /// KeyNotFoundException.
            /// </summary>
            private Dictionary<int, string> LookupCategoryBadgeImageName
            {
                get
                {
                    if (m_lookupCategoryBadgeImageName == null)
                    {
                        // Default images are the full colors
                        m_lookupCategoryBadgeImageName = new Dictionary<int, string>();
                        m_lookupCategoryBadgeImageName.Add(1, "badge_policy.png");
                        m_lookupCategoryBadgeImageName.Add(2, "badge_payer.png");
                        m_lookupCategoryBadgeImageName.Add(3, "badge_healthcare_provider.png");
                        m_lookupCategoryBadgeImageName.Add(4, "badge_patient_group.png");
                    }
                    return m_lookupCategoryBadgeImageName;
                }
            }

            /// <summary>
            /// On a cache miss the badges are loaded sorted by description and stored in the cache
            /// with absolute expiry. An empty result is cached too, as an empty list.
            /// </summary>
            private CECategoryBadge947s CategoryBadges
            {
                get
                {
                    if (m_categoryBadges == null)
                    {
                        m_categoryBadges = CCacheManager.GetCacheItemEntityList<CECategoryBadge947s>();
                        if (m_categoryBadges == null)
                        {
                            m_categoryBadges = CSCCategoryBadge947.Instance().GetByForeignKey(enColCategoryBadge947.CategoryBadgeDesc, true, iStart: 0, iLength: 0);
                            if (m_categoryBadges == null)
                            {
                                m_categoryBadges = new CECategoryBadge947s();
                            }
                            CCacheManager.SetAbsoluteCacheItemEntityList<CECategoryBadge947s>(m_categoryBadges);
                        }
                    }
                    return m_categoryBadges;
                }
            }

            public CWordRendererCategoryBadge()
            {
            }

            /// <summary>
            /// Parses the stakeholder's "|"-separated badge IDs, with unparsable parts becoming 0.
            /// For example, "1|3" marks badges 1 and 3 as held, so they are drawn in color while 2
            /// and 4 use "off_" images. Each image is followed by a space so the badges sit in one
            /// row.
            /// </summary>
            public override void Build(CWordDocumentBuilderHelper builder, CPropertyDetail property, object item, object value, int index, int length)
            {
                base.Build(builder, property, item, value, index, length);

                List<int> items = new List<int>();

                if (item is CEStakeholder947)
                {
                    CEStakeholder947 stakeholder = (CEStakeholder947)item;
                    string[] array = CLibraryUtils.ForceString(stakeholder.DelimitedCategoryBadgeID).Split(new string[] { "|" }, StringSplitOptions.None);
                    if (array != null)
                    {
                        foreach (string value2 in array)
                        {
                            items.Add(CLibraryUtils.ForceInt(value2, 0));
                        }
                    }
                }

                // Resolves the badge image folder through HttpContext.Current, so this renderer
                // only works during an HTTP request; outside one, Current is null and this line
                // throws.
                string rootPath = System.Web.HttpContext.Current.Server.MapPath(string.Format("~/{0}Badges/", CAppManager.ImageSkinPath));
                bool imageIsColored;
                string imageName;
                string imagePath;
                string imagePrepend = "off_";
                foreach (CECategoryBadge947 cat in CategoryBadges)
                {
                    imageIsColored = false;
                    imageName = this.LookupCategoryBadgeImageName[cat.CategoryBadgeID];

                    foreach (int badge in items)
                    {
                        if (badge == cat.CategoryBadgeID)
                        {
                            imageIsColored = true;
                            break;
                        }
                    }

                    if (!imageIsColored)
                    {
                        imageName = imagePrepend + imageName;
                    }

                    imagePath = Path.Combine(rootPath, imageName);
                    builder.InsertImage(imagePath, IMAGE_SIZE, IMAGE_SIZE);
                    builder.Write(" ");
                }
            }
        }
    }
}
