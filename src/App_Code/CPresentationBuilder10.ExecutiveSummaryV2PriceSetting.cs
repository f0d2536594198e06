/*
 * Builds presentation slides from the data on ExportItem: populate_ExecutiveSummaryV2 writes a
 * four-part executive summary, and populate_PriceSettingMechanisms fills a payer-archetype table
 * and then adds one detail slide per archetype. Both methods pass the current slide and a running
 * _slideIndexStart by ref through cloneTemplateSlide, Render and RenderGroup. These calls may hand
 * back a different slide, so each later step works on whatever slide the previous call left.
 * Shapes are chained by position: every render returns a CShapePosition10, and the next shape is
 * placed at that position. Each method returns the final _slideIndexStart to its caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Data.SqlTypes;
using System.Collections.Specialized;

using Aspose.Slides;
using Aspose.Slides.SlideShow;
using Svg;

using Welravia.Library.Utils;
using Welravia.Web.Utils;
using Welravia.Library.Data.DataAccess;
using Welravia.Library.Security.Entities;
using Welravia.Library.Security.DataAccess;
using Welravia.Library.Security;
using Welravia.Library.Logging.Entities;
using Welravia.Library.Logging.DataAccess;
using Welravia.WorkFlow;
using Welravia.WorkFlow.Entities;
using Welravia.WorkFlow.DataAccess;
using Welravia.Library.OutputDocument;
using Welravia.Library.OutputDocument.PowerPointDocument;

using Project10.Business.Service;
using Project10.Business.Entities;
using Welravia.Library.EmailSender;

public partial class CPresentationBuilder10
{
    /// <summary>
    /// Renders the executive summary as four sections, one per subheading. The first section goes
    /// on the slide passed in, and each later section starts on a newly cloned content slide.
    /// Pricing, SWOT, ambition and action plan content is drawn from ExportItem, and the method
    /// returns the slide index counter after all rendering.
    /// </summary>
    private int populate_ExecutiveSummaryV2(Slide slide, CESection10 section, CAccessPlanSlideDetail10 slideDetail)
    {
        // Counter shared by reference with every clone and render call below; its final value is
        // this method's return value.
        int _slideIndexStart = 0;
        // Reads each ExportItem collection once, so the null checks below only replace these local
        // references and leave ExportItem unchanged.
        CEAccessPlanMarketAccessOverview10[] _overviews = ExportItem.MarketAccessOverviews;
        CEAccessPlanStrategy10[] _strategies = ExportItem.PlanStrategiesSummary;
        CEAccessPlanActionMilestone10[] _milestones = ExportItem.PlanActionMilestonesSummary;
        CEAccessPlanPriceRbmAccess10[] _rbms = ExportItem.PlanPriceRbmsSummary;
        CEAccessPlanValueMessage10[] _pvps = ExportItem.PlanValueMessagesSummary;
        CEAccessPlanUnmetNeed10[] _unmetNeed = ExportItem.PlanUnmetNeedsSummary;
        CEAccessPlanAmbitionAccess10 _ambitionAccess = ExportItem.AmbitionAccess;
        CEAccessPlanAmbitionPrice10 _ambitionPrice = ExportItem.AmbitionPrice;

        // Loop order: 1) prices, 2) swot, 3) ambition, 4) action plan
        string[] _subHeadings = new string[] {
            "Current Lantus / Basal Insulin Market Access and Pricing",
            CompanyProductName + " SWOT Summary",
            "MA Ambition",
            "Top 3 MA Action Plan for " + CompanyProductName + " & Lantus",
        };

        // Default values defensive code
        if (_overviews == null) { _overviews = new CEAccessPlanMarketAccessOverview10[0]; }
        if (_strategies == null) { _strategies = new CEAccessPlanStrategy10[0]; }
        if (_milestones == null) { _milestones = new CEAccessPlanActionMilestone10[0]; }
        if (_rbms == null) { _rbms = new CEAccessPlanPriceRbmAccess10[0]; }
        if (_pvps == null) { _pvps = new CEAccessPlanValueMessage10[0]; }
        if (_unmetNeed == null) { _unmetNeed = new CEAccessPlanUnmetNeed10[0]; }
        // The two ambition objects are replaced by default-constructed instances, so the nullable
        // reads in the Ambition section fall back to 0 instead of dereferencing null.
        if (_ambitionAccess == null) { _ambitionAccess = new CEAccessPlanAmbitionAccess10(); }
        if (_ambitionPrice == null) { _ambitionPrice = new CEAccessPlanAmbitionPrice10(); }

        // Holds the position returned by the most recent Render. A shape is placed there when it
        // is non-null and uses the slide offset otherwise. It is overwritten by every subheading
        // render, so sections do not carry positions across slides.
        CShapePosition10 _lastPosition = null;

        // The index selects both the subheading text and the switch case below, so _subHeadings
        // order must stay aligned with cases 0 to 3.
        for (int _iSubHeading = 0; _iSubHeading < _subHeadings.Length; _iSubHeading++)
        {
            List<object> _shapes = new List<object>();

            // Section 0 uses the slide given by the caller. Later sections clone a content
            // template slide at the current slide's position, which may already be a later slide
            // if a previous Render moved on.
            if (_iSubHeading > 0)
            {
                slide = cloneTemplateSlide(enCSlideTemplateType10.Content, slide.SlidePosition, slideDetail, ref _slideIndexStart);
            }

            CTextTemplate10 _subHeading = new CTextTemplate10(_subHeadings[_iSubHeading])
            {
                TextType = enCTextTemplateType10.Subheading,
            };
            // This 0.9 by 0.1 box ratio is reused by later shapes through
            // SetBoxRatio(_subHeading), so changing it resizes the SWOT, ambition, action plan and
            // footnote boxes as well.
            _subHeading.SetBoxRatio(0.9f, 0.1f);
            _subHeading.ApplySlideOffset = true;

            // After the heading is rendered, _lastPosition points below it, and the section's
            // first shape is placed there.
            _lastPosition = Render(ref slide, slideDetail, _subHeading, ref _slideIndexStart);

            switch (_iSubHeading)
            {
                // Prices
                #region Prices
                case 0:
                    {
                        // The pricing table starts from an empty default template named
                        // "Tbl_SummaryPricing"; every header and data row is added here.
                        CTableTemplate10 _tablePrices = getDefaultTableTemplate("Tbl_SummaryPricing");

                        if (_lastPosition != null) { _tablePrices.Position = _lastPosition; }
                        else { _tablePrices.ApplySlideOffset = true; }

                        CTableTemplateRow10 _dataRow = null;

                        // The table is transposed: each price/RBM entry becomes one column and
                        // each label in _dataRows becomes one row.
                        int _rowCount = _rbms.Length;

                        // Add the table header (always add header, because the table is always created from scratch and has no previous header)
                        _dataRow = _tablePrices.AddEmptyRow(enCTableRowType.Header);
                        // The first header cell sits above the row-label column, so there is one
                        // more header cell than entries.
                        _dataRow.AddCell(""); // add the empty header cell for label column

                        // With no entries, a single blank column is added so the table still has a
                        // value column next to the labels; the data rows below do the same.
                        if (_rowCount == 0)
                        {
                            _dataRow.AddCell("");
                        }
                        else
                        { 
                            for (int _iRow = 0; _iRow < _rowCount; _iRow++)
                            {
                                CEAccessPlanPriceRbmAccess10 _row = _rbms[_iRow];
                                string _header = "";
                                // A non-empty commercial condition adds an asterisk to the column
                                // header, which the "* Commercial conditions exist" footnote
                                // rendered after the highlights table explains.
                                string _commercialConditions = CLibraryUtils.ForceString(_row.CommercialCondition);

                                // Custom products are labelled with their own name, other products
                                // with ProductIDName. For example, a product named "A" with a
                                // commercial condition gets the header "A*".
                                if (_row.IsCustomProduct)
                                {
                                    _header = CLibraryUtils.ForceString(_row.CustomProductName);
                                }
                                else
                                { 
                                    _header = CLibraryUtils.ForceString(_row.ProductIDName);
                                }
                                if (_commercialConditions != "")
                                {
                                    _header += "*";
                                }
                                _dataRow.AddCell(_header);
                            }
                        }

                        // The position of each label is the _iDataRow value that the switch below
                        // uses to pick the field, so the labels and cases 0 to 4 must be kept in
                        // the same order.
                        string[] _dataRows = new string[]
                        {
                            "Ex-factory Price EURO / 1000IU",
                            "Net Price EURO / 1000IU",
                            "Access Conditions",
                            "% Reimbursed (or Max Price Reimbursed)",
                            "Commercial Strategy / Target Population / Indications"
                        };

                        for (int _iDataRow = 0; _iDataRow < _dataRows.Length; _iDataRow ++)
                        {
                            _dataRow = _tablePrices.AddEmptyRow(enCTableRowType.Data);

                            _dataRow.AddCell(_dataRows[_iDataRow]);

                            // Matches the blank header column added when there are no entries, so
                            // every row keeps the same cell count.
                            if (_rowCount == 0)
                            {
                                _dataRow.AddCell("");
                            }
                            else
                            {
                                for (int _iRow = 0; _iRow < _rowCount; _iRow++)
                                {
                                    CEAccessPlanPriceRbmAccess10 _row = _rbms[_iRow];

                                    string _content = "";

                                    // Maps the row index to a field of the entry. For example, row
                                    // 3 formats PctReimbursed with FormatPercentage using
                                    // UserLocalization, while rows 2 and 4 copy text fields
                                    // unchanged.
                                    switch(_iDataRow)
                                    {
                                        case 0:
                                        {
                                            _content = FormatCurrency(_row.ExFactoryPrice, UserLocalization);
                                            break;
                                        }
                                        case 1:
                                        {
                                            _content = FormatCurrency(_row.NetPrice, UserLocalization);
                                            break;
                                        }
                                        case 2:
                                        {
                                            _content = _row.AccessCondition;
                                            break;
                                        }
                                        case 3:
                                        {
                                            _content = FormatPercentage(_row.PctReimbursed, UserLocalization);
                                            break;
                                        }
                                        case 4:
                                        {
                                            _content = _row.CommercialStrategy;
                                            break;
                                        }
                                    }

                                    // Every value cell goes through CLibraryUtils.ForceString, the
                                    // same call used for the text fields elsewhere in this method.
                                    _dataRow.AddCell(CLibraryUtils.ForceString(_content));
                                }
                            }
                        }

                        // Shrinks the template row height to 65% and truncates to int, for example
                        // 40 becomes 26.
                        _tablePrices.RowHeight = (int)(_tablePrices.RowHeight * 0.65f);

                        _lastPosition = Render(ref slide, slideDetail, _tablePrices, ref _slideIndexStart);

                        // The PVP and unmet-needs table always starts on a newly cloned content
                        // slide after the pricing table.
                        slide = cloneTemplateSlide(enCSlideTemplateType10.Content, slide.SlidePosition, slideDetail, ref _slideIndexStart);

                        CTableTemplate10 _tableHighlights = getDefaultTableTemplate("Tbl_ValueMsgUnmetNeedSummary");

                        // The header row has two cells, "PVP and Unmet Needs" and a blank,
                        // matching the two-column label/value rows below.
                        _dataRow = _tableHighlights.AddEmptyRow(enCTableRowType.Header);
                        _dataRow.AddCell("PVP and Unmet Needs");
                        _dataRow.AddCell("");

                        // Starts from an empty value message, so if no entry is flagged
                        // IncludeInSummary the PVP cell comes from an unset Name.
                        CEAccessPlanValueMessage10 _pvp = new CEAccessPlanValueMessage10();

                        // Only the first value message flagged IncludeInSummary is shown; later
                        // flagged ones are ignored.
                        foreach (CEAccessPlanValueMessage10 _aPvp in _pvps)
                        {
                            if (_aPvp.IncludeInSummary)
                            {
                                _pvp = _aPvp;
                                break;
                            }
                        }

                        _dataRow = _tableHighlights.AddEmptyRow(enCTableRowType.Data);

                        _dataRow.AddCell("PVP Ambition");
                        _dataRow.AddCell(CLibraryUtils.ForceString(_pvp.Name));

                        _dataRow = _tableHighlights.AddEmptyRow(enCTableRowType.Data);

                        _dataRow.AddCell("Unmet Needs");

                        // Collects the flagged unmet needs into a single cell, with one line per
                        // need.
                        string _unmetNeedSummary = "";

                        foreach (CEAccessPlanUnmetNeed10 _aUnmetNeed in _unmetNeed)
                        {
                            if (_aUnmetNeed.IncludeInSummary)
                            {
                                if (_aUnmetNeed.UnmetNeedTypeID != null)
                                {
                                    if (_aUnmetNeed.UnmetNeedTypeID != null)
                                    {
                                        // A newline is added only when text already exists, so the
                                        // first need starts without a leading separator.
                                        if (_unmetNeedSummary != "") { _unmetNeedSummary += System.Environment.NewLine; }
                                        // Known type IDs map to fixed descriptions. The
                                        // clinical-inertia type instead uses the entry's own Name.
                                        switch(_aUnmetNeed.UnmetNeedTypeID.Value)
                                        {
                                            case (int)enCEUnmetNeed10.WE_NUMBER_OF_PATIENTS_NOT_AT_ATARGET_AIC_UM_TYPEI_D: { _unmetNeedSummary += "% of patients not at target A1C"; break; }
                                            case (int)enCEUnmetNeed10.WE_NUMBER_OF_PATIENTS_WITH_SEVERE_HYPOGLYCEMIA_UMT_ID: { _unmetNeedSummary += "% of patients with severe hypoglycemia"; break; }
                                            case (int)enCEUnmetNeed10.WE_NUMBER_OF_PATIENTS_WITH_DOCUMENTED_SYMPTOMATIC_HYPOGLYCEMIA_US_UMTID: { _unmetNeedSummary += "% of patients with documented or symptomatic hypoglycemia"; break; }
                                            case (int)enCEUnmetNeed10.OTHER_NUMBER_OF_PATIENTS_WITH_NOCTURNAL_HYPOGLYCEMIA_UMT_ID: { _unmetNeedSummary += "% of patients with nocturnal hypoglycemia"; break; }
                                            case (int)enCEUnmetNeed10.OTHER_NUMBER_OF_PATIENTS_WITH_NON_SEVERE_HYPOGLYCEMIA_UM_TYPEID: { _unmetNeedSummary += "% of patients with non-severe hypoglycemia"; break; }
                                            case (int)enCEUnmetNeed10.OTHER_THE_DROP_OUT_RATE_FROM_BASAL_INSULIN_TREATMENT_AFT_UMTID: { _unmetNeedSummary += "% of patients who drop out from basal insulin treatment after first year"; break; }
                                            case (int)enCEUnmetNeed10.OTHER_CLINICAL_INERTIA_LACK_OF_TIMELY_INTENSIFICATIO_UM_TYPEID: { _unmetNeedSummary += CLibraryUtils.ForceString(_aUnmetNeed.Name); break; }
                                        }
                                    }
                                }
                            }
                        }

                        _dataRow.AddCell(_unmetNeedSummary);

                        // Placed with the slide offset rather than at _lastPosition, because
                        // _lastPosition refers to the pricing table on the previous slide.
                        _tableHighlights.ApplySlideOffset = true;
                        _tableHighlights.RowHeight = (int)(_tableHighlights.RowHeight * 0.65f);

                        _lastPosition = Render(ref slide, slideDetail, _tableHighlights, ref _slideIndexStart);

                        // Explains the asterisk added to pricing headers, although it is rendered
                        // below the highlights table on the new slide.
                        CTextTemplate10 _pricingFootnotes = new CTextTemplate10("* Commercial conditions exist")
                        {
                            TextType = enCTextTemplateType10.Footnote,
                        };

                        // Takes the subheading's box ratio and is positioned directly after the
                        // highlights table.
                        _pricingFootnotes.SetBoxRatio(_subHeading);
                        _pricingFootnotes.Position = _lastPosition;

                        _lastPosition = Render(ref slide, slideDetail, _pricingFootnotes, ref _slideIndexStart);

                        break;
                    }
                #endregion
                // SWOT
                #region SWOT
                case 1:
                    {
                        // Renders one bullet list per SWOT category in the fixed order Strengths,
                        // Weaknesses, Opportunities, Threats, each placed after the previous one.
                        foreach (CSectionDataItemBase10<enCEOverviewCategory10> _overviewOption in new List<CSectionDataItemBase10<enCEOverviewCategory10>>() {
                            new CSectionDataItemBase10<enCEOverviewCategory10>(enCEOverviewCategory10.STRENGTHS,"Strengths"),
                            new CSectionDataItemBase10<enCEOverviewCategory10>(enCEOverviewCategory10.WEAKNESSES,"Weaknesses"),
                            new CSectionDataItemBase10<enCEOverviewCategory10>(enCEOverviewCategory10.OPPORTUNITIES,"Opportunities"),
                            new CSectionDataItemBase10<enCEOverviewCategory10>(enCEOverviewCategory10.THREATS,"Threats")
                        })
                        {
                            // IsSymbol is false, and the title is the category label. A category
                            // with no matching overviews still renders its title.
                            CBulletListTemplate10 _bullet = new CBulletListTemplate10(_overviewOption.Text) { IsSymbol = false };

                            // Overviews are matched to a category by comparing OverviewCategoryID
                            // with the enum value cast to int.
                            foreach (CEAccessPlanMarketAccessOverview10 _overview in _overviews.Where(o => o.OverviewCategoryID == (int)_overviewOption.ID))
                            {
                                _bullet.AddBullet(CLibraryUtils.ForceString(_overview.Name));
                            }

                            if (_lastPosition != null)
                            {
                                _bullet.Position = _lastPosition;
                            }
                            else
                            {
                                _bullet.ApplySlideOffset = true;
                            }
                            _bullet.SetBoxRatio(_subHeading);

                            _lastPosition = Render(ref slide, slideDetail, _bullet, ref _slideIndexStart);
                        }

                        break;
                    }
                #endregion
                // Ambition
                #region Ambition
                case 2:
                    {
                        // The first list, titled "Ambition", holds the access ambition line and
                        // the pricing line.
                        CBulletListTemplate10 _bullet01 = null;

                        _bullet01 = new CBulletListTemplate10("Ambition");

                        _bullet01.SetBoxRatio(_subHeading);
                        if (_lastPosition != null)
                        {
                            _bullet01.Position = _lastPosition;
                        }
                        else
                        {
                            _bullet01.ApplySlideOffset = true;
                        }

                        // Ambition line
                        int _ambitionT1DMValue = _ambitionAccess.PlanAccessAmbitionTypeIDT1DM != null ? _ambitionAccess.PlanAccessAmbitionTypeIDT1DM.Value : 0;
                        // Missing ambition type IDs become 0, which the checks below treat as "not
                        // set" only when both values are 0.
                        int _ambitionT2DMValue = _ambitionAccess.PlanAccessAmbitionTypeIDT2DM != null ? _ambitionAccess.PlanAccessAmbitionTypeIDT2DM.Value : 0;

                        // Different values give two bullets, for example T1DM 2 and Type 2 3. If
                        // only one side is set, the other is printed from
                        // getAmbitionTypeShortText(0). Equal non-zero values give one combined
                        // bullet, and both 0 gives no ambition bullet.
                        if (_ambitionT1DMValue != _ambitionT2DMValue)
                        {
                            _bullet01.AddBullet("T1DM: " + getAmbitionTypeShortText(_ambitionT1DMValue));
                            _bullet01.AddBullet("Type 2: " + getAmbitionTypeShortText(_ambitionT2DMValue));
                        }
                        else if (_ambitionT1DMValue == _ambitionT2DMValue && _ambitionT1DMValue != 0)
                        {
                            _bullet01.AddBullet(getAmbitionTypeShortText(_ambitionT1DMValue) + " T1DM and Type 2");
                        }

                        // Pricing line
                        string _ambitionPriceText = "PTW is %%PRICE%% EURO (%%DISCOUNT%% discount to Lantus) Net is %%NET_PRICE%% EURO (%%DISCOUNT%% discount to Lantus)";
                        // Token replacements for CUtils.ReplaceToks. %%DISCOUNT%% appears twice in
                        // the template and both occurrences get the same value.
                        NameValueCollection _ambitionPriceTextReplacements = new NameValueCollection();

                        decimal? _ambitionPriceValue = 0;

                        // A missing Price or NetPrice is formatted as 0 rather than left blank.
                        _ambitionPriceValue = _ambitionPrice.Price.HasValue ? _ambitionPrice.Price.Value : 0;
                        _ambitionPriceTextReplacements.Add("%%PRICE%%", FormatCurrency(_ambitionPriceValue, UserLocalization));

                        _ambitionPriceValue = _ambitionPrice.NetPrice.HasValue ? _ambitionPrice.NetPrice.Value : 0;
                        _ambitionPriceTextReplacements.Add("%%NET_PRICE%%", FormatCurrency(_ambitionPriceValue, UserLocalization));

                        double _percentage = 0;

                        // The discount is shown only when the product is available at launch and
                        // ProjectedDiscount is set; otherwise it is formatted as 0.
                        if (_ambitionPrice.IsProductAvailableLaunch)
                        {
                            if (_ambitionPrice.ProjectedDiscount != null)
                            {
                                if (_ambitionPrice.ProjectedDiscount != null)
                                {
                                    _percentage = _ambitionPrice.ProjectedDiscount.Value;
                                }
                            }
                        }

                        _ambitionPriceTextReplacements.Add("%%DISCOUNT%%", FormatPercentage(_percentage, UserLocalization));

                        _bullet01.AddBullet(CUtils.ReplaceToks(_ambitionPriceText, _ambitionPriceTextReplacements));

                        // Rendering the Ambition list gives the position at which the Strategy
                        // list starts.
                        _lastPosition = Render(ref slide, slideDetail, _bullet01, ref _slideIndexStart);

                        // Strategy

                        _bullet01 = new CBulletListTemplate10("Strategy");

                        _bullet01.SetBoxRatio(_subHeading);
                        // No null fallback is applied here; the Strategy list is placed wherever
                        // the Ambition list ended.
                        _bullet01.Position = _lastPosition;

                        // Only strategies flagged IncludeInSummary are listed, each showing its
                        // Issues text.
                        foreach (CEAccessPlanStrategy10 _aStrategy in _strategies)
                        {
                            if (_aStrategy.IncludeInSummary)
                            {
                                _bullet01.AddBullet( CLibraryUtils.ForceString(_aStrategy.Issues));
                            }
                        }

                        _lastPosition = Render(ref slide, slideDetail, _bullet01, ref _slideIndexStart);

                        break;
                    }
                #endregion
                // Action Plan
                #region Action Plan
                case 3:
                    {
                        // This list has no title because the section subheading already names the
                        // action plan.
                        CBulletListTemplate10 _bullet02 = new CBulletListTemplate10();
                        _bullet02.SetBoxRatio(_subHeading);
                        if (_lastPosition != null)
                        {
                            _bullet02.Position = _lastPosition;
                        }
                        else
                        {
                            _bullet02.ApplySlideOffset = true;
                        }

                        // Every milestone's Objective is listed; unlike strategies, no
                        // IncludeInSummary filter is applied here.
                        foreach (CEAccessPlanActionMilestone10 _milestone in _milestones)
                        {
                            _bullet02.AddBullet(CLibraryUtils.ForceString(_milestone.Objective));
                        }

                        _lastPosition = Render(ref slide, slideDetail, _bullet02, ref _slideIndexStart);

                        break;
                    }
                #endregion
            }
        }

        // Returns the slide index counter after every section's clones and renders.
        return _slideIndexStart;
    }

    /// <summary>
    /// Fills the archetype overview table on the given slide through its token cells. Then, for
    /// each of the four payer archetypes, it clones a content slide listing that archetype's
    /// details and their primary and fallback ambitions. It returns the slide index counter.
    /// </summary>
    private int populate_PriceSettingMechanisms(Slide slide, CESection10 section, CAccessPlanSlideDetail10 slideDetail)
    {
        int _slideIndexStart = 0;
        CEAccessPlanPayerType10 _planPayerType = ExportItem.PlanPayerType;

        // The archetype table is found by its "%%TBL_ARCHETYPE%%" name and cast to an
        // Aspose.Slides Table.
        Table _table = (Table)slide.FindShape("%%TBL_ARCHETYPE%%");
        
        // Maps token strings found in the table to their cells, so content can be written to a
        // cell by key.
        Dictionary<string, Cell> _tokenCells = getTableCellTokens(_table);

        List<CSectionDataItemBase10<enCEPayerArchetype10>> _payerArchetypeData = new List<CSectionDataItemBase10<enCEPayerArchetype10>>();

        // Defensive code for variables
        if (_planPayerType == null) { _planPayerType = new CEAccessPlanPayerType10(); }
        // Empty arrays stand in for missing collections so both Where filters below can run
        // without null checks.
        if (_planPayerType.PayerTypeDetails == null) { _planPayerType.PayerTypeDetails = new CEAccessPlanPayerTypeDetail10[0]; }
        if (_planPayerType.PayerTypeDetailAmbitions == null) { _planPayerType.PayerTypeDetailAmbitions = new CEAccessPlanPayerTypeDetailAmbition10[0]; }

        // The four archetypes are processed in this fixed order in both loops; their Text is
        // filled from getPayerArchetypeText in the first loop.
        _payerArchetypeData.Add(new CSectionDataItemBase10<enCEPayerArchetype10>(enCEPayerArchetype10.ATTRIBUTE_BASED, ""));
        _payerArchetypeData.Add(new CSectionDataItemBase10<enCEPayerArchetype10>(enCEPayerArchetype10.PRODUCT_CHOICE_BASED, ""));
        _payerArchetypeData.Add(new CSectionDataItemBase10<enCEPayerArchetype10>(enCEPayerArchetype10.CONTRACT_LEVERAGE_BASED, ""));
        _payerArchetypeData.Add(new CSectionDataItemBase10<enCEPayerArchetype10>(enCEPayerArchetype10.REGULATED, ""));

        // RENDER - PAYER SETTING MECHANISM TABLE
        // ------------------------------------------------------------

        foreach (CSectionDataItemBase10<enCEPayerArchetype10> _option in _payerArchetypeData)
        {
            // The key embeds the enum's integer value. For example, an archetype with ID 2 looks
            // for "%%TOKEN_ARCHETYPE_2%%".
            string _key = string.Format("%%TOKEN_ARCHETYPE_{0}%%", (int)_option.ID);
            Cell _cell = null;

            _option.Text = getPayerArchetypeText(_option.ID);

            // A token that is not in the table is skipped and no error is raised; the content
            // token below is checked the same way.
            if (_tokenCells.ContainsKey(_key))
            {
                _cell = _tokenCells[_key];
                // The label cell is written by setPayerArchetypeContent at Small font size.
                setPayerArchetypeContent(_cell, _option.ID, enCSlideTextFontSize10.Small);
            }

            _key = string.Format("%%TOKEN_ARCHETYPE_CONTENT_{0}%%", (int)_option.ID);

            if (_tokenCells.ContainsKey(_key))
            {
                _cell = _tokenCells[_key];

                // isDetailForPayerArchetype decides which payer type details belong in this
                // archetype's content cell.
                IEnumerable<CEAccessPlanPayerTypeDetail10> _details = _planPayerType.PayerTypeDetails.Where(o => isDetailForPayerArchetype(o, _option.ID));

                CBulletListTemplate10 _bullets = new CBulletListTemplate10();

                foreach (CEAccessPlanPayerTypeDetail10 _planPayerTypeDetail in _details)
                {
                    _bullets.AddBullet(CLibraryUtils.ForceString(_planPayerTypeDetail.Name));
                }

                // The bullet configuration is applied only when at least one detail exists, but
                // the font size below is set on the cell either way.
                if (_bullets.Lines.Any())
                {
                    configureCustomBulletList(_bullets, _cell);
                }

                setTextFrameFontSize(_cell.TextFrame, enCSlideTextFontSize10.Small);
            }

        }

        // RENDER - EACH PAYER SETTING MECHANISM TEMPLATE
        // ------------------------------------------------------------

        foreach (CSectionDataItemBase10<enCEPayerArchetype10> _option in _payerArchetypeData)
        {
            // Each archetype gets its own cloned content slide, even when it has no details.
            CShapePosition10 _bulletPosition = null;

            slide = cloneTemplateSlide(enCSlideTemplateType10.Content, slide.SlidePosition, slideDetail, ref _slideIndexStart);

            // Heading
            // ------------------------------------------------------------

            CTextTemplate10 _heading = new CTextTemplate10(getPayerArchetypeText(_option.ID));
            // The heading uses Medium size and the slide offset, and its box ratio becomes the
            // width reference for every shape on this slide.
            _heading.FontSize = enCSlideTextFontSize10.Medium;
            _heading.ApplySlideOffset = true;
            _heading.SetBoxRatio(0.9f, 0.1f);
            // A per-archetype alternate text makes the rendered heading findable by FindShape, for
            // example "HeadingPayerArcheType_2".
            _heading.TagAlternateText = "HeadingPayerArcheType_" + (int)_option.ID;

            _bulletPosition = Render(ref slide, slideDetail, _heading, ref _slideIndexStart);

            // The lookup uses slide after Render, which may have replaced it through the ref
            // parameter.
            Shape _headingOutput = slide.FindShape(_heading.TagAlternateText);

            // The rendered heading is written again through setPayerArchetypeContent at Medium
            // size, the same helper used for the table label cells.
            setPayerArchetypeContent(_headingOutput, _option.ID, enCSlideTextFontSize10.Medium);

            // Render each of the payer archetype details
            // ------------------------------------------------------------

            IEnumerable<CEAccessPlanPayerTypeDetail10> _details = _planPayerType.PayerTypeDetails.Where(o => isDetailForPayerArchetype(o, _option.ID));

            // Each detail renders as a bold subheading with its comment below it, followed by its
            // ambition lists.
            foreach (CEAccessPlanPayerTypeDetail10 _planPayerTypeDetail in _details)
            {
                List<object> _groupBoxes = new List<object>();

                CTextTemplate10 _subheading = new CTextTemplate10(CLibraryUtils.ForceString(_planPayerTypeDetail.Name))
                {
                    TextType = enCTextTemplateType10.Subheading,
                    StyleName = "InlineHeading",
                };

                // The first detail starts below the heading; each later detail starts where the
                // previous detail's last shape ended.
                _subheading.Position = _bulletPosition;
                _subheading.IsBold = true;
                _subheading.SetBoxRatio(_heading);

                CTextTemplate10 _comment = new CTextTemplate10(CLibraryUtils.ForceString(_planPayerTypeDetail.Comment));
                _comment.SetBoxRatio(_heading);

                _groupBoxes.Add(_subheading);
                _groupBoxes.Add(_comment);

                // Positions next shape based on last item rendered in template
                _bulletPosition = RenderGroup(ref slide, slideDetail, _groupBoxes, ref _slideIndexStart);

                // Ambitions are linked to this detail by PayerTypeDetailID.
                IEnumerable<CEAccessPlanPayerTypeDetailAmbition10> _ambitions = _planPayerType.PayerTypeDetailAmbitions.Where(o => o.PayerTypeDetailID == _planPayerTypeDetail.PayerTypeDetailID);

                int _detailAmbitionsCount = _ambitions.Count();

                // primary and fallback
                for (int _isPrimaryIndex = 0; _isPrimaryIndex < 2; _isPrimaryIndex++)
                {
                    // Index 0 renders the "Primary Ambition" list and index 1 the "Fallback" list,
                    // always in that order.
                    bool _isPrimary = (_isPrimaryIndex == 0);

                    // Splits this detail's ambitions by the IsPrimary flag for the current pass.
                    IEnumerable<CEAccessPlanPayerTypeDetailAmbition10> _ambitionsForPrim = _ambitions.Where(o => o.IsPrimary == _isPrimary);

                    bool _hasText = false;

                    CBulletListTemplate10 _bullet = new CBulletListTemplate10(_isPrimary ? "Primary Ambition" : "Fallback");

                    foreach (CEAccessPlanPayerTypeDetailAmbition10 _ambitionForPrim in _ambitionsForPrim)
                    {
                        _bullet.AddBullet(getPayerAmbitionTypeText(_ambitionForPrim.PayerAmbitionTypeID));
                        _hasText = true;
                    }

                    // A list is rendered only when it has at least one ambition, so an empty
                    // Primary or Fallback title never appears and the position is left unchanged.
                    if (_hasText)
                    {
                        _bullet.Position = _bulletPosition;
                        _bullet.SetBoxRatio(_heading);

                        _bulletPosition = Render(ref slide, slideDetail, _bullet, ref _slideIndexStart);
                    }
                }
            }
        }

        // Returns the slide index counter after all archetype slides.
        return _slideIndexStart;
    }
}
