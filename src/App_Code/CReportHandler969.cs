/*
 * Builds report files for a web user: template-filled PowerPoint or PDF presentations, a
 * usage-metric chart presentation, and an Excel workbook comparing user scenarios. GenerateReport
 * picks the path from the ReportExportID and ReportFormat report fields and writes the file under
 * the user's export folder. Presentation filling treats shape alternative text, and cell or notes
 * text beginning with "%%", as tokens that getReportFieldValue resolves to report fields or to
 * translations held in LanguageTranslations. Hidden template shapes carry configuration for font
 * shrinking and row removal, parsed by the nested option classes. The Excel path joins service
 * data through string-keyed dictionaries and writes one column per scenario.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Collections.Specialized;
using System.Drawing;
using System.Web;

using Aspose.Slides;
using Aspose.Slides.Export;

using Welravia.Web.Utils;
using Welravia.Library.Utils;

using Base.Business.Entities;
using Project969.Service.Client;
using Project969.Business.Entities;

using SpreadsheetGear;


[Serializable()]
public class CReportHandler969 : CReportHandlerBase
{
    //=============================================================================================
    //
    //=============================================================================================
    #region Properties

    public Dictionary<string, string> LanguageTranslations { get; set; }
    /// <summary>
    /// Caches the length of the "%%LANG_" prefix (7) once getReportFieldValue first meets a LANG
    /// token. LanguageTranslations above stays null until populateExportReport loads it, and while
    /// it is null getTranslation returns its default text without logging anything.
    /// </summary>
    private int? m_offsetLangKey = null;
    #endregion
    //=============================================================================================
    //
    //=============================================================================================
    #region Constructor(s)

    public CReportHandler969()
    {
        // do nothing
    }
    #endregion
    //=============================================================================================
    //
    //=============================================================================================
    #region Methods (protected)

    public string LanguageVersion
    {
        // Reads the language from the report field and falls back to "en-US" both when the field
        // supplies its default and when it is present but empty. Callers compare this value to
        // "de", "sv" and "en-US", so its exact spelling decides footer sizing, the footer shift
        // and whether table font resizing runs.
        get
        {
            string lang = GetReportField("%%LANGUAGE_VERSION%%", "en-US");
            if (lang == "")
            {
                lang = "en-US";
            }
            return lang;
        }
    }

    /// <summary>
    /// Chooses the demo or the normal presentation template name from CProjectHandler969.IS_DEMO;
    /// either a .ppt or a .pptx file is accepted as the template extension.
    /// </summary>
    public override string TemplatePresentationFilePath
    {
        get { return GetTemplateFilePath((!CProjectHandler969.IS_DEMO ? "Template_PresentationReport" : "Template_PresentationReport_Demo"), new string[2] { ".ppt", ".pptx" }); }
    }

    /// <summary>
    /// Applies the Aspose.Slides license file found under the application's base path. Both
    /// presentation builders call it right after loading their template and before they edit any
    /// shape.
    /// </summary>
    private void setLicensePPT()
    {
        Aspose.Slides.License license = new Aspose.Slides.License();
        license.SetLicense(CAppManager.FilePathBase + "license\\Aspose.Slides.lic");
    }

    /// <summary>
    /// Decides the export from two report fields. An empty ReportExportID means a template
    /// presentation, produced only for the PPT or PDF format; "UsageMetricChartReport" produces the
    /// chart presentation; any other class is handled only for the Excel format, and only
    /// "UserScenarioSummaryReport" is written. The local path and the download path share one base
    /// file name, and an extension is appended to the download path only on the branches that wrote
    /// a file.
    /// </summary>
    protected override CExportResult GenerateReport(enCReportExportType reportType)
    {
        CExportResult exportResult = new CExportResult();
        string reportClass = GetReportField("ReportExportID", "");
        // exportPath(baseURL) + USER_PATH(user name)/file name
        string exportFileName = GetExportReportFileName();
        // The download path is built from the user suffix while the local path is rooted at the
        // user's base export folder; both receive the same extension further down.
        string exportDownloadPath = UserExportPathSuffix + exportFileName;
        string exportLocalPath = "";
        exportLocalPath = UserExportPathBase + exportFileName;

        // if the user directory does not exist, create it
        if (!Directory.Exists(UserExportPathBase))
        {
            // Created before any branch runs, since the presentation Save calls write straight
            // into this folder.
            CUtils.CreateDirectory(UserExportPathBase);
        }

        // Unknown or missing ReportFormat values become None, which matches neither the
        // presentation nor the Excel branch, so no file is written for them.
        enCReportExportType fileExport = CUtils.ForceValidEnumValue<enCReportExportType>(GetReportField("ReportFormat"), enCReportExportType.None);
        if (reportClass == "")
        {
            // presentation report
            if (fileExport == enCReportExportType.PPT || fileExport == enCReportExportType.PDF)
            {
                bool isExportPDF = fileExport == enCReportExportType.PDF;
                // Exceptions from loading or filling the template are not caught here, unlike the
                // Excel branch below, so they propagate out of GenerateReport.
                Aspose.Slides.Presentation myPresentation = populateExportReport(isExportPDF);
                // Save format and extension follow the requested type: Pdf with ".pdf", otherwise
                // the Ppt format with ".ppt", even when the template itself was a .pptx file.
                string extension = (isExportPDF) ? ".pdf" : ".ppt";
                string exportPath = exportLocalPath + extension;
                myPresentation.Save(exportPath, fileExport == enCReportExportType.PDF ? Aspose.Slides.Export.SaveFormat.Pdf : Aspose.Slides.Export.SaveFormat.Ppt);
                exportDownloadPath += extension;
                exportResult.Success = true;

                // After a successful save an export record is built with the user, scenario and
                // model taken from report fields; ExportTypeID stores 1 for PPT and 2 for PDF.
                CEUserExport969 export = new CEUserExport969();
                export.DateExported = DateTime.Now;
                export.UserID = (int)AuthUserID;
                export.ScenarioID = CLibraryUtils.ForceIntN(GetReportField("ScenarioID"));
                export.ModelID = CAppManager.ProjectHandler.ModelManager.ForceModelID(GetReportField("ModelID", ""));
                switch (fileExport)
                {
                    case enCReportExportType.PPT:
                        export.ExportTypeID = 1;
                        break;
                    case enCReportExportType.PDF:
                        export.ExportTypeID = 2;
                        break;
                    default:
                        export = null;
                        CUtils.Log(new Exception("GenerateReport :: report export type mapping not found for user export - " + fileExport), false);
                        break;
                }

                if (export != null)
                {
                    // A failure to store the export record is logged and swallowed, so the
                    // generated file is still reported as a success.
                    try
                    {
                        CSCUserExport969.Instance().Save(CAppManager.AppSettings, export);
                    }
                    catch (Exception e)
                    {
                        CUtils.Log(e, false);
                    }
                }
            }
        }
        else if (reportClass == "UsageMetricChartReport")
        {
            // For the usage-metric report the format only chooses the save type: PDF gives a .pdf
            // file, and any other value, including None, gives a .ppt file.
            Aspose.Slides.Presentation myPresentation = populateUsageMetricReport();
            bool isExportPDF = (fileExport == enCReportExportType.PDF);
            string extension = (isExportPDF) ? ".pdf" : ".ppt";
            string exportPath = exportLocalPath + extension;
            myPresentation.Save(exportPath, fileExport == enCReportExportType.PDF ? Aspose.Slides.Export.SaveFormat.Pdf : Aspose.Slides.Export.SaveFormat.Ppt);
            exportDownloadPath += extension;
            exportResult.Success = true;
        }
        else if (fileExport == enCReportExportType.Excel)
        {
            try
            {
                // The model ID is resolved from null here, not from the ModelID report field used
                // for the presentation export record. Any exception while building the workbook is
                // logged and turns the result into a failure instead of propagating.
                if (reportClass == "UserScenarioSummaryReport")
                {
                    exportUserScenarioExcelReport(CAppManager.ProjectHandler.ModelManager.ForceModelID(null), exportLocalPath + ".xls");
                    exportDownloadPath += ".xls";
                    exportResult.Success = true;
                }
            }
            catch (Exception e)
            {
                exportResult.Success = false;
                CUtils.Log(e, false);
            }
        }

        // When exporting to a website path the caller gets only the file name, so a download path
        // ending in "report.xls" is reduced to "report.xls", and IsFilePathExport is cleared;
        // otherwise the full relative download path is returned.
        if (IsExportWebsitePath == enCETriState.Yes)
        {
            exportResult.ExportDownloadPath = Path.GetFileName(exportDownloadPath);
            exportResult.IsFilePathExport = false;
        }
        else
        {
            exportResult.ExportDownloadPath = exportDownloadPath;
        }

        exportResult.IsPrint = IsPrint == enCETriState.Yes;

        return exportResult;
    }


    //styling for Excel Export
    private void styleExcelUserScenarioExport(ref CExcel Excel)
    {
        //Insert column and rows to make room for image/logo
        Excel.Workbook.ActiveWorksheet.Cells["1:1"].Insert();
        // Together with the row insert above, every existing cell moves one row down and one
        // column right, leaving row 1 and column A free for the header image and the frame shapes
        // placed below.
        Excel.Workbook.ActiveWorksheet.Cells["A:A"].Insert();

        //Add image/logo to header
        string imagepath = System.Web.HttpContext.Current.Server.MapPath("../" + CAppManager.ImageSkinPath + "/backgrounds/CalroRen_header.png");

        // The image size is converted from pixels to points using its own resolution, points =
        // pixels × 72 / dpi, so a 300-pixel-wide image at 96 dpi becomes 225 points. These sizes
        // are used for the picture and for the first row's height.
        double width;
        double height;
        using (System.Drawing.Image bmp = System.Drawing.Image.FromFile(imagepath))
        {
            width = (bmp.Width * 72d) / bmp.HorizontalResolution;
            height = (bmp.Height * 72d) / bmp.VerticalResolution;
        }

        // Row 1 is made 1.5 times the image height so the picture fits with a margin. The
        // following statements expect the template sheet to hold at least four shapes, indexed 0
        // to 3, and stretch them around the used range: shape 0 as a band across the top, shape 1
        // down the left edge, shape 2 down the right edge just past the last used column, and
        // shape 3 across the bottom.
        Excel.Workbook.ActiveWorksheet.Cells["A1"].EntireRow.RowHeight = height * 1.5;
        Excel.Workbook.ActiveWorksheet.Shapes[0].Left = 0;
        Excel.Workbook.ActiveWorksheet.Shapes[0].Top = 0;
        Excel.Workbook.ActiveWorksheet.Shapes[0].Height = Excel.Workbook.ActiveWorksheet.Cells["A1"].EntireRow.RowHeight;
        Excel.Workbook.ActiveWorksheet.Shapes[0].Width = Excel.Workbook.ActiveWorksheet.UsedRange.Width + Excel.Workbook.ActiveWorksheet.Cells[0, (Excel.Workbook.ActiveWorksheet.UsedRange.ColumnCount + 1)].Width;
        Excel.Workbook.ActiveWorksheet.Shapes[1].Left = 0;
        Excel.Workbook.ActiveWorksheet.Shapes[1].Top = 0;
        Excel.Workbook.ActiveWorksheet.Shapes[1].Height = Excel.Workbook.ActiveWorksheet.UsedRange.Height + Excel.Workbook.ActiveWorksheet.Cells["A1"].EntireRow.RowHeight;
        Excel.Workbook.ActiveWorksheet.Shapes[1].Width = Excel.Workbook.ActiveWorksheet.Cells[0, 0].Width;
        Excel.Workbook.ActiveWorksheet.Shapes[2].Top = 0;
        Excel.Workbook.ActiveWorksheet.Shapes[2].Left = Excel.Workbook.ActiveWorksheet.UsedRange.Width + Excel.Workbook.ActiveWorksheet.Cells[0, (Excel.Workbook.ActiveWorksheet.UsedRange.ColumnCount + 1)].Width;
        Excel.Workbook.ActiveWorksheet.Shapes[2].Height = Excel.Workbook.ActiveWorksheet.UsedRange.Height + Excel.Workbook.ActiveWorksheet.Cells["A1"].EntireRow.RowHeight * 2;
        Excel.Workbook.ActiveWorksheet.Shapes[2].Width = Excel.Workbook.ActiveWorksheet.Cells[0, 0].Width;
        Excel.Workbook.ActiveWorksheet.Shapes[3].Left = 0;
        Excel.Workbook.ActiveWorksheet.Shapes[3].Height = Excel.Workbook.ActiveWorksheet.Cells["A1"].EntireRow.RowHeight;
        Excel.Workbook.ActiveWorksheet.Shapes[3].Top = Excel.Workbook.ActiveWorksheet.UsedRange.Height + Excel.Workbook.ActiveWorksheet.Cells["A1"].EntireRow.RowHeight;
        Excel.Workbook.ActiveWorksheet.Shapes[3].Width = Excel.Workbook.ActiveWorksheet.UsedRange.Width + Excel.Workbook.ActiveWorksheet.Cells[0, (Excel.Workbook.ActiveWorksheet.UsedRange.ColumnCount + 1)].Width;
        // Converts column 1 and row 0.1 to points so the logo sits to the right of the new column
        // A and slightly below the top edge of row 1.
        IWorksheetWindowInfo info = Excel.Workbook.ActiveWorksheet.WindowInfo;
        double x = info.ColumnToPoints(1);
        double y = info.RowToPoints(.1);
        Excel.Workbook.ActiveWorksheet.Shapes.AddPicture(imagepath, x, y, width, height);

        //Anchor - keeps the row header always in frame for large scrolling purposes.
        Excel.Workbook.ActiveWorksheet.UsedRange.Cells[4, 1].Select();
        Excel.Workbook.ActiveWorksheet.WindowInfo.FreezePanes = true;
    }

    //END styling for Excel Export

    private void exportUserScenarioExcelReport(string modelID, string exportFilePath)
    {
        // Starts from the Template_UserScenarioReport workbook (.xls or .xlsx) and writes
        // everything to its active worksheet. exportFolder is the folder of the target file; it is
        // created if missing and later assigned to BaseImagesPath before export.
        CExcel excel = new CExcel(GetTemplateFilePath("Template_UserScenarioReport", new string[2] { ".xls", ".xlsx" }));
        string exportFolder = Path.GetDirectoryName(exportFilePath);

        // styling
        Color color_headerFGColor = ColorTranslator.FromHtml("#424242");

        // Light yellow marks non-zero deviation counts and the background of user-modified values;
        // grey is the font color of those modified values.
        Color lightYellow = ColorTranslator.FromHtml("#FFFFCC");
        Color grey = ColorTranslator.FromHtml("#666666");
        // END styling

        // filter
        int filterCountryID = CLibraryUtils.ForceInt(GetReportField("FilterCountryID"));
        // A filterSectionID of 0 lets every section through; filterExcludeScenarioID is passed to
        // the services and also marks the scenario labelled "Active" in the header.
        // filterUserModifiedList is passed to the services as its integer value.
        String filterCompanyName = CLibraryUtils.ForceString(GetReportField("FilterCompanyName"));
        int filterSectionID = CLibraryUtils.ForceInt(GetReportField("FilterSectionID"));
        enCETriState filterUserModifiedList = CUtils.ForceTriState(GetReportField("FilterIsRestrictUserModified"), enCETriState.None);
        int filterExcludeScenarioID = CLibraryUtils.ForceInt(GetReportField("FilterBaseComparisonScenarioID"));
        // END filter

        IRange range = null;
        IWorksheet sheet = excel.ActiveWorksheet;

        // One service client is shared by all the calls below, including the per-scenario calls
        // made by getScenarioDetailValues.
        ws969 global = new ws969();
        CServiceResult result = null;
        CServiceDataEnumerable resultData = null;

        CExportUserScenarioSection969s reportSections = null;
        CModelScenarioSummary969s scenarioList = new CModelScenarioSummary969s();
        CModelScenarioPropertyDetailSummary969s scenarioPropertySummaryList = new CModelScenarioPropertyDetailSummary969s();
        CECountry969s userCountryList = CSCCountry969.Instance().GetAll();
        CEModelSection969s modelSections = new CEModelSection969s();
        CEModelSectionProperty969s modelSectionProps = new CEModelSectionProperty969s();

        #region get dataset
        // Each result is cast with "as", so an unexpected data type becomes null and is replaced
        // with an empty collection by the checks after this region; the report then just has fewer
        // columns or rows.
        result = global.ModelScenarioSummaryAll(null, filterCountryID, filterCompanyName, filterExcludeScenarioID, (int)filterUserModifiedList);
        scenarioList = result.Data as CModelScenarioSummary969s;

        result = global.ModelScenarioPropertyDetailSummaryAll(null, filterCountryID, filterCompanyName,
                                                                0, 0, 0, null, filterSectionID, filterExcludeScenarioID, (int)filterUserModifiedList);
        scenarioPropertySummaryList = result.Data as CModelScenarioPropertyDetailSummary969s;

        // Section and section-property results come wrapped in a CServiceDataEnumerable whose List
        // holds the entities, unlike the two summary calls above, which return the collections
        // directly.
        result = global.ModelSectionGetByForeignKey(EnModelID.All, true, 0, 0);
        resultData = result.Data as CServiceDataEnumerable;
        modelSections = (resultData != null) ? (resultData.List as CEModelSection969s) : null;

        result = global.ModelSectionPropertyGetByForeignKey(filterSectionID, 0, EnModelID.All, true, 0, 0);
        resultData = result.Data as CServiceDataEnumerable;
        modelSectionProps = (resultData != null) ? (resultData.List as CEModelSectionProperty969s) : null;
        #endregion

        if (userCountryList == null)
        {
            userCountryList = new CECountry969s();
        }

        if (scenarioList == null)
        {
            scenarioList = new CModelScenarioSummary969s();
        }

        if (modelSections == null)
        {
            modelSections = new CEModelSection969s();
        }

        if (modelSectionProps == null)
        {
            modelSectionProps = new CEModelSectionProperty969s();
        }
        if (scenarioPropertySummaryList == null)
        {
            scenarioPropertySummaryList = new CModelScenarioPropertyDetailSummary969s();
        }
        // Groups the properties by section and expands each property into one row per reference
        // index; this makes a further service call per section inside
        // CExportUserScenarioSection969s.
        reportSections = new CExportUserScenarioSection969s(modelID, modelSections, modelSectionProps);

        // Column layout used throughout: column 0 holds section and property names, column 1 the
        // header labels and deviation counts, and columns 2 to scenCount+1 one scenario each. With
        // 3 scenarios, section titles are merged across columns 0 to 4.
        int scenCount = scenarioList.Count;
        int r = 0;
        int c = 0;

        //add style to header row
        excel.RenderSetting.HeaderRow.BackgroundColor = ColorTranslator.FromHtml("#303030");
        // Both content-row styles use white text; which of the two background colors a row gets is
        // chosen by the isAlt flag passed to ApplyCellRangeRenderStyles in the detail loop.
        excel.RenderSetting.ContentRowOdd.BackgroundColor = ColorTranslator.FromHtml("#838384");
        excel.RenderSetting.ContentRowEven.BackgroundColor = ColorTranslator.FromHtml("#8A8A8B");
        excel.RenderSetting.ContentRowEven.ForegroundColor = Color.White;
        excel.RenderSetting.ContentRowOdd.ForegroundColor = excel.RenderSetting.ContentRowEven.ForegroundColor;


        #region headers

        // z is the number of header rows. Column 0 of those four rows is merged into one 70-wide
        // block so the labels and scenario values start at column 1.
        int z = 4;
        range = sheet.Cells[r, c, r + z - 1, c];
        range.Merge();
        // Stretch column first column across all rows
        range.ColumnWidth = 70;
        c++;
        r = 0;

        for (int i = 0; i < z; i++)
        {
            // c is reset for each header row so the label lands in column 1 and the scenarios
            // follow from column 2.
            c = 1; //Extra column added to table by Ximple creator
            string value = "";
            switch (i)
            {
                case 0:
                    value = "User Name";
                    break;
                case 1:
                    value = "Scenario Name";
                    break;
                case 2:
                    value = "Country";
                    break;
                case 3:
                    //header title
                    value = "Number of Deviations";
                    break;
            }

            // write header column
            excel.SetWorksheetCellText(ref r, ref c, value);
            sheet.Cells[r, c].ColumnWidth = 22;

            // write header values
            foreach (CModelScenarioSummary969 s in scenarioList)
            {
                // Advancing before writing puts the first scenario in column 2; the loop ends with
                // c at scenCount+1, which the header range below relies on.
                c++;
                value = "";
                switch (i)
                {

                    case 0:
                        value = s.UserDisplayName;
                        break;
                    case 1:
                        value = s.ScenarioName;
                        break;
                    case 2:
                        // The country name is found by a linear search of the country list; a
                        // scenario with no country ID, or with an ID not in the list, leaves the
                        // cell empty.
                        if (s.ScenarioDetailCountryID != null)
                        {
                            if (s.ScenarioDetailCountryID != null)
                            {
                                foreach (CECountry969 c0 in userCountryList)
                                {
                                    if (c0.CountryID == s.ScenarioDetailCountryID.Value)
                                    {
                                        value = c0.Name;
                                        break;
                                    }
                                }
                            }
                        }
                        break;
                    case 3:
                        // Row 3 of each scenario column stays empty except for the scenario equal
                        // to the base comparison filter, which is labelled "Active".
                        if (s.ScenarioID == filterExcludeScenarioID)
                        {
                            value = "Active";
                        }
                        break;
                }

                excel.SetWorksheetCellText(ref r, ref c, value);
                IRange myrange = sheet.Cells[r, c];
                myrange.ColumnWidth = 24;
                myrange.HorizontalAlignment = HAlign.Center;
            }
            r++;
        }


        // After the loop r is 4, so this range covers header rows 0 to 3 and columns 0 to the last
        // scenario column.
        range = sheet.Cells[0, 0, r - 1, c];
        range.Font.Color = Color.White;
        excel.ApplyCellRangeRenderStyles(0, 0, r, (c + 1), true, false);
        #endregion

        #region details
        // build lookup
        //
        Dictionary<string, int> numDevLookup = new Dictionary<string, int>();
        // Values are keyed "scenarioID_propertyID_refIndex", e.g. "15_122_2", and deviation counts
        // below are keyed "propertyID_refIndex", e.g. "122_2". Dictionary.Add throws on a repeated
        // key, so the services must return each combination once.
        Dictionary<string, CEModelScenarioPropertyDetail> propertyDetailLookup = getScenarioDetailValues(global, scenarioList, filterSectionID, filterExcludeScenarioID);

        for (int i = 0; i < scenarioPropertySummaryList.Count; i++)
        {
            CModelScenarioPropertyDetailSummary969 s = scenarioPropertySummaryList[i] as CModelScenarioPropertyDetailSummary969;
            int propertyID = s.ModelPropertyID;
            int refIndex = s.ReferenceIndex;
            int numDev = s.NumDeviations;
            numDevLookup.Add(propertyID + "_" + refIndex, numDev);
        }

        // END build lookup

        var initialStep = (filterSectionID != 0);

        foreach (CExportUserScenarioSection969 _reportSection in reportSections)
        {
            // When a section filter is set, only that section passes; a section is then hidden
            // only when its View_Section_<id> field converts to No, and shown for a missing or any
            // other value.
            var isMatched = (!initialStep || _reportSection.Section.SectionID == filterSectionID);
            if (isMatched)
            {
                isMatched = !(CUtils.ForceTriState(GetReportField(string.Format("View_Section_{0}", _reportSection.Section.SectionID), ""), enCETriState.None) == enCETriState.No);
            }

            if (isMatched)
            {
                // section title
                CEModelSection969 s = _reportSection.Section;

                // Tokens such as %%COMPANY_NAME%% in the section name are replaced before the
                // title is written.
                string sectionText = replaceExportCompanyTokens(s.Name);

                // write section column
                c = 0;
                excel.SetWorksheetCellText(ref r, ref c, sectionText);
                // The title spans scenCount + 2 columns (name, deviation count and one per
                // scenario), so it lines up with the detail rows beneath it.
                excel.MergeCells(r, c, r, c + (scenCount + 1));
                range = excel.ApplyCellRangeRenderStyles(r, c, 1, 1, false, false);
                range.Interior.Color = color_headerFGColor;
                range.Font.Size = 13;
                range.Font.Bold = true;
                range.RowHeight = 20;
                range.VerticalAlignment = VAlign.Center;
                r++;

                // Dump all valid section rows
                bool isAlt = false;
                foreach (CEModelSectionProperty969 mp in _reportSection.SectionPropertyList)
                {
                    int m_modelPropertyID = mp.ModelPropertyID;
                    int m_refIndex = mp.ReferenceIndex;
                    string localeKey = String.Format("View_Property_{0}_{1}", m_modelPropertyID, m_refIndex);
                    // Property rows follow the same rule as sections: only an explicit No in
                    // View_Property_<propertyID>_<refIndex> hides the row.
                    bool ch = !(CUtils.ForceTriState(GetReportField(localeKey, ""), enCETriState.None) == enCETriState.No);
                    if (ch)
                    {
                        // write model property name column
                        string name = mp.ModelPropertyIDName;
                        c = 0;
                        // Row styling is applied across the whole row, scenCount + 2 cells wide,
                        // before any text is written into it.
                        excel.ApplyCellRangeRenderStyles(r, c, 1, (scenCount + 2), false, isAlt);
                        excel.SetWorksheetCellText(ref r, ref c, name, sheet.Index, false, false, 0);
                        sheet.Cells[r, c].IndentLevel = 1;
                        c++;

                        // write num deviations column
                        int numDev = 0;
                        // A property with no summary entry shows 0 deviations; a non-zero count is
                        // written in light yellow.
                        string key = String.Format("{0}_{1}", m_modelPropertyID, m_refIndex);
                        if (numDevLookup.ContainsKey(key))
                        {
                            numDev = numDevLookup[key];
                        }

                        excel.SetWorksheetCellText(ref r, ref c, "" + numDev, sheet.Index, false, false, 0);
                        if (numDev != 0)
                        {
                            sheet.Cells[r, c].Font.Color = lightYellow;
                        }
                        c++;

                        // write model property values
                        for (int i = 0; i < scenCount; i++)
                        {
                            CModelScenarioSummary969 scenario = scenarioList[i] as CModelScenarioSummary969;

                            // find value in collection
                            string val = String.Format("{0}_{1}_{2}", scenario.ScenarioID, mp.ModelPropertyID, mp.ReferenceIndex);
                            // Missing values are written as empty cells; getScenarioPropDetail
                            // returns a new empty detail in that case rather than null.
                            string value = "";
                            bool isUserModified = false;

                            CEModelScenarioPropertyDetail scenPropDetail = getScenarioPropDetail(val, propertyDetailLookup);
                            if (scenPropDetail != null)
                            {
                                value = scenPropDetail.Value;
                                isUserModified = scenPropDetail.IsUserModified;
                            }

                            excel.SetWorksheetCellText(ref r, ref c, value, sheet.Index, false, false, 0);
                            range = sheet.Cells[r, c];
                            range.HorizontalAlignment = HAlign.Right;
                            // User-modified values get a light-yellow background with bold grey
                            // text.
                            if (isUserModified)
                            {
                                range.Cells.Interior.Color = lightYellow;
                                range.Font.Color = grey;
                                range.Font.Bold = true;
                            }
                            c++;
                        }
                        // isAlt flips only for rows that were written, so skipped properties do
                        // not break the alternating row colors.
                        isAlt = !isAlt;
                        r++;
                    }
                }
            }
        } // END for each section

        #endregion Body

        // Styling runs after all data is written because it inserts a row and a column and sizes
        // the frame shapes from the final used range; the alignment, wrap and border settings
        // after it apply to the used range as it stands after that shift.
        styleExcelUserScenarioExport(ref excel); //Styles added to excel export
        // drop the style for the used range
        sheet.UsedRange.VerticalAlignment = VAlign.Top;
        sheet.UsedRange.WrapText = true;
        sheet.UsedRange.Borders.Color = System.Drawing.ColorTranslator.FromHtml("#666666");
        sheet.UsedRange.Borders.Weight = BorderWeight.Thin;
        // END drop the style for the used range

        // change worksheet name
        sheet.Name = "Report";

        // Save workbook
        if (!Directory.Exists(exportFolder))
        {
            CUtils.CreateDirectory(exportFolder);
        }

        // The export folder is handed over through BaseImagesPath, and Export receives only the
        // file name without its extension.
        excel.BaseImagesPath = exportFolder;
        excel.Export(Path.GetFileNameWithoutExtension(exportFilePath));
    }

    /// <summary>
    /// Returns the detail stored under key, or a new empty detail when the lookup is null or lacks
    /// the key, so callers need no null check. For the listed property IDs the stored numeric code
    /// is replaced by display text on the object held in the lookup, so the dictionary then holds
    /// the text instead of the code.
    /// </summary>
    private CEModelScenarioPropertyDetail getScenarioPropDetail(string key, Dictionary<string, CEModelScenarioPropertyDetail> lookup)
    {
        CEModelScenarioPropertyDetail scenPropDetail = null;
        if (lookup != null && lookup.ContainsKey(key))
        {
            scenPropDetail = lookup[key];
        }
        else
        {
            scenPropDetail = new CEModelScenarioPropertyDetail();
        }

        switch (scenPropDetail.ModelPropertyID)
        {
            case 122:
            case 123:
            case 124:
            case 125:
            case 126:
            case 127:
            case 128:
            case 129:
            case 154:
            case 155:
            case 156:
            case 157:
            case 158:
            case 159:
            case 160:
            case 161:
            case 162:
            case 163:
            case 164:
            case 165:
            case 166:
            case 167:
            case 168:
            case 169:
                // In the first group "1" becomes "Yes", "2" becomes "No" and "3" becomes empty;
                // any other value is left as it is.
                switch (CLibraryUtils.ForceString(scenPropDetail.Value))
                {
                    case "1":
                        scenPropDetail.Value = "Yes";
                        break;
                    case "2":
                        scenPropDetail.Value = "No";
                        break;
                    case "3":
                        scenPropDetail.Value = "";
                        break;
                }
                break;

            case 138:
            case 139:
            case 140:
            case 141:
            case 142:
            case 143:
            case 144:
            case 145:
                // The second group maps codes 1 to 3 to the three tube-handling descriptions and 4
                // to empty, again leaving other values unchanged.
                switch (CLibraryUtils.ForceString(scenPropDetail.Value))
                {
                    case "1":
                        scenPropDetail.Value = "Draw 2 tubes, process simultaneously";
                        break;
                    case "2":
                        scenPropDetail.Value = "Draw 1 tube, process 2x sequentially";
                        break;
                    case "3":
                        scenPropDetail.Value = "Draw 1 tube, process 1x, if + or OOR, rerun";
                        break;
                    case "4":
                        scenPropDetail.Value = "";
                        break;
                }
                break;
        }

        return scenPropDetail;
    }

    /// <summary>
    /// Makes one service call per scenario, filtered by the given section and base comparison
    /// scenario, and flattens all results into one dictionary keyed
    /// "scenarioID_propertyID_refIndex". That key format must match the one built in the detail
    /// loop of exportUserScenarioExcelReport.
    /// </summary>
    private Dictionary<string, CEModelScenarioPropertyDetail> getScenarioDetailValues(ws969 service, CModelScenarioSummary969s scenarioList, int modelSectionID, int baseComparisonScenarioID)
    {
        Dictionary<string, CEModelScenarioPropertyDetail> valuesList = new Dictionary<string, CEModelScenarioPropertyDetail>();
        foreach (CModelScenarioSummary969 scenario in scenarioList)
        {
            CEModelScenarioPropertyDetails specificScenarioPropertyList = new CEModelScenarioPropertyDetails();
            CServiceResult result = service.ModelPropertyDetailGetByForeignKey(scenario.ScenarioID, 0, null, 0,
                                                                                null, modelSectionID, baseComparisonScenarioID,
                                                                                enColModelScenarioPropertyDetail.None, true, 0, 0);

            // A list that is not of the expected entity type is treated as an empty list for this
            // scenario.
            specificScenarioPropertyList = (result.Data as CServiceDataEnumerable).List as CEModelScenarioPropertyDetails;

            if (specificScenarioPropertyList == null)
            {
                specificScenarioPropertyList = new CEModelScenarioPropertyDetails();
            }

            foreach (CEModelScenarioPropertyDetail detail in specificScenarioPropertyList)
            {
                string key = String.Format("{0}_{1}_{2}", scenario.ScenarioID, detail.ModelPropertyID, detail.ReferenceIndex);
                valuesList.Add(key, detail);
            }
        }

        return valuesList;
    }

    /// <summary>
    /// Input is normalized with ForceString before the %%COMPANY_NAME%% token is replaced with the
    /// configured company name.
    /// </summary>
    private string replaceExportCompanyTokens(string str)
    {
        str = CLibraryUtils.ForceString(str);
        str = str.Replace("%%COMPANY_NAME%%", CProjectHandler969.COMPANY_NAME);

        return str;
    }

    /// <summary>
    /// Looks the key up in upper case, so translations must be stored under upper-case keys. A
    /// missing key logs an InvalidOperationException naming the key and LanguageVersion and returns
    /// defValue; when no translations are loaded, defValue is returned without logging.
    /// </summary>
    private string getTranslation(string key, string defValue)
    {
        string val = defValue;
        if (LanguageTranslations != null)
        {
            key = key.ToUpper();
            if (LanguageTranslations.ContainsKey(key))
            {
                val = LanguageTranslations[key];
            }
            else
            {
                CUtils.Log(new InvalidOperationException(String.Format("getTranslation :: Missing language key of '{0}' for {1}.", key, LanguageVersion)), false);
            }
        }

        return val;
    }

    /// <summary>
    /// Fills the usage-metric template: the %%CHART_TITLE%% shape receives the ChartTitle field,
    /// and over the %%CHART_IMAGE%% placeholder a picture frame with the ChartUsageMetric chart
    /// file is added at the same position and size. The placeholder shape itself stays on the
    /// slide.
    /// </summary>
    private Presentation populateUsageMetricReport()
    {
        // load the template for presentation
        Presentation myPres = new Presentation(GetTemplateFilePath((!CProjectHandler969.IS_DEMO ? "Template_UsageMetric" : "Template_UsageMetric_Demo"), new string[1] { ".ppt" }));

        setLicensePPT();

        // loop thru all the slides
        for (int slideIdx = 0; slideIdx < myPres.Slides.Count; slideIdx++)
        {
            // process each slide
            Slide slide = myPres.Slides[slideIdx];
            // get all the shapes
            List<Shape> shapeList = new List<Shape>();
            // Shapes are copied into a list first because adding a picture frame changes
            // slide.Shapes while the loop is running.
            foreach (Shape shape in slide.Shapes)
            {
                shapeList.Add(shape);
            }

            foreach (Shape shape in shapeList)
            {
                // check to see what we set in the presentation itself in the AlternateText field
                string id = CLibraryUtils.ForceString(shape.AlternativeText);
                switch (id)
                {
                    case "%%CHART_TITLE%%":
                        TextFrame shapeTextFrame = shape.TextFrame;
                        // Only the first portion of the first paragraph is replaced, which keeps
                        // the template's formatting of that run; the title shape must contain at
                        // least one paragraph with one portion.
                        shapeTextFrame.Paragraphs[0].Portions[0].Text = GetReportField("ChartTitle", "");
                        shape.AlternativeText = "";
                        break;
                    case "%%CHART_IMAGE%%":
                        // load the picture
                        string picFileName = "";
                        if (ChartFileLookup.ContainsKey("ChartUsageMetric"))
                        {
                            picFileName = ChartFileLookup["ChartUsageMetric"];
                        }

                        // The picture is added only when a chart file path was registered and the
                        // file exists; otherwise the placeholder remains without an image.
                        if ((picFileName != "") && (File.Exists(picFileName)))
                        {
                            // Add image to Images collection of presentation
                            int index = myPres.Pictures.Add(new Aspose.Slides.Picture(myPres, picFileName));
                            // Create picture frame
                            slide.Shapes.AddPictureFrame(index, shape.X, shape.Y, shape.Width, shape.Height);
                        }
                        break;
                }

                // reset the token value so that we don't keep replacing it
                if (id != "")
                {
                    shape.AlternativeText = "";
                }
            }
        }

        return myPres;
    }

    /// <summary>
    /// Order matters: translations are loaded before any token is resolved, master footers are
    /// filled once, and then each slide is gated by its toggle, has its tokens filled, its fonts
    /// shrunk, its marker shapes removed and its notes filled. Slides that fail the toggle are
    /// collected by index and deleted only after the loop, so indexes stay stable while iterating.
    /// </summary>
    private Presentation populateExportReport(bool isExportPDF)
    {
        // load the template for presentation
        Presentation myPres = new Presentation(TemplatePresentationFilePath);
        List<int> slidesToDeleteIndex = new List<int>();
        // Translations depend on ModelID and LanguageVersion; every %%LANG_ token and the PerTube
        // suffix are read from this dictionary.
        LanguageTranslations = CProjectHandler969.ModelLanguageTranslations(ModelID, LanguageVersion);
        setLicensePPT();

        // load footer line(s)
        string[] footerLines = null;

        // DE footer shift (special case)
        int deOffset = ((LanguageVersion.Equals("de")) ? -1 * ConvertFromCM(0.15) : 0);
        // For German the footer moves up by ConvertFromCM(0.15) = ceil(0.15 / 0.0044) = 35 units,
        // so deOffset is -35. The footer text comes from the first master with a
        // %%LANG_Export_Footer%% shape: its first line is resolved as a token and split on "\n",
        // and those lines are reused for every later master.
        foreach (Aspose.Slides.Slide mSlide in myPres.Masters)
        {
            Shape shape = mSlide.FindShape("%%LANG_Export_Footer%%");
            if (shape != null)
            {
                if (footerLines == null)
                {
                    // The template text is normalized to line breaks and trimmed so that lines[0]
                    // is the token itself without surrounding whitespace.
                    string[] lines =
                        shape.TextFrame.Text.Replace("\r", Environment.NewLine).Trim().Split(new string[] { Environment.NewLine }, StringSplitOptions.None);

                    if (lines.Length > 0)
                    {
                        footerLines = getReportFieldValue(lines[0]).Trim().Split(new string[] { "\n" }, StringSplitOptions.None);
                    }
                }

                if (footerLines != null)
                {
                    for (int i = 0; i < footerLines.Length; i++)
                    {
                        // Line i goes into paragraph i, so the footer shape must have at least as
                        // many paragraphs as the resolved text has lines. Swedish and German use
                        // font height 6, other languages 7.
                        shape.TextFrame.Paragraphs[i].Portions[0].Text = cleanUpText(footerLines[i].Trim());
                        shape.TextFrame.Paragraphs[i].Portions[0].FontHeight =
                            (new string[] { "sv", "de" }.Any(o => o.Equals(LanguageVersion)) ? (short)6 : (short)7);
                    }

                    if (deOffset != 0)
                    {
                        shape.Y += deOffset;
                    }

                    // Fitting runs after the text, font height and position are set, so it works
                    // on the final content.
                    shape.TextFrame.FitTextToShape();
                }
            }
        }

        // Go thru each slide, looking for % words
        // loop thru all the slides
        for (int slideIdx = 0; slideIdx < myPres.Slides.Count; slideIdx++)
        {
            Slide slide = myPres.Slides[slideIdx];

            // test if the slide needs to be included - see if the %%SLIDE_SCREEN_TOGGLE%% is there and test it
            bool isIncludeSlide = true;
            // A slide carrying %%SLIDE_SCREEN_TOGGLE%% holds a token as that shape's text; the
            // slide stays only when the token's value converts to Yes, with Yes as the fallback.
            // The toggle shape is removed whether or not the slide is kept.
            Shape testShape = slide.FindShape("%%SLIDE_SCREEN_TOGGLE%%");
            if (testShape != null)
            {
                if (testShape.TextFrame != null)
                {
                    string testValue = CLibraryUtils.ForceString(testShape.TextFrame.Text).Trim();
                    isIncludeSlide = (CUtils.ForceTriState(getReportFieldValue(testValue), enCETriState.Yes) == enCETriState.Yes);
                }
                slide.Shapes.Remove(testShape);
            }

            // only proceed with processing if gating filter is on
            if (isIncludeSlide)
            {
                // process each slide
                // get all the shapes
                var shapeList = getSlideShapesWithID(slide);
                List<Shape> removeShapeList = new List<Shape>();

                // shapeList is a snapshot of the token shapes, so populateShape may remove shapes
                // from the slide without disturbing this loop.
                foreach (Shape shape in shapeList)
                {
                    // check to see what we set in the presentation itself in the AlternateText field
                    string id = CLibraryUtils.ForceString(shape.AlternativeText);
                    // populateShape returns false only for shapes that must stay on the slide
                    // until resizeShapeContent has read them; they are removed right after that
                    // call.
                    bool keepShape = populateShape(myPres, slide, id, shape, isExportPDF);

                    if (!keepShape)
                    {
                        removeShapeList.Add(shape);
                    }
                }

                // Runs before the removal loop because it looks up the %%TABLE_RESIZE_OPTIONS%%
                // shape on the slide, which would be gone afterwards.
                this.resizeShapeContent(myPres, slide, shapeList);

                for (int i = 0; i < removeShapeList.Count; i++)
                {
                    slide.Shapes.Remove(removeShapeList[i]);
                }

                TextFrame notesFrame = null;
                if (slide.Notes != null)
                {
                    // Notes are rewritten only when the whole notes text is a token beginning with
                    // "%%"; the notes shape whose text equals that token is the one filled.
                    string notesText = CLibraryUtils.ForceString(slide.Notes.Text);
                    // definition notes are written without trailing line breaks
                    if (notesText.StartsWith("%%"))
                    {
                        bool isStage2Population = false;
                        switch (notesText)
                        {
                            case "%%LANG_VisualInspectionDefinitions%%":
                            case "%%LANG_AnalyzerMaintenanceDefinitions%%":
                                isStage2Population = true;
                                break;
                        }
                        // After this inversion the two definition tokens have their paragraphs
                        // written without a trailing line break, and every other notes token gets
                        // "\n" appended to each paragraph.
                        isStage2Population = !isStage2Population;

                        foreach (Shape shape in slide.Notes.Shapes)
                        {
                            if (shape.TextFrame != null)
                            {
                                if (notesText.Equals(shape.TextFrame.Text))
                                {
                                    notesFrame = shape.TextFrame;
                                    break;
                                }
                            }
                        }

                        if (notesFrame != null)
                        {
                            // The resolved value is normalized to "\n" line breaks and split into
                            // paragraphs, so "A\r\nB" gives two paragraphs.
                            string programmingNotes = getReportFieldValue(notesText).Trim();
                            programmingNotes = programmingNotes.Replace("\r\n", "\n");
                            string[] paras = programmingNotes.Split(new string[] { "\n" }, StringSplitOptions.None);

                            if (paras.Length == 0)
                            {
                                notesFrame.Text = "";
                            }
                            else
                            {
                                for (int pIdx = 0; pIdx < paras.Length; pIdx++)
                                {
                                    // The first paragraph is reused and each later one is a copy
                                    // of it, so all paragraphs keep the first paragraph's
                                    // formatting; the copies are appended in order.
                                    Aspose.Slides.Paragraph paragraph =
                                        (pIdx == 0 ? notesFrame.Paragraphs[0] : new Aspose.Slides.Paragraph(notesFrame.Paragraphs[0]));

                                    if (pIdx > 0)
                                    {
                                        notesFrame.Paragraphs.Add(paragraph);
                                    }
                                    try
                                    {
                                        paragraph.Text = paras[pIdx] + (isStage2Population ? "\n" : "");
                                    }
                                    catch (Exception ex)
                                    {
                                        // A failure is logged with the token name and rethrown,
                                        // which aborts the whole presentation build.
                                        var sEx = new Exception(String.Format("{0}: ERROR - {1}", notesText, ex.Message), ex);
                                        CUtils.Log(sEx, false);
                                        throw sEx;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                slidesToDeleteIndex.Add(slideIdx);    
            }
        }

        // delete slides that are no longer wanted
        for (int i = slidesToDeleteIndex.Count - 1; i >= 0; i--)
        {
            // Deletion runs from the highest collected index down: with indexes [1, 3], slide 3 is
            // removed before slide 1, so each remaining index still points at the intended slide.
            myPres.Slides.RemoveAt(slidesToDeleteIndex[i]);
        }

        return myPres;
    }

    /// <summary>
    /// Returns only shapes with non-empty alternative text, in slide order; these are the shapes
    /// that carry tokens.
    /// </summary>
    private List<Shape> getSlideShapesWithID(Slide slide)
    {
        List<Shape> shapeList = new List<Shape>();

        foreach (Shape shape in slide.Shapes)
        {
            string val = CLibraryUtils.ForceString(shape.AlternativeText);
            if (val != "")
            {
                shapeList.Add(shape);
            }
        }

        return shapeList;
    }

    /// <summary>
    /// Fills one token shape according to its id. Some branches remove the shape at once
    /// (programming notes, dynamic table config); others add a picture over it and leave it in
    /// place. The return value is false only for %%TABLE_RESIZE_OPTIONS%%, whose removal the caller
    /// defers.
    /// </summary>
    private bool populateShape(Presentation pres, Slide slide, string id, Shape shape, bool isExportPDF)
    {
        bool isKeepShape = true;

        switch (id)
        {
            case "%%TABLE_RESIZE_OPTIONS%%":
                isKeepShape = false;
                break;

            // Programming-note shapes are removed immediately, so their content never reaches the
            // output.
            case "%%PROGRAMMING_NOTE%%":
                slide.Shapes.Remove(shape);
                break;

            // The config shape is removed from the slide first, but configureDynamicTable still
            // reads its text from the shape object.
            case "%%DYNAMIC_TABLE_CONFIG%%":
                slide.Shapes.Remove(shape);
                configureDynamicTable(pres, slide, shape, isExportPDF);
                break;
            
            case "%%COUNTRY_FLAG%%":
                // place image from images/lang/<language-base-code>.png
                string flagFilePath = getImageSkinFilePath(String.Format("flags/{0}", GetReportField("%%FLAG_IMAGE_FILE_NAME%%")));

                // The flag path is flags/ plus the FLAG_IMAGE_FILE_NAME field under the image
                // skin; no picture is added when that file is missing.
                if (File.Exists(flagFilePath))
                {
                    addPicture(pres, slide, shape, flagFilePath);
                }
                break;

            case "%%TABLE_CUST_INPUT_PRICE_INFO%%":
                // Cells starting with a token are filled in one of two ways. With several
                // paragraphs in the cell, the first paragraph is a token whose value supplies the
                // lines, used as they are; with a single paragraph, that paragraph is itself
                // resolved as a token.
                if (shape is Table)
                {
                    Table tbl = (Table)shape;
                    int tblRowCount = tbl.RowsNumber;
                    int tblColCount = tbl.ColumnsNumber;

                    for (int cRow = 0; cRow < tblRowCount; cRow++)
                    {
                        for (int cCol = 0; cCol < tblColCount; cCol++)
                        {
                            Cell cell = tbl.GetCell(cCol, cRow);
                            TextFrame tFrame = cell.TextFrame;
                            string txt = (tFrame != null ? tFrame.Text : "");
                            if (CLibraryUtils.ForceString(txt).StartsWith("%%"))
                            {
                                bool isReplaceTokenWithText = true;
                                string[] paragraphs = txt.Replace("\r", "\n").Trim().Split(new string[] { "\n" }, StringSplitOptions.None);

                                if (paragraphs.Length > 1)
                                {
                                    // get the text from the first paragraph
                                    paragraphs = getReportFieldValue(paragraphs[0].Trim()).Split(new string[] { "\n" }, StringSplitOptions.None);
                                    isReplaceTokenWithText = false;
                                }

                                int customParagraphs = paragraphs.Length;
                                int createdParagraphs = tFrame.Paragraphs.Count;
                                int paragraphRemovalOffset = -1;

                                // Only as many lines as the cell already has paragraphs are
                                // written, so surplus lines are dropped. When the value has fewer
                                // lines, the first unused paragraph index is recorded.
                                for (int i = 0; i < Math.Max(customParagraphs, createdParagraphs) && i < createdParagraphs; i++)
                                {
                                    string finalText = "";

                                    if (i < customParagraphs)
                                    {
                                        finalText = (isReplaceTokenWithText ? getReportFieldValue(paragraphs[i]) : paragraphs[i]);

                                        tFrame.Paragraphs[i].Portions[0].Text = cleanUpText(finalText);
                                    }
                                    else
                                    {
                                        paragraphRemovalOffset = i;
                                        break;
                                    }
                                }

                                // Removes every paragraph from that index to the end, each time at
                                // the same index because later paragraphs shift down. Example: 4
                                // paragraphs and 2 lines give offset 2, and index 2 is removed
                                // twice.
                                for (int i = paragraphRemovalOffset; i >= 0 && i < createdParagraphs; i++)
                                {
                                    tFrame.Paragraphs.RemoveAt(paragraphRemovalOffset);
                                }
                            }
                        }
                    }
                    // Tokens were already replaced above, so configureTable is told not to replace
                    // cell tokens and only shrinks the table height.
                    configureTable(pres, slide, id, (Table)shape, false);
                }
                break;
            case "%%TABLE_REFERENCES%%":
                if (shape is Table)
                {
                    Table tbl = (Table)shape;
                    int tblRowCount = tbl.RowsNumber;
                    int tblColCount = tbl.ColumnsNumber;

                    for (int cRow = 0; cRow < tblRowCount; cRow++)
                    {
                        for (int cCol = 0; cCol < tblColCount; cCol++)
                        {
                            Cell cell = tbl.GetCell(cCol, cRow);

                            TextFrame tFrame = cell.TextFrame;
                            string txt = (tFrame != null ? tFrame.Text : "");

                            // In multi-paragraph cells the first paragraph is the token; its value
                            // is split on "\n" and line i goes into paragraph i. More lines than
                            // paragraphs throws, and fewer lines leave the remaining template
                            // paragraphs as they were.
                            if (tFrame.Paragraphs.Count > 1)
                            {
                                txt = CLibraryUtils.ForceString(tFrame.Paragraphs[0].Text).Trim();
                                if (txt.StartsWith("%%"))
                                {
                                    txt = getReportFieldValue(txt);
                                    // remove existing token
                                    string[] paragraphs = txt.Trim().Split(new string[] { "\n" }, StringSplitOptions.None);
                                    if (paragraphs.Length > tFrame.Paragraphs.Count)
                                    {
                                        throw new InvalidOperationException(String.Format("populateShape :: invalid number of paragraphs specified for token '{0}'", id));
                                    }

                                    for (int pIdx = 0; pIdx < paragraphs.Length; pIdx++)
                                    {
                                        string paragraph = paragraphs[pIdx].Trim();
                                        tFrame.Paragraphs[pIdx].Portions[0].Text = cleanUpText(paragraph);
                                    }
                                }
                            }
                            else if (CLibraryUtils.ForceString(txt).StartsWith("%%"))
                            {
                                // Single-paragraph cells starting with a token are replaced by the
                                // resolved value, with line breaks turned into spaces.
                                txt = getReportFieldValue(txt);
                                tFrame.Paragraphs[0].Portions[0].Text = cleanUpText(txt);
                            }
                        }
                    }
                }
                break;

            // The footnote text is resolved from the shape's own id through the translation path.
            case "%%LANG_ReferencesFootnote%%":
                TextFrame footnoteFrame = shape.TextFrame;
                if (footnoteFrame != null)
                {
                    string footnoteText = getReportFieldValue(id);
                    footnoteFrame.Paragraphs[0].Portions[0].Text = cleanUpText(footnoteText);

                }

                // The footnote is placed ConvertFromCM(0.25) = 57 units below the bottom of the
                // references table; without a references table it stays where the template put it.
                Shape refShape = slide.FindShape("%%TABLE_REFERENCES%%");
                if (refShape != null)
                {
                    shape.Y = refShape.Y + refShape.Height + ConvertFromCM(.25);
                }
                break;
            default:
                // Tables get full token replacement and height shrinking; %%CHECKBOX_ tokens
                // become an on or off image; %%ChartID_ tokens become a chart picture; any other
                // shape with a text frame has its first run replaced by the token's value.
                if (shape is Table)
                {
                    // configure the table (contents, collapse rows, etc.)
                    configureTable(pres, slide, id, (Table)shape);
                }
                else if (id.StartsWith("%%CHECKBOX_"))
                {
                    // Only a value that converts to the integer 1 shows the checked image; empty
                    // or non-numeric values use the fallback -1 and show the unchecked image.
                    bool isCheck = CLibraryUtils.ForceInt(getReportFieldValue(id), -1) == 1;
                    string imgFilePath = getImageSkinFilePath(String.Format("export/{0}", (isCheck ? "btn_check_on.png" : "btn_check_off.png")));
                    addPicture(pres, slide, shape, imgFilePath);
                }
                else if (id.StartsWith("%%ChartID_"))
                {
                    // All percent signs are stripped to form the chart key, so "%%ChartID_Sales%%"
                    // becomes "ChartID_Sales"; without a matching chart file nothing is drawn.
                    string key = id.Replace("%", "");
                    if (ChartFileLookup.ContainsKey(key))
                    {
                        addChartPicture(pres, slide, shape, ChartFileLookup[key]);
                    }
                }
                else
                {
                    // need to process other tokens
                    TextFrame tf = shape.TextFrame;
                    if (tf != null)
                    {
                        // The token id is resolved rather than the shape's text, so the template
                        // text of such a shape is only a visible placeholder.
                        string txt = getReportFieldValue(id);
                        tf.Paragraphs[0].Portions[0].Text = cleanUpText(txt);
                    }
                }

                break;
        }

        return isKeepShape;
    }

    /// <summary>
    /// Divides a centimetre value by 0.0044 and rounds up to the integer units used for shape
    /// positions; 0.25 gives ceil(56.82) = 57.
    /// </summary>
    public static int ConvertFromCM(double value)
    {
        int retVal = 0;

        retVal = (int)Math.Ceiling(value / 0.0044);

        return retVal;
    }

    /// <summary>
    /// Divides a pixel count by 0.168720379146919 and rounds up; 100 pixels give ceil(592.7) = 593.
    /// </summary>
    public static int ConvertFromPixel(int value)
    {
        int retVal = 0;

        retVal = (int)Math.Ceiling(value / 0.168720379146919);

        return retVal;
    }

    /// <summary>
    /// Sets the anchor's height from the image's pixel height before adding the frame, so the chart
    /// keeps the anchor's width and position but takes a height derived from its own image.
    /// </summary>
    private PictureFrame addChartPicture(Presentation pres, Slide slide, Shape anchor, string imgPath)
    {
        Picture img = new Picture(pres, imgPath);
        anchor.Height = ConvertFromPixel(img.Image.Height);

        return addPicture(pres, slide, anchor, imgPath);
    }

    /// <summary>
    /// Adds the image file to the presentation's picture collection and places a frame at the
    /// anchor's position and size on the slide. Each call adds a new picture entry, even for a file
    /// already added.
    /// </summary>
    private PictureFrame addPicture(Presentation pres, Slide slide, Shape anchor, string imgPath)
    {
        PictureFrame pFrame = null;

        // Add image to Images collection of presentation
        Picture img = new Picture(pres, imgPath);

        int index = pres.Pictures.Add(img);

        // Create picture frame
        pFrame = slide.Shapes.AddPictureFrame(index, anchor.X, anchor.Y, anchor.Width, anchor.Height);

        return pFrame;
    }

    /// <summary>
    /// Default overload: replaces cell tokens as well as shrinking the table height.
    /// </summary>
    private void configureTable(Presentation pres, Slide slide, string id, Table tbl)
    {
        configureTable(pres, slide, id, tbl, true);
    }

    /// <summary>
    /// When isReplaceCellTokens is true, every cell whose text starts with "%%" gets the token's
    /// value in its first run, an empty value being shown as "-". The height is then set to a
    /// fraction of the template height, 0.6 for %%TABLE_CUST_INPUT_ANNUAL_USAGE%% and 0.15 for all
    /// others, rounded up, so a 410-unit table becomes ceil(61.5) = 62.
    /// </summary>
    private void configureTable(Presentation pres, Slide slide, string id, Table tbl, bool isReplaceCellTokens)
    {
        int tblRowCount = tbl.RowsNumber;
        int tblColCount = tbl.ColumnsNumber;

        // replace all tokens in the text
        if (isReplaceCellTokens)
        {
            for (int cRow = 0; cRow < tblRowCount; cRow++)
            {
                for (int cCol = 0; cCol < tblColCount; cCol++)
                {
                    Cell cell = tbl.GetCell(cCol, cRow);

                    TextFrame tFrame = cell.TextFrame;
                    string txt = (tFrame != null ? tFrame.Text : "");
                    if (CLibraryUtils.ForceString(txt).StartsWith("%%"))
                    {
                        txt = getReportFieldValue(txt);
                        if (txt.Length == 0)
                        {
                            txt = "-";
                        }
                        tFrame.Paragraphs[0].Portions[0].Text = cleanUpText(txt);
                    }
                }
            }
        }

        // shrink its height if special conditions are met
        double heightShrinkRate = -1;
        switch (id)
        {
            case "%%TABLE_CUST_INPUT_ANNUAL_USAGE%%":
                heightShrinkRate = 0.6;
                break;
            default:
                heightShrinkRate = 0.15;
                break;
        }
        if (heightShrinkRate > 0)
        {
            tbl.Height = (int)Math.Ceiling(tbl.Height * heightShrinkRate);
        }
    }

    /// <summary>
    /// Shrinks fonts in shapes named by the slide's %%TABLE_RESIZE_OPTIONS%% text, but only when
    /// LanguageVersion is not en-US, compared case-insensitively. Matching tables have their listed
    /// cells reduced, and other matching shapes with text have every run reduced by the option's
    /// FontOffset.
    /// </summary>
    private void resizeShapeContent(Presentation pres, Slide slide, List<Shape> shapeList)
    {
        bool isForceResizeContent = (!LanguageVersion.Equals("en-US", StringComparison.InvariantCultureIgnoreCase));
        if (!isForceResizeContent)
        {
            return;
        }

        if (shapeList == null)
        {
            shapeList = new List<Shape>();
        }

        // Check for table resize rules
        Shape tblSzShape = slide.FindShape("%%TABLE_RESIZE_OPTIONS%%");
        if (tblSzShape != null && tblSzShape.TextFrame != null)
        {
            // loads as one per line
            List<CTableResizeOption> resizeOptions = CTableResizeOption.ParseOptions(tblSzShape.TextFrame.Text, LanguageVersion);
            foreach (CTableResizeOption option in resizeOptions)
            {
                // Matching is by exact alternative text against the token shape list from the
                // caller, so a named shape must carry a token id to be found.
                IEnumerable<Shape> tablesFound = shapeList.Where(o => option.ShapeID.Equals(o.AlternativeText));
                foreach (Shape shapeFound in tablesFound)
                {
                    if (shapeFound is Table)
                    {
                        Table tbl = (Table)shapeFound;
                        for (int r = 0; r < tbl.RowsNumber; r++)
                        {
                            for (int c = 0; c < tbl.ColumnsNumber; c++)
                            {
                                CTableCellResizeOption cellResizeOption = option.IsCellValid(r, c);
                                if (cellResizeOption != null)
                                {
                                    Cell cell = tbl.GetCell(c, r);
                                    TextFrame tFrame = cell.TextFrame;

                                    // A cell's own offset wins over the option's default: a rule
                                    // "0,ALL,3" together with DEF_FONT:2 lowers row 0 runs by 3,
                                    // while cells listed without a third value are lowered by 2.
                                    short fontSize = (cellResizeOption.CellFontOffset != null ? cellResizeOption.CellFontOffset.Value : option.FontOffset);

                                    // apply font size downscaling rule
                                    if (tFrame.Paragraphs != null)
                                    {
                                        for (int pIdx = 0; pIdx < tFrame.Paragraphs.Count; pIdx++)
                                        {
                                            Paragraph pgr = tFrame.Paragraphs[pIdx];
                                            foreach (Portion portion in pgr.Portions)
                                            {
                                                // The offset is subtracted from each run's current
                                                // height, so a 14-point run with offset 2 becomes
                                                // 12.
                                                portion.FontHeight -= fontSize;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else if (shapeFound.TextFrame != null)
                    {
                        short fontSize = option.FontOffset;
                        TextFrame tFrame = shapeFound.TextFrame;
                        if (tFrame.Paragraphs != null)
                        {
                            for (int pIdx = 0; pIdx < tFrame.Paragraphs.Count; pIdx++)
                            {
                                Paragraph pgr = tFrame.Paragraphs[pIdx];
                                foreach (Portion portion in pgr.Portions)
                                {
                                    portion.FontHeight -= fontSize;
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// The config text names a target table on its first line and lists
    /// ROW:&lt;position&gt;|&lt;key&gt; lines. Positions are processed in ascending order, and a
    /// row is deleted when its key's value converts to No; other values, including missing ones,
    /// keep the row.
    /// </summary>
    private void configureDynamicTable(Presentation pres, Slide slide, Shape shape, bool isExportPDF)
    {
        string conf = (shape != null && shape.TextFrame != null ? shape.TextFrame.Text : null);
        if (CLibraryUtils.ForceString(conf) != "")
        {
            CDynamicTokenConfig969 config = new CDynamicTokenConfig969(conf);
            if (config.TargetShapeID != null)
            {
                // find the table with the shape id of targetShapeID
                Table tableFound = (slide.FindShape(config.TargetShapeID) as Table);
                if (tableFound != null)
                {
                    // loop thru the removal orders, active row config
                    int[] removeOrder = config.LookupRemoveRowPosition.Keys.OrderBy(o => o).ToArray<int>();
                    int rowRemovalOffset = 0;
                    for (int rIdx = 0; rIdx < removeOrder.Length; rIdx++)
                    {
                        int rowPosition = removeOrder[rIdx];
                        string reportConfigKey = config.LookupRemoveRowPosition[rowPosition];
                        bool isRemove = !(CUtils.ForceTriState(getReportFieldValue(reportConfigKey), enCETriState.None) == enCETriState.No);
                        if (!isRemove)
                        {
                            // Positions are one-based and refer to the template table, so earlier
                            // deletions are subtracted: with ROW:2 and ROW:5 both off, index 1 is
                            // deleted first, then index 5 - 1 - 1 = 3, the original fifth row.
                            int deleteRequest = rowPosition - 1 - rowRemovalOffset;
                            // For PDF output the row's cells are emptied and made transparent
                            // before the row itself is deleted.
                            if (isExportPDF)
                            {
                                for (int c = 0; c < tableFound.ColumnsNumber; c++)
                                {
                                    Cell row = tableFound.GetCell(c, deleteRequest);
                                    row.FillFormat.ForeColor = Color.Transparent;
                                    row.FillFormat.BackColor = Color.Transparent;
                                    row.TextFrame.Text = "";
                                }
                            }
                            tableFound.DeleteRow(deleteRequest);
                            rowRemovalOffset++;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Joins "~/", ImageSkinPath and the suffix as given, without adding a separator, and maps the
    /// result to a file path through the current HTTP context.
    /// </summary>
    private string getImageSkinFilePath(string suffixSkinRelativeURL)
    {
        string extrasImagesPath = string.Format("~/{0}{1}", CAppManager.ImageSkinPath, suffixSkinRelativeURL);
        string flagFilePath = HttpContext.Current.Server.MapPath(extrasImagesPath);

        return flagFilePath;
    }

    /// <summary>
    /// Resolves a token to text. The four price tokens get the field value, a space and the
    /// translated PerTube word (default "per tube"). A %%LANG_ token such as
    /// %%LANG_ReferencesFootnote%% is rewritten to %%ReferencesFootnote%%, then looked up as
    /// REFERENCESFOOTNOTE, with the original token as the fallback text. Any other key is read
    /// directly as a report field.
    /// </summary>
    private string getReportFieldValue(string key)
    {
        string value = "";
        switch (key)
        {
            case "%%CUST_PRICE_INFO_PLASMA%%":
            case "%%CUST_PRICE_INFO_SERUM%%":
            case "%%CUST_PRICE_INFO_COMPANY%%":
            case "%%CUST_PRICE_INFO_NONGEL%%":
                value = GetReportField(key) + " " + getTranslation("PerTube", "per tube");
                break;

            default:
                if (key.StartsWith("%%LANG_"))
                {
                    // LANG key
                    string tmp = key;
                    if (!m_offsetLangKey.HasValue || !m_offsetLangKey.HasValue)
                    {
                        m_offsetLangKey = "%%LANG_".Length;
                    }
                    tmp = String.Format("%%{0}", tmp.Substring(m_offsetLangKey.Value));
                    value = getTranslationFromField(tmp, key);
                }
                else
                {
                    // not LANG key
                    value = GetReportField(key);
                }
                break;
        }

        return value;
    }

    /// <summary>
    /// Strips every percent sign and upper-cases the key before the lookup; getTranslation
    /// upper-cases it once more.
    /// </summary>
    private string getTranslationFromField(string fieldKey, string defValue)
    {
        string value = defValue;
        fieldKey = CLibraryUtils.ForceString(fieldKey).Replace("%", "").ToUpper();// remove %% and uppercase it here
        value = getTranslation(fieldKey, defValue);

        return value;
    }

    #endregion

    #region Methods (private)

    /// <summary>
    /// Copies the token items into a NameValueCollection and leaves the replacement to
    /// CUtils.ReplaceToks; a key added twice keeps both values under one name, as
    /// NameValueCollection.Add does.
    /// </summary>
    private string replaceTranslationTokens(string str, CTokenItem969s list)
    {
        NameValueCollection toks = new NameValueCollection();
        foreach (CTokenItem969 item in list)
        {
            toks.Add(item.Key, item.Value);
        }

        str = CUtils.ReplaceToks(str, toks);

        return str;
    }

    /// <summary>
    /// Replaces line breaks with spaces so resolved text fits one run; Environment.NewLine goes
    /// first so a Windows CRLF pair becomes one space rather than two.
    /// </summary>
    protected string cleanUpText(string line)
    {
        line = CLibraryUtils.ForceString(line).Replace(Environment.NewLine, " ").Replace("\r", " ").Replace("\n", " ");
        return line;
    }
    #endregion

    /// <summary>
    /// Pairs one model section with the property rows shown under it; both start as empty objects
    /// so a new item is usable before it is filled.
    /// </summary>
    private class CExportUserScenarioSection969
    {
        public CEModelSection969 Section { get; set; }
        public CEModelSectionProperty969s SectionPropertyList { get; set; }

        public CExportUserScenarioSection969()
        {
            Section = new CEModelSection969();
            SectionPropertyList = new CEModelSectionProperty969s();
        }
    }

    private class CExportUserScenarioSection969s : List<CExportUserScenarioSection969>
    {
        public CExportUserScenarioSection969s()
        {
        }

        /// <summary>
        /// Builds one item per section in the order the sections were returned, with properties
        /// assigned by configureSectionItem; null inputs are treated as empty.
        /// </summary>
        public CExportUserScenarioSection969s(string ModelID, CEModelSection969s sections, CEModelSectionProperty969s sectionPropList)
        {
            if (sections == null)
            {
                sections = new CEModelSection969s();
            }

            if (sectionPropList == null)
            {
                sectionPropList = new CEModelSectionProperty969s();
            }

            this.Clear();

            foreach (CEModelSection969 section in sections)
            {
                CExportUserScenarioSection969 item = new CExportUserScenarioSection969();
                item.Section = section;

                this.configureSectionItem(ModelID, item, sectionPropList);

                this.Add(item);
            }
        }

        /// <summary>
        /// Selects this section's properties, then expands them by reference range using a
        /// model-property lookup fetched from the service for each section. A property ID repeated
        /// in that result makes Dictionary.Add throw, and a section property whose ID is absent
        /// makes the indexer throw KeyNotFoundException.
        /// </summary>
        private void configureSectionItem(string ModelID, CExportUserScenarioSection969 item, CEModelSectionProperty969s list)
        {
            CEModelSection969 section = item.Section;
            int _sectionID = section.SectionID;
            item.SectionPropertyList = new CEModelSectionProperty969s();

            // add model property list to section item
            item.SectionPropertyList.AddRange(list.Where(o => o.SectionID == _sectionID));

            // expand the ref index
            CEModelSectionProperty969s propList = new CEModelSectionProperty969s();
            CServiceResult result = (new wsGlobal().ModelPropertyGetByForeignKey(ModelID, enColModelProperty.None, true, 0, 0));
            CEModelPropertys refIndexLookupList = (result.Data is CServiceDataEnumerable ? (((CServiceDataEnumerable)result.Data).List as CEModelPropertys) : null);
            Dictionary<int, CEModelProperty> modelRefLookupList = new Dictionary<int, CEModelProperty>();
            if (refIndexLookupList == null)
            {
                refIndexLookupList = new CEModelPropertys();
            }

            foreach (CEModelProperty m in refIndexLookupList)
            {
                modelRefLookupList.Add(m.ModelPropertyID, m);
            }


            for (int i = 0; i < item.SectionPropertyList.Count; i++)
            {
                CEModelSectionProperty969 msp = item.SectionPropertyList[i];
                int _modelPropertyID = msp.ModelPropertyID;

                // look up model property by mproperty.ModelPropertyID
                CEModelProperty mp = modelRefLookupList[_modelPropertyID];
                int _refIndexStart = CLibraryUtils.ForceInt(mp.ReferenceRangeStart, -1);
                int _refIndexEnd = CLibraryUtils.ForceInt(mp.ReferenceRangeEnd, -1);

                // A range such as start 1, end 3 yields three cloned rows with ReferenceIndex 1, 2
                // and 3, each named with its own reference label. Equal bounds, a start below 1 or
                // a reversed range produce a single row instead.
                if ((_refIndexStart != _refIndexEnd) && (_refIndexStart >= 1) && (_refIndexStart <= _refIndexEnd))
                {
                    for (int j = _refIndexStart; j <= _refIndexEnd; j++)
                    {
                        CEModelSectionProperty969 clone = msp.CloneItem();
                        string modelPropertyIDName = this.getModelSectionPropertyName(clone, j);
                        clone.SetModelPropertyIDName(modelPropertyIDName);
                        clone.ReferenceIndex = j;
                        propList.Add(clone);
                    }
                }
                else
                {
                    // A single row is named with refIndex -1, so properties that have reference
                    // labels get a trailing " - " with no label text.
                    string modelPropertyIDName = this.getModelSectionPropertyName(msp, -1);
                    int refIndex = _refIndexStart;
                    // When both bounds are missing or unparseable (-1), property IDs 1 to 4 get
                    // reference index 1; any other ID is logged and keeps -1.
                    if (_refIndexStart == -1 && _refIndexEnd == -1)
                    {
                        switch (_modelPropertyID)
                        {
                            case 1:
                            case 2:
                            case 3:
                            case 4:
                                refIndex = 1;
                                break;
                            default:
                                CUtils.Log(new Exception("configureSectionItem :: reference start and/or end range invalid - " + _modelPropertyID + ", " + mp.Name), false);
                                break;
                        }
                    }

                    msp.SetModelPropertyIDName(modelPropertyIDName);
                    msp.ReferenceIndex = refIndex;
                    propList.Add(msp);
                }
            }

            item.SectionPropertyList = propList;
        }

        /// <summary>
        /// Replaces %%COMPANY_NAME%% in the property name, then for IDs 6, 7, 8, 9 and 231 appends
        /// " - " and a label chosen by refIndex. IDs 6 to 8 know indexes 1 to 3, ID 9 also 4 to 6,
        /// and ID 231 only 1 and 2; an unknown index leaves the label empty.
        /// </summary>
        private string getModelSectionPropertyName(CEModelSectionProperty969 modelSectionProperty, int refIndex)
        {
            string modelPropertyIDName = "";

            NameValueCollection toks = new NameValueCollection();
            int _modelPropertyID = modelSectionProperty.ModelPropertyID;
            refIndex = CLibraryUtils.ForceInt(refIndex, -1);

            var companyNameKey = "%%COMPANY_NAME%%";
            toks.Add(companyNameKey, CProjectHandler969.COMPANY_NAME);

            modelPropertyIDName = CUtils.ReplaceToks(modelSectionProperty.ModelPropertyIDName, toks);

            switch (_modelPropertyID)
            {
                case 6:
                case 7:
                case 8:
                case 9:
                case 231:
                    Dictionary<int, string> refLabelLookup = new Dictionary<int, string>();
                    refLabelLookup.Add(1, "STAT");
                    refLabelLookup.Add(2, "ROUTINE");
                    refLabelLookup.Add(3, "OUTREACH");
                    if (_modelPropertyID == 9)
                    {
                        refLabelLookup.Add(4, "STAT");
                        refLabelLookup.Add(5, "ROUTINE");
                        refLabelLookup.Add(6, "OUTREACH");
                    }
                    else if (_modelPropertyID == 231)
                    {
                        refLabelLookup.Clear();
                        refLabelLookup.Add(1, "NON-GEL PLASMA");
                        refLabelLookup.Add(2, "NON-GEL SERUM");
                    }

                    modelPropertyIDName = modelPropertyIDName + " - " + (refLabelLookup.ContainsKey(refIndex) ? refLabelLookup[refIndex] : "");
                    break;

                default:
                    // do nothing
                    break;
            }

            return modelPropertyIDName;
        }
    }

    /// <summary>
    /// One parsed line of table-resize configuration: a shape id, a default font offset, cell rules
    /// and an error flag. A line has the form id|KEY:value|row,col[,offset], where DEF_FONT sets
    /// the default offset and LANG lists the languages the line applies to.
    /// </summary>
    protected class CTableResizeOption
    {
        public String ShapeID { get; set; }
        public short FontOffset { get; set; }
        public List<CTableCellResizeOption> List { get; set; }
        public bool IsErrorState { get; private set; }

        #region Constructors
        public CTableResizeOption()
        {
            this.init();
        }

        /// <summary>
        /// Parses "TBL|DEF_FONT:2|LANG:de,sv|0,ALL,3" into ShapeID "TBL", FontOffset 2 and one cell
        /// rule for row 0, any column, offset 3, provided langVersion is de or sv. The first
        /// component is always the id, and parsing stops at the first language mismatch with
        /// IsErrorState set. Non-numeric numbers make Int16.Parse or int.Parse throw.
        /// </summary>
        public CTableResizeOption(String str, string langVersion)
        {
            // parse length based settings until cell information is collected.
            this.init();

            str = CLibraryUtils.ForceString(str).Trim();
            langVersion = CLibraryUtils.ForceString(langVersion);

            String[] components = str.Split(new String[] { "|" }, StringSplitOptions.None);

            for (int cIdx = 0; cIdx < components.Length && !IsErrorState; cIdx++)
            {
                string token = components[cIdx];
                switch (cIdx)
                {
                    case 0: // id
                        this.ShapeID = token;
                        break;
                    default:
                        // Components containing a colon are key:value settings; keys other than
                        // DEF_FONT and LANG, or values with a further colon, are ignored.
                        if (token.Contains(":"))
                        {
                            string[] tokenComponents = token.Split(new String[] { ":" }, StringSplitOptions.None);
                            if (tokenComponents.Length == 2)
                            {
                                switch (tokenComponents[0].ToUpper())
                                {
                                    case "DEF_FONT":
                                        this.FontOffset = Int16.Parse(tokenComponents[1].Trim());
                                        break;
                                    case "LANG":
                                        // An empty language version skips this check, so the line
                                        // applies to it.
                                        if (langVersion != "")
                                        {
                                            string[] langs = tokenComponents[1].Trim().Split(new String[] { "," }, StringSplitOptions.None);
                                            if (!langs.Any(o => o.Equals(langVersion, StringComparison.InvariantCultureIgnoreCase)))
                                            {
                                                // error state
                                                IsErrorState = true;
                                            }
                                        }
                                        break;
                                }
                            }
                        }
                        else
                        {
                            // position based settings
                            string[] cellProp = token.Split(new String[] { "," }, StringSplitOptions.None);
                            // Cell rules need at least a row and a column; an empty value or ALL
                            // stores null, meaning any index, and components beyond the third are
                            // ignored.
                            if (cellProp.Length >= 2)
                            {
                                CTableCellResizeOption item = new CTableCellResizeOption();
                                for (int i = 0; i < cellProp.Length; i++)
                                {
                                    string val = cellProp[i].Trim();
                                    switch (i)
                                    {
                                        case 0: // Row
                                        case 1: // Column
                                            int? ir = null;
                                            if (val == "" || val.Equals("ALL", StringComparison.InvariantCultureIgnoreCase))
                                            {
                                                ir = null;
                                            }
                                            else
                                            {
                                                ir = int.Parse(val);
                                            }

                                            if (i == 0)
                                            {
                                                item.RowIndex = ir;
                                            }
                                            else if (i == 1)
                                            {
                                                item.ColumnIndex = ir;
                                            }
                                            break;
                                        case 2: // cell font offset
                                            item.CellFontOffset = Int16.Parse(val);
                                            break;
                                    }
                                }
                                this.List.Add(item);
                            }
                        }
                        break;
                }
            }
        }
        #endregion

        #region Parsers

        /// <summary>
        /// Splits the text into lines, skipping blank lines and lines starting with "#", and drops
        /// options whose LANG list excludes the language.
        /// </summary>
        public static List<CTableResizeOption> ParseOptions(string str, string langVersion)
        {
            List<CTableResizeOption> list = new List<CTableResizeOption>();

            str = CLibraryUtils.ForceString(str).Trim().Replace("\r", "\n");
            foreach (string block in str.Split(new string[] { "\n" }, StringSplitOptions.None))
            {
                string item = block.Trim();
                if (!item.StartsWith("#") && item != "")
                {
                    CTableResizeOption option = new CTableResizeOption(item, langVersion);
                    if (!option.IsErrorState)
                    {
                        list.Add(option);
                    }
                }
            }

            return list;
        }

        #endregion
        #region Methods
        private void init()
        {
            this.ShapeID = null;
            // A default offset of 1 applies when a line gives no DEF_FONT.
            this.FontOffset = 1;
            this.List = new List<CTableCellResizeOption>();
            this.IsErrorState = false;
        }

        public void AddItem(int? r, int? c)
        {
            AddItem(r, c, null);
        }

        /// <summary>
        /// Adds a cell rule from code; List is recreated first if it is null.
        /// </summary>
        public void AddItem(int? r, int? c, short? offset)
        {
            if (this.List == null)
            {
                this.List = new List<CTableCellResizeOption>();
            }

            this.List.Add(new CTableCellResizeOption { RowIndex = r, ColumnIndex = c, CellFontOffset = offset });
        }

        /// <summary>
        /// With exactMatch, only rules naming both a row and a column are compared. Otherwise a
        /// null row or column acts as a wildcard and the first rule in list order that fits is
        /// returned.
        /// </summary>
        public CTableCellResizeOption FindCell(int r, int c, bool exactMatch)
        {
            CTableCellResizeOption option = null;
            foreach (CTableCellResizeOption o in this.List)
            {
                if (exactMatch)
                {
                    if (o.ColumnIndex != null && o.ColumnIndex != null && o.RowIndex != null && o.RowIndex != null)
                    {
                        if (o.RowIndex.Value == r && o.ColumnIndex.Value == c)
                        {
                            option = o;
                            break;
                        }
                    }
                }

                if (!exactMatch)
                {
                    if (o.RowIndex != null)
                    {
                        if (o.RowIndex == null || o.RowIndex.Value != r)
                        {
                            continue;
                        }
                    }

                    if (o.ColumnIndex != null)
                    {
                        if (o.ColumnIndex == null || o.ColumnIndex.Value != c)
                        {
                            continue;
                        }
                    }
                    option = o;
                    break;
                }
            }
            return option;
        }

        /// <summary>
        /// Exact rules take priority over wildcard ones regardless of list order: with rules (0,
        /// ALL, 3) and (0, 2, 5), cell (0,2) gets offset 5 and cell (0,1) gets 3. A null result
        /// means the cell is not listed and stays unchanged.
        /// </summary>
        public CTableCellResizeOption IsCellValid(int r, int c)
        {
            CTableCellResizeOption cell = null;
            if (this.List != null)
            {
                cell = FindCell(r, c, true);
                if (cell == null)
                {
                    cell = FindCell(r, c, false);
                }
            }
            return cell;
        }
        #endregion
    }

    /// <summary>
    /// One cell rule; a null row or column matches any index, and a null CellFontOffset falls back
    /// to the option's FontOffset.
    /// </summary>
    protected class CTableCellResizeOption
    {
        public int? RowIndex { get; set; }
        public int? ColumnIndex { get; set; }
        public short? CellFontOffset { get; set; }

        public CTableCellResizeOption()
        {
            RowIndex = null;
            ColumnIndex = null;
            CellFontOffset = null;
        }
    }

    /// <summary>
    /// A list of key/value pairs for replaceTranslationTokens; AddToken is shorthand for adding one
    /// pair.
    /// </summary>
    public class CTokenItem969s : List<CTokenItem969>
    {
        public CTokenItem969s()
        {
        }

        public void AddToken(string key, string val)
        {
            this.Add(new CTokenItem969(key, val));
        }
    }

    public class CTokenItem969
    {
        public string Key { get; set; }
        public string Value { get; set; }
        public CTokenItem969(string mKey, string mVal)
        {
            Key = mKey;
            Value = mVal;
        }
    }

    /// <summary>
    /// Parsed form of a %%DYNAMIC_TABLE_CONFIG%% shape's text: the first line is the target table's
    /// alternative text, and ROW:&lt;position&gt;|&lt;report key&gt; lines map one-based row
    /// positions to the report fields that decide removal.
    /// </summary>
    protected class CDynamicTokenConfig969
    {
        public String TargetShapeID { get; set; }
        public Dictionary<int, String> LookupRemoveRowPosition { get; set; }

        public CDynamicTokenConfig969()
        {
            this.init();
        }

        public CDynamicTokenConfig969(string str)
            : this()
        {
            // Carriage returns become line feeds before splitting, so CRLF text yields empty
            // lines, which fail the two-part check and are skipped. Lines with keys other than ROW
            // are ignored as well.
            string[] lines = CLibraryUtils.ForceString(str).Replace("\r", "\n").Trim().Split(new string[] { "\n" }, StringSplitOptions.None);
            if (lines.Length > 0)
            {

                TargetShapeID = lines[0];
                for (int r = 1; r < lines.Length; r++)
                {
                    string line = lines[r];
                    string[] split = line.Split(new string[] { ":" }, StringSplitOptions.None);
                    if (split.Length == 2)
                    {
                        string key = split[0].ToUpper();
                        switch (key)
                        {
                            case "ROW":
                                split = split[1].Split(new string[] { "|" }, StringSplitOptions.None);
                                if (split.Length == 2)
                                {
                                    // A non-numeric position makes int.Parse throw, and a repeated
                                    // position makes Dictionary.Add throw.
                                    LookupRemoveRowPosition.Add(int.Parse(split[0]), split[1]);
                                }
                                break;
                        }
                    }
                }
            }
        }
        private void init()
        {
            TargetShapeID = null;
            LookupRemoveRowPosition = new Dictionary<int, string>();
        }
    }
}
