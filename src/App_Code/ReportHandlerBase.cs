/*
 * Holds the state for one report request and turns it into a file in the current user's export
 * directory. Populate resets the state and reads chart IDs, field IDs, SVG markup, widths and
 * options from a posted form. Generate then writes each chart to an image file and, depending on
 * ExportType, merges charts and text into a Word/PDF or Excel template, builds a PowerPoint, or
 * hands off to the virtual GenerateReport. Chart files go into CleanupFiles and are deleted when
 * Generate finishes. Subclasses change behaviour by overriding the template paths, GenerateReport
 * and the empty callback hooks.
 */
using System;
using System.IO;
using System.Data;
using System.Linq;
using System.Collections.Generic;
using System.Web;

//dll 
using Welravia.Web.Utils;
using Welravia.Library.Data;
using Welravia.Library.Utils;
using Welravia.Library.Types;
using Welravia.Library.Exceptions;
using Welravia.Base.Business.Client;
using Welravia.Base.Business.FactoryGenerator;
using CalculationEngine;

//Import Spreadsheetgear
using SpreadsheetGear;
using SpreadsheetGear.Advanced.Cells;
using Aspose.Words;
using Aspose.Words.Reporting;
using Aspose.Slides;
using System.Collections;
using Newtonsoft.Json;
using Aspose.Words.Tables;
using Project947.Service.Client;
using Base.Service.Client;
using Base.Service.Client.Generated;


/// <summary>
/// The base class for handling Report-related actions
/// </summary>
[Serializable]
public class CReportHandlerBase
{

    /// <summary>
    /// ConfigureExportInstance turns text merge fields whose names start with this prefix, and that
    /// are not token templates, into PostProcess fields.
    /// </summary>
    public const string MERGE_FIELD_PAGE_BREAK_PREFIX = "PAGE_BREAK_";

    /// <summary>
    /// Reads "RouteName" from the request and ForceString turns a missing value into a string; a
    /// non-empty result puts the handler into controller export mode, where the base GenerateReport
    /// hands the work to a controller.
    /// </summary>
    public string RouteName { get { return CLibraryUtils.ForceString(HttpContext.Current.Request != null ? HttpContext.Current.Request["RouteName"] : null); } }
    public bool IsControllerExportMode { get { return RouteName != ""; } }

    /// <summary>
    /// List of Chart IDs to process on the Report
    /// </summary>
    public List<string> ChartIDs { get; set; }
    /// <summary>
    /// Keyed by chart ID, holding the HTML-decoded SVG markup posted under that same ID.
    /// </summary>
    public Dictionary<string, string> ChartSVG { get; set; }
    /// <summary>
    /// Optional width for each chart; a width is applied to a chart only when its ID appears here.
    /// </summary>
    public Dictionary<string, int> ChartWidth { get; set; }

    /// <summary>
    /// List of Fields on the Report to populate
    /// </summary>
    public List<string> FieldIDs { get; set; }
    /// <summary>
    /// Maps a merge field name to its text value; the Word, Excel and presentation exports all read
    /// their text from here.
    /// </summary>
    public Dictionary<string, string> ReportFields { get; set; }

    public string ModelID { get; set; }

    /// <summary>
    /// The getter creates the list on first access, so TemplateItems is never null when read.
    /// </summary>
    private List<CReportDataTemplateBase> m_templateItems;
    public List<CReportDataTemplateBase> TemplateItems
    {
        get
        {
            if (m_templateItems == null)
            {
                m_templateItems = new List<CReportDataTemplateBase>();
            }
            return m_templateItems;
        }
        set { m_templateItems = value; }
    }

    public enCReportExportType ExportType { get; set; }
    public string ExportFileName { get; set; }

    public enCChartFileExportType ChartExportType { get; set; }
    public int ChartExportWidth { get; set; }
    public enCETriState IsExportWebsitePath { get; set; }
    public enCETriState IsPrint { get; set; }

    /// <summary>
    /// Defaults to Yes in init, so by default Generate deletes the export directory's contents
    /// before writing new files.
    /// </summary>
    public enCETriState IsEmptyExportDirectory { get; set; }

    /// <summary>
    /// Generate adds each exported chart image here, and Cleanup deletes every listed file once
    /// Generate finishes.
    /// </summary>
    public List<string> CleanupFiles { get; set; }

    public string DocumentId { get; set; }

    public virtual string TemplateWordFilePath
    {
        get
        {
            return this.GetTemplateFilePath("Template_ModelReport", new string[] { ".doc", ".docx" });
        } 
    }

    public virtual string TemplatePresentationFilePath
    {
        get
        {
            return this.GetTemplateFilePath("Template_PresentationReport", new string[] { ".ppt", ".pptx" });
        }
    }

    public virtual string TemplateExcelFilePath
    {
        get
        {
            return this.GetTemplateFilePath("Template_ExcelReport", new string[] { ".xls", ".xlsx" });
        }
    }

    /// <summary>
    /// Makes ValidateSession run at most once for each handler instance, however many times
    /// AuthUserID is read.
    /// </summary>
    private bool m_checkSessionDirty = false;
    /// <summary>
    /// Returns 0 when there is no session or when the "AuthUserID" value cannot be read as an int.
    /// The export paths embed this value, so each user gets a separate directory.
    /// </summary>
    public long AuthUserID
    {
        get
        {
            int iAuthUserID = 0;

            // Make sure user's session state is still ok...
            if (HttpContext.Current.Session != null)
            {
                if (!m_checkSessionDirty)
                {
                    m_checkSessionDirty = true;
                    CAppManager.ActiveSessions.ValidateSession(HttpContext.Current);
                }

                iAuthUserID = CLibraryUtils.ForceInt(HttpContext.Current.Session["AuthUserID"], 0);
            }

            return iAuthUserID;
        }
    }

    /// <summary>
    /// Builds the absolute export directory from the website base or the project base, depending on
    /// IsExportWebsitePath, followed by UserExportPathSuffix.
    /// </summary>
    public virtual string UserExportPathBase
    {
        get
        {
            string expPath = "";

            expPath = string.Format("{0}{1}", IsExportWebsitePath == enCETriState.Yes ? CAppManager.WebsitePathBase : CAppManager.ProjectFilePathBase, UserExportPathSuffix);

            return expPath;
        }
    }

    /// <summary>
    /// Gives the user's export path relative to the base; for user 42 this is "_export/42/" in
    /// website mode and "Temp/User/42/Export/" otherwise. Download paths returned to the caller
    /// start with this suffix.
    /// </summary>
    public virtual string UserExportPathSuffix
    {
        get
        {
            string expPath = "";
            if (IsExportWebsitePath == enCETriState.Yes)
            {
                //Handle Welravia Root path bug...
                expPath = "_export/" + AuthUserID + "/";
            }
            else
            {
                expPath = string.Format(@"Temp/User/{0}/Export/", AuthUserID);
            }
            return expPath;
        }
    }

    /// <summary>
    /// Maps a chart ID to the image file written for it; Generate replaces this dictionary on every
    /// run, and subclasses read it when building presentations.
    /// </summary>
    public Dictionary<string, string> ChartFileLookup = new Dictionary<string, string>();

    public CReportHandlerBase()
    {
        this.init();
    }

    #region Populate
    /// <summary>
    /// Calling init first discards lists, dictionaries and options from any earlier Populate, so
    /// repeated calls do not pile up entries.
    /// </summary>
    public virtual void Populate(HttpRequest request)
    {
        init();

        this.ChartIDs.AddRange(this.getKeyDelimitedList("ChartIDs", request));
        this.FieldIDs.AddRange(this.getKeyDelimitedList("FieldIDs", request));

        //Chart Width Mapping...
        List<string> chtWidths = new List<string>();
        chtWidths.AddRange(this.getDelimitedList("ChartWidth", request));

        // Widths are matched to charts by position, and only when the counts are equal. ChartIDs
        // "a;b" with ChartWidth "400;600" gives a=400 and b=600, but "a;a" with "400;600" shrinks
        // to one ID against two widths, so no width is applied.
        if (this.ChartIDs.Count == chtWidths.Count)
        {
            for (int i = 0; i < this.ChartIDs.Count; i++)
            {
                this.ChartWidth.Add(this.ChartIDs[i], CLibraryUtils.ForceInt(chtWidths[i]));
            }
        }

        //Fill in SVG + Report Fields from POST...
        foreach (string chartID in this.ChartIDs)
        {
            // Each chart's SVG is read from the form field named by the chart ID itself.
            this.ChartSVG.Add(chartID, CLibraryUtils.HtmlDecode(CLibraryUtils.ForceString(request.Form[chartID])));
        }
        foreach (string fieldID in this.FieldIDs)
        {
            this.ReportFields.Add(fieldID, CLibraryUtils.HtmlDecode(CLibraryUtils.ForceString(request.Form[fieldID])));
        }

        //Other form fields from POST...
        this.ChartExportType = CUtils.ForceValidEnumValue<enCChartFileExportType>(request.Form["ChartExportType"], this.ChartExportType);
        this.ChartExportWidth = CLibraryUtils.ForceInt(request.Form["ChartExportWidth"], this.ChartExportWidth);

        this.ExportType = CUtils.ForceValidEnumValue<enCReportExportType>(request.Form["ReportExportType"], this.ExportType);
        // An empty name is allowed here; GetExportReportFileName later replaces it with a dated
        // name.
        this.ExportFileName = CLibraryUtils.ForceString(request.Form["ReportFileName"], "");
        this.IsEmptyExportDirectory = CUtils.ForceValidEnumValue<enCETriState>(request.Form["IsEmptyExportDirectory"], this.IsEmptyExportDirectory);
        this.IsExportWebsitePath = CUtils.ForceValidEnumValue<enCETriState>(request.Form["IsExportWebsitePath"], this.IsExportWebsitePath);
        this.IsPrint = CUtils.ForceValidEnumValue<enCETriState>(request.Form["IsPrint"], this.IsPrint);
        this.DocumentId = CLibraryUtils.ForceString(request.Form["DocumentId"], "");
        this.ModelID= CLibraryUtils.ForceString(request.Form["ModelID"], "");
    }

    private const char DELIMITER = ';';

    private IEnumerable<string> getKeyDelimitedList(string key, HttpRequest request)
    {
        // Trims delimiters from both ends, splits on ';', drops empty entries and removes
        // duplicates, keeping the first occurrence: ";a;;b;a;" gives a, b.
        string value = CLibraryUtils.ForceString(request.Form[key]).Trim(new char[] { DELIMITER });
        return value.Split(new char[] { DELIMITER }, StringSplitOptions.RemoveEmptyEntries).Distinct<string>();
    }

    private IEnumerable<string> getDelimitedList(string key, HttpRequest request)
    {
        string value = CLibraryUtils.ForceString(request.Form[key]).Trim(new char[] { DELIMITER });
        // Same parsing as getKeyDelimitedList but keeps duplicates, so positions still line up
        // with the posted order.
        return value.Split(new char[] { DELIMITER }, StringSplitOptions.RemoveEmptyEntries);
    }
    #endregion Populate
   
    #region Generate
    /// <summary>
    /// Passes false, so any exception during generation reaches the caller after Cleanup has run.
    /// </summary>
    public virtual CExportResult Generate()
    {
        return this.Generate(false);
    }

    /// <summary>
    /// Without a route name this returns a new CExportResult that has not been populated. Project
    /// handlers such as CReportHandler891 override it to build their own output.
    /// </summary>
    protected virtual CExportResult GenerateReport(enCReportExportType reportType)
    {
        CExportResult exportResult = new CExportResult();

        if (IsControllerExportMode)
        {
            Controller.CControllerBase controller = CAppManager.ProjectHandler.GetController<Controller.CControllerBase>(RouteName, false);
            exportResult = controller.GenerateReport(this);
        }

        return exportResult;
    }

    /// <summary>
    /// The order of steps matters: the directory is prepared, charts are exported, the
    /// format-specific export runs, and Cleanup always runs last. When isSuppressError is true, a
    /// failure comes back as Success false with an empty path instead of an exception.
    /// </summary>
    public virtual CExportResult Generate(bool isSuppressError)
    {
        CExportResult exportResult = new CExportResult();

        try
        {
            //Create the Directory
            if (!Directory.Exists(this.UserExportPathBase))
            {
                Welravia.Web.Utils.CUtils.CreateDirectory(this.UserExportPathBase);
            }

            // This runs before the charts are written, so only files from earlier runs are
            // deleted.
            if (this.IsEmptyExportDirectory == enCETriState.Yes)
            {
                CUtils.EmptyDirectoryContents(this.UserExportPathBase);
            }

            // One exporter is reused for every chart. A chart without its own ChartWidth entry
            // keeps the width set by the previous chart, not ChartExportWidth.
            CChartExporter chartExporter = new CChartExporter();
            chartExporter.BaseSaveFilePath = this.UserExportPathBase;
            chartExporter.ExportType = this.ChartExportType;
            chartExporter.Width = this.ChartExportWidth;

            //Generate the Charts + build LOOKUP of Chart ID => Chart File Path on disk

            //Populate Chart Lookup => Key: ChartID, Value: File Name
            this.ChartFileLookup = new Dictionary<string, string>();

            if (this.ChartSVG != null && this.ChartSVG.Any())
            {
                foreach (string chartID in this.ChartSVG.Keys)
                {
                    // The chart ID is passed through SanitizeFileName first, so any characters it
                    // removes cannot end up in the file name.
                    chartExporter.FileName = CLibraryUtils.SanitizeFileName(chartID);
                    chartExporter.Content = this.ChartSVG[chartID];
                    if (this.ChartWidth != null && this.ChartWidth.ContainsKey(chartID))
                    {
                        chartExporter.Width = this.ChartWidth[chartID];
                    }

                    // The suffix carries the numeric value of ExportType. The returned path
                    // becomes the lookup value and is queued for deletion in Cleanup.
                    string chartFileName = chartExporter.ExportToFile(string.Format("_ExportType_{0}", (int)this.ExportType));

                    this.ChartFileLookup.Add(chartID, chartFileName);
                    this.CleanupFiles.Add(chartFileName);
                }
            }

            switch (this.ExportType)
            {
                case enCReportExportType.PDF:
                case enCReportExportType.WordDoc:
                case enCReportExportType.WordDocx:
                    {
                        // Falls back to an empty CWord when the template path is empty or the file
                        // does not exist.
                        CWord englishWord = null;
                        if (File.Exists(this.TemplateWordFilePath))
                        {
                            englishWord = new CWord(this.TemplateWordFilePath);
                        }
                        else
                        {
                            englishWord = new CWord();
                        }

                        englishWord.BaseImagesPath = this.UserExportPathBase;
                        // Routes Word merge-field population to PopulateMergeFieldWordCallback,
                        // which subclasses can override.
                        englishWord.PopulateMergeField = new DelegateWordPopulateMergeField(this.PopulateMergeFieldWordCallback);
                        switch (this.ExportType)
                        {
                            case enCReportExportType.WordDoc:
                                englishWord.ExportFormatType = Aspose.Words.SaveFormat.Doc;
                                break;
                            case enCReportExportType.WordDocx:
                                englishWord.ExportFormatType = Aspose.Words.SaveFormat.Docx;
                                break;
                            case enCReportExportType.PDF:
                            default:
                                englishWord.ExportFormatType = Aspose.Words.SaveFormat.Pdf;
                                break;
                        }

                        //Go through the Word file Merge Field collection and set the Graphic fields
                        string mergeFieldName, chartFileName;

                        // Only merge fields that already exist in the template are filled. A chart
                        // match takes precedence over a text field with the same name, and a chart
                        // whose image file is missing leaves the field unchanged rather than
                        // falling back to text.
                        foreach (CReportMergeField rm in englishWord.MergeFields)
                        {
                            mergeFieldName = rm.FieldName;

                            if (this.ChartFileLookup.ContainsKey(mergeFieldName))
                            {
                                //Create image merge fields for all key-matched Charts
                                chartFileName = this.ChartFileLookup[mergeFieldName];
                                if (File.Exists(chartFileName))
                                {
                                    rm.ImageFileName = Path.GetFileName(chartFileName);
                                    rm.FieldType = enCReportMergeFieldType.Graphic;
                                }
                            }
                            else if (this.ReportFields.ContainsKey(mergeFieldName))
                            {
                                rm.Text = this.ReportFields[mergeFieldName];
                                rm.FieldType = enCReportMergeFieldType.Text;
                            }
                            
                        }

                        //configure instance to apply generic mergefields...
                        CExportBase cExp = englishWord;
                        // This has to run after the text values are assigned, because it re-types
                        // some text fields as Callback or PostProcess based on their names.
                        this.ConfigureExportInstance(ref cExp);

                        //Export the file from the Word object
                        string exportFileName = englishWord.Export(this.GetExportReportFileName(), true);

                        // Export returns the file name it wrote, and the download path prefixes it
                        // with the relative user suffix.
                        exportResult.ExportDownloadPath = this.UserExportPathSuffix + exportFileName;
                        exportResult.Success = true;
                    }
                    break;
                case enCReportExportType.Excel:
                    // Unlike the Word branch, this adds a merge field for every chart and every
                    // report field, whether or not the template refers to them.
                    CExcel excelFile = null;
                    if (File.Exists(this.TemplateExcelFilePath))
                    {
                        excelFile = new CExcel(this.TemplateExcelFilePath);
                    }
                    else
                    {
                        excelFile = new CExcel();
                    }

                    excelFile.BaseImagesPath = this.UserExportPathBase;
                    excelFile.MergeFields = new CReportMergeFields();

                    // Apply all graphical merge fields...
                    foreach (string chartId in this.ChartFileLookup.Keys)
                    {
                        // The field is created as Graphic; a chart whose file is missing is still
                        // added, just without an ImageFileName.
                        CReportMergeField mergeField = new CReportMergeField(chartId, null, enCReportMergeFieldType.Graphic);
                        string chartFileName = this.ChartFileLookup[chartId];

                        if (File.Exists(chartFileName))
                        {
                            mergeField.ImageFileName = Path.GetFileName(chartFileName);
                            mergeField.FieldType = enCReportMergeFieldType.Graphic;
                        }

                        excelFile.MergeFields.Add(mergeField);
                    }

                    // Apply all text merge fields...
                    foreach (string fieldId in this.ReportFields.Keys)
                    {
                        CReportMergeField mergeField = new CReportMergeField(fieldId, this.ReportFields[fieldId], enCReportMergeFieldType.Text);
                        excelFile.MergeFields.Add(mergeField);
                    }

                    //configure instance to apply generic mergefields...
                    CExportBase cExport = excelFile;
                    this.ConfigureExportInstance(ref cExport);

                    string excelExportFileName = excelFile.Export(this.GetExportReportFileName());

                    exportResult.ExportDownloadPath = this.UserExportPathSuffix + excelExportFileName;
                    exportResult.Success = true;
                    break;
                case enCReportExportType.PPT:
                    // Project 893 builds its presentation inline; every other project goes through
                    // the virtual GenerateReport.
                    switch ((int)CAppManager.ProjectNo)
                    {
                        case 893:
                            {
                                //Create the Presentation object...
                                string strExportFile = "Export_" + DateTime.Today.ToString("yyyy_MM_dd");
                                {
                                    // The file name ignores ExportFileName and uses today's date
                                    // in "yyyy_MM_dd" form.
                                    CPresentation report = new CPresentation(this.UserExportPathBase + strExportFile, this.TemplatePresentationFilePath,
                                                                             this.ReportFields, this.ChartFileLookup, CAppManager.AppName);
                                    // Lets a subclass edit the fields and charts and list slides
                                    // to remove before the presentation is generated.
                                    report.UpdatePermissions = new DelegateUpdateDictionariesForPermissions(this.UpdateDictionariesForPermissions);
                                    report.GenerateFromTemplate();
                                    // The ".ppt" extension is hard-coded here and is not taken
                                    // from the saved format.
                                    exportResult.ExportDownloadPath = UserExportPathSuffix + strExportFile + ".ppt";
                                    exportResult.Success = report.Success;
                                }
                            }
                            break;
                        default:
                            exportResult = this.GenerateReport(this.ExportType);
                            break;
                     } 
                    break;
                case enCReportExportType.Dynamic:
                    exportResult = this.GenerateReport(this.ExportType);
                    break;
                default:
                    // The Excel, Word, PDF, PPT and Dynamic types are handled above, so only other
                    // values reach this line. The exception is then handled by the catch block
                    // like any other failure.
                    throw new InvalidOperationException(string.Format("Generate :: unhandled report export type of {0} (value {1}).", ((enCReportExportType)this.ExportType).ToString(), (int)this.ExportType));                       
            }
        }
        catch (Exception)
        {
            // Resets the result so a suppressed failure never carries a partial download path.
            exportResult.Success = false;
            exportResult.ExportDownloadPath = "";

            if (!isSuppressError)
            {
                // A bare throw keeps the original stack trace, and the finally block still runs
                // Cleanup.
                throw;
            }
        }
        finally
        {
            //Cleanup
            this.Cleanup();
        }

        return exportResult;
    }

    /// <summary>
    /// Looks only at Text fields. A name that resolves to a token template becomes Callback, which
    /// is checked first; otherwise a name starting with PAGE_BREAK_ becomes PostProcess. For
    /// example, "PAGE_BREAK_1" with no matching token becomes PostProcess.
    /// </summary>
    public virtual void ConfigureExportInstance(ref CExportBase instance)
    {
        if (instance != null && instance.MergeFields != null && instance.MergeFields.Any())
        {
            IEnumerable<CReportMergeField> textMergeFields = instance.MergeFields.Where(o => o.FieldType == enCReportMergeFieldType.Text);
            foreach (CReportMergeField mergeField in textMergeFields)
            {
                CTokenTemplateBase token = CTokenTemplateBase.GetTokenTemplate(mergeField.FieldName);
                if (token != null && token.TemplateType != enCTokenTemplateType.None)
                {
                    mergeField.FieldType = enCReportMergeFieldType.Callback;
                }
                else if (mergeField.FieldName.StartsWith(CReportHandlerBase.MERGE_FIELD_PAGE_BREAK_PREFIX))
                {
                    mergeField.FieldType = enCReportMergeFieldType.PostProcess;
                }
            }
        }
    }

    /// <summary>
    /// Left empty so subclasses can fill in Word merge fields themselves; Generate assigns it as
    /// the CWord callback.
    /// </summary>
    public virtual void PopulateMergeFieldWordCallback(CReportMergeField mergeField, CWord source, DocumentBuilder docBuilder)
    {

    }

    /// <summary>
    /// Left empty here; the project 893 presentation branch calls it through UpdatePermissions so
    /// subclasses can change fields and slides.
    /// </summary>
    public virtual void UpdateDictionariesForPermissions(Dictionary<string, string> ReportFields, Dictionary<string, string> Charts, ref List<int> SlideRemoval)
    {

    }

    /// <summary>
    /// Deletes every file queued in CleanupFiles, which at this level means the chart images
    /// written by Generate.
    /// </summary>
    public virtual void Cleanup()
    {
        if (this.CleanupFiles != null)
        {
            foreach (string file in this.CleanupFiles)
            {
                CUtils.DeleteFile(file);
            }
        }
    }
    #endregion Generate

    #region Helper Methods
    /// <summary>
    /// Returns the val typed as an HTML-encoded string
    /// </summary>
    public string GetEncodedText(string str)
    {
        return Welravia.Web.Utils.CUtils.HtmlEncode(str);
    }

    public virtual string GetReportField(string key)
    {
        return this.GetReportField(key, "");
    }
    /// <summary>
    /// Returns defaultValue when ReportFields is null or has no such key.
    /// </summary>
    public virtual string GetReportField(string key, string defaultValue)
    {
        string value = defaultValue;
        if (this.ReportFields != null && this.ReportFields.ContainsKey(key))
        {
            value = this.ReportFields[key];
        }
        return value;
    }

    #region Export / Location Logic
    /// <summary>
    /// The fallback name uses the year, month and day as plain integers, so the month and day are
    /// not zero-padded.
    /// </summary>
    public virtual string GetExportReportFileName()
    {
        string strExportFileName = this.ExportFileName;
        if (CLibraryUtils.ForceString(strExportFileName) == "")
        {
            strExportFileName = string.Format("Export_{0}_{1}_{2}", DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
        }

        return strExportFileName;
    }
    #endregion Export / Location Logic

    /// <summary>
    /// Sets the defaults that Populate falls back to: PDF export, PNG charts, an emptied export
    /// directory, and non-website paths.
    /// </summary>
    private void init()
    {
        this.ChartIDs = new List<string>();
        this.FieldIDs = new List<string>();
        this.ChartWidth = new Dictionary<string, int>();
        this.ChartSVG = new Dictionary<string, string>();
        this.ReportFields = new Dictionary<string, string>();
        this.TemplateItems = new List<CReportDataTemplateBase>();

        this.ExportType = enCReportExportType.PDF;
        this.ExportFileName = "";
        this.ChartExportType = enCChartFileExportType.PNG;
        this.ChartExportWidth = 0;
        this.IsEmptyExportDirectory = enCETriState.Yes;
        this.CleanupFiles = new List<string>();
        this.DocumentId = "";

        this.IsExportWebsitePath = enCETriState.No;
        this.IsPrint = enCETriState.Any;
    }

    /// <summary>
    /// Looks in the Template folder under ProjectFilePathBase and tries the extensions in the order
    /// given, using the first file that exists. It returns an empty string when no extensions are
    /// given or none match, and the Word and Excel branches then use a blank document.
    /// </summary>
    public virtual string GetTemplateFilePath(string fileNameWithoutExtension, params string[] arrExt)
    {
        string filePath = "";
        if (arrExt != null && arrExt.Any())
        {
            string path = string.Format(@"{0}Template/{1}", CAppManager.ProjectFilePathBase, fileNameWithoutExtension);
            foreach (string ext in arrExt)
            {
                if (File.Exists(path + ext))
                {
                    filePath = path + ext;
                    break;
                }
            }
        }
        return filePath;
    }
    #endregion Helper Methods
}
