/*
 * Styles and post-processes shapes and tables of an Aspose.Slides presentation built from a
 * template. getCacheData is the shared source of colours and lookup tables, and it memoises each
 * key in LookupCache so service calls and dictionaries are built once per builder;
 * setTextShapeStyle and ProcessElement read their colours from it. Font sizes go from an enum
 * through LookupFontSize to every text portion of a frame or paragraph. ProcessElement receives
 * one shape at a time with the slide's section and the shape template's ID, and resizes columns,
 * merges header cells or rewrites placeholder text; for some tables it acts differently on
 * intermediate and final passes, as the render config signals. SetPresentationTemplate must run
 * first, since it applies the license, loads the template file and resets the per-presentation
 * state.
 */
using System;
using System.Collections.Generic;
using Welravia.Library.Utils;
using Aspose.Slides;

using Project10.Business.Entities;
using Project10.Service.Client;
using Welravia.Library.Service.Client;
using System.Drawing;
using Welravia.Library.Serialization;
using System.IO;
using Svg;
using System.Security.Cryptography;
using Newtonsoft.Json.Linq;
using HtmlAgilityPack;
using Welravia.Web.Utils;


public partial class CPresentationBuilder10
{
    /// <summary>
    /// Applies heading styling to a target whose type depends on textType: an Aspose Shape for
    /// Subheading and a table Cell for CellHeading; any other type, or a null target, leaves
    /// everything unchanged. Both styles fill with a two-stop gradient from the start colour at
    /// position 0 to the end colour at position 1, and recolour every text portion with
    /// TextHeadingColor.
    /// </summary>
    protected virtual void setTextShapeStyle(object target, enCTextTemplateType10 textType, CShapeTemplateBase10 shapeTemplate)
    {
        if (target != null)
        {
            if (textType == enCTextTemplateType10.Subheading)
            {
                // The cast throws if a Subheading target is not an Aspose Shape.
                Aspose.Slides.Shape holderShape = (Aspose.Slides.Shape)target;
                holderShape.FillFormat.Type = FillType.Gradient;
                holderShape.FillFormat.GradientColorType = Aspose.Slides.GradientColorType.TwoColor;
                var clrBlend = new System.Drawing.Drawing2D.ColorBlend(2);
                // A non-null template's StyleName is appended to the gradient keys, so
                // "InlineHeading" selects its own entry in getCacheData; an empty or null name
                // falls back to the plain keys.
                var styleName = shapeTemplate != null ? Welravia.Library.Utils.CLibraryUtils.ForceString(shapeTemplate.StyleName) : "";
                // The result is unboxed to Color, so the combined key must be one that
                // getCacheData builds a colour for; for any other suffix it returns null and the
                // unboxing throws.
                clrBlend.Colors[0] = (System.Drawing.Color)getCacheData("GradientStopHeadingStartColor" + styleName);
                clrBlend.Colors[1] = (System.Drawing.Color)getCacheData("GradientStopHeadingEndColor" + styleName);
                clrBlend.Positions[0] = 0f;
                clrBlend.Positions[1] = 1f;
                holderShape.FillFormat.GradientStops = clrBlend;
                // Only the subheading style adds a single silver outline; cell headings keep their
                // border.
                holderShape.LineFormat.Style = LineStyle.Single;
                holderShape.LineFormat.ForeColor = System.Drawing.Color.Silver;
                holderShape.LineFormat.ShowLines = true;
                if (holderShape.TextFrame.Paragraphs != null)
                {
                    // The heading colour is fetched once and shared by all portions of all
                    // paragraphs.
                    var clr = (System.Drawing.Color)getCacheData("TextHeadingColor");
                    foreach (Paragraph ph in holderShape.TextFrame.Paragraphs)
                    {
                        foreach (Portion ptn in ph.Portions)
                        {
                            ptn.FontColor = clr;
                        }
                    }
                }
            }
            else if (textType == enCTextTemplateType10.CellHeading)
            {
                // Cell headings ignore shapeTemplate and always use the unsuffixed gradient keys.
                Cell cell = (Cell)target;
                cell.FillFormat.Type = FillType.Gradient;
                cell.FillFormat.GradientColorType = Aspose.Slides.GradientColorType.TwoColor;
                var clrBlend = new System.Drawing.Drawing2D.ColorBlend(2);
                clrBlend.Colors[0] = (System.Drawing.Color)getCacheData("GradientStopHeadingStartColor");
                clrBlend.Colors[1] = (System.Drawing.Color)getCacheData("GradientStopHeadingEndColor");
                clrBlend.Positions[0] = 0f;
                clrBlend.Positions[1] = 1f;
                cell.FillFormat.GradientStops = clrBlend;
                if (cell.TextFrame.Paragraphs != null)
                {
                    var clr = (System.Drawing.Color)getCacheData("TextHeadingColor");
                    foreach (Paragraph ph in cell.TextFrame.Paragraphs)
                    {
                        foreach (Portion ptn in ph.Portions)
                        {
                            ptn.FontColor = clr;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns the size that LookupFontSize maps the enum value to, or null when the value has no
    /// entry, which lets callers skip resizing.
    /// </summary>
    protected Int16? getFontSizeMapping(enCSlideTextFontSize10 fontSize)
    {
        Int16? result = null;
        if (LookupFontSize.ContainsKey(fontSize))
        {
            result = LookupFontSize[fontSize];
        }

        return result;
    }

    /// <summary>
    /// Applies the mapped size paragraph by paragraph through setParagraphFontSize; a null frame is
    /// ignored.
    /// </summary>
    protected void setTextFrameFontSize(Aspose.Slides.TextFrame txtFrame, enCSlideTextFontSize10 fontSize)
    {
        var mapFontSize = getFontSizeMapping(fontSize);
        if (txtFrame != null)
        {
            foreach (Aspose.Slides.Paragraph ph in txtFrame.Paragraphs)
            {
                setParagraphFontSize(ph, fontSize);
            }
        }
    }

    /// <summary>
    /// Sets FontHeight on each portion of the paragraph; when fontSize has no mapping, the portions
    /// keep their current size.
    /// </summary>
    protected void setParagraphFontSize(Aspose.Slides.Paragraph paragraph, enCSlideTextFontSize10 fontSize)
    {
        if (paragraph != null)
        {
            var mapFontSize = getFontSizeMapping(fontSize);
            if (mapFontSize.HasValue && mapFontSize != null)
            {
                foreach (Aspose.Slides.Portion ptn in paragraph.Portions)
                {
                    ptn.FontHeight = mapFontSize.Value;
                }
            }
        }
    }

    /// <summary>
    /// Returns the value for key, building it on the first request; the result, including null for
    /// unknown keys, is stored in LookupCache, so later calls return it without rebuilding it or
    /// calling the service again. Callers cast the object to the type each key produces: a Color, a
    /// dictionary, or the currency service data.
    /// </summary>
    protected object getCacheData(string key)
    {
        object result = null;
        if (LookupCache.ContainsKey(key))
        {
            result = LookupCache[key];
        }
        else
        {
            CServiceResult svcRes = null;
            switch (key)
            {
                case "CurrencyList":
                    // This is the only key that reaches the service; its Data is cached as
                    // returned, so later service-side changes are not seen by this builder.
                    svcRes = this.ProjectService.CurrencyGetByForeignKey(enColCurrency10.CoreF, true, 0, 0);
                    result = svcRes.Data;
                    break;
                case "TableHeaderBackgroundColor":
                    result = Color.FromArgb(139, 220, 101);
                    break;
                case "TableRowBackgroundColorEven":
                    result = Color.FromArgb(238, 249, 234);
                    break;
                case "TableRowBackgroundColorOdd":
                    result = Color.FromArgb(218, 242, 211);
                    break;
                case "TableHeaderTextColor":
                    result = Color.White;
                    break;
                case "GradientStopHeadingStartColor":
                    result = Color.FromArgb(185, 234, 163);
                    break;
                case "GradientStopHeadingEndColor":
                    result = Color.FromArgb(232, 248, 224);
                    break;

                // Both inline-heading stops share one colour, so an InlineHeading subheading gets
                // a uniform fill even though a two-stop gradient is configured.
                case "GradientStopHeadingStartColorInlineHeading":
                case "GradientStopHeadingEndColorInlineHeading":
                    result = System.Drawing.ColorTranslator.FromHtml("#FDE8DE");
                    break;

                case "TextHeadingColor":
                    result = Color.FromArgb(71, 10, 104);
                    break;
                case "MonthLookup":
                    // Keys are Int16 month numbers from 1 to 12, so a lookup must use (Int16)1 for
                    // January; a plain int key would not match.
                    var lkUp3 = new Dictionary<Int16, string>();
                    var monthLookups = new string[] { "January", "February", "March", "April", "May", "June", "July", "August", "September", "October", "November", "December" };
                    for (int i = 0; i < monthLookups.Length; i++)
                    {
                        lkUp3.Add((Int16)(i + 1), monthLookups[i]);
                    }
                    result = lkUp3;
                    break;

                case "ProbabilityLookup":
                    // Keys 1 to 3 map to probability bands shown as text.
                    result = new Dictionary<int, string>() {
                        { 1, "Low (<30%)" },
                        { 2, "Moderate (30-70%)"},
                        { 3, "High (>70%)"}
                    };
                    break;
                
                case "MilestoneLookup":
                    result = new Dictionary<int, string>() {
                        { 1, "Critical Path - Yes" },
                        { 2, "Critical Path - No"}
                    };
                    break;
                case "EvidenceTypeColorLookup":
                    // Every value of enCEEvidenceType10 is present, each mapped to Transparent;
                    // ProcessElement fills roadmap token cells from this dictionary.
                    var evidenceColorLookup = new Dictionary<int, Color>();
                    foreach (int e in CUtils.GetEnumValues<enCEEvidenceType10>())
                    {
                        evidenceColorLookup.Add(e, Color.Transparent);
                    }

                    result = evidenceColorLookup;
                    break;

                case "PlanTreatmentTypeLookup":
                    result = new Dictionary<int, string>() {
                        { 1, "1st Line" },
                        { 2, "2nd Line"},
                        { 3, "3rd Line"},
                        { 4, "Restricted"}
                    };
                    break;
                default:
                    // Keys of the form PayerArchetypeColor_<id> resolve to one colour per id:
                    // "PayerArchetypeColor_2" gives the second colour, and an id outside 1 to 4
                    // gives Transparent.
                    if (key.StartsWith("PayerArchetypeColor_"))
                    {
                        var colorID = Welravia.Library.Utils.CLibraryUtils.ForceInt(key.Replace("PayerArchetypeColor_", ""), 0);
                        switch (colorID)
                        {
                            case 1:
                                result = Color.FromArgb(114, 181, 204);
                                break;
                            case 2:
                                result = Color.FromArgb(196, 42, 80);
                                break;
                            case 3:
                                result = Color.FromArgb(129, 184, 56);
                                break;
                            case 4:
                                result = Color.FromArgb(62, 93, 87);
                                break;
                            default:
                                result = Color.Transparent;
                                break;
                        }
                    }
                    else
                        result = null;
                    break;
            }

            // Stored after the switch so that every key, known or not, is cached once; assigning
            // through the indexer cannot raise a duplicate-key exception.
            LookupCache[key] = result;
        }

        return result;
    }

    /// <summary>
    /// Builds a section caption from DisplayName, or from Name when DisplayName is empty, with
    /// %%PRODUCT_NAME%% replaced by CompanyProductName; when isIncludeOrder is set, OrderText is
    /// prefixed with a space between. For OrderText "3" and DisplayName "Pricing" the result is "3
    /// Pricing"; a null section gives an empty string.
    /// </summary>
    private string getSectionDisplayText(CESection10 section, bool isIncludeOrder)
    {
        var strText = "";
        if (section != null)
        {
            strText = Welravia.Library.Utils.CLibraryUtils.ForceString(section.DisplayName);
            if (strText == "")
            {
                strText = Welravia.Library.Utils.CLibraryUtils.ForceString(section.Name);
            }

            // The replacement runs after the fallback so that a placeholder in Name is replaced
            // too; the order text is added afterwards and is not searched.
            strText = strText.Replace("%%PRODUCT_NAME%%", CompanyProductName);

            if (isIncludeOrder)
            {
                var orderText = Welravia.Library.Utils.CLibraryUtils.ForceString(section.OrderText);
                if (orderText != "")
                {
                    strText = orderText + " " + strText;
                }
            }
        }

        return strText;
    }

    /// <summary>
    /// Prepares the builder for a new template: drops any open presentation, loads filePath,
    /// replaces the template slide details, content dimension and offset with fresh objects, and
    /// clears the Other-column flag that the roadmap header layout in ProcessElement reads.
    /// </summary>
    public void SetPresentationTemplate(string filePath, string licenseFilePath)
    {
        ClosePresentation();
        //set the license first
        setLicense(licenseFilePath);
        // The license has already been applied at this point, so the presentation is opened under
        // it.
        Presentation = new Presentation(filePath);
        this.TemplateContentSlide = new CAccessPlanSlideDetail10();
        this.TemplateDividerSlide = new CAccessPlanSlideDetail10();
        this.TemplateTitleSlide = new CAccessPlanSlideDetail10();
        this.TemplateGanttSlide = new CAccessPlanSlideDetail10();
        this.TemplateGanttTimelineSlide = new CAccessPlanSlideDetail10();
        this.ContentSlideDimension = new CShapeDimension10();
        this.ContentOffsetPosition = new CShapePosition10();
        this.SectionRoadmapHasOtherColumnExport = false;
    }

    /// <summary>
    /// Converts centimetres to the integer units passed to SetColumnWidth and SetRowHeight,
    /// rounding up: 1 cm gives ceil(227.27) = 228, and 5 cm gives 1137.
    /// </summary>
    public static int ConvertFromCM(double value)
    {
        int result = 0;

        result = (int)Math.Ceiling(value / 0.0044);

        return result;
    }

    /// <summary>
    /// Scales a pixel count by the same round-up rule with a different divisor: 10 gives
    /// ceil(59.27) = 60, and 0 gives 0.
    /// </summary>
    public static int ConvertFromPixel(int value)
    {
        int result = 0;

        result = (int)Math.Ceiling(value / 0.168720379146919);

        return result;
    }

    /// <summary>
    /// Creates an Aspose.Slides License and applies the file at licenseFilePath; it runs before
    /// Presentation is created in SetPresentationTemplate.
    /// </summary>
    private void setLicense(string licenseFilePath)
    {
        //set the license
        License pptLicense = new License();
        pptLicense.SetLicense(licenseFilePath);
    }

    /// <summary>
    /// Only clears the Presentation reference; code that reads Presentation afterwards sees null.
    /// </summary>
    public void ClosePresentation()
    {
        if (Presentation != null)
        {
            Presentation = null;
        }
    }

    /// <summary>
    /// Post-processes one rendered shape, chosen by the slide's section and the template's ID
    /// string; a null shape, slide detail or template, an unlisted section, or a non-matching ID
    /// leaves the shape untouched. Table template IDs are cast to Table, so the shape for such an
    /// ID must be a table. Most cases set column widths as fractions of the table's current width,
    /// truncated to int, so the columns can sum to slightly less than the full width.
    /// </summary>
    public virtual void ProcessElement(Aspose.Slides.Shape shape, Aspose.Slides.Slide slide, CAccessPlanSlideDetail10 slideDetail, CShapeTemplateBase10 shapeTemplate, CShapeRenderConfigBase10 config)
    {
        if (shape != null && slideDetail != null && shapeTemplate != null)
        {
            var sectionID = slideDetail.SectionID;
            var templateID = Welravia.Library.Utils.CLibraryUtils.ForceString(shapeTemplate.ID);
            switch (sectionID)
            {
                case enCESection10.Data_SWOT:
                    if (templateID == "Tbl_SWOT")
                    {
                        Table tbl = (Table)shape;
                        var fullwidth = tbl.Width;
                        // For a width of 1000, this gives columns of 50 and 950.
                        tbl.SetColumnWidth(0, (int)(fullwidth * 0.05f));
                        tbl.SetColumnWidth(1, (int)(fullwidth * 0.95f));
                    }
                    break;

                case enCESection10.Data_UnmetNeedSummary:
                    if (templateID == "Tbl_ValueMsgUnmetNeedSummary")
                    {
                        Table tbl = (Table)shape;
                        var fullwidth = tbl.Width;
                        tbl.SetColumnWidth(0, (int)(fullwidth * 0.25f));
                        tbl.SetColumnWidth(1, (int)(fullwidth * 0.75f));
                        // Left-aligns only the first paragraph of the cell at column 0, row 0.
                        var para = tbl.GetCell(0, 0).TextFrame.Paragraphs[0];
                        para.Alignment = TextAlignment.Left;
                    }

                    break;

                case enCESection10.Data_ValueMessage:
                    if (templateID == "Tbl_ValueMessage")
                    {
                        Table tbl = (Table)shape;
                        // Merging runs only on the final pass, when a config is given, the step is
                        // not intermediate and CallbackCount is zero, so the cells are merged
                        // once.
                        if ((config != null) && (!config.IsIntermediateStep) && (config.CallbackCount == 0))
                        {
                            // tableMergeCell takes column then row for each corner, so this merges
                            // rows 0 and 1 of column 0; the next two calls do the same for columns
                            // 1 and 2.
                            tableMergeCell(ref tbl, 0, 0, 0, 1);// Region
                            tableMergeCell(ref tbl, 1, 0, 1, 1);// Abstract
                            tableMergeCell(ref tbl, 2, 0, 2, 1);// Competition                                                        
                            tableMergeCell(ref tbl, 3, 0, 4, 0);//benchmark
                            tableMergeCell(ref tbl, 4, 0, 5, 0);//Most Valuable                                                        

                            // Anchors are set after merging, so the text in the merged areas sits
                            // at the middle centre.
                            tbl.GetCell(0, 0).TextFrame.AnchorText = AnchorText.MiddleCentered;
                            tbl.GetCell(1, 0).TextFrame.AnchorText = AnchorText.MiddleCentered;
                            tbl.GetCell(2, 0).TextFrame.AnchorText = AnchorText.MiddleCentered;
                            tbl.GetCell(3, 0).TextFrame.AnchorText = AnchorText.MiddleCentered; 
                            tbl.GetCell(3, 1).TextFrame.AnchorText = AnchorText.MiddleCentered; 
                            tbl.GetCell(4, 1).TextFrame.AnchorText = AnchorText.MiddleCentered;
                            tbl.GetCell(5, 1).TextFrame.AnchorText = AnchorText.MiddleCentered;

                            // Row 1 height becomes ConvertFromCM(1), which is 228 units.
                            tbl.SetRowHeight(1, ConvertFromCM(1));

                        }
                    }

                    break;                   

                case enCESection10.Data_ClinicalSupportive:
                    if (templateID == "Tbl_References")
                    {
                        Table tbl = (Table)shape;
                        var fullwidth = tbl.Width;
                        tbl.SetColumnWidth(0, (int)(fullwidth * 0.1f));
                        tbl.SetColumnWidth(1, (int)(fullwidth * 0.9f));
                    }

                    break;
                case enCESection10.Data_StrategyEvidenceReferences:
                    if (templateID == "Tbl_Roadmap")
                    {
                        Table tbl = (Table)shape;
                        // The roadmap table is handled in two passes: without a config, or on an
                        // intermediate step, only the column widths are set. The else branch runs
                        // only with a non-null config, which its later CallbackCount check relies
                        // on.
                        if ((config == null) || (config.IsIntermediateStep))
                        {
                            var fullwidth = tbl.Width;
                            var cntCol = tbl.ColumnsNumber;
                            var accWidth = 0f;
                            var colProcessed = 0;
                            // Columns 0 and 1 take 19% and 16%, and the remaining 65% is split
                            // evenly over the other columns. With width 1000 and 7 columns this
                            // gives 190, 160, then roughly 130 for each of columns 2 to 6.
                            for (int col = 0; col < cntCol; col++)
                            {
                                int colWidth = 0;
                                if (col <= 1)
                                {
                                    float mltplr = 0;
                                    mltplr = col == 0 ? 0.19f : 0.16f;
                                    accWidth += mltplr;
                                    colWidth = (int)(fullwidth * mltplr);
                                    colProcessed++;
                                }
                                else
                                {
                                    colWidth = (int)(fullwidth * ((1 - accWidth) / (cntCol - colProcessed)));
                                }

                                tbl.SetColumnWidth(col, colWidth);

                            }
                        }
                        else
                        {
                            var cntRow = tbl.RowsNumber;
                            var cntCol = tbl.ColumnsNumber;
                            var evidenceColor = getCacheData("EvidenceTypeColorLookup") as Dictionary<int, Color>;
                            // Maps each ReferenceID to a label "Ref. n", where n is its 1-based
                            // position in PlanStrategyEvidenceReferences; a repeated ReferenceID
                            // keeps the label of its last position, and the position counter
                            // advances for every row.
                            var referenceList = new Dictionary<int, string>();

                            // get list of references and order
                            if (ExportItem.PlanStrategyEvidenceReferences != null)
                            {
                                var order = 0;
                                foreach (var row in ExportItem.PlanStrategyEvidenceReferences)
                                {
                                    string refText = string.Format("Ref. {0}", order + 1);
                                    if (referenceList.ContainsKey(row.ReferenceID))
                                    {
                                        referenceList[row.ReferenceID] = refText;
                                    }
                                    else
                                    {
                                        referenceList.Add(row.ReferenceID, refText);
                                    }

                                    order++;
                                }
                            }
                            
                            for (int row = 0; row < cntRow; row++)
                            {
                                // Only columns from 2 onward hold tokens; columns 0 and 1 are left
                                // as rendered.
                                for (int col = 2; col < cntCol; col++)
                                {
                                    var cell = tbl.GetCell(col, row);
                                    if (cell.TextFrame != null && cell.TextFrame.Text != null)
                                    {
                                        var cellText = cell.TextFrame.Text;
                                        // A token cell reads TOKEN|<evidence type>|<reference id>.
                                        // For "TOKEN|2|15", where reference 15 is the third row of
                                        // the list, the cell gets the colour for type 2 and its
                                        // text becomes "Ref. 3". A token without exactly three
                                        // parts keeps its fill and looks up reference 0, so its
                                        // text is cleared unless 0 is in referenceList.
                                        if (cellText.StartsWith("TOKEN|"))
                                        {
                                            var idArray = cellText.Split(new string[] { "|" }, StringSplitOptions.None);
                                            var referenceId = 0;
                                            if (idArray.Length == 3)
                                            {
                                                var evidenceTypeId = Welravia.Library.Utils.CLibraryUtils.ForceInt(idArray[1]);
                                                if (evidenceColor.ContainsKey(evidenceTypeId))
                                                {
                                                    cell.FillFormat.ForeColor = evidenceColor[evidenceTypeId];
                                                    cell.FillFormat.Type = FillType.Solid;
                                                }

                                                referenceId = Welravia.Library.Utils.CLibraryUtils.ForceInt(idArray[2]);
                                            }

                                            var text = "";
                                            if (referenceList.ContainsKey(referenceId))
                                            {
                                                text = referenceList[referenceId];
                                            }

                                            // The token text is replaced even when no label is
                                            // found, so an unknown reference leaves an empty cell
                                            // rather than the raw token.
                                            setTextFrame(cell.TextFrame, text, enCSlideTextFontSize10.ExtraSmall);
                                            
                                            if (cell.TextFrame != null && cell.TextFrame.Paragraphs != null && cell.TextFrame.Paragraphs.Count > 0)
                                            {
                                                cell.TextFrame.Paragraphs[0].Alignment = TextAlignment.Center;
                                            }
                                        }
                                    }
                                }
                            }

                            // Borders are set on the whole table before the last row is removed
                            // and before any merging.
                            tbl.SetBorders(0.5, System.Drawing.Color.Gray);

                            // remove empty last row
                            tbl.DeleteRow(tbl.RowsNumber - 1);
                            // Header fill and merging run only when CallbackCount is zero, while
                            // the deletion of the last row above runs on every final pass.
                            if (config.CallbackCount == 0)
                            {
                                var clrBkg = (System.Drawing.Color)getCacheData("TableHeaderBackgroundColor");
                                // Rows 0 and 1 form the two header rows; every cell in them gets
                                // the header background and zero left and right margins before
                                // merging.
                                for (int row = 0; row < 2; row++) // header row
                                {
                                    for (int col = 0; col < tbl.ColumnsNumber; col++)
                                    {
                                        var cell = tbl.GetCell(col, row);
                                        cell.FillFormat.Type = FillType.Solid;
                                        cell.FillFormat.ForeColor = clrBkg;
                                        cell.TextFrame.MarginLeft = cell.TextFrame.MarginRight = 0;
                                    }
                                }

                                // Merging columns 0 and 1 in row 0 and in row 1, then the two rows
                                // in column 0, leaves one 2x2 header block over the first two
                                // columns.
                                tableMergeCell(ref tbl, 0, 0, 1, 0);// Reference
                                tableMergeCell(ref tbl, 0, 1, 1, 1);// subcol
                                tableMergeCell(ref tbl, 0, 0, 0, 1);//Evidence

                                int mergeCellCount = 0;
                                var startMergeToken = 2;
                                // A missing market object is replaced by a new one, so
                                // HasCostEffectiveness then takes that type's default.
                                var phsMktAccess = ExportItem.PlanStrategyEvidenceMarket;
                                if (phsMktAccess == null)
                                {
                                    phsMktAccess = new CEAccessPlanStrategyEvidenceMarket10();
                                }

                                bool isHasCostEffectiveness = phsMktAccess.HasCostEffectiveness;


                                // Row 0 group headers are laid side by side from column 2, each
                                // starting where the previous span ended. With cost-effectiveness
                                // and no Other column, Clinical spans columns 2 to 4,
                                // Cost-effectiveness spans 5 to 8 and Budget Impact spans 9 to 10;
                                // with neither, the spans are 3, 2 and 2.
                                mergeCellCount = 3;
                                tableSetMergedCellText(ref tbl, startMergeToken, 0, mergeCellCount, "Clinical", enCSlideTextFontSize10.ExtraSmall);
                                startMergeToken = startMergeToken + mergeCellCount;

                                mergeCellCount = 2 * (isHasCostEffectiveness ? 2 : 1) + (SectionRoadmapHasOtherColumnExport ? 1 : 0);
                                tableSetMergedCellText(ref tbl, startMergeToken, 0, mergeCellCount, "Cost-effectiveness", enCSlideTextFontSize10.ExtraSmall);
                                startMergeToken = startMergeToken + mergeCellCount;
                                
                                mergeCellCount = 2;
                                tableSetMergedCellText(ref tbl, startMergeToken, 0, mergeCellCount, "Budget Impact", enCSlideTextFontSize10.ExtraSmall);

                                //second header
                                startMergeToken = 2;

                                // Row 1 restarts at column 2, and the three clinical subheaders
                                // take one column each, matching the Clinical span of 3.
                                var gstStringList = new List<string>();

                                gstStringList.Clear();
                                gstStringList.AddRange(new string[] { "A1C", "Noct Hypo", "Doc Symp Hypo" });

                                foreach (var mergeTxt in gstStringList)
                                {
                                    mergeCellCount = 1;
                                    tableSetMergedCellText(ref tbl, startMergeToken, 1, mergeCellCount, mergeTxt, enCSlideTextFontSize10.ExtraSmall);
                                    startMergeToken = startMergeToken + mergeCellCount;
                                }



                                gstStringList.Clear();
                                gstStringList.AddRange(new string[] { "Core Model", "Cost-Utility Model" });
                                if (SectionRoadmapHasOtherColumnExport)
                                {
                                    gstStringList.Add("Other");
                                }

                                // Each model subheader spans 2 columns when cost-effectiveness is
                                // present and 1 otherwise, and Other always spans 1, so their
                                // total equals the Cost-effectiveness span computed for row 0.
                                foreach (var mergeTxt in gstStringList)
                                {
                                    mergeCellCount = isHasCostEffectiveness ? 2 : 1;
                                    if (mergeTxt.Equals("Other"))
                                    {
                                        mergeCellCount = 1;
                                    }
                                    tableSetMergedCellText(ref tbl, startMergeToken, 1, mergeCellCount, mergeTxt, enCSlideTextFontSize10.ExtraSmall);
                                    startMergeToken = startMergeToken + mergeCellCount;
                                }

                                // startMergeToken now points at the first Budget Impact column, so
                                // this joins its two row-1 cells into one.
                                tableMergeCell(ref tbl, startMergeToken, 1, startMergeToken + 1, 1);// last 2 columns under Budget Impact has only one header

                            }

                            // Row 2, the first row below the headers, is set to extra small on
                            // every final pass, so the table needs at least three rows after the
                            // last one is deleted.
                            for (int col = 0; col < tbl.ColumnsNumber; col++)
                            {
                                var cell = tbl.GetCell(col, 2);
                                setTextFrameFontSize(cell.TextFrame, enCSlideTextFontSize10.ExtraSmall);

                            }
                        }
                    }
                    else if (templateID == "Tbl_StrategyEvidenceReferences")
                    {
                        Table tbl = (Table)shape;
                        var fullwidth = tbl.Width;
                        tbl.SetColumnWidth(0, (int)(fullwidth * 0.1f));
                        tbl.SetColumnWidth(1, (int)(fullwidth * 0.9f));
                        // Centres the first paragraph of column 0 in every row, header included.
                        for (int row = 0; row < tbl.RowsNumber; row++)
                        {
                            var txtFrame = tbl.GetCell(0, row).TextFrame;
                            if (txtFrame != null && txtFrame.Paragraphs != null && txtFrame.Paragraphs.Count > 0)
                            {
                                txtFrame.Paragraphs[0].Alignment = TextAlignment.Center;
                            }
                        }
                    }
                    break;

                case enCESection10.Data_StakeholderMilestones:
                    if (templateID == "Tbl_StakeholderMilestones")
                    {
                        Table tbl = (Table)shape;

                        var fullwidth = tbl.Width;
                        tbl.SetColumnWidth(0, (int)(fullwidth * 0.25f));
                        tbl.SetColumnWidth(1, (int)(fullwidth * 0.25f));
                        tbl.SetColumnWidth(2, (int)(fullwidth * 0.15f));
                        tbl.SetColumnWidth(3, (int)(fullwidth * 0.15f));
                        tbl.SetColumnWidth(4, (int)(fullwidth * 0.20f));
                    }
                    break;
                case enCESection10.Data_LocalMilestones:
                    if (templateID == "Tbl_LocalMilestones")
                    {
                        Table tbl = (Table)shape;

                        var fullwidth = tbl.Width;
                        tbl.SetColumnWidth(0, (int)(fullwidth * 0.65f));
                        tbl.SetColumnWidth(1, (int)(fullwidth * 0.15f));
                        tbl.SetColumnWidth(2, (int)(fullwidth * 0.20f));
                    }
                    break;
                case enCESection10.Data_PriceRbmTimeline:
                    if (templateID == "Tbl_PriceRbmTimeline")
                    {
                        Table tbl = (Table)shape;
                        var fullwidth = tbl.Width;
                        tbl.SetColumnWidth(0, (int)(fullwidth * 0.8f));
                        tbl.SetColumnWidth(1, (int)(fullwidth * 0.2f));
                    }
                    else if (templateID == "Tbl_PriceRbmMilestones")
                    {
                        Table tbl = (Table)shape;
                        var fullwidth = tbl.Width;
                        tbl.SetColumnWidth(0, (int)(fullwidth * 0.50f));
                        tbl.SetColumnWidth(1, (int)(fullwidth * 0.15f));
                        tbl.SetColumnWidth(2, (int)(fullwidth * 0.15f));
                        tbl.SetColumnWidth(3, (int)(fullwidth * 0.20f));
                    }
                    break;
                case enCESection10.Data_CostAllCost:
                    if (templateID == "TblCost")
                    {
                        Table tbl = (Table)shape;
                        // Fixed widths that do not depend on the table's width: 10 cm becomes 2273
                        // units and 5 cm becomes 1137.
                        tbl.SetColumnWidth(0, ConvertFromCM(10));
                        tbl.SetColumnWidth(1, ConvertFromCM(5));
                        tbl.SetColumnWidth(2, ConvertFromCM(5));
                    }
                    else if (templateID == "TxtHealthcareCharacteristic")
                    {
                        var txtFrame = shape.TextFrame;
                        var strHtmlText = CLibraryUtils.ForceString(txtFrame.Text);
                        // The frame's text is read as HTML and split by convertHtmlToBulletList
                        // into items, which then replace it.
                        var aryChracteristic = convertHtmlToBulletList(txtFrame.Text);

                        // replace the placeholder with list
                        txtFrame.Text = "";
                        foreach (var chr in aryChracteristic)
                        {
                            // Each item becomes its own symbol-bulleted, left-aligned paragraph,
                            // with a space before the text.
                            var ph = new Paragraph();
                            ph.HasBullet = true;
                            ph.BulletType = BulletType.Symbol;
                            ph.Text = " " + chr;
                            txtFrame.Paragraphs.Add(ph);
                            ph.Alignment  = TextAlignment.Left;
                        }

                        // Size is applied after all paragraphs are added, so every bullet gets the
                        // Normal mapping.
                        setTextFrameFontSize(txtFrame, enCSlideTextFontSize10.Normal);
                    }
                    break;
                case enCESection10.Data_MarketAccessStrategy:
                    if (templateID == "TblMarketAccessStrategy")
                    {
                        Table tbl = (Table)shape;

                        var fullwidth = tbl.Width;
                        tbl.SetColumnWidth(0, (int)(fullwidth * 0.05f));
                        tbl.SetColumnWidth(1, (int)(fullwidth * 0.35f));
                        tbl.SetColumnWidth(2, (int)(fullwidth * 0.30f));
                        tbl.SetColumnWidth(3, (int)(fullwidth * 0.30f));
                    }
                    break;
                
                case enCESection10.Guidance_EvidenceGuidance:
                    if (templateID == "Tbl_Guidance")
                    {
                        Table tbl = (Table)shape;
                        var fullwidth = tbl.Width;
                        tbl.SetColumnWidth(0, (int)(fullwidth * 0.8f));
                        tbl.SetColumnWidth(1, (int)(fullwidth * 0.2f));
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Merges the range from the first cell to the second, each given as column then row, the order
    /// every GetCell call here uses.
    /// </summary>
    protected void tableMergeCell(ref Table tbl, int colIndex1, int rowIndex1, int colIndex2, int rowIndex2)
    {
        tbl.MergeCells(tbl.GetCell(colIndex1, rowIndex1), tbl.GetCell(colIndex2, rowIndex2));
    }

    /// <summary>
    /// Overload that uses the Small font size; the header calls in ProcessElement pass ExtraSmall
    /// explicitly instead.
    /// </summary>
    protected void tableSetMergedCellText(ref Table tbl, int colIndex, int rowIndex, int mergeCellCount, string text)
    {
        tableSetMergedCellText(ref tbl, colIndex, rowIndex, mergeCellCount, text, enCSlideTextFontSize10.Small);
    }
}
