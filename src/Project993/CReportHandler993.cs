/*
 * Builds the workflow-analysis part of a PowerPoint export by finding template slides by their ID
 * tokens, then filling, cloning or removing them to suit the export. There are three paths. A
 * full-mode single analysis gets scenario and comparison step tables, a summary table, an overall
 * comparison table and chart slides. A simple-mode single analysis gets a results table and a
 * start/stop steps table. A multi-analysis simple export gets min/max/mean tables with a clock.
 * Slides that serve as clone templates are removed from the deck and their index is remembered, so
 * the generated slides take their place. Every template slide the chosen path does not use is
 * removed, and the method sets ExportNumParticipantsInvolved for a single analysis before the
 * overall table reads it.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Drawing;

using Aspose.Slides.Pptx;

using Project993.Business.Entities;
using Project993.Business.Entities.Generated;
using Project993.Service.Client;
using Project993.Service.Client.Generated;

using Base.Business.Entities;
using Base.Business.Entities.Generated;
using Base.Service.Client;
using Welravia.Library;

using Welravia.Web.Utils;
using Welravia.Web.Base.Interfaces;

using Welravia.Library.Utils;

namespace Project993
{
    public partial class CReportHandler993 : CReportHandlerBase
    {
        //Workflow
        private void configureWorkflowLayoutSlides(PresentationEx pres, LayoutSlideEx blankLayoutSlide, SlideEx titleSlide)
        {
            // Each template slide is found by the ID token it carries. Later code removes, fills
            // or clones these slides, so a lookup that finds nothing leaves a null that the later
            // Remove or shape calls receive.
            SlideEx singleWorkflowScenarioPPTSlide = findSlideByID(pres, "%%SLIDE_WORKFLOW_SCENARIO_LAYOUT%%");
            SlideEx comparisonWorkflowScenarioPPTSlide = findSlideByID(pres, "%%SLIDE_WORKFLOW_COMPARISON_LAYOUT%%");
            SlideEx workflowStepsBreakdownPPTslide = findSlideByID(pres, "%%SLIDE_WORKFLOW_STEP_BREAKDOWN%%");
            SlideEx workflowSummaryPPTslide = findSlideByID(pres, "%%SLIDE_WORKFLOW_SUMMARY%%");
            SlideEx workflowSummaryPPTOverallSlide = findSlideByID(pres, "%%SLIDE_WORKFLOW_SUMMARY_OVERALL%%");
            SlideEx workflowSummaryPPTChartsSlide = findSlideByID(pres, "%%SLIDE_WORKFLOW_SUMMARY_CHARTS%%");
            SlideEx workflowMinimalSummaryPPTStartFinishSlide = findSlideByID(pres, "%%SLIDE_WORKFLOW_MINIMAL_SUMMARY_1%%");
            SlideEx workflowMinimalSummaryPPTStepsDetailsSlide = findSlideByID(pres, "%%SLIDE_WORKFLOW_MINIMAL_SUMMARY_2%%");
            SlideEx multipleWorkflowMinimalSummaryPPTSlide = findSlideByID(pres, "%%SLIDE_WORKFLOW_MULTIPLE_SIMPLE_SUMMARY%%");

            pres.Slides.Remove(workflowStepsBreakdownPPTslide); //this slide will be reinserted as needed during execution

            // These two flags, together with IsSingleAnalysis, choose which of the three rendering
            // paths below runs. If neither flag is set for a workflow analysis, the full
            // comparison path is taken.
            bool IS_SIMPLE_WORKFLOW_MODE = false;
            bool IS_EXPORT_MULTIPLE_SIMPLE_WORKFLOW_SUMMARY = false;
            CEScenario993 workflowScenario = null;

            //these 3 lines retrieve whether the cached, requested export analysis is a single WorkflowAnalysis and also whether it is in simple mode
            if (ExportOption.IsWorkflowAnalysis())
            {
                if (IsSingleAnalysis)
                {
                    // The first export scenario is reloaded by its ID. If the export list is empty
                    // or the lookup returns null, an empty CEScenario993 is used instead, so the
                    // property reads below do not hit a null scenario.
                    workflowScenario = CSCScenario993.Instance().GetByPrimaryKey((ExportScenarios.FirstOrDefault() ?? new CEScenario993()).ScenarioID, true) ?? new CEScenario993();

                    //determine the number of participants involved during the workflow analysis through WorkflowParticipantBreakdown list
                    ExportNumParticipantsInvolved = 0;
                    if (workflowScenario.WorkflowParticipantBreakdown != null)
                        ExportNumParticipantsInvolved = workflowScenario.WorkflowParticipantBreakdown.Sum(o => o.NumInvolved);

                    // Simple mode needs a non-null WorkflowMode whose ID equals the Simple enum
                    // value. A scenario without a mode falls through to the full comparison path.
                    IS_SIMPLE_WORKFLOW_MODE = (workflowScenario.WorkflowMode != null && workflowScenario.WorkflowMode.WorkflowModeID == (int)enScenarioWorkflowMode993.Simple);
                }
                else
                {
                    // For several analyses, the simple summary slide is used when all scenarios
                    // are exported or when the chosen mode type is Simple or IncrementalSimple.
                    // Otherwise the full comparison path runs with a combined name.
                    IS_EXPORT_MULTIPLE_SIMPLE_WORKFLOW_SUMMARY = ExportOption.IsAllScenario || ExportMultipleScenarioWorkflowModeType == (int)enScenarioWorkflowMode993.IncrementalSimple || ExportMultipleScenarioWorkflowModeType == (int)enScenarioWorkflowMode993.Simple;
                }
            }

            // The full comparison path runs only for a workflow analysis that is neither a
            // simple-mode single analysis nor a multi-analysis simple summary.
            if (!IS_SIMPLE_WORKFLOW_MODE && ExportOption.IsWorkflowAnalysis() && !IS_EXPORT_MULTIPLE_SIMPLE_WORKFLOW_SUMMARY)
            {
                string commonWorkflowName = "";

                CWorkflowExportSummary993 sumOverallResult = new CWorkflowExportSummary993();
                CWorkflowExportSummary993 sumResultTimeStepsOnly = new CWorkflowExportSummary993();
                List<object> sumRowList = null;

                // The two summary objects are filled through ref, so afterwards they hold the user
                // and comparison totals that the overall table and the clocks read below. In the
                // multi-analysis case workflowScenario is still null when it is passed here.
                sumRowList = getWorkflowSummaryRowList(workflowScenario, ref sumOverallResult, ref sumResultTimeStepsOnly);
                if (IsSingleAnalysis)
                {
                    commonWorkflowName = workflowScenario.Name;

                    // Pass 0 renders the user's scenario after its layout slide, and pass 1
                    // renders the comparison scenario after the comparison layout slide. The
                    // isScenarioContext flag picks the slide, scenario, summaries, total and
                    // participant count for each pass.
                    for (int analysisContext = 0; analysisContext < 2; analysisContext++)
                    {
                        bool isScenarioContext = analysisContext == 0;

                        CEScenario993 scenario = null;
                        CEScenarioWorkflowSummary993[] summaryArray = null;
                        SlideEx layoutSlide = isScenarioContext ? singleWorkflowScenarioPPTSlide : comparisonWorkflowScenarioPPTSlide;
                        string tokenFloorLayoutValue = "";

                        if (isScenarioContext)
                        {
                            scenario = workflowScenario;
                            summaryArray = workflowScenario.WorkflowSummaryList;

                            tokenFloorLayoutValue = string.Format("Floor Layout: {0}", scenario.Name);
                        }
                        else
                        {
                            scenario = ProjectHandler.WorkflowCompScenario;
                            summaryArray = ExportCompScenarioSummaries;

                            tokenFloorLayoutValue = "Comparison Floor Layout: epoc® System";
                        }

                        replaceSlideTokens(layoutSlide, tokenFloorLayoutValue);

                        // The overall value passed here is the user total or the comparison total
                        // from getWorkflowSummaryRowList, matching the context of the current
                        // pass.
                        renderSlideLayoutWorkflowSteps(pres, layoutSlide, isScenarioContext, scenario, summaryArray, (decimal)(isScenarioContext ? sumOverallResult.UserScenarioValue : sumOverallResult.CompScenarioValue), isScenarioContext ? ExportNumParticipantsInvolved : ExportCompNumParticipantsInvolved);

                        //final render workflowsteps to table
                        Dictionary<string, List<object>> stepsDict = new Dictionary<string, List<object>>(); //key = section, value = list of CEScenarioWorkflowStep (object type) objects
                        // This dictionary serves as a set of distinct participant IDs across all
                        // steps. For example, steps with participants {1,2} and {2,3} give a
                        // footer count of 3, not 4.
                        Dictionary<int, bool> participantsDict = new Dictionary<int, bool>();

                        decimal totalWorkflowStepsSecsDuration = 0;
                        // A scenario with no steps is treated as an empty array. The table then
                        // still gets a TOTAL footer showing 0 participants and a zero duration.
                        foreach (CEScenarioWorkflowStep993 workflowStep in scenario.WorkflowSteps ?? new CEScenarioWorkflowStep993[0])
                        {
                            // Steps are grouped by section ID as a string key, and each section
                            // keeps its steps in the order they appear in WorkflowSteps.
                            int sectionId = ((CEScenarioWorkflowStep993Base)workflowStep).SectionID;

                            List<object> sectionStepsList = null;
                            string key = sectionId.ToString();
                            if (stepsDict.ContainsKey(key))
                                sectionStepsList = stepsDict[key];
                            else
                            {
                                sectionStepsList = new List<object>();
                                stepsDict.Add(key, sectionStepsList);
                            }

                            if (workflowStep.StepParticipants != null)
                            {
                                foreach (CEScenarioWorkflowStepParticipant993 step in workflowStep.StepParticipants)
                                {
                                    if (!participantsDict.ContainsKey(step.ParticipantID))
                                    {
                                        participantsDict.Add(step.ParticipantID, true);
                                    }
                                }
                            }

                            totalWorkflowStepsSecsDuration += workflowStep.DurationSeconds;
                            sectionStepsList.Add(workflowStep);
                        }

                        //create the footer cells for the total
                        List<object> sectionFooterRowList = new List<object>();
                        // A single footer row holds TOTAL, the distinct participant count and the
                        // summed duration. It is stored under the key "total", which can't clash
                        // with a section key because those are numeric strings, so Dictionary.Add
                        // does not throw.
                        CTableTemplateRow sectionFooter = new CTableTemplateRow() { RowType = enCTableRowType.Footer };

                        //configure the render options for workflow steps table widths so it directly matches sectionSteps column widths
                        CWorkflowExportSummaryStepsRenderOption workflowSummaryHeadingOption = new CWorkflowExportSummaryStepsRenderOption("Workflow Details", "%%TABLE_WORKFLOW_STEPS%%", 3)
                        {
                            ScenarioWorkflowSummaryList = summaryArray,
                            Scenario = workflowScenario
                        };
                        // These three headings match the three footer cells added below and the
                        // column count of 3 passed to the render option.
                        workflowSummaryHeadingOption.HeadingRowValues.AddRange(new string[]
                        {
                        "Step Name",
                        "Participant Types Involved",
                        "Time per Step (hh:mm:ss)"
                        });

                        sectionFooter.AddCell("TOTAL");
                        sectionFooter.AddCell(participantsDict.Count.ToString());
                        sectionFooter.AddCell(ConvertToTimespan(totalWorkflowStepsSecsDuration, false, false));

                        sectionFooterRowList.Add(sectionFooter);
                        stepsDict.Add("total", sectionFooterRowList);
                        // Queuing "total" as a suffix key marks the footer row as something that
                        // follows the section rows, rather than being one more section.
                        workflowSummaryHeadingOption.SuffixKeys.Enqueue("total");

                        // Steps tables are inserted right after the layout slide of the current
                        // pass. They are cloned from the breakdown template that was removed
                        // earlier.
                        int idx = pres.Slides.IndexOf(layoutSlide) + 1;

                        writeWorkflowStepsTable(pres, workflowStepsBreakdownPPTslide, null, ref idx, stepsDict, 1, 0, 0, false, workflowSummaryHeadingOption);
                    }
                }
                else
                {
                    // Without a single scenario, the summary tables use "All" when every scenario
                    // is exported and "Many Analyses" otherwise.
                    commonWorkflowName = ((CEUserExportOption993Base)ExportOption).IsAllScenario ? "All" : "Many Analyses";
                }

                Dictionary<int, List<object>> summaryRowsListDict = new Dictionary<int, List<object>>();
                // The summary slide's index is captured before the slide is removed.
                // writeWorkflowSummaryTable then inserts its generated slides at that position,
                // using the removed slide as the template.
                int slideIndex = pres.Slides.IndexOf(workflowSummaryPPTslide);
                pres.Slides.Remove(workflowSummaryPPTslide);

                // Key 0 is the only group, so every summary row is written as one block.
                summaryRowsListDict.Add(0, sumRowList);

                writeWorkflowSummaryTable(pres, workflowSummaryPPTslide, null, ref slideIndex, summaryRowsListDict, summaryRowsListDict.Keys.ToList(), 0, 0, false, commonWorkflowName); //for the workflow table, right now all fields are being selected because it has a "dynamic" set of attributes due to the Property fields to be drawn out

                replaceSlideTokens(workflowSummaryPPTOverallSlide, "Summary Table");

                setSlideNotes(workflowSummaryPPTOverallSlide, "%%SLIDE_WORKFLOW_SUMMARY_OVERALL%%");

                TableEx summaryOverallTable = (TableEx)workflowSummaryPPTOverallSlide.FindShapeByAltText("%%TABLE_WORKFLOW_SUMMARY_OVERALL%%");
                RowEx rowX = null;

                // Rows 2 and 3 are written below, so the two clones of row 1 must be added before
                // those rows are indexed.
                summaryOverallTable.Rows.AddClone(summaryOverallTable.Rows[1], false);
                summaryOverallTable.Rows.AddClone(summaryOverallTable.Rows[1], false);

                // Row 0 is the header. Cell 1 gets the analysis name and cell 2 gets the
                // comparison system label.
                rowX = summaryOverallTable.Rows[0];
                setTextFrameValue(rowX.Cells[1].TextFrame, commonWorkflowName);
                setTextFrameValue(rowX.Cells[2].TextFrame, "epoc® System");
                
                rowX = summaryOverallTable.Rows[1];
                // The background flag alternates false, true, false over rows 1 to 3 so the rows
                // are shaded in turn.
                setRowCellBackground(rowX, false);
                setTextFrameValue(rowX.Cells[0].TextFrame, IsSingleAnalysis ? "Analysis Total Turnaround Time (hh:mm:ss)" : "Mean Analysis Total Turnaround Time (hh:mm:ss)");
                // The second portion of the label's first paragraph holds the reference marker for
                // this row. Rows 1 and 2 set it to 5 and 6, and row 3 clears it.
                rowX.Cells[0].TextFrame.Paragraphs[0].Portions[1].Text = "5";
                setTextFrameValue(rowX.Cells[1].TextFrame, ConvertToTimespan((decimal)sumOverallResult.UserScenarioValue, false, false));
                setTextFrameValue(rowX.Cells[2].TextFrame, ConvertToTimespan((decimal)sumOverallResult.CompScenarioValue, false, false));

                rowX = summaryOverallTable.Rows[2];
                setRowCellBackground(rowX, true);
                setTextFrameValue(rowX.Cells[0].TextFrame, IsSingleAnalysis ? "Analysis Total Participant Time (hh:mm:ss)" : "Mean Analysis Total Participant Time (hh:mm:ss)");
                rowX.Cells[0].TextFrame.Paragraphs[0].Portions[1].Text = "6";
                setTextFrameValue(rowX.Cells[1].TextFrame, ConvertToTimespan((decimal)sumResultTimeStepsOnly.UserScenarioValue, false, false));
                setTextFrameValue(rowX.Cells[2].TextFrame, ConvertToTimespan((decimal)sumResultTimeStepsOnly.CompScenarioValue, false, false));

                rowX = summaryOverallTable.Rows[3];
                setRowCellBackground(rowX, false);
                setTextFrameValue(rowX.Cells[0].TextFrame, IsSingleAnalysis ? "Number of Participants Involved in Workflow" : "Mean Number of Participants Involved in Workflow");
                rowX.Cells[0].TextFrame.Paragraphs[0].Portions[1].Text = ""; //just reset it
                setTextFrameValue(rowX.Cells[1].TextFrame, ExportNumParticipantsInvolved.ToString());
                setTextFrameValue(rowX.Cells[2].TextFrame, ExportCompNumParticipantsInvolved.ToString());

                //render header overall workflow values that have the graphic clock duration
                if (!IsSingleAnalysis)
                {
                    // For multiple analyses, two clocks are drawn under the overall table. Pass 0
                    // shows the user total and pass 1 shows the comparison total.
                    for (int j = 0; j < 2; j++)
                    {
                        //calculate the area of the overall x,y where the clock duration should be rendered closely enough below the table but not far 
                        float valueX = pres.SlideSize.Size.Width;
                        float valueY = summaryOverallTable.Y + summaryOverallTable.Height;
                        CExportClockRenderResult993 clockRenderResult = RenderClockDuration(this, pres, workflowSummaryPPTOverallSlide, (decimal)(j == 0 ? sumOverallResult.UserScenarioValue : sumOverallResult.CompScenarioValue), 0, 0, 0, 0, null);

                        valueY = valueY + (pres.SlideSize.Size.Height * (float)0.02); //move it down just a bit

                        // The clocks are placed horizontally at 52% and 79% of the slide width. On
                        // a slide 720 units wide that gives X values of 374.4 and 568.8, and both
                        // sit 2% of the slide height below the table's bottom edge.
                        if (j == 0)
                            valueX = valueX * 0.52f;
                        else if (j == 1)
                            valueX = valueX * 0.79f;

                        clockRenderResult.SetPosition(valueX, valueY, true);
                    }
                }

                //handle footnotes considering inline footnotes option
                ShapeEx singleFootnotesShape = workflowSummaryPPTOverallSlide.FindShapeByAltText("%%WORKFLOW_FOOTNOTES_SINGLE%%");
                ShapeEx multipleFootnotesShape = workflowSummaryPPTOverallSlide.FindShapeByAltText("%%WORKFLOW_FOOTNOTES_MULTIPLE%%");
                ShapeEx summaryOverallLineShape = workflowSummaryPPTOverallSlide.FindShapeByAltText("%%WORKFLOW_SUMMARY_OVERALL_LINE%%");
                // With inline footnotes, both footnote boxes and the separator line are dropped.
                // Otherwise only the box for the other analysis type is removed.
                if (IsInlineFootnotes)
                {
                    //remove the footnote shapes
                    workflowSummaryPPTOverallSlide.Shapes.Remove(singleFootnotesShape);
                    workflowSummaryPPTOverallSlide.Shapes.Remove(multipleFootnotesShape);
                    workflowSummaryPPTOverallSlide.Shapes.Remove(summaryOverallLineShape);
                }
                else
                {
                    //the key point for where an autoshape should be positioned relative to y, and its height, is when rendered out from the server
                    ShapeEx footnotesShape = IsSingleAnalysis ? singleFootnotesShape : multipleFootnotesShape;

                    workflowSummaryPPTOverallSlide.Shapes.Remove(IsSingleAnalysis ? multipleFootnotesShape : singleFootnotesShape);

                    // The footnote box is placed so its bottom edge reaches the lowest writable Y,
                    // and the line sits 1% of that Y above it. For example, a maximum of 500 and a
                    // height of 60 give a box at 440 and a line at 435.6.
                    float initialY = getMaxWritablePositionY(pres) - footnotesShape.Height;
                    footnotesShape.Y = initialY;
                    summaryOverallLineShape.Y = initialY - (initialY * 0.01f);

                    //replace footnote tokens
                    var paragraphsCollection = ((AutoShapeEx)footnotesShape).TextFrame.Paragraphs;
                    foreach (ParagraphEx paragraph in paragraphsCollection)
                    {
                        foreach (PortionEx portion in paragraph.Portions)
                        {
                            // Only portions that contain "%%" go through token replacement, so
                            // plain text portions are left as they are.
                            if (CLibraryUtils.ForceString(portion.Text).Contains("%%"))
                                portion.Text = CUtils.ReplaceToks(portion.Text, TextTokens);
                        }
                    }
                }

                //handle dynamic workflow charts
                string[] workflowChartIDs = GetReportField("WorkflowExportChartIDs", "").Split(new string[] { "|" }, StringSplitOptions.RemoveEmptyEntries);

                int wfoChartInsertIndex = pres.Slides.IndexOf(workflowSummaryPPTChartsSlide); //get the index where all the slides will be inserted starting at given position index
                pres.Slides.Remove(workflowSummaryPPTChartsSlide); //remove the original previously used to clone as needed render slides, which will be reinserted once cloned

                foreach (string wfoChartID in workflowChartIDs)
                {
                    string chartTitleName = "";
                    // The "summary_" prefix is stripped so the rest can be compared with the enum
                    // value strings. IDs that match neither enum value get an empty title, and the
                    // chart-slide token is then replaced with an empty string.
                    string chartID = wfoChartID.Replace("summary_", "");
                    if (chartID == CUtils.GetEnumValueString(enColScenarioWorkflowSummary993.CountSteps))
                        chartTitleName = "Number of Steps";
                    else if (chartID == CUtils.GetEnumValueString(enColScenarioWorkflowSummary993.TotalDurationSeconds))
                        chartTitleName = "Total Workflow Time";

                    // A chart slide is made only for IDs that have an image file in
                    // ChartFileLookup. Other IDs are skipped and add no slide.
                    if (ChartFileLookup.ContainsKey(wfoChartID))
                    {
                        // Each clone goes in at the running index, which starts where the removed
                        // template was. Incrementing the index after each insert keeps the chart
                        // slides in the order of the ID list.
                        pres.Slides.InsertClone(wfoChartInsertIndex, workflowSummaryPPTChartsSlide);
                        SlideEx workflowSummaryChartInsertedSlide = pres.Slides[wfoChartInsertIndex];

                        if (chartTitleName != "")
                        {
                            chartTitleName = string.Format("Summary Chart - Comparison: {0}", chartTitleName);
                        }
                        replaceSlideTokens(workflowSummaryChartInsertedSlide, chartTitleName);

                        try
                        {
                            // The using block disposes the loaded Image once it has been added to
                            // the presentation's image collection.
                            using (Image srcLogoImage = Image.FromFile(ChartFileLookup[wfoChartID]))
                            {
                                ImageEx srcImageLogo = pres.Images.AddImage(srcLogoImage); //convert from image to imageex equivalent to more easily and directly work with frameex objects
                                AutoShapeEx imagePlaceholder = (AutoShapeEx)workflowSummaryChartInsertedSlide.FindShapeByAltText("%%WORKFLOW_CHART%%");

                                // The picture frame takes the placeholder's exact bounds, and the
                                // placeholder is then removed so only the chart image remains.
                                int shapeIdx = workflowSummaryChartInsertedSlide.Shapes.AddPictureFrame(ShapeTypeEx.Rectangle, imagePlaceholder.X, imagePlaceholder.Y, imagePlaceholder.Width, imagePlaceholder.Height, srcImageLogo);
                                PictureFrameEx picture = (PictureFrameEx)workflowSummaryChartInsertedSlide.Shapes[shapeIdx];
                                picture.LineFormat.FillFormat.FillType = FillTypeEx.NotDefined;

                                workflowSummaryChartInsertedSlide.Shapes.Remove(imagePlaceholder);
                            }
                        }
                        catch (Exception exc)
                        {
                            // If the image can't be loaded or placed, the error is logged and the
                            // slide is kept with its title. The next chart still gets its own
                            // index.
                            CUtils.Log(exc, false);
                        }

                        //increment now only when you know the slide has rendered correctly
                        wfoChartInsertIndex++;
                    }
                }
            }
            else
            {
                //remove these unused, layout and numbered slides
                pres.Slides.Remove(workflowSummaryPPTOverallSlide);
                pres.Slides.Remove(workflowSummaryPPTChartsSlide);
            }

            // The scenario, comparison and summary template slides are kept only for a full-mode
            // single analysis. Every other path removes them.
            if (!ExportOption.IsWorkflowAnalysis() || !IsSingleAnalysis || IS_SIMPLE_WORKFLOW_MODE)
            {
                pres.Slides.Remove(singleWorkflowScenarioPPTSlide);
                pres.Slides.Remove(comparisonWorkflowScenarioPPTSlide);
                pres.Slides.Remove(workflowSummaryPPTslide);
            }

            // In simple mode, a single analysis is shown without comparison. One slide gets an
            // overview table and a clock, and the steps table slides follow it.
            if (ExportOption.IsWorkflowAnalysis() && IsSingleAnalysis && IS_SIMPLE_WORKFLOW_MODE)
            {
                //only include the workflow mode of this analysis in the scenario context as there's no need for any comparison stuff
                int idx = pres.Slides.IndexOf(workflowMinimalSummaryPPTStepsDetailsSlide) + 1; //gets the INDEX of the slide so a position comparison can be conducted

                Dictionary<string, List<object>> stepsDict = new Dictionary<string, List<object>>(); //key = section, value = list of CEScenarioWorkflowStep (object type) objects
                // Steps are grouped by section ID string in the same way as in the full path, but
                // no totals or participant counts are collected here.
                if (workflowScenario.WorkflowSteps != null)
                foreach (CEScenarioWorkflowStep993 workflowStep in workflowScenario.WorkflowSteps)
                {
                    int sectionId = ((CEScenarioWorkflowStep993Base)workflowStep).SectionID;

                    List<object> sectionStepsList = null;
                    string key = sectionId.ToString();
                    if (stepsDict.ContainsKey(key))
                        sectionStepsList = stepsDict[key];
                    else
                    {
                        sectionStepsList = new List<object>();
                        stepsDict.Add(key, sectionStepsList);
                    }

                    sectionStepsList.Add(workflowStep);
                }

                TableEx innerTable = (TableEx)workflowMinimalSummaryPPTStartFinishSlide.FindShapeByAltText("%%TABLE_WORKFLOW_MINIMAL_SUMMARY_OVERVIEW%%");

                //get overall values for start, stop and total times
                decimal? overallDurationTimeSeconds = null;
                System.DateTime? startTime = null, stopTime = null;
                // Start, finish and overall duration come from WorkflowMode. If WorkflowMode is
                // null they stay null and the rows show N/A.
                if (workflowScenario.WorkflowMode != null)
                {
                    overallDurationTimeSeconds = workflowScenario.WorkflowMode.OverallDuration;
                    startTime = workflowScenario.WorkflowMode.StartedOn;
                    stopTime = workflowScenario.WorkflowMode.FinishedOn;
                }

                replaceSlideTokens(workflowMinimalSummaryPPTStartFinishSlide, "Results");

                // The overview table's first four rows hold start time, finish time, overall time
                // and step count, in that order.
                for (int rOrig = 0; rOrig < 4; rOrig++)
                {
                    RowEx row = innerTable.Rows[rOrig];

                    string name = "";
                    string value = "N/A";

                    switch (rOrig)
                    {
                        case 0:
                            name = "Analysis Start Time:";
                            if (startTime.HasValue && startTime != null)
                                value = ConvertToClockTime(startTime);
                            break;
                        case 1:
                            name = "Analysis Finish Time:";
                            if (stopTime.HasValue && stopTime != null)
                                value = ConvertToClockTime(stopTime);
                            break;
                        case 2:
                            name = "Analysis Overall Time:";
                            if (overallDurationTimeSeconds.HasValue && overallDurationTimeSeconds != null)
                                value = ConvertToTimespanDetail(overallDurationTimeSeconds.Value, true, false, true).Display;
                            break;
                        case 3:
                            name = "Number of Steps:";
                            // A scenario with no steps shows 0 here instead of N/A.
                            value = ((workflowScenario.WorkflowSteps != null) ? workflowScenario.WorkflowSteps.Length : 0).ToString();
                            break;
                    }

                    //interleaving
                    setRowCellBackground(row, rOrig % 2 == 0);
                    setTextFrameValue(row.Cells[0].TextFrame, name, true);
                    setTextFrameValue(row.Cells[1].TextFrame, value);
                }

                //next to the results table, render out the clock with the overall analysis time hours
                writeClockDurationSlide("%%TABLE_WORKFLOW_MINIMAL_SUMMARY_OVERVIEW%%", overallDurationTimeSeconds, this, pres, workflowMinimalSummaryPPTStartFinishSlide);

                /* next slide */
                CWorkflowExportSummaryStepsRenderOption workflowSummaryHeadingOption = new CWorkflowExportSummaryStepsRenderOption("Workflow Details", "%%TABLE_WORKFLOW_MINIMAL_SUMMARY%%", 2)
                {
                    Scenario = workflowScenario,
                    IsPrefixStepNumber = false, //there's no step number prefix because no column exists for it
                    IsWorkflowModeSimple = true
                };
                workflowSummaryHeadingOption.HeadingRowValues.AddRange(new string[]
                {
                    "Workflow Time Steps",
                    "Time"
                });

                //add the first two keys to the dictionary; start_time at index zero and finish_time in index 1
                string[] prefixBreakdownKeys = new string[] { "prefix_start_time", "finish_time" };

                // Each key gets its own one-row footer list. The dictionary keys
                // "prefix_start_time" and "finish_time" can't clash with the numeric section keys.
                foreach (string key in prefixBreakdownKeys)
                {
                    bool isStart = key.StartsWith("prefix_");

                    string name = "";
                    string value = "N/A";
                    List<object> prefixBreakdownRowList = null; //new list for EACH key (key) instead of one for all
                    CTableTemplateRow prefixBreakdownRow = null;
                    if (key == "prefix_start_time")
                    {
                        name = "Start Time";
                        if (startTime.HasValue && startTime != null)
                            value = ConvertToClockTime(startTime);
                    }
                    else if (key == "finish_time")
                    {
                        name = "Stop Time";
                        if (stopTime.HasValue && stopTime != null)
                            value = ConvertToClockTime(stopTime);
                    }
                    prefixBreakdownRowList = new List<object>();
                    prefixBreakdownRow = new CTableTemplateRow(enCTableRowType.Footer);
                    prefixBreakdownRow.AddCell(name);
                    prefixBreakdownRow.AddCell(value);
                    prefixBreakdownRowList.Add(prefixBreakdownRow);

                    stepsDict.Add(key, prefixBreakdownRowList); //always add it irregardless so the dictionary can be referenced as normal, whether it has anything in it or not

                    // Only the key that starts with "prefix_" goes into PrefixKeys, so Start Time
                    // comes before the section rows. Finish Time is queued in SuffixKeys, in the
                    // same way as the full path's "total" row.
                    if (isStart)
                        workflowSummaryHeadingOption.PrefixKeys.Enqueue(key);
                    else
                        workflowSummaryHeadingOption.SuffixKeys.Enqueue(key);
                }

                writeWorkflowStepsTable(pres, workflowMinimalSummaryPPTStepsDetailsSlide, null, ref idx, stepsDict, 1, 0, 0, false, workflowSummaryHeadingOption);
            }
            else
            {
                // This slide is needed only by the simple-mode single-analysis path, so it is
                // removed in every other case.
                pres.Slides.Remove(workflowMinimalSummaryPPTStartFinishSlide);
            }

            //maintain the ORDER of adding the slide that's removed last; first it needs to be removed because its used as the template to work with and insert with, so it is actually the last inserted of the 2 slides for proper ordering within the PPT (order matters if it relies on any relative placing to work properly)
            pres.Slides.Remove(workflowMinimalSummaryPPTStepsDetailsSlide);

            //multiple simple slide
            if (IS_EXPORT_MULTIPLE_SIMPLE_WORKFLOW_SUMMARY)
            {
                replaceSlideTokens(multipleWorkflowMinimalSummaryPPTSlide, "Summary");

                // The footnote numbers run on across both tables. Table 1 rows 1 to 3 get 1, 2 and
                // 3, and table 2 rows 1 to 3 get 4, 5 and 6.
                int smIdx = 1;
                int hospitalId = 0;
                if (((CEUserExportOption993Base)ExportOption).HospitalID.HasValue)
                {
                    if (((CEUserExportOption993Base)ExportOption).HospitalID.HasValue)
                        hospitalId = ((CEUserExportOption993Base)ExportOption).HospitalID.Value;
                }

                // When a hospital is set and all scenarios are exported, the export ID is passed
                // as null. Otherwise the export's own ID is passed along with the hospital ID,
                // which defaults to 0.
                var scenarioReportSummary = CSCProject993.Instance().ScenarioReportSummary(ExportMultipleScenarioWorkflowModeType, hospitalId, (hospitalId != 0 && ((CEUserExportOption993Base)ExportOption).IsAllScenario) ? null : ((CEUserExportOption993Base)ExportOption).ExportID);

                // A null result is replaced by an empty summary, so the property reads in the
                // table loop and the clock call do not hit null.
                if (scenarioReportSummary == null)
                    scenarioReportSummary = new CScenarioReportSummary993();

                for (int i = 0; i < 2; i++)
                {
                    // Table _1 (i = 0) holds durations and table _2 (i = 1) holds step counts.
                    // Each table has a header row followed by Min, Max and Mean rows.
                    TableEx innerTable = (TableEx)multipleWorkflowMinimalSummaryPPTSlide.FindShapeByAltText(string.Format("%%TABLE_WORKFLOW_SIMPLE_SUMMARY_{0}%%", i + 1));

                    bool isTimeDurationVal = (i == 0);

                    for (int r = 0; r < 4; r++)
                    {
                        RowEx row = innerTable.Rows[r];

                        if (r == 0)
                        {
                            string headerLabelString = "";
                            switch (i)
                            {
                                case 0: headerLabelString = "Analysis Turnaround Time"; break;
                                case 1: headerLabelString = "Number of Steps"; break;
                            }

                            var headerRow = row.Cells[0].TextFrame;
                            setTextFrameValue(headerRow, headerLabelString);
                        }
                        else
                        {
                            for (int c = 0; c < 2; c++)
                            {
                                var cell = row.Cells[c];
                                var cTxtFrame = cell.TextFrame;

                                //place holder for items.
                                if (c == 0)
                                {
                                    string denotation = "";

                                    switch (r)
                                    {
                                        case 1: denotation = "Min"; break;
                                        case 2: denotation = "Max"; break;
                                        case 3: denotation = "Mean"; break;
                                    }

                                    //check if its a time val or a count val, to denote the hours label or the count value
                                    if (isTimeDurationVal)
                                        denotation += " (hh:mm:ss)";

                                    var paragraph = cTxtFrame.Paragraphs[0];
                                    paragraph.Portions[0].Text = denotation;
                                    // The second portion of the label cell takes the running
                                    // footnote number, which then moves on for the next label.
                                    paragraph.Portions[1].Text = (smIdx).ToString(); //render the footer
                                    smIdx++;
                                }
                                else
                                {
                                    string textVal = "";
                                    object scenarioReportSummaryVal = null;

                                    switch (r)
                                    {
                                        case 1: scenarioReportSummaryVal = isTimeDurationVal ? scenarioReportSummary.MinOverallDuration : (decimal)scenarioReportSummary.MinNumberSteps; break;
                                        case 2: scenarioReportSummaryVal = isTimeDurationVal ? scenarioReportSummary.MaxOverallDuration : (decimal)scenarioReportSummary.MaxNumberSteps; break;
                                        case 3: scenarioReportSummaryVal = isTimeDurationVal ? scenarioReportSummary.AvgOverallDuration : (decimal)scenarioReportSummary.AvgNumberSteps; break;
                                    }

                                    //check type of if its a time stamp or not, process it accordingly
                                    if (scenarioReportSummaryVal != null)
                                    {
                                        if (isTimeDurationVal)
                                            textVal = ConvertToTimespan((decimal)scenarioReportSummaryVal, false, false);
                                        else
                                            textVal = Int32.Parse(scenarioReportSummaryVal.ToString()).ToString();
                                    }

                                    setTextFrameValue(cTxtFrame, textVal);
                                }
                            }
                        }
                    }
                }

                //render the clock
                TableEx secondTable = (TableEx)multipleWorkflowMinimalSummaryPPTSlide.FindShapeByAltText(string.Format("%%TABLE_WORKFLOW_SIMPLE_SUMMARY_{0}%%", 1));
                CExportClockRenderResult993 clockResult = RenderClockDuration(this, pres, multipleWorkflowMinimalSummaryPPTSlide, scenarioReportSummary.AvgOverallDuration, 0, 0, 0, 0, null);
                // The clock sits to the right of table _1. Its X is the table's right edge plus
                // the hour icon width (0 if there is none) plus 4% of the slide width, and its Y
                // is 2% of the slide height below the table's top. For example, a table at X 50
                // with width 300, an icon 40 wide and a slide 720 wide give X 418.8.
                clockResult.SetPosition(secondTable.X + secondTable.Width + (clockResult.HourIcon == null ? 0f : clockResult.HourIcon.Width) + (((float)pres.SlideSize.Size.Width) * 0.04f), secondTable.Y + (((float)pres.SlideSize.Size.Height) * 0.02f), true);

                //reset back the notes for this slide
                setSlideNotes(multipleWorkflowMinimalSummaryPPTSlide, "%%SLIDE_WORKFLOW_MULTIPLE_SIMPLE_SUMMARY%%");

                // With inline footnotes, the separate footnote shape on this slide is removed.
                if (IsInlineFootnotes)
                {
                    ShapeEx footNoteLinkShape = multipleWorkflowMinimalSummaryPPTSlide.FindShapeByAltText("%%WORKFLOW_FOOTNOTES_MULTIPLE_SIMPLE%%");
                    multipleWorkflowMinimalSummaryPPTSlide.Shapes.Remove(footNoteLinkShape);
                }
            }
            else
            {
                // Without a multi-analysis simple summary, this slide is removed from the deck.
                pres.Slides.Remove(multipleWorkflowMinimalSummaryPPTSlide);
            }
        }
    }
}
