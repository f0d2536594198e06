/*
 * Builds a side-by-side comparison of study results per product for the user's default scenario,
 * exported either as a presentation or through Word-based templates. configureReportFields
 * flattens the grid into ReportFields entries whose keys carry the column, row, two hex colour
 * codes and any note text. PopulateMergeFieldWordCallback parses those keys back into a table for
 * a Word table token. For non-presentation exports, setReportTemplateItems builds table, label and
 * image templates, and populateReport renders them in list order. Both paths read studies,
 * products and results from ws895, and ComparisonResultFilterType decides which results each
 * product requests.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Welravia.Library.Utils;
using Project895.Business.Entities;
using Project895.Service.Client;
using Welravia.Web.Utils;

[Serializable]
public class CReportHandler895 : CReportHandlerBase
{
    /// <summary>
    /// Marker shown in place of a value whose result carries the MultipleBaseline calculation
    /// error; it is explained in the slide notes and footnotes only in Difference mode.
    /// </summary>
    public const string NOTE_ICON_MULTIPLE_BASELINE = "‡";
    /// <summary>
    /// Marker shown in place of a value whose result carries the NoBaseline calculation error; it
    /// is paired with NOTE_INVALID_NO_BASELINE in the notes text.
    /// </summary>
    public const string NOTE_ICON_NO_BASELINE = "†";
    public const string NOTE_INVALID_MULTIPLE_BASELINE = "Difference cannot be calculated due to multiple Placebo values for this data point.";
    public const string NOTE_INVALID_NO_BASELINE = "Difference cannot be calculated as there is no Placebo value for this data point.";
    /// <summary>
    /// Cell text used when a matching result exists but its Result has no value.
    /// </summary>
    public const string RESULT_NOT_AVAILABLE = "NR";
    public const string NOTE_NOT_AVAILABLE = "NR = Not Reported";
    /// <summary>
    /// Maximum number of characters kept from a study name when it becomes a cell comment. It is
    /// also used to build the chart image template ID.
    /// </summary>
    public const int COMMENT_INITIAL_CUTOFF_LENGTH = 10;

    private Color? m_tableRowOddBackgroundColor;
    private Color? m_tableHeaderRowBackgroundColor;
    private string sTitle = "Evidence Side by Side";

    /// <summary>
    /// Reads the filter from the %%COMPARISON_FILTER_VIEW%% report field, with All as the fallback
    /// value given to CUtils.ForceValidEnumValue.
    /// </summary>
    public enCComparisonResultFilter895 ComparisonResultFilterType
    {
        get
        {
            return CUtils.ForceValidEnumValue<enCComparisonResultFilter895>(GetReportField("%%COMPARISON_FILTER_VIEW%%"), enCComparisonResultFilter895.All);
        }
    }

    /// <summary>
    /// Highlighting is on only when the %%COMPARISON_TOGGLE_HIGH_LOW%% field resolves to True; the
    /// fallback passed in is False.
    /// </summary>
    public enCETriState ToggleHighLowHighlight
    {
        get
        {
            return CUtils.ForceValidEnumValue<enCETriState>(GetReportField("%%COMPARISON_TOGGLE_HIGH_LOW%%"), enCETriState.False);
        }
    }

    /// <summary>
    /// Created on first read and cached in the nullable field, so later reads return the same
    /// Color.
    /// </summary>
    private Color TableRowOddBackgroundColor
    {
        get
        {
            if (!m_tableRowOddBackgroundColor.HasValue)
                m_tableRowOddBackgroundColor = Color.FromArgb(250, 245, 238);
            return m_tableRowOddBackgroundColor.Value;
        }
    }

    private Color TableHeaderRowBackgroundColor
    {
        get
        {
            if (!m_tableHeaderRowBackgroundColor.HasValue)
                m_tableHeaderRowBackgroundColor = Color.FromArgb(166, 148, 124);
            return m_tableHeaderRowBackgroundColor.Value;
        }
    }

    public CReportHandler895()
    {
    }

    /// <summary>
    /// Loads the Aspose.Slides license file from the application base path. GenerateReport calls it
    /// before any CPresentation is built.
    /// </summary>
    private void setLicensePPT()
    {
        Aspose.Slides.License license = new Aspose.Slides.License();
        license.SetLicense(CAppManager.FilePathBase + "license\\Aspose.Slides.lic");
    }

    /// <summary>
    /// Fills ReportFields with one entry per grid cell for the presentation export, and sets
    /// sTitle. Row 0 holds the product headers, column 0 holds the study descriptions, and each
    /// cell sits at column = product index + 1 and row = study index + 1.
    /// </summary>
    private void configureReportFields()
    {
        Dictionary<string, string> fields = new Dictionary<string, string>();
        Dictionary<string, string> chartFiles = ChartFileLookup;
        ws895 productService = new ws895();
        CEScenario895 defaultScenario = ((CProjectHandler895)CAppManager.ProjectHandler).ScenarioUserDefault();
        int scenarioID = defaultScenario.ScenarioID;
        ws895 studyService = new ws895();
        // A null or wrongly typed service payload becomes an empty list, so the loops below simply
        // produce no rows.
        List<CEStudy895> studies = studyService.AnalysisAllStudyByScenario(scenarioID, 0, 1).Data as List<CEStudy895>;
        if (studies == null)
            studies = new CEStudy895s();
        // Keeps only studies marked ComparisonSelected for this scenario, so COMPARISON_ROWS
        // counts the studies that are shown.
        studies.RemoveAll(study => !includeStudyForComparison(defaultScenario, study.StudyID));
        CEScenarioEndPoint895[] scenarioEndPoints = defaultScenario.ScenarioEndPoints;
        CEProduct895s products = productService.AnalysisAllProductByScenario(scenarioID, 1, ComparisonResultFilterType).Data as CEProduct895s;
        if (products == null)
            products = new CEProduct895s();

        // One column more than the product count, for the leading Trial column;
        // PopulateMergeFieldWordCallback reads this value back.
        fields.Add("COMPARISON_COLS", (products.Count + 1).ToString());
        fields.Add("COMPARISON_ROWS", studies.Count.ToString());
        fields.Add("COMPARISON_COL0_ROW0_TC7FFFFFFF_BG7FCEB966_CMT", "Trial");

        // The extremes start at double.MaxValue and MinValue. Comparisons against a null Result
        // are false, so results without a value never change them.
        bool highlightHighLow = ToggleHighLowHighlight == enCETriState.True;
        double? lowestResult = double.MaxValue;
        double? highestResult = double.MinValue;
        int placeboProductID = 32;

        // First pass, run only when highlighting is on: scans every product's results for every
        // kept study to find the global lowest and highest Result across the grid.
        if (highlightHighLow)
        {
            foreach (CEProduct895 product in products)
            {
                foreach (CEStudy895 study in studies)
                {
                    CEStudyProductResult895[] productResults;
                    // The product whose ID equals placeboProductID is queried with the Placebo
                    // filter, and every other product with None.
                    if (product.ProductID == placeboProductID)
                        productResults = productService.AnalysisStudyProductResults(scenarioID, scenarioEndPoints.First().EndPointID, product.ProductID, study.StudyTypeID, 1, enCComparisonResultFilter895.Placebo, false).Data as CEStudyProductResult895[];
                    else
                        productResults = productService.AnalysisStudyProductResults(scenarioID, scenarioEndPoints.First().EndPointID, product.ProductID, study.StudyTypeID, 1, enCComparisonResultFilter895.None, false).Data as CEStudyProductResult895[];
                    if (productResults == null)
                        productResults = new CEStudyProductResult895[0];

                    foreach (CEStudyProductResult895 productResult in productResults)
                    {
                        // Only results belonging to the current study count, because the query is
                        // keyed by study type rather than by study.
                        if (productResult.StudyID == study.StudyID)
                        {
                            if (lowestResult > productResult.Result)
                                lowestResult = productResult.Result;
                            if (highestResult < productResult.Result)
                                highestResult = productResult.Result;
                        }
                    }
                }
            }
        }

        foreach (CEProduct895 product in products)
        {
            // IndexOf gives the position of the first equal item. For example, the first product
            // gets column 1 and the second study gets row 2.
            int column = products.IndexOf(product) + 1;
            string key;
            foreach (CEStudy895 study in studies)
            {
                int row = studies.IndexOf(study) + 1;
                string rowColor = "F1EFEC";
                // Odd rows get E1DCD7 and even rows get F1EFEC. For example, row 3 gives (3 & 1)
                // == 1, so E1DCD7.
                if ((row & 1) == 1)
                    rowColor = "E1DCD7";

                bool isPlacebo = product.ProductID == 32;
                // Placebo, and every product in Difference mode, use the user's filter; other
                // products use None. For example, with Intervention selected, a non-placebo
                // product is queried with None.
                enCComparisonResultFilter895 filter = isPlacebo || ComparisonResultFilterType == enCComparisonResultFilter895.Difference
                    ? ComparisonResultFilterType
                    : enCComparisonResultFilter895.None;
                CEStudyProductResult895[] results = studyService.AnalysisStudyProductResults(scenarioID, scenarioEndPoints.First().EndPointID, product.ProductID, 0, 1, filter, true).Data as CEStudyProductResult895[];
                if (results == null)
                    results = new CEStudyProductResult895[0];

                string cellText = "";
                // Each result matching both this study and this product produces a key. A later
                // result that yields an identical key is dropped by the ContainsKey check below.
                for (int index = 0; index < results.Length; index++)
                {
                    CEStudyProductResult895 result = results[index];
                    if (result.StudyID == study.StudyID && result.ProductID == product.ProductID)
                    {
                        if (result.Result.HasValue)
                        {
                            cellText = result.Result.ToString();
                            if (result.ResultCalcErrorType == enCStudyProductResultCalcErrorType895.NoBaseline)
                                cellText = "†";
                            else if (result.ResultCalcErrorType == enCStudyProductResultCalcErrorType895.MultipleBaseline)
                                cellText = "‡";

                            // Other results for the same study are prepended, one per line. For
                            // example, values 1.2 and 3.4 for one study give the text "3.4\n1.2"
                            // when 1.2 is the current result. A note on any of them marks the
                            // current result as having one.
                            foreach (CEStudyProductResult895 otherResult in results)
                            {
                                if (otherResult.StudyID == result.StudyID && !result.Equals(otherResult))
                                {
                                    cellText = otherResult.Result + Environment.NewLine + cellText;
                                    if (otherResult.HasNote && !result.HasNote)
                                        result.HasNote = true;
                                }
                            }

                            // Ties go to the lowest colour, because it is tested first. When
                            // highlighting is off, or the value is neither extreme, the normal row
                            // colour is used.
                            if (!highlightHighLow)
                                key = "COMPARISON_COL" + column + "_ROW" + row + "_TCFFA6947C_BGFF" + rowColor + "_CMT";
                            else if (result.Result == lowestResult)
                                key = "COMPARISON_COL" + column + "_ROW" + row + "_TCFF000000_BGFF99CC99_CMT";
                            else if (result.Result == highestResult)
                                key = "COMPARISON_COL" + column + "_ROW" + row + "_TCFFFFFFFF_BGFF993333_CMT";
                            else
                                key = "COMPARISON_COL" + column + "_ROW" + row + "_TCFFA6947C_BGFF" + rowColor + "_CMT";
                        }
                        else
                        {
                            key = "COMPARISON_COL" + column + "_ROW" + row + "_TCFFA6947C_BGFF" + rowColor + "_CMT";
                            cellText = RESULT_NOT_AVAILABLE;
                        }

                        // The endpoint note is read from the stored result record and is appended
                        // only when the result is flagged HasNote.
                        string endPointNote = CSCStudyProductResult895.Instance().GetByPrimaryKey(result.StudyProductResultID, true).Note;
                        if (result.HasNote && endPointNote != null && endPointNote != "")
                            key = key + "Endpoint Note: " + endPointNote + "\r";

                        string productNote = CSCStudyProduct895.Instance().GetByPrimaryKey(result.StudyProductID).Note;
                        if (productNote != null && productNote != "")
                            key = key + "Product Note: " + productNote;

                        // Repeats the marker check after stacking, so a NoBaseline or
                        // MultipleBaseline result shows only its marker, even when its value is
                        // null.
                        if (result.ResultCalcErrorType == enCStudyProductResultCalcErrorType895.NoBaseline)
                            cellText = "†";
                        else if (result.ResultCalcErrorType == enCStudyProductResultCalcErrorType895.MultipleBaseline)
                            cellText = "‡";

                        if (!fields.ContainsKey(key))
                            fields.Add(key, cellText);
                    }
                }

                // Column 0 of each study row holds the study description. The ContainsKey check
                // stops the same row label being added again for each further product.
                key = "COMPARISON_COL0_ROW" + row + "_TCFFA6947C_BGFF" + rowColor + "_CMT";
                string studyDescription = study.Description;
                if (!fields.ContainsKey(key))
                    fields.Add(key, studyDescription);
            }

            // Header cell for this product, shown as its abbreviation and strength on two lines.
            // Any product note is appended to the key.
            key = "COMPARISON_COL" + column + "_ROW0_TC7FFFFFFF_BGFFA6947C_CMT";
            if (product.Note != null || product.Note != "")
                key += product.Note;
            if (!fields.ContainsKey(key))
                fields.Add(key, product.Abbreviation + Environment.NewLine + product.Strength);
        }

        // The NR legend is always present. The two baseline legends are added only in Difference
        // mode, where those markers can appear.
        string slideNotes = NOTE_NOT_AVAILABLE;
        if (ComparisonResultFilterType == enCComparisonResultFilter895.Difference)
        {
            slideNotes = slideNotes + Environment.NewLine + NOTE_ICON_NO_BASELINE + " = " + NOTE_INVALID_NO_BASELINE
                + Environment.NewLine + NOTE_ICON_MULTIPLE_BASELINE + " = " + NOTE_INVALID_MULTIPLE_BASELINE;
        }
        fields.Add("%%SLIDENOTES%%", slideNotes);
        ChartFileLookup = chartFiles;
        ReportFields = fields;
        // Produces a title such as "EndPointName:Difference Results", which
        // ConfigureExportInstance also passes as LBL_SCENARIO.
        sTitle = scenarioEndPoints.First().EndPointIDName + ":" + getFilterTypeDisplayName();
    }

    /// <summary>
    /// Only the PPT export type produces a file; every other type returns Success false with a null
    /// download path. ReportFields are rebuilt first so that the presentation gets current data.
    /// </summary>
    protected override CExportResult GenerateReport(enCReportExportType reportType)
    {
        CExportResult exportResult = new CExportResult();
        configureReportFields();
        string fileName = UserExportPathSuffix + GetExportReportFileName();
        CPresentation presentation = null;
        setLicensePPT();
        if (reportType == enCReportExportType.PPT)
        {
            presentation = new CPresentation(CAppManager.ProjectFilePathBase + fileName, TemplatePresentationFilePath, ReportFields, ChartFileLookup, sTitle);
            presentation.GenerateFromTemplate();
            // The extension is chosen after generation from the presentation's own save format, so
            // the returned path matches the file type it reports.
            if (presentation.ExportFormatType == Aspose.Slides.Export.SaveFormat.Ppt)
                fileName += ".ppt";
            else if (presentation.ExportFormatType == Aspose.Slides.Export.SaveFormat.Pptx)
                fileName += ".pptx";
            exportResult.Success = presentation.Success;
            exportResult.ExportDownloadPath = fileName;
            return exportResult;
        }
        exportResult.Success = false;
        exportResult.ExportDownloadPath = null;
        return exportResult;
    }

    /// <summary>
    /// Presentations only need ReportFields and the LBL_SCENARIO merge field, so that branch
    /// returns early. Every other export type builds template items and renders them.
    /// </summary>
    public override void ConfigureExportInstance(ref CExportBase instance)
    {
        base.ConfigureExportInstance(ref instance);
        if (instance.GetType() == typeof(CPresentation))
        {
            configureReportFields();
            instance.MergeFields.Add(new CReportMergeField("LBL_SCENARIO", sTitle, enCReportMergeFieldType.Text));
            return;
        }
        setReportTemplateItems(instance);
        populateReport(instance);
    }

    /// <summary>
    /// Builds the comparison table, end point label, footnote label and chart image templates for
    /// the default scenario. For a Word instance it also applies table styling and, in PDF exports,
    /// a notes table. If the scenario is missing or its ID is 0, the table stays empty and the
    /// labels get no text.
    /// </summary>
    private void setReportTemplateItems(CExportBase instance)
    {
        CTableTemplate comparisonTable = new CTableTemplate("ComparisonResult");
        CTableTemplate notesTable = new CTableTemplate("Notes");
        CLabelTemplate endPointLabel = new CLabelTemplate("%%END_POINT_NAME%%");
        CLabelTemplate footNotesLabel = new CLabelTemplate("%%FOOT_NOTES%%");
        CImageTemplate chartImage = new CImageTemplate(string.Format("ChartID_{0}", COMMENT_INITIAL_CUTOFF_LENGTH));
        ws895 service = new ws895();
        CEScenario895 scenario = ((CProjectHandler895)CAppManager.ProjectHandler).ScenarioUserDefault();
        bool isPdf = ExportType == enCReportExportType.PDF;

        if (scenario != null && scenario.ScenarioID != 0)
        {
            int scenarioID = scenario.ScenarioID;
            List<CEStudy895> studies = service.AnalysisAllStudyByScenario(scenarioID, 0, 1).Data as List<CEStudy895>;
            if (studies == null)
                studies = new List<CEStudy895>();
            CEProduct895s products = service.AnalysisAllProductByScenario(scenarioID, 1, ComparisonResultFilterType).Data as CEProduct895s;
            CEEndPoint895 endPoint = new CEEndPoint895();
            Dictionary<string, string> notes = new Dictionary<string, string>();
            int noteNumber = 1;
            // Stays -1 when the scenario has no end points. The lookup then returns null and is
            // replaced by an empty CEEndPoint895.
            int endPointID = -1;

            if (scenario.ScenarioEndPoints != null && scenario.ScenarioEndPoints.Any())
                endPointID = scenario.ScenarioEndPoints.First().EndPointID;
            if (products == null)
                products = new CEProduct895s();

            endPoint = CSCEndPoint895.Instance().GetByPrimaryKey(endPointID);
            if (endPoint == null)
                endPoint = new CEEndPoint895();

            CReportMergeField endPointField = instance.FindMergeFieldByName(endPointLabel.ID, true);
            endPointField.Text = string.Format("{0} : {1}", endPoint.Name, getFilterTypeDisplayName());

            CReportMergeField footNotesField = instance.FindMergeFieldByName(footNotesLabel.ID, true);
            StringBuilder footNotes = new StringBuilder();
            footNotes.AppendLine(NOTE_NOT_AVAILABLE);
            if (ComparisonResultFilterType == enCComparisonResultFilter895.Difference)
            {
                footNotes.AppendLine(string.Format("{0} {1}", NOTE_ICON_NO_BASELINE, NOTE_INVALID_NO_BASELINE));
                footNotes.AppendLine(string.Format("{0} {1}", NOTE_ICON_MULTIPLE_BASELINE, NOTE_INVALID_MULTIPLE_BASELINE));
            }
            // Trim removes the newline that AppendLine leaves after the last footnote.
            footNotesField.Text = footNotes.ToString().Trim();

            CTableTemplateRow headerRow = new CTableTemplateRow(enCTableRowType.Header);
            headerRow.AddCell("Trial");
            foreach (CEProduct895 product in products)
            {
                string productName = CLibraryUtils.ForceString(product.Abbreviation);
                string strength = CLibraryUtils.ForceString(product.Strength);
                // The header falls back to the product name when there is no abbreviation, and
                // adds the strength on a second line only when one is set.
                if (productName == "")
                    productName = product.Name;
                if (strength != "")
                    productName = productName + Environment.NewLine + strength;
                headerRow.AddCell(productName);
            }
            comparisonTable.AddRow(headerRow);

            // Caches each product's results by product ID. Because the query is not filtered by
            // study, the service is called once per product instead of once per study.
            Dictionary<int, CEStudyProductResult895[]> resultsByProduct = new Dictionary<int, CEStudyProductResult895[]>();
            foreach (CEStudy895 study in studies)
            {
                int studyID = study.StudyID;
                // Studies not selected for comparison in this scenario are skipped, so they get no
                // row.
                if (!includeStudyForComparison(scenario, studyID))
                    continue;

                CTableTemplateRow dataRow = new CTableTemplateRow(enCTableRowType.Data);
                string studyTitle = CLibraryUtils.ForceString(study.Description);
                string author = CLibraryUtils.ForceString(study.Author);
                if (studyTitle == "")
                    studyTitle = study.Name;
                if (study.PublishedYear.HasValue)
                    studyTitle = string.Format("{0}, {1}", studyTitle, study.PublishedYear.Value);
                if (author != "")
                    studyTitle = studyTitle + Environment.NewLine + string.Format("({0})", author);
                // Example: a description of "Study X", year 2010 and author "Lee" give "Study X,
                // 2010", then "(Lee)", then "N = 120" on three lines.
                studyTitle = studyTitle + Environment.NewLine + string.Format("N = {0}", study.NumPatient);

                // The cell comment uses the full description. Only a name used as fallback is
                // shortened: a 12-character name keeps its first 10 characters plus "...".
                string comment = CLibraryUtils.ForceString(study.Description);
                if (comment == "")
                {
                    comment = CLibraryUtils.ForceString(study.Name);
                    if (comment.Length > COMMENT_INITIAL_CUTOFF_LENGTH)
                        comment = comment.Substring(0, COMMENT_INITIAL_CUTOFF_LENGTH) + "...";
                }

                dataRow.AddCell(new CTableTemplateCell(studyTitle));
                foreach (CEProduct895 product in products)
                {
                    CTableTemplateCell cell = new CTableTemplateCell();
                    int productID = product.ProductID;
                    CEStudyProductResult895[] productResults = null;
                    if (resultsByProduct.ContainsKey(productID))
                    {
                        productResults = resultsByProduct[productID];
                    }
                    else
                    {
                        bool isPlacebo = productID == 32;
                        enCComparisonResultFilter895 filter = isPlacebo || ComparisonResultFilterType == enCComparisonResultFilter895.Difference
                            ? ComparisonResultFilterType
                            : enCComparisonResultFilter895.None;
                        productResults = service.AnalysisStudyProductResults(scenarioID, endPointID, productID, 0, 1, filter, true).Data as CEStudyProductResult895[];
                        if (productResults == null)
                            productResults = new CEStudyProductResult895[0];
                        resultsByProduct.Add(productID, productResults);
                    }

                    foreach (CEStudyProductResult895 productResult in productResults)
                    {
                        if (productResult.ProductID != productID || productResult.StudyID != studyID)
                            continue;

                        double? result = productResult.Result;
                        string resultText = "";
                        if (result.HasValue)
                            resultText = Math.Round(result.Value, 2).ToString("0.#0");
                        else
                            resultText = RESULT_NOT_AVAILABLE;

                        if (productResult.ResultCalcErrorType == enCStudyProductResultCalcErrorType895.NoBaseline)
                            resultText = "†";
                        else if (productResult.ResultCalcErrorType == enCStudyProductResultCalcErrorType895.MultipleBaseline)
                            resultText = "‡";

                        if (productResult.HasNote)
                        {
                            string noteText = "";
                            if (CLibraryUtils.ForceString(productResult.StudyProductNote) != "")
                                noteText += string.Format("Product Note:{0}{1}{0}{0}", Environment.NewLine, productResult.StudyProductNote.Trim());
                            if (CLibraryUtils.ForceString(productResult.Note) != "")
                                noteText += string.Format("Endpoint Note:{0}{1}", Environment.NewLine, productResult.Note.Trim());

                            // In PDF exports each note becomes a numbered reference (N1, N2 and so
                            // on, counted across the whole table) with its own row in the notes
                            // table. Other exports place the note text inside the cell section.
                            if (isPdf)
                            {
                                string noteID = string.Format("N{0}", noteNumber);
                                cell.AddSection(resultText, noteID, comment);
                                notes.Add(noteID, noteText);
                                CTableTemplateRow noteRow = new CTableTemplateRow(enCTableRowType.Data);
                                noteRow.AddCell(studyTitle);
                                noteRow.AddCell(noteID);
                                noteRow.AddCell(noteText);
                                notesTable.AddRow(noteRow);
                                noteNumber++;
                            }
                            else
                            {
                                cell.AddSection(resultText, Environment.NewLine + noteText, comment);
                            }
                        }
                        else
                        {
                            cell.AddSection(resultText);
                        }
                    }
                    dataRow.AddCell(cell);
                }
                comparisonTable.AddRow(dataRow);
            }
        }

        // Items are rendered in this order by populateReport, so the label comes first, then the
        // table, footnotes and chart.
        TemplateItems = new List<CReportDataTemplateBase>();
        TemplateItems.Add(endPointLabel);
        TemplateItems.Add(comparisonTable);
        TemplateItems.Add(footNotesLabel);
        TemplateItems.Add(chartImage);

        // Styling and the notes table apply only when the instance is exactly CWord. For other
        // instance types in PDF mode, the collected notes are not added.
        if (instance.GetType() == typeof(CWord))
        {
            CWord word = (CWord)instance;
            CWordTemplateSetting tableSetting = new CWordTemplateSetting(comparisonTable.ID);
            tableSetting.ContentRowOdd.BackgroundColor = TableRowOddBackgroundColor;
            CWordTableRowSetting headerSetting = tableSetting.HeaderRow;
            headerSetting.ForegroundColor = Color.White;
            headerSetting.BackgroundColor = TableHeaderRowBackgroundColor;
            headerSetting.VerticalAlignment = Aspose.Words.Tables.CellVerticalAlignment.Center;
            headerSetting.TextAlignment = Aspose.Words.ParagraphAlignment.Center;
            headerSetting.ToggleBold = true;
            word.TemplateRenderSettings.Add(tableSetting);

            if (isPdf)
            {
                if (notesTable.Rows.Any())
                {
                    // The notes table reuses a clone of the comparison table's styling, retargeted
                    // to the notes table ID, so changes to one setting do not affect the other.
                    CWordTemplateSetting notesSetting = Welravia.Web.Utils.CUtils.Clone<CWordTemplateSetting>(tableSetting);
                    notesSetting.ReferenceTemplateID = notesTable.ID;
                    word.TemplateRenderSettings.Add(notesSetting);
                    CTableTemplateRow notesHeaderRow = new CTableTemplateRow(enCTableRowType.Header);
                    notesHeaderRow.AddCell("Trial");
                    notesHeaderRow.AddCell("Note #");
                    notesHeaderRow.AddCell("Notes");
                    // The header row is inserted at position 0 after the data rows were collected,
                    // so it renders first.
                    notesTable.Rows.Insert(0, notesHeaderRow);
                    TemplateItems.Add(notesTable);
                }
                else
                {
                    TemplateItems.Add(new CLabelTemplate(notesTable.ID, "There are no notes available for the trials."));
                }
            }
        }
    }

    /// <summary>
    /// Values not listed in the switch leave the name empty, which yields " Results".
    /// </summary>
    private string getFilterTypeDisplayName()
    {
        string displayName = "";
        switch (ComparisonResultFilterType)
        {
            case enCComparisonResultFilter895.All:
                displayName = "All";
                break;
            case enCComparisonResultFilter895.Placebo:
                displayName = "Placebo";
                break;
            case enCComparisonResultFilter895.Intervention:
                displayName = "Intervention";
                break;
            case enCComparisonResultFilter895.Difference:
                displayName = "Difference";
                break;
        }
        displayName += " Results";
        return displayName;
    }

    /// <summary>
    /// The first comparison entry with a matching StudyID decides the outcome. Studies with no
    /// entry, or a null scenario or list, are excluded.
    /// </summary>
    private bool includeStudyForComparison(CEScenario895 scenario, int studyID)
    {
        bool include = false;
        if (scenario != null && scenario.ScenarioComparisonStudies != null)
        {
            foreach (CEScenarioComparisonStudy895 comparisonStudy in scenario.ScenarioComparisonStudies)
            {
                if (comparisonStudy.StudyID == studyID)
                {
                    include = comparisonStudy.ComparisonSelected;
                    break;
                }
            }
        }
        return include;
    }

    private void populateReport(CExportBase instance)
    {
        foreach (CReportDataTemplateBase templateItem in TemplateItems)
        {
            templateItem.Render(instance);
        }
    }

    /// <summary>
    /// For table tokens, rebuilds a grid from the ReportFields that configureReportFields produced
    /// and fills the Word table with it. Other tokens are left to the base implementation.
    /// </summary>
    public override void PopulateMergeFieldWordCallback(CReportMergeField mergeField, CWord source, Aspose.Words.DocumentBuilder docBuilder)
    {
        base.PopulateMergeFieldWordCallback(mergeField, source, docBuilder);
        CTokenTemplateBase tokenTemplate = CTokenTemplateBase.GetTokenTemplate(mergeField.FieldName);
        if (tokenTemplate == null || tokenTemplate.TemplateType != enCTokenTemplateType.Table)
            return;

        CTableTokenTemplate tableTemplate = (CTableTokenTemplate)tokenTemplate;
        int rowCount = 0;
        int columnCount = 0;
        foreach (KeyValuePair<string, string> field in ReportFields)
        {
            if (field.Key == "COMPARISON_COLS")
                columnCount = int.Parse(field.Value);
            else if (field.Key == "COMPARISON_ROWS")
                rowCount = int.Parse(field.Value) + 1;
        }

        CTableTemplateRow[] rows = new CTableTemplateRow[rowCount];
        for (int rowIndex = 0; rowIndex < rowCount; rowIndex++)
            rows[rowIndex] = new CTableTemplateRow();

        string[,] cells = new string[rowCount + 1, columnCount + 1];
        foreach (KeyValuePair<string, string> field in ReportFields)
        {
            // Only cell keys are parsed; the count, scenario label and slide note keys carry no
            // COL or ROW segment.
            if (field.Key != "COMPARISON_COLS" && field.Key != "COMPARISON_ROWS" && field.Key != "LBL_SCENARIO" && field.Key != "%%SLIDENOTES%%")
            {
                // The greedy patterns capture from the first _COL to the last _ROW, and from the
                // first _ROW to the last _TC. For example,
                // COMPARISON_COL2_ROW3_TCFFA6947C_BGFFE1DCD7_CMT gives column 2 and row 3.
                Regex regex = new Regex("_COL(.*)_ROW");
                Match match = regex.Match(field.Key);
                int column = short.Parse(match.Groups[1].ToString());
                regex = new Regex("_ROW(.*)_TC");
                match = regex.Match(field.Key);
                int row = short.Parse(match.Groups[1].ToString());
                cells[row, column] = field.Value;
            }
        }

        // Only indexes below rowCount and columnCount are copied, so the extra row and column in
        // the cells array stay unused. Cells with no field are passed as null.
        for (int rowIndex = 0; rowIndex < rowCount; rowIndex++)
        {
            for (int columnIndex = 0; columnIndex < columnCount; columnIndex++)
                rows[rowIndex].AddCell(cells[rowIndex, columnIndex]);
            tableTemplate.AddRow(rows[rowIndex]);
        }
        tableTemplate.ColumnCount = columnCount;
        tableTemplate.Populate(ref source, ref docBuilder);
    }
}
