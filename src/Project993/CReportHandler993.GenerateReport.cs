/*
 * Builds a PowerPoint or PDF export from a slide template. GenerateReport works out the file name
 * and paths, and for the WorkflowFinancial template type it calls exportReport. exportReport reads
 * the user's JSON selection from the report fields and saves it as an export option record tagged
 * with a fresh ExportID, so scenario and participant queries can filter by that ID. It then loads
 * the hospital and scenarios, works out participant counts and simple-mode section durations, sets
 * table colors, fills the title slide, calls the layout and financial slide builders and saves the
 * file. The export option record is deleted in a finally block whenever it carries an ExportID,
 * whether or not the build succeeded. The lazy getters return empty objects instead of null, so
 * the slide code can read them without null checks.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Text;

using Project993.Business.Entities;
using Project993.Service.Client;
using Welravia.Library.Utils;
using Welravia.Web.Utils;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using Aspose.Slides;
using Aspose.Slides.Pptx;
using Aspose.Slides.Export;
using Aspose.Slides.Ppt;
using System.Drawing;


namespace Project993
{
    [Serializable]
    public partial class CReportHandler993 : CReportHandlerBase
    {
        #region Constructors
        /// <summary>
        /// Each new handler registers the slide library license before any presentation is opened,
        /// and turns on the workflow layout legend by default.
        /// </summary>
        public CReportHandler993()
        {
            CReportHandler993.SetLicensePPT();

            IncludeWorkflowLayoutLegend = true;
        }


        public static void SetLicensePPT()
        {

            Aspose.Slides.License license = new Aspose.Slides.License();
            // The path is built by plain string concatenation, so FilePathBase must already end
            // with a directory separator.
            license.SetLicense(CAppManager.FilePathBase + @"license\Aspose.Slides.lic");

        }


        #endregion

        #region Properties
        //Template constants exposed from javascript
        public enCExportTemplateType993 ExportTemplateType
        {
            get 
            { 
                // A missing or unrecognised field value falls back to None, and GenerateReport
                // then builds no file.
                enCExportTemplateType993 eCExportTemplateType993 = CUtils.ForceValidEnumValue<enCExportTemplateType993>(GetReportField("ExportTemplateType"), enCExportTemplateType993.None);
                return eCExportTemplateType993;
            }
        }

        //Report constants exposed from javascript
        public enCReportExportType ReportFormat
        {
            get 
            { 
                // Falls back to PPT when the field is missing or invalid; a PPT format is saved
                // with a .pptx extension.
                enCReportExportType eCReportExportType = CUtils.ForceValidEnumValue<enCReportExportType>(GetReportField("ReportFormat"), enCReportExportType.PPT);
                return eCReportExportType;
            }
        }

        public CProjectHandler993 ProjectHandler
        {
            // A direct cast, so it throws InvalidCastException if the application-wide handler is
            // of any other type.
            get { return (CProjectHandler993)CAppManager.ProjectHandler; }
        }

        public bool IncludeWorkflowLayoutLegend { get; set; }

        #endregion

        #region Private Properties
        //properties from user's selection
        private CEUserExportOption993 ExportOption { get; set; }

        private CEHospital993 m_exportHospital;
        private CEHospital993 ExportHospital
        {
            // Returns an empty hospital when none was loaded, so the title slide can still read
            // Name when the export has no HospitalID.
            get { if (m_exportHospital == null) m_exportHospital = new CEHospital993(); return m_exportHospital; }
            set { m_exportHospital = value; }
        }

        private CEScenario993s m_exportScenarios;
        private CEScenario993s ExportScenarios
        {
            // Returns an empty collection when unset, so Count and FirstOrDefault are safe before
            // scenarios are loaded.
            get { if (m_exportScenarios == null) m_exportScenarios = new CEScenario993s(); return m_exportScenarios; }
            set { m_exportScenarios = value; }
        }

        /// <summary>
        /// Holds 0 when no mode was chosen; any other value is matched against WorkflowModeID when
        /// the title slide's "Analysis Type" row is built.
        /// </summary>
        public int ExportMultipleScenarioWorkflowModeType { get; set; }

		//used for simple mode single run only
        public Dictionary<int, decimal> ExportLookupSimpleModeSectionDuration { get; set; }

        private CEScenarioWorkflowSummary993[] m_exportCompScenarioSummaries;
        private CEScenarioWorkflowSummary993[] ExportCompScenarioSummaries
        {
            // If deserialising the report field yields null, this getter puts an empty array in
            // its place.
            get { if (m_exportCompScenarioSummaries == null) m_exportCompScenarioSummaries = new CEScenarioWorkflowSummary993[] {}; return m_exportCompScenarioSummaries; }
            set { m_exportCompScenarioSummaries = value; }
        }

        private int ExportNumParticipantsInvolved { get; set; }
        private int ExportCompNumParticipantsInvolved { get; set; }

        private NameValueCollection m_textTokens;
        private NameValueCollection TextTokens
        {
            get
            {
                // The token list is built on first read and cached for the handler's lifetime, so
                // participant names are fixed at that moment.
                if (m_textTokens == null)
                {
                    m_textTokens = new NameValueCollection();

                    // Joins participant names with a comma and a space, e.g. "Nurse, Lab" for two
                    // participants.
                    m_textTokens.Add("%%PARTICIPANTS%%", string.Join(", ", ProjectHandler.WorkflowParticipants.Select(o => o.Name).ToArray()));
                    

                }
                return m_textTokens;
            }
        }


        /// <summary>
        /// True only for a workflow analysis that is not "all scenarios" and matched at most one
        /// scenario.
        /// </summary>
        public bool IsSingleAnalysis { get; set; }

        /// <summary>
        /// Inline footnotes are used for PPT output only; PDF output gets them out of line.
        /// </summary>
        public bool IsInlineFootnotes { get; set; }

        public Color TableDividerRow { get; set; }

        public Color TableDividerInlineRow { get; set; }

        public Color TableDividerRowTextColor { get; set; }

        public Color TableRowEven { get; set; }

        public Color TableRowOdd { get; set; }

        public Color TextSecondaryColor { get; set; }

        public Color WorkflowLegendTextColor { get; set; }

        public Color WorkflowLegendSectionTextColor { get; set; }

        #endregion


        #region Protected Methods
        /// <summary>
        /// The output format comes from ReportFormat, not from the reportType argument.
        /// </summary>
        protected override CExportResult GenerateReport(enCReportExportType reportType)
        {
            CExportResult result = new CExportResult();

            string exportReportFileName = GetExportReportFileName();


            // The relative path is under the user's export URL suffix; the full path is the
            // file-system location that exportReport writes to.
            string relativeExportPath = UserExportPathSuffix + exportReportFileName;
            string fullExportPath = UserExportPathBase + exportReportFileName;

            // Only the WorkflowFinancial template produces a file; for any other type Success is
            // left as the result's default and no path is set here.
            if (ExportTemplateType == enCExportTemplateType993.WorkflowFinancial)
            {
                exportReport(exportReportFileName); //add serial number to filename here

                // The extension added here must match the one exportReport appends when it saves,
                // or the returned path would point to a file that does not exist.
                if (ReportFormat == enCReportExportType.PDF)
                {
                    fullExportPath += ".pdf";
                    relativeExportPath += ".pdf";
                }
                else
                {
                    fullExportPath += ".pptx";
                    relativeExportPath += ".pptx";
                }

                result.Success = true;
                result.ExportDownloadPath = fullExportPath;
            }

            // For website exports only the bare file name is returned. Otherwise the relative path
            // replaces the full path set above.
            if (IsExportWebsitePath == enCETriState.Yes)
            {
                result.ExportDownloadPath = Path.GetFileName(result.ExportDownloadPath);
                result.IsFilePathExport = false;
            }
            else
            {
                result.ExportDownloadPath = relativeExportPath;
            }

            result.IsPrint = IsPrint == enCETriState.Yes;

            return result;
        }



        #endregion

        #region Main Methods
        /// <summary>
        /// Runs the whole build in order: selection, saved export record, data loading, colors,
        /// slides, save. The temporary export record is removed in finally.
        /// </summary>
        private CEUserExportOption993 exportReport(string exportFileName)
        {
            try
            {
                string exportSelectionJSON = GetReportField("ExportSelectionJSON", "");
                // An empty field, or JSON that deserialises to null, leaves a new default option
                // in place.
                if (exportSelectionJSON != "")
                {
                    ExportOption = JsonConvert.DeserializeObject<CEUserExportOption993>(exportSelectionJSON);
                }

                if (ExportOption == null)
                {
                    ExportOption = new CEUserExportOption993();
                }

                // A new GUID on every run tags the saved record, so the scenario query below
                // returns only the scenarios linked to this export.
                ExportOption.ExportID = Guid.NewGuid().ToString(); 
                ExportOption.UserID = (int)this.AuthUserID;
                ExportOption.IsProcessed = false;

                // When no hospital was chosen but exactly one workflow scenario was, the hospital
                // is taken from that scenario. For example, HospitalID null with one scenario of
                // HospitalID 7 gives HospitalID 7.
                if (CLibraryUtils.ForceInt(ExportOption.HospitalID, 0) == 0 && ExportOption.IsWorkflowAnalysis() && !ExportOption.IsAllScenario && ExportOption.ExportScenarios != null && ExportOption.ExportScenarios.Length == 1)
                {
                    CEScenario993 hospitalIDCheckScenario = CSCScenario993.Instance().GetByPrimaryKey(ExportOption.ExportScenarios.First().ScenarioID);
                    if (hospitalIDCheckScenario != null && hospitalIDCheckScenario.ScenarioID != 0)
                    {
                        ExportOption.HospitalID = hospitalIDCheckScenario.HospitalID;
                    }
                }
               
                // The saved record replaces the local option, so later code works with what the
                // save returned.
                ExportOption = CSCUserExportOption993.Instance().Save(CAppManager.AppSettings, ExportOption, "save", true);

                if (!Directory.Exists(UserExportPathBase))
                {
                    CUtils.CreateDirectory(UserExportPathBase);
                }



                // An empty field is passed straight to the deserialiser; a null result is covered
                // by the getter's empty-array fallback.
                ExportCompScenarioSummaries = JsonConvert.DeserializeObject<CEScenarioWorkflowSummary993[]>(GetReportField("ExportCompScenarioSummaryList", ""));


                // ForceInt treats a null HospitalID as 0, so the lookup runs only for a real ID.
                if (CLibraryUtils.ForceInt(ExportOption.HospitalID, 0) != 0)
                {
                    ExportHospital = CSCHospital993.Instance().GetByPrimaryKey(ExportOption.HospitalID.Value);
                }
				//get all scenarios

                ExportScenarios = CSCScenario993.Instance().GetByForeignKey(0, 0, 0, 0, 0, null,
                ws993.FILTER_DATE_NOT_AVAILABLE, ws993.FILTER_DATE_NOT_AVAILABLE,
                -1, ExportOption.ExportID,
                ExportOption.IsWorkflowAnalysis() ? -1 : 1,
                0, 0, enColScenario993.ScenarioID | enColScenario993.Name  | enColScenario993.DepartmentID  | enColScenario993.HospitalID  | enColScenario993.BaseTemplateID | enColScenario993.BaseTemplateName  | enColScenario993.ELST | enColScenario993.EST  | enColScenario993.ExportID, true, 0, 0);
                //see orderby in CESpEnScenario993UDP_Ex001.sql used for getting all scenario order

               


                IsSingleAnalysis = ExportOption.IsWorkflowAnalysis() && !ExportOption.IsAllScenario && ExportScenarios.Count <= 1;

                // These are reset on every run, so values from an earlier export on the same
                // handler do not carry over.
                ExportNumParticipantsInvolved = 0;
                ExportCompNumParticipantsInvolved = 0;
                ExportMultipleScenarioWorkflowModeType = 0;

                if (ExportOption.IsWorkflowAnalysis())
                {
                    if (IsSingleAnalysis)
                    {
                        ExportNumParticipantsInvolved = 0;

                    }
                    else
                    {
                        // For several scenarios, the total number of participants involved is
                        // queried by the ExportID saved above.
                        ExportNumParticipantsInvolved = CSCProject993.Instance().GetScenarioWorkflowTotalParticipantsInvolved(0, ExportOption.ExportID);
                    }

                    if (ProjectHandler.WorkflowCompScenario.WorkflowParticipantBreakdown != null && ProjectHandler.WorkflowCompScenario.WorkflowParticipantBreakdown.Any())
                    {

                        // The comparison total is the sum of NumInvolved across the comparison
                        // scenario's participant breakdown, e.g. 3 + 5 gives 8.
                        ExportCompNumParticipantsInvolved = ProjectHandler.WorkflowCompScenario.WorkflowParticipantBreakdown.Sum(o => o.NumInvolved);

                    }
                    ExportMultipleScenarioWorkflowModeType = CLibraryUtils.ForceInt(GetReportField("ExportMultipleScenarioWorkflowModeType"),0);

                    // Always a new, empty dictionary here; it is filled only for a single
                    // analysis.
                    ExportLookupSimpleModeSectionDuration = new Dictionary<int, decimal>();

                    if (IsSingleAnalysis)
                    {
                        string exportSimpleModeSectionSummary = GetReportField("ExportSimpleModeSectionSummary", "");
                        if (exportSimpleModeSectionSummary != "")
                        {
                            // The summary is a JSON object keyed "Section_{SectionID}". For
                            // example, {"Section_3": 12.5} adds SectionID 3 with a duration of
                            // 12.5. Sections with no key or a null value are skipped.
                            JObject obj = JObject.Parse(exportSimpleModeSectionSummary);
                            if (obj != null)
                            {
                                CEWorkflowSection993s sections = ProjectHandler.WorkflowSections;
                                foreach (CEWorkflowSection993 so in sections)
                                {
                                    JToken jSectionValue = null;
                                    if (obj.TryGetValue(string.Format("Section_{0}", so.SectionID), out jSectionValue))
                                    {
                                        decimal? durationValue = jSectionValue.Value<decimal?>();
                                        if (durationValue.HasValue && durationValue.HasValue)
                                        {
                                            // Dictionary.Add throws if the same SectionID appears
                                            // twice in WorkflowSections.
                                            ExportLookupSimpleModeSectionDuration.Add(so.SectionID, durationValue.Value);
                                        }
                                    }

                                }
                            }
                        }
                    }
                }

               
               
                // Styling is set here, before any slide builder runs, so those builders see these
                // values.
                IsInlineFootnotes = ReportFormat == enCReportExportType.PPT; //inline and not inline
                TableDividerRow = ColorTranslator.FromHtml("#E0E0E0");
                TableDividerInlineRow = ColorTranslator.FromHtml("#F0F0F0");
                TableDividerRowTextColor = ColorTranslator.FromHtml("#9c0058");
                TableRowEven = ColorTranslator.FromHtml("#FFFFFF");
                TableRowOdd = ColorTranslator.FromHtml("#FAFAFA");
                TextSecondaryColor = Color.FromArgb(145,18,92);
                WorkflowLegendTextColor = ColorTranslator.FromHtml("#666666");
                WorkflowLegendSectionTextColor = ColorTranslator.FromHtml("#8AA0C4");

                // The template holds two pattern slides at the front that are used only as sources
                // for the generated slides.
                PresentationEx pres = new PresentationEx(GetTemplateFilePath("Template_Report", ".ppt"));
                {
                    // Both template slides are captured before removal. After the first
                    // RemoveAt(0) the second slide moves to index 0, so two RemoveAt(0) calls
                    // remove both.
                    var defaultTemplateLayoutSlide = pres.Slides[0].LayoutSlide;

                    var pptlayoutSlide = pres.Slides[1]; //base copy for top level, default slide template

                    //remove the 2 template slides..
                    pres.Slides.RemoveAt(0);
                    pres.Slides.RemoveAt(0);

                    // The title slide is filled first, then the layout slides, then the financial
                    // slides; slides added later follow the title slide.
                    configureTitleSlide(pres);

                    configureWorkflowLayoutSlides(pres, defaultTemplateLayoutSlide, pptlayoutSlide);

                    configureFinancialImpactSlides(pres);
                    

                   

                   



                    // The extension chosen here mirrors the one GenerateReport adds to the
                    // returned path.
                    pres.Save(UserExportPathBase + exportFileName + (ReportFormat == enCReportExportType.PDF ? ".pdf" : ".pptx"), ReportFormat == enCReportExportType.PDF ? SaveFormat.Pdf : SaveFormat.Pptx);


                }

            }
            catch (Exception exception)
            {
                // The error is logged and rethrown with its original stack, and the finally block
                // still runs.
                CUtils.Log(exception);
                throw;
            }
            finally
            {
                // Delete errors are logged and swallowed, so a cleanup failure cannot hide an
                // exception from the build.
                try
                {
                    if (ExportOption != null && ExportOption.ExportID.ForceString() != "")
                    {
                        CSCUserExportOption993.Instance().Delete(CAppManager.AppSettings, ExportOption);
                    }
                }
                catch (Exception exx)
                {
                    CUtils.Log(exx);
                }
            }

            // The option is returned after its record has been deleted, but the object still holds
            // the saved values.
            return ExportOption;
        }



        /// <summary>
        /// Fills the title slide's heading and its detail table. Rows are collected first as
        /// label/value pairs and then written into the template table.
        /// </summary>
        private void configureTitleSlide(PresentationEx pres)
        {
            var titleslide = findSlideByID(pres, "%%SLIDE_TITLE%%");

            string title = "";
            // AnalysisTypeID 1 and 2 pick the two titles; any other value leaves the title empty.
            switch (ExportOption.AnalysisTypeID)
            {
                case 1:
                    title = "Report on Patient Testing Workflow";
                    break;
                case 2:
                    title = "Report on Financial Impact Analysis";
                    break;
            }



            setTextFrameValue(titleslide.FindShapeByAltText("%%TITLE%%"), title);

            //detail table, outside actual report

            var table = (TableEx)titleslide.FindShapeByAltText("%%TABLE_EXPORT_DETAIL%%");

            CTableTemplateRows tableRows = new CTableTemplateRows();

            //generate rows bases on properties


            CTableTemplateRow row = null;

            // The hospital row always comes first; without a hospital it shows the empty
            // hospital's Name.
            row = new CTableTemplateRow();
            row.Cells.AddRange(new string[] { "Hospital", ExportHospital.Name });
            tableRows.Add(row);

            if (ExportOption.IsWorkflowAnalysis())
            {
                if (IsSingleAnalysis)
                {
                    // Falls back to an empty scenario when none matched, so the rows still render
                    // with empty values.
                    CEScenario993 singleAnalysis = ExportScenarios.FirstOrDefault() ?? new CEScenario993();

                    row = new CTableTemplateRow();
                    row.Cells.AddRange(new string[] { "Department", singleAnalysis.DepartmentIDName.ForceString() });
                    tableRows.Add(row);

                    row = new CTableTemplateRow();
                    row.Cells.AddRange(new string[] { "Analysis Name", singleAnalysis.Name.ForceString() });
                    tableRows.Add(row);

                    // The "Analysis Type" row is added only when the scenario has a non-zero base
                    // template.
                    if ((singleAnalysis.BaseTemplateID ?? 0) != 0)
                    {
                        int _templateID = singleAnalysis.BaseTemplateID.Value;

                        // The workflow mode record is looked up with the ScenarioID as its key; a
                        // missing record becomes an empty one, so its mode name is empty.
                        CEScenarioWorkflowMode993 wScenarioMode = CSCScenarioWorkflowMode993.Instance().GetByPrimaryKey(singleAnalysis.ScenarioID);
                        if (wScenarioMode == null)
                        {
                            wScenarioMode = new CEScenarioWorkflowMode993();
                        }

                        CEWorkflowTemplate993 workflowTemplateSelected = ProjectHandler.WorkflowTemplates.Where(o => o.TemplateID == _templateID).FirstOrDefault();
                        string templateName = workflowTemplateSelected.Name.ForceString();
                        // A template that is not visible is shown as "Create New Analysis" rather
                        // than by its name.
                        if (workflowTemplateSelected.IsVisible == false)
                        {
                            templateName = "Create New Analysis";
                        }

                        row = new CTableTemplateRow();
                        row.Cells.AddRange(new string[] { "Analysis Type", string.Format("{0} Mode: {1}", wScenarioMode.WorkflowModeIDName.ForceString(), templateName) });
                        tableRows.Add(row);
                    }

                   

                }
                else
                {
                    StringBuilder sbAnalysisIncluded = new StringBuilder();

                    if (ExportOption.IsAllScenario)
                    {
                        sbAnalysisIncluded.Append("All");
                    }
                    else
                    {
                        // Scenario names are joined with ", ", e.g. "A, B, C" for three scenarios.
                        for (int i = 0; i < ExportScenarios.Count; i++)
                        {
                            CEScenario993 scenarioSingle = ExportScenarios[i];

                            sbAnalysisIncluded.Append((i > 0 ? ", " : "") + scenarioSingle.Name);
                        }
                    }

                    row = new CTableTemplateRow();
                    row.Cells.AddRange(new string[] { "Analyses Included", sbAnalysisIncluded.ToString() });
                    tableRows.Add(row);

                    string templateName = "";
                    if (ExportOption.IsAllScenario)
                    {
                        // Two modes give "X & Y Mode". Any other count is comma-joined, with
                        // "Modes" for more than one: three modes give "X, Y, Z Modes", one gives
                        // "X Mode".
                        if (ProjectHandler.WorkflowModes.Count == 2)
                        {
                            templateName = string.Format("{0} & {1} Mode", ProjectHandler.WorkflowModes[0].Name, ProjectHandler.WorkflowModes[1].Name);

                        }
                        else
                        {

                            templateName = string.Join(", ", ProjectHandler.WorkflowModes.Select(o => o.Name).ToArray()) + " Mode" + (ProjectHandler.WorkflowModes.Count > 1 ? "s" : "");
                        }

                    }
                    else if (ExportMultipleScenarioWorkflowModeType != 0)
                    {
                        CEWorkflowMode993 ModeSelected = ProjectHandler.WorkflowModes.Where(o => o.WorkflowModeID == ExportMultipleScenarioWorkflowModeType).FirstOrDefault();
                        if (ModeSelected != null && ModeSelected.WorkflowModeID != 0)
                        {
                            templateName = string.Format("{0} Mode: Many Analyses", ModeSelected.Name);
                        }
                        else
                        {
                            templateName = "Many Analyses";
                        }
              

                    }


                    row = new CTableTemplateRow();
                    row.Cells.AddRange(new string[] { "Analysis Type", templateName });
                    tableRows.Add(row);
     

                }
            }
            else
            {
                // Analyses that are not workflow analyses show the first scenario's name.
                CEScenario993 singleAnalysis = ExportScenarios.FirstOrDefault() ?? new CEScenario993();

                row = new CTableTemplateRow();
                row.Cells.AddRange(new string[] { "Analysis Name", singleAnalysis.Name.ForceString() });
                tableRows.Add(row);


                switch (ExportOption.AnalysisTypeID)
                {
                    // For AnalysisTypeID 2 the contract term is shown from the IYearsContract1
                    // field, e.g. "5 years".
                    case 2:
                        row = new CTableTemplateRow();
                        row.Cells.AddRange(new string[] { "Term of Contract", GetReportField("IYearsContract1").ForceString() + " years" });
                        tableRows.Add(row);
 
                        break;
                }


            }




            // The generation date is always the last row, written as a full month name, e.g.
            // "March 04, 2024".
            row = new CTableTemplateRow();
            row.Cells.AddRange(new string[] { "Report Generated", DateTime.Now.ToString("MMMM dd, yyyy") });
            tableRows.Add(row);






            var rows = table.Rows;

            int rowCount = rows.Count;

            bool alt = false;
            for (int i = 0; i < tableRows.Count; i++)
            {
                var tableRow = tableRows[i];


                // When there are more data rows than template rows, row 1 is cloned and appended.
                // This needs at least two rows in the template table and keeps row 1's styling for
                // the added rows.
                if (i >= rowCount)
                {
                    rows.AddClone(rows[1], false);
                }



                var rx = rows[i];


                // Row 0 keeps the template's own background. From row 1 on, backgrounds alternate
                // starting with alt = false: rows 1 and 3 get false and row 2 gets true.
                if (i > 0)
                {
                    setRowCellBackground(rx, alt);

                    alt = !alt;
                }

                // Only the first two cells of each table row are written, taking the label and
                // value in that order.
                setTextFrameValue(rx[0].TextFrame, tableRow.Cells[0]);
                setTextFrameValue(rx[1].TextFrame, tableRow.Cells[1]);

            }







        }

    }
        #endregion



}
