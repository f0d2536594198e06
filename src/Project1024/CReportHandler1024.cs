/*
 * Builds a PowerPoint or PDF report from a template presentation using Aspose.Slides.
 * GenerateReport picks the format and output path, loads the model's translations and hands off to
 * exportModelReportV2. That method opens the template, sets aside slides whose notes mark them as
 * templates, drops slides of unselected screens and inserts divider slides cloned from a template.
 * It also fills the budget-impact chart slots and spreads the references list over as many slides
 * as needed. Each kept slide goes through replaceSlideTokens, which swaps %%TOKEN%% text for
 * report fields or translations and turns %%CHART anchors into pictures; getPortionHtmlFromText
 * splits translated text into bold, italic and registered-mark portions. Slide notes carry the
 * control markup and are blanked before saving.
 */
using Aspose.Slides.Charts;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Text.RegularExpressions;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;
using System.Drawing;
using System.Linq;
using Aspose.Slides;
using Project1024.Business.Entities;
using Aspose.Slides.Export;
using AsposePortion = Aspose.Slides.Portion;
using Table = Aspose.Slides.Table;
using Aspose.Slides.Util;
using Welravia.Library.Utils;
using Welravia.Web.Utils;
using Project895.Business.Entities;
using Project947.Business.Entities;
using Project932.Business.Entities;
using SpreadsheetGear.Charts;

namespace Project1024
{
    /// <summary>
    /// Report handler whose state lasts for one export: lazily built regexes, caches of selected
    /// screens and references, and the template slides found while exporting. Each cache reflects
    /// the report fields as they were when it was first filled.
    /// </summary>
    [Serializable]
    public class CReportHandler1024 : CReportHandlerBase
    {
        /// <summary>
        /// Registered mark; getPortionHtmlFromText splits text around it and renders each
        /// occurrence smaller and raised.
        /// </summary>
        protected const string SYMBOL_REGISTERED = "®";

        protected const bool IS_DEBUG_REPORT_FIELDS = false;

        /// <summary>
        /// The email and web patterns are combined into one alternation to find link ranges in the
        /// references text; the email pattern alone then tells whether a match needs a mailto
        /// prefix.
        /// </summary>
        private const string PATTERN_EMAIL_ADDRESS = @"[\w-\.]+@(?:[\w-]+\.)+[\w-]{2,4}";
        private const string PATTERN_WEB_ADDRESS = @"\b(?:https?://|www\.)\S+\b";
        /// <summary>
        /// Token prefixes that plain substitution skips; replaceTextFrameTokensV2 resolves them in
        /// a second pass because their translations carry bold, italic or value markup that must
        /// become separate portions. A token such as %%TOK_VALUE_LANG_X%% does not start with
        /// %%TOK_LANG_, so the two prefixes never collide.
        /// </summary>
        private const string PREFIX_CUSTOM_TOKEN = "%%TOK_LANG_";
        private const string PREFIX_CUSTOM_TOKEN_VALUE_PLACEHOLDER = "%%TOK_VALUE_LANG_";

        /// <summary>
        /// Backing field for a lazily compiled regex property below; each one is built on first
        /// read and reused for the handler's lifetime.
        /// </summary>
        private Regex m_reportToken;

        private Regex m_reportLangTagBold;

        private Regex m_reportLangTagItalic;

        private Regex m_reportLangTagRegisteredSymbol;

        /// <summary>
        /// Null until ColorSecondary is first read.
        /// </summary>
        private Color? m_exportSecondaryColor = null;

        /// <summary>
        /// Slides whose notes begin with %%TEMPLATE_. exportModelReportV2 fills it,
        /// getTemplateSlide searches it for clone sources, and its slides are removed from the
        /// output before saving.
        /// </summary>
        private List<Slide> m_templateSlides;

        /// <summary>
        /// Cache of screen IDs from the SelectedScreens field; IsExportModelScreenSelected builds
        /// it once per instance.
        /// </summary>
        private Dictionary<int, bool> m_exportSelectedScreens;

        /// <summary>
        /// Cache of reference key to reference text; LookupModelReference builds it once.
        /// </summary>
        private Dictionary<string, string> m_lookupModelReference;

        /// <summary>
        /// Translation table for LanguageVersion. GenerateReport assigns it before any slide work;
        /// while it is null, getTranslation returns its default without logging.
        /// </summary>
        public Dictionary<string, string> LanguageTranslations { get; set; }

        /// <summary>
        /// Matches %%START_BOLD%%...%%END_BOLD%% lazily. For 'a %%START_BOLD%%x%%END_BOLD%% b
        /// %%START_BOLD%%y%%END_BOLD%%' it yields two matches, with group 1 'x' and 'y', instead of
        /// one match spanning both.
        /// </summary>
        public Regex PatternLangTagBold
        {
            get
            {
                if (m_reportLangTagBold == null)
                {
                    m_reportLangTagBold = new Regex(
                            (Regex.Escape("%%START_BOLD%%") + "(.+?)" + Regex.Escape("%%END_BOLD%%")),
                            RegexOptions.Compiled | RegexOptions.IgnoreCase
                        );
                }

                return m_reportLangTagBold;
            }

        }

        /// <summary>
        /// Same structure as the bold pattern but with the italic tags; group 1 holds the text
        /// between them.
        /// </summary>
        public Regex PatternLangTagItalic
        {
            get
            {
                if (m_reportLangTagItalic == null)
                {
                    m_reportLangTagItalic = new Regex(
                            (Regex.Escape("%%START_ITALIC%%") + "(.+?)" + Regex.Escape("%%END_ITALIC%%")),
                            RegexOptions.Compiled | RegexOptions.IgnoreCase
                        );
                }

                return m_reportLangTagItalic;
            }
        }

        /// <summary>
        /// Matches any run of non-® characters followed by ®, so 'A® B®' gives 'A' and then ' B' in
        /// group 1. Text after the last ® belongs to no match, and getPortionHtmlFromText appends
        /// it separately.
        /// </summary>
        public Regex PatterLangRegisteredSymbol
        {
            get
            {
                if (m_reportLangTagRegisteredSymbol == null)
                {
                    m_reportLangTagRegisteredSymbol = new Regex(
                        ("([^" + Regex.Escape(SYMBOL_REGISTERED) + "]*)") + Regex.Escape(SYMBOL_REGISTERED),
                            RegexOptions.Compiled | RegexOptions.IgnoreCase
                        );
                }

                return m_reportLangTagRegisteredSymbol;
            }
        }

        /// <summary>
        /// Matches %%NAME%% where NAME holds no percent sign. For 'Total %%APP_NAME%%' the match
        /// value is '%%APP_NAME%%' and group 1 is 'APP_NAME'. Two adjacent tokens are matched
        /// separately because the inner class stops at the first %.
        /// </summary>
        public Regex PatternToken
        {
            get
            {
                if (m_reportToken == null)
                {
                    m_reportToken = new Regex(
                        (Regex.Escape("%%") + "([^%]+)" + Regex.Escape("%%")),
                            RegexOptions.Compiled | RegexOptions.IgnoreCase
                        );
                }

                return m_reportToken;
            }
        }

        /// <summary>
        /// Fixed colour, created on first read, that replaceTextFrameTokensV2 applies to the value
        /// inserted into %%TOK_VALUE_LANG_ text.
        /// </summary>
        public Color ColorSecondary
        {
            get
            {
                if (!m_exportSecondaryColor.HasValue || (m_exportSecondaryColor.HasValue == false))
                {
                    m_exportSecondaryColor = ColorTranslator.FromHtml("#00BCE8");
                }

                return m_exportSecondaryColor.Value;
            }
        }

        public CReportHandler1024() : base() { }

        /// <summary>
        /// Pass-through override; every field and token lookup in this class goes through it, so a
        /// change here affects all of them.
        /// </summary>
        public override string GetReportField(string key, string defaultValue)
        {
            return base.GetReportField(key, defaultValue);
        }

        /// <summary>
        /// Culture used to load translations and named in missing-key log lines. It falls back to
        /// en-US when the field is empty.
        /// </summary>
        public string LanguageVersion
        {
            get
            {
                var result = GetReportField("%%LANGUAGE_VERSION%%", "en-US");
                if (result == "") result = "en-US";
                return result;
            }
        }

        /// <summary>
        /// Asks the base class for the named template with either a .ppt or a .pptx extension.
        /// </summary>
        public override string TemplatePresentationFilePath
        {
            get
            {                
                return GetTemplateFilePath("Template_PresentationReport_v2", new string[] { ".ppt", ".pptx" });
            }
        }

        /// <summary>
        /// Registers the Aspose.Slides license from the application's license folder.
        /// exportModelReportV2 calls it before opening the template, so the Presentation is created
        /// under the license.
        /// </summary>
        private void setLicensePPT()
        {
            Aspose.Slides.License license = new Aspose.Slides.License();
            license.SetLicense(CAppManager.FilePathBase + "license\\Aspose.Slides.lic");            
        }

        /// <summary>
        /// Builds the output path and exports only for PPT or PDF. Any other ReportFormat value,
        /// including an unparsable one that becomes None, returns Success false with no download
        /// path and writes nothing.
        /// </summary>
        protected override CExportResult GenerateReport(enCReportExportType reportType)
        {
            CExportResult result = new CExportResult();

            // Two names are kept. reportPath is absolute under UserExportPathBase and is where the
            // file is written; reportFilename is relative to the user's export suffix and is what
            // the caller gets back for non-website exports.
            string reportFilenameWithoutExtension = GetExportReportFileName();
            string reportFilename = UserExportPathSuffix + reportFilenameWithoutExtension;
            string reportPath = "";

            reportPath = UserExportPathBase + reportFilenameWithoutExtension;

            // The export folder is created on demand so that Save does not fail on a missing
            // directory.
            if (!System.IO.Directory.Exists(UserExportPathBase))
            {
                Welravia.Web.Utils.CUtils.CreateDirectory(UserExportPathBase);
            }

            var reportFormat = CUtils.ForceValidEnumValue<enCReportExportType>(GetReportField("ReportFormat"), enCReportExportType.None);

            // The extension follows the format: a base name 'Report' with PDF becomes 'Report.pdf'
            // in both the written path and the returned name.
            switch (reportFormat)
            {
                case enCReportExportType.PPT:
                    reportPath = reportPath + ".ppt";
                    reportFilename = reportFilename + ".ppt";
                    break;
                case enCReportExportType.PDF:
                    reportPath = reportPath + ".pdf";
                    reportFilename = reportFilename + ".pdf";
                    break;
            }

            if (reportFormat == enCReportExportType.PDF || reportFormat == enCReportExportType.PPT)
            {
                // Translations and the app name must be in place before the export, because every
                // token and title lookup during slide processing reads them.
                LanguageTranslations = CProjectHandler1024.ModelLanguageTranslations(CModuleManager.OnlineModelSettings.GetModelID(), LanguageVersion);
                ReportFields.Add("%%APP_NAME%%", CAppManager.AppName);
                exportModelReportV2(reportFormat, reportPath);

                result.Success = true;
                result.ExportDownloadPath = reportPath;
                // Website downloads return only the bare file name and are marked as not a
                // file-path export; other exports return the suffix-relative name.
                if (this.IsExportWebsitePath == enCETriState.TRUE)
                {
                    result.ExportDownloadPath = System.IO.Path.GetFileName(result.ExportDownloadPath);
                    result.IsFilePathExport = false;
                }
                else
                {
                    result.ExportDownloadPath = reportFilename;
                }
                result.IsPrint = this.IsPrint == enCETriState.TRUE;
            }
            else
            {
                result.Success = false;
                result.ExportDownloadPath = null;
            }

            return result;
        }

        /// <summary>
        /// Looks up a translation by its key in upper case. It returns defValue when no table is
        /// loaded or the key is absent, and an absent key is also logged without stopping the
        /// export. For example, 'Screen_FillTime' is looked up as 'SCREEN_FILLTIME', so the table
        /// has to match that form.
        /// </summary>
        private string getTranslation(string key, string defValue = "")
        {
            string result = defValue;

            if (LanguageTranslations != null)
            {
                key = key.ToUpper();
                if (LanguageTranslations.ContainsKey(key))
                {
                    result = LanguageTranslations[key];
                }
                else
                {
                    CUtils.Log(new InvalidOperationException(string.Format("getTranslation :: Missing language key of '{0}' for {1}.", key, LanguageVersion)), false);
                }
            }

            return result;
        }

        /// <summary>
        /// Casts the application's project handler to this project's type; if the registered
        /// handler is of another type, the cast throws.
        /// </summary>
        public CProjectHandler1024 ProjectHandler
        {
            get
            {
                return (CProjectHandler1024)CAppManager.ProjectHandler;
            }
        }

        /// <summary>
        /// Reads SelectedScreens once as a JSON integer array such as '[1,6]' and answers from the
        /// cache after that. An empty field leaves the cache empty, so every screen counts as
        /// unselected and all screen slides are dropped. Duplicate IDs overwrite the same entry.
        /// </summary>
        protected bool IsExportModelScreenSelected(int screenID)
        {
            if (m_exportSelectedScreens == null)
            {
                m_exportSelectedScreens = new Dictionary<int, bool>();
                string tempValue = CLibraryUtils.ForceString(GetReportField("SelectedScreens"));
                int[] exportScreens = tempValue != "" ? CUtils.DeserializeFromJSON<int[]>(tempValue) : null;
                if (exportScreens != null)
                {
                    foreach (int id in exportScreens)
                    {
                        m_exportSelectedScreens[id] = true;
                    }
                }
            }

            return m_exportSelectedScreens.ContainsKey(screenID);
        }

        /// <summary>
        /// Builds the reference texts for the references slide once. Keys come from
        /// KeyListModelScenarioReferences in list order. Each key takes its text from the scenario
        /// lookup when references are enabled and the key is there, and from the translation table
        /// otherwise. Keys whose text ends up empty are left out, and a key repeated in the list
        /// makes Add throw.
        /// </summary>
        protected Dictionary<string,string> LookupModelReference
        {
            get
            {
                if (m_lookupModelReference == null)
                {
                    m_lookupModelReference = new Dictionary<string, string>();

                    bool isReferencesEnabled = CUtils.ForceTriState(GetReportField("IsScenarioReferenceEnabled"), enCETriState.FALSE) == enCETriState.TRUE;
                    Dictionary<string,string> lookup = null;
                    if (isReferencesEnabled)
                    {                        
                        // With references disabled the scenario lookup is never read, so every key
                        // falls back to its translation.
                        lookup = CEntitiesRenderer.DeserializeJSON<Dictionary<string, string>>(GetReportField("LookupModelScenarioReference", null));
                    }

                    if (lookup == null)
                    {
                        lookup = new Dictionary<string, string>();
                    }

                    var keyList = CEntitiesRenderer.DeserializeJSON<string[]>(GetReportField("KeyListModelScenarioReferences", null));
                    if (keyList != null)
                    {
                        foreach (string key in keyList)
                        {
                            string value = null;
                            if (lookup.ContainsKey(key))
                            {
                                value = CLibraryUtils.ForceString(lookup[key]);
                            } else
                            {
                                value = getTranslation(key);
                            }

                            if (value != "")
                            {
                                m_lookupModelReference.Add(key, value);
                            }
                        }
                    }
                }

                return m_lookupModelReference;
            }
        }

        /// <summary>
        /// Produces the report file, and the order of its steps matters. Uppercase and screen-title
        /// fields are added first. Template slides are separated before any divider is cloned from
        /// them. Budget-impact shapes are rewritten before token replacement turns their chart
        /// anchors into pictures. Slides are removed only after the loop, so the list being walked
        /// is not changed.
        /// </summary>
        private void exportModelReportV2(enCReportExportType reportFormat, string path)
        {
            // A positive DebugSlidePosition trims leading slides before saving (see below); the
            // value is -1 when the field is absent.
            int debugSlidePosition = CLibraryUtils.ForceInt(GetReportField("DebugSlidePosition"), -1);

            var presentation = default(Presentation);            

            CEModelScreen1024s screens = ProjectHandler.ModelScreens;
            // Each key gets a %%UPPER_key%% report field holding its translation in upper case,
            // for template text that shows these labels in capitals.
            string[] keyListLang = new string[] { "NumberResticks", "TimeSavingsSummary", "MaterialSavings", "EstimatedEconomicValue", "ImprovingAssessmentInsertionTime", "TimeSpentBloodDrawsDVA", "FillTimeBloodCultureTubes", "Screen_FillTime", "DecreaseRedraws", "ReductionRedrawsBecauseHemolysis", "BloodDraws", "ReductionRedrawsBecauseQNS", "SampleQuality_FalseNegativesImpact_ImprovementFillVolumePositivity", "SampleQuality_FalsePositivesImpact_FalsePositiveRate", "SampleQuality_FalsePositivesImpact_NumberFalsePositives", "SampleQuality_FalsePositivesImpact_CostOfFalsePositives", "SampleQuality_FalsePositivesImpact_CostIncrementalWingsetReplaceCatheterDraws", "IncidenceNSI", "ReductionNSIs_AfterUltraTouchConversion", "CostManagingNSIs" };

            setLicensePPT();
            presentation = new Presentation(TemplatePresentationFilePath);


            List<Slide> slideList = new List<Slide>();
            List<Slide> removedSlides = new List<Slide>();
            m_templateSlides = new List<Slide>();
            {
                int count = keyListLang.Length;
                for (int i=0; i<count; i++) {
                    string key = keyListLang[i];
                    ReportFields.Add(string.Format("%%UPPER_{0}%%", key), getTranslation(key).ToUpper());
                }
            }
            // Every screen with a language key gets %%ScreenTitle_ID%% set to its translated
            // title, and screens 1 and 6 also get an upper-case %%UPPER_ScreenTitle_ID%%. Screens
            // without a key get no field.
            foreach (CEModelScreen1024 screen in screens)
            {
                if (CLibraryUtils.ForceString(screen.LanguageKey) != "")
                {
                    var screenTitle = getTranslation(screen.LanguageKey);
                    ReportFields.Add(string.Format("%%ScreenTitle_{0}%%", screen.ScreenID), screenTitle);
                    switch (screen.ScreenID)
                    {
                        case 1:
                        case 6:
                            {
                                ReportFields.Add(string.Format("%%UPPER_ScreenTitle_{0}%%", screen.ScreenID), screenTitle.ToUpper());
                            }
                            break;
                    }
                }
            }
            
            // Screen of the last kept slide; a divider is inserted each time this changes.
            int lastScreenID = 0;

            // Slides whose notes start with %%TEMPLATE_ are set aside as clone sources and queued
            // for removal; the rest are processed in their original order. Because only the copied
            // list is walked, slides cloned later (dividers and reference overflow) are never
            // walked.
            foreach (Slide slide in presentation.Slides)
            {
                string slideNoteValue = slide.Notes != null ? slide.Notes.Text : null;
                slideNoteValue = CLibraryUtils.ForceString(slideNoteValue);

                if (slideNoteValue.StartsWith("%%TEMPLATE_", StringComparison.InvariantCultureIgnoreCase))
                {
                    removedSlides.Add(slide);
                    m_templateSlides.Add(slide);
                } else
                {
                    slideList.Add(slide);
                }
            }            

            foreach (Slide slide in slideList)
            {
                bool isRemoved = false;

                string slideNote = slide.Notes != null ? slide.Notes.Text : null;
                slideNote = CLibraryUtils.ForceString(slideNote);

                int screenID = 0;
                string[] arguments = null;

                // Control notes look like %%SCREEN|id|x|cmd1,cmd2%%. For
                // '%%SCREEN|6|x|executive_summary_reorder::3::2::4::5%%' the percent signs are
                // stripped and the split gives
                // ['SCREEN','6','x','executive_summary_reorder::3::2::4::5']. screenID becomes 6
                // and arguments holds one command. The third part is not read here, and with fewer
                // than four parts there are no commands. Any other note leaves screenID at 0,
                // which is never filtered out.
                if (slideNote.StartsWith("%%SCREEN|", StringComparison.CurrentCultureIgnoreCase))
                {
                    string[] argumentSplit = slideNote.Replace("%", "").Split('|');

                    screenID = CLibraryUtils.ForceInt(argumentSplit[1]);
                    if (argumentSplit.Length > 3)
                    {
                        arguments = CLibraryUtils.ForceString(argumentSplit[3]).Split(',');
                    }
                }

                // Slides of unselected screens are queued for removal and skip all further
                // processing.
                if (screenID != 0 && !IsExportModelScreenSelected(screenID))
                {
                    removedSlides.Add(slide);
                    isRemoved = true;
                }

                if (!isRemoved)
                {
                    // A divider is cloned at this slide's position whenever a kept slide starts a
                    // different non-zero screen, so consecutive slides of one screen share one
                    // divider. A kept slide with screenID 0 resets lastScreenID, so the next
                    // screen slide gets a divider again even if its screen is unchanged.
                    if (lastScreenID != screenID)
                    {
                        if (screenID != 0)
                        {
                            addDividerSlide(presentation, screenID, position: slide.SlidePosition);
                        }
                        lastScreenID = screenID;
                    }

                    switch (screenID)
                    {
                        // Fills up to three chart slots on the budget-impact slide. The candidates
                        // are the three impact screens in fixed order, kept only when selected and
                        // when their CHART_HAS_DATA field is not 0; a missing field reads as -1
                        // and still counts as having data. Slot n shows the nth candidate: if only
                        // the second and third screens qualify, slot 1 shows the second, slot 2
                        // the third, and slot 3 is removed.
                        case (int)enCEModelScreen1024.BudgetImpact:
                            {
                                var impactScreens = new enCEModelScreen1024[] { enCEModelScreen1024.WorkflowEfficienciesE_GRAPH_ANALYIICS, enCEModelScreen1024.UltraTouchSmplQualityText, enCEModelScreen1024.UltraTouchStaffTextText };
                                var impactScreensExportable = new List<int>();
                                foreach (enCEModelScreen1024 screenSubID in impactScreens)
                                {
                                    if (IsExportModelScreenSelected((int)screenSubID) && CLibraryUtils.ForceInt(GetReportField(string.Format("%%CHART_HAS_DATA_Screen_{0}%%", (int)screenSubID)), -1) != 0)
                                    {
                                        impactScreensExportable.Add((int)screenSubID);
                                    }
                                }
                                string[] tokenTemplate = new string[] { "%%CHART_{0}_SCREEN_ICON_{1}%%", "%%CHART_{0}_TITLE%%", "%%CHART_{0}_VALUE%%", "%%CHART_{0}_IMAGE%%", "%%CHART_{0}_ICON_BIM%%" };
                                for (int chartIndexCtr = 1; chartIndexCtr <= 3; chartIndexCtr++)
                                {
                                    // Slot anchors are found by the alternative text
                                    // %%RenderChart|n%%, and the chart number is read back from
                                    // that text: for '%%RenderChart|2%%', text[1] is '2'.
                                    var shape = slide.FindShape(string.Format("%%RenderChart|{0}%%", chartIndexCtr));
                                    if (shape != null)
                                    {
                                        bool couldRender = false;
                                        var alternativeText = CLibraryUtils.ForceString(shape.AlternativeText);
                                        string[] text = alternativeText.Replace("%", "").Split('|');
                                        int chartNumber = CLibraryUtils.ForceInt(text[1]);
                                        if (chartNumber > 0 && chartNumber - 1 < impactScreensExportable.Count)
                                        {
                                            couldRender = true;
                                            int screenSubID = impactScreensExportable[chartNumber - 1];
                                            String tempTitle = "";
                                            // The value text is the translated prefix, a space,
                                            // and the screen's summary field; the title is the
                                            // screen's own translation.
                                            String tempValue = getTranslation("SavingsBudgetImpactPrefix", "") + " ";
                                            switch (screenSubID)
                                            {
                                                case (int)enCEModelScreen1024.WorkflowEfficienciesE_GRAPH_ANALYIICS:
                                                    tempTitle += getTranslation("Screen_WorkflowEfficiencies");
                                                    tempValue += GetReportField("%%SUMMARY_WE_1%%");
                                                    break;
                                                case (int)enCEModelScreen1024.UltraTouchSmplQualityText:
                                                    tempTitle += getTranslation("UltraTouchSmplQualityText");
                                                    tempValue += GetReportField("%%SUMMARY_SQ_1%%");
                                                    break;
                                                case (int)enCEModelScreen1024.UltraTouchStaffTextText:
                                                    tempTitle += getTranslation("UltraTouchStaffTextText");
                                                    tempValue += GetReportField("%%SUMMARY_SS_1%%");
                                                    break;
                                            }
                                            foreach (string tokenShape in tokenTemplate)
                                            {
                                                // Icon placeholders exist for each slot and screen,
                                                // such as %%CHART_1_SCREEN_ICON_<id>%%. Every icon
                                                // in the slot except the chosen screen's is removed.
                                                if (tokenShape.Contains("SCREEN_ICON"))
                                                {
                                                    foreach (enCEModelScreen1024 iconScreenID in impactScreens)
                                                    {
                                                        int iconScreenIDVal = (int)iconScreenID;
                                                        string iconShapeName = string.Format(tokenShape, chartNumber, iconScreenIDVal);
                                                        Aspose.Slides.Shape shapeIcon = slide.FindShape(iconShapeName);
                                                        if (shapeIcon != null)
                                                        {
                                                            if (screenSubID != iconScreenIDVal)
                                                            {
                                                                slide.Shapes.Remove(shapeIcon);
                                                            }
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    Aspose.Slides.Shape replaceableShape = slide.FindShape(string.Format(tokenShape, chartNumber));
                                                    if (replaceableShape != null)
                                                    {
                                                        // Title and value replace the text of the first
                                                        // portion of the first paragraph, keeping that
                                                        // portion's formatting. The image placeholder only
                                                        // gets new alternative text, which
                                                        // replaceSlideTokens later treats as a %%CHART
                                                        // anchor; its BudgetImpact prefix puts the picture
                                                        // in front of the anchor.
                                                        if (tokenShape.EndsWith("_TITLE%%", StringComparison.InvariantCultureIgnoreCase))
                                                        {
                                                            replaceableShape.TextFrame.Paragraphs[0].Portions[0].Text = tempTitle;
                                                        }
                                                        else if (tokenShape.EndsWith("_VALUE%%", StringComparison.InvariantCultureIgnoreCase))
                                                        {
                                                            replaceableShape.TextFrame.Paragraphs[0].Portions[0].Text = tempValue;
                                                        }
                                                        else if (tokenShape.EndsWith("_IMAGE%%", StringComparison.InvariantCultureIgnoreCase))
                                                        {
                                                            replaceableShape.AlternativeText = string.Format("%%CHART|BudgetImpact_Screen_{0}%%", screenSubID);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        // A slot with no screen to show is cleared: the anchor and
                                        // all of its title, value, image, BIM and icon
                                        // placeholders are removed.
                                        if (!couldRender)
                                        {
                                            slide.Shapes.Remove(shape);
                                            foreach (string tokenShape in tokenTemplate)
                                            {
                                                string placeholderName = "";
                                                if (tokenShape.Contains("SCREEN_ICON"))
                                                {
                                                    foreach (enCEModelScreen1024 iconScreenID in impactScreens)
                                                    {
                                                        int iconScreenIDVal = (int)iconScreenID;
                                                        placeholderName = string.Format(tokenShape, chartNumber, iconScreenIDVal);
                                                        Aspose.Slides.Shape replaceableShape = slide.FindShape(placeholderName);
                                                        if (replaceableShape != null)
                                                        {
                                                            slide.Shapes.Remove(replaceableShape);
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    placeholderName = string.Format(tokenShape, chartNumber);
                                                    Aspose.Slides.Shape replaceableShape = slide.FindShape(placeholderName);
                                                    if (replaceableShape != null)
                                                    {
                                                        slide.Shapes.Remove(replaceableShape);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            break;
                    }
                    // Token replacement runs after the budget-impact rewrite and before the
                    // per-screen steps below, which find shapes by alternative text rather than by
                    // their text.
                    replaceSlideTokens(presentation, slide);

                    switch (screenID)
                    {
                        // On the impact-points slide, icon groups of unselected screens are greyed
                        // by filling every child shape with black at alpha 20 out of 255. Icons
                        // that are not groups are left unchanged.
                        case -1002://IMPACT POINTS
                            {
                                var screenIDIconsCheckExportable = new enCEModelScreen1024[] { enCEModelScreen1024.E_PICUO_ULTRATOUCH, enCEModelScreen1024.GraphicalAnalytics, enCEModelScreen1024.WorkflowEfficienciesE_GRAPH_ANALYIICS, enCEModelScreen1024.UltraTouchSmplQualityText, enCEModelScreen1024.UltraTouchStaffTextText };
                                foreach (enCEModelScreen1024 screenIDCheckExportable in screenIDIconsCheckExportable)
                                {
                                    if (!IsExportModelScreenSelected((int)screenIDCheckExportable))
                                    {
                                        var metricIcon = slide.FindShape(string.Format("%%SCREEN_ICON_{0}%%", (int)screenIDCheckExportable));
                                        if (metricIcon != null && metricIcon is GroupShape)
                                        {
                                            GroupShape group = (GroupShape)metricIcon;//Icon Group
                                            foreach (Aspose.Slides.Shape shapes in group.Shapes)
                                            {
                                                shapes.FillFormat.ForeColor = System.Drawing.Color.FromArgb(20, 0, 0, 0);
                                            }
                                        }
                                    }
                                }
                            }
                            break;
                        case 0:
                            {
                                // Lays out the references list. The content frame is emptied and
                                // refilled with one paragraph per reference, using copies of its
                                // first paragraph and first portion as formatting templates. The
                                // frame must not grow below the bottom of %%REFERENCE_BOX%%, and
                                // both shapes must exist on the slide.
                                if (slideNote.Equals("%%References%%", StringComparison.InvariantCultureIgnoreCase))
                                {
                                    var refSlide = slide;
                                    var boxShape = refSlide.FindShape("%%REFERENCE_BOX%%");
                                    var txtFrm = refSlide.FindShape("%%REFERENCE_CONTENT%%").TextFrame;
                                    // Lower edge of the box in slide coordinates; every overflow
                                    // slide is judged against it, since each one is cloned from
                                    // this slide.
                                    int yBottom = boxShape.Y + boxShape.Height;

                                    var templateParagraph = new Aspose.Slides.Paragraph(txtFrm.Paragraphs[0]);
                                    var templatePortion = new AsposePortion(txtFrm.Paragraphs[0].Portions[0]);
                                    var bgColor = ColorTranslator.FromHtml("#666666");
                                    var fgColor = ColorTranslator.FromHtml("#333333");

                                    bool forceNewSlide = false;
                                    bool moveOverflow = false;

                                    List<TextFrame> txtFrames = new List<TextFrame>();
                                    int offsetCtr = 0;

                                    // The template copies are taken before the frame is cleared,
                                    // and their text and portions are emptied so that each new
                                    // paragraph starts bare.
                                    templatePortion.Text = "";
                                    templateParagraph.Portions.Clear();
                                    txtFrm.Paragraphs.Clear();

                                    txtFrames.Add(txtFrm);

                                    // Keys are copied to an indexed list because the loop index is
                                    // stepped back on overflow.
                                    var lookupKeys = LookupModelReference.Keys.ToList();
                                    int count = lookupKeys.Count;
                                    for (int i=0; i<count; i++)
                                    {
                                        string itemKey = lookupKeys[i];
                                        string itemValue = LookupModelReference[itemKey];
                                        // After an overflow, the original slide is cloned and the
                                        // clone is placed directly after the original and any
                                        // earlier clones. Its content frame is emptied and the
                                        // colour alternation restarts there.
                                        if (moveOverflow)
                                        {
                                            refSlide = presentation.CloneSlide(slide, 1);//Clone
                                            refSlide.SlidePosition = slide.SlidePosition + offsetCtr++ + 1;
                                            txtFrm = refSlide.FindShape("%%REFERENCE_CONTENT%%").TextFrame;
                                            txtFrm.Paragraphs.Clear();
                                            txtFrames.Add(txtFrm);
                                            moveOverflow = false;
                                            forceNewSlide = false;
                                        }
                                        var para = new Aspose.Slides.Paragraph(templateParagraph);
                                        // Colours alternate per reference, starting with the
                                        // darker fgColor on each slide: the first item uses
                                        // fgColor, the second bgColor, and so on.
                                        templatePortion.FontColor = forceNewSlide ? bgColor : fgColor;
                                        foreach (var reference in this.getPortionHtmlFromText(itemValue, templatePortion))
                                        {
                                            para.Portions.Add(reference);
                                        }

                                        txtFrm.Paragraphs.Add(para);
                                        // If the new paragraph pushes the frame below the box, it
                                        // is removed again and i is stepped back so the same
                                        // reference is retried on a fresh slide. The Count > 1
                                        // guard keeps a lone reference that is too tall by itself,
                                        // so the retry cannot repeat endlessly.
                                        if (txtFrm.Y + txtFrm.Height > yBottom && txtFrm.Paragraphs.Count > 1)
                                        {
                                            txtFrm.Paragraphs.RemoveAt(txtFrm.Paragraphs.Count - 1);
                                            moveOverflow = true;
                                            i--;
                                        }
                                        // This also toggles on the attempt that overflowed, but
                                        // the clone step resets it, so the retried reference still
                                        // starts the new slide in fgColor.
                                        forceNewSlide = !forceNewSlide;
                                    }

                                    // Hyperlinks are added only after all paragraphs are final,
                                    // because link ranges are character offsets into each frame's
                                    // whole text. Each web or email match becomes a link over its
                                    // exact span, and email matches get a 'mailto: ' prefix.
                                    Regex regLinks, regLinksEmail;
                                    regLinks = new Regex($"(?:{PATTERN_WEB_ADDRESS})|(?:{PATTERN_EMAIL_ADDRESS})", RegexOptions.Compiled | RegexOptions.IgnoreCase);
                                    regLinksEmail = new Regex(PATTERN_EMAIL_ADDRESS, RegexOptions.Compiled | RegexOptions.IgnoreCase);
                                    foreach (var txtFrmLink in txtFrames)
                                    {
                                        var matchesLinks = regLinks.Matches(txtFrmLink.Text);
                                        if (matchesLinks != null)
                                        {
                                            foreach (Match match in matchesLinks)
                                            {
                                                var linkR = txtFrmLink.Links.AddLink();
                                                linkR.Begin = match.Index;
                                                linkR.End = linkR.Begin + match.Length;

                                                bool isEmailAddr = regLinksEmail.IsMatch(match.Value);

                                                var tempStr = match.Value;
                                                if (isEmailAddr)
                                                    tempStr = string.Format("mailto: {0}", tempStr);

                                                linkR.SetExternalHyperlink(tempStr);
                                            }
                                        }
                                    }
                                }
                            }
                            break;
                    }

                    // Each comma-separated command from the notes is split on '::' into a method
                    // name and its parameters, then applied to the slide after token replacement.
                    // For example, 'executive_summary_reorder::3::2::4::5' gives that name and
                    // ['3','2','4','5'].
                    if (arguments != null && arguments.Any())
                    {
                        foreach (string commandStr in arguments)
                        {
                            string[] commandParams = commandStr.Split(new string[] { "::" }, StringSplitOptions.None);
                            string method = commandParams[0];
                            var paramList = new List<string>();
                            if (commandParams.Length > 1)
                            {
                                paramList.AddRange(commandParams.Skip(1));
                            }
                            processCustomSlide(slide, screenID, method, paramList);
                        }
                    }
                }
            }

            // Removal happens only now, so positions used for dividers and reference clones during
            // the loop still counted the template and unselected slides.
            foreach (Slide slide in removedSlides) //SLIDE PRUNE
            {
                presentation.Slides.Remove(slide);
            }

            // Debug aid: with DebugSlidePosition 3 the first two slides are removed, so the
            // requested slide opens the file. A value of 0 or 1, or a missing field, removes
            // nothing.
            if (debugSlidePosition > 0)
            {
                for (int i = 1; i < debugSlidePosition; i++)
                {
                    presentation.Slides.Remove(presentation.GetSlideByPosition(1));
                }
            }

            // Notes held only control markup, so they are blanked on every slide, clones included,
            // before saving.
            foreach (Slide slide in presentation.Slides)
            {
                if (slide.Notes != null) slide.Notes.Text = "";
            }
            // Saved as PDF or as PPT, matching the extension GenerateReport chose.
            presentation.Save(path, reportFormat == enCReportExportType.PDF ? SaveFormat.Pdf : SaveFormat.Ppt);
        }

        /// <summary>
        /// Applies one notes command to a slide. Only executive_summary_reorder is handled; any
        /// other name does nothing.
        /// </summary>
        private void processCustomSlide(Slide slide, int slideScreenID, string method, List<string> arguments)
        {
            switch (method)
            {
                // The parameters are a group count followed by that many screen IDs:
                // '3','2','4','5' maps groups 1, 2 and 3 to screens 2, 4 and 5. Fewer IDs than the
                // count, or a value that is not a number, makes the parsing throw.
                case "executive_summary_reorder":
                    {
                        int argumentCtr = 0;
                        int groupCount = int.Parse(arguments[argumentCtr++]);
                        var groupScreenIDList = new List<int>();
                        for (int i = 0; i < groupCount; i++)
                        {
                            int currentArg = argumentCtr++;
                            groupScreenIDList.Add(int.Parse(arguments[currentArg]));
                        }

                        // Each group is four shapes whose alternative text is %%GROUP_g_p%%, with
                        // p from 1 to 4. All of them must exist, because a missing one is
                        // dereferenced.
                        string groupSlideShapeTemplate = "%%GROUP_{0}_{1}%%";
                        var screenExportableMap = new Dictionary<int, bool>();
                        for (int i = 0; i < groupCount; i++)
                        {
                            var groupScreenID = groupScreenIDList[i];
                            screenExportableMap[i + 1] = IsExportModelScreenSelected(groupScreenID);
                        }

                        //Repositioning of elements of each component in a slide based on a base shape like a container.
                        int visibleCount = 0;
                        int minX = int.MaxValue;
                        int maxX = int.MinValue;
                        int maxXSize = 0;
                        // The horizontal extent is measured over every group, including those
                        // being removed, so the remaining groups are spread across the full
                        // original width. Shapes of unselected groups are removed, and each
                        // selected group is counted once, on its first part.
                        for (int groupIndex = 1; groupIndex <= groupCount; groupIndex++)
                        {
                            bool isExportable = screenExportableMap[groupIndex];
                            for (int groupPartIndex = 1; groupPartIndex <= 4; groupPartIndex++)
                            {
                                string groupSlideShapeName = string.Format(groupSlideShapeTemplate, groupIndex, groupPartIndex);
                                var groupSlideShape = slide.FindShape(groupSlideShapeName);
                                minX = Math.Min(minX, groupSlideShape.X);
                                maxX = Math.Max(maxX, groupSlideShape.X + groupSlideShape.Width);
                                maxXSize = Math.Max(maxXSize, groupSlideShape.Width);
                                if (isExportable)
                                {
                                    if (groupPartIndex == 1)
                                    {
                                        visibleCount++;
                                    }
                                }
                                else
                                {
                                    slide.Shapes.Remove(groupSlideShape);
                                }
                            }
                        }

                        // Selected groups are laid out left to right in group order with equal
                        // gaps. Example: minX 0, maxX 900, widest part 200 and two visible groups
                        // give loss = 900 - 400 = 500 and spacing = floor(500 / 3) = 166, so the
                        // groups start at x 166 and 532. Every part of a group gets the same X, so
                        // the parts are left-aligned at that position, and Y is left alone.
                        if (visibleCount > 0)
                        {
                            int screenSpread = maxX - minX;
                            int screenLoss = screenSpread - (maxXSize * visibleCount);
                            int spacing = (int)Math.Floor(screenLoss / ((visibleCount + 1) * 1.0));
                            int runningX = minX;

                            foreach (int groupIndex in screenExportableMap.Keys)
                            {
                                if (screenExportableMap[groupIndex])
                                {
                                    runningX = runningX + spacing;
                                    for (int groupPartIndex = 1; groupPartIndex <= 4; groupPartIndex++)
                                    {
                                        string groupSlideShapeName = string.Format(groupSlideShapeTemplate, groupIndex, groupPartIndex);
                                        var groupSlideShape = slide.FindShape(groupSlideShapeName);
                                        groupSlideShape.X = runningX;
                                    }
                                    runningX = runningX + maxXSize;
                                }
                            }
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Adds an image file as a picture frame at (x, y), sized from the image's pixel dimensions
        /// through ConvertFromPixel and scaled by sizeRatio, where 0 or a negative ratio means 1. A
        /// 100 by 50 pixel image converts to 593 by 297, and at ratio 0.5 the frame is 296 by 148
        /// after truncation. The file is opened twice: once through System.Drawing to read its
        /// size, and once as the slide picture.
        /// </summary>
        private void addPictureShape(Presentation presentation, Slide slide, string path, int x = 0, int y = 0, float sizeRatio = 0f)
        {
            using (System.Drawing.Image image = System.Drawing.Image.FromFile(path))
            {
                var image2 = new Picture(presentation, path);
                int pictureIndex = presentation.Pictures.Add(image2);

                int imgWidth = ConvertFromPixel(image.Width);
                int imgHeight = ConvertFromPixel(image.Height);

                if (sizeRatio <= 0f)
                {
                    sizeRatio = 1f;
                }

                imgWidth = (int)(imgWidth * sizeRatio);
                imgHeight = (int)(imgHeight * sizeRatio);

                slide.Shapes.AddPictureFrame(pictureIndex, x, y, imgWidth, imgHeight);
            }
        }                         

        /// <summary>
        /// Replaces tokens in every table cell and text shape on a slide and turns %%CHART anchors
        /// into picture frames. When tokens is null, values come from the report fields. When a
        /// dictionary is given, only its entries and LANG_ translations are used, as
        /// addDividerSlide does for its title and subtitle.
        /// </summary>
        private void replaceSlideTokens(Presentation presentation, Slide slide, Dictionary<string, string> tokens = null)
        {
            ShapeCollection shapeCollection = slide.Shapes;

            List<Shape> removeShapeList = new List<Shape>();
            List<Shape> templateCharts = new List<Shape>();
            foreach (Aspose.Slides.Shape shape in shapeCollection)
            {
                // Tables with alternative text TBL_TEMPLATE_A lose their borders, and every cell's
                // text is set to font height 10 while its tokens are replaced.
                if (shape is Table)
                {
                    var table = (Table)shape;
                    short? weightNew = null;
                    string tableAlt = CLibraryUtils.ForceString(table.AlternativeText);
                    switch (tableAlt)
                    {
                        case "TBL_TEMPLATE_A":
                            table.SetBorders(0.0, Color.Transparent);
                            weightNew = 10;
                            break;
                    }

                    for (int row = 0; row < table.RowsNumber; row++)
                    {
                        for (int col = 0; col < table.ColumnsNumber; col++)
                        {
                            var cell = table.GetCell(col, row);
                            replaceTextFrameTokensV2(cell.TextFrame, tokens, weightNew);
                        }
                    }
                }
                else if (CLibraryUtils.ForceString(shape.AlternativeText).StartsWith("%%CHART", StringComparison.InvariantCultureIgnoreCase))
                {
                    templateCharts.Add(shape);
                }
                else if (shape.TextFrame != null)
                {
                    replaceTextFrameTokensV2(shape.TextFrame, tokens);
                }
            }

            // Chart anchors are collected during the walk and replaced afterwards, so no picture
            // frame is added to the shape collection while it is being enumerated.
            foreach (var shape in templateCharts)
            {
                replaceChartImage(presentation, slide, shape, ref removeShapeList);
            }
        }

        /// <summary>
        /// Resolves tokens in a text frame in two passes. The first pass works portion by portion
        /// and substitutes plain %%TOKEN%% values in place; a token split across portions is never
        /// seen whole and stays as text. Tokens with a custom prefix are skipped and their
        /// paragraph is flagged, and the second pass rebuilds those portions from the translation's
        /// markup.
        /// </summary>
        private void replaceTextFrameTokensV2(TextFrame txt, Dictionary<string, string> tokens = null, short? fontSize = null)
        {
            if (txt != null)
            {
                var specialLangTagPors = new List<Aspose.Slides.Paragraph>();

                // A positive fontSize overrides the font height of every portion, including
                // portions without tokens.
                bool recalcPortionFontSize = fontSize != null && fontSize.HasValue && fontSize > 0;
                foreach (Aspose.Slides.Paragraph paragraph in txt.Paragraphs)
                {
                    bool isSpecialLangTagPP = false;
                    foreach (AsposePortion portion in paragraph.Portions)
                    {
                        if (recalcPortionFontSize)
                        {
                            portion.FontHeight = fontSize.Value;
                        }

                        if (portion.Text.Contains("%%"))
                        {
                            string portionText = CLibraryUtils.ForceString(portion.Text);
                            var matches = PatternToken.Matches(portionText);
                            var nvc = new NameValueCollection();
                            if (matches != null)
                            {
                                foreach (Match match in matches)
                                {
                                    string val = null;
                                    string token = match.Value;
                                    if (token.StartsWith(PREFIX_CUSTOM_TOKEN, StringComparison.InvariantCultureIgnoreCase) || token.StartsWith(PREFIX_CUSTOM_TOKEN_VALUE_PLACEHOLDER, StringComparison.InvariantCultureIgnoreCase))
                                    {
                                        isSpecialLangTagPP = true;
                                        continue;
                                    }

                                    // Resolution order: the supplied dictionary or the report
                                    // fields first, then, for a token whose inner name starts with
                                    // LANG_, its translation. '%%LANG_Title%%' looks up 'Title'.
                                    if (tokens == null)
                                    {
                                        val = GetReportField(token, null);
                                    }
                                    else
                                    {
                                        if (tokens.ContainsKey(token))
                                        {
                                            val = tokens[token];
                                        }
                                    }

                                    if (val == null)
                                    {
                                        var tokenInner = match.Groups[1].Value;
                                        if (tokenInner.StartsWith("LANG_", StringComparison.InvariantCultureIgnoreCase))
                                        {
                                            val = getTranslation(tokenInner.Replace("LANG_", ""));
                                        }
                                    }

                                    nvc.Add(match.Value, val);
                                }
                            }
                            portion.Text = Welravia.Web.Utils.CUtils.ReplaceToks(portionText, nvc);
                        }
                    }

                    if (isSpecialLangTagPP)
                    {
                        specialLangTagPors.Add(paragraph);
                    }
                }

                // Second pass over the flagged paragraphs. A portion is patched only if it begins
                // with the prefix, so the custom token has to fill its own portion.
                // '%%TOK_LANG_Note%%' becomes the translation of 'Note'.
                foreach (var porCheck in specialLangTagPors)
                {
                    for (int porIndex = 0; porIndex < porCheck.Portions.Count; porIndex++)
                    {
                        var portion = porCheck.Portions[porIndex];
                        bool doPatch = false;
                        string langValue = null;
                        bool isExtraTextPlaceHolder = false;
                        if (portion.Text.StartsWith(PREFIX_CUSTOM_TOKEN, StringComparison.InvariantCultureIgnoreCase))
                        {
                            string tok = portion.Text.Trim();
                            tok = tok.Replace(PREFIX_CUSTOM_TOKEN, "").Replace("%", "");

                            langValue = getTranslation(tok);

                            doPatch = true;
                        } else if (portion.Text.StartsWith(PREFIX_CUSTOM_TOKEN_VALUE_PLACEHOLDER, StringComparison.InvariantCultureIgnoreCase))
                        {
                            string tok = portion.Text.Trim();
                            tok = tok.Replace(PREFIX_CUSTOM_TOKEN_VALUE_PLACEHOLDER, "").Replace("%", "");

                            var toks = tok.Split(new string[] { "|" }, StringSplitOptions.None);
                            string valueTok = "";

                            langValue = getTranslation(toks[0]);
                            if (toks.Length > 1)
                            {
                                valueTok = GetReportField(string.Format("%%{0}%%", toks[1]));
                            }
                            langValue = langValue.Replace("%%VALUE%%", string.Format("%%START_BOLD%%{0}%%END_BOLD%%", "PLACEHOLDER_VALUE_" + valueTok));

                            doPatch = true;
                            isExtraTextPlaceHolder = true;
                        }

                        // The original portion is removed and the new portions are inserted at its
                        // index in reverse, so they end up in order in its place. The marked value
                        // portion loses its marker and bold and takes ColorSecondary. If nothing
                        // is produced, the original portion stays with empty text.
                        if (doPatch)
                        {
                            var portionsToInsert = getPortionHtmlFromText(langValue, portion);
                            portion.Text = "";
                            if (portionsToInsert.Any())
                            {
                                porCheck.Portions.RemoveAt(porIndex);
                            }
                            for (int porInsertIndex = portionsToInsert.Count - 1; porInsertIndex >= 0; porInsertIndex--)
                            {
                                var newPortion = portionsToInsert[porInsertIndex];
                                if (isExtraTextPlaceHolder)
                                {
                                    var portionText = newPortion.Text;
                                    if (portionText.StartsWith("PLACEHOLDER_VALUE_", StringComparison.InvariantCultureIgnoreCase))
                                    {
                                        newPortion.Text = portionText.Replace("PLACEHOLDER_VALUE_", "");
                                        newPortion.FontBold = false;
                                        newPortion.FontColor = ColorSecondary;
                                    }
                                }
                                porCheck.Portions.Insert(porIndex, newPortion);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Turns text with %%START_BOLD%%, %%START_ITALIC%% and ® markup into portions copied from
        /// template, so font, size and colour carry over. Bold is split first, and only text
        /// outside bold tags is parsed for italics. 'A %%START_BOLD%%B%%END_BOLD%% C' gives 'A ', a
        /// bold 'B' and ' C'. A null template is replaced by a new default portion.
        /// </summary>
        private List<AsposePortion> getPortionHtmlFromText(string str, AsposePortion template)
        {
            List<AsposePortion> portionList = new List<AsposePortion>();
            if (template == null) template = new AsposePortion();

            str = CLibraryUtils.ForceString(str);
            // %%NON_BREAK_HYPHEN%% becomes U+2011, so hyphenated words are not broken across
            // lines.
            str = str.Replace("%%NON_BREAK_HYPHEN%%", "‑");

            var matchesBold = PatternLangTagBold.Matches(str);
            if (matchesBold == null || matchesBold.Count == 0)
            {
                portionList.AddRange(getPortionHtmlItalicTagsFromText(str, template));
            }
            else
            {
                for (int i = 0; i < matchesBold.Count; i++)
                {
                    Match match = matchesBold[i];
                    int start = match.Index;
                    // Plain text between two bold matches, or before the first one, goes through
                    // the italic splitter; adjacent bold matches add nothing between them.
                    if (i > 0)
                    {
                        Match prevMatch = matchesBold[i - 1];
                        if (start > prevMatch.Index + prevMatch.Length)
                        {
                            var normText = str.Substring(prevMatch.Index + prevMatch.Length, start - (prevMatch.Index + prevMatch.Length));
                            portionList.AddRange(getPortionHtmlItalicTagsFromText(normText, template));
                        }
                    }
                    else if (match.Index > 0)
                    {
                        var normText = str.Substring(0, match.Index);
                        portionList.AddRange(getPortionHtmlItalicTagsFromText(normText, template));
                    }

                    var matchPortion = new AsposePortion(template);
                    matchPortion.Text = match.Groups[1].Value;
                    matchPortion.FontBold = true;
                    portionList.Add(matchPortion);
                }

                // Text after the last bold match also goes through the italic splitter.
                if (matchesBold[matchesBold.Count - 1].Index < str.Length)
                {
                    Match lastMatch = matchesBold[matchesBold.Count - 1];
                    int lastStart = lastMatch.Index;
                    var normText = str.Substring(lastStart + lastMatch.Length);
                    portionList.AddRange(getPortionHtmlItalicTagsFromText(normText, template));
                }
            }

            // Every portion containing ® is split into text portions and mark portions. 'Brand®
            // one' gives 'Brand', then a ® at 80% of the font height raised by escapement 50, then
            // ' one'; a font height of 20 becomes 16 for the mark.
            var tempPortionList = portionList;
            portionList = new List<AsposePortion>();
            foreach (var portion in tempPortionList)
            {
                if (portion.Text.Contains(SYMBOL_REGISTERED))
                {
                    var text = portion.Text;

                    matchesBold = PatterLangRegisteredSymbol.Matches(text);
                    foreach (Match match in matchesBold)
                    {
                        portionList.Add(new AsposePortion(portion) { Text = match.Groups[1].Value });
                        var portionReg = new AsposePortion(portion);
                        portionReg.Text = SYMBOL_REGISTERED;
                        portionReg.FontHeight = (short)(portionReg.FontHeight * 0.8f);
                        portionReg.Escapement = 50;
                        portionList.Add(portionReg);
                    }
                    var matchLast = matchesBold[matchesBold.Count - 1];
                    if (matchLast.Index + matchLast.Length < text.Length)
                    {
                        portionList.Add(new AsposePortion(portion) { Text = text.Substring(matchLast.Index + matchLast.Length) });
                    }
                }
                else
                {
                    portionList.Add(portion);
                }
            }

            return portionList;
        }

        /// <summary>
        /// Splits text on %%START_ITALIC%% tags into portions copied from template, with italic set
        /// on the tagged parts. Text without tags comes back as a single portion, even when empty,
        /// while trailing text after the last tag is added only when it is non-empty.
        /// </summary>
        private List<AsposePortion> getPortionHtmlItalicTagsFromText(string str, AsposePortion template)
        {
            List<AsposePortion> portionList = new List<AsposePortion>();
            if (template == null) template = new AsposePortion();

            str = CLibraryUtils.ForceString(str);

            var matchesItalic = PatternLangTagItalic.Matches(str);
            if (matchesItalic == null || matchesItalic.Count == 0)
            {
                portionList.Add(new AsposePortion(template) { Text = str });
            }
            else
            {
                for (int i = 0; i < matchesItalic.Count; i++)
                {
                    Match match = matchesItalic[i];
                    int start = match.Index;
                    if (i > 0)
                    {
                        Match prevMatch = matchesItalic[i - 1];
                        if (start > prevMatch.Index + prevMatch.Length)
                        {
                            var normPortion = new AsposePortion(template);
                            normPortion.Text = str.Substring(prevMatch.Index + prevMatch.Length, start - (prevMatch.Index + prevMatch.Length));
                            portionList.Add(normPortion);
                        }
                    }
                    else if (match.Index > 0)
                    {
                        portionList.Add(new AsposePortion(template) { Text = str.Substring(0, match.Index) });
                    }

                    var matchPortion = new AsposePortion(template);
                    matchPortion.Text = match.Groups[1].Value;
                    matchPortion.FontItalic = true;
                    portionList.Add(matchPortion);
                }

                if (matchesItalic[matchesItalic.Count - 1].Index < str.Length)
                {
                    Match lastMatch = matchesItalic[matchesItalic.Count - 1];
                    int lastStart = lastMatch.Index;
                    var finalText = str.Substring(lastStart + lastMatch.Length);
                    if (finalText != "")
                    {
                        portionList.Add(new AsposePortion(template) { Text = finalText });
                    }
                }
            }

            return portionList;
        }

        /// <summary>
        /// Clones the %%TEMPLATE_DIVIDER%% slide to the given position, or to the end when position
        /// is negative, and fills its %%TITLE%% and %%SUBTITLE%%. It needs the template slides
        /// collected by exportModelReportV2. With no title given, screen -1002 uses a fixed
        /// translation and other screens use their language key; an unknown screen, or one without
        /// a key, gets no translated title.
        /// </summary>
        private Slide addDividerSlide(Presentation presentation, int screenID = 0, string title = null, string subtitle = null, int position = -1)
        {
            Slide template = getTemplateSlide("%%TEMPLATE_DIVIDER%%");
            if (position < 0)
            {
                position = presentation.Slides.Count;
            }
            var newSlide = presentation.CloneSlide(template, position);
            var localTokens = new Dictionary<string, string>();

            if (title == null)
            {
                switch(screenID)
                {
                    case -1002:
                        title = getTranslation("TitleUltraTouchImpactPoints");
                        break;
                    default:
                        //Screen titles
                        var screens = ProjectHandler.ModelScreens;
                        foreach (CEModelScreen1024 screen in screens)
                        {
                            if (screen.ScreenID == screenID)
                            {
                                if (CLibraryUtils.ForceString(screen.LanguageKey) != "")
                                {
                                    title = getTranslation(screen.LanguageKey);
                                }
                                break;
                            }
                        }
                        break;
                }
            }
            subtitle = CLibraryUtils.ForceString(subtitle);
            localTokens.Add("%%TITLE%%", CLibraryUtils.ForceString(title));
            localTokens.Add("%%SUBTITLE%%", subtitle);
            replaceSlideTokens(presentation, newSlide, localTokens);

            // With an empty subtitle, the subtitle label shape is removed from the divider.
            if (subtitle == "")
            {
                var subtitleShape  = newSlide.FindShape("%%LABEL_SUBTITLE%%");
                if (subtitleShape != null)
                {
                    newSlide.Shapes.Remove(subtitleShape);
                }
            }

            return newSlide;
        }

        /// <summary>
        /// Returns the first collected template slide whose whole notes text equals name, ignoring
        /// case, or null when none does.
        /// </summary>
        private Slide getTemplateSlide(string name)
        {
            Slide slide = null;
            foreach (Slide s in this.m_templateSlides)
            {
                var slideValue = s.Notes != null ? s.Notes.Text : null;
                if (name.Equals(slideValue, StringComparison.InvariantCultureIgnoreCase))
                {
                    slide = s;
                    break;
                }
            }
            return slide;
        }

        /// <summary>
        /// Adds a picture with the same bounds as a chart anchor. Alternative text
        /// '%%CHART|Sales%%' becomes chart ID 'Sales' and file key 'ChartID_Sales'; nothing is
        /// drawn when the key is missing from ChartFileLookup or the file does not exist. For IDs
        /// starting with BudgetImpact, the anchor is sent back and the picture brought forward. Any
        /// exception is logged, and the anchor is still added to removedList.
        /// </summary>
        private void replaceChartImage(Presentation presentation, Slide slide, Shape anchor, ref List<Shape> removedList)
        {
            string altText = CLibraryUtils.ForceString(anchor.AlternativeText);
            try
            {
                string[] altParts = altText.Replace("%", "").Split(new string[] { "|" }, StringSplitOptions.None);
                string chartID = ((altParts.Length > 1) ? altParts[1] : null);
                // Anchors with no chart ID after the bar are left as they are.
                if (CLibraryUtils.ForceString(chartID) != "")
                {
                    bool isBackgroundShape = chartID.StartsWith("BudgetImpact", StringComparison.InvariantCultureIgnoreCase);
                    chartID = $"ChartID_{chartID}";
                    if (ChartFileLookup.ContainsKey(chartID))
                    {
                        string chartFilePath = ChartFileLookup[chartID];
                        if (System.IO.File.Exists(chartFilePath))
                        {
                            int index = presentation.Pictures.Add(new Picture(presentation, chartFilePath));
                            var pictureFrame = slide.Shapes.AddPictureFrame(index, anchor.X, anchor.Y, anchor.Width, anchor.Height);
                            if (isBackgroundShape)
                            {
                                anchor.ZOrder(ZOrderCmd.SendBackward);
                                pictureFrame.ZOrder(ZOrderCmd.BringForward);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                CUtils.Log(e, true);
            }
            removedList.Add(anchor);
        }

        /// <summary>
        /// Divides by 0.0044 and rounds up: 1.0 gives ceil(227.27) = 228.
        /// </summary>
        public static int ConvertFromCM(double value)
        {
            int intResult = 0;
            intResult = (int)Math.Ceiling(value / 0.0044);
            return intResult;
        }

        /// <summary>
        /// Divides by the fixed factor and rounds up, so 100 gives 593 and 50 gives 297;
        /// addPictureShape uses it for image sizes.
        /// </summary>
        public static int ConvertFromPixel(int value)
        {
            int intResult = 0;
            intResult = (int)Math.Ceiling(value / 0.16872037914691941049384196062333d);
            return intResult;
        }
    }
}
