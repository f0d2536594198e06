/*
 * Fills the section slides of the access-plan presentation and inserts extra slides into it. For
 * each section it adds slides from uploaded section files, clones a divider slide and sends the
 * section to a populate method that renders tables, text and chart images. Every method that
 * inserts slides adds the count to a running offset, either returned or passed by ref. Later
 * positions are the template slide index plus that offset, so they still land on the intended
 * slide. The shared state is the Presentation, Sections, LookupSlideDetail, ExportSectionFiles,
 * ChartFileLookup and ExportItem. A separate routine opens a saved file, replaces slides whose
 * notes carry a section marker with that section's file slides, and saves the result as .pptx.
 */
using Aspose.Slides;
using Aspose.Slides.Exceptions;
using Aspose.Slides.Pptx;
using Base.Service.Client;
using CalculationEngine;
using Project895.Business.Entities;
using Project895.Service.Client;
using Project947.Business.Entities;
using Project947.Service.Client;
using Project969.Business.Entities;
using Project969.Service.Client;
using Project10.Business.Entities;
using Project10.Service.Client;
using Project1010.Business.Entities;
using Project1010.Business.Service;
using Project1010.Service.Client;
using Project1024.Business.Entities;
using Project1047.Business.Entities;
using Project1047.Service.Client;
using SpreadsheetGear;
using System;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Web;
using System.Text;
using Welravia.Library.Utils;
using Welravia.Library.Models;

public partial class CPresentationBuilder10
{
    #region Custom Functions

    /// <summary>
    /// Opens the file and scans its slides for notes that start with the supplementary marker. Each
    /// marked slide is replaced by the slides of the section named in the marker. Any exception is
    /// swallowed, and the input path is then returned unchanged.
    /// </summary>
    private string configureSupplementarySlides(string presentationFilePath)
    {
        string finalFilePath = presentationFilePath;

        try
        {
            PresentationEx presentation = new PresentationEx(presentationFilePath);
            // Net number of slides inserted minus removed so far. Adding it to i maps an original
            // index to that slide's current index.
            int offset = 0;

            // The count is read once, so only the original slides are visited and inserted slides
            // are never rescanned.
            for (int i = 0, count = presentation.Slides.Count; i < count; i++)
            {
                SlideEx slide = presentation.Slides[i + offset];

                if (slide.NotesSlide != null && slide.NotesSlide.NotesTextFrame != null)
                {
                    string notesText = CLibraryUtils.ForceString(slide.NotesSlide.NotesTextFrame.Text);

                    if (notesText != "" && notesText.StartsWith("TOKEN_SUPPLEMENTARY_SLIDES_SECTON_"))
                    { 
                        // When the suffix after the marker gives 0, no slides are appended, but
                        // the marker slide is still removed below.
                        int treeSectionID = CLibraryUtils.ForceInt(notesText.Replace("TOKEN_SUPPLEMENTARY_SLIDES_SECTON_", ""), 0);

                        if (treeSectionID != 0)
                        {
                            // New slides go straight after the marker slide. Example: i=2 with
                            // offset 0 inserts at index 3, and 3 added slides make the offset 3.
                            offset += appendSectionFileSlidesPPTX(presentation, treeSectionID, (i + offset) + 1);
                        }

                        // Removing the marker pulls every later slide back by one, hence the
                        // decrement. The original slide 3 is then read at 3+3-1=5.
                        presentation.Slides.Remove(slide);
                        offset--;
                    }
                }
            }

            // The output file has the same folder and base name with a .pptx extension, so a .pptx
            // input is overwritten in place.
            string newFilePath = Path.GetDirectoryName(presentationFilePath);

            if (!newFilePath.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.InvariantCultureIgnoreCase))
            {
                newFilePath += Path.DirectorySeparatorChar;
            }

            newFilePath += Path.GetFileNameWithoutExtension(presentationFilePath) + ".pptx";
            presentation.Save(newFilePath, Aspose.Slides.Export.SaveFormat.Pptx);
            finalFilePath = newFilePath;
        }
        catch (Exception ex)
        {
        }

        // The new path is returned only when saving reached the assignment above.
        return finalFilePath;
    }

    /// <summary>
    /// Clones every slide of each file attached to sectionID into this.Presentation, starting at
    /// slide position offset. Returns the number of slides cloned. A file that is missing or fails
    /// to load is skipped, but slides it cloned before failing are still counted.
    /// </summary>
    private int appendSectionFileSlides(int sectionID, int offset)
    {
        int appendedCount = 0;

        if (ExportSectionFiles.ContainsKey(sectionID))
        {
            Project10.Business.Entities.CEAccessPlanSectionFile10s sectionFiles = ExportSectionFiles[sectionID];

            if (sectionFiles != null)
            {
                // Carried across files, so the slides of successive files follow each other in
                // list order.
                int appendOffset = offset;

                foreach (Project10.Business.Entities.CEAccessPlanSectionFile10 sectionFile in sectionFiles)
                {
                    try
                    {
                        // The file is found by FileID and FileExtension under the access plan's
                        // SectionFile folder.
                        string fileServerPath = string.Format(@"{0}AccessPlan\{1}\SectionFile\{2}{3}", CAppManager.ProjectFilePathBase, this.AccessPlanID, sectionFile.FileID, sectionFile.FileExtension);

                        if (File.Exists(fileServerPath))
                        {
                            Presentation tempPresentation = new Presentation(fileServerPath);
                            // The style lookup is shared by all slides cloned from one file and
                            // started fresh for the next file.
                            SortedList duplicatedStyleLookupSlide = new SortedList();

                            for (int i = 0; i < tempPresentation.Slides.Count; i++)
                            {
                                // GetSlideByPosition is 1-based, hence i + 1.
                                Aspose.Slides.Slide newSlide = tempPresentation.CloneSlide(tempPresentation.GetSlideByPosition(i + 1), appendOffset, (this.Presentation), duplicatedStyleLookupSlide);
                                // The next clone goes right after the one just placed.
                                appendOffset = newSlide.SlidePosition + 1;
                                appendedCount++;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                    }
                }
            }
        }

        return appendedCount;
    }

    /// <summary>
    /// Walks the sections in order. For each one it inserts the previous section's file slides,
    /// clones a divider when a divider template exists, and fills the section's slide. After the
    /// loop it appends the last section's file slides.
    /// </summary>
    private void configureSectionSlidesPPT()
    {
        // Fixed at false, so the filter below admits every section.
        bool showAllSections = false;
        // Total slides inserted so far. Added to each template SlideIndex to find that slide's
        // current position.
        int slideOffset = 0;
        // Slides added by the most recent populate call. The tail step uses it to skip past the
        // last section's rendered slides.
        int slideDelta = 0;

        Project10.Business.Entities.CESection10 prevSection = null;

        foreach (Project10.Business.Entities.CESection10 section in Sections)
        {
            int sectionID = section.SectionID;

            if (!showAllSections || (showAllSections && sectionID == 0))
            {
                if (LookupSlideDetail.ContainsKey(sectionID))
                {
                    CAccessPlanSlideDetail10 slideDetail = LookupSlideDetail[sectionID];

                    if (prevSection != null) //configure dynamic supplementary slides
                    {
                        // The previous section's files are placed at the current section's slide
                        // index shifted by slideOffset, ahead of the current section's own slides.
                        slideOffset += appendSectionFileSlides(prevSection.SectionID, (slideDetail.SlideIndex + slideOffset) + 1);
                    }

                    //configure divider
                    if (this.TemplateDividerSlide != null && this.TemplateDividerSlide.SlideIndex >= 0)
                    {
                        // cloneTemplateSlide raises slideOffset through ref for the inserted
                        // divider.
                        cloneTemplateSlide(enCSlideTemplateType10.Divider, slideDetail.SlideIndex + slideOffset, slideDetail, ref slideOffset); //create second (divider) slide
                    }

                    //configure subsequent slide
                    Aspose.Slides.Slide subsequentSlide = Presentation.GetSlideByPosition(slideDetail.SlideIndex + slideOffset + 1);
                    // configureSlideTokens returns how many slides the section's content added,
                    // and they are folded into the offset.
                    slideDelta = configureSlideTokens(subsequentSlide, slideDetail);
                    slideOffset += slideDelta;
                }
            }

            prevSection = section;
        }

        // Without this step the last section would never get its file slides, because the loop
        // only appends files for a preceding section.
        if (Sections != null && Sections.Any())
        {
            Project10.Business.Entities.CESection10 lastSection = Sections.Last();
            int sectionID = lastSection.SectionID;

            if (LookupSlideDetail.ContainsKey(sectionID))
            {
                CAccessPlanSlideDetail10 slideDetail = LookupSlideDetail[sectionID];
                // One more than the last section's added slides. Example: SlideIndex 20, offset 5
                // and 2 added slides give position 20+5+1+3 = 29.
                slideDelta++;
                slideOffset += appendSectionFileSlides(lastSection.SectionID, (slideDetail.SlideIndex + slideOffset) + 1 + slideDelta);
            }
        }
    }

    /// <summary>
    /// Replaces the title token on the slide, then calls the populate method matching the section.
    /// Returns how many extra slides that method inserted. A null slide or a section not listed
    /// returns 0.
    /// </summary>
    private int configureSlideTokens(Aspose.Slides.Slide slide, CAccessPlanSlideDetail10 slideDetail)
    {
        int renderedCount = 0;

        if (slide != null)
        {
            Project10.Business.Entities.CESection10 section = slideDetail.Data as Project10.Business.Entities.CESection10;

            // A slide detail whose Data is not a section still gets its tokens replaced, using an
            // empty section.
            if (section == null)
            {
                section = new Project10.Business.Entities.CESection10();
            }

            populate_slideTokens(slide, section);

            switch (slideDetail.SectionID)
            {
                case enCESection10.MarketStructureAndHealthCareDynamics:
                    renderedCount = populate_MarketStructureHealthcareDynamics(slide, section, slideDetail);
                    break;

                case enCESection10.PopulationInformation:
                    renderedCount = populate_PopulationInformation(slide, section, slideDetail);
                    break;

                case enCESection10.PayerMarketDynamics:
                    renderedCount = populate_PayerMarketDynamics(slide, section, slideDetail);
                    break;

                case enCESection10.RbmAccessCompetitor:
                    renderedCount = populate_PricingRbmAccessCompetitor(slide, section, slideDetail);
                    break;

                case enCESection10.PriceRbmAccessGuidance:
                    renderedCount = populate_PriceRbmAccessGuidance(slide, section, slideDetail);
                    break;

                case enCESection10.BiosimilarRisk:
                    renderedCount = populate_BiosimilarRisk(slide, section, slideDetail);
                    break;

                case enCESection10.CurrentSituation:
                    renderedCount = populate_CurrentSituation(slide, section, slideDetail);
                    break;

                case enCESection10.MarketAccessRiskAssessment:
                    renderedCount = populate_MarketAccessOverview(slide, section, slideDetail);
                    break;

                case enCESection10.PayerValueAssessment:
                    renderedCount = populate_PayerValueProposition(slide, section, slideDetail);
                    break;

                case enCESection10.Pricing:
                    renderedCount = populate_PossibleAlternativeScenario(slide, section, slideDetail);
                    break;

                case enCESection10.Strategy:
                    renderedCount = populate_PricingStrategy(slide, section, slideDetail);
                    break;

                case enCESection10.MarketAccess:
                    renderedCount=populate_MarketAccessStrategy(slide, section, slideDetail);
                    break;

                case enCESection10.Miletones:
                    renderedCount = populate_KeyLocalMilestones(slide, section, slideDetail);
                    break;

                case enCESection10.PricingReimbursementTimeline:
                    renderedCount = populate_PricingReimbursementTimeline(slide, section, slideDetail);
                    break;

                case enCESection10.AccessPlan:
                    renderedCount = populate_MarketAccessPlan(slide, section, slideDetail);
                    break;

                case enCESection10.StakeholderPlan:
                    renderedCount = populate_StakeholderPlan(slide, section, slideDetail);
                    break;

                case enCESection10.ResourceAllocation:
                    renderedCount = populate_ResourceAllocation(slide, section, slideDetail);
                    break;

                case enCESection10.Roadmap:
                    renderedCount = populate_Roadmap(slide, section, slideDetail);
                    break;

                case enCESection10.Ambition:
                    // renderedCount is still 0 here, so += gives the same value as the other
                    // cases.
                    renderedCount +=populate_MarketAccessAmbition(slide, section, slideDetail);
                    break;

                case enCESection10.ExecutiveSummary:
                    renderedCount = populate_ExecutiveSummary(slide, section, slideDetail);
                    break;

                case enCESection10.PriceSettingMechanisms:
                    renderedCount = populate_PriceSettingMechanisms(slide, section, slideDetail);
                    break;

                case enCESection10.AlternativeScenarioPlan:
                    renderedCount = populate_AlternativeScenarioPlan(slide, section, slideDetail);
                    break;
            }
        }

        return renderedCount;
    }

    /// <summary>
    /// Turns the Gantt PNGs saved for sectionID into new slides placed after slide. Each image is
    /// split into slices of NumItemSlice 17. Every slide gets the first slice, plus slice i when i
    /// &gt; 0, so one slide is made per later slice, or a single slide when there is only one
    /// slice.
    /// </summary>
    private void configureChartSlides(Aspose.Slides.Slide slide, int sectionID, CAccessPlanSlideDetail10 slideDetail, ref int offset)
    {
        string basePath = CReportHandler10.GetUserGanttChartPathBase();
        string[] filePaths = null;

        if (Directory.Exists(basePath))
        {
            // Only files named GanttChart_{sectionID}_*.png in the top folder are used, and
            // nothing happens when the folder is missing.
            filePaths = Directory.GetFiles(basePath, "GanttChart_" + sectionID + "_*.png", SearchOption.TopDirectoryOnly);
        }

        if (filePaths != null && filePaths.Any())
        {
            // Example: width 960 with a 40 offset gives (960-40)*0.97 = 892. The height limit uses
            // 90% instead of 97%.
            int maxWidth = (int)((this.ContentSlideDimension.Width - (this.ContentOffsetPosition != null ? this.ContentOffsetPosition.X : 0)) * 0.97);
            int maxHeight = (int)((this.ContentSlideDimension.Height - (this.ContentOffsetPosition != null ? this.ContentOffsetPosition.Y : 0)) * 0.9);
			
            CGanttChartImageOption10 chartArgs = new CGanttChartImageOption10() { NumItemSlice = 17 };
            enCSlideTemplateType10 templateType = enCSlideTemplateType10.Content;

            // Milestones, access plan and stakeholder plan use the Gantt template, and the
            // reimbursement timeline uses its own. Any other section falls back to the Content
            // template.
            switch (sectionID)
            {
                case (int)enCESection10.Miletones:
                case (int)enCESection10.AccessPlan:
                case (int)enCESection10.StakeholderPlan:
                    templateType = enCSlideTemplateType10.Gantt;
                    break;
                case (int)enCESection10.PricingReimbursementTimeline:
                    templateType = enCSlideTemplateType10.GanttTimeline;
                    break;
                default:
                    templateType = enCSlideTemplateType10.Content;
                    break;
            }

            foreach (var filePath in filePaths)
            {
                var imageFilePaths = CReportHandler10.SplitGanttChartImage(filePath, chartArgs);

                for (int i = 0; i < imageFilePaths.Count; i++)
                {
                    var imageFile = imageFilePaths[i];

                    // With several slices, slice 0 gets no slide of its own, because it is
                    // repeated at the top of every later slide.
                    if (imageFilePaths.Count == 1 || i > 0) //need to create new slide
                    {
                        var slideContent = new List<object>();

                        CImageTemplate10 imageTemplate = null;

                        imageTemplate = new CImageTemplate10() { ApplyFrameStyle = true, ToggleFrameStyleLight = true };

                        // The first slice is sized from its pixel size via ConvertFromPixel and
                        // capped at the limits above. Only this image sets ApplySlideOffset.
                        using (var bitmap = new Bitmap(imageFilePaths[0]))
                        {
                            imageTemplate.FilePath = imageFilePaths[0];
                            //configure size adjustment
                            imageTemplate.ApplySlideOffset = true;
                            imageTemplate.Dimension.Width = Math.Min(maxWidth, ConvertFromPixel(bitmap.Width));
                            imageTemplate.Dimension.Height = Math.Min(maxHeight, ConvertFromPixel(bitmap.Height));
                            slideContent.Add(imageTemplate); //add in special handling for no wrap text field
                        }

                        // The second image holds the current slice and is sized the same way.
                        if (i > 0)
                        {
                            imageTemplate = new CImageTemplate10() { ApplyFrameStyle = true, ToggleFrameStyleLight = true };

                            using (var bitmap = new Bitmap(imageFile))
                            {
                                imageTemplate.FilePath = imageFile;

                                //configure size adjustment
                                imageTemplate.Dimension.Width = Math.Min(maxWidth, ConvertFromPixel(bitmap.Width));
                                imageTemplate.Dimension.Height = Math.Min(maxHeight, ConvertFromPixel(bitmap.Height));
                                slideContent.Add(imageTemplate); //add in special handling for no wrap text field
                            }
                        }

                        // The clone is placed relative to the current slide, and slide moves to
                        // it, so each new slide follows the previous one. The offset grows through
                        // ref.
                        slide = cloneTemplateSlide(templateType, slide.SlidePosition, slideDetail, ref offset);
                        RenderGroup(ref slide, slideDetail, slideContent, ref offset);
                    }
                }
            }
        }
    }

    #endregion Custom Functions

    #region Base Functions

    /// <summary>
    /// Shorthand for the template without an id.
    /// </summary>
    protected CTableTemplate10 getDefaultTableTemplate()
    {
        return getDefaultTableTemplate(null);
    }

    /// <summary>
    /// Uses the id constructor only when an id is given. Any template gets 2 cm rows, a 0.9 by 0.75
    /// box ratio and small font. Being virtual, a derived class can replace these defaults.
    /// </summary>
    protected virtual CTableTemplate10 getDefaultTableTemplate(string id)
    {
        CTableTemplate10 template = null;

        if (id != null)
        {
            template = new CTableTemplate10(id);
        }
        else
        {
            template = new CTableTemplate10();
        }

        template.RowHeight = ConvertFromCM(2);
        template.SetBoxRatio(0.9f, 0.75f);
        template.FontSize = enCSlideTextFontSize10.Small;
        return template;
    }

    #endregion Base Functions

    #region Token Functions

    /// <summary>
    /// Replaces the section title token with the section's display text. Only that one token is
    /// set.
    /// </summary>
    private void populate_slideTokens(Aspose.Slides.Slide slide, Project10.Business.Entities.CESection10 section)
    {
        Dictionary<string, string> tokenDictionary = new Dictionary<string, string>();

        tokenDictionary.Add(TOKEN_SECTION_TITLE, getSectionDisplayText(section, false));

        foreach (var tokenKey in tokenDictionary.Keys)
        {
            var shape = slide.FindShape(tokenKey);

            if (shape != null && shape.IsTextHolder && shape.TextFrame != null)
            {
                // The first run's color is saved before the text is set and put back after, so the
                // new title keeps the placeholder's color. The shape needs at least one paragraph
                // with one portion for this indexing.
                var existingColor = shape.TextFrame.Paragraphs[0].Portions[0].FontColor;
                shape.TextFrame.Text = tokenDictionary[tokenKey];
                shape.TextFrame.Paragraphs[0].Portions[0].FontColor = existingColor;
            }
        }
    }

    #endregion Token Functions

    #region Section Functions

    #region Healthcare Dynamics
    /// <summary>
    /// Renders the market cost table with its currency, the healthcare notes text box below it, and
    /// one content slide per stored cost or growth chart. Returns the number of slides added by all
    /// three steps.
    /// </summary>
    private int populate_MarketStructureHealthcareDynamics(Aspose.Slides.Slide slide, Project10.Business.Entities.CESection10 section, CAccessPlanSlideDetail10 slideDetail)
    {
        int renderedCount = 0;
        CShapePosition10 position = new CShapePosition10();
        CTableTemplate10 template = new CTableTemplate10("TblCost");
        CTableTemplateRow dataRow = null;
        getCacheData("Currency");

        List<CSectionDataMarketCostTypeOption10> optionListMarketCostType = new List<CSectionDataMarketCostTypeOption10>();
        optionListMarketCostType.Add(new CSectionDataMarketCostTypeOption10(enCEMarketCostType10.TotalHealthcareCosts, "Total healthcare costs", 1, true));
        optionListMarketCostType.Add(new CSectionDataMarketCostTypeOption10(enCEMarketCostType10.TotalDiabetesCosts, "Total diabetes costs", 2, true));
        optionListMarketCostType.Add(new CSectionDataMarketCostTypeOption10(enCEMarketCostType10.DiabetesDrugCosts, "Diabetes drug costs", 3, false));
        optionListMarketCostType.Add(new CSectionDataMarketCostTypeOption10(enCEMarketCostType10.Insulins, "Insulins", 4, false));
        optionListMarketCostType.Add(new CSectionDataMarketCostTypeOption10(enCEMarketCostType10.BasalInsulins, "Basal insulins", 5, false));
        optionListMarketCostType.Add(new CSectionDataMarketCostTypeOption10(enCEMarketCostType10.Lantus, "Lantus", 6, false));
        optionListMarketCostType.Add(new CSectionDataMarketCostTypeOption10(enCEMarketCostType10.DiabetesMedicalCosts, "Diabetes medical costs", 3, false));

        template.ApplySlideOffset = true;
        dataRow = template.AddEmptyRow(enCTableRowType.Header);
        // Empty header cell above the row-name column.
        dataRow.AddCell(""); //1st column is name

        Project10.Business.Entities.CEAccessPlanMarketCostCurrency10 currCost = ExportItem.PlanMarketCostCurrency;
        if (currCost == null)
        {
            currCost = new Project10.Business.Entities.CEAccessPlanMarketCostCurrency10();
        }
        string costCurrencyLabel = CLibraryUtils.ForceString(currCost.CurrencyIDName);

        // Example: a currency name of EUR gives "Cost (EUR)", and an empty one gives "Cost".
        dataRow.AddCell("Cost" + (costCurrencyLabel != "" ? " (" + costCurrencyLabel + ")" : ""));
        dataRow.AddCell("Annual Growth (%)");

        Project10.Business.Entities.CEAccessPlanMarketCost10[] marketCosts = ExportItem.MarketCosts;
        if (marketCosts == null)
        {
            // With no costs, every row is still emitted, with blank value cells.
            marketCosts = new Project10.Business.Entities.CEAccessPlanMarketCost10[0];
        }

        // Rows follow the order of the option list, one per cost type.
        foreach (CSectionDataMarketCostTypeOption10 item in optionListMarketCostType)
        {
            int marketCostType = (int)item.MarketCostType;
            dataRow = template.AddEmptyRow(enCTableRowType.Data);

            StringBuilder sb = new StringBuilder();

            // Rows with Level above 1 are indented by Level spaces, for example Level 4 gives four
            // spaces. Level 1 gets none.
            for (int i = 0; item.Level > 1 && i < item.Level; i++)
            {
                sb.Append(" ");
            }

            sb.Append(item.Text);
            dataRow.AddCell(sb.ToString());
            Project10.Business.Entities.CEAccessPlanMarketCost10 marketCost = null;

            // The first cost whose type ID matches the option fills the row, and later duplicates
            // are ignored.
            foreach (Project10.Business.Entities.CEAccessPlanMarketCost10 item2 in marketCosts)
            {
                if (item2.MarketCostTypeID == marketCostType)
                {
                    marketCost = item2;
                    break;
                }
            }

            if (marketCost != null)
            {
                dataRow.AddCell(FormatCurrency(marketCost.Cost, UserLocalization));
            }
            else
            {
                dataRow.AddCell("");
            }

            // The growth cell is filled only for options flagged HasAnnualGrowth that have a
            // matching cost, and is formatted by the same currency formatter as the cost.
            if (item.HasAnnualGrowth && marketCost != null)
            {
                dataRow.AddCell(FormatCurrency(marketCost.AnnualGrowth, UserLocalization));
            }
            else
            {
                dataRow.AddCell("");
            }
        }

        // The table is sized to 70% of the slide width and 30% of its height.
        template.SlidePctWidth = 0.7f;
        template.SlidePctHeight = 0.3f;
        // The returned position anchors the notes box below.
        position = Render(ref slide, slideDetail, template, ref renderedCount);

        Project10.Business.Entities.CEAccessPlanMarketNote10 marketNote = ExportItem.MarketNote;
        if (marketNote == null)
        {
            marketNote = new Project10.Business.Entities.CEAccessPlanMarketNote10();
        }
        string notes = CLibraryUtils.ForceString(marketNote.HealthcareCharacteristic);
        CTextTemplate10 template2 = new CTextTemplate10("TxtHealthcareCharacteristic", notes);
        // Placed 0.5 cm below the table's position.
        template2.SetPosition(position, 0, ConvertFromCM(0.5));
        template2.SetBoxRatio(0.85f, 0.3f);

        Render(ref slide, slideDetail, template2, ref renderedCount);

        //render charts
        if (section != null)
        {
            // The chart files are found through ChartFileLookup with keys of the form
            // Chart_{SectionID}_{name}, and a missing key or file is skipped.
            string[] args = new string[]
			{
				"MarketCostChart",
				"MarketGrowthChart"
			};

            foreach (string arg in args)
            {
                string lookupKey = String.Format("Chart_{0}_{1}", section.SectionID, arg);

                if (ChartFileLookup.ContainsKey(lookupKey))
                {
                    string imageFilePath = ChartFileLookup[lookupKey];

                    if (File.Exists(imageFilePath))
                    {
                        CImageTemplate10 imageTemplate = new CImageTemplate10();
                        imageTemplate.FilePath = imageFilePath;

                        // Each chart gets a new content slide after the current one, and slide
                        // moves to it, so a second chart follows the first.
                        slide = cloneTemplateSlide(enCSlideTemplateType10.Content, slide.SlidePosition, slideDetail, ref renderedCount);

                        //configure size adjustment
                        imageTemplate.ApplySlideOffset = true;
                        // The image is scaled to 75% of the slide in both directions.
                        imageTemplate.SlidePctHeight = 0.75f;
                        imageTemplate.SlidePctWidth = 0.75f;
                        Render(ref slide, slideDetail, imageTemplate, ref renderedCount);
                    }
                }
            }
        }

        return renderedCount; ;
    }

    #endregion Healthcare Dynamics
    #endregion Section Functions
}
