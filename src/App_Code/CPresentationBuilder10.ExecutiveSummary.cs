/*
 * Fills the executive-summary table of one slide from the plan data on ExportItem.
 * populate_ExecutiveSummary first maps every cell whose text is a %%TOKEN_...%% placeholder to its
 * Cell, blanking the placeholder as it goes, then runs four passes that write into those cells.
 * The passes cover, in order, pricing and reimbursement, the SWOT overview, the ambition and
 * strategy, and the action list. The configureCustomBulletList overloads build header-plus-bullet
 * paragraphs inside a cell and can either replace what the cell holds or add after it.
 * setTextFrame and setShapeCellHeading handle plain text and heading styling.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Web;
using System.Xml.Xsl;

using Aspose.Slides;
using Welravia.Library.Utils;
using Project10.Business.Entities;
using Project969.Business.Entities;
using Project1010.Business.Entities;

using CE = Project10.Business.Entities;

using BI;
using Welravia.Web.Utils;


public partial class CPresentationBuilder10
{
    #region Methods to populate executive summary
    /// <summary>
    /// Writes every section of the summary into the cells of the %%TABLE_SUMMARY%% table and
    /// returns rtn, which nothing here changes from 0. Each body cell is looked up directly by
    /// token, so the template must contain TOKEN_1 to TOKEN_15 for any section that is reached, or
    /// the dictionary indexer throws KeyNotFoundException.
    /// </summary>
    private int populate_ExecutiveSummary(Slide slide, CE.CESection10 section, CAccessPlanSlideDetail10 slideDetail)
    {
        int rtn = 0;
        Table tbl = slide.FindShape("%%TABLE_SUMMARY%%") as Table;
        CEAccessPlanMarketAccessOverview10[] objsOverviews = ExportItem.MarketAccessOverviews;
        CEAccessPlanStrategy10[] objsStrategies = ExportItem.PlanStrategiesSummary;
        CEAccessPlanActionMilestone10[] objsActions = ExportItem.PlanActionMilestonesSummary;
        CEAccessPlanPriceRbmAccess10[] objsPriceRbms = ExportItem.PlanPriceRbmsSummary;
        CEAccessPlanValueMessage10[] objsValueMessages = ExportItem.PlanValueMessagesSummary;
        CEAccessPlanUnmetNeed10[] objsUnmetNeeds = ExportItem.PlanUnmetNeedsSummary;
        var objAccessAmbition = ExportItem.AmbitionAccess;
        var objAmbitionPrice = ExportItem.AmbitionPrice;

        // Index k of this array is the heading for pass k of the loop below and fills
        // %%TOKEN_HEADING_{k+1}%%. The switch cases use the same order.
        string[] cellHeadings = new string[] {
            "Current Lantus / Basal Insulin Market Access and Pricing",
            CompanyProductName + " SWOT Summary",
            "MA Ambition",
            "Top 3 MA Action Plan for " + CompanyProductName + " & Lantus"
        };

        // overviews
        #region overviews
        if (objsOverviews == null) objsOverviews = new CEAccessPlanMarketAccessOverview10[] { };
        // A null collection from ExportItem becomes an empty array, and a null ambition object
        // becomes a new one. Later loops can then run zero times, and property reads see default
        // values instead of failing.
        if (objsStrategies == null) objsStrategies = new CEAccessPlanStrategy10[] { };
        if (objsActions == null) objsActions = new CEAccessPlanActionMilestone10[] { };
        if (objsPriceRbms == null) objsPriceRbms = new CEAccessPlanPriceRbmAccess10[] { };
        if (objsValueMessages == null) objsValueMessages = new CEAccessPlanValueMessage10[] { };
        if (objsUnmetNeeds == null) objsUnmetNeeds = new CEAccessPlanUnmetNeed10[] { };
        if (objAccessAmbition == null) objAccessAmbition = new CEAccessPlanAmbitionAccess10();
        if (objAmbitionPrice == null) objAmbitionPrice = new CEAccessPlanAmbitionPrice10();

        List<object> bulletLines = null;
        CTextTemplate10 textTemplate = null;

        Cell cell = null;
        CBulletListTemplate10 bulletTemplate = null;

        // This must run before any cell is written, because it also clears the placeholder text
        // that identifies each cell.
        Dictionary<string, Cell> cellsTokens = this.getTableCellTokens(tbl);
        // Runs four passes, one per heading and switch case. Each pass writes its own heading cell
        // and body cells.
        for (int itemIndex = 0; itemIndex < 4; itemIndex++)
        {
            bulletLines = new List<object>();
            // get a text object from each overview type

            textTemplate = new CTextTemplate10(cellHeadings[itemIndex])
            {
                TextType = enCTextTemplateType10.Subheading
            };


            // Only textTemplate.Text is read below. The box ratio and slide offset settings have
            // no effect on the table cell.
            textTemplate.SetBoxRatio(0.9f, 0.1f);
            textTemplate.ApplySlideOffset = true;

            string tokenHeading = string.Format("%%TOKEN_HEADING_{0}%%", (itemIndex + 1));
            // Heading tokens are optional, so a template without one just skips the heading. Body
            // tokens are not checked this way.
            if (cellsTokens.ContainsKey(tokenHeading))
            {
                cell = cellsTokens[tokenHeading];
                this.setTextFrame(cell.TextFrame, textTemplate.Text, enCSlideTextFontSize10.ExtraSmall);
                this.setShapeCellHeading(cell);
            }
            switch (itemIndex)
            {
                case 0: // Market Evidence
                    // insert per detail
                    int iPriceRbmsCount = objsPriceRbms.Length;
                    // Each price row adds a product label to the top row of the section. The first
                    // row goes to TOKEN_1 and every later row goes to TOKEN_2.
                    for (int i = 0; i < iPriceRbmsCount; i++)
                    {
                        var objPriceRbm = objsPriceRbms[i];
                        string txtPriceRbm = "";
                        string txtAccessCond = CLibraryUtils.ForceString(objPriceRbm.CommercialCondition);
                        // Custom products are labelled by their free-text name, and others by
                        // ProductIDName. A non-empty CommercialCondition adds a trailing asterisk,
                        // so "Product A" with a condition shows as "Product A*".
                        if (objPriceRbm.IsCustomProduct)
                        {
                            txtPriceRbm = CLibraryUtils.ForceString(objPriceRbm.CustomProductName);
                        }
                        else
                        {
                            txtPriceRbm = CLibraryUtils.ForceString(objPriceRbm.ProductIDName);
                        }
                        if (txtAccessCond != "")
                        {
                            txtPriceRbm = txtPriceRbm + "*";
                        }
                        cell = cellsTokens[string.Format("%%TOKEN_{0}%%", (i == 0 ? 1 : 2))];
                        cell.TextFrame.Text = txtPriceRbm;
                        cell.TextFrame.Paragraphs[0].Alignment = TextAlignment.Center;
                        this.setTextFrameFontSize(cell.TextFrame, enCSlideTextFontSize10.ExtraSmall);
                    }

                    string[] priceHeadings = new string[] { "Ex-factory Price", "Net Price", "Access Conditions", "% Reimbursed" };
                    // Each field is paired with a base token, and the row index is added to it.
                    // With two rows, ex-factory uses tokens 3 and 4, net price 5 and 6, access
                    // conditions 7 and 8, and % reimbursed 9 and 10. For example, net price for
                    // row j=1 goes to TOKEN_6.
                    for (int i = 0; i < priceHeadings.Length; i++)
                    {
                        for (int j = 0; j < iPriceRbmsCount; j++)
                        {
                            CEAccessPlanPriceRbmAccess10 objPriceRbm = objsPriceRbms[j];
                            string txtHeadVal = "";
                            int iTokenHeading = -1;
                            if (i == 0) // ex-factory
                            {
                                txtHeadVal = FormatCurrency(objPriceRbm.ExFactoryPrice, UserLocalization);
                                iTokenHeading = 3;
                            }
                            else if (i == 1)// net price
                            {
                                txtHeadVal = FormatCurrency(objPriceRbm.NetPrice, UserLocalization);
                                iTokenHeading = 5;
                            }
                            else if (i == 2)// access condition
                            {
                                txtHeadVal = objPriceRbm.AccessCondition;
                                iTokenHeading = 7;
                            }
                            else if (i == 3) // % reimbursed
                            {
                                txtHeadVal = FormatPercentage(objPriceRbm.PctReimbursed, UserLocalization);
                                iTokenHeading = 9;
                            }
                            cell = cellsTokens[string.Format("%%TOKEN_{0}%%", (iTokenHeading + j))];
                            cell.TextFrame.Text = CLibraryUtils.ForceString(txtHeadVal);
                            this.setTextFrameFontSize(cell.TextFrame, enCSlideTextFontSize10.ExtraSmall);
                            // FitTextToShape runs on every value cell, so long access-condition
                            // text is fitted to its own cell.
                            cell.TextFrame.FitTextToShape();
                        }
                    }

                    // Takes the first value message flagged IncludeInSummary. If none is flagged,
                    // it falls back to a new empty object, and TOKEN_11 gets whatever ForceString
                    // makes of its unset Name.
                    CEAccessPlanValueMessage10 objValueMessage = new CEAccessPlanValueMessage10();
                    foreach (CEAccessPlanValueMessage10 item in objsValueMessages)
                    {
                        if (item.IncludeInSummary)
                        {
                            objValueMessage = item;
                            break;
                        }
                    }
                    cell = cellsTokens["%%TOKEN_11%%"];
                    cell.TextFrame.Text = CLibraryUtils.ForceString(objValueMessage.Name);
                    this.setTextFrameFontSize(cell.TextFrame, enCSlideTextFontSize10.ExtraSmall);

                    CBulletListTemplate10 bulletTemp = new CBulletListTemplate10();
                    // Only unmet needs that are flagged for the summary and have a type ID become
                    // bullets. Known types get a fixed sentence and the Other type uses the item's
                    // own Name. An ID that matches no case still adds a bullet, with empty text.
                    foreach (var item in objsUnmetNeeds)
                    {
                        if (item.IncludeInSummary && item.UnmetNeedTypeID != null)
                        {
                            if (item.UnmetNeedTypeID != null)
                            {
                                string itemLine = "";
                                switch (item.UnmetNeedTypeID ?? -1)
                                {
                                    case (int)enCEAccessPlanUnmetNeedType10.PctPatientsNotAtA1CTarget:
                                        itemLine = "% of patients not at target A1C";
                                        break;
                                    case (int)enCEAccessPlanUnmetNeedType10.PctPatientsSevereHypoCount:
                                        itemLine = "% of patients with severe hypoglycemia";
                                        break;
                                    case (int)enCEAccessPlanUnmetNeedType10.PctPatientsSymptomaticHypoCount:
                                        itemLine = "% of patients with documented or symptomatic hypoglycemia";
                                        break;
                                    case (int)enCEAccessPlanUnmetNeedType10.PctPatientsNocturnalHypoAnyCnt:
                                        itemLine = "% of patients with nocturnal hypoglycemia";
                                        break;
                                    case (int)enCEAccessPlanUnmetNeedType10.PctPatientsNonSevereHypoCount:
                                        itemLine = "% of patients with non-severe hypoglycemia";
                                        break;
                                    case (int)enCEAccessPlanUnmetNeedType10.PctPatientsDropoutAfterFirstYear:
                                        itemLine = "% of patients who drop out from basal insulin treatment after first year";
                                        break;
                                    case (int)enCEAccessPlanUnmetNeedType10.Other:
                                        itemLine = CLibraryUtils.ForceString(item.Name);
                                        break;
                                }
                                bulletTemp.AddBullet(itemLine);
                            }
                        }
                    }
                    cell = cellsTokens["%%TOKEN_12%%"];
                    // With the two-argument overload, TOKEN_12 is cleared first and gets symbol
                    // bullets.
                    this.configureCustomBulletList(bulletTemp, cell);
                    this.setTextFrameFontSize(cell.TextFrame, enCSlideTextFontSize10.ExtraSmall);
                    break;
                case 1: // SWOT
                    {
                        var arrCategories = new List<CSectionDataItemBase10<enCEOverviewCategory10>>();
                        arrCategories.Add(new CSectionDataItemBase10<enCEOverviewCategory10>(enCEOverviewCategory10.Strength, "Strengths"));
                        arrCategories.Add(new CSectionDataItemBase10<enCEOverviewCategory10>(enCEOverviewCategory10.Weakness, "Weaknesses"));
                        arrCategories.Add(new CSectionDataItemBase10<enCEOverviewCategory10>(enCEOverviewCategory10.Opportunity, "Opportunities"));
                        arrCategories.Add(new CSectionDataItemBase10<enCEOverviewCategory10>(enCEOverviewCategory10.Threat, "Threats"));

                        // All four SWOT categories go into the single TOKEN_13 cell, each as its
                        // own headed list.
                        cell = cellsTokens["%%TOKEN_13%%"];
                        bool firstIteration = true;
                        foreach (CSectionDataItemBase10<enCEOverviewCategory10> _overviewOption in arrCategories)
                        {
                            bulletTemplate = new CBulletListTemplate10(_overviewOption.Text)
                            {
                                IsSymbol = false
                            };
                            // An overview is listed under the category whose enum value equals its
                            // OverviewCategoryID. Overviews with other IDs appear in no list.
                            IEnumerable<CEAccessPlanMarketAccessOverview10> selectedOverviews = objsOverviews.Where(o => o.OverviewCategoryID == ((int)_overviewOption.ID));
                            foreach(CEAccessPlanMarketAccessOverview10 overviewItem in selectedOverviews)
                            {
                                bulletTemplate.AddBullet(CLibraryUtils.ForceString(overviewItem.Name));
                            }
                            // The first category replaces the cell content and later ones are
                            // added after it with a blank separating line. isSymbol is false, so
                            // these lists use numbered bullets.
                            this.configureCustomBulletList(bulletTemplate, cell, false, !firstIteration);
                            firstIteration = false;
                        }
                        this.setTextFrameFontSize(cell.TextFrame, enCSlideTextFontSize10.ExtraSmall);
                    }
                    break;
                
                case 2: // Strategy

                    bulletTemplate = null;
                    cell = cellsTokens["%%TOKEN_14%%"];

                    // bullet: ambition:
                    bulletTemplate = new CBulletListTemplate10("Ambition");
                    // ambition-T1DM vs T2DM logic
                    if ((objAccessAmbition.PlanAccessAmbitionTypeIDT1DM ?? 0) != (objAccessAmbition.PlanAccessAmbitionTypeIDT2DM ?? 0))
                    {
                        // A null ambition ID counts as 0. If the T1DM and T2DM IDs differ, each
                        // gets its own bullet. If they are equal and non-zero, one combined bullet
                        // is written. If both are 0 or null, the Ambition header has no bullets.
                        bulletTemplate.AddBullet("T1DM: " + this.getAmbitionTypeShortText(objAccessAmbition.PlanAccessAmbitionTypeIDT1DM ?? 0));
                        bulletTemplate.AddBullet("Type 2: " + this.getAmbitionTypeShortText(objAccessAmbition.PlanAccessAmbitionTypeIDT2DM ?? 0));
                    }
                    else if ((objAccessAmbition.PlanAccessAmbitionTypeIDT1DM ?? 0) == (objAccessAmbition.PlanAccessAmbitionTypeIDT2DM ?? 0)
                        && (objAccessAmbition.PlanAccessAmbitionTypeIDT1DM ?? 0) != 0)
                    {
                        bulletTemplate.AddBullet(this.getAmbitionTypeShortText(objAccessAmbition.PlanAccessAmbitionTypeIDT1DM) + " T1DM and Type 2");
                    }

                    // %%DISCOUNT%% appears twice in this line, and the single value added below
                    // fills both places. A null price or net price is shown as 0.
                    var lineFormat = "PTW is %%PRICE%% EURO (%%DISCOUNT%% discount to Lantus) Net is %%NET_PRICE%% EURO (%%DISCOUNT%% discount to Lantus)";
                    var lineFormatDict = new NameValueCollection();
                    decimal? itemValue = 0;

                    itemValue = (objAmbitionPrice.Price ?? 0);
                    lineFormatDict.Add("%%PRICE%%", FormatCurrency(itemValue, UserLocalization));
                    itemValue = (objAmbitionPrice.NetPrice ?? 0);
                    lineFormatDict.Add("%%NET_PRICE%%", FormatCurrency(itemValue, UserLocalization));
                    double itemDouble = 0;
                    // The discount is ProjectedDiscount only when IsProductAvailableLaunch is set.
                    // Otherwise it stays 0, which is also what a null ProjectedDiscount gives.
                    if (objAmbitionPrice.IsProductAvailableLaunch)
                    {
                        if (objAmbitionPrice.ProjectedDiscount != null)
                        {
                            itemDouble = (double)(objAmbitionPrice.ProjectedDiscount ?? 0);
                        }
                    }
                    lineFormatDict.Add("%%DISCOUNT%%", FormatPercentage(itemDouble, UserLocalization));

                    bulletTemplate.AddBullet(CUtils.ReplaceToks(lineFormat, lineFormatDict));

                    if (objAmbitionPrice.IsProductAvailableLaunch)
                    {
                        bulletTemplate.AddBullet("Biosimilar in market at time of " + this.CompanyProductName + " Launch");
                    }
                    // The Ambition list replaces whatever TOKEN_14 held. The Strategy list below
                    // is then added after it with symbol bullets.
                    this.configureCustomBulletList(bulletTemplate, cell);

                    // bullet: Strategy
                    bulletTemplate = new CBulletListTemplate10("Strategy");
                    // strategies (objsStrategies)
                    foreach (var item in objsStrategies)
                    {
                        if (item.IncludeInSummary)
                        {
                            // Only strategies flagged IncludeInSummary are listed, each by its
                            // Issues text.
                            bulletTemplate.AddBullet(CLibraryUtils.ForceString(item.Issues));
                        }
                    }
                    this.configureCustomBulletList(bulletTemplate, cell, true, true);
                    break;
                case 3: // Top 3 MA
                    CBulletListTemplate10 bTemp = new CBulletListTemplate10();
                    // Every action milestone becomes a bullet in TOKEN_15, in array order. No
                    // summary flag or count limit is applied here.
                    foreach (var item in objsActions)
                    {
                        bTemp.AddBullet(CLibraryUtils.ForceString(item.Objective));
                    }
                    cell = cellsTokens["%%TOKEN_15%%"];
                    this.configureCustomBulletList(bTemp, cell);
                    break;
            }
        }
        #endregion
        return rtn;
    }
    #endregion

    /// <summary>
    /// Defaults to symbol bullets and replaces the cell content.
    /// </summary>
    protected void configureCustomBulletList(CBulletListTemplate10 _bulletListOverview, Cell _cell)
    {
        this.configureCustomBulletList(_bulletListOverview, _cell, true, false);
    }
    /// <summary>
    /// Chooses the bullet style and still replaces the cell content.
    /// </summary>
    protected void configureCustomBulletList(CBulletListTemplate10 _bulletListOverview, Cell _cell, bool isSymbol)
    {
        this.configureCustomBulletList(_bulletListOverview, _cell, isSymbol, false);
    }
    /// <summary>
    /// Writes an optional bold header and one bullet paragraph per line into _cell. isAppend false
    /// clears every paragraph first, while true keeps the existing ones and adds a blank paragraph
    /// as a separator. isSymbol picks symbol or numbered bullets.
    /// </summary>
    protected void configureCustomBulletList(CBulletListTemplate10 _bulletListOverview, Cell _cell, bool isSymbol, bool isAppend)
    {
        // configure paragraph header if present
        Paragraph paraHeader = new Paragraph();

        string paraText = CLibraryUtils.ForceString(_bulletListOverview.HeaderText);
        if (isAppend)
        {
            paraHeader.Text = paraText;
            paraHeader.Portions[0].FontBold = true;
        }
        else // overwrite
        {
            _cell.TextFrame.Paragraphs.Clear();
            paraHeader.Text = paraText;
            paraHeader.Portions[0].FontBold = true;
        }

        // add new line
        if (isAppend)
        {
            // This separator is added even when the header is empty, so appended lists are always
            // set apart from earlier content.
            _cell.TextFrame.Paragraphs.Add(new Paragraph() { Text = "" });
        }
        // An empty or null HeaderText adds no header paragraph, because ForceString turns null
        // into the value compared here.
        if (paraText != "")
        {
            _cell.TextFrame.Paragraphs.Add(paraHeader);
        }

        bool isSomething = false;
        Paragraph paraLine;
        foreach (string itemLine in _bulletListOverview.Lines)
        {
            paraLine = new Paragraph();
            paraLine.HasBullet = true;
            paraLine.BulletType = isSymbol ? BulletType.Symbol : BulletType.Numbered;
            // Embedded line breaks become spaces, so each item stays a single bullet paragraph.
            paraLine.Text = itemLine.Replace(System.Environment.NewLine, " ");
            _cell.TextFrame.Paragraphs.Add(paraLine);
            isSomething = true;
        }
        // After Clear with no lines, one empty paragraph is added so the cell still has a
        // paragraph. Appending nothing leaves the earlier content unchanged.
        if (!isSomething && !isAppend)
        {
            _cell.TextFrame.Paragraphs.Add(new Paragraph() { Text = "" });
        }
        // Font size and fitting apply to the whole frame, including content added by earlier calls
        // in append mode.
        this.setTextFrameFontSize(_cell.TextFrame, enCSlideTextFontSize10.ExtraSmall);
        _cell.TextFrame.FitTextToShape();
    }
    /// <summary>
    /// Sets text without changing the font size.
    /// </summary>
    protected void setTextFrame(TextFrame txtFrame, string text)
    {
        this.setTextFrame(txtFrame, text, null);
    }
    protected void setTextFrame(TextFrame txtFrame, string text, enCSlideTextFontSize10? fontSize)
    {
        this.setTextFrame(txtFrame, text, fontSize, false);
    }
    /// <summary>
    /// A frame with exactly one paragraph is updated in place, which keeps that paragraph's
    /// formatting. With usePortion, only the first portion is written, which also keeps the
    /// portion's formatting. Frames with zero or several paragraphs have their whole Text replaced.
    /// A null frame is ignored, and a null fontSize leaves the size as it is.
    /// </summary>
    protected void setTextFrame(TextFrame txtFrame, string text, enCSlideTextFontSize10? fontSize, bool usePortion)
    {
        text = CLibraryUtils.ForceString(text);
        if (txtFrame != null)
        {
            if (txtFrame.Paragraphs.Count == 1)
            {
                Paragraph para = txtFrame.Paragraphs[0];
                if (usePortion && para.Portions != null && para.Portions.Count > 0)
                {
                    para.Portions[0].Text = text;
                }
                else
                {
                    para.Text = text;
                }
            }
            else
            {
                txtFrame.Text = text;
            }
            if (fontSize != null)
            {
                setTextFrameFontSize(txtFrame, (enCSlideTextFontSize10)fontSize);
            }
        }
    }
    /// <summary>
    /// Applies the CellHeading style and then makes every portion of every paragraph bold, so text
    /// set before this call is bold too. A null cell or TextFrame is skipped.
    /// </summary>
    protected void setShapeCellHeading(Cell cell)
    {
        if (cell != null)
        {
            setTextShapeStyle(cell, enCTextTemplateType10.CellHeading);
            if (cell.TextFrame != null)
            {
                foreach (Paragraph para in cell.TextFrame.Paragraphs)
                {
                    foreach (Portion item in para.Portions)
                    {
                        item.FontBold = true;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Scans every row and column pair of tbl and keys each cell by its full text when that text
    /// starts with %%TOKEN_. A cell holding the token plus other text is stored under that longer
    /// key, so exact-token lookups will not find it. If two cells hold the same token, the one
    /// reached later in the scan replaces the earlier.
    /// </summary>
    protected Dictionary<string, Cell> getTableCellTokens(Table tbl)
    {
        Dictionary<string, Cell> rtn = new Dictionary<string, Cell>();

        int rowCount = tbl.RowsNumber;
        int colCount = tbl.ColumnsNumber;

        Cell cell;
        for (int i = 0; i < rowCount; i++)
        {
            for (int j = 0; j < colCount; j++)
            {
                cell = tbl.GetCell(j, i);
                string cellText = CLibraryUtils.ForceString(cell.TextFrame.Text);
                if (cellText.StartsWith("%%TOKEN_"))
                {
                    if (rtn.ContainsKey(cellText))
                    {
                        rtn[cellText] = cell;
                    }
                    else
                    {
                        rtn.Add(cellText, cell);
                    }
                    // The placeholder is cleared from the first paragraph so it never shows on the
                    // slide when a pass leaves the cell unwritten.
                    cell.TextFrame.Paragraphs[0].Text = "";
                }
            }
        }
        return rtn;
    }
}
