/*
 * Builds the exported slide deck or PDF from a template presentation using Aspose.Slides.
 * GenerateReport resolves the signed-in user, the scenario and the customer into %%…%% entries of
 * ReportFields, calls PopulateExportTokens on the opened template, and saves the result under the
 * export folder. PopulateExportTokens picks each slide's treatment by its exact notes text: token
 * slides get text replacement and chart images, the summary slide and the product-list slide get
 * their template tables filled with one entry per lab test tube, and page-break row indexes are
 * recorded as rows are added. After the slide loop, the UpdatePresentation overloads clone slides,
 * and the AddTabledata overloads copy a row range of a filled table onto each cloned slide. The
 * tube list is deserialized once and cached, and the token regex is compiled once per instance.
 */
using Aspose.Slides.Pptx;
using CalculationEngine;
using Welravia.Library.Utils;
using Welravia.Web.Utils;
using Project1010.Business.Entities;
using Project1010.Service.Client;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using Project893.Business.Entities;
using Aspose.Slides;
using Aspose.Slides.Export;
using System.Linq;
using Project979.Business.Entities;
using Base.Business.Entities;
using Base.Service.Client;

namespace Project1010
{
    /// <summary>
    /// Holds two lazily set fields that live as long as the instance. The compiled token regex and
    /// the deserialized tube list are built on first use and are never rebuilt, so a later change
    /// to the JSON report field is not seen by the same instance.
    /// </summary>
    [Serializable]
    public class CReportHandler1010 : CReportHandlerBase
    {
        private const string REPORT_TITLE = "LANBEREX OneFlow";
        private const int DEBUG_EXPORT_SLIDE_START_NO = -1;

        /// <summary>
        /// Compiled on the first call of replaceTextFrameTokens. It matches "%%", then one or more
        /// characters that are not "%", then "%%", ignoring case, so a token can never contain a
        /// percent sign.
        /// </summary>
        private Regex m_reportToken;
        /// <summary>
        /// Backing field for ModelLabTestTubes; it stays null until that property is first read.
        /// </summary>
        CModelLabTestTube1010s m_labTestTubes;

        #region Properties

        /// <summary>
        /// Loads the Aspose.Slides license as soon as the handler is built, before any presentation
        /// object is created.
        /// </summary>
        public CReportHandler1010() : base()
        {
            SetLicensePPT();
        }

        /// <summary>
        /// Chooses the aggregate template only when DocumentId is exactly "aggregate_report", and
        /// the version 2 template otherwise. Both calls offer the same two extensions, .ppt and
        /// .pptx, to GetTemplateFilePath.
        /// </summary>
        public override string TemplatePresentationFilePath
        {
            get
            {
                if (DocumentId == "aggregate_report")
                    return GetTemplateFilePath("Template_Aggregate_Report", new string[] { ".ppt", ".pptx" });
                else
                    return GetTemplateFilePath("Template_Report_v2", new string[] { ".ppt", ".pptx" });
            }
        }

        public override string TemplateWordFilePath
        {
            get
            {
                // The Word template path resolves to the same value as TemplateExcelFilePath.
                return TemplateExcelFilePath;
            }
        }

        #endregion Properties

        /// <summary>
        /// Static, so it can be called without an instance. It reads the license file from the
        /// license folder under CAppManager.FilePathBase.
        /// </summary>
        public static void SetLicensePPT()
        {
            var license = new Aspose.Slides.License();
            license.SetLicense(CAppManager.FilePathBase + @"license\Aspose.Slides.lic");
        }

        /// <summary>
        /// Returns ExportFileName when it is set and not empty. Otherwise it builds a name from a
        /// fixed title and the current year, month, day, hour, minute and second. These parts are
        /// not zero-padded, so a single-digit month or hour is written as one digit. No extension
        /// is added here; GenerateReport appends it.
        /// </summary>
        public override string GetExportReportFileName()
        {
            string report_name = this.ExportFileName;
            if (CLibraryUtils.ForceString(report_name) == "")
                report_name = string.Format("{0} and {1} Economic Model Export {2}_{3}_{4}__{5}_{6}_{7}", "LANBEREX OneFlow", "EuroFlow", DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second);
            return report_name;
        }

        /// <summary>
        /// Only a request for PPT or PDF produces a file; any other type returns Success false with
        /// a null path. The file format itself comes from the ReportFormat report field, not from
        /// reportType: PPT gives .pptx, and every other value, including a missing field that
        /// becomes None, gives PDF.
        /// </summary>
        protected override CExportResult GenerateReport(enCReportExportType reportType)
        {
            // generate the report
            CExportResult result = new CExportResult();
            string reportName = GetExportReportFileName();
            // This relative path is what the caller receives for a file-path export. The full path
            // on the next line is where the file is actually written.
            string filenamePathSuffix = this.UserExportPathSuffix + reportName;
            string filenamePath = this.UserExportPathBase + reportName;

            // create the user folder to export this file within if demand
            if (!Directory.Exists(this.UserExportPathBase))
            {
               // Creates the user's export folder before Save runs, because Save needs the target
               // folder to exist.
               Welravia.Web.Utils.CUtils.CreateDirectory(this.UserExportPathBase);
            }

            // Loads the license again before the template is opened, even though the constructor
            // already did this.
            SetLicensePPT();

            if (reportType == enCReportExportType.PPT || reportType == enCReportExportType.PDF)
            {
                // An absent or unrecognized ReportFormat value turns into None, and None takes the
                // PDF branch below.
                enCReportExportType exportType = CUtils.ForceValidEnumValue<enCReportExportType>((GetReportField("ReportFormat")), enCReportExportType.None);
                // The template is opened in memory, filled with tokens, and saved to the export
                // path, not back to the template file.
                Aspose.Slides.Pptx.PresentationEx pres = new Aspose.Slides.Pptx.PresentationEx(this.TemplatePresentationFilePath);
                if (exportType == enCReportExportType.PPT)
                {
                    filenamePath += ".pptx";
                    filenamePathSuffix += ".pptx";
                }
                else
                {
                    filenamePath += ".pdf";
                    filenamePathSuffix += ".pdf";
                }

                // The token assignments further down write into ReportFields, so it must exist
                // before they run.
                if (this.ReportFields == null)
                    this.ReportFields = new Dictionary<string, string>();

                CModelScenarioDetail1010 scenario = null;
                // Both the user and the user-detail record are looked up by the authenticated
                // user's ID. A missing record is replaced by an empty object a few lines later.
                CEUser user = CSCUser.Instance().GetByPrimaryKey((int)this.AuthUserID);
                CEUserDetail1010 userDetail1010 = CSCUserDetail1010.Instance().GetByPrimaryKey((int)this.AuthUserID);

                // A missing or non-numeric ScenarioID or CustomerID field becomes 0, and 0 means
                // "not given".
                int scenarioID = CLibraryUtils.ForceInt(this.GetReportField("ScenarioID"), 0);
                int customerID = CLibraryUtils.ForceInt(this.GetReportField("CustomerID"), 0);

                // The scenario is fetched only for a non-zero ID. Without one, an empty scenario
                // object stands in, so scenario.Name and scenario.Detail can be read without a
                // null check.
                if (scenarioID != 0)
                    scenario = ws1010.ModelScenarioByID(scenarioID, true, false);

                if (scenario == null)
                    scenario = new CModelScenarioDetail1010();

                if (user == null)
                    user = new CEUser();

                if (userDetail1010 == null)
                    userDetail1010 = new CEUserDetail1010();

                string customerFound = null;

                // A scenario counts as loaded only when both its own ID and its Detail's ID are
                // non-zero. In that case the scenario's customer replaces the CustomerID field,
                // and the field value is kept as the fallback when the scenario's value cannot be
                // read as an integer.
                if (scenario.ScenarioID != 0 && scenario.Detail != null && scenario.Detail.ScenarioID != 0)
                {
                    // report based on scenario
                    customerID = CLibraryUtils.ForceInt(scenario.Detail.CustomerID, customerID);

                    // Produces "display name, institution", and writes "Not Available" in place of
                    // an empty institution.
                    if (customerID != 0)
                        customerFound = string.Format("{0}, {1}", scenario.Detail.CustomerDisplayName, (CLibraryUtils.ForceString(scenario.Detail.CustomerInstitution) != "" ? scenario.Detail.CustomerInstitution : "Not Available"));
                }
                else
                {
                    // report based on customer_id
                    if (customerID != 0)
                    {
                        // Without a loaded scenario, the customer is read as a user record. If no
                        // user is found, or its UserID is 0, customerFound stays null.
                        CEUser customerUser = CSCUser.Instance().GetByPrimaryKey(customerID);

                        if (customerUser != null && customerUser.UserID != 0)
                        {
                            CEUserDetail1010 customerUserDetail1010 = CSCUserDetail1010.Instance().GetByPrimaryKey(customerID);

                            if (customerUserDetail1010 == null)
                                customerUserDetail1010 = new CEUserDetail1010();

                            // Produces "first last, institution", again using "Not Available" when
                            // the institution is empty.
                            customerFound = string.Format("{0} {1}, {2}", CLibraryUtils.ForceString(customerUser.FirstName), CLibraryUtils.ForceString(customerUser.LastName), (CLibraryUtils.ForceString(customerUserDetail1010.Institution) != "" ? customerUserDetail1010.Institution : "Not Available"));
                        }
                    }
                }

                // These keys include the %% delimiters because replaceTextFrameTokens looks up
                // each whole matched token, delimiters included, through GetReportField.
                ReportFields["%%DISPLAY_NAME%%"] = string.Format("{0} {1}", CLibraryUtils.ForceString(user.FirstName), CLibraryUtils.ForceString(user.LastName));
                ReportFields["%%TITLE%%"] = CLibraryUtils.ForceString(userDetail1010.Title) != "" ? userDetail1010.Title : "Not Available";
                // Uses an abbreviated month name and a two-digit day, for example the form "Mar
                // 07, …".
                ReportFields["%%DATE%%"] = DateTime.Now.ToString("MMM dd, yyyy");
                ReportFields["%%CUSTOMER%%"] = CLibraryUtils.ForceString(customerFound);
                ReportFields["%%ScenarioName%%"] = scenario.Name;

                // Must run before Save, because it changes the in-memory presentation, including
                // adding, cloning and removing slides.
                this.PopulateExportTokens(pres);

                pres.Save(filenamePath, (exportType == enCReportExportType.PPT ? SaveFormat.Pptx : SaveFormat.Pdf));

                result.Success = true;
                result.ExportDownloadPath = filenamePath;
                // For a website export, the caller receives only the file name and
                // IsFilePathExport is set to false. Otherwise it receives the relative suffix
                // path. The full path assigned just above is replaced in both branches.
                if (this.IsExportWebsitePath == enCETriState.TriTrue)
                {
                    result.ExportDownloadPath = Path.GetFileName(result.ExportDownloadPath);
                    result.IsFilePathExport = false;
                }
                else
                {
                    result.ExportDownloadPath = filenamePathSuffix;
                }

                return result;
            }
            else
            {
                result.Success = false;
                result.ExportDownloadPath = null;
                return result;
            }

        }

        #region Build the Presentation

        /// <summary>
        /// Deserializes the %%LAB_TEST_TUBE_JSON%% report field on first read and falls back to an
        /// empty collection when deserialization yields null. Every later read returns the same
        /// cached instance.
        /// </summary>
        private CModelLabTestTube1010s ModelLabTestTubes
        {
            get
            {
                if (this.m_labTestTubes == null)
                {
                    this.m_labTestTubes = CEntitiesRenderer.DeserializeJSON<CModelLabTestTube1010s>(GetReportField("%%LAB_TEST_TUBE_JSON%%"));
                    if (this.m_labTestTubes == null)
                        this.m_labTestTubes = new CModelLabTestTube1010s();
                }
                return this.m_labTestTubes;
            }
        }

        /// <summary>
        /// Visits each slide once. Slides whose notes read %%TOKEN_SLIDE%% get text and chart
        /// replacement. The summary slide fills _tblSummary and indexList. The list slide fills
        /// _tblProdLst, tableStatic and lstIndexes. Slides with other notes are left as they are.
        /// After the loop, and only when DocumentId is not "aggregate_report", the collected tables
        /// are spread over cloned slides.
        /// </summary>
        protected void PopulateExportTokens(Aspose.Slides.Pptx.PresentationEx presentation)
        {
            TableEx _tblSummary = null;
            TableEx _tblProdLst = null;
            TableEx tableStatic = null;
            // Row indexes in the summary table at which a summary page ends, in the order they
            // were found.
            List<int> indexList = new List<int>();
            // NameValueCollection joins repeated Add calls on the same key with commas. Keys are
            // 1-based tube numbers, and each value lists the last list-table row of every page for
            // that tube. For example, tube 1 breaking at row 7 and ending at row 12 gives key "1"
            // → "7,12".
            NameValueCollection lstIndexes = new NameValueCollection();

            foreach (Aspose.Slides.Pptx.SlideEx sld in presentation.Slides)
            {
                // Matches the notes text exactly; text with extra spaces or in another case is not
                // treated as a token slide.
                if ((sld.NotesSlide != null) && (sld.NotesSlide.NotesTextFrame != null) && (CLibraryUtils.ForceString(sld.NotesSlide.NotesTextFrame.Text) == "%%TOKEN_SLIDE%%"))
                {
                    // slide should be a repeatable slide
                    if (sld.Shapes != null)
                    {
                        // Matching shapes are collected first and processed afterwards, so shapes
                        // added or removed during processing are not part of the enumeration.
                        // Chart anchors are removed only after that second pass.
                        List<ShapeEx> tokenShapes = new List<ShapeEx>();
                        List<ShapeEx> removeShapesAfter = new List<ShapeEx>();

                        // Every table is selected whatever its alternative text. Any other shape
                        // is selected only when its alternative text begins with "%%".
                        foreach (ShapeEx shape in sld.Shapes)
                        {
                            // find shapes that have tokens OR text placeholders
                            if ((shape is TableEx) || (CLibraryUtils.ForceString(shape.AlternativeText).StartsWith("%%", StringComparison.InvariantCultureIgnoreCase)))
                                tokenShapes.Add(shape);
                        }

                        foreach (ShapeEx tokenShape in tokenShapes)
                        {
                            if (tokenShape is TableEx)
                            {
                                TableEx tbl = (TableEx)tokenShape;
                                foreach (RowEx r in tbl.Rows)
                                {
                                    for (int i = 0; i < r.Count; i++)
                                    {
                                        CellEx cell = r[i];
                                        // Only cells whose text begins with "%%" are processed. A
                                        // token that appears later in a cell's text, after other
                                        // words, is not replaced.
                                        if (cell.TextFrame != null && cell.TextFrame.Text != null && cell.TextFrame.Text.StartsWith("%%"))
                                            this.replaceTextFrameTokens(cell.TextFrame);
                                    }
                                }
                            }
                            else if (tokenShape is AutoShapeEx)
                            {
                                AutoShapeEx s = (AutoShapeEx)tokenShape;
                                string alt = CLibraryUtils.ForceString(tokenShape.AlternativeText);
                                // An alternative text that begins with %%CHART, in any case, marks
                                // a placeholder shape. That shape is replaced by an image and
                                // queued in removeShapesAfter, and `continue` skips the text
                                // handling.
                                if (alt.StartsWith("%%CHART", StringComparison.InvariantCultureIgnoreCase))
                                {
                                    this.replaceChartImage(presentation, sld, tokenShape, ref removeShapesAfter);
                                    continue;
                                }
                                else if (s.IsTextHolder && s.TextFrame != null)
                                {
                                    // Only shapes that are text holders and have a text frame get
                                    // token replacement; other tagged shapes are left as they are.
                                    this.replaceTextFrameTokens(s.TextFrame);
                                }
                            }
                        }

                        foreach (ShapeEx remove in removeShapesAfter)
                        {
                            sld.Shapes.Remove(remove);
                        }
                    }
                }
                else if ((sld.NotesSlide != null) && (sld.NotesSlide.NotesTextFrame != null) && (CLibraryUtils.ForceString(sld.NotesSlide.NotesTextFrame.Text) == "%%TOKEN_LAB_TEST_SUMMARY%%"))
                {
                    // this table is a token table... finf all the tokens and populate

                    if (sld.Shapes != null)
                    {
                        // Summary-slide branch: notes of %%TOKEN_LAB_TEST_SUMMARY%% mark the slide
                        // whose table becomes the tube summary.
                        List<ShapeEx> tokenShapes = new List<ShapeEx>();
                        List<ShapeEx> removeShapesAfter = new List<ShapeEx>();

                        foreach (ShapeEx shape in sld.Shapes)
                        {
                            // find shapes that have tokens OR text placeholders
                            if ((shape is TableEx) || (CLibraryUtils.ForceString(shape.AlternativeText).StartsWith("%%", StringComparison.InvariantCultureIgnoreCase)))
                                tokenShapes.Add(shape);
                        }

                        foreach (ShapeEx tokenShape in tokenShapes)
                        {
                            if (tokenShape is TableEx)
                            {
                                // 1-based tube number, written into the first column of each
                                // summary row.
                                int count = 1;
                                _tblSummary = (TableEx)tokenShape;
                                var heightLst = _tblSummary.Rows[_tblSummary.Rows.Count - 1];
                                // Removes the shape at index 2, which is expected to be this
                                // template table. The _tblSummary reference is still filled below
                                // and serves as the holding table that AddTabledata copies from
                                // when the page slides are built.
                                sld.Shapes.RemoveAt(2);// Removing the empty table from the slide.
                                #region For the summary table
                                if (ModelLabTestTubes != null && ModelLabTestTubes.Count > 0)
                                {
                                    // Row 1 is the data-row template. Each tube fills the current
                                    // last row and then appends a fresh clone. With 3 tubes, the
                                    // rows are header, template, three filled rows and one empty
                                    // row, and the two removals after the loop leave the header
                                    // plus 3 rows.
                                    _tblSummary.Rows.AddClone(_tblSummary.Rows[1], false);
                                    heightLst = _tblSummary.Rows[_tblSummary.Rows.Count - 1];

                                    double heighLastRow = 0;
                                    // The height of one empty row. It is subtracted below so that
                                    // the estimate does not count the trailing empty row.
                                    var staticTableEHeight = heightLst.Height;

                                    foreach (var item in ModelLabTestTubes)
                                    {
                                        float algoHeight = 0;
                                        string algortxt = string.Empty;
                                        // Builds one bullet per algorithm, separated by "\r" with
                                        // no separator after the last one. Each algorithm whose
                                        // numeric value is 4 adds 20 to the estimated extra height
                                        // of the row.
                                        for (int i = 0; i < item.Algorithms.Count; i++)
                                        {
                                            var algo = item.Algorithms[i];
                                            if (Convert.ToInt32(algo) == 4)
                                            {
                                                algoHeight = algoHeight + 5 * 4;// 4 is the line height of Smallcell algo.
                                            }
                                            if (i == item.Algorithms.Count - 1)
                                            {
                                                algortxt = algortxt + "•" + " " + this.GetAlgoDescription(algo);
                                            }
                                            else
                                            {
                                                algortxt = algortxt + "•" + " " + this.GetAlgoDescription(algo) + "\r";
                                            }
                                        }

                                        heightLst[0].TextFrame.Text = count.ToString();
                                        heightLst[1].TextFrame.Text = item.Name;
                                        heightLst[2].TextFrame.Text = algortxt;
                                        heightLst[3].TextFrame.Text = item.ProcessStep;
                                        // The reagent column shows the combined count of company
                                        // and non-company reagents.
                                        heightLst[4].TextFrame.Text = (item.CompanyReagents.Count + item.NonCompanyReagents.Count).ToString();
                                        heightLst[5].TextFrame.Text = item.TotalActualCostPerTest;
                                        // Estimated running height = table height plus algorithm
                                        // extra minus one empty row. When it exceeds the last
                                        // break by more than 250, a break is recorded. For
                                        // example, an estimate of 260 with no earlier break
                                        // triggers one.
                                        var heightlst = _tblSummary.Height + algoHeight - staticTableEHeight;
                                        if (heightlst - heighLastRow > 250)
                                        {
                                            heighLastRow = heightlst - heightLst.Height;
                                            // Once template row 1 is removed, tube number count
                                            // sits at row count. Recording count − 1 ends the page
                                            // at the previous tube, so the tube that overflowed
                                            // starts the next page.
                                            indexList.Add(count - 1);
                                        }

                                        _tblSummary.Rows.AddClone(_tblSummary.Rows[1], false);
                                        heightLst = _tblSummary.Rows[_tblSummary.Rows.Count - 1];
                                        count++;
                                    }
                                    _tblSummary.Rows.RemoveAt(1, false);
                                    _tblSummary.Rows.RemoveAt(_tblSummary.Rows.Count - 1, false);//Removing the last row as it is always empty.
                                }
                                else
                                {
                                    // With no tubes, only the template row goes, which leaves a
                                    // header-only table. AddTabledata then writes its "no test
                                    // tubes" message instead of data rows.
                                    _tblSummary.Rows.RemoveAt(1, false);
                                }

                                #endregion For the summary table

                            }

                        }
                    }
                }
                else if ((sld.NotesSlide != null) && (sld.NotesSlide.NotesTextFrame != null) && (sld.NotesSlide.NotesTextFrame.Text == "%%TOKEN_LAB_TEST_LIST%%") && sld.Shapes != null)
                {
                    // this table is a token table... finf all the tokens and populate

                    List<ShapeEx> tokenShapes = new List<ShapeEx>();
                    // List-slide branch, for notes of %%TOKEN_LAB_TEST_LIST%%. Unlike the other
                    // branches, it reads the notes text and the alternative text without
                    // ForceString.
                    List<ShapeEx> removeShapesAfter = new List<ShapeEx>();
                    // Counts the tubes processed so far. The key for tube z is therefore z + 1, so
                    // the position of each key in lstIndexes matches the tube's position in
                    // ModelLabTestTubes.
                    int oldSlideNumber = 0;

                    foreach (ShapeEx shape in sld.Shapes)
                    {
                        // find shapes that have tokens OR text placeholders
                        if ((shape is TableEx) || (shape.AlternativeText.StartsWith("%%", StringComparison.InvariantCultureIgnoreCase)))
                        {
                            // A table with more than two columns in its first row is the product
                            // list. A narrower table is kept as tableStatic, the algorithm and
                            // process-step box that UpdatePresentation fills on each tube's first
                            // page.
                            if (shape is TableEx)
                            {
                                TableEx tbl = (TableEx)shape;
                                if (tbl.Rows[0].Count > 2)
                                {
                                    tokenShapes.Add(shape);
                                }
                                else
                                {
                                    tableStatic = (TableEx)shape;
                                }
                            }
                            else
                            {
                                tokenShapes.Add(shape);
                            }
                        }
                    }

                    foreach (ShapeEx tokenShape in tokenShapes)
                    {
                        if (tokenShape is TableEx)
                        {
                            // j is the next row of _tblProdLst to fill, count is the next row of
                            // the per-tube measuring table, and splitcount numbers items within
                            // the company group and within the non-company group.
                            int j = 1;
                            int count = 1;
                            int splitcount = 1;
                            // maxHe is the height budget for a tube's first page; it is reduced
                            // below by the number of algorithms. maxHeight is the budget for every
                            // continuation page.
                            int maxHe = 886;
                            int maxHeight = 870;
                            #region For the product list
                            _tblProdLst = (TableEx)tokenShape;
                            TableEx _tblProd = (TableEx)tokenShape;
                            RowEx heightLst = _tblProdLst.Rows[1];
                            var staticRow = _tblProd.Rows[1];
                            // Index 3 is removed before index 2, so index 2 still refers to the
                            // same shape when it is removed.
                            sld.Shapes.RemoveAt(3);
                            sld.Shapes.RemoveAt(2);// Removing the empty table from the slide.
                            var staticTableEHeight = staticRow.Height;
                            if (ModelLabTestTubes != null)
                            {
                                splitcount = 1;
                                for (int z = 0; z < ModelLabTestTubes.Count; z++)
                                {
                                    splitcount = 1;
                                    double[] w = { 60, 80, 80, 80, 80, 80, 80, 80, 80 };
                                    double[] h = { 10, 10 };
                                    // A two-row scratch table, placed at the template's position,
                                    // is used only to measure how tall the reagent rows become. It
                                    // is removed at the end of each tube's pass.
                                    int index = sld.Shapes.AddTable(tokenShape.X, tokenShape.Y, w, h);
                                    _tblProd = (TableEx)sld.Shapes[index];
                                    staticRow = _tblProd.Rows[1];

                                    double heightOfTbl = 0;
                                    maxHe = 886;
                                    // firdTime is always true when these tests run. Tubes with 2,
                                    // 3 or 4 algorithms lose 140, 160 or 200 from the 886 budget;
                                    // for example, 3 algorithms leave 726. Any other count keeps
                                    // 886.
                                    bool firdTime = true;
                                    if (ModelLabTestTubes[z].Algorithms.Count == 2 && firdTime != false)
                                    {
                                        maxHe -= 140;
                                        firdTime = false;
                                    }
                                    else if (ModelLabTestTubes[z].Algorithms.Count == 3 && firdTime != false)
                                    {
                                        maxHe -= 160;
                                        firdTime = false;
                                    }
                                    else if (ModelLabTestTubes[z].Algorithms.Count == 4)
                                    {
                                        if(firdTime != false)
                                        {
                                            maxHe -= 200;
                                            firdTime = false;
                                        }
                                    }

                                    foreach (var item in ModelLabTestTubes[z].CompanyReagents)
                                    {
                                        heightOfTbl = 0;
                                        // The measuring row shows the description, or the
                                        // catalogue number when the description is empty. This
                                        // text only drives the height; it is not copied into the
                                        // report.
                                        staticRow[0].TextFrame.Text = item.Description == string.Empty ? item.CatalogNo : item.Description;
                                        staticRow[1].TextFrame.Text = "LANBEREX Reagents";
                                        staticRow[0].TextFrame.WrapText = true;
                                        staticRow = _tblProd.Rows[count];
                                        _tblProd.Rows.InsertClone(count, staticRow, true);
                                        count = count + 1;
                                        // Adds up the heights of all measuring rows except the
                                        // last. Once the total passes the budget, a page end at j
                                        // − 1 is recorded under this tube's key, the table is cut
                                        // back to header plus one row, and the continuation budget
                                        // applies from then on.
                                        for (int l = 0; l < _tblProd.Rows.Count - 1; l++)
                                        {
                                            heightOfTbl = heightOfTbl + _tblProd.Rows[l].Height;
                                            if (heightOfTbl > maxHe)
                                            {
                                                lstIndexes.Add((oldSlideNumber + 1).ToString(), (j - 1).ToString());
                                                int y;
                                                // Removes rows from the end down to index 2, which
                                                // leaves rows 0 and 1 for measuring the next page.
                                                for (y = _tblProd.Rows.Count - 1; y > 1; y += -1)
                                                {
                                                    _tblProd.Rows.RemoveAt(y, true);
                                                }
                                                count = 1;
                                                maxHe = maxHeight;
                                                break;
                                            }
                                        }
                                        // The first column holds a group marker string.
                                        // AddTabledata reads this marker to decide how to merge
                                        // and label the first column; it is not shown in the
                                        // report.
                                        heightLst[0].TextFrame.Text = "LANBEREX";
                                        heightLst[1].TextFrame.Text = (splitcount++).ToString();
                                        heightLst[2].TextFrame.Text = item.CatalogNo;
                                        heightLst[3].TextFrame.Text = item.Description;
                                        heightLst[4].TextFrame.Text = item.ListPrice;
                                        heightLst[5].TextFrame.Text = item.NumTests;
                                        heightLst[6].TextFrame.Text = item.PctDiscount;
                                        heightLst[7].TextFrame.Text = item.NetPriceVial;
                                        heightLst[8].TextFrame.Text = item.NetPriceTest;
                                        // The filled row is cloned in at j and j moves on, so j −
                                        // 1 is the row index recorded when a page ends.
                                        heightLst = _tblProdLst.Rows[j];
                                        _tblProdLst.Rows.InsertClone(j, heightLst, true);
                                        j = j + 1;
                                    }

                                    // Non-company items are numbered again from 1.
                                    splitcount = 1;
                                    // When IsNonCompanyIndividualReagents is false, each
                                    // non-company reagent gets its own row with the non-company
                                    // marker. Otherwise a single summary row carries the
                                    // empty-group marker and the tube's total non-company cost in
                                    // column 1.
                                    if (ModelLabTestTubes[z].IsNonCompanyIndividualReagents == false)
                                    {
                                        foreach (var item in ModelLabTestTubes[z].NonCompanyReagents)
                                        {
                                            heightOfTbl = 0;
                                            staticRow = _tblProd.Rows[count];
                                            staticRow[0].TextFrame.Text = item.Description == string.Empty ? item.CatalogNo : item.Description;
                                            staticRow[1].TextFrame.Text = "LANBEREX Reagents";
                                            staticRow[0].TextFrame.WrapText = true;
                                            _tblProd.Rows.InsertClone(count, staticRow, true);
                                            count = count + 1;
                                            for (int l = 0; l < _tblProd.Rows.Count - 1; l++)
                                            {
                                                heightOfTbl = heightOfTbl + _tblProd.Rows[l].Height;
                                                if (heightOfTbl > maxHe)
                                                {
                                                    lstIndexes.Add((oldSlideNumber + 1).ToString(), (j - 1).ToString());
                                                    int y;
                                                    for (y = _tblProd.Rows.Count - 1; y > 1; y += -1)
                                                    {
                                                        _tblProd.Rows.RemoveAt(y, true);
                                                    }
                                                    count = 1;
                                                    heightOfTbl = 0;
                                                    maxHe = maxHeight;
                                                    break;
                                                }
                                            }

                                            heightLst[0].TextFrame.Text = "NonBD";
                                            heightLst[1].TextFrame.Text = (splitcount++).ToString();
                                            heightLst[2].TextFrame.Text = item.CatalogNo;
                                            heightLst[3].TextFrame.Text = item.Description;
                                            heightLst[4].TextFrame.Text = item.ListPrice;
                                            heightLst[5].TextFrame.Text = item.NumTests;
                                            heightLst[6].TextFrame.Text = item.PctDiscount;
                                            heightLst[7].TextFrame.Text = item.NetPriceVial;
                                            heightLst[8].TextFrame.Text = item.NetPriceTest;
                                            heightLst = _tblProdLst.Rows[j];
                                            _tblProdLst.Rows.InsertClone(j, heightLst, true);
                                            j = j + 1;
                                        }
                                    }
                                    else
                                    {
                                        // The summary branch checks the height once and can record
                                        // a break, but it does not trim the measuring table.
                                        heightOfTbl = 0;
                                        staticRow = _tblProd.Rows[count];
                                        staticRow[1].TextFrame.Text = "Non LANBEREX Reagents Total Price / Test" + " " + "Total Non-LANBEREX Reagents Cost";
                                        staticRow[0].TextFrame.WrapText = true;
                                        _tblProd.Rows.InsertClone(count, staticRow, true);
                                        for (int l = 0; l < _tblProd.Rows.Count - 1; l++)
                                        {
                                            heightOfTbl = heightOfTbl + _tblProd.Rows[l].Height;
                                        }
                                        if (heightOfTbl > maxHe)
                                        {
                                            lstIndexes.Add((oldSlideNumber + 1).ToString(), (j - 1).ToString());
                                        }
                                        heightLst[0].TextFrame.Text = "EmptyNonBD";
                                        heightLst[1].TextFrame.Text = ModelLabTestTubes[z].TotalNonCompanyReagentCost;
                                        heightLst = _tblProdLst.Rows[j];
                                        _tblProdLst.Rows.InsertClone(j, heightLst, true);
                                        j = j + 1;
                                    }

                                    // Every tube records its final row as the last page end under
                                    // its own key, so each tube gets at least one page. The
                                    // scratch table is removed, and the next tube's key is one
                                    // higher.
                                    lstIndexes.Add((oldSlideNumber + 1).ToString(), (j - 1).ToString());
                                    oldSlideNumber += 1;
                                    count = 1;
                                    sld.Shapes.RemoveAt(index);
                                }

                            }

                            #endregion For the product list
                        }
                    }
                }
            }

            if(DocumentId != "aggregate_report")
            {
                // A 0-based slide index, or 0 when no slide has these notes.
                var slideNumber = GetSlideNumber("%%TOKEN_LAB_TEST_SUMMARY%%", presentation);

                // With break points, the summary is spread over cloned slides. Without them, all
                // data rows 1 to Count − 1 go onto the single summary slide. When there is no
                // summary slide, _tblSummary stays null and nothing is added.
                if (indexList.Count > 0)
                {
                    this.UpdatePresentation(presentation, indexList, slideNumber, _tblSummary);
                }
                else if (_tblSummary != null)
                {
                    var slide = presentation.Slides[slideNumber];
                    AddTabledata(slide, _tblSummary, 1, _tblSummary.Rows.Count - 1);
                }

                // Without any list entries, from no tubes or no list slide, the list slide is
                // removed from the deck.
                if (lstIndexes.Count > 0)
                {
                    slideNumber = GetSlideNumber("%%TOKEN_LAB_TEST_LIST%%", presentation);
                    UpdatePresentation(presentation, lstIndexes, slideNumber, _tblProdLst, tableStatic);
                }
                else
                {
                    presentation.Slides.RemoveAt(GetSlideNumber("%%TOKEN_LAB_TEST_LIST%%", presentation));
                }
            }
        }

        /// <summary>
        /// Inserts one clone per break in front of the summary slide, which gives breaks + 1 pages.
        /// Rows are then assigned page by page. For example, breaks [4, 9] over 13 data rows place
        /// rows 1–4, 5–9 and 10–13 on three slides. Any exception is logged and swallowed, which
        /// leaves the slides built up to that point.
        /// </summary>
        private void UpdatePresentation(PresentationEx presentation, List<int> tblIndexes, int sldnumber, TableEx _tbl)
        {
            try
            {
                var prev = 1;
                var slide = presentation.Slides[sldnumber];
                for (int i = 0; i < tblIndexes.Count; i++)
                {
                    presentation.Slides.InsertClone(sldnumber, slide);
                }

                slide = presentation.Slides[sldnumber];
                foreach (var item in tblIndexes)
                {
                    this.AddTabledata(slide, _tbl, prev, item);
                    prev = item + 1;
                    sldnumber++;
                    slide = presentation.Slides[sldnumber];
                }

                AddTabledata(slide, _tbl, prev, _tbl.Rows.Count - 1);
            }
            catch (Exception ex)
            {
                CUtils.Log(ex, true);
            }
        }

        private void UpdatePresentation(PresentationEx presentation, NameValueCollection lstIndexes, int sldnumber, TableEx _tbl, TableEx _staticTableEx = null)
        {
            try
            {
                // prev is the first source row for the next page; it starts after the header row.
                var prev = 1;
                List<string> newArrayList = new List<string>();
                var slide = presentation.Slides[sldnumber];
                // Reading lstIndexes[j] returns the comma-joined values for that key. Splitting
                // and flattening them gives one entry per page across all tubes.
                for (int j = 0; j < lstIndexes.Count; j++)
                {
                    newArrayList.AddRange(lstIndexes[j].Split(','));
                }

                // Starting at 1 inserts one fewer clone than the number of pages, because the
                // existing list slide serves as the first page.
                for (int i = 1; i < newArrayList.Count; i++)
                {
                    presentation.Slides.InsertClone(sldnumber, slide);
                }

                slide = presentation.Slides[sldnumber];

                for (int j = 0; j < lstIndexes.Count; j++)
                {
                    bool firstTime = true;
                    string[] slidesToShow = lstIndexes[j].Split(',');

                    foreach (string item in slidesToShow)
                    {
                        // put the static token here.
                        if (firstTime)
                        {
                            // Only a tube's first page gets the algorithm box. Its bullet text has
                            // the trailing "\r" removed, and it is written into the template
                            // static table, which the five-argument AddTabledata copies onto the
                            // slide.
                            var algoText = string.Empty;
                            foreach (var algo in this.ModelLabTestTubes[j].Algorithms)
                            {
                                algoText = algoText + "•" + " " + this.GetAlgoDescription(algo) + "\r";
                            }
                            _staticTableEx[0, 1].TextFrame.Text = algoText.Length > 0 ? algoText.Remove(algoText.Length - 1, 1) : algoText;
                            _staticTableEx[1, 1].TextFrame.Text = ModelLabTestTubes[j].ProcessStep;
                        }


                        // Five arguments select the private overload, which also builds the
                        // product table. Passing null skips the algorithm box on continuation
                        // pages.
                        this.AddTabledata(slide, _tbl, prev, Convert.ToInt32(item), firstTime ? _staticTableEx : null);
                        prev = Convert.ToInt32(item) + 1;

                        for (int i = 0; i < slide.Shapes.Count; i++)
                        {
                            if (slide.Shapes[i] is AutoShapeEx)
                            {
                                var shape = (AutoShapeEx)slide.Shapes[i];
                                // Writes the tube number, the key of this entry, into any text
                                // shape that contains %%Index%%. This text replacement is separate
                                // from replaceTextFrameTokens.
                                if (shape.TextFrame.Text.Contains("%%Index%%"))
                                {
                                    shape.TextFrame.Text = shape.TextFrame.Text.Replace("%%Index%%", lstIndexes.GetKey(j));
                                }

                            }
                        }

                        sldnumber++;
                        slide = presentation.Slides[sldnumber];
                        firstTime = false;
                    }

                }
            }
            catch (Exception ex)
            {
                CUtils.Log(ex, true);
            }
        }

        /// <summary>
        /// Builds the six-column summary table for one page. When called with four arguments, C#
        /// picks this overload over the private one, because this one needs no default for an
        /// omitted optional parameter. The new table is taken from Shapes[2], which assumes the
        /// slide already holds exactly two other shapes.
        /// </summary>
        public void AddTabledata(Aspose.Slides.Pptx.SlideEx _slide, Aspose.Slides.Pptx.TableEx _tbl, int prev, int j)
        {
            try
            {
                if (_slide != null)
                {
                    double[] w = { 80, 130, 130, 110, 110, 110 };
                    double[] h = { 10, 10 };
                    int index = _slide.Shapes.AddTable(21, 98, w, h);
                    TableEx table = (TableEx)_slide.Shapes[2];
                    table.StylePreset = Aspose.Slides.Pptx.TableStylePresetEx.MediumStyle2Accent4;

                    // The header row is copied from row 0 of the source table, and every copied
                    // cell is set to 10 points.
                    var staticRow = _tbl.Rows[0];
                    var dynamicRow = table.Rows[0];
                    for (int i = 0; i < 6; i++)
                    {
                        dynamicRow[i].TextFrame.Text = staticRow[i].TextFrame.Text;
                        TextPortionFormat(dynamicRow, i, 10);
                    }

                    // A source with only a header means there is no tube. The five cells of row 1
                    // are merged step by step into one cell, which carries a centred message.
                    if (_tbl.Rows.Count == 1)
                    {
                        table.MergeCells(table[0, 1], table[1, 1], true);
                        table.MergeCells(table[2, 1], table[3, 1], true);
                        table.MergeCells(table[4, 1], table[5, 1], true);
                        table.MergeCells(table[1, 1], table[2, 1], true);
                        table.MergeCells(table[3, 1], table[4, 1], true);
                        table.Rows[1][0].TextFrame.Text = "There are no Laboratory Developed Test Tubes available.";
                        table.Rows[1][0].TextFrame.CenterText = true;
                        TextPortionFormat(table.Rows[1], 0, 10);
                    }
                    else
                    {
                        // Copies source rows prev to j, both included, cloning the header row for
                        // each row after the first. Source row i lands at table row i − prev + 1;
                        // for example, prev 5 and j 9 fill table rows 1 to 5. Columns 0 and 4 are
                        // centred.
                        for (int i = prev; i <= j; i++)
                        {
                            if ((i != prev))
                            {
                                table.Rows.AddClone(table.Rows[0], false);
                            }

                            staticRow = _tbl.Rows[i];
                            dynamicRow = table.Rows[i - prev + 1];

                            for (int k = 0; k < 6; k++)
                            {
                                dynamicRow[k].TextFrame.Text = staticRow[k].TextFrame.Text;

                                if (k == 0 || k == 4)
                                {
                                    dynamicRow[k].TextFrame.CenterText = true;
                                }

                                TextPortionFormat(dynamicRow, k, 10);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CUtils.Log(ex, true);
            }
        }

        /// <summary>
        /// Builds one page of the product list. When _staticTableEx is given, it first adds a 2×2
        /// algorithm box at the template box's position and then places the product table beneath
        /// it. The group markers in the first column control how cells are merged. Exceptions are
        /// logged and swallowed.
        /// </summary>
        private void AddTabledata(Aspose.Slides.Pptx.SlideEx _slide, Aspose.Slides.Pptx.TableEx _tbl, int prev, int j, Aspose.Slides.Pptx.TableEx _staticTableEx = null)
        {
            try
            {
               
                if (_staticTableEx != null)
                {
                    double[] staticw = { 140, 160 };
                    double[] statich = { 20, 20 };
                    _slide.Shapes.AddTable(_staticTableEx.X, _staticTableEx.Y, staticw, statich);
                    // The box is read from Shapes[2] right after it is added, so the slide is
                    // expected to hold two shapes before it.
                    TableEx staticTableE = (TableEx)_slide.Shapes[2];
                    staticTableE.StylePreset = Aspose.Slides.Pptx.TableStylePresetEx.MediumStyle2Accent4;

                    #region For static algo table

                    var staticRow = _staticTableEx.Rows[0];
                    var staticTRow = staticTableE.Rows[0];

                    for (int l = 0; l < 2; l++)
                    {
                        staticTRow[l].TextFrame.WrapText = true;
                        staticTRow[l].TextFrame.Text = staticRow[l].TextFrame.Text;
                        TextPortionFormat(staticTRow, l, 10);
                    }

                    // This loop runs exactly once and copies source row 1, the algorithms and the
                    // process step, at 9 points.
                    for (int i = 1; i <= 1; i++)
                    {
                        staticRow = _staticTableEx.Rows[i];
                        staticTRow = staticTableE.Rows[1];

                        for (int k = 0; k < 2; k++)
                        {
                            staticTRow[k].TextFrame.WrapText = true;
                            staticTRow[k].TextFrame.Text = staticRow[k].TextFrame.Text;
                            TextPortionFormat(staticTRow, k, 9);
                        }
                    }

                    #endregion For static algo table
                }

                if (_slide != null)
                {
                    double[] w = { 60, 80, 80, 80, 80, 80, 80, 80, 80 };
                    double[] h = { 10, 10 };
                    TableEx table = null;
                    TableEx tableDummyForEmptyRow = null;
                    int count = 1;
                    bool bdSpanningNeeded = false;
                    bool nonbdSpanningNeeded = false;
                    bool mergingForNonBD = false;
                    var regentheight = 0f;
                    var totalheight = 0f;
                    if (_staticTableEx != null)
                    {
                        // The product table starts 5 below the bottom of the algorithm box: the
                        // box's Y plus the heights of its two rows. Without a box, it starts at
                        // 50.
                        var statictbl = (float)_staticTableEx[0, 0].Height + (float)_staticTableEx[0, 1].Height + _staticTableEx.Y;
                        totalheight = statictbl;
                    }
                    _slide.Shapes.AddTable(_tbl.X, _staticTableEx != null ? totalheight + 5 : 50, w, h);
                    // When the algorithm box was added, the product table is one shape further
                    // along, at Shapes[3] instead of Shapes[2].
                    if (_staticTableEx != null)
                    {
                        table = (TableEx)_slide.Shapes[3];
                    }
                    else
                    {
                        table = (TableEx)_slide.Shapes[2];
                    }

                    table.StylePreset = Aspose.Slides.Pptx.TableStylePresetEx.MediumStyle2Accent4;

                    var staticRow = _tbl.Rows[0];
                    var dynamicRow = table.Rows[0];

                    for (int i = 0; i < 9; i++)
                    {
                        dynamicRow[i].TextFrame.Text = staticRow[i].TextFrame.Text;
                        dynamicRow[i].TextFrame.WrapText = true;
                        TextPortionFormat(dynamicRow, i, 10);
                    }

                    // Copies source rows prev to j into table rows starting at 1, and clones the
                    // header row with its formatting for each row after the first.
                    for (int i = prev; i <= j; i++)
                    {
                        if ((i != prev))
                        {
                            table.Rows.AddClone(table.Rows[0], true);
                        }

                        staticRow = _tbl.Rows[i];
                        dynamicRow = table.Rows[i - prev + 1];

                        for (int k = 0; k < 9; k++)
                        {
                            dynamicRow[k].TextFrame.Text = staticRow[k].TextFrame.Text;
                            dynamicRow[k].TextFrame.WrapText = true;
                            // A company-group marker switches on merging under the company label.
                            // A non-company marker switches to non-company merging and ends
                            // company merging.
                            if (staticRow[k].TextFrame.Text == "LANBEREX")
                            {
                                bdSpanningNeeded = true;
                            }
                            else if (staticRow[k].TextFrame.Text == "NonBD")
                            {
                                nonbdSpanningNeeded = true;
                                bdSpanningNeeded = false;
                            }
                            else if (staticRow[k].TextFrame.Text == "EmptyNonBD")
                            {
                                nonbdSpanningNeeded = false;
                                bdSpanningNeeded = false;
                                double[] wdummy = { 180 };
                                double[] hjdummy = { 30, 20 };
                                // For the empty-group marker, the last shape on the slide is taken
                                // to be the product table being filled.
                                tableDummyForEmptyRow = (TableEx)_slide.Shapes[_slide.Shapes.Count - 1];
                                if (tableDummyForEmptyRow.Rows.Count > 0)
                                {
                                    // If row 1 already holds the empty-group marker, the page has
                                    // only that summary row. The product table is replaced by a
                                    // one-column, two-row table at the top, and NonBDTable fills
                                    // it.
                                    if (tableDummyForEmptyRow.Rows[1][0].TextFrame.Text == "EmptyNonBD")
                                    {
                                        _slide.Shapes.Remove(_slide.Shapes[_slide.Shapes.Count - 1]);
                                        _slide.Shapes.AddTable(_tbl.X, totalheight == 0 ? 50 : totalheight + 5, wdummy, hjdummy);
                                        table = (TableEx)_slide.Shapes[_slide.Shapes.Count - 1];
                                        table = NonBDTable(_slide, staticRow, k);
                                        break;
                                    }

                                    // Otherwise the heights of all rows except the last are added
                                    // up, the summary row is dropped from the product table, and
                                    // the one-column table is placed just below the remaining
                                    // rows.
                                    for (int y = 0; y < table.Rows.Count - 1; y++)
                                    {
                                        regentheight = regentheight + (float)table.Rows[y].Height;
                                    }

                                    tableDummyForEmptyRow = (TableEx)_slide.Shapes[_slide.Shapes.Count - 1];

                                    tableDummyForEmptyRow.Rows.RemoveAt(tableDummyForEmptyRow.Rows.Count - 1, true);

                                    _slide.Shapes.AddTable(_tbl.X, _staticTableEx != null ? regentheight + tableDummyForEmptyRow.Y + 5 : regentheight + 50, wdummy, hjdummy);
                                    table = NonBDTable(_slide, staticRow, k);
                                }
                            }

                            TextPortionFormat(dynamicRow, k, 10);
                        }

                        // Company rows: column 0 is merged from row 1 down to the current row, and
                        // the merged cell is labelled.
                        if (bdSpanningNeeded)
                        {
                            table.MergeCells(table[0, 1], table[0, count], true);
                            table[0, count].TextFrame.Text = "LANBEREX Reagents";
                            table[0, count].TextFrame.WrapText = true;
                            nonbdSpanningNeeded = false;
                        }

                        // Non-company rows: the first one is only labelled, and each later one is
                        // merged with the cell above. If a merge throws, the label moves to row 1
                        // and column 0 is merged from row 1 to the current row.
                        if (nonbdSpanningNeeded)
                        {
                            try
                            {
                                if (!mergingForNonBD)
                                {
                                    mergingForNonBD = true;
                                }
                                else
                                {
                                    table.MergeCells(table[0, count - 1], table[0, count], false);
                                }

                                table[0, count].TextFrame.Text = "Non-LANBEREX Reagents";
                                table[0, count].TextFrame.WrapText = true;
                            }
                            catch (Exception)
                            {
                                table[0, 1].TextFrame.Text = string.Empty;
                                table[0, 1].TextFrame.Text = "Non-LANBEREX Reagents";
                                table[0, 1].TextFrame.WrapText = true;
                                table.MergeCells(table[0, 1], table[0, count], false);
                            }
                        }

                        // count tracks the table row just written, which is row 1 for the first
                        // copied source row.
                        count++;
                    }
                }
            }
            catch (Exception ex)
            {
                CUtils.Log(ex, true);
            }
        }

        /// <summary>
        /// Fills the one-column table that was just added as the slide's last shape. Row 0 gets a
        /// two-line label, and row 1 gets the total-cost label followed by the amount from column k
        /// + 1 of the source row, which holds the total cost written during list filling.
        /// </summary>
        private static TableEx NonBDTable(Aspose.Slides.Pptx.SlideEx _slide, CellExCollection csx, int k)
        {
            TableEx tableDummyForNonBD = (TableEx)_slide.Shapes[_slide.Shapes.Count - 1];
            tableDummyForNonBD.StylePreset = Aspose.Slides.Pptx.TableStylePresetEx.MediumStyle2Accent4;
            var amountNonBD = csx[k + 1].TextFrame.Text;
            string regularNonBd = string.Format("{0}", "Non LANBEREX Reagents") + "\r" + string.Format("{0}", "Total Price / Test");
            tableDummyForNonBD[0, 0].TextFrame.Text = regularNonBd;
            tableDummyForNonBD[0, 1].TextFrame.Text = "Total Non-LANBEREX Reagent Cost" + " " + amountNonBD;

            // Only cells in column 0 are resized to 10 points, because the table has only that
            // column.
            for (int y = 0; y < tableDummyForNonBD.Rows.Count; y++)
            {
                TextPortionFormat(tableDummyForNonBD.Rows[y], 0, 10);
            }

            return tableDummyForNonBD;
        }

        /// <summary>
        /// Slide.SlideNumber is 1-based, so 1 is subtracted. A return of 0 means either the first
        /// slide or no match; callers cannot tell these apart.
        /// </summary>
        private int GetSlideNumber(string slideText, PresentationEx presentation)
        {
            // look through presentation for first slide with text, if found return index else return 0
            foreach (Aspose.Slides.Pptx.SlideEx sld in presentation.Slides)
            {
                if ((sld.NotesSlide != null) && (sld.NotesSlide.NotesTextFrame != null)
                     && (CLibraryUtils.ForceString(sld.NotesSlide.NotesTextFrame.Text) == slideText))
                    return sld.SlideNumber - 1;
            }

            return 0;
        }

        /// <summary>
        /// Sets the font height on every existing portion of cell k. It has to be called after the
        /// text is set, because portions created later are not affected.
        /// </summary>
        private static void TextPortionFormat(Aspose.Slides.Pptx.CellExCollection c, int k, int fontSize)
        {
            foreach (Aspose.Slides.Pptx.ParagraphEx paragraph in c[k].TextFrame.Paragraphs)
            {
                foreach (Aspose.Slides.Pptx.PortionEx portion in paragraph.Portions)
                {
                    portion.PortionFormat.FontHeight = fontSize;
                }
            }
        }

        /// <summary>
        /// The dictionary is rebuilt on every call and keyed by the enum's name. An algorithm value
        /// outside these four throws KeyNotFoundException.
        /// </summary>
        public string GetAlgoDescription(enCEAlgorithm1010 algo)
        {

            Dictionary<string, string> _dicAlgo = new Dictionary<string, string> {
                        {enCEAlgorithm1010.AcuteLeukemia.ToString(), "Acute Leukemia"},
                        { enCEAlgorithm1010.ChronicLymphoid.ToString(), "Chronic Lymphoid"},
                        { enCEAlgorithm1010.PlasmaCell.ToString(), "Plasma Cell" },
                        { enCEAlgorithm1010.SmallCell.ToString(), "Suspicion of Lymphoma in small cell number sample" }

                    };
            return _dicAlgo[algo.ToString()];
        }

        /// <summary>
        /// Tokens are found within a single text portion. A token split across two portions, for
        /// example by a formatting change in its middle, is not matched and stays in the output as
        /// it is.
        /// </summary>
        private void replaceTextFrameTokens(Aspose.Slides.Pptx.TextFrameEx txt)
        {
            if (txt != null)
            {
                if (m_reportToken == null)
                {
                    string pattern = Regex.Escape("%%") + "[^%]+" + Regex.Escape("%%");
                    m_reportToken = new Regex(pattern, RegexOptions.Compiled | RegexOptions.IgnoreCase);
                }

                foreach (Aspose.Slides.Pptx.ParagraphEx para in txt.Paragraphs)
                {
                    foreach (Aspose.Slides.Pptx.PortionEx portion in para.Portions)
                    {
                        // Only portions containing "%%" are rewritten. Each match is looked up
                        // with its delimiters, such as "%%DATE%%", and the portion's text is
                        // replaced with the result of ReplaceToks.
                        if (portion.Text.Contains("%%"))
                        {
                            string input = CLibraryUtils.ForceString(portion.Text);
                            MatchCollection matches = m_reportToken.Matches(input);

                            NameValueCollection repMapping = new NameValueCollection();
                            if (matches != null)
                            {
                                foreach (Match m in matches)
                                    repMapping.Add(m.Value, GetReportField(m.Value));
                            }

                            // replace tokens with values
                            portion.Text = Welravia.Web.Utils.CUtils.ReplaceToks(input, repMapping);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The anchor is added to removedList even when the image step fails or finds no chart ID.
        /// The placeholder shape is therefore always removed, sometimes with no picture in its
        /// place.
        /// </summary>
        private void replaceChartImage(Aspose.Slides.Pptx.PresentationEx presentation, Aspose.Slides.Pptx.SlideEx slide, Aspose.Slides.Pptx.ShapeEx anchor, ref List<ShapeEx> removedList)
        {
            // this is an autoshape for an image... locate image is presentation, add it to spot, remove autoshape (later)

            string altText = CLibraryUtils.ForceString(anchor.AlternativeText);
            try
            {
                // Removes every "%" from the alternative text and splits it on "|". For example,
                // "%%CHART|12%%" becomes "CHART|12", which gives chart ID "12" and the lookup key
                // "ChartID_12".
                string[] parts = altText.Replace("%", "").Split(new string[] { "|" }, StringSplitOptions.None);
                string chartId = parts.Length > 1 ? parts[1] : null;

                if (CLibraryUtils.ForceString(chartId) != "")
                {
                    chartId = string.Format("ChartID_{0}", chartId);
                    // A missing key in ChartFileLookup or an unreadable file throws here. The
                    // catch below logs the error, and no picture is added.
                    using (System.Drawing.Image chartImg = System.Drawing.Image.FromFile(ChartFileLookup[chartId]))
                    {
                        Aspose.Slides.Pptx.ImageEx img = presentation.Images.AddImage(chartImg);
                        // The picture frame takes the anchor's position and size and gets no
                        // outline fill.
                        int index = slide.Shapes.AddPictureFrame(Aspose.Slides.Pptx.ShapeTypeEx.Rectangle, anchor.X, anchor.Y, anchor.Width, anchor.Height, img);
                        Aspose.Slides.Pptx.PictureFrameEx pictureFrameNew = ((Aspose.Slides.Pptx.PictureFrameEx)(slide.Shapes[index]));
                        pictureFrameNew.LineFormat.FillFormat.FillType = Aspose.Slides.Pptx.FillTypeEx.NoFill;
                    }
                }
            }
            catch (Exception ex)
            {
                CUtils.Log(ex, true);
            }

            removedList.Add(anchor);
        }

        #endregion Build the Presentation
    }
}
