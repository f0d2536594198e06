/*
 * Builds the pricing, guidance, risk and current-situation slides of the presentation, each as
 * tables filled from arrays on ExportItem. Each populate method treats a null source array as
 * empty, adds header and data rows to one or more table templates, and then renders them through
 * Render. The slide and the _count variable are passed by reference through every Render and
 * cloneTemplateSlide call, and _count is the value each method returns. The pricing and
 * current-situation methods render a first table on the given slide, then clone a content slide at
 * that slide's position for the second table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Aspose.Slides;
using Welravia.Web.Utils;
using Welravia.Library.Utils;
using Project10.Business.Entities;

public partial class CPresentationBuilder10
{
    #region populate_PricingRbmAccessCompetitor
    /// <summary>
    /// Splits one logical nine-column pricing table into two tables so each fits a slide, and
    /// repeats the product column in both. The method renders them on two slides and adds a
    /// footnote explaining the asterisk and dagger markers used in the headers and product names.
    /// </summary>
    private int populate_PricingRbmAccessCompetitor(Slide slide, CESection10 section, CAccessPlanSlideDetail10 slideDetail)
    {
        int _count = 0;

        // Both templates share a 2 cm row height, so matching rows on the two slides have the same
        // height.
        int _rowHeight = ConvertFromCM(2);
        CTableTemplate10 _tableTemplate1 = new CTableTemplate10("TblPriceRbmAccess_1") { RowHeight = _rowHeight };
        CTableTemplate10 _tableTemplate2 = new CTableTemplate10("TblPriceRbmAccess_2") { RowHeight = _rowHeight };

        // The order of this list sets the column order and also decides which table each column
        // goes to through the index split below.
        List<CSectionDataItemBase10<enColAccessPlanPriceRbmAccess10>> _colDataItems = new List<CSectionDataItemBase10<enColAccessPlanPriceRbmAccess10>>();
        _colDataItems.Add(new CSectionDataItemBase10<enColAccessPlanPriceRbmAccess10>(enColAccessPlanPriceRbmAccess10.ProductID, "Product"));
        _colDataItems.Add(new CSectionDataItemBase10<enColAccessPlanPriceRbmAccess10>(enColAccessPlanPriceRbmAccess10.ExFactoryPrice, "Ex-factory Price EURO / 1000IU*"));
        _colDataItems.Add(new CSectionDataItemBase10<enColAccessPlanPriceRbmAccess10>(enColAccessPlanPriceRbmAccess10.NetPrice, "Net Price EURO / 1000IU**"));
        _colDataItems.Add(new CSectionDataItemBase10<enColAccessPlanPriceRbmAccess10>(enColAccessPlanPriceRbmAccess10.CommercialCondition, "Commercial Conditions"));
        _colDataItems.Add(new CSectionDataItemBase10<enColAccessPlanPriceRbmAccess10>(enColAccessPlanPriceRbmAccess10.AccessCondition, "Access Conditions"));
        _colDataItems.Add(new CSectionDataItemBase10<enColAccessPlanPriceRbmAccess10>(enColAccessPlanPriceRbmAccess10.PctReimbursed, "% Reimbursed (or Max Price Reimbursed)"));
        _colDataItems.Add(new CSectionDataItemBase10<enColAccessPlanPriceRbmAccess10>(enColAccessPlanPriceRbmAccess10.PatientCoPay, "Patient Co-pay (Fixed or %)"));
        _colDataItems.Add(new CSectionDataItemBase10<enColAccessPlanPriceRbmAccess10>(enColAccessPlanPriceRbmAccess10.CommercialStrategy, "Commercial Strategy / Target Population / Indications"));
        _colDataItems.Add(new CSectionDataItemBase10<enColAccessPlanPriceRbmAccess10>(enColAccessPlanPriceRbmAccess10.KeyMessage, "Health Economics and Key Messages"));

        CTableTemplateRow _headerRow1 = _tableTemplate1.AddEmptyRow(enCTableRowType.Header);
        CTableTemplateRow _headerRow2 = _tableTemplate2.AddEmptyRow(enCTableRowType.Header);

        int _colCount = _colDataItems.Count;
        // With nine columns, _colCount1 is 9 / 2 + 1 = 5. Index 0 (Product) goes to both tables,
        // indexes 1–4 (prices, commercial and access conditions) go to table 1, and indexes 5–8 go
        // to table 2.
        int _colCount1 = _colCount / 2 + 1;
        for (int i = 0; i < _colCount; i++)
        {
            CSectionDataItemBase10<enColAccessPlanPriceRbmAccess10> _colDataItem = _colDataItems[i];
            if (i == 0)
            {
                _headerRow1.AddCell(_colDataItem.Text);
                _headerRow2.AddCell(_colDataItem.Text);
            }
            else if (i < _colCount1)
            {
                _headerRow1.AddCell(_colDataItem.Text);
            }
            else
            {
                _headerRow2.AddCell(_colDataItem.Text);
            }
        }

        // A null array becomes empty, so both tables still render with only their header rows.
        CEAccessPlanPriceRbmAccess10[] _dataItems = this.ExportItem.PlanPriceRbms;
        if (_dataItems == null)
        {
            _dataItems = new CEAccessPlanPriceRbmAccess10[0];
        }

        foreach (CEAccessPlanPriceRbmAccess10 _dataItem in _dataItems)
        {
            CTableTemplateRow _dataRow1 = _tableTemplate1.AddEmptyRow(enCTableRowType.Data);
            CTableTemplateRow _dataRow2 = _tableTemplate2.AddEmptyRow(enCTableRowType.Data);

            for (int i = 0; i < _colCount; i++)
            {
                CSectionDataItemBase10<enColAccessPlanPriceRbmAccess10> _colDataItem = _colDataItems[i];

                string _cellValue = "";
                switch(_colDataItem.ID)
                {
                    case enColAccessPlanPriceRbmAccess10.ProductID:
                        // Custom products show their free-text name with no dagger suffix.
                        if (_dataItem.IsCustomProduct)
                        {
                            _cellValue = _dataItem.CustomProductName;
                        }
                        else
                        {
                            int _companyProductTypeID = 0;
                            // When ProductID has no value the type ID stays 0, so the default
                            // branch leaves the suffix empty.
                            if((_dataItem.ProductID.HasValue) && (_dataItem.ProductID.HasValue))
                            {
                                _companyProductTypeID = _dataItem.ProductID.Value;
                            }

                            // Product IDs 4, 5 and 6 get the dagger or double-dagger markers that
                            // the footnote explains. Any other ID gets no marker.
                            String _daggerText = "";
                            switch(_companyProductTypeID)
                            {
                                case 4:
                                    _daggerText = "†";
                                    break;
                                case 5:
                                    _daggerText = "‡";
                                    break;
                                case 6:
                                    _daggerText = "‡ (LY2963016)";
                                    break;
                                default:
                                    break;
                            }

                            _cellValue = CLibraryUtils.ForceString(_dataItem.ProductIDName) + _daggerText;
                        }
                        break;
                    case enColAccessPlanPriceRbmAccess10.ExFactoryPrice:
                    case enColAccessPlanPriceRbmAccess10.NetPrice:
                        // Both price columns share one formatting call and differ only in which
                        // field is passed to FormatCurrency with the user's localization.
                        _cellValue = FormatCurrency((_colDataItem.ID == enColAccessPlanPriceRbmAccess10.ExFactoryPrice) ? _dataItem.ExFactoryPrice : _dataItem.NetPrice, this.UserLocalization);
                        break;
                    case enColAccessPlanPriceRbmAccess10.CommercialCondition:
                        _cellValue = _dataItem.CommercialCondition;
                        break;
                    case enColAccessPlanPriceRbmAccess10.PctReimbursed:
                        _cellValue = FormatPercentage(_dataItem.PctReimbursed, false, this.UserLocalization);
                        break;
                    case enColAccessPlanPriceRbmAccess10.PatientCoPay:
                        _cellValue = _dataItem.PatientCoPay;
                        break;
                    case enColAccessPlanPriceRbmAccess10.AccessCondition:
                        _cellValue = _dataItem.AccessCondition;
                        break;
                    case enColAccessPlanPriceRbmAccess10.CommercialStrategy:
                        _cellValue = _dataItem.CommercialStrategy;
                        break;
                    case enColAccessPlanPriceRbmAccess10.KeyMessage:
                        _cellValue = _dataItem.KeyMessage;
                        break;
                }
                // A column ID with no matching case leaves the cell as an empty string. The
                // assigned value then passes through ForceString before it is placed.
                _cellValue = CLibraryUtils.ForceString(_cellValue);
                // This uses the same index split as the header loop, so each data cell lines up
                // under its header in the same table.
                if (i == 0)
                {
                    _dataRow1.AddCell(_cellValue);
                    _dataRow2.AddCell(_cellValue);
                }
                else if (i < _colCount1)
                {
                    _dataRow1.AddCell(_cellValue);
                }
                else
                {
                    _dataRow2.AddCell(_cellValue);
                }
            }
        }

        CShapePosition10 _shapePosition = null;

        //First Page
        _tableTemplate1.ApplySlideOffset = true;
        // Both tables take 90% of the box width and 75% of its height in a small font. This leaves
        // room below the second table for the footnote.
        _tableTemplate1.SetBoxRatio(0.9f, 0.75f);
        _tableTemplate1.FontSize = enCSlideTextFontSize10.Small;
        _tableTemplate2.ApplySlideOffset = true;
        _tableTemplate2.SetBoxRatio(0.9f, 0.75f);
        _tableTemplate2.FontSize = enCSlideTextFontSize10.Small;
        // The first table goes on the slide that was passed in. The position returned here is
        // overwritten by the second render.
        _shapePosition = Render(ref slide, slideDetail, _tableTemplate1, ref _count);

        //Second Page
        slide = this.cloneTemplateSlide(enCSlideTemplateType10.Content, slide.SlidePosition, slideDetail, ref _count);
        // The second table is rendered on a freshly cloned content slide. Its returned shape
        // position is used to place the footnote under it.
        _shapePosition = Render(ref slide, slideDetail, _tableTemplate2, ref _count);

        CTextTemplate10 _footer = new CTextTemplate10() { TextType = enCTextTemplateType10.Footnote };
        _footer.Text =
            "* Price to wholesaler or equivalent i.e. P2 in APV procedure - most sold pack" + System.Environment.NewLine +
            "** Price after rebate and commercial conditions" + System.Environment.NewLine +
            "† Market leader of the classes     ‡ Best estimate of future price as a percentage relative to Lantus";
        // The footnote is placed relative to the second table's shape, with offsets of 0 and 1 cm,
        // and takes 15% of the box height.
        _footer.SetPosition(_shapePosition, 0, ConvertFromCM(1));
        _footer.SetBoxRatio(0.9f, 0.15f);
        Render(ref slide, slideDetail, _footer, ref _count);

        return _count;
    }
    #endregion

    #region populate_PriceRbmAccessGuidance
    /// <summary>
    /// Renders a two-column table on the given slide, with one row per price guideline: its name,
    /// then its expected month and year.
    /// </summary>
    private int populate_PriceRbmAccessGuidance(Slide slide, CESection10 section, CAccessPlanSlideDetail10 slideDetail)
    {
        int _count = 0;

        CEAccessPlanPriceGuideline10[] _dataItems = this.ExportItem.PlanPriceGuidelines;
        if (_dataItems == null)
        {
            _dataItems = new CEAccessPlanPriceGuideline10[0];
        }

        // This starts from the default table template, and the slide offset is applied when the
        // table is rendered.
        CTableTemplate10 _tableTemplate = this.getDefaultTableTemplate("Tbl_Guidance");
        _tableTemplate.ApplySlideOffset = true;

        CTableTemplateRow10 _headerRow = _tableTemplate.AddEmptyRow(enCTableRowType.Header);
        _headerRow.AddCell("Identified Changes / Updates");
        _headerRow.AddCell("Expected Date");

        foreach (CEAccessPlanPriceGuideline10 _dataItem in _dataItems)
        {
            CTableTemplateRow10 _dataRow = _tableTemplate.AddEmptyRow(enCTableRowType.Data);
            _dataRow.AddCell(CLibraryUtils.ForceString(_dataItem.Name));

            string _year = "";
            // With no year, _year stays empty, so the date cell holds only the month name from
            // getMonthName followed by a space.
            if ((_dataItem.ExpectedDateYear == null == false) && (_dataItem.ExpectedDateYear.HasValue))
            {
                _year = _dataItem.ExpectedDateYear.Value.ToString();
            }
            _dataRow.AddCell(String.Format("{0} {1}", this.getMonthName(_dataItem.ExpectedDateMonth), _year));
        }

        Render(ref slide, slideDetail, _tableTemplate, ref _count);
        return _count;
    }
    #endregion

    #region populate_BiosimilarRisk
    /// <summary>
    /// Renders a single risk table. It first walks five fixed risk types in a set order, then adds
    /// categories that have no risk type. Each category's risks become rows, and only the first row
    /// of a category carries its label.
    /// </summary>
    private int populate_BiosimilarRisk(Slide slide, CESection10 section, CAccessPlanSlideDetail10 slideDetail)
    {
        int _count = 0;

        // These five entries give both the display order of typed categories and the label shown
        // for them, in place of the category's own Name.
        List<CSectionDataItemBase10<enCERiskType10>> _sectionColItems = new List<CSectionDataItemBase10<enCERiskType10>>();
        CEAccessPlanRiskCategory10[] _dataItems = this.ExportItem.PlanRiskCategories;
        CEAccessPlanRisk10[] _subDataItems = this.ExportItem.PlanRisks;

        _sectionColItems.Add(new CSectionDataItemBase10<enCERiskType10>(enCERiskType10.AccessOrReimbursement, "Pricing and Reimbursement"));
        _sectionColItems.Add(new CSectionDataItemBase10<enCERiskType10>(enCERiskType10.Procurement, "Procurement"));
        _sectionColItems.Add(new CSectionDataItemBase10<enCERiskType10>(enCERiskType10.Prescription, "Prescription"));
        _sectionColItems.Add(new CSectionDataItemBase10<enCERiskType10>(enCERiskType10.Substitution, "Substitution"));
        _sectionColItems.Add(new CSectionDataItemBase10<enCERiskType10>(enCERiskType10.Behavior, "Behavior"));

        if (_dataItems == null)
        {
            _dataItems = new CEAccessPlanRiskCategory10[0];
        }

        if (_subDataItems == null)
        {
            _subDataItems = new CEAccessPlanRisk10[0];
        }

        CTableTemplate10 _tableTemplate = this.getDefaultTableTemplate("Tbl_Risks");
        _tableTemplate.ApplySlideOffset = true;

        CTableTemplateRow10 _headerRow = _tableTemplate.AddEmptyRow(enCTableRowType.Header);

        _headerRow.AddCell("Risk Category");
        _headerRow.AddCell("Specific Issue for " + this.CompanyProductName);
        _headerRow.AddCell("Probability of Occurrence");

        foreach (CSectionDataItemBase10<enCERiskType10> _colItem in _sectionColItems)
        {
            // The enum value is cast to int so it can be compared with the nullable integer
            // RiskTypeID on each category.
            int _riskTypeID = (int)_colItem.ID;
            IEnumerable<CEAccessPlanRiskCategory10> _x = from x in _dataItems
                                                         where x.RiskTypeID != null &&
                                                          x.RiskTypeID.HasValue &&
                                                          x.RiskTypeID.Value == _riskTypeID
                                                         select x;
            // A risk type is listed only when exactly one category matches it. When two or more
            // categories share the type, none of them is rendered here, and a type with no
            // category adds nothing.
            if (_x != null && _x.Count() == 1)
            {
                CEAccessPlanRiskCategory10 _planRiskCategory = _x.First();
                bool _firstRow = true;

                // The risks are matched to the category by RiskCategoryID. A category with no
                // matching risks adds no rows, so its label does not appear.
                IEnumerable<CEAccessPlanRisk10> _subItems =
                    from x in _subDataItems
                    where x.RiskCategoryID == _planRiskCategory.RiskCategoryID
                    select x;

                foreach (CEAccessPlanRisk10 _subItem in _subItems)
                {
                    CTableTemplateRow10 _row = _tableTemplate.AddEmptyRow(enCTableRowType.Data);

                    // The label goes only in the first row of the group, and later rows get an
                    // empty first cell so the category reads as one block.
                    if (_firstRow)
                    {
                        _row.AddCell(_colItem.Text);
                        _firstRow = false;
                    }
                    else
                    {
                        _row.AddCell("");
                    }
                    _row.AddCell(CLibraryUtils.ForceString(_subItem.Issue));
                    // Every row has three cells to match the header: the label or a blank, the
                    // issue text, and the name that getProbabilityName returns for
                    // ProbabilityTypeID.
                    _row.AddCell(this.getProbabilityName(_subItem.ProbabilityTypeID));
                }
            }
        }

        // Categories with no risk type are appended after the typed ones, in array order, whatever
        // their count.
        IEnumerable<CEAccessPlanRiskCategory10> _x2 = from x in _dataItems
                                                      where (x.RiskTypeID == null || !(x.RiskTypeID.HasValue))
                                                      select x;

        foreach (CEAccessPlanRiskCategory10 _planRiskCategory in _x2)
        {
            bool _firstRow = true;

            IEnumerable<CEAccessPlanRisk10> _subItems =
                from x in _subDataItems
                where x.RiskCategoryID == _planRiskCategory.RiskCategoryID
                select x;

            foreach (CEAccessPlanRisk10 _subItem in _subItems)
            {
                CTableTemplateRow10 _row = _tableTemplate.AddEmptyRow(enCTableRowType.Data);

                if (_firstRow)
                {
                    // Untyped categories have no entry in the fixed list, so their own Name is
                    // used as the label.
                    _row.AddCell(CLibraryUtils.ForceString(_planRiskCategory.Name));
                    _firstRow = false;
                }
                else
                {
                    _row.AddCell("");
                }
                _row.AddCell(CLibraryUtils.ForceString(_subItem.Issue));
                _row.AddCell(this.getProbabilityName(_subItem.ProbabilityTypeID));
            }
        }

        Render(ref slide, slideDetail, _tableTemplate, ref _count);
        return _count;
    }
    #endregion
   
    #region populate_CurrentSituation
    /// <summary>
    /// Builds an unmet-needs table with one percentage column per visible patient segment and
    /// renders it first. A second slide then gets a numbered reference table, and the "Ref. n" tags
    /// in the first table's cells point to it.
    /// </summary>
    private int populate_CurrentSituation(Slide slide, CESection10 section, CAccessPlanSlideDetail10 slideDetail)
    {
        int _count = 0;

        CTableTemplate10 _tableTemplate1 = this.getDefaultTableTemplate("Tbl_UnmetNeeds");
        CTableTemplate10 _tableTemplate2 = this.getDefaultTableTemplate("Tbl_References");

        List<CSectionDataItemBase10<enCEPatientSegmentType10>> _sectionColItems = new List<CSectionDataItemBase10<enCEPatientSegmentType10>>();
        _sectionColItems.Add(new CSectionDataItemBase10<enCEPatientSegmentType10>(enCEPatientSegmentType10.T1DM, "T1DM"));
        _sectionColItems.Add(new CSectionDataItemBase10<enCEPatientSegmentType10>(enCEPatientSegmentType10.T2DM_OVERALL, "T2DM Overall"));
        _sectionColItems.Add(new CSectionDataItemBase10<enCEPatientSegmentType10>(enCEPatientSegmentType10.T2DM_INSULIN_NAIVE, "T2DM - Insulin Naïve"));
        _sectionColItems.Add(new CSectionDataItemBase10<enCEPatientSegmentType10>(enCEPatientSegmentType10.T2DM_BASAL_OAD, "T2DM - Basal + OAD"));
        _sectionColItems.Add(new CSectionDataItemBase10<enCEPatientSegmentType10>(enCEPatientSegmentType10.T2DM_BASAL_BOLUS, "T2DM - Basal Bolus"));

        CEAccessPlanSituationPatientSegmentType10[] _dataPatientSegmentTypes = this.ExportItem.PlanSituationPatientSegmentTypes;
        CEAccessPlanReference10[] _dataReferences = this.ExportItem.PlanReferences;
        CEAccessPlanUnmetNeed10[] _dataUnmetNeeds = this.ExportItem.PlanUnmetNeeds;
        CEAccessPlanSituation10[] _situations = this.ExportItem.Situations;
        if (_dataPatientSegmentTypes == null)
        {
            _dataPatientSegmentTypes = new CEAccessPlanSituationPatientSegmentType10[0];
        }

        if (_dataReferences == null)
        {
            _dataReferences = new CEAccessPlanReference10[0];
        }

        if (_dataUnmetNeeds == null)
        {
            _dataUnmetNeeds = new CEAccessPlanUnmetNeed10[0];
        }

        if (_situations == null)
        {
            _situations = new CEAccessPlanSituation10[0];
        }

        // Each ReferenceID is mapped to a display number that starts at 1 and follows array order.
        // For example, references with IDs 17 and 9 become 1 and 2, and their names are stored as
        // Text. Dictionary.Add throws if a ReferenceID repeats.
        Dictionary<int, CSectionDataItemBase10<int>> _depReferences = new Dictionary<int, CSectionDataItemBase10<int>>();

        for (int i = 0; i < _dataReferences.Length; i++)
        {
            CSectionDataItemBase10<int> _refItem = new CSectionDataItemBase10<int>();
            CEAccessPlanReference10 _planRef = _dataReferences[i];
            _refItem.ID = i + 1;
            _refItem.Text = CLibraryUtils.ForceString(_planRef.Name);
            _depReferences.Add(_planRef.ReferenceID, _refItem);
        }

        // Segment type IDs 2, 3 and 4 start hidden. Each becomes visible only if a segment record
        // with that ID has HasPatients true. Segments not in this dictionary are always shown.
        Dictionary<int, bool> _depDict = new Dictionary<int, bool>();
        _depDict.Add(2, false);
        _depDict.Add(3, false);
        _depDict.Add(4, false);

        // The keys are copied with ToList because the loop assigns into _depDict, and changing a
        // dictionary while enumerating its Keys view would throw. For each key, the first matching
        // segment record decides the value.
        foreach (int _patientSegmentTypeID in _depDict.Keys.ToList<int>())
        {
            foreach (CEAccessPlanSituationPatientSegmentType10 _dataPatientSegmentType in _dataPatientSegmentTypes)
            {
                if (_dataPatientSegmentType.PatientSegmentTypeID == _patientSegmentTypeID)
                {
                    _depDict[_patientSegmentTypeID] = _dataPatientSegmentType.HasPatients;
                    break;
                }
            }
        }

        //First Page

        CTableTemplateRow10 _headerRow = _tableTemplate1.AddEmptyRow(enCTableRowType.Header);
        // The header has the label column plus one column per visible segment, in the order of
        // _sectionColItems.
        _headerRow.AddCell("Unmet Needs");
        foreach (CSectionDataItemBase10<enCEPatientSegmentType10> _colItem in _sectionColItems)
        {
            enCEPatientSegmentType10 _patientSegmentType = _colItem.ID;
            bool _hasPatients = true;
            // The data loop below repeats this visibility test, so every data row has the same
            // number of cells as the header.
            if(_depDict.ContainsKey((int)_patientSegmentType))
            {
                _hasPatients = _depDict[(int)_patientSegmentType];
            }
            
            if(_hasPatients)
            {
                _headerRow.AddCell(_colItem.Text);
            }
        }

        foreach (CEAccessPlanUnmetNeed10 _dataUnmetNeed in _dataUnmetNeeds)
        {
            CTableTemplateRow10 _dataRow = _tableTemplate1.AddEmptyRow(enCTableRowType.Data);
            string _unmetNeedName = "";
            // Type IDs 1 to 6 map to fixed labels, while type 7 uses the record's own Name. A
            // missing or other type ID leaves the first cell empty.
            if ((_dataUnmetNeed.UnmetNeedTypeID == null) == false && (_dataUnmetNeed.UnmetNeedTypeID.HasValue))
            {
                if ((_dataUnmetNeed.UnmetNeedTypeID == null) == false && (_dataUnmetNeed.UnmetNeedTypeID.HasValue))
                {
                    switch (_dataUnmetNeed.UnmetNeedTypeID.Value)
                    {
                        case 1:
                            _unmetNeedName = "% of patients not at target A1C";
                            break;
                        case 2:
                            _unmetNeedName = "% of patients with severe hypoglycemia";
                            break;
                        case 3:
                            _unmetNeedName = "% of patients with documented or symptomatic hypoglycemia";
                            break;
                        case 4:
                            _unmetNeedName = "% of patients with nocturnal hypoglycemia";
                            break;
                        case 5:
                            _unmetNeedName = "% of patients with non-severe hypoglycemia";
                            break;
                        case 6:
                            _unmetNeedName = "% of patients who drop out from basal insulin treatment after first year";
                            break;
                        case 7:
                            _unmetNeedName = CLibraryUtils.ForceString(_dataUnmetNeed.Name);
                            break;
                        default:
                            break;
                    }
                }
            }
            _dataRow.AddCell(_unmetNeedName);

            foreach (CSectionDataItemBase10<enCEPatientSegmentType10> _colItem in _sectionColItems)
            {
                enCEPatientSegmentType10 _patientSegmentType = _colItem.ID;
                bool _hasPatients = true;
                if (_depDict.ContainsKey((int)_patientSegmentType))
                {
                    _hasPatients = _depDict[(int)_patientSegmentType];
                }

                if (_hasPatients)
                {
                    // A new, empty situation stands in when no record matches, so the cell shows
                    // FormatPercentage of its default Pct and no reference tag.
                    CEAccessPlanSituation10 _situation = new CEAccessPlanSituation10();

                    // A situation is matched on both the unmet need and the patient segment, and
                    // the first match in array order is used.
                    foreach (CEAccessPlanSituation10 _planSituation in _situations)
                    {
                        if (_planSituation.AccessPlanUnmetNeedID == _dataUnmetNeed.AccessPlanUnmetNeedID &&
                            _planSituation.PatientSegmentTypeID == (int)_patientSegmentType)
                        {
                            _situation = _planSituation;
                            break;
                        }
                    }

                    // When a ReferenceID is set, the cell adds a new line with "Ref." and that
                    // reference's display number. For example, ReferenceID 9 from the example
                    // above shows "Ref. 2".
                    int? _refID = _situation.ReferenceID;
                    _dataRow.AddCell(FormatPercentage(_situation.Pct, false, this.UserLocalization) + 
                        ((_refID.HasValue && _refID != null)? System.Environment.NewLine + String.Format("Ref. {0}", _depReferences[_refID.Value].ID):""));
                }
            }
        }

        _tableTemplate1.ApplySlideOffset = true;
        Render(ref slide, slideDetail, _tableTemplate1, ref _count);

        //Second Page
        CTableTemplateRow10 _headerRow2 = _tableTemplate2.AddEmptyRow(enCTableRowType.Header);
        _headerRow2.AddCell("");
        _headerRow2.AddCell("Reference");

        // Reference rows are ordered by display number, so they follow the original array order
        // and match the numbers used in the tags.
        foreach (CSectionDataItemBase10<int> _depItem in _depReferences.Values.OrderBy(o => o.ID))
        {
            CTableTemplateRow10 _dataRow2 = _tableTemplate2.AddEmptyRow(enCTableRowType.Data);
            _dataRow2.AddCell(_depItem.ID.ToString());
            _dataRow2.AddCell(_depItem.Text);
        }

        // The reference rows are shrunk to 60% of the template's default row height. For example,
        // a height of 1000 becomes 600, so more references fit on the slide.
        _tableTemplate2.RowHeight = (int)(_tableTemplate2.RowHeight * 0.6f);

        // The reference table is rendered on a content slide cloned at the current slide's
        // position, and _count is updated through the ref parameter.
        slide = this.cloneTemplateSlide(enCSlideTemplateType10.Content, slide.SlidePosition, slideDetail, ref _count);
        _tableTemplate2.ApplySlideOffset = true;
        Render(ref slide, slideDetail, _tableTemplate2, ref _count);
        return _count;
    }
    #endregion
}
