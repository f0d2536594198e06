/*
 * Builds the workflow summary rows and writes workflow step tables onto slides of an Aspose.Slides
 * presentation. getWorkflowSummaryRowList puts the per-section summaries of the user scenario and
 * the comparison scenario into one keyed dictionary. It builds one per-section lookup for each row
 * type, then turns each lookup into a row: a label, a user/comparison cell pair per section and an
 * overall pair. It also writes the overall totals back through its ref parameters.
 * writeWorkflowStepsTable calls itself once per key or slide break: it writes prefix keys, then
 * each workflow section, then suffix keys into a table, and clones the template slide whenever the
 * table reaches the writable limit. The slide position, step number, section index and list index
 * are carried from one call to the next.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Welravia.Library.Utils;

using Aspose.Slides;
using Aspose.Slides.Pptx;

namespace Project993
{
    public partial class CReportHandler993 : CReportHandlerBase
    {
        /// <summary>
        /// Returns one CTableTemplateRow993 per row type. Each row's cells are the label, then a
        /// user and comparison value pair for each section, then an overall pair. For the
        /// workflow-time and participant-time row types it also stores the overall pair in
        /// totalWorkflowTime or totalParticipantTime, and these objects must be non-null on entry.
        /// </summary>
        private List<object> getWorkflowSummaryRowList(
            Project993.Business.Entities.CEScenario993 userScenario, ref CWorkflowExportSummary993 totalWorkflowTime, ref CWorkflowExportSummary993 totalParticipantTime)
        {
            List<object> result = new List<object>();

            // Filled in the same order as additionalRowTypeList, so the second loop can fetch each
            // row type's lookup by the same index.
            List<CWorkflowExportSummaryLookup993> workflowExportSummaryLookupList = new List<CWorkflowExportSummaryLookup993>();
            List<enCWorkflowExportRowType> additionalRowTypeList = new List<enCWorkflowExportRowType>();

            // Both scenarios share this dictionary, told apart by key prefixes "US_{SectionID}"
            // and "CS_{SectionID}". Dictionary.Add throws if either list has the same SectionID
            // twice.
            Dictionary<String, Project993.Business.Entities.CEScenarioWorkflowSummary993> compScenarioSummaryLookup = new Dictionary<string, Project993.Business.Entities.CEScenarioWorkflowSummary993>();
            Project993.Business.Entities.CEScenarioWorkflowSummary993[] userScenarioSummaryList = null;

            // A single analysis reads the user scenario's own summaries and uses the per-scenario
            // row types. Otherwise the overall figures come from the service and the mean row
            // types are used.
            if (IsSingleAnalysis)
            {
                additionalRowTypeList.AddRange(new enCWorkflowExportRowType[] { enCWorkflowExportRowType.NumSteps, enCWorkflowExportRowType.AvgTimeStep, enCWorkflowExportRowType.TotalWorkflowTime, enCWorkflowExportRowType.TotalParticipantTime });

                userScenarioSummaryList = userScenario.WorkflowSummaryList;
            }
            else
            {
                additionalRowTypeList.AddRange(new enCWorkflowExportRowType[] { enCWorkflowExportRowType.AvgNumSteps, enCWorkflowExportRowType.AvgTimeStep, enCWorkflowExportRowType.AvgTotalWorkflowTime, enCWorkflowExportRowType.AvgTotalParticipantTime });

                Project993.Business.Entities.CEScenarioWorkflowSummary993s getObj = null;

                // The overall summary is fetched by hospital for an all-scenario export, or by
                // ExportID otherwise. If neither condition holds, getObj stays null and every
                // user-scenario value falls back to an empty summary.
                if (ExportOption.IsAllScenario && ExportHospital.HospitalID != 0)
                {
                    getObj = Project993.Service.Client.CSCScenarioWorkflowSummary993.Instance().GetExportOverall(ExportHospital.HospitalID, null);
                }
                else if (!ExportOption.IsAllScenario && CLibraryUtils.ForceString(ExportOption.ExportID) != "")
                {
                    getObj = Project993.Service.Client.CSCScenarioWorkflowSummary993.Instance().GetExportOverall(0, ExportOption.ExportID);
                }

                if (getObj != null)
                    userScenarioSummaryList = getObj.ToArray();
            }

            if (userScenarioSummaryList != null)
            {
                foreach (Project993.Business.Entities.CEScenarioWorkflowSummary993 obj in userScenarioSummaryList)
                {
                    compScenarioSummaryLookup.Add(String.Format("US_{0}", obj.SectionID), obj);
                }
            }

            // Comparison-scenario summaries are always added, whichever analysis mode is in
            // effect.
            foreach (Project993.Business.Entities.CEScenarioWorkflowSummary993 obj in ExportCompScenarioSummaries)
            {
                compScenarioSummaryLookup.Add(String.Format("CS_{0}", obj.SectionID), obj);
            }

            for (Int32 typeIndex = 0; typeIndex < additionalRowTypeList.Count; typeIndex++)
            {
                enCWorkflowExportRowType type = additionalRowTypeList[typeIndex];

                Boolean isGetExportSummary = false;

                if (!isGetExportSummary)
                {
                    CWorkflowExportSummaryLookup993 lookup = new CWorkflowExportSummaryLookup993();

                    // Builds one summary per workflow section, keyed by SectionID, so every row
                    // type covers the same sections.
                    foreach (Project993.Business.Entities.CEWorkflowSection993 o in ProjectHandler.WorkflowSections)
                    {
                        CWorkflowExportSummary993 summary = new CWorkflowExportSummary993();

                        Project993.Business.Entities.CEScenarioWorkflowSummary993 userScenarioSummaryObj = new Project993.Business.Entities.CEScenarioWorkflowSummary993();
                        Project993.Business.Entities.CEScenarioWorkflowSummary993 compScenarioSummaryObj = new Project993.Business.Entities.CEScenarioWorkflowSummary993();

                        // TryGetValue sets the out variable to null when the key is missing, which
                        // replaces the objects created above. The null checks below therefore put
                        // an empty summary in place of a section that has no data.
                        compScenarioSummaryLookup.TryGetValue(String.Format("US_{0}", o.SectionID), out userScenarioSummaryObj);
                        compScenarioSummaryLookup.TryGetValue(String.Format("CS_{0}", o.SectionID), out compScenarioSummaryObj);

                        if (userScenarioSummaryObj == null)
                        {
                            userScenarioSummaryObj = new Project993.Business.Entities.CEScenarioWorkflowSummary993();
                        }

                        if (compScenarioSummaryObj == null)
                        {
                            compScenarioSummaryObj = new Project993.Business.Entities.CEScenarioWorkflowSummary993();
                        }

                        // Initialises the summary for either a count or a duration before the
                        // values are copied in, so the casts in the second loop match the stored
                        // type.
                        switch (type)
                        {
                            case enCWorkflowExportRowType.NumSteps:
                            case enCWorkflowExportRowType.AvgNumSteps:
                                summary.InitDefaultInt();
                                break;
                            case enCWorkflowExportRowType.AvgTimeStep:
                            case enCWorkflowExportRowType.TotalWorkflowTime:
                            case enCWorkflowExportRowType.TotalParticipantTime:
                            case enCWorkflowExportRowType.AvgTotalWorkflowTime:
                            case enCWorkflowExportRowType.AvgTotalParticipantTime:
                                summary.InitDefaultDecimal();
                                break;
                            default:
                                summary.CompScenarioValue = "";
                                summary.UserScenarioValue = "";
                                break;
                        }

                        // Picks which summary field feeds this row type. Mean and single-analysis
                        // variants of the same measure read the same field.
                        switch (type)
                        {
                            case enCWorkflowExportRowType.NumSteps:
                            case enCWorkflowExportRowType.AvgNumSteps:
                                summary.UserScenarioValue = userScenarioSummaryObj.NumStep;
                                summary.CompScenarioValue = compScenarioSummaryObj.NumStep;
                                break;
                            case enCWorkflowExportRowType.AvgTimeStep:
                                summary.UserScenarioValue = userScenarioSummaryObj.MeanStepDuration;
                                summary.CompScenarioValue = compScenarioSummaryObj.MeanStepDuration;
                                break;
                            case enCWorkflowExportRowType.TotalWorkflowTime:
                            case enCWorkflowExportRowType.AvgTotalWorkflowTime:
                                summary.UserScenarioValue = userScenarioSummaryObj.TotalSectionDuration;
                                summary.CompScenarioValue = compScenarioSummaryObj.TotalSectionDuration;
                                break;
                            case enCWorkflowExportRowType.TotalParticipantTime:
                            case enCWorkflowExportRowType.AvgTotalParticipantTime:
                                summary.UserScenarioValue = userScenarioSummaryObj.TotalParticipantDuration;
                                summary.CompScenarioValue = compScenarioSummaryObj.TotalParticipantDuration;
                                break;
                        }

                        lookup.Add(o.SectionID, summary);
                    }

                    workflowExportSummaryLookupList.Add(lookup);
                }
                else
                {
                    workflowExportSummaryLookupList.Add(null);
                }
            }

            // Second pass: turns each row type's per-section lookup into the cells of one table
            // row.
            for (Int32 typeIndex = 0; typeIndex < additionalRowTypeList.Count; typeIndex++)
            {
                enCWorkflowExportRowType type = additionalRowTypeList[typeIndex];

                CTableTemplateRow993 row = new CTableTemplateRow993();
                List<String> line = new List<String>();

                String label = "";

                CWorkflowExportSummaryLookup993 lookup = workflowExportSummaryLookupList.ElementAtOrDefault(typeIndex);

                if (lookup != null)
                {
                    object userScenarioOverallObj = null;
                    object compScenarioOverallObj = null;

                    foreach (Int32 sectionID in lookup.Keys)
                    {
                        CWorkflowExportSummary993 summary = lookup[sectionID];

                        switch (type)
                        {
                            case enCWorkflowExportRowType.NumSteps:
                            case enCWorkflowExportRowType.AvgNumSteps:
                                // Step counts are unboxed as Int32 and durations as Decimal. Each
                                // cast must match the type the summary holds for that row type.
                                line.Add(string.Concat((Int32)summary.UserScenarioValue));
                                line.Add(string.Concat((Int32)summary.CompScenarioValue));

                                // The overall accumulators start out null and are boxed the first
                                // time a section is seen, as Int32 for count rows and Decimal for
                                // duration rows.
                                if (userScenarioOverallObj == null)
                                {
                                    userScenarioOverallObj = 0;
                                    compScenarioOverallObj = 0;
                                }

                                userScenarioOverallObj = (Int32)userScenarioOverallObj + (Int32)summary.UserScenarioValue;
                                compScenarioOverallObj = (Int32)compScenarioOverallObj + (Int32)summary.CompScenarioValue;
                                break;
                            case enCWorkflowExportRowType.AvgTimeStep:
                            case enCWorkflowExportRowType.TotalWorkflowTime:
                            case enCWorkflowExportRowType.TotalParticipantTime:
                            case enCWorkflowExportRowType.AvgTotalWorkflowTime:
                            case enCWorkflowExportRowType.AvgTotalParticipantTime:
                                line.Add(ConvertToTimespan((Decimal)summary.UserScenarioValue) ?? "");
                                line.Add(ConvertToTimespan((Decimal)summary.CompScenarioValue) ?? "");
                                if (userScenarioOverallObj == null)
                                {
                                    userScenarioOverallObj = new Decimal(0);
                                    compScenarioOverallObj = new Decimal(0);
                                }
                                // Each section value is floored before it is added, so the overall
                                // is a sum of whole seconds. For example, 10.6 and 20.7 add up to
                                // 30, while the section cells show the unfloored values.
                                userScenarioOverallObj = (Decimal)userScenarioOverallObj + Math.Floor((Decimal)summary.UserScenarioValue);
                                compScenarioOverallObj = (Decimal)compScenarioOverallObj + Math.Floor((Decimal)summary.CompScenarioValue);
                                break;
                            default:
                                line.Add("");
                                break;
                        }
                    }

                    // Adds the overall pair after the section cells. This needs at least one
                    // workflow section: with none, the accumulators stay null and unboxing them
                    // throws.
                    switch (type)
                    {
                        case enCWorkflowExportRowType.NumSteps:
                        case enCWorkflowExportRowType.AvgNumSteps:
                            line.Add(string.Concat((Int32)userScenarioOverallObj));
                            line.Add(string.Concat((Int32)compScenarioOverallObj));
                            break;
                        case enCWorkflowExportRowType.AvgTimeStep:
                        case enCWorkflowExportRowType.TotalWorkflowTime:
                        case enCWorkflowExportRowType.TotalParticipantTime:
                        case enCWorkflowExportRowType.AvgTotalWorkflowTime:
                        case enCWorkflowExportRowType.AvgTotalParticipantTime:
                            Decimal userScenarioOverall = (Decimal)userScenarioOverallObj;
                            Decimal compScenarioOverall = (Decimal)compScenarioOverallObj;

                            line.Add(ConvertToTimespan(userScenarioOverall) ?? "");
                            line.Add(ConvertToTimespan(compScenarioOverall) ?? "");

                            // Only the four total-time row types write back to the ref totals. The
                            // mean time per step row does not.
                            if (type == enCWorkflowExportRowType.TotalWorkflowTime
                                || type == enCWorkflowExportRowType.TotalParticipantTime
                                || type == enCWorkflowExportRowType.AvgTotalWorkflowTime
                                || type == enCWorkflowExportRowType.AvgTotalParticipantTime)
                            {
                                // Workflow-time rows, single or mean, go to totalWorkflowTime;
                                // participant-time rows go to totalParticipantTime.
                                CWorkflowExportSummary993 totalObj = ((type == enCWorkflowExportRowType.TotalWorkflowTime || type == enCWorkflowExportRowType.AvgTotalWorkflowTime) ? totalWorkflowTime : totalParticipantTime);

                                totalObj.UserScenarioValue = userScenarioOverall;
                                totalObj.CompScenarioValue = compScenarioOverall;
                            }
                            break;
                        default:
                            line.Add("");
                            line.Add("");
                            break;
                    }
                }
                else
                {
                    line.Add("");
                    line.Add("");
                }

                // Sets the label and footnote marker. Footnote numbers differ between single and
                // multi-scenario exports because the two modes emit different row types.
                switch (type)
                {
                    case enCWorkflowExportRowType.NumSteps:
                    case enCWorkflowExportRowType.AvgNumSteps:
                        label = (type == enCWorkflowExportRowType.NumSteps ? "Number of Steps" : "Mean Number of Steps");
                        row.HeadingFootNote = "1";
                        break;
                    case enCWorkflowExportRowType.AvgTimeStep:
                        label = "Mean Time per Step (hh:mm:ss)";
                        row.HeadingFootNote = "2";
                        break;
                    case enCWorkflowExportRowType.TotalWorkflowTime:
                        label = "Total Workflow Time (mm:ss)";
                        row.HeadingFootNote = (IsSingleAnalysis ? "3" : "");
                        break;
                    case enCWorkflowExportRowType.TotalParticipantTime:
                        label = "Total Participant Time (mm:ss)";
                        row.HeadingFootNote = (IsSingleAnalysis ? "4" : "");
                        break;
                    case enCWorkflowExportRowType.AvgTotalWorkflowTime:
                        label = "Mean Total Workflow Time (hh:mm:ss)";
                        row.IsReuseRowStyle = IsSingleAnalysis;
                        row.HeadingFootNote = (IsSingleAnalysis ? "" : "3");
                        break;
                    case enCWorkflowExportRowType.AvgTotalParticipantTime:
                        label = "Mean Total Participant Time (hh:mm:ss)";
                        row.IsReuseRowStyle = IsSingleAnalysis;
                        row.HeadingFootNote = (IsSingleAnalysis ? "4" : "4");
                        break;
                    default:
                        // Only the row types added at the top of the method are expected, so any
                        // other value throws.
                        throw new InvalidOperationException();
                }

                // The label goes in front so that it becomes the first cell, ahead of the section
                // pairs.
                line.Insert(0, label);

                row.Cells = line;

                result.Add(row);
            }

            return result;
        }

        /// <summary>
        /// Writes the rows for one key, then calls itself with the updated state. Keys are taken in
        /// this order: prefix keys, then sections by sectionIndex, then suffix keys. When none
        /// remain, it calls SlideRenderCallback with true on the current slide and returns. A null
        /// slide makes it clone templateSlide at position. stepNo is passed on so step numbering
        /// continues from section to section.
        /// </summary>
        private void writeWorkflowStepsTable(PresentationEx pres, SlideEx templateSlide, SlideEx slide, ref Int32 position, Dictionary<String, List<Object>> lookup, Int32 stepNo, Int32 sectionIndex, Int32 listIndex, Boolean isEven, CWorkflowExportSummaryStepsRenderOption renderOption)
        {
            String key = "";

            Project993.Business.Entities.CEWorkflowSection993 _section = null;
            Boolean traverseSections = false;

            // This order of checks means prefix keys are handled before sections, and suffix keys
            // only once sectionIndex has gone past the last section.
            if (renderOption.PrefixKeys != null && renderOption.PrefixKeys.Any())
            {
                key = renderOption.GetNextKey(true);
            }
            else if (sectionIndex >= 0 && sectionIndex < ProjectHandler.WorkflowSections.Count)
            {
                _section = ProjectHandler.WorkflowSections[sectionIndex];

                // A section's key is its SectionID as text, which must match the keys the caller
                // used to build lookup.
                key = String.Concat(_section.SectionID);
                traverseSections = true;
            }
            else if (renderOption.SuffixKeys != null && renderOption.SuffixKeys.Any())
            {
                key = renderOption.GetNextKey(false);
            }
            else
            {
                if (slide != null && renderOption.SlideRenderCallback != null)
                {
                    renderOption.SlideRenderCallback(renderOption, this, pres, slide, true);
                }

                return;
            }

            // Makes sure the Where query on the section heading path never runs on a null list.
            if (renderOption.ScenarioWorkflowSummaryList == null)
            {
                renderOption.ScenarioWorkflowSummaryList = new Project993.Business.Entities.CEScenarioWorkflowSummary993[] { };
            }

            // A key with no entry in lookup creates no slide. It only moves on to the next section
            // or key.
            if (lookup.ContainsKey(key))
            {
                Boolean isFirstRow = false;
                Boolean isThreeColumns = (renderOption.ColumnCount == 3);

                // A fresh slide is inserted at position, then read back from that index.
                // Incrementing position makes the next clone land after it.
                if (slide == null)
                {
                    pres.Slides.InsertClone(position, templateSlide);

                    slide = pres.Slides[position];
                    position++;

                    replaceSlideTokens(slide, renderOption.SlideTitle);

                    isFirstRow = true;
                }

                slide.FindShapeByAltText("%%SLIDE_TITLE%%");

                TableEx sourceTable = (TableEx)slide.FindShapeByAltText(renderOption.SearchShapeID);

                // When isReuseFirstRow is false, the table's last row is empty and is filled in
                // place. When it is true, a clone of that row is appended first. A fresh slide's
                // template row is used as-is for the first row written.
                Boolean isReuseFirstRow = true;

                if (isFirstRow)
                {
                    // Row 0 of the template table holds the headings, taken from HeadingRowValues
                    // in column order.
                    RowEx sourceRow = sourceTable.Rows[0];

                    for (Int32 headIndex = 0; headIndex < renderOption.HeadingRowValues.Count; headIndex++)
                    {
                        setTextFrameValue(sourceRow[headIndex].TextFrame, renderOption.HeadingRowValues[headIndex]);
                    }

                    isReuseFirstRow = false;

                    if (renderOption.SlideRenderCallback != null)
                    {
                        renderOption.SlideRenderCallback(renderOption, this, pres, slide, false);
                    }
                }

                // The table's last row is used as the source every new row is cloned from, so all
                // added rows keep its formatting.
                Int32 sourceRowIndex = sourceTable.Rows.Count - 1;

                RowEx sourceRowEx = sourceTable.Rows[sourceRowIndex];

                // Used after each data row to decide when the table has grown as far down the
                // slide as allowed.
                Single maxWritablePositionY = getMaxWritablePositionY(pres);

                Int32 mergeRowIndex = -1;

                // A section heading row is written only at the start of a section. A section
                // continued on a new slide begins straight with its next step.
                if (listIndex == 0 && _section != null)
                {
                    RowEx currentRowObj = sourceTable.Rows[sourceRowIndex];

                    if (isReuseFirstRow)
                    {
                        sourceTable.Rows.AddClone(sourceRowEx, false);

                        sourceRowIndex++;

                        currentRowObj = sourceTable.Rows[sourceRowIndex];

                        setTextFrameValue(currentRowObj[0].TextFrame, "");
                        setTextFrameValue(currentRowObj[1].TextFrame, "");
                        if (isThreeColumns) setTextFrameValue(currentRowObj[2].TextFrame, "");
                    }
                    else
                    {
                        isReuseFirstRow = true;
                    }

                    // The heading row index is remembered so that its cells can be merged across
                    // all columns after the rows have been written.
                    mergeRowIndex = sourceRowIndex;

                    if (_section != null)
                    {
                        String sectionLabel = "";

                        // In simple mode the duration comes from
                        // ExportLookupSimpleModeSectionDuration. Otherwise it comes from the
                        // matching summary in ScenarioWorkflowSummaryList. Either way it is 0 when
                        // there is no entry.
                        if (renderOption.IsAppendSectionDuration)
                        {
                            Decimal totalSectionDuration = 0;

                            if (renderOption.IsWorkflowModeSimple)
                            {
                                if (ExportLookupSimpleModeSectionDuration.ContainsKey(_section.SectionID))
                                {
                                    totalSectionDuration = ExportLookupSimpleModeSectionDuration[_section.SectionID];
                                }
                            }
                            else
                            {
                                Project993.Business.Entities.CEScenarioWorkflowSummary993 scenarioWorkflowSummaryObj = renderOption.ScenarioWorkflowSummaryList.Where(o => o.SectionID == _section.SectionID).FirstOrDefault();

                                if (scenarioWorkflowSummaryObj == null)
                                {
                                    scenarioWorkflowSummaryObj = new Project993.Business.Entities.CEScenarioWorkflowSummary993();
                                }

                                totalSectionDuration = scenarioWorkflowSummaryObj.TotalSectionDuration;
                            }

                            // Produces a label such as the section name, a dash, then
                            // ConvertToTimespan of the total section duration.
                            sectionLabel = String.Format("{0} — {1}", _section.Name, ConvertToTimespan(totalSectionDuration));
                        }
                        else
                        {
                            sectionLabel = _section.Name;
                        }

                        setTextFrameValue(currentRowObj[0].TextFrame, sectionLabel);

                        // A fresh row is cloned under the heading. It is cleared below, and the
                        // first step fills it in place because isReuseFirstRow is set to false.
                        sourceTable.Rows.AddClone(sourceRowEx, false);

                        sourceRowIndex++;

                        setDividerRowCellBackground(currentRowObj);
                    }

                    RowEx lastRowObj = sourceTable.Rows[sourceRowIndex];

                    setTextFrameValue(lastRowObj[0].TextFrame, "");
                    setTextFrameValue(lastRowObj[1].TextFrame, "");
                    if (isThreeColumns) setTextFrameValue(lastRowObj[2].TextFrame, "");

                    isReuseFirstRow = false;
                }

                List<Object> listObj = lookup[key];

                // Starts at listIndex, so a list cut short by a slide break resumes at the first
                // item not yet written.
                for (Int32 listStepIndex = listIndex; listStepIndex < listObj.Count; listStepIndex++)
                {
                    Object o = listObj[listStepIndex];

                    String firstColValue = "";
                    String secoondColValue = "";
                    String thirdColValue = "";
                    Boolean isRowTypeFooter = false;

                    if (o is Project993.Business.Entities.CEScenarioWorkflowStep993)
                    {
                        Project993.Business.Entities.CEScenarioWorkflowStep993 scenarioWorkflowStepObj = (Project993.Business.Entities.CEScenarioWorkflowStep993)o;

                        if (renderOption.IsPrefixStepNumber)
                        {
                            // The post-increment gives the current number to this step. With
                            // stepNo at 1, the first step reads "1. " and the next "2. ".
                            firstColValue += String.Format("{0}. ", stepNo++);
                        }

                        firstColValue += String.Format("{0}", getWorkflowStepNameByID(scenarioWorkflowStepObj.StepID, renderOption.Scenario));

                        // Simple mode shows the completion clock time. The detailed mode shows a
                        // participant summary in the second column and the step duration in the
                        // third.
                        if (renderOption.IsWorkflowModeSimple)
                        {
                            secoondColValue = ConvertToClockTime(scenarioWorkflowStepObj.CompletedOn);
                        }
                        else
                        {
                            secoondColValue = getScenarioStepParticipantSummary(scenarioWorkflowStepObj);

                            thirdColValue = ConvertToTimespan(scenarioWorkflowStepObj.DurationSeconds);
                        }
                    }
                    else if (o is CTableTemplateRow)
                    {
                        CTableTemplateRow templateRow = (CTableTemplateRow)o;

                        firstColValue = templateRow.Cells[0];
                        secoondColValue = templateRow.Cells[1];
                        if (isThreeColumns) thirdColValue = templateRow.Cells[2];

                        isRowTypeFooter = (templateRow.RowType == enCTableRowType.Footer);
                    }

                    RowEx currentRowObj = sourceTable.Rows[sourceRowIndex];

                    // Same pattern as the heading row: fill the row already present once, then
                    // append a clone for each later row.
                    if (isReuseFirstRow)
                    {
                        sourceTable.Rows.AddClone(sourceRowEx, false);

                        sourceRowIndex++;

                        currentRowObj = sourceTable.Rows[sourceRowIndex];

                        setTextFrameValue(currentRowObj[0].TextFrame, "");
                        setTextFrameValue(currentRowObj[1].TextFrame, "");

                        if (isThreeColumns) setTextFrameValue(currentRowObj[2].TextFrame, "");
                    }
                    else
                    {
                        isReuseFirstRow = true;
                    }

                    styleTableRowCells(currentRowObj);

                    setTextFrameValue(currentRowObj[0].TextFrame, firstColValue, true);
                    setTextFrameValue(currentRowObj[1].TextFrame, secoondColValue);

                    if (isThreeColumns) setTextFrameValue(currentRowObj[2].TextFrame, thirdColValue);

                    // Footer rows do not flip isEven, so striping carries on unbroken across them.
                    if (isRowTypeFooter)
                    {
                        setDividerRowCellBackground(currentRowObj);
                    }
                    else
                    {
                        setRowCellBackground(currentRowObj, isEven);

                        isEven = !isEven;
                    }

                    // listIndex is advanced before the overflow check, so the row just written
                    // counts as done when the next call resumes.
                    listIndex++;

                    // The row that crosses the limit stays on this slide. Setting slide to null
                    // makes the next call clone a new slide for the rows that remain.
                    if (sourceTable.Y + sourceTable.Height >= maxWritablePositionY)
                    {
                        slide = null;

                        break;
                    }
                }

                // The heading row's cells are merged left to right, two columns at a time, so the
                // section label spans the table's full width.
                if (mergeRowIndex >= 0)
                {
                    RowEx mergeRowObj = sourceTable.Rows[mergeRowIndex];

                    sourceTable.MergeCells(mergeRowObj[0], mergeRowObj[1], true);

                    if (isThreeColumns)
                    {
                        sourceTable.MergeCells(mergeRowObj[1], mergeRowObj[2], true);
                    }
                }

                // Only when every item of the key is written does the section index advance and
                // listIndex go back to 0. Otherwise the next call carries on with the same key on
                // a new slide.
                if (listIndex == listObj.Count)
                {
                    if (traverseSections)
                    {
                        sectionIndex++;
                    }

                    listIndex = 0;
                }
            }
            else
            {
                if (traverseSections)
                {
                    sectionIndex++;
                }

                listIndex = 0;
            }

            // Calls itself with the updated state, so recursion depth grows with the number of
            // keys and slide breaks. isEven is passed as false, which restarts striping for each
            // key or slide.
            writeWorkflowStepsTable(pres, templateSlide, slide, ref position, lookup, stepNo, sectionIndex, listIndex, false, renderOption);
        }
    }
}
