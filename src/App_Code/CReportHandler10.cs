/*
 * Builds downloadable report files for several export templates: a planner map or market access
 * plan slide deck (optionally turned into PDF), a status history Excel sheet, and a profile table
 * as a slide deck, PDF or Excel workbook. GenerateReport reads the template type and format from
 * report fields, runs one branch that writes a file under the user's export folder, and fills a
 * CExportResult with the success flag and the download path. The profile generators first call
 * populateProfileExportDictionaries, which fills the shared lookup fields that getCalculatedValue
 * reads, so that call must come before any calculated value is formatted. Gantt chart PNGs found
 * in a per-user folder are cut into slices and placed on slides or worksheets, and that folder is
 * emptied at the end of GenerateReport.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Drawing;
using System.IO;
using Welravia.Web.Utils;
using Welravia.Library.Utils;

using Project10.Business.Entities;
using Model.Base.Enumerations;
using Project10.Service.Client;
using System.Collections;
using System.Web.Configuration;

/// <summary>
/// Report handler for this project's export templates; it takes report fields, template paths and
/// user export paths from CReportHandlerBase, and keeps the profile lookup dictionaries declared at
/// the bottom as per-instance state.
/// </summary>
[Serializable]
public class CReportHandler10 : CReportHandlerBase
{
    #region Constants

    private const string MAP_EXPORT_REPORT_TITLE = "Calrolin Market Access Plan Status";

    #endregion

    #region Properties

    public enCExportTemplateType10 ExportTemplateType
    {
        get
        {
            // A missing or unrecognised field value falls back to None, and GenerateReport has no
            // branch for None.
            enCExportTemplateType10 ret = CUtils.ForceValidEnumValue<enCExportTemplateType10>(GetReportField("ExportTemplateType"), enCExportTemplateType10.None);
            return ret;
        }
    }

    public enCETriState IsExcludeSupplementarySlides
    {
        get
        {
            // Missing or invalid values become None, which every caller in this class treats the
            // same as No, since only Yes is ever tested.
            enCETriState ret = CUtils.ForceValidEnumValue<enCETriState>(GetReportField("IsExcludeSupplementarySlides"), enCETriState.None);
            return ret;
        }
    }

    public override string GetExportReportFileName()
    {
        // The extension is not part of this name; GenerateReport appends it later.
        string ret = base.GetExportReportFileName();

        // The suffix is added only for the market access plan template when supplementary slides
        // are kept, that is when the field is No or None; e.g. a base name "report" becomes
        // "report_sup_slides".
        if (ExportTemplateType == enCExportTemplateType10.MarketAccessPlan)
        {
            if (IsExcludeSupplementarySlides != enCETriState.Yes)
            {
                ret += "_sup_slides";
            }
        }

        return ret;
    }

    public string MapExportTemplatePresentationFilePath
    {
        get
        {
            // Resolves the map template through the base class by template key, accepting either a
            // .ppt or a .pptx file.
            return GetTemplateFilePath("Template_Map", new string[] { ".ppt", ".pptx" });
        }
    }


    public string MarketAccessPlanTemplatePresentationFilePath
    {
        get
        {
            // Template for the market access plan deck, with the same .ppt or .pptx choice as the
            // map template.
            return GetTemplateFilePath("Template_MarketAccessPlan", new string[] { ".ppt", ".pptx" });
        }
    }

    public string StatusHistoryExcelTemplateFilePath
    {
        get
        {
            // Status history workbook template; only .xls or .xlsx files are accepted.
            return GetTemplateFilePath("Template_StatusHistory", new string[] { ".xls", ".xlsx" });
        }
    }

    #endregion

    private void setLicensePPT()
    {
        Aspose.Slides.License license = new Aspose.Slides.License();
        // Sets the slide library license from the license folder under the application file base;
        // the profile deck calls this just before saving, so the save runs with the license in
        // place.
        license.SetLicense(CAppManager.FilePathBase + "license\\Aspose.Slides.lic");
    }

    #region Presentation

    #region Component Initialization Methods

    private CPlannerMapPresentationBuilder10 getPlannerMapPresentation()
    {
        // Object initializer with nested member initializers: ContentOffsetPosition,
        // ContentSlideDimension and PresentationDetail assign into the builder's existing objects,
        // and LookupFontSize calls Add on its existing dictionary, so those members must be
        // non-null right after construction. Positions and sizes are given in centimetres and
        // converted by ConvertFromCM.
        CPlannerMapPresentationBuilder10 ret = new CPlannerMapPresentationBuilder10(MapExportTemplatePresentationFilePath, CAppManager.FilePathBase + "\\license\\Aspose.Slides.lic")
        {
            CompanyProductName = "Calrolin",
            ChartFileLookup = ChartFileLookup,
            ContentOffsetPosition = { X = CPresentationBuilder10.ConvertFromCM(1), Y = CPresentationBuilder10.ConvertFromCM(2.25) },
            ContentSlideDimension = { Width = CPresentationBuilder10.ConvertFromCM(25), Height = CPresentationBuilder10.ConvertFromCM(18) },
            LookupFontSize =
                                {
                                    { enCSlideTextFontSize10.ExtraSmall, 10 },
                                    { enCSlideTextFontSize10.Small, 12 },
                                    { enCSlideTextFontSize10.Normal, 14 },
                                    { enCSlideTextFontSize10.Medium, 16 },
                                    { enCSlideTextFontSize10.Large, 18 }
                                },
            PresentationDetail = { Title = string.Format("{0} Market Access Plan", "Calrolin") }
        };

        return ret;
    }

    private CPresentationBuilder10 getMarketAccessPlanPresentation()
    {
        // Same kind of set-up as the map builder but written as plain assignments, with a
        // different content area: offset 1.32 x 3.13 cm, size 25.4 x 19.05 cm.
        CPresentationBuilder10 ret = new CPresentationBuilder10(MarketAccessPlanTemplatePresentationFilePath, CAppManager.FilePathBase + "\\license\\Aspose.Slides.lic");
        // AccessPlanID is assigned before ExportItem is read for the subtitle below.
        ret.AccessPlanID = CLibraryUtils.ForceInt(GetReportField("AccessPlanID"));
        ret.CompanyProductName = "Calrolin";
        ret.ChartFileLookup = ChartFileLookup;
        ret.ContentOffsetPosition.X = CPresentationBuilder10.ConvertFromCM(1.32);
        ret.ContentOffsetPosition.Y = CPresentationBuilder10.ConvertFromCM(3.13);
        ret.ContentSlideDimension.Width = CPresentationBuilder10.ConvertFromCM(25.4);
        ret.ContentSlideDimension.Height = CPresentationBuilder10.ConvertFromCM(19.05);
        ret.LookupFontSize.Add(enCSlideTextFontSize10.ExtraSmall, 10);
        ret.LookupFontSize.Add(enCSlideTextFontSize10.Small, 12);
        ret.LookupFontSize.Add(enCSlideTextFontSize10.Normal, 14);
        ret.LookupFontSize.Add(enCSlideTextFontSize10.Medium, 16);
        ret.LookupFontSize.Add(enCSlideTextFontSize10.Large, 18);
        ret.PresentationDetail.Title = "Market Access Plan";
        // When the builder has no ExportItem the subtitle is left empty instead of showing a
        // country name.
        ret.PresentationDetail.Subtitle = ret.ExportItem != null ? CLibraryUtils.ForceString(ret.ExportItem.CountryIDName) : "";
        // Only an explicit Yes drops the supplementary slides, the same rule
        // GetExportReportFileName uses for its suffix.
        ret.ExcludeSupplementarySlides = IsExcludeSupplementarySlides == enCETriState.Yes;

        return ret;
    }

    #endregion

    protected override CExportResult GenerateReport(enCReportExportType reportType)
    {
        // Picks one branch by template type and format, writes the file under UserExportPathBase
        // and returns where to download it; when no branch matches, the result keeps its defaults
        // apart from the path and print fields set at the end.
        CExportResult ret = new CExportResult();

        // Both paths below share this extensionless base name; every branch appends the same
        // extension to both.
        string exportFileName = GetExportReportFileName();
        string exportDownloadPath = this.UserExportPathSuffix + exportFileName;
        string exportPath = "";

        // exportPath is the physical file, while exportDownloadPath above is built from the
        // user-relative suffix.
        exportPath = this.UserExportPathBase + exportFileName;

        // The user export folder is created on demand, so every writer below can assume it exists.
        if (!System.IO.Directory.Exists(this.UserExportPathBase))
        {
            CUtils.CreateDirectory(this.UserExportPathBase);
        }

        // The format comes from the ReportFormat field, apart from the reportType parameter; only
        // the map branch tests the parameter.
        enCReportExportType exportType = CUtils.ForceValidEnumValue<enCReportExportType>(GetReportField("ReportFormat"), enCReportExportType.None);

        if (ExportTemplateType == enCExportTemplateType10.Map && reportType == enCReportExportType.PPT)
        {
            // Map deck: the builder exports straight to the .ppt path.
            CPlannerMapPresentationBuilder10 mapPresentation = getPlannerMapPresentation();
            mapPresentation.Export(exportPath + ".ppt");
            exportPath += ".ppt";
            exportDownloadPath += ".ppt";

            ret.Success = true;
            ret.ExportDownloadPath = exportPath;
        }
        else if (ExportTemplateType == enCExportTemplateType10.AccessPlanStatusHistory)
        {
            //Generate report
            generateAccessPlanStatusHistoryReport(exportFileName);

            // The workbook writer receives only the base name and writes into UserExportPathBase;
            // the returned paths are given the .xls extension here.
            exportPath += ".xls";
            exportDownloadPath += ".xls";

            ret.Success = true;
            ret.ExportDownloadPath = exportPath;
        }
        else if (ExportTemplateType == enCExportTemplateType10.MarketAccessPlan && (exportType == enCReportExportType.PPT || exportType == enCReportExportType.PDF))
        {
            CPresentationBuilder10 presentation = getMarketAccessPlanPresentation();
            // The theme is applied when the ApplyTheme key is present at all; its value is not
            // read.
            presentation.IsApplyTheme = ReportFields.ContainsKey("ApplyTheme");
            // Export returns the path of the file it wrote; an empty or non-existent path sends
            // the code below to the in-memory presentation or the default .ppt extension.
            string sSaveFormat = presentation.Export(exportPath + ".ppt");
            if (exportType == enCReportExportType.PDF)
            {
                if (CLibraryUtils.ForceString(sSaveFormat) != "" && File.Exists(sSaveFormat))
                {
                    try
                    { 
                        // The PDF is rendered from the saved file, reloaded through the
                        // PresentationEx (.pptx) API; a failure is logged and rethrown, so the
                        // request fails instead of returning a path to a missing PDF.
                        var int_presentation = new Aspose.Slides.Pptx.PresentationEx(sSaveFormat);
                        int_presentation.Save(exportPath + ".pdf", Aspose.Slides.Export.SaveFormat.Pdf);

                        exportPath += ".pdf";
                        exportDownloadPath += ".pdf";
                    }
                    catch (Exception ex)
                    {
                        CUtils.Log(ex, false);
                        throw;
                    }
                }
                else
                { 
                    // Without a saved file the builder's in-memory presentation is converted to
                    // PDF directly.
                    presentation.Presentation.SaveToPdf(exportPath + ".pdf");
            
                    exportPath += ".pdf";
                    exportDownloadPath += ".pdf";
                }
            }
            else
            {
                if (CLibraryUtils.ForceString(sSaveFormat) != "" && File.Exists(sSaveFormat))
                {
                    // The download keeps the real extension of the saved file, e.g. ".pptx" when
                    // the builder wrote the newer format, instead of assuming .ppt.
                    string sExtension = Path.GetExtension(sSaveFormat);

                    exportPath += sExtension;
                    exportDownloadPath += sExtension;
                }
                else
                {
                    exportPath += ".ppt";
                    exportDownloadPath += ".ppt";
                }
            }

            ret.Success = true;
            ret.ExportDownloadPath = exportPath;
        }
        else if (ExportTemplateType == enCExportTemplateType10.ProfileTable)
        {
            // Success and path are preset here but are set again in both sub-branches.
            ret.Success = true;
            ret.ExportDownloadPath = exportPath;

            if (exportType == enCReportExportType.Excel)
            {
                // The Excel writer receives the extensionless path, and the extension is appended
                // after it returns.
                generateProfileExcelFile(exportPath);
                exportPath += ".xls";
                exportDownloadPath += ".xls";

                ret.Success = true;
                ret.ExportDownloadPath = exportPath;
            }
            else
            {
                // For PPT and PDF the extension is appended first because the deck writer saves to
                // the exact path it is given; any format other than Excel or PDF produces a .ppt.
                bool isPDF = (exportType == enCReportExportType.PDF);
                exportPath += isPDF ? ".pdf" : ".ppt";
                exportDownloadPath += isPDF ? ".pdf" : ".ppt";
                generateProfilePPTFile(exportPath, isPDF);
                // Success is judged by whether the file now exists at that path.
                ret.Success = System.IO.File.Exists(exportPath);
                ret.ExportDownloadPath = exportPath;
            }
        }

        // For website exports only the bare file name is returned and the result is flagged as not
        // a file path; otherwise the user-relative download path replaces the absolute path set in
        // the branch.
        if (IsExportWebsitePath == enCETriState.Yes)
        {
            ret.ExportDownloadPath = Path.GetFileName(ret.ExportDownloadPath);
            ret.IsFilePathExport = false;
        }
        else
        {
            ret.ExportDownloadPath = exportDownloadPath;
        }

        // Only a Yes in the print field sets the flag.
        ret.IsPrint = IsPrint == enCETriState.Yes;

        // Runs after the report is written because the profile generators read Gantt PNGs from
        // this folder; emptying it means those images serve a single export.
        cleanupUserGanttFolder();

        return ret;
    }

    public static string GetUserGanttChartPathBase()
    {
        // The folder is keyed by the authenticated user ID, so each user's Gantt images are kept
        // apart from another user's.
        string ret = string.Format("{0}Temp/User/{1}/Gantt_Images/", CAppManager.ProjectFilePathBase, CAppManager.ProjectHandler.AuthUserID);
        return ret;
    }

    public static List<string> SplitGanttChartImage(string path, CGanttChartImageOption10 option)
    {
        // Cuts a Gantt PNG into a header image plus row slices saved in a Slice subfolder and
        // returns their paths, header first. Example with a 40 px heading, 17 items per slice and
        // 20 px rows on a 900 px image: header 0-40, slice 1 40-380, slice 2 380-720, slice 3
        // 720-900 with its height clipped to 180. A missing file gives an empty list.
        List<string> ret = new List<string>();

        path = CLibraryUtils.ForceString(path);
        // A null option is replaced by default settings, so callers may pass none.
        if (option == null)
        {
            option = new CGanttChartImageOption10();
        }

        if (!string.IsNullOrEmpty(path) && System.IO.File.Exists(path))
        {
            // Validate runs before any cutting, so the sizes used below come from checked
            // settings.
            option.Validate();

            // Slices go in a Slice subfolder of the user's Gantt folder, which is emptied along
            // with it after each export.
            string dir = string.Format(@"{0}\Slice\", GetUserGanttChartPathBase());
            if (!System.IO.Directory.Exists(dir))
            {
                CUtils.CreateDirectory(dir);
            }


            try
            {
                using (Bitmap bmp = new Bitmap(path))
                {
                    int height = bmp.Height;
                    int width = bmp.Width;
                    string pathFilename = System.IO.Path.GetFileNameWithoutExtension(path);
                    string extension = System.IO.Path.GetExtension(path);
                    string generatePath = null;

                    // Cloning a rectangle taller than the image throws, which lands in the catch
                    // and falls back to the uncut image.
                    using (Bitmap copy = bmp.Clone(new Rectangle(0, 0, width, option.HeadingHeightPx), bmp.PixelFormat))
                    {
                        generatePath = string.Format(@"{0}\{1}_header{2}", dir, pathFilename, extension);

                        copy.Save(generatePath);
                        ret.Add(generatePath);
                    }

                    // Slicing starts right below the header; each slice spans NumItemSlice rows of
                    // MilestoneRowHeightPx pixels.
                    int start = option.HeadingHeightPx;       
                    for (int index = 1; start < height; index++)
                    {
                        int thisHeight = option.NumItemSlice * option.MilestoneRowHeightPx;

                        // The last slice is clipped to the remaining height so its rectangle stays
                        // inside the bitmap.
                        if (start + thisHeight > height)
                        {
                            thisHeight = height - start;
                        }

                        if (start <= height && start + thisHeight <= height)
                        {
                            using (Bitmap copy = bmp.Clone(new Rectangle(0, start, width, thisHeight), bmp.PixelFormat))
                            {
                                // Slice numbers start at 1 and the source extension is kept, e.g.
                                // chart.png gives chart_slice_2.png.
                                generatePath = string.Format(@"{0}\{1}_slice_{2}{3}", dir, pathFilename, index, extension);

                                copy.Save(generatePath);
                                ret.Add(generatePath);
                            }
                        }

                        start += thisHeight;
                    }
                }
            }
            catch (Exception ex)
            {
                // On any failure the partial list is discarded and the original path returned
                // alone, which callers treat as one uncut image; the error is logged, not
                // rethrown.
                ret.Clear();
                ret.Add(path);
                CUtils.Log(ex, false);
            }
        }

        return ret;
    }

    private void cleanupUserGanttFolder()
    {
        // Empties the folder contents; a missing folder is skipped.
        string userGanttFolder = GetUserGanttChartPathBase();
        if (System.IO.Directory.Exists(userGanttFolder))
        {
            CUtils.EmptyDirectoryContents(userGanttFolder);
        }
    }

    #region Profile Table Generation

    /// <summary>
    /// Styles the two cells of table row Count, addressed as GetCell(column, row): grey text in the
    /// label and value cells, a light beige fill on even rows and white on odd rows, giving banded
    /// rows. Each call also clears every border of the whole table.
    /// </summary>
    private void profile_ExportSetCellTableBackground(Aspose.Slides.Table table, int Count)
    {
        #region Set Cell Text Color
        foreach (Aspose.Slides.Paragraph paragraph in table.GetCell(0, Count).TextFrame.Paragraphs)
        {
            foreach (Aspose.Slides.Portion portion in paragraph.Portions)
            {
                portion.FontColor = Color.FromArgb(255, 102, 102, 102);
            }
        }
        
        table.GetCell(0, Count).FillFormat.ForeColor = Count % 2 == 0 ? Color.FromArgb(255, 250, 245, 238) : Color.White;

        foreach (Aspose.Slides.Paragraph paragraph in table.GetCell(1, Count).TextFrame.Paragraphs)
        {
            foreach (Aspose.Slides.Portion portion in paragraph.Portions)
            {
                portion.FontColor = Color.FromArgb(255, 102, 102, 102);
            }
        }

        table.GetCell(1, Count).FillFormat.ForeColor = Count % 2 == 0 ? Color.FromArgb(255, 250, 245, 238) : Color.White;

        table.SetBorders(0, Color.Transparent);
        #endregion
    }
    
    /// <summary>
    /// Builds the profile deck from four template slides: slide 0 header, slide 1 per-country
    /// table, slide 2 per-field table, slide 3 Gantt picture. Every output slide is a clone whose
    /// placeholder shapes are found by their alternative text.
    /// </summary>
    private void generateProfilePPTFile(String path, bool isPDF)
    {
        // int.Parse throws if ScenarioID is missing or not numeric.
        int ScenarioID = int.Parse(GetReportField("ScenarioID"));
        CEProfileScenarioDetail10 ScenarioDetail = CSCProfileScenarioDetail10.Instance().GetByPrimaryKey(ScenarioID);

        CEProfileScenarioDetailCountry10[] _scenarioCountries = ScenarioDetail.ProfileScenarioCountries;
        CEProfileScenarioDetailFieldItem10[] _scenarioFields = ScenarioDetail.ProfileScenarioFieldItems;

        // Countries and fields are sorted by DisplayOrder, so slide order and table rows follow
        // it.
        _scenarioCountries = _scenarioCountries.OrderBy(item => item.DisplayOrder.ForceInt()).ToArray();
        _scenarioFields = _scenarioFields.OrderBy(item => item.DisplayOrder.ForceInt()).ToArray();

        // All fields, results and dependencies are loaded in full and filtered in memory.
        CEProfileFieldItem10s AllProfileFields = CSCProfileFieldItem10.Instance().GetAll();
        CEProfileFieldCountryResult10s AllProfileResults = CSCProfileFieldCountryResult10.Instance().GetAll();
        CEProfileFieldItemDependency10s AllFieldDependencies = CSCProfileFieldItemDependency10.Instance().GetAll();

        // Must run before any getCalculatedValue call, which reads the dictionaries it fills.
        populateProfileExportDictionaries(AllFieldDependencies, AllProfileFields, _scenarioCountries);

        Aspose.Slides.Presentation presentation = new Aspose.Slides.Presentation(GetTemplateFilePath("Template_ProfileTable", new string[] { ".ppt", ".pptx" }));
        Aspose.Slides.Presentation profileExportPowerPoint = new Aspose.Slides.Presentation();
        // A new presentation starts with one blank slide, removed so the output holds only cloned
        // template slides.
        profileExportPowerPoint.Slides.RemoveAt(0);

        Aspose.Slides.Slide headerSlide = presentation.CloneSlide(presentation.Slides[0], 1, profileExportPowerPoint, new System.Collections.SortedList());

        foreach (Aspose.Slides.Shape shp in headerSlide.Shapes)
        {
            string name = shp.AlternativeText;

            switch (name)
            {
                case "%%TITLE%%":
                    {
                        Aspose.Slides.Portion curPortion = shp.TextFrame.Paragraphs[0].Portions[0];
                        // A scenario named exactly "Scenario" shows the name of the scenario it is
                        // based on instead.
                        curPortion.Text = CLibraryUtils.ForceString(ScenarioDetail.Name == "Scenario" ? ScenarioDetail.BasedOnScenarioIDName : ScenarioDetail.Name);
                        shp.TextFrame.FitTextToShape();
                        break;
                    }
                case "%%DATE%%":
                    {
                        // Stamped with the server's current date in its long format.
                        shp.TextFrame.Text = DateTime.Now.ToLongDateString();
                        break;
                    }
            }
        }

        #region Create_CountrySlides
        // One table slide per country with one row per scenario field, spilling onto continuation
        // slides when the table grows too tall.
        foreach (CEProfileScenarioDetailCountry10 _country in _scenarioCountries)
        {
            Aspose.Slides.Slide countrySlide = presentation.CloneSlide(presentation.Slides[1], 0, profileExportPowerPoint, new System.Collections.SortedList());

            foreach (Aspose.Slides.Shape shp in countrySlide.Shapes)
            {
                string name = shp.AlternativeText;

                switch (name)
                {
                    case "%%COUNTRY_HEADER%%":
                        {
                            Aspose.Slides.Portion curPortion = shp.TextFrame.Paragraphs[0].Portions[0];
                            curPortion.Text = _country.CountryIDName;
                            shp.TextFrame.FitTextToShape();
                            break;
                        }
                    case "%%COUNTRY_TABLE%%":
                        {
                            Aspose.Slides.Table t = shp as Aspose.Slides.Table;
                            t.SetBorders(0, Color.Transparent);

                            int Count = 0;
                            bool isContinueSlide = false;
                            foreach (CEProfileScenarioDetailFieldItem10 _field in _scenarioFields)
                            {
                                // Find returns the first match; _result stays null when the
                                // country has no stored value for this field and foreign item.
                                int _fieldType = AllProfileFields.Find(i => i.ProfileFieldID == _field.ProfileFieldID).ProfileFieldTypeID;
                                CEProfileFieldCountryResult10 _result = AllProfileResults.Find(i => i.CountryID == _country.CountryID && i.ForeignItemID == _field.ForeignItemID && i.ProfileFieldID == _field.ProfileFieldID);

                                // Rows are added while the table's bottom edge (Y plus height)
                                // stays at or below 3821; past that, the current field moves to a
                                // continuation slide.
                                if (t.ShapeRectangle.Height + t.ShapeRectangle.Y <= 3821)
                                {
                                    // Appends a row for every field but the last, so N fields add
                                    // N - 1 rows.
                                    if (_scenarioFields.Length - 1 > Count)
                                    {
                                        t.AddRow();
                                    }

                                    Aspose.Slides.Portion curPortion = t.GetCell(0, Count).TextFrame.Paragraphs[0].Portions[0];
                                    curPortion.Text = _field.ProfileFieldIDName;
                                    string _val = "";

                                    // Stored values are formatted by type; calculated fields (type
                                    // 5) are computed from their linked fields only when nothing
                                    // is stored; any other missing value is left blank.
                                    if (_result != null)
                                    {
                                        _val = getResultValue(_result, _fieldType);
                                    }
                                    else if (_fieldType == 5)
                                    {
                                        _val = getCalculatedValue(_country.CountryID, _field.ProfileFieldID, _field.ForeignItemID);
                                    }

                                    curPortion = t.GetCell(1, Count).TextFrame.Paragraphs[0].Portions[0];
                                    curPortion.Text = _val;

                                    profile_ExportSetCellTableBackground(t, Count);

                                    Count++;
                                }
                                else
                                {
                                    // Spill: the row just appended is removed from the full table,
                                    // the country slide is cloned again with " Continued" in its
                                    // header, and the current field is written to row 0 of the new
                                    // table.
                                    isContinueSlide = true;

                                    //Last row takes the next slide
                                    t.DeleteRow(t.RowsNumber - 1);

                                    // Count restarts at 1 because row 0 of the continuation table
                                    // holds the current field; t is pointed at the new table
                                    // below, so the height check applies to it.
                                    Count = 1;
                                    Aspose.Slides.Slide headerSlide1 = presentation.CloneSlide(presentation.Slides[1], 0, profileExportPowerPoint, new System.Collections.SortedList());

                                    foreach (Aspose.Slides.Shape shp1 in headerSlide1.Shapes)
                                    {
                                        string name1 = shp1.AlternativeText;
                                        switch (name1)
                                        {
                                            case "%%COUNTRY_HEADER%%":
                                                {
                                                    Aspose.Slides.Portion curPortion = shp1.TextFrame.Paragraphs[0].Portions[0];
                                                    curPortion.Text = _country.CountryIDName + " Continued";
                                                    shp1.TextFrame.FitTextToShape();

                                                    break;
                                                }
                                            case "%%COUNTRY_TABLE%%":
                                                {
                                                    t = shp1 as Aspose.Slides.Table;
                                                    t.AddRow();
                                                        
                                                    Aspose.Slides.Portion curPortion = t.GetCell(0, 0).TextFrame.Paragraphs[0].Portions[0];
                                                    curPortion.Text = _field.ProfileFieldIDName;
                                                    profile_ExportSetCellTableBackground(t, 0);
                                                    Aspose.Slides.Portion curPortion2 = t.GetCell(1, 0).TextFrame.Paragraphs[0].Portions[0];
                                                        
                                                    if (_fieldType != 5)
                                                    {
                                                        // A null _result here yields getResultValue's
                                                        // default: "No" for type 1 and an empty string
                                                        // otherwise.
                                                        curPortion2.Text = getResultValue(_result, _fieldType);
                                                    }
                                                    else
                                                    {
                                                        curPortion2.Text = getCalculatedValue(_country.CountryID, _field.ProfileFieldID, _field.ForeignItemID);
                                                    }
                                                        
                                                    profile_ExportSetCellTableBackground(t, Count);
                                                        
                                                    break;
                                                }
                                        }
                                    }
                                }
                            }

                            // After a spill the trailing row of the last table is removed; if that
                            // deletion throws, the last slide is removed instead.
                            if (isContinueSlide)
                            {
                                try
                                {
                                    t.DeleteRow(t.RowsNumber - 1);
                                }
                                catch (Exception ex)
                                {
                                    profileExportPowerPoint.Slides.RemoveAt(profileExportPowerPoint.Slides.Count - 1);
                                }
                            }

                            break;
                        }
                }
            }
        }
        #endregion

        #region Create_FieldSlides
        // One table slide per field listing every country's value, paginated the same way as the
        // country slides.
        foreach (CEProfileScenarioDetailFieldItem10 _field in _scenarioFields)
        {
            Aspose.Slides.Slide fieldSlide = presentation.CloneSlide(presentation.Slides[2], 0, profileExportPowerPoint, new System.Collections.SortedList());

            foreach (Aspose.Slides.Shape shp in fieldSlide.Shapes)
            {
                string name = shp.AlternativeText;

                switch (name)
                {
                    case "%%FIELD_HEADER%%":
                        {
                            Aspose.Slides.Portion curPortion = shp.TextFrame.Paragraphs[0].Portions[0];
                            curPortion.Text = _field.ProfileFieldIDName;
                            shp.TextFrame.FitTextToShape();
                            break;
                        }
                    case "%%FIELD_TABLE%%":
                        {
                            Aspose.Slides.Table t = shp as Aspose.Slides.Table;
                            t.SetBorders(0, Color.Transparent);

                            int Count = 0;
                            bool isContinueSlide = false;
                            foreach (CEProfileScenarioDetailCountry10 _country in _scenarioCountries)
                            {
                                CEProfileFieldCountryResult10 _result = AllProfileResults.Find(i => i.CountryID == _country.CountryID && i.ForeignItemID == _field.ForeignItemID && i.ProfileFieldID == _field.ProfileFieldID);
                                int _fieldType = AllProfileFields.Find(i => i.ProfileFieldID == _field.ProfileFieldID).ProfileFieldTypeID;

                                if (t.ShapeRectangle.Height + t.ShapeRectangle.Y <= 3821)
                                {
                                    if (_scenarioCountries.Length - 1 > Count)
                                    {
                                        t.AddRow();
                                    }

                                    Aspose.Slides.Portion curPortion = t.GetCell(0, Count).TextFrame.Paragraphs[0].Portions[0];
                                    curPortion.Text = _country.CountryIDName;
                                    string _val = "";

                                    // Unlike the country tables, every row goes through
                                    // getResultValue first, so a missing logical value shows "No";
                                    // calculated fields then overwrite the value.
                                    _val = getResultValue(_result, _fieldType);
                                    if (_fieldType == 5)
                                    {
                                        _val = getCalculatedValue(_country.CountryID, _field.ProfileFieldID, _field.ForeignItemID);
                                    }

                                    curPortion = t.GetCell(1, Count).TextFrame.Paragraphs[0].Portions[0];
                                    curPortion.Text = _val;

                                    profile_ExportSetCellTableBackground(t, Count);

                                    Count++;
                                }
                                else
                                {
                                    isContinueSlide = true;

                                    //Last row takes the next slide
                                    t.DeleteRow(t.RowsNumber - 1);

                                    Count = 1;

                                    // Continuation slide cloned from template slide 2, with "
                                    // Continued" added to the field header below.
                                    Aspose.Slides.Slide headerSlide1 = presentation.CloneSlide(presentation.Slides[2], 0, profileExportPowerPoint, new System.Collections.SortedList());

                                    foreach (Aspose.Slides.Shape shp1 in headerSlide1.Shapes)
                                    {
                                        string name1 = shp1.AlternativeText;
                                        switch (name1)
                                        {
                                            case "%%FIELD_HEADER%%":
                                                {
                                                    Aspose.Slides.Portion curPortion = shp1.TextFrame.Paragraphs[0].Portions[0];
                                                    curPortion.Text = _field.ProfileFieldIDName + " Continued";
                                                    shp1.TextFrame.FitTextToShape();

                                                    break;
                                                }
                                            case "%%FIELD_TABLE%%":
                                                {
                                                    t = shp1 as Aspose.Slides.Table;
                                                    t.AddRow();
                                                        
                                                    Aspose.Slides.Portion curPortion = t.GetCell(0, 0).TextFrame.Paragraphs[0].Portions[0];
                                                    curPortion.Text = _country.CountryIDName;
                                                    profile_ExportSetCellTableBackground(t, 0);
                                                    Aspose.Slides.Portion curPortion2 = t.GetCell(1, 0).TextFrame.Paragraphs[0].Portions[0];

                                                    if (_fieldType != 5)
                                                    {
                                                        curPortion2.Text = getResultValue(_result, _fieldType);
                                                    }
                                                    else
                                                    {
                                                        curPortion2.Text = getCalculatedValue(_country.CountryID, _field.ProfileFieldID, _field.ForeignItemID);
                                                    }
                                                        
                                                    profile_ExportSetCellTableBackground(t, Count);
                                                        
                                                    break;
                                                }
                                        }
                                    }
                                }
                            }

                            // Same trailing-row cleanup as the country tables, with removal of the
                            // last slide if deletion throws.
                            if (isContinueSlide)
                            {
                                try
                                {
                                    t.DeleteRow(t.RowsNumber - 1);
                                }
                                catch (Exception ex)
                                {
                                    profileExportPowerPoint.Slides.RemoveAt(profileExportPowerPoint.Slides.Count - 1);
                                }
                            }
                            break;
                        }
                }

            }
        }
        #endregion

        #region Create_GanttChartSlides
        // Each Gantt PNG in the user's folder becomes one or more picture slides.
        List<string> ganttChartFiles = getProfileGanttChartPathList();
        if (ganttChartFiles != null && ganttChartFiles.Any())
        {
            // Pictures are placed at 0.72 x 3.75 cm, and each frame is capped at 24 x 14.2 cm.
            int _x = CPresentationBuilder10.ConvertFromCM(0.72);
            int _y = CPresentationBuilder10.ConvertFromCM(3.75);
            int _maxWidth = CPresentationBuilder10.ConvertFromCM(24.00);
            int _maxHeight = CPresentationBuilder10.ConvertFromCM(14.20);

            Aspose.Slides.Slide pictSlide = null;
            // Each slice holds 17 item rows.
            CGanttChartImageOption10 pngOption = new CGanttChartImageOption10()
            {
                NumItemSlice = 17
            };

            foreach (string ganttchartpath in ganttChartFiles)
            {
                // Empty or vanished files are skipped.
                if (System.IO.File.Exists(ganttchartpath) && new System.IO.FileInfo(ganttchartpath).Length > 0)
                {
                    // The list has the header at index 0 followed by slices, or a single entry
                    // when the image could not be split.
                    List<string> fullPngList = SplitGanttChartImage(ganttchartpath, pngOption);

                    if (fullPngList != null)
                    {
                        for (int index = 0; index < fullPngList.Count; index++)
                        {
                            string imagePath = fullPngList[index];

                            // A slide is made for each slice (index > 0), or for the single entry
                            // of an unsplit image; the header entry alone gets no slide when
                            // slices exist. Each slide shows the header image at the top and, for
                            // slices, the slice right under it.
                            if (fullPngList.Count == 1 || index > 0)
                            {
                                pictSlide = presentation.CloneSlide(presentation.Slides[3], 0, profileExportPowerPoint, new System.Collections.SortedList());
                                Aspose.Slides.Shape outline = null;
                                // Load your image
                                var picA = new Aspose.Slides.Picture(profileExportPowerPoint, fullPngList[0]);
                                // Add picture in presentation images list
                                int index1 = profileExportPowerPoint.Pictures.Add(picA);
                                int whidth = 0, height = 0;

                                // Only pixel dimensions are read; the using block releases the
                                // image file.
                                using (Image image = Image.FromFile(fullPngList[0]))
                                {
                                    whidth = image.Width;
                                    height = image.Height;
                                }

                                // Width and height are converted to slide units and capped
                                // separately, e.g. a header wider than 24 cm is narrowed to 24 cm
                                // while its height stays as converted.
                                whidth = Math.Min(_maxWidth, CPresentationBuilder10.ConvertFromPixel(whidth));
                                height = Math.Min(_maxHeight, CPresentationBuilder10.ConvertFromPixel(height));

                                outline = pictSlide.Shapes.AddPictureFrame(index1, _x, _y, whidth, height);
                                outline.LineFormat.Style = Aspose.Slides.LineStyle.Single;
                                outline.LineFormat.Width = 0.1;
                                outline.LineFormat.ForeColor = Color.LightGray;
                                outline.LineFormat.ShowLines = true;

                                if (index > 0)
                                {
                                    // Load your image
                                    var picB = new Aspose.Slides.Picture(profileExportPowerPoint, imagePath);
                                    // Add picture in presentation images list
                                    int index3 = profileExportPowerPoint.Pictures.Add(picB);
                                    int whidth1 = 0, height1 = 0;

                                    using (Image image = Image.FromFile(imagePath))
                                    {
                                        whidth1 = image.Width;
                                        height1 = image.Height;
                                    }

                                    whidth1 = Math.Min(_maxWidth, CPresentationBuilder10.ConvertFromPixel(whidth1));
                                    height1 = Math.Min(_maxHeight, CPresentationBuilder10.ConvertFromPixel(height1));

                                    // The slice sits directly below the header, offset in Y by the
                                    // header's capped height.
                                    outline = pictSlide.Shapes.AddPictureFrame(index3, _x, (_y + height), whidth1, height1);
                                    outline.LineFormat.Style = Aspose.Slides.LineStyle.Single;
                                    outline.LineFormat.Width = 0.1;
                                    outline.LineFormat.ForeColor = Color.LightGray;
                                    outline.LineFormat.ShowLines = true;
                                }
                            }
                        }
                    }
                }
            }
        }
        #endregion

        // The license is set just before saving, after every slide is built.
        setLicensePPT();
        if (isPDF)
        {
            profileExportPowerPoint.SaveToPdf(path);
        }
        else
        {
            // Non-PDF output is saved in the older .ppt format, matching the extension
            // GenerateReport appended.
            profileExportPowerPoint.Save(path, Aspose.Slides.Export.SaveFormat.Ppt);
        }
    }

    private List<string> getProfileGanttChartPathList()
    {
        // Lists top-level files named Profile_GanttExport*.png in the user's Gantt folder, so the
        // Slice subfolder is never read; a missing folder gives an empty list.
        string folder = GetUserGanttChartPathBase();

        List<string> ret = new List<string>();

        if (System.IO.Directory.Exists(folder))
        {
            ret.AddRange(System.IO.Directory.GetFiles(folder, "Profile_GanttExport*.png", System.IO.SearchOption.TopDirectoryOnly));
        }

        return ret;
    }

    /// <summary>
    /// Writes the profile matrix to a workbook: countries across row 0 from column 1, fields down
    /// column 0 from row 1, one value per cell, then one extra worksheet per Gantt PNG. The Excel
    /// template is used when it exists, else a blank workbook.
    /// </summary>
    private void generateProfileExcelFile(String path)
    {
        CExcel exporter = null;

        if (File.Exists(this.TemplateExcelFilePath))
        {
            exporter = new CExcel(this.TemplateExcelFilePath);
        }
        else
        {
            exporter = new CExcel();
        }

        exporter.SetActiveWorksheet(0);
        exporter.ActiveWorksheet.Name = "Export";

        CEProfileFieldItem10s AllProfileFields = CSCProfileFieldItem10.Instance().GetAll();

        int ScenarioID = CLibraryUtils.ForceInt(GetReportField("ScenarioID"));
        CEProfileScenarioDetail10 ScenarioDetail = CSCProfileScenarioDetail10.Instance().GetByPrimaryKey(ScenarioID, true);
        CEProfileScenarioDetailFieldItem10[] _scenarioFields = ScenarioDetail.ProfileScenarioFieldItems;
        CEProfileScenarioDetailCountry10[] _scenarioCountries = ScenarioDetail.ProfileScenarioCountries;

        CEProfileFieldItemDependency10s AllFieldDependencies = CSCProfileFieldItemDependency10.Instance().GetAll();

        // Fills the lookups before the loops below index FieldTypeLookup and ResultCountryLookup.
        populateProfileExportDictionaries(AllFieldDependencies, AllProfileFields, _scenarioCountries);

        // Only fields are sorted here; countries keep the order they come in with the scenario.
        _scenarioFields = _scenarioFields.OrderBy(item => item.DisplayOrder.ForceInt()).ToArray();

        SpreadsheetGear.IRange cellsRange = null;
        int Row = 0;
        int Col = 1;

        foreach (CEProfileScenarioDetailCountry10 _country in _scenarioCountries)
        {
            exporter.SetWorksheetCellText(ref Row, ref Col, _country.CountryIDName);
            Col++;
        }

        Color lightGrey = ColorTranslator.FromHtml("#F7F7F7");
        Color grey = ColorTranslator.FromHtml("#F2F2F2");
        Color beige = ColorTranslator.FromHtml("#FAF7F2");
        Color white = ColorTranslator.FromHtml("#FFFFFF");
        // Header styling spans column 0 through the last country column, since the loop left Col
        // one past it.
        cellsRange = exporter.ActiveWorksheet.Cells[0, 0, 0, Col - 1];
        cellsRange.Interior.Color = lightGrey;
        cellsRange.Borders.Color = grey;
        cellsRange.Borders.LineStyle = SpreadsheetGear.LineStyle.Continous;
        cellsRange.Borders.Weight = SpreadsheetGear.BorderWeight.Hairline;
        cellsRange.Font.Bold = true;
        cellsRange.HorizontalAlignment = SpreadsheetGear.HAlign.Center;
        cellsRange.VerticalAlignment = SpreadsheetGear.VAlign.Top;
        
        
        Row = 1;
        Col = 0;
        foreach (CEProfileScenarioDetailFieldItem10 _field in _scenarioFields)
        {
            exporter.SetWorksheetCellText(ref Row, ref Col, _field.ProfileFieldIDName);
            Row++;
        }
        Row = 1;
        Col = 1;
        foreach (CEProfileScenarioDetailCountry10 _country in _scenarioCountries)
        {
            foreach (CEProfileScenarioDetailFieldItem10 _field in _scenarioFields)
            {
                exporter.CurrentCell.SetLocation(Row, Col);
                // Indexer lookup: a field missing from the loaded field list throws
                // KeyNotFoundException.
                CEProfileFieldItem10 _dependency = FieldTypeLookup[_field.ProfileFieldID]; 
                int _fieldType = _dependency.ProfileFieldTypeID;
                string _value = "";

                if (_fieldType == 5)
                {
                    _value = getCalculatedValue(_country.CountryID, _field.ProfileFieldID, _field.ForeignItemID);

                    exporter.SetWorksheetCellText(ref Row, ref Col, _value);
                }
                else
                {
                    // This country's results are scanned for the first one with the same field and
                    // foreign item; if none matches, getResultValue(null) gives "No" for logical
                    // fields and an empty string otherwise.
                    List<CEProfileFieldCountryResult10> Results = ResultCountryLookup[_country.CountryID];
                    bool _found = false;
                    for (int i = 0; i < Results.Count; i++)
                    {
                        CEProfileFieldCountryResult10 item = Results[i];
                        _found = false;
                        if (item.ProfileFieldID == _field.ProfileFieldID && item.ForeignItemID == _field.ForeignItemID)
                        {
                            _value = getResultValue(item, _fieldType);

                            exporter.SetWorksheetCellText(ref Row, ref Col, _value);
                            _found = true;
                            break;
                        }
                    }

                    if (!_found)
                    {
                        _value = getResultValue(null, _fieldType);

                        exporter.SetWorksheetCellText(ref Row, ref Col, _value);
                    }
                }

                // Calculated cells get a percentage format and date cells a month-day-year format.
                switch (_fieldType)
                {
                    case 5: exporter.ActiveWorksheet.Cells[Row, Col].NumberFormat = "##0.00%"; break;
                    case 4: exporter.ActiveWorksheet.Cells[Row, Col].NumberFormat = "MMM dd, yyyy"; break;
                }

                Row++;
            }
            // The next country column starts again at the first field row.
            Row = 1;
            Col++;
        }

        // Bands body rows across column 0 and every country column: even rows beige, odd rows
        // white.
        for (int i = 1; i < _scenarioFields.Length + 1; i++)
        {
            int FieldCount = _scenarioCountries.Length;
            cellsRange = exporter.ActiveWorksheet.Cells[i, 0, i, FieldCount];
            cellsRange.Interior.Color = (i % 2 == 0) ? beige : white;
            cellsRange.Borders.Color = grey;
            cellsRange.Borders.LineStyle = SpreadsheetGear.LineStyle.Continous;
            cellsRange.Borders.Weight = SpreadsheetGear.BorderWeight.Hairline;
            cellsRange.Font.Bold = false;
            cellsRange.HorizontalAlignment = SpreadsheetGear.HAlign.Left;
            cellsRange.Style.VerticalAlignment = SpreadsheetGear.VAlign.Top;
        }

        // Wrapping, column width 30 and row height 20 are applied once all content is written.
        exporter.ActiveWorksheet.UsedRange.WrapText = true;
        exporter.ActiveWorksheet.Range.ColumnWidth = 30;
        exporter.ActiveWorksheet.Range.RowHeight = 20;

        #region Create_GantChartSheets
        List<string> ganttChartFiles = getProfileGanttChartPathList();
        if (ganttChartFiles != null && ganttChartFiles.Any())
        {
            foreach (string ganttchartpath in ganttChartFiles)
            {
                if (System.IO.File.Exists(ganttchartpath) && new System.IO.FileInfo(ganttchartpath).Length > 0)
                {
                    double curImgWidth = 100;
                    double curImgHeight = 100;

                    SpreadsheetGear.IWorksheet imgSheet = exporter.Workbook.Worksheets.Add();
                    // The sheet is named after the file with the Profile_GanttExport_ prefix
                    // removed, e.g. Profile_GanttExport_Plan.png gives "Gantt - Plan".
                    string sheetName = Path.GetFileNameWithoutExtension(ganttchartpath);
                    if (sheetName.StartsWith("Profile_GanttExport_"))
                    {
                        sheetName = sheetName.Replace("Profile_GanttExport_", "");
                    }
                    imgSheet.Name = string.Format("Gantt - {0}", sheetName);

                    using (System.Drawing.Image curImg = System.Drawing.Image.FromFile(ganttchartpath))
                    {
                        // Size in points is pixels * 72 / DPI, e.g. 960 px at 96 DPI gives 720
                        // points.
                        curImgWidth = (double)curImg.Width * 72.0 / curImg.HorizontalResolution;
                        curImgHeight = (double)curImg.Height * 72.0 / curImg.VerticalResolution;
                    }

                    SpreadsheetGear.IWorksheetWindowInfo info = imgSheet.WindowInfo;

                    // The picture is offset a quarter column and three quarters of a row from the
                    // sheet's top-left corner.
                    double offsetX = info.ColumnToPoints(0.25);
                    double offsetY = info.RowToPoints(0.75);

                    imgSheet.Shapes.AddPicture(ganttchartpath, offsetX, offsetY, curImgWidth, curImgHeight);
                }
            }
        }
        #endregion

        //Go back to the start sheet
        exporter.Workbook.Sheets[0].Select();

        // The exporter gets the target directory and the extensionless file name separately.
        exporter.BaseImagesPath = System.IO.Path.GetDirectoryName(path);
        exporter.Export(System.IO.Path.GetFileNameWithoutExtension(path));
    }

    /// <summary>
    /// Rebuilds the three lookups from scratch on each call: dependencies by field ID, fields by
    /// ID, and stored results grouped by country for the given countries only. In the first two,
    /// later duplicates overwrite earlier ones. Every given country gets a list, possibly empty, so
    /// ResultCountryLookup[countryID] works for any scenario country.
    /// </summary>
    private void populateProfileExportDictionaries(CEProfileFieldItemDependency10s DepList, CEProfileFieldItem10s FieldsList, CEProfileScenarioDetailCountry10[] Countries)
    {
        // Results are loaded again here and kept in ProfileResults, even when the caller has
        // already loaded them.
        ProfileResults = CSCProfileFieldCountryResult10.Instance().GetAll();
        List<int> _countriesList = new List<int>();
        FieldTypeLookup.Clear();
        ResultCountryLookup.Clear();
        CalculatedFieldLookup.Clear();

        foreach (CEProfileFieldItemDependency10 item in DepList)
        {
            CalculatedFieldLookup[item.ProfileFieldID] = item;
        }

        foreach (CEProfileFieldItem10 item in FieldsList)
        {
            int _key = item.ProfileFieldID;
            FieldTypeLookup[_key] = item;
        }

        foreach (CEProfileScenarioDetailCountry10 item in Countries)
        {
            int _key = item.CountryID;
            ResultCountryLookup[_key] = new List<CEProfileFieldCountryResult10>();
            _countriesList.Add(_key);
        }

        CEProfileFieldCountryResult10 _result = new CEProfileFieldCountryResult10();
        for (int i = 0; i < ProfileResults.Count; i++)
        {
            _result = ProfileResults[i];
            // Results for countries outside the scenario are skipped.
            if (_countriesList.Contains(_result.CountryID))
            {
                ResultCountryLookup[_result.CountryID].Add(_result);
            }
        }
    }

    /// <summary>
    /// Computes a calculated field as a percentage: the stored number of link field
    /// LinkProfileFieldID01 divided by that of LinkProfileFieldID02, both matched on country and
    /// foreign item, times 100. E.g. 3 and 4 give "75.00%". A missing link value counts as 0, and a
    /// zero denominator gives "0.00%". The indexers throw when the field has no dependency entry or
    /// the country was not populated.
    /// </summary>
    private string getCalculatedValue(int countryID, int fieldID, int foreignItemID)
    {
        string ret = "";

        CEProfileFieldItemDependency10 _calculatedFieldLookup = CalculatedFieldLookup[fieldID];

        List<CEProfileFieldCountryResult10> _results = ResultCountryLookup[countryID];
        decimal? Num = null;
        decimal? Den = null;

        for (int i = 0; i < _results.Count; i++)
        {
            CEProfileFieldCountryResult10 _result = _results[i];
            // The scan stops once both numerator and denominator have been seen.
            if ((_result.ProfileFieldID == _calculatedFieldLookup.LinkProfileFieldID01) && (_result.ForeignItemID == foreignItemID))
            {
                // A null stored number is taken as 0.
                Num = (_result.NumericValue != null) ? _result.NumericValue ?? 0 : (decimal?)0;
            }
            if ((_result.ProfileFieldID == _calculatedFieldLookup.LinkProfileFieldID02) && (_result.ForeignItemID == foreignItemID))
            {
                Den = (_result.NumericValue != null) ? _result.NumericValue ?? 0 : (decimal?)0;
            }
            if (Num != null && Num != null && Den != null && Den != null)
            {
                break;
            }
        }
        
        if ((Num == null) && (Num == null))
        {
            Num = 0;
        }
        if ((Den == null) && (Den == null))
        {
            Den = 0;
        }
        // _den holds the resulting percentage, not the denominator; it stays 0 when the
        // denominator is 0.
        decimal _den = 0;
        if (Den != 0)
        {
            _den = Num.Value / Den.Value * 100;
        }
        // Two decimal places plus a percent sign; the decimal separator follows the current
        // culture.
        string _tmpValue = string.Format("{0:0.00}", _den) + "%";
        ret = CLibraryUtils.ForceString(_tmpValue, "");

        return ret;
    }

    /// <summary>
    /// Formats a stored result by field type: 1 Yes/No, 2 text, 3 number, 4 date. A null result
    /// gives "No" for type 1 and an empty string for the others; any other type, including
    /// calculated type 5, returns empty.
    /// </summary>
    private string getResultValue(CEProfileFieldCountryResult10 result, int fieldTypeID)
    {
        string ret = "";

        switch (fieldTypeID)
        {
            case 1:
                //Is Logical Value Type
                if (result != null)
                {
                    ret = result.BooleanValue.ForceBool(false) ? "Yes" : "No";
                }
                else
                {
                    ret = "No";
                }
                break;

            case 2:
                //Is Text Value Type
                if (result != null)
                {
                    ret = CLibraryUtils.ForceString(result.TextValue, "");
                }
                break;

            case 3:
                //Is Numeric Value Type
                if (result != null && result.NumericValue != null)
                {
                    decimal val = result.NumericValue.Value;
                    // Whole numbers get group separators and no decimals, e.g. 1234 becomes
                    // "1,234" in an English culture; fractional values are converted as they are.
                    if (val % 1 == 0)
                    {
                        decimal _newVal = val;
                        ret = CLibraryUtils.ForceString(_newVal.ToString("N0"), "");
                    }
                    else
                    {
                        ret = CLibraryUtils.ForceString(result.NumericValue, "");
                    }
                }
                break;

            case 4:
                //Is Date Value Type
                if (result != null)
                {
                    // Dates use the "MMM dd, yyyy" pattern plus a trailing space; a null date
                    // gives an empty string.
                    string _tmpValue = ((result.DateValue == null) ? "" : result.DateValue.Value.ToString("MMM dd, yyyy") + " ");
                    ret = _tmpValue;
                }
                break;
        }

        return ret;
    }

    /// <summary>
    /// Writes the status history workbook: a title cell, a block of filter rows, a header row, then
    /// one row per history entry with a colour swatch for its status and an asterisk on inactive
    /// statuses, and a footnote. The file is written to UserExportPathBase under fileName.
    /// </summary>
    private void generateAccessPlanStatusHistoryReport(string fileName)
    {
        CExcel exporter = new CExcel(StatusHistoryExcelTemplateFilePath);
        int AccessPlanID = CLibraryUtils.ForceInt(GetReportField("AccessPlanID"));
        int RegionID = CLibraryUtils.ForceInt(GetReportField("RegionID"));
        // The archived filter defaults to No when missing or invalid.
        enCETriState IsArchived = CUtils.ForceValidEnumValue<enCETriState>(GetReportField("FilterPlanIsArchived"), enCETriState.No);
        DateTime? MinDate = getExportFieldDate("FilterMinDate");
        DateTime? MaxDate = getExportFieldDate("FilterMaxDate");
        // Both bounds keep a fixed early default and Days stays -1 unless a filter date is given;
        // either date sets Days to 1.
        DateTime FromDate = new DateTime(1900, 1, 1);
        DateTime ToDate = new DateTime(1900, 1, 1);
        int Days = -1;

        if (MinDate.HasValue && MinDate != null)
        {
            FromDate = MinDate.Value;
            Days = 1;
        }

        if (MaxDate.HasValue && MaxDate != null)
        {
            ToDate = MaxDate.Value;
            Days = 1;
        }

        Color _headerDefault = ColorTranslator.FromHtml("#85C272");
        Color _bannerTitle = ColorTranslator.FromHtml("#F0F0F0");

        exporter.SetActiveWorksheet(0);
        // Header and alternating content row colours for the exporter's own rendering helpers used
        // below.
        exporter.RenderSetting.HeaderRow.BackgroundColor = ColorTranslator.FromHtml("#A6947C");
        exporter.RenderSetting.HeaderRow.ForegroundColor = ColorTranslator.FromHtml("#FFFFFF");

        exporter.RenderSetting.ContentRowEven.BackgroundColor = ColorTranslator.FromHtml("#FFFFFF");
        exporter.RenderSetting.ContentRowOdd.BackgroundColor = ColorTranslator.FromHtml("#FAF5EE");

        int Row = 0;
        int Col = 0;

        SpreadsheetGear.IRange cellsRange = null;

        //history

        Dictionary<string, string> _generalExportRows = new Dictionary<string, string>();
        // With no plan selected, the filter block shows the region (or "N/A") and the archived
        // filter; with a plan it shows the plan's country, or nothing when the plan is not found.
        if (AccessPlanID == 0)
        {
            string _planName = "N/A";
            if (RegionID != 0)
            {
                CERegion10 region = CSCRegion10.Instance().GetByPrimaryKey(RegionID);
                if (region != null && region.RegionID != 0)
                {
                    _planName = region.Name;
                }
            }
            _generalExportRows.Add("Region", _planName);
            // Archived shows Yes, No, or "N/A" for any other tri-state value.
            _generalExportRows.Add("Archived Plans?", IsArchived == enCETriState.Yes ? "Yes" : IsArchived == enCETriState.No ? "No" : "N/A");
        }
        else
        {

            CEAccessPlan10 plan = CSCAccessPlan10.Instance().GetByPrimaryKey(AccessPlanID);
            if (plan != null && plan.AccessPlanID != 0)
            {
                _generalExportRows.Add("Country", plan.CountryIDName);
            }
        }
        // Unset filter dates show "N/A".
        _generalExportRows.Add("Filter Start Date", ((MinDate == null) ? "N/A" : MinDate.Value.ToString("MMM dd, yyyy")));
        _generalExportRows.Add("Filter End Date", ((MaxDate == null) ? "N/A" : MaxDate.Value.ToString("MMM dd, yyyy")));

        exporter.SetWorksheetCellText(ref Row, ref Col, "Market Access Plan Status History");
        cellsRange = exporter.ActiveWorksheet.Cells[Row, Col];
        cellsRange.Interior.Color = _headerDefault;
        cellsRange.Font.Color = Color.White;

        // Leaves one blank row between the title and the filter block.
        Row += 2;

        int Col1 = Col + 1;
        foreach (string key in _generalExportRows.Keys)
        {
            cellsRange = exporter.ActiveWorksheet.Cells[Row, Col, Row, Col];
            cellsRange.Interior.Color = _bannerTitle;
            cellsRange.Borders.Color = Color.White;
            cellsRange.Borders.LineStyle = SpreadsheetGear.LineStyle.Continous;
            cellsRange.Borders.Weight = SpreadsheetGear.BorderWeight.Hairline;
            cellsRange.Font.Bold = true;
            exporter.SetWorksheetCellText(ref Row, ref Col, key);

            // Each value is written into two merged columns beside its label.
            cellsRange = exporter.ActiveWorksheet.Cells[Row, Col1, Row, (Col1 + 1)];
            cellsRange.Merge();
            cellsRange.HorizontalAlignment = SpreadsheetGear.HAlign.Left;
            exporter.SetWorksheetCellText(ref Row, ref Col1, _generalExportRows[key], exporter.ActiveWorksheet.Index, true, false, 0);
        }
        //history

        Project10.Business.Entities.CEAccessPlanStatusHistory10s accessPlanStatusHistory = new Project10.Business.Entities.CEAccessPlanStatusHistory10s();

        // The sort column falls back to LastUpdated and the direction to ascending when the fields
        // are missing.
        Project10.Business.Entities.enColAccessPlanStatusHistory10 eSortColumn = CUtils.ForceValidEnumValue<Project10.Business.Entities.enColAccessPlanStatusHistory10>(GetReportField("SortColumn"), Project10.Business.Entities.enColAccessPlanStatusHistory10.LastUpdated);
        bool isSortAsc = (CUtils.ForceTriState(GetReportField("SortASC"), enCETriState.Yes) == enCETriState.Yes);

        // When MaxDate is set the upper bound passed is the day after it; otherwise the default
        // ToDate is passed. A null result becomes an empty list, so the loop below writes no rows.
        accessPlanStatusHistory = Project10.Service.Client.CSCAccessPlanStatusHistory10.Instance().GetByForeignKey(AccessPlanID, 0, RegionID, (int)IsArchived, Days, FromDate, (MaxDate == null) ? ToDate : ToDate.AddDays(1), eSortColumn, isSortAsc);
        if (accessPlanStatusHistory == null)
        {
            accessPlanStatusHistory = new Project10.Business.Entities.CEAccessPlanStatusHistory10s();
        }

        Row += 1;

        // The blank second heading sits over the status colour swatch column.
        string[] labels = new string[] { "Country", "", "Status", "Updated On", "Updated By" };
        Col = 0;

        foreach (string label in labels)
        {
            exporter.SetWorksheetCellText(ref Row, ref Col, label);
            Col++;
        }

        Col = 0;
        // Header styling spans column 0 through labels.Length, one column past the last label.
        cellsRange = exporter.ActiveWorksheet.Cells[Row, 0, Row, labels.Length];

        cellsRange.Cells.Font.Color = exporter.RenderSetting.HeaderRow.ForegroundColor.Value;
        cellsRange.HorizontalAlignment = SpreadsheetGear.HAlign.Center;
        cellsRange.Cells.HorizontalAlignment = SpreadsheetGear.HAlign.Center;
        cellsRange.Cells.Font.Bold = true;

        exporter.SetCellsBackgroundColour(ref Row, ref Col, 1, labels.Length, exporter.ActiveWorksheet.Index, true);

        Row += 1;

        // startRow marks the first data row for the alignment range applied after the loop.
        int startRow = Row;
        int Col2 = 0;

        Dictionary<int, Color> _mapStateColors = new Dictionary<int, Color>();

        for (int index = 0; index < accessPlanStatusHistory.Count; index++)
        {
            Project10.Business.Entities.CEAccessPlanStatusHistory10 status = accessPlanStatusHistory[index];
            int col_backgroundColor = 0;
            Col = 0;

            exporter.SetWorksheetCellText(ref Row, ref Col, status.PlanCountryName.ForceString(), exporter.ActiveWorksheet.Index, false, true, 25);
            // Records the current column right after the country cell, which is where the blank
            // swatch cell is written next.
            col_backgroundColor = Col;
            exporter.SetWorksheetCellText(ref Row, ref Col, " ", exporter.ActiveWorksheet.Index, false, true, 5);
            // Inactive statuses are marked with "*", explained by the footnote row.
            exporter.SetWorksheetCellText(ref Row, ref Col, status.StatusIDName.ForceString() + (status.StatusIsActive ? "" : "*"), exporter.ActiveWorksheet.Index, false, true, 45);
            exporter.SetWorksheetCellText(ref Row, ref Col, status.LastUpdated.ToString("MMM dd, yyyy h:mm:ss tt").ForceString(), exporter.ActiveWorksheet.Index, false, true, 20);
            exporter.SetWorksheetCellText(ref Row, ref Col, status.UserDisplayName.ForceString(), exporter.ActiveWorksheet.Index, false, true, 25);

            // Rows alternate background by index parity.
            exporter.SetCellsBackgroundColour(ref Row, ref Col2, 1, Col, exporter.ActiveWorksheet.Index, false, (index % 2 == 0));

            Color _color = Color.Transparent;
            // Each status colour is parsed once and cached by StatusID; an unparsable hex value is
            // cached as transparent.
            if (!_mapStateColors.ContainsKey(status.StatusID))
            {
                try
                {
                    _color = ColorTranslator.FromHtml(status.StatusBannerHex);
                }
                catch (Exception ex)
                {
                }

                _mapStateColors.Add(status.StatusID, _color);
            }

            _color = _mapStateColors[status.StatusID];

            // The swatch is filled after the row background so its colour is not overwritten.
            cellsRange = exporter.ActiveWorksheet.Cells[Row, col_backgroundColor];
            cellsRange.Interior.Color = _color;
            Row++;
        }

        //set all cells in any column to "Top/Left" alignment
        cellsRange = exporter.ActiveWorksheet.Cells[startRow, 0, Row, labels.Length - 1];
        // Top-left alignment and silver borders cover every data row.
        cellsRange.Cells.VerticalAlignment = SpreadsheetGear.VAlign.Top;
        cellsRange.Cells.HorizontalAlignment = SpreadsheetGear.HAlign.Left;
        cellsRange.Borders.LineStyle = SpreadsheetGear.LineStyle.Continous;
        cellsRange.Borders.Color = Color.Silver;
        exporter.ActiveWorksheet.UsedRange.WrapText = true;

        Col = 0;
        Row += 1;
        // Footnote one row below the table.
        exporter.SetWorksheetCellText(ref Row, ref Col, "* Inactive Status");

        // Images resolve against the user export folder, where the workbook itself is written.
        exporter.BaseImagesPath = this.UserExportPathBase;
        exporter.Export(fileName);
    }

    #endregion

    #endregion

    #region "Helpers"
    /// <summary>
    /// Parses a report field of the form year-month-day split on "-"; anything without exactly
    /// three parts, with a part that is not positive, or that is not a real calendar date (month
    /// 13, day 31 in a 30-day month) yields null.
    /// </summary>
    private DateTime? getExportFieldDate(string fieldName)
    {
        DateTime? ret = null;
        string exportFieldString = CLibraryUtils.ForceString(GetReportField(fieldName));
        string[] dateParts = null;
        dateParts = exportFieldString.Split(new string[] { "-" }, StringSplitOptions.None);

        if (dateParts.Length == 3)
        {
            int filterYear = CLibraryUtils.ForceInt(dateParts[0]);
            int filterMonth = CLibraryUtils.ForceInt(dateParts[1]);
            int filterDay = CLibraryUtils.ForceInt(dateParts[2]);

            if (filterYear > 0 && filterMonth > 0 && filterDay > 0)
            {
                try
                {
                    // The DateTime constructor throws for out-of-range combinations, which the
                    // catch turns into null.
                    ret = new DateTime(filterYear, filterMonth, filterDay);
                }
                catch (Exception ex)
                {
                    ret = null;
                }
            }
        }

        return ret;
    }

    #endregion

    #region members

    /// <summary>
    /// Stored profile results grouped by country ID; populateProfileExportDictionaries fills it
    /// only for the scenario's countries.
    /// </summary>
    private Dictionary<int, List<CEProfileFieldCountryResult10>> ResultCountryLookup = new Dictionary<int, List<CEProfileFieldCountryResult10>>();

    /// <summary>
    /// Profile field definitions by field ID, read for ProfileFieldTypeID.
    /// </summary>
    private Dictionary<int, CEProfileFieldItem10> FieldTypeLookup = new Dictionary<int, CEProfileFieldItem10>();

    /// <summary>
    /// Calculated-field dependencies by field ID, giving the numerator and denominator link fields
    /// that getCalculatedValue reads.
    /// </summary>
    private Dictionary<int, CEProfileFieldItemDependency10> CalculatedFieldLookup = new Dictionary<int, CEProfileFieldItemDependency10>();

    /// <summary>
    /// Every stored result from the last populateProfileExportDictionaries call.
    /// </summary>
    private CEProfileFieldCountryResult10s ProfileResults = new CEProfileFieldCountryResult10s();

    #endregion
}
