/*
 * Builds an exported slide deck for one access plan from a template presentation. Populate reads
 * each template slide's notes, such as "SECTION|name" or "TEMPLATE|type", to record which slide
 * serves which section or layout. Export then clones a title slide and one slide per active
 * section in front of the template. Because it always inserts before the template block, the
 * template stays as the last NumSlidesTemplatePresentation slides. configureSectionSlidesPPTX adds
 * divider slides, comment notes and supplementary placeholder slides, tracking a running offset of
 * inserted slides, and then the trailing template slides are removed and the file is saved. Plan
 * data, sections, section files and comments are loaded lazily on first access and kept in fields.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;

using Project10.Business.Entities;
using Project10.Service.Client;

using Welravia.Library.Utils;

using Aspose.Slides;

public partial class CPresentationBuilder10 {
	// --------------------------------------------
	// CONSTANTS
	// --------------------------------------------

	public const string TOKEN_SECTION_TITLE = "%%SECTION_TITLE%%";
	/// <summary>
	/// Export looks up these two tokens as shape text on the cloned title slide and replaces them
	/// with PresentationDetail's title and subtitle.
	/// </summary>
	public const string TOKEN_PRESENTATION_TITLE = "%%TITLE%%";
	public const string TOKEN_PRESENTATION_SUBTITLE = "%%SUBTITLE%%";

	/// <summary>
	/// Only consulted when the local useBuilt flag in the section configuration methods is true;
	/// there it limits processing to the section with this ID.
	/// </summary>
	public const int DEBUG_EXPORT_SECTION_ID = 0;

	// --------------------------------------------
	// VARIABLES
	// --------------------------------------------
	
	public bool IsApplyTheme;
	/// <summary>
	/// Keyed by section ID; holds each section's slide index, first in the template and later in
	/// the output deck, plus the section data attached by Export.
	/// </summary>
	private Dictionary<int, CAccessPlanSlideDetail10> m_lookupSlideDetail;
	private Dictionary<string, object> m_lookupCache;
	/// <summary>
	/// Created empty on first access; nothing in this file reads or fills it.
	/// </summary>
	private Dictionary<enCSlideTextFontSize10, short> m_lookupFontSize;

	private Aspose.Slides.Presentation m_presentation;
	private CESection10s m_sections;
	private CExportAccessPlanSectionCommentsLookup m_lookupPlanSectionComments;
	private Type m_enumSectionType;
	private CEAccessPlan10 m_exportItem;
	private CEUserLocalization10 m_userLocalization;
	private Dictionary<int, CEAccessPlanSectionFile10s> m_exportSectionFiles;
	private ws10 m_projectService;
	/// <summary>
	/// Created in the constructor, after the template is set; nothing in this file reads or fills
	/// it.
	/// </summary>
	public Dictionary<string, string> ChartFileLookup;

	// --------------------------------------------
	// PROPERTIES
	// --------------------------------------------
	
	public CAccessPlanSlideDetail10 TemplateTitleSlide { get; set; }
	public CAccessPlanSlideDetail10 TemplateDividerSlide { get; set; }
	public CAccessPlanSlideDetail10 TemplateContentSlide { get; set; }
	public CAccessPlanSlideDetail10 TemplateGanttSlide { get; set; }
	public CAccessPlanSlideDetail10 TemplateGanttTimelineSlide { get; set; }

	public CShapeDimension10 ContentSlideDimension { get; set; }
	public CShapePosition10 ContentOffsetPosition { get; set; }
	public int AccessPlanID { get; set; }
	public string CompanyProductName { get; set; }
	public bool ValidateEmptyContent { get; set; }
	public bool FitShapeToText { get; set; }
	public CPresentationDetail10 PresentationDetail { get; set; }
	public bool SectionRoadmapHasOtherColumnExport { get; set; }
	/// <summary>
	/// Each lazy lookup below creates an empty dictionary on first read, so assigning null resets
	/// it rather than leaving it null.
	/// </summary>
	public Dictionary<int, CAccessPlanSlideDetail10> LookupSlideDetail {
		get {
			if (m_lookupSlideDetail == null) {
				m_lookupSlideDetail = new Dictionary<int, CAccessPlanSlideDetail10>();
			}
			return m_lookupSlideDetail;
		}
		set {
			m_lookupSlideDetail = value;
		}
	}
	public Dictionary<string, object> LookupCache
	{
		get
		{
			if (m_lookupCache == null)
			{
				m_lookupCache = new Dictionary<string, object>();
			}
			return m_lookupCache;
		}
		set
		{
			m_lookupCache = value;
		}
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
		set
		{
			m_lookupFontSize = value;
		}
	}
	public bool ExcludeSupplementarySlides { get; set; }
	public ws10 ProjectService {
		get {
			if (m_projectService == null) {
				m_projectService = new ws10();
			}
			return m_projectService;
		}
	}
	/// <summary>
	/// Populate uses this type to parse section names from slide notes, and Export uses it to
	/// convert numeric section IDs.
	/// </summary>
	public Type SectionEnumType {
		get {
			if (m_enumSectionType == null) {
				m_enumSectionType = typeof(enCESection10);
			}
			return m_enumSectionType;
		}
	}

	public Aspose.Slides.Presentation Presentation {
		get { return m_presentation; }
		set { m_presentation = value; }
	}
	public CESection10s Sections {
		get {

			if (m_sections == null) {
				// Sections are built once per builder from the plan type's template sections; a
				// null result is treated as an empty list.
				CESection10s sectionsTmp = ((CProjectHandler10)CAppManager.ProjectHandler).PlannerTemplateSections(ExportItem.PlanTypeID);
				if (sectionsTmp == null) {
					sectionsTmp = new CESection10s();
				}

				m_sections = new CESection10s();
				CESection10 sectionTitle = null;
				// Only the first section with ID 1 is examined: the loop stops at it whether or
				// not it qualifies, so a later active duplicate is never picked.
				foreach (CESection10 section in sectionsTmp) {
					if (section.SectionID == 1) {
						if (section.IsActive == false || section.HasContent == false) {
							// if itsn't active or doesn't have content, exit
							break;
						}
						sectionTitle = section;
						break;
					}
				}
				if (sectionTitle != null) {
					if (sectionsTmp.Any(o => o.SectionID == 1)) {
						m_sections.Add(sectionTitle);
					}
				}

				// The rest keep template order and exclude section 1, the email executive summary,
				// and anything inactive or without content. For example, template sections 1, 4, 7
				// with 7 inactive give [1, 4].
				m_sections.AddRange(sectionsTmp.Where(o => o.IsActive == true && o.HasContent == true && o.SectionID != 1 && o.SectionID != (int)enCESection10.EmailExecutiveSummary));
			}

			return m_sections;
		}
	}
	public CEAccessPlan10 ExportItem {
		get {
			// Fetched from the project service only when AccessPlanID is nonzero. If the fetch
			// returns no CEAccessPlan10, an empty plan object is cached so later reads do not
			// retry.
			if (m_exportItem == null) {
				if (AccessPlanID != 0) {
					ws10 projectService = new ws10();
					CServiceResult result = projectService.PlannerGetAccessPlan(AccessPlanID, true, 0);
					m_exportItem = result.Data as CEAccessPlan10;
				}
				if (m_exportItem == null) {
					// Create a new version
					m_exportItem = new CEAccessPlan10();
				}
			}
			return m_exportItem;
		}
		set { m_exportItem = value; }
	}
	public CEUserLocalization10 UserLocalization {
		get {
			if (m_userLocalization == null) {
				int userID = CAppManager.ProjectHandler.AuthUserID;
				if (userID != 0) {
					ws10 projectService = new ws10();
					CServiceResult result = projectService.UserLocalizationGetByPrimaryKey(userID, false);
					m_userLocalization = result.Data as CEUserLocalization10;
				}
				// Falls back to English when there is no authenticated user, the service returns
				// nothing, or the stored localization type is 0.
				if (m_userLocalization == null || m_userLocalization.LocalizationTypeID == 0) {
					m_userLocalization = new CEUserLocalization10();
					m_userLocalization.LocalizationTypeID = (int)enCLocalizationType10.English;
				}
			}
			return m_userLocalization;
		}
		set { m_userLocalization = value; }
	}
	public Dictionary<int, CEAccessPlanSectionFile10s> ExportSectionFiles {
		get {
			if (m_exportSectionFiles == null) {
				m_exportSectionFiles = new Dictionary<int, CEAccessPlanSectionFile10s>();
				// Files are loaded only for a nonzero AccessPlanID and grouped into one list per
				// SectionID, keeping the order the query returns them in.
				if (AccessPlanID != 0) {
					CEAccessPlanSectionFile10s sectionFiles = CSCAccessPlanSectionFile10.Instance().GetByForeignKey(AccessPlanID, 0, 0, -1, 0, 0, 0, enColAccessPlanSectionFile10.Active | enColAccessPlanSectionFile10.IsDocument | enColAccessPlanSectionFile10.AccessPlanID, true, 0, 0);

					if (sectionFiles == null) {
						sectionFiles = new CEAccessPlanSectionFile10s();
					}

					int sectionID = 0;
					CEAccessPlanSectionFile10s sectionFilesList = null;
					foreach (CEAccessPlanSectionFile10 sectionFile in sectionFiles) {
						sectionID = sectionFile.SectionID;
						sectionFilesList = null;
						if (m_exportSectionFiles.ContainsKey(sectionID)) {
							sectionFilesList = m_exportSectionFiles[sectionID];
						}
						else {
							sectionFilesList = new CEAccessPlanSectionFile10s();
							m_exportSectionFiles[sectionID] = sectionFilesList;
						}
						sectionFilesList.Add(sectionFile);
					} //enf of foreach (CEAccessPlanSectionFile10 file in sectionFiles)

				}//end of if (AccessPlanID != 0)
			}//end of if (m_exportSectionFiles == null)
			return m_exportSectionFiles;
		}
		set { m_exportSectionFiles = value; }
	}
	public CExportAccessPlanSectionCommentsLookup LookupPlanSectionComments {
		get {
			if (m_lookupPlanSectionComments == null) {
				// Constructed once with the current AccessPlanID; changing AccessPlanID afterwards
				// does not rebuild it.
				m_lookupPlanSectionComments = new CExportAccessPlanSectionCommentsLookup(AccessPlanID);
			}
			return m_lookupPlanSectionComments;
		}
	}
	/// <summary>
	/// Slide count of the template as loaded, recorded at the end of Populate. All later position
	/// math treats the last this-many slides as the template block.
	/// </summary>
	protected int NumSlidesTemplatePresentation { get; set; }

	// --------------------------------------------
	// CONSTRUCTORS
	// --------------------------------------------
	
	public CPresentationBuilder10(string templateFilePath, string licenseFilePath) {
		CompanyProductName = "PRODUCT";
		ValidateEmptyContent = false;
		FitShapeToText = true;

		PresentationDetail = new CPresentationDetail10();
		ExcludeSupplementarySlides = false;
		IsApplyTheme = false;

		// Defaults are assigned before the template is loaded, so SetPresentationTemplate already
		// sees them.
		SetPresentationTemplate(templateFilePath, licenseFilePath);
        ChartFileLookup = new Dictionary<string, string>();
    }

	// --------------------------------------------
	// METHODS
	// --------------------------------------------

	protected void Populate() {
		string note;
		string[] noteParts;
		string noteType;
		int sectionID;
		string templateType;
		Slide slide;

		for (int i = 0; i < Presentation.Slides.Count; i++) {
			slide = Presentation.Slides[i];

			note = (slide.Notes != null) ? slide.Notes.Text : "";
			// Notes are split on "|" with empty parts dropped, and only notes with exactly two
			// parts are acted on. For example, "SECTION|Summary" gives ["SECTION", "Summary"].
			noteParts = (CLibraryUtils.ForceString(note).Split(new string[] { "|" }, StringSplitOptions.RemoveEmptyEntries));

			if (noteParts.Length == 2) {
				noteType = noteParts[0];
				if (noteType.Equals("SECTION", StringComparison.InvariantCultureIgnoreCase)) {
					// Enum.Parse throws if the name is not a section enum member, and the Add
					// below throws if two slides name the same section.
					sectionID = (int)Enum.Parse(SectionEnumType, noteParts[1]);
					if (sectionID != 0) {
						LookupSlideDetail.Add(sectionID, new CAccessPlanSlideDetail10() { SlideIndex = i, SectionID = (enCESection10)sectionID });
					}

					// If no longer needed, dump.
					if (slide.Notes != null) {
						// The marker note is cleared on the template slide so clones made from it
						// do not carry the marker.
						slide.Notes.Text = "";
					}
				}
				else if (noteType.Equals("TEMPLATE", StringComparison.InvariantCultureIgnoreCase)) {
					templateType = noteParts[1];
					CAccessPlanSlideDetail10 templateSlideDetail = null;
					if (templateType.Equals("TITLE", StringComparison.InvariantCultureIgnoreCase)) {
						templateSlideDetail = TemplateTitleSlide;
						// Each TEMPLATE branch writes into the existing template-slide property,
						// so that property must already hold an object or this assignment throws.
						templateSlideDetail.TemplateType = enCSlideTemplateType10.Title;
					}
					else if (templateType.Equals("CONTENT", StringComparison.InvariantCultureIgnoreCase)) {
						templateSlideDetail = TemplateContentSlide;
						templateSlideDetail.TemplateType = enCSlideTemplateType10.Content;
					}
					else if (templateType.Equals("DIVIDER", StringComparison.InvariantCultureIgnoreCase)) {
						templateSlideDetail = TemplateDividerSlide;
						templateSlideDetail.TemplateType = enCSlideTemplateType10.Divider;
					}
					else if (templateType.Equals("GANTT", StringComparison.InvariantCultureIgnoreCase)) {
						templateSlideDetail = TemplateGanttSlide;
						templateSlideDetail.TemplateType = enCSlideTemplateType10.Gantt;
					}
					else if (templateType.Equals("GANTT_TIMELINE", StringComparison.InvariantCultureIgnoreCase)) {
						templateSlideDetail = TemplateGanttTimelineSlide;
						templateSlideDetail.TemplateType = enCSlideTemplateType10.GanttTimeline;
					}
					else {
						// Unrecognised template types go to the overridable hook instead of a
						// template property.
						PopulateSlideTemplateToken(templateType, slide);
					}

					if (templateSlideDetail != null) {
						templateSlideDetail.SlideIndex = i;
					}
				}
			}
		}
		NumSlidesTemplatePresentation = Presentation.Slides.Count;
	}
	protected virtual void PopulateSlideTemplateToken(string token, Slide slide) {
		// To be overridden using inheritence.
	}

	public virtual string Export(string filePath) {
		string exportfilePath = filePath;
		if (Presentation != null) {
			// Clearing the cache makes the getter build a fresh dictionary for this export.
			LookupCache = null;

			Populate();
			int offset = 0;
			Slide slideClone;

			// With no plan ID, no title or section slides are cloned, but section configuration
			// and template removal still run.
			if (ExportItem.AccessPlanID != 0) {
				// Move title slide to front
				if (TemplateTitleSlide != null && TemplateTitleSlide.SlideIndex >= 0) {
					// The title slide is cloned to position 0 of the output; offset counts slides
					// inserted ahead of the template block.
					slideClone = cloneTemplateSlide(enCSlideTemplateType10.Title, offset);
					Dictionary<string, string> dicTokens = new Dictionary<string, string>();
					dicTokens.Add(TOKEN_PRESENTATION_TITLE, "");
					dicTokens.Add(TOKEN_PRESENTATION_SUBTITLE, "");
					if (PresentationDetail != null) {
						dicTokens[TOKEN_PRESENTATION_TITLE] = CLibraryUtils.ForceString(PresentationDetail.Title);
						dicTokens[TOKEN_PRESENTATION_SUBTITLE] = CLibraryUtils.ForceString(PresentationDetail.Subtitle);
					}
					foreach (string token in dicTokens.Keys) {
						Shape shape = slideClone.FindShape(token);
						if(shape != null)
                        {
							string text = CLibraryUtils.ForceString(dicTokens[token]);
							// An empty value becomes a single space, so the paragraph is never set
							// to empty text.
							if (text == "") {
								text = " ";
							}

							if (shape.TextFrame != null 
								&& shape.TextFrame.Paragraphs != null 
								&& shape.TextFrame.Paragraphs.Count > 0)
                            {
								// The first portion's colour is read before the paragraph text is
								// replaced and reapplied afterwards, so the new text keeps the
								// template's colour.
								Color originalColor = shape.TextFrame.Paragraphs[0].Portions[0].FontColor;
								shape.TextFrame.Paragraphs[0].Text = text.Replace(Environment.NewLine, " ");
								shape.TextFrame.Paragraphs[0].Portions[0].FontColor = originalColor;
							}
						}
					}

					offset += 1;
				}

				CAccessPlanSlideDetail10 slideDetail = null;
				foreach (CESection10 section in Sections) {
					slideDetail = null;
					// Template slides have been pushed down by offset inserted slides, so the
					// source index is SlideIndex + offset while the copy goes at offset.
					if (LookupSlideDetail.ContainsKey(section.SectionID)) {
						// Everything exists as part of template
						slideDetail = LookupSlideDetail[section.SectionID];
						if (slideDetail.SlideIndex >= 0) {
							// Clone template slide.
							cloneSlide(slideDetail.SlideIndex + offset, offset);
						}
					}
					else {
						// Create a blank template.
						enCESection10 sectionType = (enCESection10)Enum.Parse(SectionEnumType, section.SectionID.ToString());
						slideDetail = new CAccessPlanSlideDetail10();
						slideDetail.SectionID = sectionType;
						// Sections with no slide of their own get a copy of the generic content
						// template and a new lookup entry, so later steps can treat them like
						// template-backed sections.
						LookupSlideDetail.Add((int)sectionType, slideDetail);

						cloneTemplateSlide(enCSlideTemplateType10.Content, offset);
					}
					// From here on, SlideIndex refers to the section's slide in the output, not in
					// the template.
					slideDetail.SlideIndex = offset;
					slideDetail.Data = section;

					offset += 1;
				}
			} //end if (ExportItem.AccessPlanID != 0)

			// Configure section slides
			configureSectionSlidesPPTX();

			// Remove template slides.
			{
				// Generated slides were all inserted before the template block, so removing from
				// the last position backwards deletes exactly the NumSlidesTemplatePresentation
				// template slides.
				int slideIndex = Presentation.Slides.Count;
				for (int count = 0; count < NumSlidesTemplatePresentation; count++) {
					Slide slide = Presentation.GetSlideByPosition(slideIndex);
					Presentation.Slides.Remove(slide);
					slideIndex--;
				}

				// The deck is saved in PPT format before the supplementary step, which takes the
				// saved path and returns the final file path.
				Presentation.Save(filePath, Aspose.Slides.Export.SaveFormat.Ppt);

				// Configure supplementary slides (if any)
				if (ExcludeSupplementarySlides == false) {
					exportfilePath = configureSupplementarySlides(filePath);
				}
			}
		}
		return exportfilePath;
	}
	
	#region Slide Cloning.
	/// <summary>
	/// Both arguments are 0-based indexes, and the +1 converts them to the 1-based positions these
	/// calls use. Non-empty notes are copied onto the clone explicitly.
	/// </summary>
	protected Slide cloneSlide(int srcSlideIndex, int newIndex) {
		Slide templateSlide = Presentation.GetSlideByPosition(srcSlideIndex + 1);
		Slide newSlide = Presentation.CloneSlide(templateSlide, newIndex + 1);

		if (templateSlide.Notes != null && CLibraryUtils.ForceString(templateSlide.Notes.Text) != "") {
			newSlide.AddNotes();
			newSlide.Notes.Text = templateSlide.Notes.Text;
		}
		return newSlide;
	}
	protected Slide cloneTemplateSlide(enCSlideTemplateType10 templateType, Int32 insertIndex) {
		int offset = 0;
		// Passes a throwaway offset and no slide detail, so no tokens are populated and the
		// caller's offset is unchanged.
		return cloneTemplateSlide(templateType, insertIndex, null, ref offset);
	}
	protected Slide cloneTemplateSlide(enCSlideTemplateType10 templateType, Int32 insertIndex, CAccessPlanSlideDetail10 slideDetail, ref int offset) {
		Slide newSlide = null;
		CAccessPlanSlideDetail10 templateSlideDetail = null;

		switch (templateType) {
			case enCSlideTemplateType10.Title:
			templateSlideDetail = TemplateTitleSlide;
			break;

			case enCSlideTemplateType10.Divider:
			templateSlideDetail = TemplateDividerSlide;
			break;

			case enCSlideTemplateType10.Content:
			templateSlideDetail = TemplateContentSlide;
			break;

			case enCSlideTemplateType10.Gantt:
			templateSlideDetail = TemplateGanttSlide;
			break;

			case enCSlideTemplateType10.GanttTimeline:
			templateSlideDetail = TemplateGanttTimelineSlide;
			break;
		}

		if (templateSlideDetail != null && templateSlideDetail.SlideIndex >= 0) {
			// Template slides sit at the end of the deck, so template index i is at Count - N + i.
			// For example, Count 8, N 5 and index 2 give 8 - 3 = 5, which is position 6.
			newSlide = cloneSlide((Presentation.Slides.Count - (NumSlidesTemplatePresentation - templateSlideDetail.SlideIndex)), insertIndex);

			if (slideDetail != null) {
				CESection10 sectionDefinition = slideDetail.Data as CESection10;

				if (sectionDefinition == null) {
					sectionDefinition = new CESection10();
				}
				// Tokens are filled from the section attached to slideDetail, or from an empty
				// section when none is attached.
				populate_slideTokens(newSlide, sectionDefinition);
			}
		}
		else {
			// With no template slide for this type, a blank slide is appended, cloned into place,
			// then removed, so the trailing template block stays at the end.
			Slide slide = Presentation.AddEmptySlide();
			newSlide = cloneSlide(slide.SlidePosition - 1, insertIndex);
			Presentation.Slides.Remove(slide);
		}

		// The caller's offset always grows by one, because every path inserts exactly one slide.
		offset = offset + 1;

		if(newSlide != null && newSlide.Notes != null)
        {
			// Notes on a clone are cleared so template markers do not reach the output.
			newSlide.Notes.Text = "";
		}

		return newSlide;
	}
	#endregion

	/// <summary>
	/// Adds divider slides and fills content slides like the PPTX variant below, but with no
	/// comments or supplementary slides.
	/// </summary>
	private void configureSectionSlides() {
		bool useBuilt = false; //DEBUG
		int offset = 0;
		int sectionID = -1;

		CAccessPlanSlideDetail10 slideDetail;
		Slide slide;
		foreach (CESection10 section in Sections) {
			sectionID = section.SectionID;

			if (useBuilt == false || (useBuilt && sectionID == DEBUG_EXPORT_SECTION_ID)) {
				if (LookupSlideDetail.ContainsKey(sectionID)) {
					slideDetail = LookupSlideDetail[sectionID];
					if (TemplateDividerSlide != null && TemplateDividerSlide.SlideIndex >= 0) {
						cloneTemplateSlide(enCSlideTemplateType10.Divider, slideDetail.SlideIndex + offset, slideDetail, ref offset);
					}

					//Configure content slides.
					slide = Presentation.GetSlideByPosition(slideDetail.SlideIndex + offset + 1);
					offset += configureSlideTokens(slide, slideDetail);
				}
			}
		}
	}
	/// <summary>
	/// The divider for each section is inserted just before its content slide, and
	/// cloneTemplateSlide advances offset by one through the ref argument.
	/// </summary>
	private void configureSectionSlidesPPTX() {
		bool useBuilt = false; //DEBUG
		int offset = 0; //running offset
		int sectionID = -1;

		CAccessPlanSlideDetail10 slideDetail;
		Slide slide;
		int numberOfSlidesCreated;
		foreach (CESection10 section in Sections) {
			sectionID = section.SectionID;

			// With useBuilt false, every section passes this filter.
			if (useBuilt == false || (useBuilt && sectionID == DEBUG_EXPORT_SECTION_ID)) {
				if (LookupSlideDetail.ContainsKey(sectionID)) {
					slideDetail = LookupSlideDetail[sectionID];
					if (TemplateDividerSlide != null && TemplateDividerSlide.SlideIndex >= 0) {
						slide = cloneTemplateSlide(enCSlideTemplateType10.Divider, slideDetail.SlideIndex + offset, slideDetail, ref offset);
						if (slide != null && section.IsEditable) {
							// Divider notes receive the section's comments only when the section
							// is editable.
							configureSectionSlideComments(slide, slideDetail);
						}
					}

					//Configure content slides.
					slide = Presentation.GetSlideByPosition(slideDetail.SlideIndex + offset + 1);
					numberOfSlidesCreated = configureSlideTokens(slide, slideDetail);
					// The count returned by configureSlideTokens is added to offset so later
					// sections' indexes still line up.
					offset += numberOfSlidesCreated;

					if (ExcludeSupplementarySlides == false) {
						//Add supplementary content slide
						Slide clonedContentSlide = cloneTemplateSlide(enCSlideTemplateType10.Content, slide.SlidePosition + numberOfSlidesCreated);
						clonedContentSlide.AddNotes().Text = string.Format("TOKEN_SUPPLEMENTARY_SLIDES_SECTON_{0}", sectionID);
						offset += 1;
					}// end if (ExcludeSupplementarySlides == false)
				}
			}
		}
	}
	private void configureSectionSlideComments(Slide slide, CAccessPlanSlideDetail10 slideDetail) {
		if (slide != null && slideDetail != null) {
			StringBuilder sb = new StringBuilder();
			int sectionID = (int)slideDetail.SectionID;
			CEAccessPlanSectionComment10s accessPlanSectionComments;
			// Plain comments are written first, then reviewer feedback, which is separated by
			// three paragraph breaks when present.
			foreach (bool isReviewerFeedback in new bool[] { false, true }) {
				accessPlanSectionComments = LookupPlanSectionComments.GetSectionComments(isReviewerFeedback, sectionID);
				if (accessPlanSectionComments != null && accessPlanSectionComments.Any()) {
					if (isReviewerFeedback) {
						sb.Append("\r\r\r");
					}
					sb.Append(string.Format("==={0}===", ((isReviewerFeedback) ? "Reviewer Feedback" : "Comments").ToUpper()) + "\r\r");

					bool isFirstComment = true;
					foreach (CEAccessPlanSectionComment10 aspcItem in accessPlanSectionComments) {
						if (isFirstComment == false) {
							sb.Append("\r\r");
						}
						else {
							isFirstComment = false;
						}
						// Each entry is a header with the user's name and submission time
						// (abbreviated month, day, year, 12-hour clock), then the comment text on
						// the next paragraph.
						sb.Append(string.Format("{0} | {1}", aspcItem.UserDisplayName, aspcItem.SubmittedOn.ToString("MMM dd, yyyy h:mm:ss tt")) + "\r");
						sb.Append(CLibraryUtils.ForceString(aspcItem.CommentText));
					}
				}
			}
			if (slide.Notes == null) {
				slide.AddNotes();
			}
			// The notes text is replaced, not appended to. It becomes an empty string when the
			// section has no comments of either kind.
			slide.Notes.Text = sb.ToString();
		}
	}
	private int appendSectionFileSlidesPPTX(Aspose.Slides.Pptx.PresentationEx srcPresentation, int sectionID, int offset) {
		int slidesAppended = 0;
		if (ExportSectionFiles.ContainsKey(sectionID)) {
			CEAccessPlanSectionFile10s accessPlanSectionFiles = ExportSectionFiles[sectionID];
			if (accessPlanSectionFiles != null) {
				foreach (CEAccessPlanSectionFile10 accessPlanSectionFile in accessPlanSectionFiles) {
					try {
						// Files are read from the project file base under
						// AccessPlan\{plan}\SectionFile\{file id}{extension}; files that are not
						// there are skipped without error.
						string path = string.Format("{0}AccessPlan\\{1}\\SectionFile\\{2}{3}", CAppManager.ProjectFilePathBase, AccessPlanID, accessPlanSectionFile.FileID, accessPlanSectionFile.FileExtension);
						if (File.Exists(path)) {

							Aspose.Slides.Pptx.PresentationEx sectionFilePresentation = new Aspose.Slides.Pptx.PresentationEx(path);

							for (int k = 0; k < sectionFilePresentation.Slides.Count; k++) {
								// The slide count is taken before each insert so a failed insert
								// can still count any slide it added.
								int slideCountBefore = srcPresentation.Slides.Count;
								try {
									Aspose.Slides.Pptx.SlideEx sourceSlide = sectionFilePresentation.Slides[k];

									if (IsApplyTheme)
                                    {
										var layoutSlideType = sourceSlide.LayoutSlide.LayoutType;

										// Uses the target's layout of the same type when there is
										// one, otherwise the first layout of the master at index
										// 2.
										Aspose.Slides.Pptx.LayoutSlideEx layoutSlideToApply = srcPresentation.LayoutSlides.GetByType(layoutSlideType) != null ? srcPresentation.LayoutSlides.GetByType(layoutSlideType) : srcPresentation.Masters[2].LayoutSlides[0];

										//chanee the layout of the slide
										srcPresentation.Slides.InsertClone(offset + slidesAppended, sourceSlide, layoutSlideToApply);

										//insert text
										Aspose.Slides.Pptx.SlideEx currentSlide = srcPresentation.Slides[offset + slidesAppended];
										for (int j = 0; j < currentSlide.Shapes.Count; j++)
										{
											var shape = currentSlide.Shapes[j];
											var shapeIndex = shape.GetType().ToString();

											//Placeholder for text
											if (shapeIndex.Equals("Aspose.Slides.Pptx.AutoShapeEx") && ((Aspose.Slides.Pptx.AutoShapeEx)shape).IsTextHolder)
											{
												float fontHeight = 16;
												float[] shapeDimension = new float[] { 50, 105, 550, 50 };
												Color fontColor = Color.FromArgb(60, 60, 60);
												if (((Aspose.Slides.Pptx.AutoShapeEx)shape).Name.ToString().Contains("Title"))
												{
													shapeDimension = new float[] { 120, 15, 450, 50 }; //x,y,width,height
													fontColor = Color.Purple;
													fontHeight = 40;
												}

												//RECREATE SHAPE
												currentSlide.Shapes.AddAutoShape(Aspose.Slides.Pptx.ShapeTypeEx.Rectangle, shapeDimension[0], shapeDimension[1], shapeDimension[2], shapeDimension[3]);
												var placeholderNew = (Aspose.Slides.Pptx.AutoShapeEx)currentSlide.Shapes[currentSlide.Shapes.Count - 1];
												//set text
												placeholderNew.TextFrame.Text = ((Aspose.Slides.Pptx.AutoShapeEx)shape).TextFrame.Text;
												placeholderNew.TextFrame.Paragraphs[0].Portions[0].PortionFormat.FillFormat.FillType = Aspose.Slides.Pptx.FillTypeEx.Solid;
												placeholderNew.TextFrame.Paragraphs[0].Portions[0].PortionFormat.FillFormat.SolidFillColor.Color = fontColor;
												placeholderNew.TextFrame.Paragraphs[0].Portions[0].PortionFormat.FontHeight = fontHeight;
												placeholderNew.FillFormat.FillType = Aspose.Slides.Pptx.FillTypeEx.NoFill;
												placeholderNew.LineFormat.FillFormat.FillType = Aspose.Slides.Pptx.FillTypeEx.NoFill;

												//REMOVE OLD SHAPE
												currentSlide.Shapes.Remove(shape);
												// Removing the old shape shifts the later shapes
												// down by one, so j is stepped back to avoid
												// skipping the next shape.
												j--;
											}
										}
									}
                                    else
                                    {
										//will insert the copy of slide in same layout
										srcPresentation.Slides.InsertClone(offset + slidesAppended, sourceSlide);
                                    }
										
									slidesAppended += 1;
								}
								catch (Exception) {
									// On failure, only the slides that actually landed in the deck
									// are counted, keeping later insert positions correct.
									slidesAppended += srcPresentation.Slides.Count - slideCountBefore;
								}
							}
						}
					}
					catch (Exception ex) {
                        //validate to display message from exception
                        int test = ex.Message.Length;
                    }
				}
			}
		}
		// The caller gets the number of slides inserted for this section; when the section has no
		// files or none could be read, this is 0.
		return slidesAppended;
	}
}
