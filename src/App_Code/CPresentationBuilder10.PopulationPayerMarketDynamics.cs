/*
 * Builds the population-information and payer-market-dynamics slides of an access-plan
 * presentation from the export item's data. The population method fills thirteen fixed CONTENT_n
 * shapes on a template slide, each with a label and a "percent = patient count" line. The
 * recursive helper derives each count as a chain of percentages starting from the total number of
 * people with diabetes. Both populate methods then append Content slides through
 * cloneTemplateSlide, Render and RenderGroup, passing slidesAdded by reference so those additions
 * are tallied in the count they return. The payer method stacks question subheadings and answers
 * by feeding each rendered group's returned position into the next, then builds a milestone table
 * on a fresh slide.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Project10.Business.Entities;
using Welravia.Library.Utils;

using Aspose.Slides;

public partial class CPresentationBuilder10
{
    #region Population Information

    /// <summary>
    /// Fills the population template slide, then adds one Content slide carrying the plan's
    /// population comment, and returns how many slides were added. Shapes CONTENT_1 through
    /// CONTENT_13 are expected on the slide, because each found shape's TextFrame is used directly.
    /// </summary>
    private int populate_PopulationInformation(Slide slide, CESection10 section, CAccessPlanSlideDetail10 slideDetail)
    {
        int slidesAdded = 0;

        CEAccessPlanPopulationDetail10[] populationDetails = this.ExportItem.PopulationDetails;

        // Labels looked up by group ID, so their order here does not matter. T1DM and T2DM
        // variants share the same label text. Every group used in the switch below has an entry,
        // so the First() lookup finds one.
        List<CSectionDataItemBase10<enCEPopulationGroup10>> populationInformationItems = new List<CSectionDataItemBase10<enCEPopulationGroup10>>();
        populationInformationItems.Add(new CSectionDataItemBase10<enCEPopulationGroup10>(enCEPopulationGroup10.ADAAdults, "People with diabetes"));
        populationInformationItems.Add(new CSectionDataItemBase10<enCEPopulationGroup10>(enCEPopulationGroup10.T1DMPrevalence, "Prevalence of T1DM (%)"));
        populationInformationItems.Add(new CSectionDataItemBase10<enCEPopulationGroup10>(enCEPopulationGroup10.T2DMPrevalence, "Prevalence of T2DM (%)"));
        populationInformationItems.Add(new CSectionDataItemBase10<enCEPopulationGroup10>(enCEPopulationGroup10.T1DMTreated, "Treated (%)"));
        populationInformationItems.Add(new CSectionDataItemBase10<enCEPopulationGroup10>(enCEPopulationGroup10.T2DMTreated, "Treated (%)"));
        populationInformationItems.Add(new CSectionDataItemBase10<enCEPopulationGroup10>(enCEPopulationGroup10.T1DMSubOptimallyControlled, "Sub-Optimally Controlled (%)"));
        populationInformationItems.Add(new CSectionDataItemBase10<enCEPopulationGroup10>(enCEPopulationGroup10.T2DMSubOptimallyControlled, "Sub-Optimally Controlled (%)"));
        populationInformationItems.Add(new CSectionDataItemBase10<enCEPopulationGroup10>(enCEPopulationGroup10.T1DMOptimallyControlled, "Optimally Controlled (%)"));
        populationInformationItems.Add(new CSectionDataItemBase10<enCEPopulationGroup10>(enCEPopulationGroup10.T2DMOptimallyControlled, "Optimally Controlled (%)"));
        populationInformationItems.Add(new CSectionDataItemBase10<enCEPopulationGroup10>(enCEPopulationGroup10.T1DMInsulinNaiveBasalOnly, "Insulin Naïve and Basal Only"));
        populationInformationItems.Add(new CSectionDataItemBase10<enCEPopulationGroup10>(enCEPopulationGroup10.T2DMInsulinNaiveBasalOnly, "Insulin Naïve and Basal Only"));
        populationInformationItems.Add(new CSectionDataItemBase10<enCEPopulationGroup10>(enCEPopulationGroup10.T1DMBasalBolus, "Basal Bolus"));
        populationInformationItems.Add(new CSectionDataItemBase10<enCEPopulationGroup10>(enCEPopulationGroup10.T2DMBasalBolus, "Basal Bolus"));

        // The total comes from the ADAAdults record. It stays 0, with hasTotalPatients false, when
        // there is no such record or its Total is null; every derived count then becomes 0 and the
        // total cell is shown blank.
        int totalPatients = 0;
        bool hasTotalPatients = false;

        // A null collection is treated as empty, so the loops below and the helper run with no
        // records instead of failing.
        if (populationDetails == null)
            populationDetails = new CEAccessPlanPopulationDetail10[0];

        foreach (CEAccessPlanPopulationDetail10 population in populationDetails)
        {
            // Only the first ADAAdults record is used; the loop breaks on it.
            if (population.PopulationGroupID == (int)enCEPopulationGroup10.ADAAdults)
            {
                hasTotalPatients = population.Total != null && population.Total != null;
                totalPatients = hasTotalPatients ? population.Total.Value : 0;
                break;
            }
        }

        // Shape index i selects a population group. For 6 to 9 the order is T1 sub-optimal, T1
        // optimal, T2 sub-optimal, T2 optimal, which differs from the label list, so the CONTENT_n
        // numbering alone decides where each group lands.
        for (int i = 1; i <= 13; i++)
        { 
            string contentName = string.Format("CONTENT_{0}", i);
            Shape contentShape = slide.FindShape(contentName);
            TextFrame contentTextFrame = contentShape.TextFrame;

            enCEPopulationGroup10? _populationGroup = null;
            switch (i)
            {
                case 1: _populationGroup = enCEPopulationGroup10.ADAAdults; break;
                case 2: _populationGroup = enCEPopulationGroup10.T1DMPrevalence; break;
                case 3: _populationGroup = enCEPopulationGroup10.T2DMPrevalence; break;
                case 4: _populationGroup = enCEPopulationGroup10.T1DMTreated; break;
                case 5: _populationGroup = enCEPopulationGroup10.T2DMTreated; break;
                case 6: _populationGroup = enCEPopulationGroup10.T1DMSubOptimallyControlled; break;
                case 7: _populationGroup = enCEPopulationGroup10.T1DMOptimallyControlled; break;
                case 8: _populationGroup = enCEPopulationGroup10.T2DMSubOptimallyControlled; break;
                case 9: _populationGroup = enCEPopulationGroup10.T2DMOptimallyControlled; break;
                case 10: _populationGroup = enCEPopulationGroup10.T1DMInsulinNaiveBasalOnly; break;
                case 11: _populationGroup = enCEPopulationGroup10.T2DMInsulinNaiveBasalOnly; break;
                case 12: _populationGroup = enCEPopulationGroup10.T1DMBasalBolus; break;
                case 13: _populationGroup = enCEPopulationGroup10.T2DMBasalBolus; break;
            }

            if (_populationGroup != null && _populationGroup.HasValue)
            {
                CSectionDataItemBase10<enCEPopulationGroup10> item = populationInformationItems.Where(o => o.ID == _populationGroup.Value).First();

                // The template's first paragraph receives the label in black bold. It is then
                // copied so the value paragraph inherits that same formatting.
                Paragraph itemParagraph = contentTextFrame.Paragraphs[0];
                itemParagraph.Text = item.Text;
                itemParagraph.Portions[0].FontColor = System.Drawing.Color.Black;
                itemParagraph.Portions[0].FontBold = true;
                itemParagraph = new Paragraph(itemParagraph);

                // An empty record stands in when the group has no data, so Pct is read from a
                // default object rather than a null reference.
                CEAccessPlanPopulationDetail10 populationDetail = new CEAccessPlanPopulationDetail10();
                foreach (CEAccessPlanPopulationDetail10 population in populationDetails)
                {
                    if (population.PopulationGroupID == (int)_populationGroup.Value)
                    {
                        populationDetail = population;
                        break;
                    }
                }

                // The top-level row shows the raw total, or a blank when absent. Other rows pair
                // the group's percentage with its derived count; for example, 90% T2DM prevalence
                // out of a total of 1,000,000 yields a count of 900,000.
                if (_populationGroup.Value == enCEPopulationGroup10.ADAAdults)
                {
                    itemParagraph.Text = (hasTotalPatients) ? FormatNumber(totalPatients, this.UserLocalization) : "";
                }
                else
                {
                    itemParagraph.Text = string.Format("{0} = {1}",
                       FormatPercentage(populationDetail.Pct, this.UserLocalization), 
                       FormatNumber(populationInformationCalculateNumPatients(_populationGroup.Value, populationDetails, totalPatients), 2, this.UserLocalization));
                }

                // Appends the value as the second paragraph, under the label.
                contentShape.TextFrame.Paragraphs.Add(itemParagraph);
            }

            // Runs after both paragraphs are set, so sizing and fitting account for the label and
            // the value together.
            setTextFrameFontSize(contentTextFrame, enCSlideTextFontSize10.ExtraSmall);

            contentTextFrame.FitTextToShape();
        }

        // Slide 2

        Shape pctAgedAndMinorityShape = slide.FindShape("CONTENT_PCT_INSULIN");

        // The insulin-user summary shape is optional; when the template lacks it, this whole block
        // is skipped.
        if (pctAgedAndMinorityShape != null)
        {
            CEAccessPlanPopulationDetail10 olderGroup = null;
            CEAccessPlanPopulationDetail10 overweightGroup = null;

            // Clearing leaves one blank paragraph that serves as the formatting source for the
            // sentence paragraphs. It is removed afterwards only if at least one sentence was
            // added; otherwise it stays and the shape shows nothing.
            pctAgedAndMinorityShape.TextFrame.Text = "";

            // Looks for the over-65 and BMI-above-30 groups and stops as soon as both have been
            // seen.
            foreach (CEAccessPlanPopulationDetail10 populationDetail in populationDetails)
            {
                if (populationDetail.PopulationGroupID == (int)enCEPopulationGroup10.AdultsAbove65)
                {
                    olderGroup = populationDetail;
                }
                else if (populationDetail.PopulationGroupID == (int)enCEPopulationGroup10.InsulinTreatedAdultsAboveBMI30)
                {
                    overweightGroup = populationDetail;
                }
                
                if (olderGroup != null && overweightGroup != null)
                    break;
            }

            if (olderGroup != null)
            {
                // A sentence is added only when the record is explicitly marked available; a null
                // or false IsAvailable suppresses it.
                if (olderGroup.IsAvailable != null && olderGroup.IsAvailable.HasValue && olderGroup.IsAvailable.Value)
                {
                    // Each sentence paragraph is copied from the blank first paragraph to keep its
                    // formatting.
                    Paragraph olderGroupParagraph = new Paragraph(pctAgedAndMinorityShape.TextFrame.Paragraphs[0]);
                    olderGroupParagraph.Text = string.Format("Among the insulin users {0} are over 65 years old.", FormatPercentage(olderGroup.Pct, true, this.UserLocalization));

                    pctAgedAndMinorityShape.TextFrame.Paragraphs.Add(olderGroupParagraph);
                }
            }

            if (overweightGroup != null)
            {
                if (overweightGroup.IsAvailable != null && overweightGroup.IsAvailable.HasValue && overweightGroup.IsAvailable.Value)
                {
                    Paragraph olderGroupParagraph = new Paragraph(pctAgedAndMinorityShape.TextFrame.Paragraphs[0]);
                    olderGroupParagraph.Text = string.Format("Among the insulin users {0} are above a BMI of 30.", FormatPercentage(overweightGroup.Pct, true, this.UserLocalization));

                    pctAgedAndMinorityShape.TextFrame.Paragraphs.Add(olderGroupParagraph);
                }
            }

            // Remove blank first paragraph
            if (pctAgedAndMinorityShape.TextFrame.Paragraphs.Count > 1)
                pctAgedAndMinorityShape.TextFrame.Paragraphs.RemoveAt(0);

            setTextFrameFontSize(pctAgedAndMinorityShape.TextFrame, enCSlideTextFontSize10.ExtraSmall);
        }

        // Adds a new Content slide from the template at the current slide's position. slide now
        // refers to the new slide, and slidesAdded is passed by reference so the clone is counted.
        slide = cloneTemplateSlide(enCSlideTemplateType10.Content, slide.SlidePosition, slideDetail, ref slidesAdded);

        CTextTemplate10 textTemplate = new CTextTemplate10();
        // With no comment record, the template's text is left unset.
        if (this.ExportItem.PlanPopulationDetailComment != null)
            textTemplate.Text = CLibraryUtils.ForceString(this.ExportItem.PlanPopulationDetailComment.Name);
        textTemplate.ApplySlideOffset = true;
        textTemplate.SetBoxRatio(0.9f, 0.75f);

        // slide and slidesAdded are passed by reference and may be updated by Render.
        Render(ref slide, slideDetail, textTemplate, ref slidesAdded);

        return slidesAdded;
    }

    /// <summary>
    /// Not for top level populations
    /// </summary>
    private double populationInformationCalculateNumPatients(enCEPopulationGroup10 populationGroupID, CEAccessPlanPopulationDetail10[] populationDetails, int totalPatients)
    {
        // Multiplies the group's percentage into its parent group's count, recursing up the chain:
        // Prevalence, then Treated, then Optimally or Sub-Optimally Controlled. Insulin
        // Naïve/Basal Only and Basal Bolus both take the sub-optimally controlled count as their
        // parent. Example: total 1,000,000 with T2DM prevalence 90%, treated 80%, sub-optimal 50%
        // and basal bolus 25% gives 900,000, then 720,000, then 360,000, then 90,000. Groups
        // outside the switch, such as ADAAdults, return 0.
        double result = 0;

        // A missing record or a null Pct counts as 0%, which zeroes this group and every group
        // derived from it.
        CEAccessPlanPopulationDetail10 populationDetail = new CEAccessPlanPopulationDetail10();
        if (populationDetails != null)
        {
            foreach (CEAccessPlanPopulationDetail10 population in populationDetails)
            {
                if (population.PopulationGroupID == (int)populationGroupID)
                {
                    populationDetail = population;
                    break;
                }
            }
        }

        double pct = (populationDetail.Pct != null && populationDetail.Pct.HasValue) ? populationDetail.Pct.Value : 0;
        // Pct holds a whole percentage, so 25 becomes 0.25 here.
        double pctDivided100 = pct / 100;

        switch (populationGroupID)
        {
            case enCEPopulationGroup10.T1DMPrevalence:
            case enCEPopulationGroup10.T2DMPrevalence:
                result = totalPatients * pctDivided100;
                break;
            case enCEPopulationGroup10.T1DMTreated:
            case enCEPopulationGroup10.T2DMTreated:
                // The recursion is at most four levels deep, and each level rescans the detail
                // array.
                double populationSource = populationInformationCalculateNumPatients((populationGroupID == enCEPopulationGroup10.T1DMTreated) ? enCEPopulationGroup10.T1DMPrevalence : enCEPopulationGroup10.T2DMPrevalence, populationDetails, totalPatients);
                result = populationSource * pctDivided100;
                break;
            case enCEPopulationGroup10.T1DMSubOptimallyControlled:
            case enCEPopulationGroup10.T2DMSubOptimallyControlled:
            case enCEPopulationGroup10.T1DMOptimallyControlled:
            case enCEPopulationGroup10.T2DMOptimallyControlled:
                // Optimally and sub-optimally controlled groups both derive from the treated count
                // of the same diabetes type.
                enCEPopulationGroup10 populationSource2 = (populationGroupID == enCEPopulationGroup10.T1DMSubOptimallyControlled || populationGroupID == enCEPopulationGroup10.T1DMOptimallyControlled) ?
                    enCEPopulationGroup10.T1DMTreated :
                    enCEPopulationGroup10.T2DMTreated;
                double populationSource3 = populationInformationCalculateNumPatients(populationSource2, populationDetails, totalPatients);
                result = populationSource3 * pctDivided100;
                break;
            case enCEPopulationGroup10.T1DMInsulinNaiveBasalOnly:
            case enCEPopulationGroup10.T2DMInsulinNaiveBasalOnly:
            case enCEPopulationGroup10.T1DMBasalBolus:
            case enCEPopulationGroup10.T2DMBasalBolus:
                // Both insulin-regimen groups derive from the sub-optimally controlled count, not
                // from the whole treated population.
                enCEPopulationGroup10 populationSource4 = (populationGroupID == enCEPopulationGroup10.T1DMInsulinNaiveBasalOnly || populationGroupID == enCEPopulationGroup10.T1DMBasalBolus) ?
                    enCEPopulationGroup10.T1DMSubOptimallyControlled :
                    enCEPopulationGroup10.T2DMSubOptimallyControlled;
                double populationSource5 = populationInformationCalculateNumPatients(populationSource4, populationDetails, totalPatients);
                result = populationSource5 * pctDivided100;
                break;
        }

        return result;
    }

    #endregion // Population Information

    #region Payer Market Dynamics

    /// <summary>
    /// Adds subheading/answer pairs for five payer-market questions, then a new Content slide
    /// holding a Key Launch Milestones table, and returns the number of slides added.
    /// </summary>
    private int populate_PayerMarketDynamics(Slide slide, CESection10 section, CAccessPlanSlideDetail10 slideDetail)
    {
        int slidesAdded = 0;

        CEAccessPlanPayerMarket10[] planPayerMarkets = this.ExportItem.PlanPayerMarkets;
        CEAccessPlanPayerMilestone10[] planMilestones = this.ExportItem.PlanPayerMilestones;

        if (planPayerMarkets == null)
            planPayerMarkets = new CEAccessPlanPayerMarket10[0];

        // Null until a question group renders. After that it holds the position returned by the
        // last RenderGroup, so the next group is placed after it rather than at the slide offset.
        CShapePosition10 currentTextBoxPosition = null;

        List<CSectionDataItemBase10<enCEPlanPayerMarketQuestionType10>> questionTypes = new List<CSectionDataItemBase10<enCEPlanPayerMarketQuestionType10>>();
        questionTypes.Add(new CSectionDataItemBase10<enCEPlanPayerMarketQuestionType10>(enCEPlanPayerMarketQuestionType10.BiosimilarInsulins, "Rules and Regulations for Biosimilar Insulins"));
        questionTypes.Add(new CSectionDataItemBase10<enCEPlanPayerMarketQuestionType10>(enCEPlanPayerMarketQuestionType10.EvaluationOfDiabetesDrugs, "Rules and Regulations for Evaluation of Diabetes Drugs"));
        // These labels embed CompanyProductName at the time the list is built.
        questionTypes.Add(new CSectionDataItemBase10<enCEPlanPayerMarketQuestionType10>(enCEPlanPayerMarketQuestionType10.DiabetesProductsReference, "Diabetes Products Reference for " + CompanyProductName));
        questionTypes.Add(new CSectionDataItemBase10<enCEPlanPayerMarketQuestionType10>(enCEPlanPayerMarketQuestionType10.Countries, "Countries Referenced for Pricing"));
        questionTypes.Add(new CSectionDataItemBase10<enCEPlanPayerMarketQuestionType10>(enCEPlanPayerMarketQuestionType10.CountryReferencingRule, "Country Referencing Rule Applied for " + CompanyProductName));

        foreach (CSectionDataItemBase10<enCEPlanPayerMarketQuestionType10> questionType in questionTypes)
        {
            enCEPlanPayerMarketQuestionType10 questionTypeID = questionType.ID;

            // The first two questions are gated by a HasExplanation flag. The other three render
            // whenever their text passes the empty-content check.
            bool hasExplanation = (questionTypeID == enCEPlanPayerMarketQuestionType10.BiosimilarInsulins || questionTypeID == enCEPlanPayerMarketQuestionType10.EvaluationOfDiabetesDrugs);
            bool renderItem = true;

            // An empty answer stands in when no record matches, so the question still goes through
            // the checks below.
            CEAccessPlanPayerMarket10 planPayerMarket = new CEAccessPlanPayerMarket10();

            foreach (CEAccessPlanPayerMarket10 item in planPayerMarkets)
            {
                if (item.PlanPayerMarketQuestionTypeID == (int)questionTypeID)
                {
                    planPayerMarket = item;
                    break;
                }
            }

            if (hasExplanation)
                renderItem = planPayerMarket.HasExplanation != null && planPayerMarket.HasExplanation.HasValue && planPayerMarket.HasExplanation.Value;

            if (renderItem)
            {
                List<object> renderObjects = new List<object>();

                string toSubstituteText = CLibraryUtils.ForceString(planPayerMarket.Description);

                // This skips the question only when ValidateEmptyContent is on and the description
                // is empty; with the flag off, an empty answer still gets its heading.
                if (!this.ValidateEmptyContent || (this.ValidateEmptyContent && toSubstituteText != ""))
                {
                    CTextTemplate10 title_textTemplate = new CTextTemplate10(questionType.Text);
                    title_textTemplate.TextType = enCTextTemplateType10.Subheading;

                    CTextTemplate10 textTemplate = new CTextTemplate10(toSubstituteText);

                    if (currentTextBoxPosition != null)
                    {
                        title_textTemplate.SetPosition(currentTextBoxPosition);
                    }
                    else
                        title_textTemplate.ApplySlideOffset = true;

                    title_textTemplate.SetBoxRatio(0.9f, 0.05f);
                    textTemplate.SetBoxRatio(0.9f, 0.25f);

                    renderObjects.Add(title_textTemplate);
                    renderObjects.Add(textTemplate);

                    // Both templates go to RenderGroup together, and the returned position chains
                    // to the next question.
                    currentTextBoxPosition = RenderGroup(ref slide, slideDetail, renderObjects, ref slidesAdded);
                }
            }
        }

        // Null milestones are treated as empty, so all five rows are still emitted.
        if (planMilestones == null)
            planMilestones = new CEAccessPlanPayerMilestone10[0];

        // Milestones always start on a fresh Content slide. The heading's render position then
        // anchors the table below it.
        slide = cloneTemplateSlide(enCSlideTemplateType10.Content, slide.SlidePosition, slideDetail, ref slidesAdded);
        CTextTemplate10 textTemplate2 = new CTextTemplate10("Key Launch Milestones");
        textTemplate2.TextType = enCTextTemplateType10.Subheading;

        CTableTemplate10 tableTemplate = getDefaultTableTemplate("TblPayerMarketMilestones");
        CTableTemplateRow10 tableRow = null;

        textTemplate2.ApplySlideOffset = true;
        textTemplate2.SetBoxRatio(0.9f, 0.05f);
        currentTextBoxPosition = Render(ref slide, slideDetail, textTemplate2, ref slidesAdded);

        tableTemplate.RowHeight = ConvertFromCM(1.0);

        // The header row has an empty first cell above the question column.
        tableRow = tableTemplate.AddEmptyRow(enCTableRowType.Header);
        tableRow.AddCell("");
        tableRow.AddCell("Expected Date");

        List<CSectionDataItemBase10<enCEMilestoneType10>> milestoneItems = new List<CSectionDataItemBase10<enCEMilestoneType10>>();
        milestoneItems.Add(new CSectionDataItemBase10<enCEMilestoneType10>(enCEMilestoneType10.IntendedApprovalDate, "What is the intended Marketing authorization approval date?"));
        milestoneItems.Add(new CSectionDataItemBase10<enCEMilestoneType10>(enCEMilestoneType10.IntendedLaunchDate, "What is the estimated " + CompanyProductName + " Launch date?"));
        milestoneItems.Add(new CSectionDataItemBase10<enCEMilestoneType10>(enCEMilestoneType10.FirstBiosimilarDate, "What is the estimated first biosimilar entry date?"));
        milestoneItems.Add(new CSectionDataItemBase10<enCEMilestoneType10>(enCEMilestoneType10.SubsequentBiosimilarDate, "What is the estimated subsequent biosimilar entry date?"));
        milestoneItems.Add(new CSectionDataItemBase10<enCEMilestoneType10>(enCEMilestoneType10.OtherCompetitorsText, "Are there other competitors? Please name and indicate the anticipated entry date."));

        string dateUnknownText = "Entry date unknown";

        // Five rows are built in fixed order; only OtherCompetitorsText is narrative.
        foreach (CSectionDataItemBase10<enCEMilestoneType10> milestone in milestoneItems)
        {
            enCEMilestoneType10 milestoneTypeID = milestone.ID;

            CEAccessPlanPayerMilestone10 planMilestone = null;

            bool hasNarrativeDescription = false;

            switch (milestoneTypeID)
            {
                case enCEMilestoneType10.OtherCompetitorsText:
                    hasNarrativeDescription = true;
                    break;
            }

            tableRow = tableTemplate.AddEmptyRow(enCTableRowType.Data);

            // The first record with a matching MilestoneTypeID wins, and later duplicates are
            // ignored.
            foreach (CEAccessPlanPayerMilestone10 item in planMilestones)
            {
                if (item.MilestoneTypeID == (int)milestone.ID)
                {
                    planMilestone = item;
                    break;
                }
            }

            StringBuilder detailBuilder = new StringBuilder();
            // The narrative cell holds the trimmed description plus a blank line. It then shows
            // "Entry date unknown" when there is no record or no date, otherwise "Entry Date: "
            // followed by the formatted date.
            if (hasNarrativeDescription && planMilestone != null)
            {
                string description = CLibraryUtils.ForceString(planMilestone.Description).Trim();

                if (!string.IsNullOrEmpty(description))
                {
                    detailBuilder.AppendLine(description);
                    detailBuilder.AppendLine("");
                }
            }

            if (hasNarrativeDescription)
                detailBuilder.Append((planMilestone == null || !planMilestone.HasDate) ? dateUnknownText : "Entry Date: ");

            // For non-narrative milestones the cell stays empty when no record exists. When a
            // record exists, its date is appended regardless of HasDate.
            if (planMilestone != null)
            {
                if (!hasNarrativeDescription || (hasNarrativeDescription && planMilestone.HasDate))
                    detailBuilder.Append(getMilestoneExpectedDate(planMilestone.StartMonth, planMilestone.StartYear));
            }

            tableRow.AddCell(milestone.Text);
            tableRow.AddCell(detailBuilder.ToString());
        }

        // The slide offset is turned off because currentTextBoxPosition already places the table
        // below the heading.
        tableTemplate.ApplySlideOffset = false;
        tableTemplate.SetPosition(currentTextBoxPosition);
        Render(ref slide, slideDetail, tableTemplate, ref slidesAdded);

        // Receives the final slide and the section ID, with slidesAdded passed by reference so any
        // slides it adds are included in the returned count.
        configureChartSlides(slide, section.SectionID, slideDetail, ref slidesAdded);

        return slidesAdded;
    }

    #endregion // Payer Market Dynamics
}
