/*
 * Builds slide content in an Aspose.Slides presentation: coloured payer archetype labels, a
 * two-part alternative scenario slide, and generic vertical layout of template groups made of
 * tables, text boxes, bullet lists and pictures. populate_AlternativeScenarioPlan makes a
 * subheading note and a six-column table for the Launch period and then for the Maintenance
 * period, and hands each pair to RenderGroup. RenderGroup stacks the elements vertically and
 * returns the left edge and bottom of the group, and that position places the next group. Tables
 * with a fixed row height are grown one row at a time and continue on cloned content slides when
 * they get too tall. A non-table group that runs past the slide is removed and drawn once more on
 * a new slide. The slide and the offset are passed by ref, so a cloned slide replaces the caller's
 * slide and the offset keeps adding up across calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Drawing;

using System.IO;
using Aspose.Slides;

using Project10.Business.Entities;
using Welravia.Business.Utilities;
using Project10.Business.Entities.Generated;
using Welravia.Library.Utils;

public partial class CPresentationBuilder10 {

    /// <summary>
    /// Accepts a Shape or a table Cell as target; for any other type both the text frame and the
    /// fill stay null and nothing is changed. The background colour comes from the cache key built
    /// from the archetype's integer value (value 2 gives "PayerArchetypeColor_2"), and the cast
    /// requires that cached value to be a Color.
    /// </summary>
    private void setPayerArchetypeContent(object target, enCEPayerArchetype10 payerArchetype,
                System.Nullable<enCSlideTextFontSize10> fontSize) {
        TextFrame targetTextFrame = null;
        Color bgColor = (Color)getCacheData(
            String.Format("PayerArchetypeColor_{0}", (int)payerArchetype));
        FillFormat fillFormatOn = null;

        if (target is Shape) {
            Shape targetShape = (Shape)target;
            targetTextFrame = targetShape.TextFrame;
            fillFormatOn = targetShape.FillFormat;
        }
        else if (target is Cell) {
            Cell targetCell = (Cell)target;
            targetTextFrame = targetCell.TextFrame;
            fillFormatOn = targetCell.FillFormat;
        }

        // Text is written first, so the bold white styling below applies to the portion that
        // setTextFrame produced.
        if (targetTextFrame != null) {
            setTextFrame(targetTextFrame, getPayerArchetypeText(payerArchetype), fontSize);
            // Only the first portion of the first paragraph is styled, so this relies on
            // setTextFrame leaving at least one paragraph with one portion.
            Portion textPortion0 = targetTextFrame.Paragraphs[0].Portions[0];
            textPortion0.FontBold = true;
            textPortion0.FontColor = Color.White;
        }

        if (fillFormatOn != null) {
            fillFormatOn.Type = FillType.Solid;
            fillFormatOn.ForeColor = bgColor;
        }
    }

    /// <summary>
    /// Maps each archetype to a price subtype and discussion subtype pair: IncreasedEvidenceNeeds
    /// (1,1), LowPriceFocus (1,2), ValueThenPrice (2,3), ValueFirst (2,4). A null detail, or one
    /// missing either subtype, gives false. For example, price 2 with discussion 3 matches
    /// ValueThenPrice but not ValueFirst.
    /// </summary>
    private bool isDetailForPayerArchetype(CEAccessPlanPayerTypeDetail10 planPayerTypeDetail,
                enCEPayerArchetype10 payerArcetype) {
        bool retVal = false;
        if (planPayerTypeDetail != null) {
            int? priceSubtypeID = planPayerTypeDetail.PriceSubtype;
            int? discussionSubtypeID = planPayerTypeDetail.DiscussionSubtype;
            if (priceSubtypeID.HasValue && priceSubtypeID.HasValue &&
                discussionSubtypeID.HasValue && discussionSubtypeID.HasValue) {
                // Archetypes not named in the switch keep -1 for both keys, so they match only a
                // detail whose two subtypes are both -1.
                int keyPriceSubtypeID = -1;
                int keyDiscussionSubtypeID = -1;
                switch (payerArcetype) {
                    case enCEPayerArchetype10.IncreasedEvidenceNeeds:
                        keyPriceSubtypeID = 1;
                        keyDiscussionSubtypeID = 1;
                        break;
                    case enCEPayerArchetype10.LowPriceFocus:
                        keyPriceSubtypeID = 1;
                        keyDiscussionSubtypeID = 2;
                        break;
                    case enCEPayerArchetype10.ValueFirst:
                        keyPriceSubtypeID = 2;
                        keyDiscussionSubtypeID = 4;
                        break;
                    case enCEPayerArchetype10.ValueThenPrice:
                        keyPriceSubtypeID = 2;
                        keyDiscussionSubtypeID = 3;
                        break; 
                }

                retVal =
                    priceSubtypeID.Value == keyPriceSubtypeID &&
                    discussionSubtypeID.Value == keyDiscussionSubtypeID;
            }
        }
        return retVal;
    }

    /// <summary>
    /// Returns the slide offset after both period groups have rendered. RenderGroup and
    /// cloneTemplateSlide update it by ref whenever a new content slide is cloned.
    /// </summary>
    private int populate_AlternativeScenarioPlan(Slide slide, CESection10 section, CAccessPlanSlideDetail10 slideDetail) {
        int offsetVar = 0;
        // Null scenario or timeline arrays become empty arrays, so the loops below run without
        // null checks and still produce header-only tables.
        CEAccessPlanAlternativePeriodScenario10[] planAlternativeScenarios =
            ExportItem.PlanAlternativePeriodScenarios != null ?
            ExportItem.PlanAlternativePeriodScenarios : new CEAccessPlanAlternativePeriodScenario10[0];

        CEAccessPlanAlternativePeriodTimeline10[] planAlternativeTimelines =
            ExportItem.PlanAlternativePeriodTimelines != null ?
            ExportItem.PlanAlternativePeriodTimelines : new CEAccessPlanAlternativePeriodTimeline10[0];

        CTableTemplate10 launchTableTemplate = getDefaultTableTemplate("Tbl_AlternativeLaunch");
        CTableTemplate10 maintTableTemplate = getDefaultTableTemplate("Tbl_AlternativeMaintenance");
        // The order is fixed, so the Launch group is always rendered first and the Maintenance
        // group is placed below it or on a later slide.
        enCEPeriodType10[] returnPeriodTypes = new enCEPeriodType10[]{
            enCEPeriodType10.Launch, enCEPeriodType10.Maintenance};

        CShapePosition10 startPosition = null;

        for (int j = 0; j < returnPeriodTypes.Length; j++) {
            enCEPeriodType10 _periodType = returnPeriodTypes[j];
            // This placeholder is used when no timeline has the period's type ID, so its unset
            // years drop out of the label text.
            CEAccessPlanAlternativePeriodTimeline10 _timeline = new CEAccessPlanAlternativePeriodTimeline10();
            CTableTemplate10 rowTableTemplate = null;
            List<object> listElements = new List<object>();
            string alternativeText = "";
            // Only the first timeline with a matching period type is used.
            foreach (CEAccessPlanAlternativePeriodTimeline10 pT in planAlternativeTimelines) {
                if (pT.PeriodTypeID == (int)_periodType) {
                    _timeline = pT;
                    break;
                }
            }
            int? timelineStartYear = _timeline.StartYear;
            int? timelineEndYear = _timeline.EndYear;
            // Label example: Launch years 2020 and 2025 give "Launch Period: 2020 - 2025", and
            // with neither year set the result is "Launch Period: -".
            if (_periodType == enCEPeriodType10.Launch) {                
                rowTableTemplate = launchTableTemplate;
                alternativeText += "Launch Period: ";
                if (timelineStartYear.HasValue && timelineStartYear.HasValue) {
                    alternativeText = alternativeText + timelineStartYear.Value.ToString() + " ";
                }
                alternativeText += "-";
                if (timelineEndYear.HasValue && timelineEndYear.HasValue) {
                    alternativeText = alternativeText + " " + timelineEndYear.Value.ToString();
                }
            }
            else if (_periodType == enCEPeriodType10.Maintenance) {
                rowTableTemplate = maintTableTemplate;
                alternativeText += "Maintenance Period: ";
                if (timelineStartYear.HasValue && timelineStartYear.HasValue) {
                    alternativeText = alternativeText + timelineStartYear.Value.ToString() + " ";
                }
                alternativeText += "onward";
            }

            CTextTemplate10 tbl_AlternativePeriodNote = new CTextTemplate10() {
                TextType = enCTextTemplateType10.Subheading
            };
            // The first group is positioned from the slide's content offset. The second group is
            // placed at the position returned by the previous RenderGroup call, which is the
            // previous group's left edge and bottom.
            if (startPosition == null) {
                tbl_AlternativePeriodNote.ApplySlideOffset = true;
            }
            else {
                tbl_AlternativePeriodNote.SetPosition(startPosition);
            }
            
          tbl_AlternativePeriodNote.Text = alternativeText;
           
            // The note is as wide as the table it labels, and its height is 10% of the content
            // slide height.
            tbl_AlternativePeriodNote.SetBoxRatio(rowTableTemplate.SlidePctWidth, 0.1f);

            // The header row's cell count, six here, sets how many cells each data row gets, so
            // data columns line up with the headers.
            CTableTemplateRow10 headerRow = rowTableTemplate.AddEmptyRow(enCTableRowType.Header);
            headerRow.AddCell("Key Issue Driving New Ambition");
            headerRow.AddCell("Probability of Occurrence");
            headerRow.AddCell("Impact on Overall Market Ambition");
            headerRow.AddCell("Impact on Price");
            headerRow.AddCell("Impact on Volume");
            headerRow.AddCell("Impact on Uptake and Sales");

            // Scenarios are filtered by period type; a period with no scenarios renders a table
            // with only the header row.
            IEnumerable<CEAccessPlanAlternativePeriodScenario10> rowPlanAlternativeScenarios =
                planAlternativeScenarios.Where(o => o.PeriodTypeID == (int)_periodType);
            int rowPlanAlternativeScenarioCellCount = headerRow.Cells.Count;

            foreach(var rpas in rowPlanAlternativeScenarios) {                
                CTableTemplateRow10 dataRow0 = rowTableTemplate.AddEmptyRow(enCTableRowType.Data);

                // Column index k picks the scenario field in the same order as the header cells
                // above.
                for (int k = 0; k < rowPlanAlternativeScenarioCellCount; k++) {
                    string newDataText = "";
                    switch (k) {
                        case 0:
                            newDataText = rpas.Issues;
                            break;
                        case 1:
                            newDataText = getProbabilityName(rpas.OccurrenceProbabilityTypeID);
                            break;
                        case 2:
                            newDataText = rpas.MarketImpact;
                            break;
                        case 3:
                            newDataText = rpas.PriceImpact;
                            break;
                        case 4:
                            newDataText = rpas.VolumeImpact;
                            break;
                        case 5:
                            newDataText = rpas.UptakeSalesImpact;
                            break;
                    }

                    // Each field value passes through ForceString before it becomes a cell, so
                    // every data row has exactly as many cells as the header.
                    dataRow0.AddCell(CLibraryUtils.ForceString(newDataText));
                }               
            }

            
            listElements.Add(tbl_AlternativePeriodNote);
            listElements.Add(rowTableTemplate);
            // RenderGroup may swap the slide for a newly cloned one through ref, so the next
            // period continues on whichever slide this group ended on.
            startPosition = RenderGroup(ref slide, slideDetail, listElements, ref offsetVar);
        }
        return offsetVar;
    }

	/// <summary>
	/// Wraps a single element in a list for RenderGroup. A null element gives an empty list, so
	/// nothing is drawn and a new, unfilled position object is returned.
	/// </summary>
	protected CShapePosition10 Render(ref Slide slide, CAccessPlanSlideDetail10 slideDetail,
                object element, ref int offset) {
        List<object> listElements = new List<object>();
        if (element != null) {
            listElements.Add(element);
        }
        return RenderGroup(ref slide, slideDetail, listElements, ref offset);
    }

    /// <summary>
    /// Passes isInitStep as true, which turns on the one-time move of an overflowing group onto a
    /// new slide.
    /// </summary>
    protected CShapePosition10 RenderGroup(ref Slide slide, CAccessPlanSlideDetail10 slideDetail,
                List<object> list, ref int offset) {
        return RenderGroup(ref slide, slideDetail, list, ref offset, true);
    }

    /// <summary>
    /// Lays out the list top to bottom. After each element, retVal holds that element's X and
    /// bottom edge, and the next element is offset from it. With isInitStep true, a non-table
    /// overflow removes everything this call drew and starts again on a cloned content slide. The
    /// retry passes false, so a group is moved at most once.
    /// </summary>
    protected CShapePosition10 RenderGroup(ref Slide slide, CAccessPlanSlideDetail10 slideDetail,
                List<object> list, ref int offset, bool isInitStep) {
        CShapePosition10 retVal = new CShapePosition10();
        // isFirst is cleared after the first list entry even when that entry is null or skipped.
        // From then on, entries are positioned relative to retVal.
        bool isFirst = true;

        List<Shape> shapeList = new List<Shape>();
        bool needsNewSlide = false;
        int counter = 0;

        foreach (object listElement in list) {
            if (slide != null && listElement != null) {
                counter++;
                Shape shape = null;

                // Objects that are not shape templates get a default template, so the position and
                // size reads below still have values.
                CShapeTemplateBase10 template = new CShapeTemplateBase10();
                if (listElement is CShapeTemplateBase10) {
                    template = (CShapeTemplateBase10)listElement;
                }

                string styleName = CLibraryUtils.ForceString(template.StyleName);

                int positionX = 0;
                int positionY = 0;
                if (isFirst) {
                    // The first element is absolute. With ApplySlideOffset set, a content offset
                    // of (20,50) and a template position of (0,10), the element lands at (20,60).
                    positionX = ((template.ApplySlideOffset && ContentOffsetPosition != null ?
                    ContentOffsetPosition.X : 0) + template.Position.X);
                    positionY = ((template.ApplySlideOffset && ContentOffsetPosition != null ?
                        ContentOffsetPosition.Y : 0) + template.Position.Y);
                }
                else {
                    // Later elements are relative. If the previous element ended at X 20 and
                    // bottom 300, a template position of (0,10) places this one at (20,310).
                    positionX = retVal.X + template.Position.X;
                    positionY = retVal.Y + template.Position.Y;
                }

                int shapeWidth = template.Dimension.Width;
                int shapeHeight = template.Dimension.Height;
                CShapeRenderConfigBase10 renderConfig = new CShapeRenderConfigBase10();

                string sShapeType = CLibraryUtils.ForceString(template.ID);
                
                // A percentage in the range (0,1] replaces the fixed width and is rounded up. For
                // example, 0.9 of a 720 wide content area gives 648. Values outside that range
                // keep Dimension.Width.
                if (template.SlidePctWidth > 0.0f && template.SlidePctWidth <= 1.0f) {
                    shapeWidth = (int)Math.Ceiling(ContentSlideDimension.Width * template.SlidePctWidth);
                }

                if (template.SlidePctHeight > 0.0f && template.SlidePctHeight <= 1.0f) {
                    shapeHeight = (int)Math.Ceiling(ContentSlideDimension.Height * template.SlidePctHeight);
                }

                // An anchor shape that is found overrides both computed coordinates and places
                // this element directly below the anchor's left edge.
                if (CLibraryUtils.ForceString(template.AnchorShapeID)!="") {
                    Shape anchorShape = slide.FindShape(template.AnchorShapeID);
                    if (anchorShape != null) {
                        positionX = anchorShape.X;
                        positionY = anchorShape.Y + anchorShape.Height;
                    }
                }

                if (listElement is CTableTemplate10) {
                    CTableTemplate10 tp = (CTableTemplate10)listElement;
                    // A table template with no rows creates no shape, so shape stays null for this
                    // element.
                    if (tp.Rows != null && tp.Rows.Any()) {
                        int rowCount = tp.Rows.Count;
                        // The column count is the widest row, counting either of the row's two
                        // cell collections.
                        int colCount = tp.Rows.Max(o => Math.Max(o.CellList.Count, o.Cells.Count));

                        short? fontSize = null;
                        // A font size is used only when it is not Inherit and has an entry in
                        // LookupFontSize. tablefontSize copies it, so isSetSize is true exactly
                        // when a size was found.
                        if (template.FontSize != enCSlideTextFontSize10.Inherit &&
                            LookupFontSize.ContainsKey(template.FontSize)) {
                            fontSize = LookupFontSize[template.FontSize];
                        }
                        int? tablefontSize = fontSize;

                        bool isSetSize = (tablefontSize != null && fontSize != null);

                        bool hasSlideHeight = (ContentSlideDimension != null && ContentSlideDimension.Height > 0);
                        bool hasRowHeight = tp.RowHeight > 0;
                        int slideHeight = hasSlideHeight ? ContentSlideDimension.Height : -1;
                        int rowHeight = hasRowHeight ? tp.RowHeight : -1;

                        Table aspTableInstance = null;
                        int tblRow = 0;
                        bool isEvenRow = true;

                        // With a fixed row height the table starts with one row, and one more is
                        // added for each template row. This keeps a spare row at the bottom that
                        // is resized after the loop. Without a fixed height, all rows are created
                        // up front.
                        aspTableInstance = slide.Shapes.AddTable(positionX, positionY, shapeWidth, shapeHeight,
                            colCount, hasRowHeight ? 1 : rowCount, 0.0, Color.Black);
                        if (hasRowHeight) {
                            // With a fixed row height, ProcessElement sees the empty table before
                            // any rows are filled, using a fresh render config.
                            ProcessElement(aspTableInstance, slide, slideDetail, template, renderConfig);
                        }

                        tblRow = 0;
                        isEvenRow = true;

                        int rowIndex = 0;
                        foreach (CTableTemplateRow rowValues in tp.Rows) {
                            rowIndex++;
                            if (hasRowHeight)
                            {
                                aspTableInstance.AddRow();
                            }
                            Color bgColor = Color.Transparent;

                            // Data rows alternate between the cached even and odd colours,
                            // starting with even. Header and footer rows share the header colour.
                            // Because isEvenRow flips only on data rows, a header between data
                            // rows does not break the alternation.
                            switch (rowValues.RowType) {
                                case enCTableRowType.Data:
                                    bgColor = (Color)getCacheData("TableRowBackgroundColor" + (isEvenRow ? "Even" : "Odd"));

                                    break;
                                case enCTableRowType.Header:
                                case enCTableRowType.Footer:
                                    bgColor = (Color)getCacheData("TableHeaderBackgroundColor");
                                    break;
                                default:
                                    bgColor = Color.Transparent;
                                    break;
                            }

                            if (hasRowHeight) {
                                aspTableInstance.SetRowHeight(tblRow, rowHeight);
                            }

                            // Cells are written by column index into the current table row tblRow,
                            // which resets to 0 when the table continues on a new slide.
                            for (int colIndex = 0; colIndex < rowValues.Cells.Count; colIndex++) {
                                string cellValue = CLibraryUtils.ForceString(rowValues.Cells[colIndex]);
                                Cell cell = aspTableInstance.GetCell(colIndex, tblRow);

                                Paragraph firstPara = cell.TextFrame.Paragraphs[0];

                                // A value is split only on Environment.NewLine. Each extra line
                                // becomes a paragraph copied from the previous one, so its
                                // formatting carries over, and header lines are centred.
                                string[] cellValues = cellValue.Split(new string[] { Environment.NewLine }, StringSplitOptions.None);
                                for (int cvCtr = 0; cvCtr < cellValues.Length; cvCtr++) {
                                    if (cvCtr > 0) {
                                        firstPara = new Paragraph(firstPara);
                                        cell.TextFrame.Paragraphs.Add(firstPara);
                                    }
                                    if (rowValues.RowType == enCTableRowType.Header)
                                    {                                        
                                        firstPara.Alignment = TextAlignment.Center;
                                    }
                                    firstPara.Text = cellValues[cvCtr];
                                }
                                if (isSetSize) {
                                    setTextFrameFontSize(cell.TextFrame, template.FontSize);
                                }

                                cell.FillFormat.Type = FillType.Solid;
                                cell.FillFormat.ForeColor = bgColor;

                                // Header text colour is applied after the text is in place, so it
                                // reaches every paragraph and portion created by the split above.
                                if (rowValues.RowType == enCTableRowType.Header &&
                                    cell.TextFrame != null) {
                                    Color textColor = (Color)getCacheData("TableHeaderTextColor");
                                    foreach (Paragraph textPara in cell.TextFrame.Paragraphs) {
                                        foreach (Portion textPortion in textPara.Portions) {
                                            textPortion.FontColor = textColor;
                                        }
                                    }                                    
                                }

                                // The FitShapeToText setting chooses between growing the cell to
                                // its text and shrinking the text to fit the cell.
                                if (FitShapeToText) {
                                    cell.TextFrame.FitShapeToText = true;
                                }
                                else {
                                    cell.TextFrame.FitTextToShape();
                                }
                            }

                            if (rowValues.RowType == enCTableRowType.Data)
                                isEvenRow = !isEvenRow;

                            tblRow++;
                            if (hasRowHeight)
                            {
                                // Overflow is checked only with a fixed row height and a known
                                // slide height. Once the table is taller than the slide, the next
                                // row gets the fixed height. The table is cut when it is taller
                                // than the slide height minus 1.5 row heights; for example, with
                                // slide height 540 and row height 20, the limit is 510.
                                if (hasSlideHeight && aspTableInstance.Height > slideHeight)
                                {                                    
                                    aspTableInstance.SetRowHeight(tblRow, rowHeight);                                    
                                    if (aspTableInstance.Height > slideHeight - rowHeight * 1.5)
                                    {
                                        aspTableInstance.Height = shapeHeight;
                                        // A new slide is cloned only while template rows remain,
                                        // so the last row never leaves an empty continuation table
                                        // behind.
                                        if (rowIndex < rowCount)
                                        {
                                            slide = cloneTemplateSlide(enCSlideTemplateType10.Content, slide.SlidePosition, slideDetail, ref offset);
                                            positionX = ContentOffsetPosition != null ? ContentOffsetPosition.X : 0;
                                            positionY = ContentOffsetPosition != null ? ContentOffsetPosition.Y : 0;
                                            // For callback tables, ProcessElement gets the
                                            // finished table as a final step, together with the
                                            // newly cloned slide. The flag is then set back to
                                            // intermediate and the callback count goes up, so
                                            // later calls can tell continuation tables apart.
                                            if (tp.IsCallback)
                                            {
                                                renderConfig.IsIntermediateStep = false;
                                                ProcessElement(aspTableInstance, slide, slideDetail, template, renderConfig);
                                                renderConfig.IsIntermediateStep = true;
                                                renderConfig.CallbackCount += 1;
                                            }
                                            // The continuation table starts at the content offset
                                            // with one row of the fixed height. Filling restarts
                                            // at row 0, so the spare-row pattern carries on.
                                            aspTableInstance = slide.Shapes.AddTable(positionX, positionY, shapeWidth, shapeHeight,
                                                colCount, 1, 0.0, Color.Black);
                                            if (hasRowHeight)
                                            {
                                                ProcessElement(aspTableInstance, slide, slideDetail, template, renderConfig);
                                            }
                                            tblRow = 0;
                                            aspTableInstance.SetRowHeight(0, rowHeight);
                                        }
                                    }
                                }                                                                
                            }
                        }

                        if (rowCount > 0 && aspTableInstance.RowsNumber > rowCount)//the last one is the extra that had to be removed to make space
                        {
                            if (hasRowHeight)
                            {
                                //all rows had to have the same height
                                //set back to default
                                aspTableInstance.SetRowHeight(rowCount, (int)(rowHeight * 0.05));
                            }
                        }
                        // For a split table, the returned shape is the last continuation, so
                        // retVal and ProcessElement refer to the part on the final slide.
                        shape = aspTableInstance;
                    }
                }
                else if (listElement is CTextTemplate10) {
                    CTextTemplate10 tp = (CTextTemplate10)listElement;
                    // Text boxes have no outline, wrap, and are anchored to the top. The font size
                    // follows TextType: Heading is Large, Subheading is Medium, Footnote is
                    // ExtraSmall, and anything else is Normal.
                    shape = slide.Shapes.AddRectangle(positionX, positionY, shapeWidth, shapeHeight);
                    shape.AddTextFrame(tp.Text);
                    shape.TextFrame.WrapText = true;
                    shape.TextFrame.FitTextToShape();
                    shape.TextFrame.AnchorText = AnchorText.Top;
                    shape.LineFormat.ShowLines = false;
                    if (CLibraryUtils.ForceString(tp.TagAlternateText) != "") {
                        shape.AlternativeText = tp.TagAlternateText;
                    }
                    enCSlideTextFontSize10 fontSize = enCSlideTextFontSize10.Inherit;
                    switch (tp.TextType) {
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
                    setTextFrameFontSize(shape.TextFrame, fontSize);
                    setTextShapeStyle(shape, tp.TextType, tp);

                    // Bold is applied only to the first portion of the first paragraph, after
                    // checking that both exist.
                    if (tp.IsBold &&
                            shape.TextFrame.Paragraphs != null && shape.TextFrame.Paragraphs.Count > 0 &&
                            shape.TextFrame.Paragraphs[0].Portions != null &&
                            shape.TextFrame.Paragraphs[0].Portions.Count > 0) {
                        shape.TextFrame.Paragraphs[0].Portions[0].FontBold = true;
                    }

                    // The box grows to fit its text, so the shape height read later for retVal.Y
                    // matches the rendered text.
                    shape.TextFrame.FitShapeToText = true;
                }
                else if(listElement is CBulletListTemplate10) {
                    CBulletListTemplate10 tp = (CBulletListTemplate10)listElement;

                    // A non-empty header becomes its own bold rectangle. positionY moves down by
                    // its height, so the list is drawn beneath it.
                    if (CLibraryUtils.ForceString(tp.HeaderText) != "") {
                        shape = slide.Shapes.AddRectangle(positionX, positionY, shapeWidth, shapeHeight);
                        shape.AddTextFrame(tp.HeaderText);
                        shape.TextFrame.WrapText = true;
                        shape.TextFrame.FitTextToShape();
                        shape.TextFrame.AnchorText = AnchorText.Top;
                        shape.LineFormat.ShowLines = false;

                        setTextFrameFontSize(shape.TextFrame, tp.FontSize);

                        Portion textPortion = shape.TextFrame.Paragraphs[0].Portions[0];
                        textPortion.FontBold = true;

                        shape.TextFrame.FitShapeToText = true;

                        positionY += shape.Height;
                        shapeList.Add(shape);
                    }

                    if (tp.Lines != null && tp.Lines.Any()) {
                        if (shape != null) {
                            positionX = (shape.X);
                        }
                        // The list body is indented 0.5 cm from the header's X and narrowed by the
                        // same 0.5 cm, so its right edge stays aligned.
                        shape = slide.Shapes.AddRectangle(positionX + ConvertFromCM(0.5), positionY, shapeWidth - ConvertFromCM(0.5), shapeHeight);
                        shape.AddTextFrame("");
                        shape.TextFrame.WrapText = true;
                        shape.TextFrame.FitShapeToText = true;
                        shape.TextFrame.AnchorText = AnchorText.Top;
                        shape.LineFormat.ShowLines = false;

                        setTextFrameFontSize(shape.TextFrame, tp.FontSize);

                        bool isFirstLine = true;
                        // The first line reuses the paragraph created by AddTextFrame(""), and
                        // later lines are new paragraphs added to the frame. Each line has its
                        // line breaks flattened and a leading space added, and its bullet is a
                        // symbol or a number depending on IsSymbol.
                        foreach (string cLine in tp.Lines) {
                            Paragraph prgLine = null;
                            if (isFirstLine) {
                                prgLine = shape.TextFrame.Paragraphs[0];
                            }
                            else {
                                prgLine = new Paragraph();
                            }
                            prgLine.Text = " " + cleanUpText(cLine);
                            prgLine.HasBullet = true;
                            if (tp.IsSymbol) {
                                prgLine.BulletType = BulletType.Symbol;
                            }
                            else {
                                prgLine.BulletType = BulletType.Numbered;
                            }
                            setParagraphFontSize(prgLine, tp.FontSize);

                            if (!isFirstLine) {
                                shape.TextFrame.Paragraphs.Add(prgLine);
                            }
                            else {
                                isFirstLine = false;
                            }
                        }
                    }
                }
                else if (listElement is CImageTemplate10) {
                    CImageTemplate10 tp = (CImageTemplate10)listElement;
                    // A picture is added only when the path is non-empty and the file exists. Any
                    // exception while loading is caught, which leaves shape null and no picture on
                    // the slide.
                    if (CLibraryUtils.ForceString(tp.FilePath) != "" && File.Exists(tp.FilePath)) {
                        try {                            
                            Picture picture = new Picture(this.Presentation, tp.FilePath);
                            using (Bitmap bitInstance = new Bitmap (tp.FilePath)) {
                                int picId = Presentation.Pictures.Add(picture);
                                shape = slide.Shapes.AddPictureFrame(picId, positionX, positionY, shapeWidth, shapeHeight);
                                if (tp.ApplyFrameStyle) {
                                    shape.LineFormat.Style = LineStyle.Single;
                                    // The light frame option uses a 0.1 line width instead of 0.5.
                                    shape.LineFormat.Width = (tp.ToggleFrameStyleLight ? 0.1 : 0.5);
                                    shape.LineFormat.DashStyle = LineDashStyle.Solid;
                                    shape.LineFormat.ForeColor = Color.LightGray;
                                    shape.LineFormat.ShowLines = true;
                                }
                            }
                        }
                        catch (Exception) {
                        }
                    }
                }

                // retVal first takes the element's top-left corner. Below, its Y moves down by the
                // shape's height, so it marks the bottom edge used to place the next element.
                retVal.X = positionX;
                retVal.Y = positionY;

                // ProcessElement runs for every non-null element as a final step, even when no
                // shape was created, and the callback count goes up each time.
                renderConfig.IsIntermediateStep = false;
                ProcessElement(shape, slide, slideDetail, template, renderConfig);
                renderConfig.CallbackCount += 1;

                if (shape != null) {
                    retVal.Y = (retVal.Y + shape.Height);
                    shapeList.Add(shape);
                }

                // Only the first pass checks overflow, and only for non-table elements, because
                // tables handle their own splitting above. Once the running bottom passes the
                // content height, the loop stops.
                if (isInitStep && !(listElement is CTableTemplate10) &&
                        ContentSlideDimension != null && ContentSlideDimension.Height > 0) {

                    int contentSlideHeight = ContentSlideDimension.Height;
                    if (retVal.Y > contentSlideHeight) {
                        needsNewSlide = true;
                        break;
                    }
                }
            }
            isFirst = false;
        }

        // On overflow, every shape this call drew is removed. The first template is then reset to
        // the slide origin with the content offset, which changes the caller's template object.
        // The whole list is redrawn on a cloned content slide with isInitStep false, so the group
        // is moved at most once.
        if (needsNewSlide) {
            if (isInitStep) {
                for (int i = 0; i < shapeList.Count; i++) {
                    slide.Shapes.Remove(shapeList[i]);
                }
                if (list != null && list.Any()) {
                    object firstListElement = list.First();
                    if (firstListElement is CShapeTemplateBase10) {
                        CShapeTemplateBase10 tp = (CShapeTemplateBase10)firstListElement;
                        if (tp.Position == null) {
                            tp.Position = new CShapePosition10();
                        }

                        tp.Position.X = 0;
                        tp.Position.Y = 0;
                        tp.ApplySlideOffset = true;
                    }
                }
                slide = cloneTemplateSlide(enCSlideTemplateType10.Content, slide.SlidePosition, slideDetail, ref offset);
                retVal = RenderGroup(ref slide, slideDetail, list, ref offset, false);
            }
        }

        return retVal;
    }

    /// <summary>
    /// ForceString guards against null, and CRLF pairs are replaced before lone CR or LF. So
    /// "a\r\nb" becomes "a b" with one space, not two.
    /// </summary>
    protected string cleanUpText(string line) {
        line = CLibraryUtils.ForceString(line).Replace(Environment.NewLine, " ").Replace("\r", " ").Replace("\n", " ");
        return line;
    }

    /// <summary>
    /// Forwards to the three-argument overload with null for the template argument.
    /// </summary>
    protected virtual void setTextShapeStyle(Object target, enCTextTemplateType10 textType) {
        setTextShapeStyle(target, textType, null);
    }
}
