/*
 * Fills an Aspose.Slides presentation template for a workflow report. A summary table is spread
 * across cloned copies of a template slide, adding a new slide whenever the table reaches the
 * master footer. A duration clock is placed beside a summary column, numbered footnote text goes
 * into slide notes, and the financial-impact slides are removed or filled according to report
 * fields. Shared state comes from the handler: ProjectHandler lookups, the IsInlineFootnotes and
 * IsSingleAnalysis flags, ReportFields and ChartFileLookup. Slides, shapes and tables are found by
 * their alternative-text tokens, so the template must carry every token named here.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Welravia.Library.Utils;
using Welravia.Web.Utils;
using Welravia.Web.Base;
using Project993.Business.Entities;
using Base.Business.Entities;
using Aspose.Slides;
using Aspose.Slides.Charts;
using Aspose.Slides.Pptx;
using System.Web;
using Model.Base.Service;
using Welravia.Library.Resource;

namespace Project993
{
    public partial class CReportHandler993 : CReportHandlerBase
    {
        #region Template building

        /// <summary>
        /// Writes the rows of lookup[keyList[keyIndex]] into the summary table, then calls itself
        /// to continue. Rows resume at listIndex and move to the next key once the list is used up.
        /// When slide is null, a clone of templateSlide is inserted at position, and position
        /// advances so the caller sees the added slides. Example: keys {10, 20}, key 10 has 5 rows,
        /// and the footer is reached after 3 rows. The first call writes rows 0-2 and returns slide
        /// null. The next call clones a slide and writes rows 3-4, and key 20 then continues on
        /// that same slide.
        /// </summary>
        private void writeWorkflowSummaryTable(PresentationEx pres, SlideEx templateSlide, SlideEx slide, 
            ref int position, Dictionary<int, List<object>> lookup, List<int> keyList, int keyIndex, int listIndex, bool isEven,
            string userScenarioName)
        {
            int key = 0;
            
            // Running past the last key is the only way the recursion ends.
            if (keyIndex < keyList.Count)
            {
                key = keyList[keyIndex];
            }
            else
            {
                return;
            }

            // A key with no entry in lookup is skipped by the else branch, which moves to the next
            // key without touching any slide.
            if (lookup.ContainsKey(key))
            {
                bool isSetTitle = false;

                if (slide == null)
                {
                    // InsertClone places the copy at index position, so Slides[position] is the
                    // new slide; incrementing position keeps the next clone after it.
                    pres.Slides.InsertClone(position, templateSlide);

                    slide = pres.Slides[position];
                    position++;

                    replaceSlideTokens(slide, "Summary Table");
                    isSetTitle = true;

                    // Notes are added to every new slide opened while the first key is written,
                    // including its overflow pages.
                    if (keyIndex == 0)
                    {
                        setSlideNotes(slide, "%%SLIDE_WORKFLOW_SUMMARY%%");
                    }
                }

                ShapeEx t = slide.FindShapeByAltText("%%SLIDE_TITLE%%");
                TableEx table = (TableEx)slide.FindShapeByAltText("%%TABLE_WORKFLOW_SUMMARY%%");
                bool hasWriteFirstRow = true;

                // Only a freshly cloned slide has its two header rows filled. Cells from column 1
                // whose text starts with "?" are placeholders. For example, "?HS2" becomes
                // WorkflowSections[1].Name in upper case, since the number after "?HS" is
                // one-based. int.Parse throws if that suffix is not a number. Any other "?" text
                // is written back unchanged.
                if (isSetTitle)
                {
                    for (int r = 0; r < 2; r++)
                    {
                        RowEx row = table.Rows[r];

                        for (int c = 1; c < row.Count; c++)
                        {
                            CellEx cell = row[c];

                            if (cell.TextFrame != null)
                            {
                                string cellText = CLibraryUtils.ForceString(cell.TextFrame.Text);

                                if (cellText.StartsWith("?"))
                                {
                                    // Workflow section
                                    if (cellText.StartsWith("?HS"))
                                    {
                                        CEWorkflowSection993 workflowSection =
                                            ProjectHandler.WorkflowSections[int.Parse(cellText.Replace("?HS", "")) - 1];

                                        cellText = workflowSection.Name.ToUpper();
                                    }
                                    else if (cellText.StartsWith("?US"))
                                    {
                                        cellText = userScenarioName;
                                    }
                                    else if (cellText.StartsWith("?CS"))
                                    {
                                        cellText = "epoc® System";
                                    }

                                    setTextFrameValue(cell.TextFrame, cellText);
                                }
                            }
                        }
                    }

                    // On a new slide, the template's last row is still empty. The first data row
                    // reuses that row instead of cloning another, and the flag then switches back
                    // to cloning for every later row.
                    hasWriteFirstRow = false;
                }

                // rowCount always holds the index of the table's last row, and that row serves as
                // the clone source.
                int rowCount = table.Rows.Count - 1;
                RowEx templateRow = table.Rows[rowCount];

                ShapeEx masterFooter = pres.Masters[0].FindShapeByAltText("%%MASTER_FOOTER%%");
                float maxY = masterFooter.Y;
                float lineHeight = maxY;

                // The writable limit is the master footer's top minus 5% of slide height. Example:
                // footer Y 500 and height 540 give 473. A non-positive result falls back to the
                // footer Y itself.
                maxY = lineHeight - (pres.SlideSize.Size.Height * 0.05f);

                if (maxY <= 0)
                {
                    maxY = masterFooter.Y;
                }

                int lastIndexToBeMerged = -1;
                List<object> rowList = lookup[key];
                Dictionary<int, bool> mergeAllRow = new Dictionary<int, bool>();

                for (int i = listIndex; i < rowList.Count; i++)
                {
                    object o = rowList[i];
                    bool isDivider = false;
                    CTableTemplateRow cTableTemplateRow = (CTableTemplateRow)o;
                    CTableTemplateRow993 cTableTemplateRow993 = cTableTemplateRow as CTableTemplateRow993;

                    // Footer-type rows are drawn as dividers and do not take part in the
                    // alternating shading.
                    isDivider = cTableTemplateRow.RowType == enCTableRowType.Footer;

                    // Row style
                    RowEx dataRow = table.Rows[rowCount];

                    if (hasWriteFirstRow)
                    {
                        // The cloned row copies the template row, so its cells are blanked before
                        // the new text is written.
                        table.Rows.AddClone(templateRow, false);
                        rowCount++;

                        dataRow = table.Rows[rowCount];

                        for (int c = 0; c < dataRow.Count; c++)
                        {
                            setTextFrameValue(dataRow[c].TextFrame, "");
                        }
                    }
                    else
                    {
                        hasWriteFirstRow = true;
                    }

                    styleTableRowCells(dataRow);

                    for (int c = 0; c < dataRow.Count; c++)
                    {
                        string cellText = "";

                        // Table cells beyond the row's Cells list get an empty string instead of
                        // going out of range.
                        if (c < cTableTemplateRow.Cells.Count)
                        {
                            cellText = cTableTemplateRow.Cells[c];
                        }

                        setTextFrameValue(dataRow[c].TextFrame, CLibraryUtils.ForceString(cellText));
                    }

                    if (isDivider)
                    {
                        setDividerRowCellBackground(dataRow);
                    }
                    else
                    {
                        setRowCellBackground(dataRow, isEven);

                        // Shading alternates after each normal row, but IsReuseRowStyle keeps the
                        // same shade for the next row. Example: rows A, B (reuse), C starting with
                        // isEven false give A false, B true, C true.
                        if (cTableTemplateRow993 == null || !cTableTemplateRow993.IsReuseRowStyle)
                        {
                            isEven = !isEven;
                        }
                    }

                    if (cTableTemplateRow993 != null && cTableTemplateRow993.IsMergeAllCells) //divider
                    {
                        // Rows to merge are only recorded here and merged after the loop, once
                        // every row for this slide exists.
                        mergeAllRow.Add(rowCount, true);
                    }

                    // Footnote
                    TextFrameEx tf = dataRow[0].TextFrame;
                    // Each row's first cell needs a last paragraph with at least two portions.
                    // Portion 1 holds the footnote text, and it is reset to empty otherwise so a
                    // cloned row does not keep the previous row's footnote.
                    ParagraphEx para = tf.Paragraphs[tf.Paragraphs.Count - 1];
                    PortionEx lastPortion = para.Portions[1];

                    if (cTableTemplateRow993 != null && CLibraryUtils.ForceString(cTableTemplateRow993.HeadingFootNote) != "")
                    {
                        lastPortion.Text = cTableTemplateRow993.HeadingFootNote;
                    }
                    else
                    {
                        lastPortion.Text = "";
                    }

                    // listIndex counts rows already written, so the next call resumes at the first
                    // row not yet placed.
                    listIndex++;

                    //doing auto pagination
                    if ((table.Y + table.Height) >= maxY)
                    {
                        // The row that crosses maxY stays on this slide, so a page can run one row
                        // past the limit. Clearing slide makes the recursive call clone a fresh
                        // slide.
                        slide = null;
                        break;
                    }
                }

                if (lastIndexToBeMerged >= 0)
                {
                    RowEx drow = table.Rows[lastIndexToBeMerged];

                    table.MergeCells(drow[0], drow[1], true);
                    table.MergeCells(drow[1], drow[2], true);
                }

                // Each flagged row gets the divider background and a top margin. Its cells are
                // then merged pairwise from left to right into one cell spanning the row.
                foreach (int key2 in mergeAllRow.Keys)
                {
                    if (mergeAllRow[key2])
                    {
                        RowEx dataRow = table.Rows[key2];
                        setDividerRowCellBackground(dataRow, true);
                        dataRow[0].MarginTop = 12; //set margin for empty row

                        for (int c = 0; c < dataRow.Count - 1; c++)
                        {
                            table.MergeCells(dataRow[c], dataRow[c + 1], true);
                        }
                    }
                }

                // The key counts as finished only when all its rows are consumed; otherwise the
                // same key continues on the next page at listIndex.
                if (listIndex == rowList.Count)
                {
                    keyIndex++;
                    listIndex = 0;
                }
                
            }
            else
            {
                keyIndex++;
                listIndex = 0;
            }

            // Every continuation restarts the shading with isEven false. The recursion goes one
            // level deeper per key and per extra page.
            writeWorkflowSummaryTable(pres, templateSlide, slide, ref position, lookup, keyList, keyIndex, listIndex, false, userScenarioName);
        }

        /// <summary>
        /// Acts only for the minimal summary overview table token; any other tableID leaves the
        /// slide untouched. A missing duration is drawn as 0.
        /// </summary>
        private void writeClockDurationSlide(string tableID, decimal? overallDuration,
            CReportHandler993 reportHandler, PresentationEx presentation, SlideEx slide)
        {
            tableID = CLibraryUtils.ForceString(tableID);

            if (tableID.Equals("%%TABLE_WORKFLOW_MINIMAL_SUMMARY_OVERVIEW%%"))
            {
                decimal val = 0;

                if (overallDuration.HasValue && overallDuration.HasValue) 
                    val = overallDuration.Value;

                ShapeEx durationColumn = slide.FindShapeByAltText(tableID);
                float boundariesX = 0f;
                float boundariesY = 0f;
                float boundariesWidth = 0;

                // The clock is given the area from the column shape's right edge to the slide's
                // right edge, starting at the shape's top.
                boundariesX = durationColumn.X + durationColumn.Width;
                boundariesY = durationColumn.Y;

                boundariesWidth = presentation.SlideSize.Size.Width - boundariesX;

                CReportHandler993.CExportClockRenderResult993 clock = RenderClockDuration(reportHandler, presentation, slide, val,
                    0, boundariesY, boundariesX, boundariesWidth, null);
                ShapeEx icon = clock.ClockIcon;

                // The icon is nudged right by 2% of slide width and down by 1% of slide height.
                // Example: width 720 with boundariesX 400 gives X 414.4.
                icon.X = boundariesX + (presentation.SlideSize.Size.Width * 0.02f);
                icon.Y = icon.Y + (presentation.SlideSize.Size.Height * 0.01f);

                // When an hour icon exists, it takes the clock icon's X and is centred vertically
                // on it. The clock icon then moves right by 1.1 times the hour icon's width, so
                // the two sit side by side.
                if (clock.HourIcon != null)
                {
                    clock.HourIcon.X = icon.X;
                    clock.HourIcon.Y = icon.Y + icon.Height / 2 - clock.HourIcon.Height / 2;
                    icon.X = clock.HourIcon.X + (clock.HourIcon.Width * 1.1f);
                }

            }
        }


        #endregion

        #region notes

        /// <summary>
        /// Does nothing unless IsInlineFootnotes is set. Picks footnote numbers and texts by slide
        /// token and by single or multiple analysis. An unrecognised token produces no notes.
        /// </summary>
        private void setSlideNotes(SlideEx slide, string slideID)
        {
            if (!IsInlineFootnotes)
            {
                return;
            }

            string[] n = null;
            string[] txtArr = null;

            switch (slideID)
            {
                case "%%SLIDE_WORKFLOW_SUMMARY%%":
                    if (IsSingleAnalysis)
                    {
                        n = new string[] { "1", "2", "3", "4" };
                        txtArr = new string[] { 
                            "Count of steps",
                            "Sum of step overall stopwatches divided by the count of steps",
                            "Sum of each step's overall stopwatch",
                            "Sum of each participant stopwatch for each step"
                        };
                    }
                    else
                    {
                        n = new string[] { "1", "2", "3", "4" };
                        txtArr = new string[] { 
                            "Average of the count of steps for each analysis included in this report",
                            "Average of the mean time per step for each analysis included in this report",
                            "Average of the total workflow time for each analysis included in this report",
                            "Average of the total participant time for each analysis included in this report"
                        };
                    }
                    break;
                case "%%SLIDE_WORKFLOW_SUMMARY_OVERALL%%":
                    if (IsSingleAnalysis)
                    {
                        n = new string[] { "5", "6" };
                        txtArr = new string[] { 
                            "Same as Total Workflow Time: Overall",
                            "Same as Total Participant Time: Overall"
                        };
                    }
                    else
                    {
                        n = new string[] { "5", "6" };
                        txtArr = new string[] { 
                            "Same as Mean Total Workflow Time: Overall",
                            "Same as Mean Total Participant Time: Overall"
                        };
                    }
                    break;
                case "%%SLIDE_WORKFLOW_MULTIPLE_SIMPLE_SUMMARY%%":
                    n = new string[] { "1", "2", "3", "4", "5", "6" };
                    txtArr = new string[] { 
                        "Shortest analysis turnaround time out of the analyses included in this report",
                        "Longest analysis turnaround time out of the analyses included in this report",
                        "Average of the analysis turnaround time for each analysis included in this report",
                        "Lowest count of steps in an analysis out of the analyses included in this report",
                        "Highest count of steps in an analysis out of the analyses included in this report",
                        "Average of the count of steps for each analysis included in this report"
                    };
                    break;
            }

            // Numbers and texts are paired by index, so the notes are written only when both
            // arrays exist and have the same length.
            if (n != null && txtArr != null && n.Length == txtArr.Length)
            {
                NotesSlideEx notesSlide = slide.AddNotesSlide();
                TextFrameEx textFrame = notesSlide.NotesTextFrame;

                // Existing paragraphs in the notes frame are cleared, so the notes hold only these
                // footnotes.
                textFrame.Paragraphs.Clear();

                for (int i = 0; i < n.Length; i++)
                {
                    string n2 = n[i];
                    string txt = txtArr[i];
                    ParagraphEx para = new ParagraphEx();
                    PortionEx portion = null;

                    // Only texts containing "%%" go through token replacement with TextTokens.
                    if (txt.Contains("%%"))
                    {
                        txt = CUtils.ReplaceToks(txt, TextTokens);
                    }

                    // Each paragraph is a bold number portion raised by an escapement of 30,
                    // followed by a separate portion with a space and the text.
                    portion = new PortionEx(n2);
                    portion.RawFontBold = NullableBool.True;
                    portion.RawEscapement = 30;
                    para.Portions.Add(portion);
                    para.Portions.Add(new PortionEx(" " + txt));
                    textFrame.Paragraphs.Add(para);
                }
            }
        }

        #endregion

        #region Support methods

        /// <summary>
        /// Returns "Name(count)" entries joined by ", ", counting how often each participant ID
        /// appears in the step. Names follow the order of ProjectHandler.WorkflowParticipants, not
        /// the step's order. Example: step IDs {3, 3, 5} with project order 5 then 3 give "B(1),
        /// A(2)". IDs missing from the project list are left out, and the result is an empty string
        /// when the step has no participants.
        /// </summary>
        private string getScenarioStepParticipantSummary(CEScenarioWorkflowStep993 scenarioStep)
        {
            string participantSummary = "";
            
            if (scenarioStep.StepParticipants != null && scenarioStep.StepParticipants.Any())
            {
                var p2 = scenarioStep.StepParticipants.GroupBy(x => x.ParticipantID).Select(g => new eg<int, int>(g.Key, g.Count())); 
                CEParticipant993s allParticipants = this.ProjectHandler.WorkflowParticipants;
                bool isFirst = true;

                foreach (CEParticipant993 _participant in allParticipants)
                {
                    if (p2.Any(o=>o.ParticipantID == _participant.ParticipantID))
                    {
                        participantSummary += !isFirst ? ", " : "";
                        participantSummary += string.Format("{0}({1})", _participant.Name, p2.Where(o=>o.ParticipantID == _participant.ParticipantID).First().Count);
                        isFirst = false;
                    }
                }
            }

            return participantSummary;
        }

        /// <summary>
        /// Returns an empty string for an ID missing from LookupWorkflowSteps. With no scenario or
        /// no workflow mode, modeID stays 0 and the default name is used.
        /// </summary>
        private string getWorkflowStepNameByID(int stepID, CEScenario993 scenario)
        {
            string stepName = "";

            if (ProjectHandler.LookupWorkflowSteps.ContainsKey(stepID))
            {
                CEWorkflowStep993 workflowStep = ProjectHandler.LookupWorkflowSteps[stepID];
                int modeID = 0;

                if (scenario != null && scenario.WorkflowMode != null)
                {
                    modeID = scenario.WorkflowMode.WorkflowModeID;
                }

                switch (modeID)
                {
                    // In mode 2 the alternative name is preferred, falling back to Name when it is
                    // empty or null.
                    case 2:
                        stepName = CLibraryUtils.ForceString(workflowStep.NameAlternative);

                        if (stepName == "")
                        {
                            stepName = workflowStep.Name;
                        }
                        break;
                    default:
                        stepName = workflowStep.Name;
                        break;
                }
                
            }

            return stepName;
        }

        /// <summary>
        /// Wraps ConvertToTimespanDetail and returns only its display text; human-readable output
        /// here never includes seconds beyond the one-minute case.
        /// </summary>
        public static string ConvertToTimespan(decimal durationInSeconds, bool isHumanReadable = false, bool minimalFormat = false)
        {
            CTimespan993 timeSpan = ConvertToTimespanDetail(durationInSeconds, isHumanReadable, minimalFormat, false);
            return timeSpan.Display;
        }

        /// <summary>
        /// Fractional seconds are floored first, then split into hours, minutes and seconds.
        /// Example: 3725.9 becomes 3725, which is 1 h, 2 min, 5 s. Human-readable output is "1 HR
        /// 02 MIN", or "1 HR 02 MIN 05 SEC" when seconds are requested. Clock output is "01:02:05".
        /// Minimal clock format drops the hour part only when it is 0, so 125 gives "02:05".
        /// </summary>
        public static CTimespan993 ConvertToTimespanDetail(decimal durationInSeconds, bool isHumanReadable, bool minimalFormat, bool isIncludeSecondsHumanReadable)
        {
            CTimespan993 timeSpan = new CTimespan993();
            string timeSpan2 = "";

            durationInSeconds = Math.Floor(durationInSeconds);

            decimal hour = Math.Floor(durationInSeconds / 3600);
            decimal minute = Math.Floor((durationInSeconds % 3600) / 60);
            decimal second = (durationInSeconds % 60);

            if (isHumanReadable)
            {
                // Hours are not padded, while minutes and seconds are always padded to two digits.
                if (hour > 0) timeSpan2 += hour + " HR";
                if (hour > 0 || minute > 0)
                {
                    timeSpan2 += timeSpan2 != "" ? " " : "";
                    timeSpan2 += PadDigit(minute, 2) + " MIN";

                    if (isIncludeSecondsHumanReadable && second > 0)
                    {
                        timeSpan2 += " " + PadDigit(second, 2) + " SEC";
                    }
                        
                }
                else if (hour == 0 && minute == 0)
                {
                    timeSpan2 = PadDigit(second, 2) + " SEC";
                }
            }
            else
            {
                timeSpan2 += (minimalFormat && hour == 0 ? "" : PadDigit(hour, 2) + ":");
                timeSpan2 += PadDigit(minute, 2) + ":" + PadDigit(second, 2);
            }

            timeSpan.Hour = hour;
            timeSpan.Minute = minute;
            timeSpan.Second = second;
            timeSpan.Display = timeSpan2;

            return timeSpan;
        }

        /// <summary>
        /// Uses "N/A" as the text for a missing time.
        /// </summary>
        public static string ConvertToClockTime(DateTime? dt)
        {
            return ConvertToClockTime(dt, "N/A");
        }

        public static string ConvertToClockTime(DateTime? dt, string defaultValue)
        {
            string clock = defaultValue;

            // The "h:mm tt" format gives a 12-hour time without a leading zero, for example 14:05
            // as "2:05 PM" in an English culture.
            if (dt.HasValue && dt.HasValue)
                clock = dt.Value.ToString("h:mm tt");

            return clock;
        }

        /// <summary>
        /// The value is truncated to an int, then left-padded with zeros up to width. Longer values
        /// are kept whole. Example: (7, 2) gives "07", and (125, 2) gives "125".
        /// </summary>
        public static string PadDigit(decimal n, int width)
        {
            string s = "" + (int)n;

            if (s.Length < width)
            {
                for (; s.Length < width; )
                {
                    s = "0" + s;
                }
            }

            return s;
        }

        /// <summary>
        /// Uses the same limit as the table pagination above: the master footer's top minus 5% of
        /// slide height, or the footer's top when that result is not positive.
        /// </summary>
        private float getMaxWritablePositionY(PresentationEx pres)
        {
            ShapeEx masterFooter = pres.Masters[0].FindShapeByAltText("%%MASTER_FOOTER%%");
            float maxY = masterFooter.Y;
            float lineHeight = maxY;

            maxY = lineHeight - (pres.SlideSize.Size.Height * 0.05f);

            if (maxY <= 0)
            {
                maxY = masterFooter.Y;
            }

            return maxY;
        }

        public static void ClearDefaultAutoShapeStyles(AutoShapeEx shape)
        {
            // Resets the shape's theme fill style and removes any outline fill, leaving the shape
            // without a visible border.
            shape.ShapeStyle.FillStyleIndex = 0;
            shape.LineFormat.FillFormat.FillType = FillTypeEx.NoFill;
        }

        /// <summary>
        /// Font height is set on the first paragraph's default portion format. Colour and bold
        /// apply only to its first portion. A null or false isBold leaves the existing bold setting
        /// as it is.
        /// </summary>
        public static void SetTextFrameStyle(TextFrameEx txt, float fontHeight, Color? fontColor, bool? isBold)
        {
            ParagraphEx para = txt.Paragraphs[0];
            PortionEx portion = para.Portions[0];

            para.ParagraphFormat.DefaultPortionFormat.FontHeight = fontHeight;

            if (fontColor.HasValue && fontColor.HasValue)
            {
                portion.FillFormat.FillType = FillTypeEx.Solid;
                portion.FillFormat.SolidFillColor.Color = fontColor.Value;
            }

            if (isBold.HasValue && isBold.HasValue && isBold.Value)
            {
                portion.RawFontBold = NullableBool.True;
            }
        }

        /// <summary>
        /// Every financial-impact slide is looked up before any removal, so each variable holds its
        /// slide regardless of the order of later removals.
        /// </summary>
        private void configureFinancialImpactSlides(PresentationEx pres)
        {
            SlideEx slideOverviewConf1 = findSlideByID(pres, "%%SLIDE_WORKFLOW_FINANCIAL_IMPACT_1%%");
            SlideEx slideOverviewConf2 = findSlideByID(pres, "%%SLIDE_WORKFLOW_FINANCIAL_IMPACT_2%%");
            SlideEx slideOverviewConf3 = findSlideByID(pres, "%%SLIDE_WORKFLOW_FINANCIAL_IMPACT_3%%");
            SlideEx slideOverviewConf4 = findSlideByID(pres, "%%SLIDE_WORKFLOW_FINANCIAL_IMPACT_3_2%%");
            SlideEx slideOverviewConfMissV = findSlideByID(pres, "%%SLIDE_WORKFLOW_FINANCIAL_IMPACT_4%%");
            SlideEx slideOverviewConf5 = findSlideByID(pres, "%%SLIDE_WORKFLOW_FINANCIAL_IMPACT_5%%");
            SlideEx slideOverviewConf6 = findSlideByID(pres, "%%SLIDE_WORKFLOW_FINANCIAL_IMPACT_6%%");
            SlideEx slideOverviewConf7 = findSlideByID(pres, "%%SLIDE_WORKFLOW_FINANCIAL_IMPACT_7%%");
            SlideEx slideOverviewConf8 = findSlideByID(pres, "%%SLIDE_WORKFLOW_FINANCIAL_IMPACT_7_2%%");

            // A workflow analysis export drops all nine financial slides and fills nothing.
            if (ExportOption.IsWorkflowAnalysis())
            {
                pres.Slides.Remove(slideOverviewConf1);
                pres.Slides.Remove(slideOverviewConf2);
                pres.Slides.Remove(slideOverviewConf3);
                pres.Slides.Remove(slideOverviewConf4);
                pres.Slides.Remove(slideOverviewConfMissV);
                pres.Slides.Remove(slideOverviewConf5);
                pres.Slides.Remove(slideOverviewConf6);
                pres.Slides.Remove(slideOverviewConf7);
                pres.Slides.Remove(slideOverviewConf8);
            }
            else
            {
                replaceSlideTokens(slideOverviewConf1, "epoc® System ABG Productivity Analysis");
                replaceSlideTokens(slideOverviewConf2, "epoc® System ABG Productivity Analysis");
                replaceSlideTokens(slideOverviewConf3, "epoc® System ABG Productivity Analysis");
                replaceSlideTokens(slideOverviewConf4, "epoc® System ABG Productivity Analysis");
                replaceSlideTokens(slideOverviewConfMissV, "epoc® System Financial Analysis is not available because it requires your vendor inputs.");
                replaceSlideTokens(slideOverviewConf5, "epoc® System Financial Analysis");
                replaceSlideTokens(slideOverviewConf6, "epoc® System Financial Analysis");
                replaceSlideTokens(slideOverviewConf7, "epoc® System Financial Analysis");
                replaceSlideTokens(slideOverviewConf8, "epoc® System Financial Analysis");

                // A contract length of 3 keeps the two "_3_2" slides and removes their plain
                // counterparts; any other value does the opposite. int.Parse throws if the field
                // is not numeric.
                int invoiceInterval = int.Parse(GetReportField("IYearsContract1"));

                if (invoiceInterval == 3)
                {
                    pres.Slides.Remove(slideOverviewConf3);
                    pres.Slides.Remove(slideOverviewConf7);
                }
                else
                {
                    pres.Slides.Remove(slideOverviewConf4);
                    pres.Slides.Remove(slideOverviewConf8);
                }

                // When both vendor fields equal 1, only the missing-vendor slide is removed.
                // Otherwise the financial slides 5, 6 and whichever of the 7 pair survived are
                // removed. Example: length 3 with incomplete vendor data leaves slides 1, 2, 3_2
                // and the missing-vendor slide.
                if (int.Parse(GetReportField("IIsVendorInfoComplete1")) == 1 &&
                    int.Parse(GetReportField("IEpocIsVendorInfoComplete1")) == 1)
                {
                    pres.Slides.Remove(slideOverviewConfMissV);
                }
                else
                {
                    pres.Slides.Remove(slideOverviewConf5);
                    pres.Slides.Remove(slideOverviewConf6);
                    pres.Slides.Remove(invoiceInterval == 3 ? slideOverviewConf8 : slideOverviewConf7);
                }

                populateMergeFieldsFromTemplate(pres, ReportFields, ChartFileLookup);
            }
        }

        /// <summary>
        /// Replaces table cell text and picture images from the given dictionaries. It returns true
        /// only if every slide was processed; an exception returns false and keeps any changes
        /// already made.
        /// </summary>
        private bool populateMergeFieldsFromTemplate(PresentationEx presentation,
            Dictionary<string, string> reportFields, Dictionary<string, string> charts)
        {
            bool ok = false;

            try
            {
            
                SlideExCollection slides = presentation.Slides;

                foreach (SlideEx slide in slides)
                {
                    ShapeExCollection shapes = slide.Shapes;

                    foreach (ShapeEx shape in shapes)
                    {
                        if (shape is TableEx)
                        {
                            TableEx table = (TableEx)shape;

                            // Columns are walked right to left and rows bottom to top, so removing
                            // a row or column only shifts positions that have already been
                            // visited.
                            for (int col = table.Columns.Count - 1; col >= 0; col--)
                            {
                                bool isDone = false;

                                for (int row = table.Rows.Count - 1; row >= 0 && !isDone; row--)
                                {
                                    CellEx cell = table.Rows[row][col];

                                    TextFrameEx cellTextFrame = cell.TextFrame;

                                    foreach (KeyValuePair<string, string> kvp in reportFields)
                                    {
                                        // A key matches only when it equals the cell's whole text
                                        // exactly.
                                        if (cellTextFrame.Text == kvp.Key)
                                        {
                                            if (kvp.Value == "#DeleteRow#")
                                            {
                                                // After a row is removed, the loop moves to the row
                                                // above in the same column.
                                                table.Rows.RemoveAt(row, false);
                                                break;
                                            }
                                            else if (kvp.Value == "#DeleteCol#")
                                            {
                                                // After a column is removed, isDone stops the row
                                                // loop, since the column index no longer refers to
                                                // that column.
                                                table.Columns.RemoveAt(col, false);
                                                isDone = true;
                                                break;
                                            }
                                            else if (kvp.Value == null)
                                            {
                                                // A null value leaves the placeholder text in the
                                                // cell.
                                                break;
                                            }

                                            // Only the first portion of the first paragraph is
                                            // replaced; any other formatted runs in the cell
                                            // remain.
                                            cellTextFrame.Paragraphs[0].Portions[0].Text = kvp.Value;
                                            break;
                                        }
                                    }

                                }
                            }
                        }

                        if (shape is PictureFrameEx)
                        {
                            PictureFrameEx picFrame = (PictureFrameEx)shape;

                            foreach (KeyValuePair<string, string> kvp in charts)
                            {
                                // The picture frame's alt text must equal a chart key, and the
                                // value is used as the image file path.
                                if (picFrame.AlternativeText == kvp.Key && kvp.Value != null)
                                {
                                    using (System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(kvp.Value))
                                    {
                                        ImageEx image = presentation.Images.AddImage(bitmap);
                                        picFrame.PictureFormat.Picture.Image = image;
                                    }
                                }
                            }
                        }          
                    }
                }

                ok = true;

            }
            catch (Exception ex)
            {
                string _msg = ex.Message;
            }

            return ok;
        }

        /// <summary>
        /// Writes the title into the shape whose alt text is the slide title token; a null title is
        /// passed through ForceString first.
        /// </summary>
        private void replaceSlideTokens(SlideEx slide, string title)
        {
            title = CLibraryUtils.ForceString(title);
            setTextFrameValue(slide.FindShapeByAltText("%%SLIDE_TITLE%%"), title);
        }

        #endregion
    }
}
