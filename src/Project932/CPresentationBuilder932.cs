/*
 * Builds a slide deck from a template presentation loaded with Aspose.Slides. It fills the deck
 * with hospital profile tables, analysis charts and report-field tables, then saves it as a PPT
 * file. The constructor loads the template and licence; callers then set hospital IDs, analysis
 * types, style fields, chart image paths, the report handler and layout sizes before calling
 * Export. Export reads template markers from slide notes and clones template slides in front of
 * the originals: a title, then either one list-view section or one section per hospital, and
 * finally it deletes the original template slides from the end. Rendering turns template objects
 * into tables, text boxes, bullet lists and pictures, moving overflowing tables and element groups
 * onto new content slides, while colours, hospitals and highlight lists are fetched on demand and
 * memoised in a per-export cache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Welravia.Library.Utils;
using Welravia.Web.Utils;
using Project911.Service.Client;
using WebApplication;
using Project932.Business.Service;
using Project932.Business.Entities;
using Aspose.Slides;
using Project922.Service.Client;
using System.Drawing;
using System.Xml.Serialization;
using System.IO;
using Project10.Service.Client;
using Project993.Service.Client;


namespace Project932
{
    /// <summary>
    /// Holds one loaded Presentation at a time; while slides are being generated the template
    /// slides must stay at the end of the deck, because template positions are computed back from
    /// Slides.Count.
    /// </summary>
    public class CPresentationBuilder932
    {
        /// <summary>
        /// Alternative-text markers found with FindShape; the section title is filled on every
        /// slide cloned through the titled path, the title and subtitle only on the title slide.
        /// </summary>
        public const string TOKEN_SECTION_TITLE = "%%SECTION_TITLE%%";
        public const string TOKEN_PRESENTATION_TITLE = "%%TITLE%%";
        public const string TOKEN_PRESENTATION_SUBTITLE = "%%SUBTITLE%%";


        /// <summary>
        /// Backing store for LookupCache; Export sets the property to null so the next read creates
        /// an empty dictionary, meaning values stored before Export are not kept.
        /// </summary>
        private Dictionary<String, object> m_lookupCache;

        /// <summary>
        /// Source of report fields read by key: table row counts, row headers and values, the
        /// disease name, the operational summary name and highlight lists. SetPresentationTemplate
        /// replaces it with a new CReportHandlerBase, so assign the real handler after any template
        /// load.
        /// </summary>
        public CReportHandlerBase ReportHandlerInstance { get; set; }

        /// <summary>
        /// List renders one combined section comparing all hospitals; any other value renders one
        /// section per hospital. Grid also selects the grid label arrays for legends and a one-line
        /// national-average label.
        /// </summary>
        public enCAnalysisResultViewMode932 AnalysisExportViewMode { get; set; }

        /// <summary>
        /// Maps each template type to its slide, filled by Populate from slide notes; SlideIndex is
        /// the slide's 0-based position in the template as loaded.
        /// </summary>
        public Dictionary<enCSlideTemplateType932, CSlideDetail932> LookupSlideTemplate { get; set; }

        /// <summary>
        /// ContentSlideDimension is the base for SlidePctWidth and SlidePctHeight and, when its
        /// Height is above zero, the height past which tables split and element groups move to a
        /// new slide.
        /// </summary>
        public CShapeDimension10 ContentSlideDimension { get; set; }
        /// <summary>
        /// Origin added to the first element of a group that has ApplySlideOffset, and the restart
        /// point for tables continued on a new slide.
        /// </summary>
        public CShapePosition10 ContentOffsetPosition { get; set; }

        public bool ValidateEmptyContent { get; set; }

        /// <summary>
        /// When true, rendered table cells grow to fit their text; when false, the text is fitted
        /// to the cell instead.
        /// </summary>
        public bool FitShapeToText { get; set; }

        /// <summary>
        /// Title and subtitle for the title slide; when null, both tokens are written as a single
        /// space.
        /// </summary>
        public CPresentationDetail10 PresentationDetail { get; set; }

        /// <summary>
        /// Maps named font sizes to point heights; a size with no entry leaves existing font
        /// heights untouched.
        /// </summary>
        private Dictionary<enCSlideTextFontSize10, short> m_lookupFontSize;

        /// <summary>
        /// Hospitals to export, in output order; assigning null makes the next read return a new
        /// empty list.
        /// </summary>
        public List<int> ScenarioHospitalIDs 
        {
            get
            {
                if (m_scenarioHospitalIDs == null)
                {
                    m_scenarioHospitalIDs = new List<int>();
                }
                return m_scenarioHospitalIDs;
            }
            set
            {
                m_scenarioHospitalIDs = value;
            }
        }
        /// <summary>
        /// Style values read with the indexer, so a missing key throws: LegendCount_{type},
        /// LegendColor_{type}_{n} and LegendColor_Nation, holding a count and colour strings.
        /// </summary>
        public Dictionary<String, String> ReportStyleFields
        {
            get
            {
                if (m_reportStyleFields == null)
                {
                    m_reportStyleFields = new Dictionary<String, String>();
                }
                return m_reportStyleFields;
            }
            set
            {
                m_reportStyleFields = value;
            }
        }

        /// <summary>
        /// Analysis types to render, in slide order, for each hospital or once in the list view.
        /// </summary>
        public List<enCEAnalysisType932> ScenarioAnalysisTypes 
        { 
            get
            {
                if (m_scenarioAnalysisTypes == null)
                {
                    m_scenarioAnalysisTypes = new List<enCEAnalysisType932>();
                }
                return m_scenarioAnalysisTypes;
            }
            set
            {
                m_scenarioAnalysisTypes = value;
            }        
        }

        /// <summary>
        /// Created on first read; getCacheData fills it with colours, hospitals and highlight
        /// lists.
        /// </summary>
        public Dictionary<String, Object> LookupCache
        {
            get 
            {
                if (m_lookupCache == null)
                {
                    m_lookupCache = new Dictionary<String, object>();
                }
                return m_lookupCache;
            }
            set { m_lookupCache = value; }
        }

        public Dictionary<enCSlideTextFontSize10, short> LookupFontSize
        {
            get 
            {
                if (m_lookupFontSize == null)
                {
                    m_lookupFontSize = new Dictionary<enCSlideTextFontSize10, short>();
                }
                return m_lookupFontSize; 
            }
            set { m_lookupFontSize = value; }
        }

        private Presentation m_presentation;
        private ws932 m_projectService;
        private List<int> m_scenarioHospitalIDs;
        private Dictionary<String, String> m_reportStyleFields;
        private List<enCEAnalysisType932> m_scenarioAnalysisTypes;

        /// <summary>
        /// Created on first use and reused for every later hospital lookup.
        /// </summary>
        public ws932 ProjectService
        {
            get
            {
                if (m_projectService == null)
                {
                    m_projectService = new ws932();
                }
                return m_projectService;
            }
        }

        /// <summary>
        /// Chart image paths keyed by the ID from getReportFieldChartID, e.g.
        /// Chart_Hosp_42_Analysis_3. The per-hospital path checks the key first and falls back to a
        /// table or an exception; list-view charts read it with the indexer, so every hospital
        /// needs an entry.
        /// </summary>
        public Dictionary<String, String> LookupChartImageFilePath { get; set; }

        /// <summary>
        /// The deck being built; when it is null Export writes nothing.
        /// </summary>
        public Presentation Presentation 
        {
            get { return m_presentation; }
            set { m_presentation = value; } 
        }

        /// <summary>
        /// Slide count of the template as loaded, recorded by Populate before any cloning; it
        /// locates template slides from the end of the deck and tells Export how many trailing
        /// slides to delete.
        /// </summary>
        private int NumSlidesTemplatePresentation { get; set; }

        /// <summary>
        /// Sets rendering defaults, then loads the template; the resets in SetPresentationTemplate
        /// (Grid view mode, empty lookups, new report handler) therefore apply last, so configure
        /// the builder only after construction.
        /// </summary>
        public CPresentationBuilder932(String templateFilePath, String licenseFilePath)
        {
            ValidateEmptyContent = false;
            FitShapeToText = true;
            PresentationDetail = new CPresentationDetail10();
            SetPresentationTemplate(templateFilePath, licenseFilePath);
        }       

        
        /// <summary>
        /// Scans every slide's notes for a marker of the form TEMPLATE|enCSlideTemplateType932.Name
        /// and records that slide's index under the named type. For example the notes
        /// TEMPLATE|enCSlideTemplateType932.Title register the slide as the Title template. Notes
        /// of any other form, or whose second part does not start with the enum type name, leave
        /// the slide unregistered.
        /// </summary>
        protected void Populate()
        {


            Type slideConfigType = typeof(enCSlideTemplateType932);            
            for (int i = 0; i < Presentation.Slides.Count; i++)
            {
                Slide mySlide = Presentation.Slides[i];

                String tmpSlideNotes = (mySlide.Notes != null) ? mySlide.Notes.Text : "";
                // Splitting on '|' with empty entries removed means TEMPLATE||X still yields two
                // parts, while a note with three or more parts is skipped.
                String[] slideNoteToks = CLibraryUtils.ForceString(tmpSlideNotes).Split(new String[] { "|" }, StringSplitOptions.RemoveEmptyEntries);
                if (slideNoteToks.Length == 2)
                {
                    String slideConfigScope = slideNoteToks[0];
                    if (slideConfigScope.Equals("TEMPLATE", StringComparison.InvariantCultureIgnoreCase))
                    {
                        String slideConfigScopeType = slideNoteToks[1];

                        CSlideDetail932 tmpSlideDetail = new CSlideDetail932();
                        if (slideConfigScopeType.StartsWith(slideConfigType.Name, StringComparison.InvariantCultureIgnoreCase))
                        {
                            // Only the text after the last dot is parsed. Enum.Parse throws if
                            // that text names no member, and LookupSlideTemplate.Add throws if two
                            // slides claim the same type, because the dictionary is not cleared
                            // here.
                            int ndx = slideConfigScopeType.LastIndexOf(".");
                            if (ndx >= 0)
                            {
                                enCSlideTemplateType932 templateType = (enCSlideTemplateType932)Enum.Parse(slideConfigType, slideConfigScopeType.Substring(ndx + 1));
                                tmpSlideDetail.TemplateType = templateType;
                            }
                            else
                            {
                                tmpSlideDetail = null;
                            }
                        }
                        else
                        {
                            tmpSlideDetail = null;
                        }
                        if (tmpSlideDetail != null)
                        {
                            tmpSlideDetail.SlideIndex = i;
                            LookupSlideTemplate.Add(tmpSlideDetail.TemplateType, tmpSlideDetail);
                        }                        
                    }
                }

            }
            // Recorded after the scan and before any clone is inserted, so it equals the original
            // template size.
            NumSlidesTemplatePresentation = Presentation.Slides.Count;

        }

        /// <summary>
        /// Returns filePath unchanged whether or not a presentation is loaded; with none, nothing
        /// is written. With one, it builds every slide in the loaded deck itself and saves it in
        /// the older binary PPT format.
        /// </summary>
        public virtual String Export(String filePath)
        {
            String tmpFilePath = filePath;
            if (Presentation != null)
            {                

                // Clears memoised colours, hospitals and highlight lists so each export reads them
                // fresh.
                LookupCache = null;

                Populate();

                // offset is the 0-based insert index for the next generated slide. Every clone
                // goes in at offset and advances it, so generated slides stay in order ahead of
                // the template slides.
                int offset = 0;

                //Title
                CSlideDetail932 titleSlide = null;
                if (LookupSlideTemplate.ContainsKey(enCSlideTemplateType932.Title))
                {
                    titleSlide = LookupSlideTemplate[enCSlideTemplateType932.Title];
                }
                // A title slide is produced only when a Title template exists; otherwise the first
                // generated slide goes in at index 0.
                if (titleSlide != null && titleSlide.SlideIndex >= 0)
                {
                    // This overload neither fills the section title nor styles legends, and it
                    // leaves offset alone, which is why offset is advanced by hand below.
                    Slide tmpSlide = cloneTemplateSlide(enCSlideTemplateType932.Title, offset);
                    
                    Dictionary<String, String> tokenLookup = new Dictionary<string, string>();
                    tokenLookup.Add(TOKEN_PRESENTATION_TITLE, "");
                    tokenLookup.Add(TOKEN_PRESENTATION_SUBTITLE, "");

                    if (PresentationDetail != null)
                    {
                        tokenLookup[TOKEN_PRESENTATION_TITLE] = CLibraryUtils.ForceString(PresentationDetail.Title);
                        tokenLookup[TOKEN_PRESENTATION_SUBTITLE] = CLibraryUtils.ForceString(PresentationDetail.Subtitle);
                    }
                    foreach (String token in tokenLookup.Keys)
                    {
                        Aspose.Slides.Shape tmpShape = tmpSlide.FindShape(token);
                        if (tmpShape != null)
                        {
                            String tmpTextVal = CLibraryUtils.ForceString(tokenLookup[token]);
                            if (tmpTextVal == "")
                            {
                                tmpTextVal = " ";//Force the ToString method evaluate to a nonempty string to render/replace text
                            }                            
                            // Only the first paragraph is replaced, with newlines turned into
                            // spaces so the value stays on one line. The first portion's colour is
                            // read before and written back after, so the template colour survives;
                            // a frame with no paragraphs is left as it is.
                            if (tmpShape.TextFrame != null && tmpShape.TextFrame.Paragraphs != null && tmpShape.TextFrame.Paragraphs.Count > 0)
                            {
                                Color tmpColor = tmpShape.TextFrame.Paragraphs[0].Portions[0].FontColor;
                                tmpShape.TextFrame.Paragraphs[0].Text = tmpTextVal.Replace(Environment.NewLine, " ");
                                tmpShape.TextFrame.Paragraphs[0].Portions[0].FontColor = tmpColor;
                            }                            
                        }
                    }
                    offset++;
                }

                //Handle output mode
                if (AnalysisExportViewMode == enCAnalysisResultViewMode932.List)
                {
                    // List mode builds one combined section; otherwise a per-hospital section is
                    // added for each ID in ScenarioHospitalIDs, in list order.
                    populateResultSlides(ref  offset);
                }
                else
                {
                    foreach (int hospitalID in ScenarioHospitalIDs)
                    {                                                              
                        populateHospitalSlides(hospitalID, ref  offset);                        
                    }                    
                }
                
                //Remove unnecessary template slides
                int totalSlides = Presentation.Slides.Count;
                // Every generated slide was inserted before the template slides, so the originals
                // are the last NumSlidesTemplatePresentation slides. Each pass removes the current
                // last slide: with 4 template slides and 20 slides in total, positions 20, 19, 18
                // and 17 are removed.
                for (int i = 0; i < NumSlidesTemplatePresentation; i++)
                {
                    Slide slide = Presentation.GetSlideByPosition(totalSlides);
                    Presentation.Slides.Remove(slide);
                    totalSlides--;
                }

                //Generate presentation
                Presentation.Save(filePath, Aspose.Slides.Export.SaveFormat.Ppt);
            }
            return tmpFilePath;
        }



        /// <summary>
        /// Builds the list-view section: one Hospital Details summary slide with a column per
        /// hospital, then one slide per analysis type. Table analyses become a
        /// TBL_TEMPLATE_LIST_{type} table spanning every hospital; other analyses become a
        /// comparison chart with one labelled image row per hospital. Hospitals are loaded through
        /// getHospital, which memoises them.
        /// </summary>
        private void populateResultSlides(ref int offset)
        {
            CTableTemplate10 tblTemplate = null;            
            Slide slide = null;            
            CEHospital932s hospitals = new CEHospital932s();

            //Cache hospitals
            foreach (int hospitalID in ScenarioHospitalIDs)
            {
                hospitals.Add(getHospital(hospitalID));
            }

            //Resulting hospital summary slide
            slide = cloneTemplateSlide(enCSlideTemplateType932.Content, ref offset, "Hospital Details", 0);
            // The null hospital is ignored here because the list-view summary reads every ID from
            // ScenarioHospitalIDs; the slide was cloned with hospital ID 0, so its legends get no
            // highlighting.
            configureHospitalSummarySlide(slide, ref offset, null, true);
            
            //Analysis result slide
            foreach (enCEAnalysisType932 analysisTypeID in ScenarioAnalysisTypes)
            {
                object contentElement = null;
                enCSlideTemplateType932 templateTypeID = getSlideTemplateTypeForAnalysis(analysisTypeID);

                if (isAnalysisTypeTable(analysisTypeID))
                {
                    CTableTemplate10 tmpTableTemplate = null;
                    // The TBL_TEMPLATE_LIST_ prefix is matched later in ProcessElement to
                    // left-align the header row of the finished table.
                    tmpTableTemplate = getDefaultTableTemplate(string.Format("TBL_TEMPLATE_LIST_{0}", (int)analysisTypeID));
                    populateTableContentFromFields(tmpTableTemplate, 0, analysisTypeID, true);
                    tmpTableTemplate.ApplySlideOffset = true;
                    // 1.25 cm becomes ceil(1.25 / 0.0044) = 285 units; a positive row height also
                    // makes RenderGroup build the table row by row so it can split across slides.
                    tmpTableTemplate.RowHeight = ConvertFromCM(1.25);
                    // Widens the table to 97% of the content width while keeping the 75% height
                    // from getDefaultTableTemplate.
                    tmpTableTemplate.SetBoxRatio(0.97f, tmpTableTemplate.SlidePctHeight);

                    contentElement = tmpTableTemplate;
                } 
                else
                {
                    //setup a chart
                    CComparisonChartTemplate932 tmpChartTemplate = new CComparisonChartTemplate932();
                    tmpChartTemplate.IncludeDividerLine = true;
                    tmpChartTemplate.PreserveImageAspectRatio = false;

                    //populate a chart
                    foreach (CEHospital932 hospital in hospitals)
                    {
                        CComparisonChartItem932 tmpHospChartItem = new CComparisonChartItem932();
                        tmpHospChartItem.Label = hospital.Name;
                        // The indexer throws KeyNotFoundException when a hospital has no image for
                        // this analysis, so list-view charts need an image entry for every
                        // hospital.
                        tmpHospChartItem.FilePath = LookupChartImageFilePath[getReportFieldChartID(hospital.HospitalID, analysisTypeID)];

                        tmpChartTemplate.Items.Add(tmpHospChartItem);
                    }

                    tmpChartTemplate.ApplySlideOffset = true;                    
                    // The chart box takes 82% of the content width and 77% of its height;
                    // RenderGroup divides that height evenly among the hospital rows.
                    tmpChartTemplate.SetBoxRatio(0.82f, 0.77f);

                    contentElement = tmpChartTemplate;
                }
                if (contentElement != null)
                {
                    // The slide is cloned only once the content exists; Render may add further
                    // Content slides after it if the element overflows.
                    slide = cloneTemplateSlide(templateTypeID, ref offset, getAnalysisTitle(analysisTypeID), 0);
                    Render(ref slide, null, contentElement, ref offset);
                }

            }

        }

        /// <summary>
        /// Maps an analysis type to its slide title. Disease titles embed the OutcomeDiseaseName
        /// report field, table types take their title from getReportFieldAnalysisTableTitle, and
        /// any unlisted type yields an empty title, which cloneTemplateSlide turns into a single
        /// space.
        /// </summary>
        private String getAnalysisTitle(enCEAnalysisType932 analysisTypeID)
        {
            String tmpTitle = "";
            switch (analysisTypeID)
            {
                case enCEAnalysisType932.PatientMix:
                    tmpTitle = "Patient Mix";
                    break;
                case enCEAnalysisType932.OperatingMargin:
                    tmpTitle = "Operating Margin";
                    break;
                case enCEAnalysisType932.OperatingMarginYearlyComponents:
                    tmpTitle = "Operating Costs by Category";
                    break;
                case enCEAnalysisType932.ValueBasedPurchasingScores:
                    tmpTitle = "Value-based Purchasing Scores (VBP)";
                    break;
                case enCEAnalysisType932.HospitalAcquiredConditions:
                    tmpTitle = "Hospital Acquired Conditions (HAC)";
                    break;
                case enCEAnalysisType932.HospitalAcquiredInfections:
                    tmpTitle = "Hospital Acquired Infections (HAI)";
                    break;
                case enCEAnalysisType932.Readmissions:
                    tmpTitle = "Readmissions";
                    break;
                case enCEAnalysisType932.PatientSatisfaction:
                    tmpTitle = "Patient Satisfaction (HCAHPS)";
                    break;
                case enCEAnalysisType932.DiseaseCost:
                    tmpTitle = String.Format("Cost and Income ({0} Related)", getReportFieldDiseaseName());
                    break;
                case enCEAnalysisType932.DiseaseCostYearlyComponents:
                    tmpTitle = String.Format("Costs by Category ({0} Related)", getReportFieldDiseaseName());
                    break;                
                case enCEAnalysisType932.ValueBasedPurchasingScoresTable:
                case enCEAnalysisType932.OperatingMarginSummaryTable:
                    tmpTitle = getReportFieldAnalysisTableTitle(analysisTypeID);
                    break;
            }
            return tmpTitle;
        }

        /// <summary>
        /// Builds one hospital's section: a divider slide, a profile slide with the summary table,
        /// then a slide per analysis type. An analysis with an image in LookupChartImageFilePath
        /// gets that picture; without one, table analyses get a subheading plus a
        /// TBL_TEMPLATE_DYNAMIC_ table, and any other analysis throws InvalidOperationException
        /// naming the missing chart key.
        /// </summary>
        private void populateHospitalSlides(int hospitalID, ref int offset)
        {
            Slide slide = null;
            CEHospital932 hospital = getHospital(hospitalID);
            // A null result or a HospitalID of 0 skips the hospital, producing no slides for it.
            if (hospital != null && hospital.HospitalID != 0)
            {
                String hospitalName = hospital.Name;

                //Divider
                slide = cloneHospitalSlide(enCSlideTemplateType932.Divider, ref offset, hospital);
                
                //Hospital Profile
                slide = cloneHospitalSlide(enCSlideTemplateType932.Content, ref offset, hospital);
                // Fills the profile slide with a one-column summary of this hospital's address,
                // beds, ownership and related fields.
                configureHospitalSummarySlide(slide, ref offset, hospital); 
                                                
                //Analysis result slides
                foreach (enCEAnalysisType932 analysisTypeID in ScenarioAnalysisTypes)
                {                    
                    object contentElement = null;
                    enCSlideTemplateType932 templateTypeID = getSlideTemplateTypeForAnalysis(analysisTypeID);

                    if (hasChartImage(hospital.HospitalID, analysisTypeID))
                    {
                        CChartImageTemplate932 chartElement = getChartImageTemplateItem(hospital.HospitalID, analysisTypeID);
                        // The picture box is 75% of the content width by 60% of its height, and
                        // its own X of 1.75 cm (ceil(1.75 / 0.0044) = 398 units) is added to the
                        // content offset.
                        chartElement.SetBoxRatio(0.75f, 0.6f);
                        chartElement.Position.X = ConvertFromCM(1.75);
                        contentElement = chartElement;
                    }
                    else
                    {
                        List<Object> tmpElementGroup = new List<Object>();
                        CTextTemplate10 tmpTextLabel = new CTextTemplate10();
                        tmpTextLabel.TextType = enCTextTemplateType10.Subheading;
                        tmpTextLabel.ApplySlideOffset = true;


                        // Encodes analysis type and hospital in the table ID, e.g.
                        // TBL_TEMPLATE_DYNAMIC_7_42; ProcessElement splits the ID back apart to
                        // colour highlighted row labels red.
                        String tableTemplateId = string.Format("TBL_TEMPLATE_DYNAMIC_{0}_{1}", (int)analysisTypeID, hospitalID);
                        CTableTemplate10 tmpTableTemplate = getDefaultTableTemplate(tableTemplateId);

                        if (isAnalysisTypeTable(analysisTypeID))
                        {                            
                            populateTableContentFromFields(tmpTableTemplate, hospitalID, analysisTypeID, false);

                            //Table
                            tmpTextLabel.Text = getReportFieldAnalysisTableTitle(analysisTypeID);
                            tmpTableTemplate.RowHeight = ConvertFromCM(1.25);

                            //Formatting
                            tmpTextLabel.SlidePctWidth = 0.82f;
                            tmpElementGroup.Add(tmpTextLabel);
                            tmpElementGroup.Add(tmpTableTemplate);
                            slide = cloneHospitalSlide(templateTypeID, ref offset, hospital);
                            RenderGroup(ref slide, null, tmpElementGroup, ref offset);
                        }
                        else
                        {
                            throw new InvalidOperationException("Chart image not found: " + getReportFieldChartID(hospital.HospitalID, analysisTypeID));                            
                        }
                    }
                    if (contentElement != null)
                    {
                        // Every element that reaches here is a chart image template, so the cast
                        // holds; ApplySlideOffset makes it start from ContentOffsetPosition.
                        CShapeTemplateBase10 tmpShapeTemplate = (CShapeTemplateBase10)contentElement;
                        tmpShapeTemplate.ApplySlideOffset = true;                        
                        slide = cloneHospitalSlide(templateTypeID, ref offset, hospital);
                        Render(ref slide, null, contentElement, ref offset);
                    }
                }
            }
        }

        /// <summary>
        /// Only the two summary-table types render as tables; every other analysis type is treated
        /// as a chart.
        /// </summary>
        private bool isAnalysisTypeTable(enCEAnalysisType932 analysisTypeID)
        {
            bool isTable = true;
            switch (analysisTypeID)
            {
                case enCEAnalysisType932.ValueBasedPurchasingScoresTable:
                case enCEAnalysisType932.OperatingMarginSummaryTable:
                    isTable = true;
                    break;
                default:
                    isTable = false;
                    break;
            }
            return isTable;
        }

        /// <summary>
        /// The VBP table title is "&lt;disease&gt; Related" from OutcomeDiseaseName; the operating
        /// summary title is the OperationalSummaryName report field as returned; other types give
        /// an empty string.
        /// </summary>
        private String getReportFieldAnalysisTableTitle(enCEAnalysisType932 analysisTypeID)
        {
            String tmpTitle = "";
            switch (analysisTypeID)
            {
                case enCEAnalysisType932.ValueBasedPurchasingScoresTable:
                    tmpTitle = CLibraryUtils.ForceString(string.Format("{0} Related", getReportFieldDiseaseName()));
                    break;
                case enCEAnalysisType932.OperatingMarginSummaryTable:
                    tmpTitle = this.ReportHandlerInstance.GetReportField("OperationalSummaryName");
                    break;
            }
            return tmpTitle;
        }

        /// <summary>
        /// Passed through ForceString, so a missing report field gives an empty name and titles
        /// read like "Cost and Income ( Related)".
        /// </summary>
        private String getReportFieldDiseaseName()
        {
            return CLibraryUtils.ForceString(ReportHandlerInstance.GetReportField("OutcomeDiseaseName"));
        }


        /// <summary>
        /// Pairs the chart ID with its image path; call only after hasChartImage, since the indexer
        /// throws for a missing key.
        /// </summary>
        private CChartImageTemplate932 getChartImageTemplateItem(int hospitalID, enCEAnalysisType932 analysisTypeID)
        {
            String filePath = getReportFieldChartID(hospitalID, analysisTypeID);
            CChartImageTemplate932 chartImage = new CChartImageTemplate932(filePath, LookupChartImageFilePath[filePath]);
            return chartImage;
        }

        /// <summary>
        /// False when no lookup is assigned or it has no entry for this hospital and analysis.
        /// </summary>
        private bool hasChartImage(int hospitalID, enCEAnalysisType932 analysisTypeID)
        {
            String imageKey = getReportFieldChartID(hospitalID, analysisTypeID);

            return (LookupChartImageFilePath != null && LookupChartImageFilePath.ContainsKey(imageKey));
        }

        /// <summary>
        /// Builds the key shared by chart images: hospital 42 and an analysis value of 3 give
        /// Chart_Hosp_42_Analysis_3.
        /// </summary>
        private String getReportFieldChartID(int hospitalID, enCEAnalysisType932 analysisTypeID)
        {
            return String.Format("Chart_Hosp_{0}_Analysis_{1}", hospitalID, (int)analysisTypeID);
        }

        /// <summary>
        /// Chooses which template slide hosts an analysis; the chart templates picked here carry
        /// legend shapes that configureSlideTemplate colours and labels. Types not listed fall back
        /// to Content for tables and ContentChart for charts.
        /// </summary>
        private enCSlideTemplateType932 getSlideTemplateTypeForAnalysis(enCEAnalysisType932 analysisTypeID)
        {
            enCSlideTemplateType932 templateTypeID = enCSlideTemplateType932.Content;
            switch (analysisTypeID)
            {
                case enCEAnalysisType932.PatientMix:
                    templateTypeID = enCSlideTemplateType932.ChartDischarge;
                    break;                                            
                case enCEAnalysisType932.ValueBasedPurchasingScores:
                case enCEAnalysisType932.HospitalAcquiredConditions:
                case enCEAnalysisType932.HospitalAcquiredInfections:
                case enCEAnalysisType932.Readmissions:
                case enCEAnalysisType932.PatientSatisfaction:
                    templateTypeID = enCSlideTemplateType932.ChartHospNationCompare;
                    break;
                case enCEAnalysisType932.DiseaseCostYearlyComponents:
                    templateTypeID = enCSlideTemplateType932.ChartCostCategory;
                    break;
                case enCEAnalysisType932.OperatingMarginYearlyComponents:
                    templateTypeID = enCSlideTemplateType932.ChartOperationalCostCategory;
                    break;                
                default:
                    if (isAnalysisTypeTable(analysisTypeID))
                    {
                        //Table Status
                        templateTypeID = enCSlideTemplateType932.Content;
                    }
                    else
                    {
                        //Chart Status
                        templateTypeID = enCSlideTemplateType932.ContentChart;
                    }
                    break;
            }
            return templateTypeID;
        }

        /// <summary>
        /// Fills a table template from report fields TABLE_Hosp_{id}_Analysis_{type}_NumRows,
        /// ..._Row_{n}_Header and ..._Row_{n}_Value, with n starting at 1. In the per-hospital view
        /// each row is header then value. In the list view a header row of a blank plus hospital
        /// names comes first, and each data row holds a header then one value per hospital. NumRows
        /// goes through ForceInt with 0 as its fallback.
        /// </summary>
        private void populateTableContentFromFields(CTableTemplate10 tbl, int hospitalID, enCEAnalysisType932 analysisTypeID, bool isListView)
        {
            List<List<String>> rowItems = new List<List<string>>();

            CEHospital932s hosptials = new CEHospital932s();
            CTableTemplateRow10 hospitalRow = null;

            //Add header row
            if (isListView)
            {
                //setup a list
                foreach (int hospID in ScenarioHospitalIDs)
                {
                    hosptials.Add(getHospital(hospID));
                }
                // The leading blank cell sits above the row-header column; hospital names are
                // appended to this row inside the loop.
                hospitalRow = tbl.AddEmptyRow(enCTableRowType.Header);
                hospitalRow.AddCell("");                
            }
            else
            {
                hosptials.Add(getHospital(hospitalID));
            }

            bool isFirstElement = true;
            foreach (CEHospital932 hospital in hosptials)
            {
                String tablePrefix = string.Format("TABLE_Hosp_{0}_Analysis_{1}_", hospital.HospitalID, (int)(analysisTypeID));
                int numRows = CLibraryUtils.ForceInt(ReportHandlerInstance.GetReportField(tablePrefix + "NumRows"), 0);
                String tmpStr;

                if (hospitalRow != null)
                {
                    //Handle list view row header
                    hospitalRow.AddCell(hospital.Name);
                }                
                
                // Rows are added when the first hospital is read or a later one reports more rows.
                // Example: hospital A has 2 rows and B has 3. After A the rows are [hA1, vA1] and
                // [hA2, vA2]; B adds row 3 as [hB3, blank] and then appends its values, giving
                // [hA1, vA1, vB1], [hA2, vA2, vB2] and [hB3, blank, vB3].
                if (isFirstElement || rowItems.Count < numRows)
                {
                    for (int i = rowItems.Count; i < numRows; i++)
                    {
                        // a row the earlier hospitals lack: its header, then a blank cell for each of them
                        rowItems.Add(isFirstElement ? new List<string>() : new[] { CLibraryUtils.ForceString(ReportHandlerInstance.GetReportField(string.Format("{0}Row_{1}_Header", tablePrefix, i + 1))) }
                            .Concat(Enumerable.Repeat("", hosptials.IndexOf(hospital))).ToList());
                    }
                }
                for (int i = 0; i < numRows; i++)
                {
                    List<String> rowCellItems = rowItems[i];
                    tmpStr = string.Format("{0}Row_{1}_", tablePrefix, i + 1);
                    // Row headers come from the first hospital; later hospitals add only values,
                    // plus headers for rows they add beyond the existing count.
                    if (isFirstElement)
                    {                        
                        rowCellItems.Add(CLibraryUtils.ForceString(ReportHandlerInstance.GetReportField(tmpStr + "Header")));
                    }
                                        
                    rowCellItems.Add(CLibraryUtils.ForceString(ReportHandlerInstance.GetReportField(tmpStr + "Value")));
                }
                if (isFirstElement)
                {
                    isFirstElement = false;
                }                
            }

            // Rows become table rows only after all hospitals are read, since any row can gain
            // cells from each hospital.
            foreach (List<String> rowCellItems in rowItems)
            {
                CTableTemplateRow10 tmpHospitalRow = tbl.AddEmptyRow(enCTableRowType.Data);                
                foreach (String cellData in rowCellItems)
                {
                    tmpHospitalRow.AddCell(cellData);
                }
            }
        }


        /// <summary>
        /// Builds the same prefix that populateTableContentFromFields formats inline, e.g.
        /// TABLE_Hosp_42_Analysis_3_.
        /// </summary>
        private String getReportFieldTablePrefixID(int hospitalID, enCEAnalysisType932 analysisTypeID)
        {
            return string.Format("TABLE_Hosp_{0}_Analysis_{1}_", hospitalID, (int)(analysisTypeID));
        }

        /// <summary>
        /// Reads NumRows through the handler passed in rather than ReportHandlerInstance, with 0 as
        /// the ForceInt fallback.
        /// </summary>
        private int getReportFieldTableNumRows(int hospitalID, enCEAnalysisType932 analysisTypeID, CReportHandlerBase reportHandler)
        {
            String tablePrefix = getReportFieldTablePrefixID(hospitalID, analysisTypeID);
            int numRows = CLibraryUtils.ForceInt(reportHandler.GetReportField(tablePrefix + "NumRows"), 0);
            return numRows;
        }
      
        /// <summary>
        /// Loads a hospital through the cache key HOSPITAL_ITEM_{id}, so each ID reaches the
        /// service at most once per export; the as-cast yields null if the cached value is not a
        /// hospital.
        /// </summary>
        private CEHospital932 getHospital(int hospitalID)
        {
            CEHospital932 tmp = getCacheData(string.Format("HOSPITAL_ITEM_{0}", hospitalID)) as CEHospital932;
            return tmp;
        }

        /// <summary>
        /// Calls the project service with the two flag arguments as written. A null result, null
        /// data or data of another type yields a new empty CEHospital932, so this method does not
        /// return null.
        /// </summary>
        private CEHospital932 serviceHospitalGetByPrimaryKey(int hospitalID)
        {
            CServiceResult result = ProjectService.HospitalGetByPrimaryKey(hospitalID, false, true);
            CEHospital932 item = null;
            if (result != null && result.Data != null)
            {
                item = result.Data as CEHospital932;
            }
            if (item == null)
            {
                item = new CEHospital932();
            }
            return item;
        }




        //Configure Additional Slides

        private void configureSlideTemplate(Slide slide, enCSlideTemplateType932 templateType, int hospitalID)
        {
            // Dispatches legend styling by template type; other types get none. The
            // national-compare case colours one legend from LegendColor_Nation and labels it
            // National Average, split over two lines when the view mode is not Grid.
            switch (templateType)
            {
                case enCSlideTemplateType932.ChartDischarge:
                    configureLegendStyles(slide, enCEAnalysisType932.PatientMix, "%%DISCHARGE_LEGEND_{0}%%", "%%DISCHARGE_LABEL_{0}%%", hospitalID);
                    break;
                case enCSlideTemplateType932.ChartCostCategory:
                    configureLegendStyles(slide, enCEAnalysisType932.DiseaseCostYearlyComponents, "%%COST_CATEGORY_LEGEND_{0}%%", "%%COST_CATEGORY_LABEL_{0}%%", hospitalID);
                    break;
                case enCSlideTemplateType932.ChartOperationalCostCategory:
                    configureLegendStyles(slide, enCEAnalysisType932.OperatingMarginYearlyComponents, "%%OP_COST_LEGEND_{0}%%", "%%OP_COST_LABEL_{0}%%", hospitalID);
                    break;
                case enCSlideTemplateType932.ChartHospNationCompare:
                    configureLegendStyles(slide, null, "%%NATION_LEGEND%%", "LegendColor_Nation", "%%NATION_LABEL%%", (AnalysisExportViewMode == enCAnalysisResultViewMode932.Grid) ? "National Average" : "National\nAverage", 0);
                    break;
            }             
        }

        /// <summary>
        /// Shortcut for the repeated-legend mode without labels, style key or default text.
        /// </summary>
        private void configureLegendStyles(Slide slide, enCEAnalysisType932 analysisType, String shapeFormatStr, int hospitalID)        
        {
            configureLegendStyles(slide, analysisType, shapeFormatStr, null, null, null, hospitalID);
        }

        /// <summary>
        /// Shortcut for the repeated-legend mode with labels but no default label text.
        /// </summary>
        private void configureLegendStyles(Slide slide, enCEAnalysisType932 analysisType,  String shapeFormatStr, String shapeLabelFormatStr, int hospitalID)        
        {
            configureLegendStyles(slide, analysisType, shapeFormatStr, null, shapeLabelFormatStr, null, hospitalID);
        }

        /// <summary>
        /// With an analysis type it reads LegendCount_{type} and, for n from 1 to that count, fills
        /// the shape whose alt text is shapeFormatStr formatted with n, using colour
        /// LegendColor_{type}_{n}, then sets label n. Example: type value 3 and count 2 give shapes
        /// ..._1 and ..._2 with colours LegendColor_3_1 and LegendColor_3_2. Without a type,
        /// shapeFormatStr is the literal alt text and styleColorKey the colour key.
        /// </summary>
        private void configureLegendStyles(Slide slide, enCEAnalysisType932? analysisType, String shapeFormatStr, String styleColorKey, String shapeLabelFormatStr, String labelDefaultText, int hospitalID)
        {
            if (analysisType.HasValue && analysisType.HasValue) //Execute as group of repeated legends
            {
                String colorListFormatStr = "LegendColor_" + ((int)analysisType.Value) + "_{0}";
                // Read with the indexer, so ReportStyleFields must hold the count, and the colour
                // key for each legend shape found; a missing key throws.
                int legendCount = CLibraryUtils.ForceInt(ReportStyleFields[String.Format("LegendCount_{0}", (int)analysisType.Value)]);

                shapeLabelFormatStr = CLibraryUtils.ForceString(shapeLabelFormatStr);
                bool isHandleLegendLabels = (shapeLabelFormatStr != "");

                for (int i = 0; i < legendCount; i++)
                {
                    Aspose.Slides.Shape shape = null;

                    //Color keys
                    shape = slide.FindShape(String.Format(shapeFormatStr, i + 1));
                    if (shape != null)
                    {
                        //Configure Color
                        String tmpColor = ReportStyleFields[String.Format(colorListFormatStr, i + 1)];
                        shape.FillFormat.Type = FillType.Solid;
                        shape.FillFormat.ForeColor = ForceColorFromHex(tmpColor);
                    }
                    //Labels
                    if (isHandleLegendLabels)
                    {
                        // The 0-based legend index is passed on to pick both the label text and
                        // the highlight flag at that position.
                        setLegendLabelText(slide, String.Format(shapeLabelFormatStr, i + 1), i, analysisType.Value, labelDefaultText, hospitalID);                          
                    }
                }
            }
            else //Execute as one off style
            {
                Aspose.Slides.Shape shape = slide.FindShape(shapeFormatStr);
                if (shape != null)
                {
                    String tmpColor = ReportStyleFields[styleColorKey];
                    shape.FillFormat.Type = FillType.Solid;
                    shape.FillFormat.ForeColor = ForceColorFromHex(tmpColor);

                    // The label is set only when the colour shape itself exists.
                    if (CLibraryUtils.ForceString(shapeLabelFormatStr) != "")
                    {
                        setLegendLabelText(slide, shapeLabelFormatStr, -1, null, labelDefaultText, 0);
                    }
                }
            }            
        }

        /// <summary>
        /// Sets the first portion of a legend label to defaultText or, for the three legend
        /// analysis types, to entry index of a CReportHandler932 label array chosen by view mode;
        /// index must lie within that array. For a real hospital, an entry of True at the same
        /// index in LegendLabelHighlight_{hospital}_{type} turns the label red.
        /// </summary>
        private void setLegendLabelText(Slide slide, String shapeAltTxt, int index, enCEAnalysisType932? analysisType, String defaultText, int hospitalID)
        {
            Aspose.Slides.Shape shape = slide.FindShape(shapeAltTxt);
            if (shape != null)
            {
                String tmpText = CLibraryUtils.ForceString(defaultText);

                String[] lookupValues = null;
                if (analysisType.HasValue && analysisType.HasValue)
                {
                    bool isExportModeGrid = (AnalysisExportViewMode == enCAnalysisResultViewMode932.Grid);
                    switch (analysisType.GetValueOrDefault())
                    {
                        case enCEAnalysisType932.DiseaseCost:
                            break;
                        case enCEAnalysisType932.PatientMix:
                            lookupValues = CReportHandler932.EXPORT_LABELS_DISCHARGES;
                            break;
                        case enCEAnalysisType932.DiseaseCostYearlyComponents:
                            if (isExportModeGrid)
                            {
                                lookupValues = CReportHandler932.EXPORT_LABELS_DISEASE_COST_CATEGORY_GRID;
                            }
                            else
                            {
                                lookupValues = CReportHandler932.EXPORT_LABELS_DISEASE_COST_CATEGORY_LIST;
                            }
                            break;
                        case enCEAnalysisType932.OperatingMarginYearlyComponents:
                            if (isExportModeGrid)
                            {
                                lookupValues = CReportHandler932.EXPORT_LABELS_OPERATIONAL_COST_CATEGORY_GRID;
                            }
                            else
                            {
                                lookupValues = CReportHandler932.EXPORT_LABELS_OPERATIONAL_COST_CATEGORY_LIST;
                            }
                            break;
                        case enCEAnalysisType932.OperatingMarginSummaryTable:
                            break;
                    }
                }
                if (lookupValues != null)
                {
                    tmpText = lookupValues[index];
                }

                Portion tmpView = shape.TextFrame.Paragraphs[0].Portions[0];
                tmpView.Text = tmpText;

                //Configure style based on highlight settings
                if (hospitalID != 0 && analysisType.HasValue && analysisType.HasValue)
                {
                    List<enCETriState> tmpColors = null;
                    tmpColors = (List<enCETriState>)this.getCacheData(string.Format("LegendLabelHighlight_{0}_{1}", hospitalID, (int)analysisType.Value));
                    if (tmpColors != null && index >= 0 && index < tmpColors.Count && tmpColors[index] == enCETriState.True)
                    {
                        tmpView.FontColor = Color.Red;
                    }
                }
            }
        }

        /// <summary>
        /// Parses colour text such as #RRGGBB with ColorTranslator.FromHtml; null, empty or
        /// unparseable input gives Color.Transparent instead of an exception.
        /// </summary>
        private static Color ForceColorFromHex(String hexColor)
        {
            Color clr = Color.Transparent;            
            if (CLibraryUtils.ForceString(hexColor) != "")
            {
                try
                {
                    clr = System.Drawing.ColorTranslator.FromHtml(hexColor);
                }
                catch(Exception ex)
                {
                    clr = Color.Transparent;
                }
            }       
            return clr;
        }

        /// <summary>
        /// Per-hospital form of the summary table: one value column for the given hospital.
        /// </summary>
        private void configureHospitalSummarySlide(Slide slide, ref int offset, CEHospital932 hospital)
        {
            configureHospitalSummarySlide(slide, ref offset, hospital, false);
        }

        /// <summary>
        /// Builds the TblHospitalSummary table: one data row per field, captioned in upper case,
        /// with one value cell per hospital. In list view the hospitals come from
        /// ScenarioHospitalIDs and a header row of names comes first; otherwise only hospitalItem
        /// is used. Rendering goes through Render, so an overlong table continues on cloned Content
        /// slides.
        /// </summary>
        private void configureHospitalSummarySlide(Slide slide, ref int offset, CEHospital932 hospitalItem, bool isListView)
        {
            CTableTemplate10 tmpProfileSummaryTemplate = this.getDefaultTableTemplate("TblHospitalSummary");

            // Keyed by Enum so fields from enColHospital932 and enColHospital932Ext share one map;
            // boxed enum equality also compares the enum type, so equal numeric values from the
            // two enums don't collide.
            Dictionary<Enum, String> fieldLookup = new Dictionary<Enum, string>();
            CEHospital932s hospitals = new CEHospital932s();

            int maxHospitals = 1;

            if (isListView)
            {
                //Render table for each hospital
                maxHospitals = ScenarioHospitalIDs.Count;
            }

            //Define fields for summary
            fieldLookup.Add(enColHospital932.Address, "Address");
            fieldLookup.Add(enColHospital932.CityID, "City");
            fieldLookup.Add(enColHospital932.StateID, "State");
            fieldLookup.Add(enColHospital932.ProviderNo, "Provider Number");
            fieldLookup.Add(enColHospital932.CompanyCustomerNo, "Vendor Cust No.");
            fieldLookup.Add(enColHospital932Ext.Beds, "Beds");
            fieldLookup.Add(enColHospital932.IsTeachingHospital, "Teaching Status");
            fieldLookup.Add(enColHospital932.HospitalTypeID, "Hospital Ownership");
            fieldLookup.Add(enColHospital932Ext.Region, "Region");

            

            if (isListView)
            {
                for (int i = 0; i < maxHospitals; i++)
                {
                    hospitals.Add(getHospital(ScenarioHospitalIDs[i]));
                }
            }
            else
            {
                hospitals.Add(hospitalItem);
            }

            if (isListView)
            {
                //Add Hospital Headers
                CTableTemplateRow10 headerRow = tmpProfileSummaryTemplate.AddEmptyRow(enCTableRowType.Header);
                headerRow.AddCell("");
                foreach (CEHospital932 item in hospitals)
                {
                    headerRow.AddCell(CLibraryUtils.ForceString(item.Name));
                }
            }

            foreach (Enum fieldItem in fieldLookup.Keys)
            {
                List<String> cellVals = new List<string>();
                if (fieldItem.GetType() == typeof(enColHospital932Ext))
                {
                    enColHospital932Ext fex = (enColHospital932Ext)(Enum)fieldItem;
                    //Extended data
                    foreach (CEHospital932 hospItem in hospitals)
                    {
                        String tmpText = "";
                        switch (fex)
                        {
                            case enColHospital932Ext.Region:
                                tmpText = hospItem.RegionListStr;
                                break;
                            case enColHospital932Ext.Beds:
                                // Each bed type becomes its own line, indented four spaces unless
                                // BedTypeID is 1, such as "<bed type>: 1,204" followed by a line
                                // break, with null counts printed as 0. RenderGroup later splits
                                // the cell on those breaks into separate paragraphs.
                                CEHospitalBedDetail932s hsBedDetails = hospItem.HospitalBedDetails;
                                if (hsBedDetails == null)
                                {
                                    hsBedDetails = new CEHospitalBedDetail932s();
                                }
                                foreach(CEHospitalBedDetail932 hsBedDetail in hsBedDetails)
                                {
                                    int numBeds = 0;
                                    if (hsBedDetail.NumBeds != null && hsBedDetail.NumBeds != null)
                                    {
                                        numBeds = (int)hsBedDetail.NumBeds;
                                    }
                                    tmpText += ((hsBedDetail.BedTypeID != 1)?"    ":"") + 
                                    String.Format("{0}: {1}{2}",
                                        hsBedDetail.BedTypeIDName,
                                        CPresentationBuilder932.FormatNumber((double)numBeds),
                                        Environment.NewLine);
                                }
                                break;
                        }
                        cellVals.Add(tmpText);
                    }
                }
                else
                {
                    enColHospital932 fe = (enColHospital932)fieldItem;                    
                    //Normal data
                    foreach (CEHospital932 hospItem in hospitals)
                    {
                        String tmpText = "";
                        switch (fe)
                        {
                            case enColHospital932.Address:
                                tmpText = hospItem.Address;
                                break;
                            case enColHospital932.CityID:
                                tmpText = hospItem.CityIDName;
                                break;
                            case enColHospital932.StateID:
                                tmpText = hospItem.StateIDName;
                                break;
                            case enColHospital932.ProviderNo:
                                tmpText = hospItem.ProviderNo;
                                break;
                            case enColHospital932.CompanyCustomerNo:
                                tmpText = hospItem.CompanyCustomerNo;
                                break;
                            // A null teaching flag leaves the cell empty rather than showing No.
                            case enColHospital932.IsTeachingHospital:
                                if (hospItem.IsTeachingHospital != null)
                                {
                                    if (hospItem.IsTeachingHospital != null)
                                    {
                                        tmpText = (hospItem.IsTeachingHospital.Value ? "Yes" : "No");
                                    }
                                }                                
                                break;
                            case enColHospital932.HospitalTypeID:
                                tmpText = hospItem.HospitalTypeIDName;
                                break;
                        }
                        cellVals.Add(tmpText);
                    }

                }
                CTableTemplateRow10 hospRow = tmpProfileSummaryTemplate.AddEmptyRow(enCTableRowType.Data);
                // The caption goes in the first column, which ProcessElement widens to 5.5 cm for
                // this table ID.
                hospRow.AddCell(CLibraryUtils.ForceString(fieldLookup[fieldItem]).ToUpper());
                foreach (String val in cellVals)
                {
                    hospRow.AddCell(val);
                }

            }
            tmpProfileSummaryTemplate.ApplySlideOffset = true;
            // Overrides the 2 cm default with 1.25 cm (285 units), which also makes RenderGroup
            // add rows one at a time and split the table once it grows past the content height.
            tmpProfileSummaryTemplate.RowHeight = ConvertFromCM(1.25);
            if (isListView)
            {
                // List view widens the table to 97% of the content width, keeping the default
                // height percentage.
                tmpProfileSummaryTemplate.SetBoxRatio(0.97f, tmpProfileSummaryTemplate.SlidePctHeight);
            }
            
            this.Render(ref slide, null, tmpProfileSummaryTemplate, ref offset);
        }

        /// <summary>
        /// Clones a template slide titled with the hospital name, passing the hospital ID so legend
        /// labels can be highlighted; a null hospital gives a blank title and ID 0.
        /// </summary>
        private Slide cloneHospitalSlide(enCSlideTemplateType932 templateType, ref int insertIndex, CEHospital932 hospital)
        {
            String sectionTitle = "";
            if (hospital != null)
            {
                sectionTitle = CLibraryUtils.ForceString(hospital.Name);
            }
            return cloneTemplateSlide(templateType, ref insertIndex, sectionTitle, hospital != null? hospital.HospitalID : 0);
        }

        /// <summary>
        /// Inserts a clone at insertIndex and advances it, then fills the section-title token and
        /// styles legends for the template type. A blank title becomes a single space, as on the
        /// title slide, so the token shape receives non-empty text.
        /// </summary>
        private Slide cloneTemplateSlide(enCSlideTemplateType932 templateType, ref int insertIndex, String sectionTitle, int hospitalID)
        {
            Slide slide = null;
            if (CLibraryUtils.ForceString(sectionTitle) == "")
            {
                sectionTitle = " ";
            }
            slide = cloneTemplateSlide(templateType, insertIndex);
            insertIndex++;

            populate_slideTokens(slide, null, sectionTitle);            
            configureSlideTemplate( slide, templateType, hospitalID);
            return slide;
        }

        /// <summary>
        /// srcSlideIndex and newIndex are 0-based while GetSlideByPosition and CloneSlide take
        /// 1-based positions, hence the +1 on each. Notes text is copied across when the source has
        /// any.
        /// </summary>
        private Slide cloneSlide(int srcSlideIndex, int newIndex)
        {
            Slide refSlide = Presentation.GetSlideByPosition(srcSlideIndex + 1);      
            Slide curSlide = Presentation.CloneSlide(refSlide, newIndex + 1);
            
            if (refSlide.Notes != null && CLibraryUtils.ForceString(refSlide.Notes.Text) != "")
            {
                curSlide.AddNotes();
                curSlide.Notes.Text = refSlide.Notes.Text;
            }

            return curSlide;
        }

        /// <summary>
        /// Clone without token filling; the local offset absorbs the increment, so no caller index
        /// moves.
        /// </summary>
        private Slide cloneTemplateSlide(enCSlideTemplateType932 templateType, int insertIndex)
        {
            int offset = 0;
            return cloneTemplateSlide(templateType, insertIndex, null, ref offset);
        }

        /// <summary>
        /// Locates the template slide from the end of the deck, since every earlier clone went in
        /// before the template block. Example: a 4-slide template with Content at index 2; after 5
        /// clones the deck holds 9 slides and 9 - (4 - 2) = 7 is that slide's current 0-based
        /// index. With no template for the type, a blank slide is appended, cloned into place and
        /// removed again.
        /// </summary>
        private Slide cloneTemplateSlide(enCSlideTemplateType932 templateType, int insertIndex, CSlideDetail932 slideDetail, ref int offset)
        {
            Slide slide = null;
            CSlideDetail932 sourceTemplate = null;

            //Search for slide in lookup by template
            if (LookupSlideTemplate.ContainsKey(templateType))
            {
                sourceTemplate = LookupSlideTemplate[templateType];                
            }

            if (sourceTemplate != null && sourceTemplate.SlideIndex >= 0)
            {
                slide = cloneSlide(Presentation.Slides.Count - (NumSlidesTemplatePresentation - sourceTemplate.SlideIndex), insertIndex);
                if (slideDetail != null)
                {
                    // When a slide detail is supplied, tokens are filled with an empty section
                    // title.
                    populate_slideTokens(slide, null);                    
                }
            }
            else
            {
                Slide emptySlide = Presentation.AddEmptySlide();
                slide = cloneSlide(emptySlide.SlidePosition - 1, insertIndex);
                Presentation.Slides.Remove(emptySlide);
            }
            // Always advances offset, even for a missing template, keeping the caller's insertion
            // cursor after the new slide.
            offset++;

            if (slide != null && slide.Notes != null)
            {
                // Clearing notes keeps the TEMPLATE marker copied by cloneSlide out of the
                // generated slides.
                slide.Notes.Text = "";
            }            
            return slide;
        }

        /// <summary>
        /// Fills tokens on a non-null slide and returns tokenCount, which stays 0.
        /// </summary>
        private int configureSlideTokens(Slide slide, CSlideDetail932 slideDetail)
        {
            int tokenCount = 0;
            if (slide != null)
            {
                //Populate tokens
                populate_slideTokens(slide, slideDetail);
            }
            return tokenCount;
        }


        //Rendering Elements inside a slide        




        private CTableTemplate10 getDefaultTableTemplate()
        {
            // Same defaults with no table ID, so ProcessElement applies no ID-specific formatting.
            return getDefaultTableTemplate(null);
        }

        /// <summary>
        /// Creates a table template with shared defaults: rows 2 cm high (ceil(2 / 0.0044) = 455
        /// units), a box of 90% by 75% of the content area and Small font. A null id uses the
        /// parameterless constructor.
        /// </summary>
        private CTableTemplate10 getDefaultTableTemplate(String id)
        {
            CTableTemplate10 tmp = null;
            if (id != null)
            {
                tmp = new CTableTemplate10(id);
            }
            else
            {
                tmp = new CTableTemplate10();
            }

            //Default width
            tmp.RowHeight = ConvertFromCM(2);
            tmp.SetBoxRatio(0.9f, 0.75f);
            tmp.FontSize = enCSlideTextFontSize10.Small;

            return tmp;
        }

        private void populate_slideTokens(Slide slide, CSlideDetail932 slideDetail)
        {
            populate_slideTokens(slide, slideDetail, null);
        }

        /// <summary>
        /// Fills the section-title token on text-holder shapes, keeping the first portion's colour,
        /// then writes fixed footnote texts into the rounding and no-data footnote shapes. When
        /// slideDetail is given the section title is written as empty.
        /// </summary>
        private void populate_slideTokens(Slide slide, CSlideDetail932 slideDetail, String sectionTitle)
        {
            
            Dictionary<String, String> tokenLookup = new Dictionary<string, string>();
            String tmpSectionTitle = "";
            if (slideDetail == null)
            {
                tmpSectionTitle = CLibraryUtils.ForceString(sectionTitle);
            }
            tokenLookup.Add(TOKEN_SECTION_TITLE, tmpSectionTitle);

            foreach (String key in tokenLookup.Keys)
            {
                Aspose.Slides.Shape tmpShape = slide.FindShape(key); //Find every shape based on alt text
                // Shapes that are not text holders, or have no text frame, keep their template
                // text.
                if (tmpShape != null && tmpShape.IsTextHolder && tmpShape.TextFrame != null)
                {                    
                    Color tmpColor = tmpShape.TextFrame.Paragraphs[0].Portions[0].FontColor;
                    tmpShape.TextFrame.Text = tokenLookup[key];
                    tmpShape.TextFrame.Paragraphs[0].Portions[0].FontColor = tmpColor;
                }

            }

            tokenLookup.Clear();

            tokenLookup.Add("%%FOOTNOTE_ROUNDING%%", "└ Total may not equal 100% due to rounding ┘");
            tokenLookup.Add("%%FOOTNOTE_NO_DATA%%", "* Data not available");

            foreach (String key in tokenLookup.Keys)
            {
                Aspose.Slides.Shape tmpShape = slide.FindShape(key); //Find every shape based on alt text
                if (tmpShape != null)
                {                    
                    // A footnote shape without text first gets a frame set to Small font, so a
                    // first paragraph and portion exist before the text is written.
                    if (tmpShape.TextFrame == null || tmpShape.TextFrame.Paragraphs.Count == 0)
                    {
                        tmpShape.AddTextFrame("");
                        setTextFrame(tmpShape.TextFrame, "", enCSlideTextFontSize10.Small);
                    }                    
                    tmpShape.TextFrame.Paragraphs[0].Portions[0].Text = tokenLookup[key];
                }
            }            
        }

        /// <summary>
        /// Shortcut: symbol bullets, replacing the cell's existing paragraphs.
        /// </summary>
        private void configureCustomBulletList(CBulletListTemplate10 bulletListOverview, Cell cell)
        {
            configureCustomBulletList(bulletListOverview, cell, true, false);
        }

        /// <summary>
        /// Shortcut that replaces the cell's paragraphs, with the bullet style chosen by isSymbol.
        /// </summary>
        private void configureCustomBulletList(CBulletListTemplate10 bulletListOverview, Cell cell, bool isSymbol)
        {
            configureCustomBulletList(bulletListOverview, cell, isSymbol, false);
        }
        /// <summary>
        /// Writes a bullet list into a table cell. Without isAppend the cell's paragraphs are
        /// cleared first; with it a blank spacer paragraph comes before the new content. A
        /// non-empty header becomes a bold paragraph and each line a bulleted paragraph, symbol or
        /// numbered, with line breaks flattened. All text is then set to ExtraSmall and fitted to
        /// the cell.
        /// </summary>
        private void configureCustomBulletList(CBulletListTemplate10 bulletListOverview, Cell cell, bool isSymbol, bool isAppend)
        {
            Aspose.Slides.Paragraph p = new Aspose.Slides.Paragraph();

            String headerText = CLibraryUtils.ForceString(bulletListOverview.HeaderText);
            if (isAppend)
            {
                p.Text = headerText;
                p.Portions[0].FontBold = true;
            }
            else
            {
                cell.TextFrame.Paragraphs.Clear();
                p.Text = headerText;
                p.Portions[0].FontBold = true;
            }
                        
            if (isAppend)
            {
                cell.TextFrame.Paragraphs.Add(new Aspose.Slides.Paragraph() { Text = "" });
            }

            if (headerText != "")
            {
                cell.TextFrame.Paragraphs.Add(p);
            }     
                     

            bool isElementAdded = false;
            foreach (String tmpLine in bulletListOverview.Lines)
            {
                p = new Aspose.Slides.Paragraph();
                p.HasBullet = true;
                if (isSymbol)
                {
                    p.BulletType = BulletType.Symbol;
                }
                else
                {
                    p.BulletType = BulletType.Numbered;
                }
                p.Text = tmpLine.Replace(Environment.NewLine, " ");
                cell.TextFrame.Paragraphs.Add(p);

                isElementAdded = true;
            }


            // A cleared cell with no lines added gets one empty paragraph.
            if (!isElementAdded && !isAppend)
            {
                cell.TextFrame.Paragraphs.Add(new Aspose.Slides.Paragraph() { Text = "" });
            }

            setTextFrameFontSize(cell.TextFrame, enCSlideTextFontSize10.ExtraSmall);            
            cell.TextFrame.FitTextToShape();
        }

        /// <summary>
        /// Sets text without changing the font size.
        /// </summary>
        private void setTextFrame(TextFrame txtFrame, String text)
        {
            setTextFrame(txtFrame, text, null);
        }

        /// <summary>
        /// A frame with exactly one paragraph has that paragraph's text replaced; otherwise the
        /// whole frame text is set. Null text becomes empty and a null font size leaves font
        /// heights unchanged.
        /// </summary>
        private void setTextFrame(TextFrame txtFrame, String text, enCSlideTextFontSize10? fontSize)
        {
            text = CLibraryUtils.ForceString(text);

            if (txtFrame != null)
            {
                if (txtFrame.Paragraphs.Count == 1)
                {
                    txtFrame.Paragraphs[0].Text = text;
                }
                else
                {
                    txtFrame.Text = text;
                }                

                if (fontSize != null && fontSize.HasValue)
                {
                    this.setTextFrameFontSize(txtFrame, fontSize.Value);
                }
            }
        }

        /// <summary>
        /// Applies the CellHeading gradient and heading colour, then bolds every portion in the
        /// cell.
        /// </summary>
        private void setShapeCellHeading(Cell cell)
        {
            if (cell != null)
            {
                setTextShapeStyle(cell, enCTextTemplateType10.CellHeading);
                if (cell.TextFrame != null)
                {
                    foreach (Aspose.Slides.Paragraph p in cell.TextFrame.Paragraphs)
                    {
                        foreach (Portion v in p.Portions)
                        {
                            v.FontBold = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Collects cells whose text starts with %%TOKEN_, keyed by that text, and blanks each
        /// one's first paragraph. x walks columns and y rows; when two cells carry the same token,
        /// the later one in row-major order wins.
        /// </summary>
        private Dictionary<String, Cell> getTableCellTokens(Table tbl)
        {
            Dictionary<String, Cell> tokens = new Dictionary<string, Cell>();

            for (int y = 0; y < tbl.RowsNumber; y++)
            {
                for (int x = 0; x < tbl.ColumnsNumber; x++)
                {
                    Cell cell = tbl.GetCell(x, y);
                    String txt = CLibraryUtils.ForceString(cell.TextFrame.Text);
                    if (txt.StartsWith("%%TOKEN_"))
                    {
                        if (tokens.ContainsKey(txt))
                        {
                            tokens[txt] = cell;
                        }
                        else
                        {
                            tokens.Add(txt, cell);
                        }                        
                        cell.TextFrame.Paragraphs[0].Text = "";
                    }
                }
            }

            return tokens;
        }

        /// <summary>
        /// Renders one element through RenderGroup; a null element renders nothing and the returned
        /// CShapePosition10 is a new, untouched one.
        /// </summary>
        protected CShapePosition10 Render(ref Slide slide, CSlideDetail932 slideDetail, Object element, ref int offset)
        {
            List<Object> elementGroup = new List<object>();
            if (element != null)
            {
                elementGroup.Add(element);
            }
            return RenderGroup(ref slide, slideDetail, elementGroup, ref offset);
        }        


        /// <summary>
        /// Entry point for a group: isInitStep true lets the group move once to a new slide when it
        /// runs past the content height.
        /// </summary>
        protected CShapePosition10 RenderGroup(ref Slide slide, CSlideDetail932 slideDetail, List<Object> list, ref int offset)
        {
            return RenderGroup(ref slide, slideDetail, list, ref offset, true);
        }

        /// <summary>
        /// Lays elements out top to bottom: the first from the slide offset plus its own Position,
        /// each later one at the previous element's x and its bottom edge plus its Position.
        /// Returns x and bottom of the last element. Tables split themselves across cloned Content
        /// slides; when another element ends below ContentSlideDimension.Height the whole group is
        /// redrawn on a new slide. slide is by ref because it may be replaced by a continuation
        /// slide.
        /// </summary>
        protected CShapePosition10 RenderGroup(ref Slide slide, CSlideDetail932 slideDetail, List<Object> list, ref int offset, bool isInitStep)
        {
            CShapePosition10 lastPosition = new CShapePosition10();
            bool firstElement = true;
            List<Aspose.Slides.Shape> shapes = new List<Aspose.Slides.Shape>();
            bool isEndOfSlide = false;

            foreach (Object item in list)
            {
                if (slide != null && item != null)
                {                    

                    Aspose.Slides.Shape tmpShape = null;
                    // Items that are not CShapeTemplateBase10 get a default template, so they
                    // still take a position but match none of the shape branches.
                    CShapeTemplateBase10 position = new CShapeTemplateBase10();
                    if (item is CShapeTemplateBase10)
                    {
                        position = (CShapeTemplateBase10)item;
                    }

                    String tmpId = CLibraryUtils.ForceString(position.StyleName);
                    int x = 0;
                    int y = 0;
                    if (firstElement)
                    {
                        x = ((position.ApplySlideOffset) ? ((this.ContentOffsetPosition != null) ? ContentOffsetPosition.X : 0) : 0) + position.Position.X;
                        y = ((position.ApplySlideOffset) ? ((this.ContentOffsetPosition != null) ? ContentOffsetPosition.Y : 0) : 0) + position.Position.Y;
                    }
                    else
                    {
                        x = lastPosition.X + position.Position.X;
                        y = lastPosition.Y + position.Position.Y;
                    }

                    int width = position.Dimension.Width;
                    int height = position.Dimension.Height;

                    CShapeRenderConfigBase10 renderArgs = new CShapeRenderConfigBase10();

                    String shapeID = CLibraryUtils.ForceString(position.ID);
                    //Width & Height Handling
                    if (position.SlidePctWidth > 0 && position.SlidePctWidth <= 1)
                    {
                        width = (int)Math.Ceiling(this.ContentSlideDimension.Width * position.SlidePctWidth);
                    }
                    if (position.SlidePctHeight > 0 && position.SlidePctHeight <= 1)
                    {
                        height = (int)Math.Ceiling(this.ContentSlideDimension.Height * position.SlidePctHeight);
                    }                    


                    //Anchoring Handling
                    if (CLibraryUtils.ForceString(position.AnchorShapeID) != "")
                    {
                        //Relies on shape table, annotations or shapes (not group)
                        Aspose.Slides.Shape refShape = slide.FindShape(position.AnchorShapeID);

                        if (refShape != null)                        
                        {
                            x = refShape.X;
                            y = refShape.Y + refShape.Height;
                        }
                    }                    


                    if (item is CTableTemplate10)
                    {
                        CTableTemplate10 tableTemplate = (CTableTemplate10)item;                        
                        if (tableTemplate.Rows != null && tableTemplate.Rows.Any())
                        {                            
                            int rowCount = tableTemplate.Rows.Count;
                            // The column count is the widest row, counting both CellList and Cells
                            // per row; only Cells is written into the table.
                            int colCount = tableTemplate.Rows.Select(o => Math.Max(o.CellList.Count, o.Cells.Count)).Max();

                            short? fontSize = null;
                            // Fonts are overridden only when a concrete size is set and mapped in
                            // LookupFontSize.
                            if (position.FontSize != enCSlideTextFontSize10.Inherit && LookupFontSize.ContainsKey(position.FontSize))
                            {
                                fontSize = LookupFontSize[position.FontSize];
                            }
                            bool isOverrideFont = (fontSize != null && fontSize.HasValue);

                            // Splitting needs both a positive content height, which is the stop
                            // height, and a positive row height.
                            bool isConstraintRatioThreshold = (ContentSlideDimension != null && ContentSlideDimension.Height > 0);
                            bool isConstraintRowHeight = (tableTemplate.RowHeight > 0);

                            int stopHeight = (isConstraintRatioThreshold) ? ContentSlideDimension.Height : -1;
                            int rowHeight = (isConstraintRowHeight) ? tableTemplate.RowHeight : -1;

                            Table tmpTable = null;
                            int curRow = 0;
                            bool isEvenCheck = true;

                            // With a positive RowHeight the table starts with one row and gains
                            // one per template row, so it ends with a spare trailing row;
                            // otherwise all rows are created at once and the table never splits.
                            tmpTable = slide.Shapes.AddTable(x, y, width, height, colCount, (isConstraintRowHeight) ? 1 : rowCount, 0, Color.Black);
                            if (isConstraintRowHeight)
                            {
                                ProcessElement(tmpTable, slide, slideDetail, position, renderArgs);
                            }
                            
                            curRow = 0;                            
                            isEvenCheck = true;

                            int cyc = 0;                            
                            // cyc counts template rows consumed overall, while curRow is the row
                            // index in the current table and is reset when the table continues on
                            // a new slide.
                            foreach (CTableTemplateRow items in tableTemplate.Rows)
                            {                              
                                cyc++;
                                if (isConstraintRowHeight)
                                {
                                    tmpTable.AddRow();
                                }

                                Color rowBackgroundColor = Color.Transparent;
                                // Header and footer rows share one colour; data rows alternate
                                // Even then Odd, and only data rows toggle the stripe, so header,
                                // data, data, data gives Even, Odd, Even for the three data rows.
                                switch (items.RowType)
                                {
                                    case enCTableRowType.Header:
                                    case enCTableRowType.Footer:
                                        rowBackgroundColor = (Color)getCacheData("TableHeaderBackgroundColor");
                                        break;
                                    case enCTableRowType.Data:
                                        rowBackgroundColor = (Color)getCacheData("TableRowBackgroundColor" + ((isEvenCheck) ? "Even" : "Odd"));
                                        break;
                                    default:
                                        rowBackgroundColor = Color.Transparent;
                                        break;
                                }
                                
                                if (isConstraintRowHeight)
                                {
                                    tmpTable.SetRowHeight(curRow, rowHeight);
                                }
                                for (int i = 0; i < items.Cells.Count; i++)
                                {
                                    String tmpCell = CLibraryUtils.ForceString(items.Cells[i]);
                                    Cell tmpTableCell = tmpTable.GetCell(i, curRow);

                                    Aspose.Slides.Paragraph cellpara = tmpTableCell.TextFrame.Paragraphs[0];
                                    // Cell text is split on line breaks; each extra line gets a
                                    // paragraph copied from the previous one, keeping its
                                    // formatting, and header lines are centred.
                                    String[] cellLines = tmpCell.Split(new string[] { Environment.NewLine }, StringSplitOptions.None);
                                    for (int k = 0; k < cellLines.Length; k++ )
                                    {
                                        if (k > 0)
                                        {
                                            cellpara = new Aspose.Slides.Paragraph(cellpara);
                                            tmpTableCell.TextFrame.Paragraphs.Add(cellpara);
                                        }
                                        if (items.RowType == enCTableRowType.Header)
                                        {
                                            cellpara.Alignment = TextAlignment.Center;
                                        }
                                        cellpara.Text = cellLines[k];                                        
                                    }
                                    if (isOverrideFont)
                                    {
                                        this.setTextFrameFontSize(tmpTableCell.TextFrame, position.FontSize);
                                    }
                                    
                                    // Each cell takes the row colour, and header cells get the
                                    // header text colour on every portion.
                                    tmpTableCell.FillFormat.Type = FillType.Solid;
                                    tmpTableCell.FillFormat.ForeColor = rowBackgroundColor;
                                    if (items.RowType == enCTableRowType.Header && tmpTableCell.TextFrame != null)
                                    {
                                        Color tmpColor = (Color)getCacheData("TableHeaderTextColor");
                                        foreach (Aspose.Slides.Paragraph p in tmpTableCell.TextFrame.Paragraphs)
                                        {
                                            foreach (Portion v in p.Portions)
                                            {
                                                v.FontColor = tmpColor;
                                            }
                                        }
                                    }
                                    if (FitShapeToText)
                                    {
                                        tmpTableCell.TextFrame.FitShapeToText = true;
                                    }
                                    else
                                    {
                                        tmpTableCell.TextFrame.FitTextToShape();
                                    }
                                    
                                }
                                
                                if (items.RowType == enCTableRowType.Data)
                                {
                                    isEvenCheck = !isEvenCheck;
                                }
                                curRow++;

                                if (isConstraintRowHeight)
                                {
                                    // Once the table grows past the content height, the spare row
                                    // gets the row height and the table height is reset to the
                                    // requested height. If template rows remain, a Content slide
                                    // is cloned after the current one and a one-row table starts
                                    // at the content offset; rows continue there without a
                                    // repeated header row. With height 6000 and rows of 285, the
                                    // inner check compares against 6000 - 427.5 = 5572.5.
                                    if (isConstraintRatioThreshold && tmpTable.Height > stopHeight)
                                    {
                                        tmpTable.SetRowHeight(curRow, rowHeight);                                    
                                        if (tmpTable.Height > (stopHeight - (rowHeight * 1.5))) //Add a minor fudge factor to account for consumption thresholds
                                        {
                                            tmpTable.Height = height;
                                            if (cyc < rowCount)
                                            {

                                                // slide.SlidePosition is 1-based, so used as a
                                                // 0-based insert index it places the new slide
                                                // directly after the current one.
                                                slide = cloneTemplateSlide(enCSlideTemplateType932.Content, slide.SlidePosition, slideDetail, ref offset);                                                
                                                x = (ContentOffsetPosition != null) ? ContentOffsetPosition.X : 0;
                                                y = (ContentOffsetPosition != null) ? ContentOffsetPosition.Y : 0;

                                                // For callback tables the finished table gets a
                                                // final ProcessElement pass before the new table
                                                // starts, and CallbackCount counts those passes.
                                                if (tableTemplate.IsCallback)
                                                {
                                                    renderArgs.IsIntermediateStep = false;
                                                    ProcessElement(tmpTable, slide, slideDetail, position, renderArgs);
                                                    renderArgs.IsIntermediateStep = true;
                                                    renderArgs.CallbackCount++;
                                                }

                                                tmpTable = slide.Shapes.AddTable(x, y, width, height, colCount, 1, 0, Color.Black);
                                                
                                                if (isConstraintRowHeight)
                                                {
                                                    ProcessElement(tmpTable, slide, slideDetail, position, renderArgs);
                                                }

                                                curRow = 0;
                                                tmpTable.SetRowHeight(curRow, rowHeight); 

                                            }
                                        }
                                    }
                                }
                            }

                            // Shrinks the spare trailing row to 5% of the row height, e.g. 285
                            // becomes 14, when the table holds more rows than the template.
                            if (rowCount > 0)
                            {
                                if (tmpTable.RowsNumber > rowCount)
                                {
                                    if (isConstraintRowHeight)
                                    {
                                        tmpTable.SetRowHeight(rowCount, (int)(rowHeight * 0.05));        
                                    }
                                }
                            }
                            tmpShape = tmpTable;
                        }
                    }
                    else if (item is CTextTemplate10)
                    {
                        CTextTemplate10 textTemplate = (CTextTemplate10)item;
                        // A borderless rectangle holds the text, anchored at the top and wrapped
                        // within the given width.
                        tmpShape = slide.Shapes.AddRectangle(x, y, width, height);

                        tmpShape.AddTextFrame(textTemplate.Text);
                        tmpShape.TextFrame.WrapText = true;
                        tmpShape.TextFrame.FitTextToShape();
                        tmpShape.TextFrame.AnchorText = AnchorText.Top;
                        tmpShape.LineFormat.ShowLines = false;
                        if (CLibraryUtils.ForceString(textTemplate.TagAlternateText) != "")
                        {
                            tmpShape.AlternativeText = textTemplate.TagAlternateText;
                        }                        

                        //Specify Font Configuration
                        enCSlideTextFontSize10 fontSize = enCSlideTextFontSize10.Inherit;
                        // Font size follows the text type: Heading Large, Subheading Medium,
                        // Footnote ExtraSmall and anything else Normal, with points taken from
                        // LookupFontSize.
                        switch (textTemplate.TextType)
                        {
                            case enCTextTemplateType10.Heading:
                                fontSize = enCSlideTextFontSize10.Large;
                                break;
                            case enCTextTemplateType10.Subheading:
                                fontSize = enCSlideTextFontSize10.Medium;
                                break;
                            case enCTextTemplateType10.Footnote:
                                fontSize = enCSlideTextFontSize10.ExtraSmall;
                                break;
                            default:
                                fontSize = enCSlideTextFontSize10.Normal;
                                break;
                        }
                        //Font Size
                        setTextFrameFontSize(tmpShape.TextFrame, fontSize);
                        //Font Style
                        setTextShapeStyle(tmpShape, textTemplate.TextType, textTemplate);
                        //Font Style2
                        if (textTemplate.IsBold)
                        {
                            if (tmpShape.TextFrame.Paragraphs != null && tmpShape.TextFrame.Paragraphs.Count > 0 && tmpShape.TextFrame.Paragraphs[0].Portions != null && tmpShape.TextFrame.Paragraphs[0].Portions.Count > 0)
                            {
                                tmpShape.TextFrame.Paragraphs[0].Portions[0].FontBold = true;
                            }
                        }
                        // The box then grows to its text, so its Height gives the next element's
                        // top.
                        tmpShape.TextFrame.FitShapeToText = true;
                    }
                    else if (item is CBulletListTemplate10)
                    {
                        CBulletListTemplate10 bulletListTemplate = (CBulletListTemplate10)item;

                        // A non-empty header becomes its own bold text box, and y moves below it
                        // so the lines box starts underneath.
                        if (CLibraryUtils.ForceString(bulletListTemplate.HeaderText) != "")
                        {
                            tmpShape = slide.Shapes.AddRectangle(x, y, width, height);

                            tmpShape.AddTextFrame(bulletListTemplate.HeaderText);
                            tmpShape.TextFrame.WrapText = true;                            
                            tmpShape.TextFrame.FitTextToShape();
                            tmpShape.TextFrame.AnchorText = AnchorText.Top;
                            tmpShape.LineFormat.ShowLines = false;

                            
                            setTextFrameFontSize(tmpShape.TextFrame, bulletListTemplate.FontSize);

                            Portion tmpPortion = tmpShape.TextFrame.Paragraphs[0].Portions[0];
                            tmpPortion.FontBold = true;

                            tmpShape.TextFrame.FitShapeToText = true;
                            y += tmpShape.Height;

                            shapes.Add(tmpShape);
                        }
                        if (bulletListTemplate.Lines != null && bulletListTemplate.Lines.Any())
                        {
                            if (tmpShape != null)
                            {
                                x = tmpShape.X;
                            }
                            // Lines are indented 0.5 cm (ceil(0.5 / 0.0044) = 114 units) from the
                            // header's x and narrowed by the same amount.
                            tmpShape = slide.Shapes.AddRectangle(x + ConvertFromCM(0.5), y, width - ConvertFromCM(0.5), height);

                            tmpShape.AddTextFrame("");
                            tmpShape.TextFrame.WrapText = true;
                            tmpShape.TextFrame.FitShapeToText = true;
                            tmpShape.TextFrame.AnchorText = AnchorText.Top;
                            tmpShape.LineFormat.ShowLines = false;

                            setTextFrameFontSize(tmpShape.TextFrame, bulletListTemplate.FontSize);

                            bool isFirstCheck = true;
                            foreach (String subLine in bulletListTemplate.Lines)
                            {
                                Aspose.Slides.Paragraph pItem = null;
                                // The new frame already has one paragraph, which takes the first
                                // line; later lines get new paragraphs. Each line is flattened by
                                // cleanUpText and prefixed with a space.
                                if (isFirstCheck)
                                {
                                    pItem = tmpShape.TextFrame.Paragraphs[0];
                                }
                                else
                                {
                                    pItem = new Aspose.Slides.Paragraph();
                                }                            

                                pItem.Text = " " + cleanUpText(subLine);
                                pItem.HasBullet = true;
                                if (bulletListTemplate.IsSymbol)
                                {
                                    pItem.BulletType = BulletType.Symbol;
                                }
                                else
                                {
                                    pItem.BulletType = BulletType.Numbered;
                                }
                                setParagraphFontSize(pItem, bulletListTemplate.FontSize);

                                if (!isFirstCheck)
                                {
                                    tmpShape.TextFrame.Paragraphs.Add(pItem);
                                }
                                else
                                {
                                    isFirstCheck = false;
                                }
                            }
                        }
                    }
                    else if (item is CChartImageTemplate932)
                    {
                        CChartImageTemplate932 tmpChartItem = (CChartImageTemplate932)item;
                        // The picture is added only when its file exists; any exception while
                        // loading it is caught, leaving tmpShape null so the element adds no
                        // height.
                        if (CLibraryUtils.ForceString(tmpChartItem.FilePath) != "" && File.Exists(tmpChartItem.FilePath))
                        {
                            try
                            {
                                Aspose.Slides.Picture tmpChartImage = new Aspose.Slides.Picture(this.Presentation, tmpChartItem.FilePath);          
                                int imageID = Presentation.Pictures.Add(tmpChartImage);
                                tmpShape = slide.Shapes.AddPictureFrame(imageID, x, y, width, height);
                            }
                            catch (Exception ex)
                            {
                                //Do nothing
                            }
                           
                        }
                    }
                    else if (item is CComparisonChartTemplate932)
                    {
                        // Stacks one row per item: a label box on the left and the item's picture
                        // to its right, with optional divider lines between rows. Example: width
                        // 6000 and three items give a spacer of 120, a cell width of 6000 - 240 =
                        // 5760, a label box 1152 wide and a picture 4608 wide; with dividers (3
                        // units high plus 23 padding) and height 4000 each row is (4000 - 52) / 3
                        // = 1316 high.
                        CComparisonChartTemplate932 tmpChartTemplate = (CComparisonChartTemplate932)item;
                        if (tmpChartTemplate.Items != null)
                        {
                            int curX = x;
                            int curY = y;
                            int rowLen = tmpChartTemplate.Items.Count;
                            int spacerWidth = (int)Math.Ceiling(width * 0.02);
                            int cellWidth = width - (spacerWidth * Math.Max(rowLen - 1, 0));
                            int dividerHeight = (tmpChartTemplate.IncludeDividerLine) ? ConvertFromCM(0.01) : 0;
                            int dividerPadding = (tmpChartTemplate.IncludeDividerLine) ? ConvertFromCM(0.1) : 0;
                            int graphicWidth = (int)(cellWidth * 0.2);
                            int labelWidth = cellWidth - graphicWidth;
                            int itemHeight = (height - ((rowLen - 1) * (dividerHeight + dividerPadding))) / rowLen;
                            
                            bool isFirstItem = true;
                            foreach (CComparisonChartItem932 item2 in tmpChartTemplate.Items)
                            {
                                if (!isFirstItem)
                                {
                                    if (tmpChartTemplate.IncludeDividerLine)
                                    {
                                        // The divider spans the full width; its height is then
                                        // forced to the divider height, and the next row starts
                                        // below it plus the padding.
                                        Aspose.Slides.Line dividerLine = slide.Shapes.AddLine(new Point(curX, curY), new Point(curX + width, curY + itemHeight));
                                        dividerLine.Height = dividerHeight;
                                        dividerLine.LineFormat.ForeColor = (Color)getCacheData("ComparisonChartDividerLineColor");
                                        dividerLine.LineFormat.Style = LineStyle.Single;

                                        curY += dividerLine.Height;
                                        curY += dividerPadding;
                                    }
                                }
                                else
                                {
                                    isFirstItem = false;
                                }
                                Aspose.Slides.Rectangle tmpHospItem = slide.Shapes.AddRectangle(0, 0, graphicWidth, itemHeight);
                                tmpHospItem.AddTextFrame("");
                                tmpHospItem.LineFormat.ShowLines = false;
                                tmpHospItem.TextFrame.WrapText = true;
                                tmpHospItem.TextFrame.FitShapeToText = false;
                                tmpHospItem.TextFrame.AnchorText = AnchorText.Top;
                                tmpHospItem.TextFrame.MarginTop = 0;
                                tmpHospItem.X = curX;
                                tmpHospItem.Y = curY;
                                this.setTextFrame(tmpHospItem.TextFrame, CLibraryUtils.ForceString(item2.Label), enCSlideTextFontSize10.Normal);

                                
                                
                                if (CLibraryUtils.ForceString(item2.FilePath) != "" && File.Exists(item2.FilePath))
                                {
                                    try
                                    {
                                        Aspose.Slides.Picture tmpChartImage = new Aspose.Slides.Picture(this.Presentation, item2.FilePath);
                                        int imageID = Presentation.Pictures.Add(tmpChartImage);
                                        
                                        int imageWidth = labelWidth;
                                        int imageHeight = tmpHospItem.Height;

                                        // With PreserveImageAspectRatio the picture keeps the row
                                        // height and takes its width from the source ratio: an 800
                                        // by 400 image in a 1316-high row becomes 2632 wide.
                                        if (tmpChartTemplate.PreserveImageAspectRatio)
                                        {
                                            int sourceWidth = 0;
                                            int sourceHeight = 0;
                                            using (Image tmpImg = Image.FromFile(item2.FilePath))
                                            {                                                
                                                sourceWidth = tmpImg.Width;
                                                sourceHeight = tmpImg.Height;
                                            }

                                            if (sourceWidth != 0 && sourceHeight != 0)
                                            {
                                                double aspectRatio = ((double)sourceWidth / (double)sourceHeight) * 1.0f;                                            
                                                imageWidth = (int)(imageHeight * aspectRatio);
                                            }
                                        }
                                        slide.Shapes.AddPictureFrame(imageID, curX + tmpHospItem.Width, curY, imageWidth, imageHeight);
                                    }
                                    catch (Exception ex)
                                    {
                                        //Do nothing
                                    }
                                    
                                }
                                // tmpShape stays null for comparison charts, so the group's bottom
                                // edge does not advance past them.
                                curY += tmpHospItem.Height;
                            }


                            
                        }
                    }   

                    // lastPosition takes this element's top-left; its height is added below once
                    // the shape is known.
                    lastPosition.X = x;
                    lastPosition.Y = y;

                    renderArgs.IsIntermediateStep = false;
                    // The final ProcessElement pass applies ID-specific table formatting; it does
                    // nothing for a null shape.
                    ProcessElement(tmpShape, slide, slideDetail, position, renderArgs);
                    renderArgs.CallbackCount++;

                        

                    if (tmpShape != null)
                    {
                        lastPosition.Y += tmpShape.Height;
                        shapes.Add(tmpShape);
                    }

                    // Only non-table elements are checked, and only on the first pass. Example:
                    // content height 6000, a label at y 500 with height 300, then a picture 5400
                    // high starting at its bottom, gives a bottom edge of 6200, so layout stops
                    // and the group moves.
                    if (isInitStep && !(item is CTableTemplate10))
                    {
                        if (this.ContentSlideDimension != null)
                        {
                            if (this.ContentSlideDimension.Height > 0)
                            {
                                int slideMaxHeight = this.ContentSlideDimension.Height;
                                if (lastPosition.Y > slideMaxHeight)
                                {
                                    isEndOfSlide = true;
                                    break;                                    
                                }
                            }
                        }
                    }
                }   
                firstElement = false;
            }            

            if (isEndOfSlide)
            {                

                if (isInitStep)
                {
                    // Every shape this call added, tables included, is removed before the group is
                    // drawn again.
                    for (int i = 0; i < shapes.Count; i++)
                    {
                        slide.Shapes.Remove(shapes[i]);
                    }

                    //Shentanigans to continue group breaking
                    if (list != null && list.Any())
                    {
                        // The first element is reset to start at the content offset, so the group
                        // begins at the top of the new slide; the caller's template object keeps
                        // this change.
                        Object tmpElem = list.First();
                        if (tmpElem is CShapeTemplateBase10)
                        {
                            CShapeTemplateBase10 cfg = (CShapeTemplateBase10)tmpElem;
                            if (cfg.Position == null)
                            {
                                cfg.Position = new CShapePosition10();
                            }
                            cfg.Position.X = 0;
                            cfg.Position.Y = 0;
                            cfg.ApplySlideOffset = true;
                        }                        
                    }
                    slide = cloneTemplateSlide(enCSlideTemplateType932.Content, slide.SlidePosition, slideDetail, ref offset);                    
                    // The second pass runs with isInitStep false, so it renders everything even if
                    // it still overflows, and it never moves again.
                    lastPosition = RenderGroup(ref slide, slideDetail, list, ref offset, false);
                }
            }

            return lastPosition;
        }

        /// <summary>
        /// Applies formatting keyed by template ID. TblHospitalSummary gets a 5.5 cm first column
        /// and, on a final pass in list view, left-aligned headers. TBL_TEMPLATE_LIST_ tables on a
        /// final pass get left-aligned headers; any other TBL_TEMPLATE_ call sets a 5.5 cm first
        /// column. On a final pass, TBL_TEMPLATE_DYNAMIC_ tables also get red first-column labels
        /// for rows flagged True in LegendLabelHighlight_{hospital}_{type}.
        /// </summary>
        private void ProcessElement(Aspose.Slides.Shape shape, Slide slide, CSlideDetail932 slideDetail, CShapeTemplateBase10 shapeTemplate, CShapeRenderConfigBase10 config)
        {            
            if (shape != null && shapeTemplate != null)
            {
                CShapeRenderConfigBase10 renderArgs = config;                
                String tmpId = CLibraryUtils.ForceString(shapeTemplate.ID);

                Aspose.Slides.Table tmpTable = null;

                switch (tmpId)
                {
                    case "TblHospitalSummary":
                        tmpTable = (Aspose.Slides.Table)shape;
                        tmpTable.SetColumnWidth(0, ConvertFromCM(5.5));
                        if (!renderArgs.IsIntermediateStep && AnalysisExportViewMode == enCAnalysisResultViewMode932.List)
                        {
                            setHeaderRowAlignment(tmpTable, TextAlignment.Left);                            
                        }
                        break;
                    default:
                        //Handle Left table label
                        if (!renderArgs.IsIntermediateStep && tmpId.StartsWith("TBL_TEMPLATE_LIST_", StringComparison.InvariantCultureIgnoreCase))
                        {
                            setHeaderRowAlignment((Aspose.Slides.Table)shape, TextAlignment.Left);     
                        }
                        else if (tmpId.StartsWith("TBL_TEMPLATE_", StringComparison.InvariantCultureIgnoreCase))
                        {
                            //Render headers with resized width for left labels                                                        
                            tmpTable = (Aspose.Slides.Table)shape;
                            tmpTable.SetColumnWidth(0, ConvertFromCM(5.5));
                        }

                        if (!renderArgs.IsIntermediateStep && tmpId.StartsWith("TBL_TEMPLATE_DYNAMIC_", StringComparison.InvariantCultureIgnoreCase))
                        {
                            //Late handles highlight cells in tables based on hospital cache
                            String[] toks = tmpId.Replace("TBL_TEMPLATE_DYNAMIC_", "").Split(new String[] { "_" }, StringSplitOptions.None);
                            // An ID like TBL_TEMPLATE_DYNAMIC_7_42 yields analysis 7 and hospital
                            // 42; another part count or hospital 0 skips highlighting. Row y is
                            // matched to entry y of the highlight list, and per-hospital tables
                            // have no header row to shift that index.
                            if(toks.Length == 2){
                                int analysisType = CLibraryUtils.ForceInt(toks[0], 0);
                                int hospitalID = CLibraryUtils.ForceInt(toks[1], 0);
                                if (hospitalID != 0)
                                {
                                    List<enCETriState> tmpHighlight = (List<enCETriState>)this.getCacheData(string.Format("LegendLabelHighlight_{0}_{1}", hospitalID, analysisType));
                                    
                                    tmpTable = (Aspose.Slides.Table)shape;                                
                                    for (int y = 0; y < tmpTable.RowsNumber; y++)
                                    {
                                        Cell tmpCell = tmpTable.GetCell(0, y);
                                        setTableLabelHighlight(tmpHighlight, y, tmpCell.TextFrame); 
                                    }
                                }
                            }
                        }
                        break;
                }
            }
        }
        /// <summary>
        /// Colours every portion red only when index is inside the list and that entry is True; a
        /// null list does nothing.
        /// </summary>
        private void setTableLabelHighlight(List<enCETriState> highlightList, int index, TextFrame txtFrame)
        {
            if (highlightList != null && index >= 0 && index < highlightList.Count && highlightList[index] == enCETriState.True)
            {
                foreach (Aspose.Slides.Paragraph p in txtFrame.Paragraphs)
                {
                    foreach (Portion v in p.Portions)
                    {
                        v.FontColor = Color.Red;
                    }
                }
            }
        }
        /// <summary>
        /// Sets the first paragraph's alignment in each cell of row 0.
        /// </summary>
        private void setHeaderRowAlignment(Aspose.Slides.Table tbl, TextAlignment alignment)
        {
            for (int x = 0; x < tbl.ColumnsNumber; x++)
            {
                Cell tmpHeader = tbl.GetCell(x, 0);
                tmpHeader.TextFrame.Paragraphs[0].Alignment = alignment;
            }
        }


        /// <summary>
        /// Replaces CR and LF, alone or paired, with spaces so a bullet stays a single paragraph;
        /// null becomes empty.
        /// </summary>
        private string cleanUpText(String line)
        {
            line = CLibraryUtils.ForceString(line)
                .Replace(Environment.NewLine, " ")
                .Replace("\r", " ")
                .Replace("\n", " ");
            return line;
        }

        /// <summary>
        /// Styles without a template, so no StyleName suffix is applied to colour keys.
        /// </summary>
        protected virtual void setTextShapeStyle(Object target, enCTextTemplateType10 textType)
        {
            setTextShapeStyle(target, textType, null);
        }

        /// <summary>
        /// Subheading targets must be Shapes and CellHeading targets Cells, since each branch
        /// casts; other text types are left alone. Subheadings get a two-stop gradient whose colour
        /// keys take the template's StyleName as a suffix, e.g. InlineHeading reads
        /// GradientStopHeadingStartColorInlineHeading, plus a silver outline and the heading text
        /// colour. Cell headings use the unsuffixed keys.
        /// </summary>
        protected virtual void setTextShapeStyle(Object target, enCTextTemplateType10 textType, CShapeTemplateBase10 shapeTemplate)
        {
            if (target != null) 
            {
                String settingKey = "";

                if (textType == enCTextTemplateType10.Subheading)
                {
                    Aspose.Slides.Shape baseTarget = (Aspose.Slides.Shape)target;
                    baseTarget.FillFormat.Type = FillType.Gradient;
                    baseTarget.FillFormat.GradientColorType = GradientColorType.Preset;
                    System.Drawing.Drawing2D.ColorBlend colorStop = new System.Drawing.Drawing2D.ColorBlend(2);

                    settingKey = (shapeTemplate != null) ? CLibraryUtils.ForceString(shapeTemplate.StyleName) : "";

                    colorStop.Colors[0] = (Color)getCacheData("GradientStopHeadingStartColor" + settingKey);
                    colorStop.Colors[1] = (Color)getCacheData("GradientStopHeadingEndColor" + settingKey);
                    colorStop.Positions[0] = 0.0f;
                    colorStop.Positions[1] = 1.0f;

                    baseTarget.FillFormat.GradientStops = colorStop;
                    baseTarget.LineFormat.Style = LineStyle.Single;
                    baseTarget.LineFormat.ForeColor = Color.Silver;
                    baseTarget.LineFormat.ShowLines = true;


                    if (baseTarget.TextFrame.Paragraphs != null)
                    {
                        Color tmpColor = (Color)getCacheData("TextHeadingColor");
                        foreach (Aspose.Slides.Paragraph p in baseTarget.TextFrame.Paragraphs)
                        {
                            foreach (Portion v in p.Portions)
                            {
                                v.FontColor = tmpColor;
                            }
                        }
                    }
                }
                else if (textType == enCTextTemplateType10.CellHeading)
                {
                    Cell baseTarget = (Cell)target;
                    baseTarget.FillFormat.Type = FillType.Gradient;
                    baseTarget.FillFormat.GradientColorType = GradientColorType.Preset;
                    System.Drawing.Drawing2D.ColorBlend colorStop = new System.Drawing.Drawing2D.ColorBlend(2);
                    
                    colorStop.Colors[0] = (Color)getCacheData("GradientStopHeadingStartColor");
                    colorStop.Colors[1] = (Color)getCacheData("GradientStopHeadingEndColor");
                    colorStop.Positions[0] = 0.0f;
                    colorStop.Positions[1] = 1.0f;

                    baseTarget.FillFormat.GradientStops = colorStop;
                    
                    if (baseTarget.TextFrame.Paragraphs != null)
                    {
                        Color tmpColor = (Color)getCacheData("TextHeadingColor");
                        foreach (Aspose.Slides.Paragraph p in baseTarget.TextFrame.Paragraphs)
                        {
                            foreach (Portion v in p.Portions)
                            {
                                v.FontColor = tmpColor;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the point size for a named size, or null when LookupFontSize has no entry.
        /// </summary>
        private System.Nullable<short> getFontSizeMapping(enCSlideTextFontSize10 fontSize)
        {
            System.Nullable<short> fontPt = null;
            if (LookupFontSize.ContainsKey(fontSize))
            {                
                fontPt = LookupFontSize[fontSize];
            }
            return fontPt;            
        }

        /// <summary>
        /// Applies the mapped size to every portion of every paragraph; an unmapped size changes
        /// nothing.
        /// </summary>
        private void setTextFrameFontSize(TextFrame txtFrame, enCSlideTextFontSize10 fontSize)
        {          
            if (txtFrame != null)
            {
                foreach (Aspose.Slides.Paragraph p in txtFrame.Paragraphs)
                {
                    setParagraphFontSize(p, fontSize);
                }
            }
        }

        private void setParagraphFontSize(Aspose.Slides.Paragraph paragraph, enCSlideTextFontSize10 fontSize)
        {
            if (paragraph != null)
            {
                System.Nullable<short> fontPt = getFontSizeMapping(fontSize);
                if (fontPt != null && fontPt.HasValue)
                {
                    foreach (Portion v in paragraph.Portions)
                    {
                        v.FontHeight = fontPt.Value;
                    }
                }                
            }
        }

        /// <summary>
        /// Memoises values by key in LookupCache: a cached key returns directly; otherwise the
        /// value is built, stored even when null, and returned. Known colour keys have fixed
        /// defaults; HOSPITAL_ITEM_{id} loads a hospital from the service;
        /// LegendLabelHighlight_{hospital}_{type} reads that report field and converts its
        /// underscore-separated parts to enCETriState with Undefined as fallback. An entry already
        /// in the cache wins over these defaults.
        /// </summary>
        private object getCacheData(String key)
        {
            object cachedObj = null;
            if (LookupCache.ContainsKey(key))
            {
                cachedObj = LookupCache[key];
            }
            else
            {
                switch (key)
                {
                    case "TableHeaderBackgroundColor":
                        cachedObj = Color.FromArgb(223, 204, 190);//"DFCCBE";                        
                        break;
                    case "TableRowBackgroundColorEven":
                        cachedObj = Color.White;//"FFFFFF";                        
                        break;
                    case "TableRowBackgroundColorOdd":
                        cachedObj = Color.FromArgb(250, 245, 238);//"FAF5EE";                        
                        break;
                    case "TableHeaderTextColor":
                        cachedObj = ColorTranslator.FromHtml("#303030");                        
                        break;
                    case "GradientStopHeadingStartColor":
                    case "GradientStopHeadingEndColor":
                        cachedObj = ColorTranslator.FromHtml("#A1A199");
                        break;
                    case "GradientStopHeadingStartColorInlineHeading":
                    case "GradientStopHeadingEndColorInlineHeading":
                        cachedObj = ColorTranslator.FromHtml("#FDE8DE");
                        break;
                    case "TextHeadingColor":
                        cachedObj = ColorTranslator.FromHtml("#FFFFFF");
                        break;
                    case "ComparisonChartDividerLineColor":
                        cachedObj = ColorTranslator.FromHtml("#E8E8E8");
                        break;
                    default:
                        if (key.StartsWith("HOSPITAL_ITEM_", StringComparison.InvariantCultureIgnoreCase))
                        {                            
                            // Split on '_': HOSPITAL_ITEM_42 gives three parts and ID 42; a key
                            // with another part count caches null.
                            String[] toks = key.Split(new String[] { "_" }, StringSplitOptions.None);
                            if (toks.Length == 3)
                            {
                                int hospitalID = CLibraryUtils.ForceInt(toks[2]);
                                cachedObj = serviceHospitalGetByPrimaryKey(hospitalID);
                            }
                        }
                        else if (key.StartsWith("LegendLabelHighlight_", StringComparison.InvariantCultureIgnoreCase))
                        {
                            //Converts the reportExport key to a serialized cache array getter
                            String[] toks = key.Split(new String[] { "_" }, StringSplitOptions.None);
                            if (toks.Length == 3)
                            {
                                int hospitalID = CLibraryUtils.ForceInt(toks[1]);
                                int analysisTypeID = CLibraryUtils.ForceInt(toks[2]);

                                // The report field is read with the full key, e.g.
                                // LegendLabelHighlight_42_7; a value such as three
                                // underscore-separated parts gives one flag per legend entry or
                                // table row, in order.
                                String tmpResult = CLibraryUtils.ForceString(ReportHandlerInstance.GetReportField(key));

                                //Legend label highlight should be a triple string of array results
                                String[] list = tmpResult.Split(new String[] { "_" }, StringSplitOptions.None);
                                cachedObj = (from item in list select CUtils.ForceValidEnumValue<enCETriState>(item, enCETriState.Undefined)).ToList();
                            }
                        }
                        break;
                }
                LookupCache[key] = cachedObj;
            }
            return cachedObj;
        }

        #region Class Utility Methods

        /// <summary>
        /// Drops any loaded presentation, applies the Aspose licence, loads the template and resets
        /// every export setting: new layout sizes, hospital IDs, style fields and analysis types
        /// back to lazily created empties, new chart and template lookups, Grid view mode and a new
        /// base report handler. Anything configured before this call is lost.
        /// </summary>
        public void SetPresentationTemplate(String filePath, String licenseFilePath )
        {
            ClosePresentation();

            setLicense(licenseFilePath);
            Presentation = new Presentation(filePath);

            ContentSlideDimension = new CShapeDimension10();
            ContentOffsetPosition = new CShapePosition10();
            ScenarioHospitalIDs = null;
            ReportStyleFields = null;
            ScenarioAnalysisTypes = null;

            LookupChartImageFilePath = new Dictionary<string, string>();
            LookupSlideTemplate = new Dictionary<enCSlideTemplateType932, CSlideDetail932>();

            AnalysisExportViewMode = enCAnalysisResultViewMode932.Grid;
            ReportHandlerInstance = new CReportHandlerBase();
        }

        /// <summary>
        /// Divides by 0.0044 and rounds up, so small lengths never become zero: 1.25 gives 285, 0.5
        /// gives 114 and 0.01 gives 3.
        /// </summary>
        public static int ConvertFromCM(double value)
        {
            int result = 0;
            result = (int)Math.Ceiling(value / 0.0044);
            return result;
        }


        /// <summary>
        /// Applies the Aspose.Slides licence from the given file before the template is opened.
        /// </summary>
        private void setLicense(string licenseFilePath)
        {
            Aspose.Slides.License license = new Aspose.Slides.License();
            license.SetLicense(licenseFilePath);
        }

        /// <summary>
        /// Only releases the reference; the finalizer calls it as well.
        /// </summary>
        public void ClosePresentation()
        {
            if (Presentation != null)
            {
                Presentation = null;
            }      
        }

        #endregion

        /// <summary>
        /// GetCell takes the column first, then the row.
        /// </summary>
        private void tableMergeCell(ref Table tbl, int colIndex1, int rowIndex1, int colIndex2, int rowIndex2)
        {
            tbl.MergeCells(tbl.GetCell(colIndex1, rowIndex1), tbl.GetCell(colIndex2, rowIndex2));
        }

        private void tableSetMergedCellText(ref Table tbl, int colIndex, int rowIndex, int mergeCellCount, string text)
        {
            tableSetMergedCellText(ref tbl, colIndex, rowIndex, mergeCellCount, text, enCSlideTextFontSize10.Small);
        }

        /// <summary>
        /// Merges mergeCellCount cells rightwards from colIndex, one neighbouring pair at a time
        /// (start 1, count 3 merges 1 with 2, then 2 with 3), then writes centred text in the
        /// header text colour; a count of 1 or less merges nothing. The shorter overload uses Small
        /// font.
        /// </summary>
        private void tableSetMergedCellText(ref Table tbl, int colIndex, int rowIndex, int mergeCellCount, string text, enCSlideTextFontSize10 fontSize)
        {
            for (int i = 0; i < mergeCellCount - 1; i++)
            {
                int cellIndex = colIndex + i;
                tableMergeCell(ref tbl, cellIndex, rowIndex, cellIndex + 1, rowIndex);
            }
            Cell cell = tbl.GetCell(colIndex, rowIndex);
            setTextFrame(cell.TextFrame, text, fontSize);
            cell.TextFrame.Paragraphs[0].Alignment = TextAlignment.Center;
            Color tmpColor = (Color)getCacheData("TableHeaderTextColor");
            foreach (Aspose.Slides.Paragraph p in cell.TextFrame.Paragraphs)
            {
                foreach (Portion v in p.Portions)
                {
                    v.FontColor = tmpColor;
                }
            }
        }

        #region Model Formatting
        public static String FormatNumber(double? val)
        {
            return CPresentationBuilder932.FormatNumber(val, 0);
        }

        /// <summary>
        /// Formats with invariant group separators and decimalPlaces decimals, e.g. 1234.4 with 0
        /// places gives 1,234; a negative count keeps the invariant default of two, and null gives
        /// an empty string.
        /// </summary>
        public static String FormatNumber(double? val, int decimalPlaces)
        {
            String tmp = "";
            if (val != null && val.HasValue)
            {
                System.Globalization.NumberFormatInfo numberInfo = (System.Globalization.NumberFormatInfo)System.Globalization.CultureInfo.InvariantCulture.NumberFormat.Clone();
                if (decimalPlaces >= 0)
                {
                    numberInfo.NumberDecimalDigits = decimalPlaces;    
                }                
                tmp = val.Value.ToString("N", numberInfo);
            }
            return tmp;
        }

        public static String FormatPercentage(double? val)
        {
            return CPresentationBuilder932.FormatPercentage(val, true);
        }

        /// <summary>
        /// Rounds to two places, then formats with invariant separators and two decimals: 12.3456
        /// gives 12.35, with a % appended when includeSymbol is true.
        /// </summary>
        public static String FormatPercentage(double? val, bool includeSymbol)
        {
            String tmp = "";
            if (val != null && val.HasValue)
            {

                tmp = Math.Round((double)val.Value, 2).ToString("N", System.Globalization.CultureInfo.InvariantCulture) + ((includeSymbol) ? "%" : "");
            }
            return tmp;
        }

        /// <summary>
        /// Two-decimal invariant number without a currency symbol, e.g. 1234.567 gives 1,234.57;
        /// null gives empty. The double overload behaves the same way.
        /// </summary>
        public static String FormatCurrency(decimal? val)
        {
            String tmp = "";
            if (val != null && val.HasValue)
            {
                tmp = Math.Round(val.Value, 2).ToString("N", System.Globalization.CultureInfo.InvariantCulture);
            }
            return tmp;
        }

        public static String FormatCurrency(double? val)
        {
            String tmp = "";
            if (val != null && val.HasValue)
            {
                tmp = Math.Round(val.Value, 2).ToString("N", System.Globalization.CultureInfo.InvariantCulture);
            }
            return tmp;
        }
        #endregion



        /// <summary>
        /// Extracts list items from HTML. Line breaks become spaces first because the patterns' dot
        /// does not cross newlines; ul and span tags are then stripped, and each &lt;li
        /// ...&gt;text&lt;/li&gt; yields its trimmed inner text passed through
        /// CLibraryUtils.HtmlDecode. Example:
        /// &lt;ul&gt;&lt;li&gt;A&lt;/li&gt;&lt;li&gt;B&lt;/li&gt;&lt;/ul&gt; gives A and B.
        /// </summary>
        private List<String> convertHtmlToBulletList(String html)
        {
            List<String> lines = new List<string>();
            html = CLibraryUtils.ForceString(html);
            html = html.Replace(Environment.NewLine, " ");
            html = html.Replace("\r", " ");

            String[] removeTokens = new String[]
            {
                Regex.Escape("<ul") + ".*?" + Regex.Escape(">"),
                Regex.Escape("</ul>"),   
                Regex.Escape("<span") + ".*?" + Regex.Escape(">"),
                Regex.Escape("</span>")            
            };
            foreach (String item in removeTokens)
            {
                // The removal patterns match case-sensitively, unlike the list-item pattern below,
                // which ignores case.
                html = Regex.Replace(html, item, "");
            }

            RegexOptions opts = RegexOptions.IgnoreCase;
            Regex r = new Regex(
                Regex.Escape("<li") + ".*?" + Regex.Escape(">") + "(.+?)" + Regex.Escape("</li>"),
                opts);
            
            MatchCollection mc = r.Matches(html);
            foreach (Match item in mc) 
            {
                if (item.Groups != null && item.Groups.Count == 2)
                {
                    lines.Add(CLibraryUtils.HtmlDecode(item.Groups[1].Value.Trim()));
                }                
            }

            return lines;
        }





        /// <summary>
        /// The finalizer only clears the presentation reference.
        /// </summary>
        ~CPresentationBuilder932()
        {
            this.ClosePresentation();
        }

    }
}
