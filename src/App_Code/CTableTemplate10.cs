/*
 * Fills presentation slides for three plan sections from data held on ExportItem: a stakeholder
 * milestone table, a resource allocation text block, and a roadmap evidence table followed by a
 * numbered references table. Each populate method builds table or text templates and hands them to
 * Render or RenderGroup, which lay them onto the slide. Each method starts a page counter at zero,
 * passes it by ref through every rendering and slide-cloning call, and returns it. Missing export
 * data is replaced with empty arrays or empty entities, so the tables still get their header rows.
 * The roadmap path builds fixed segment, product and evidence group lists and filters strategy
 * evidence through isExportRoadmapStrategyEvidenceDetail. It also records in
 * SectionRoadmapHasOtherColumnExport whether an Other column is shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

using Aspose.Slides;
using Welravia.Library.Utils;
using Project10.Business.Entities;
using Project10.Service.Client;

/// <summary>
/// This is the custom presentation builder for the access plan project.
/// </summary>
public partial class CPresentationBuilder10 : CPresentationBuilderBase10
{
    /// <summary>
    /// Builds a five-column milestone table with one data row per stakeholder milestone and renders
    /// it, paginating as needed. It then lets configureChartSlides continue on the same slide and
    /// page counter, and returns the page count both calls accumulated.
    /// </summary>
    private int populate_StakeholderPlan(Slide slide, CESection10 section, CAccessPlanSlideDetail10 slideDetail)
    {
        int pageCount = 0;

        CEAccessPlanStakeholderMilestone10[] _planStakeholders = ExportItem.PlanStakeholderMilestones;

        // configure the template
        CTableTemplate10 _tbl = this.getDefaultTableTemplate("Tbl_StakeholderMilestones");

        // A null milestone list becomes an empty array, so the table is still rendered with its
        // header row and no data rows.
        if (_planStakeholders == null)
        {
            _planStakeholders = new CEAccessPlanStakeholderMilestone10[0];
        }

        // add the row headers
        CTableTemplateRow10 _row = _tbl.AddEmptyRow(enCTableRowType.Header);

        // NOTE:
        //  add each header in the order before looping over the data
        //  to apply the data to the header and have it repeat for each additional table created due to pagination
        _row.AddCell("Stakeholders /" + Environment.NewLine + "Market Access Bodies");
        _row.AddCell("Tactics and Submission" + Environment.NewLine + "Involving Stakeholder");
        _row.AddCell("Start");
        _row.AddCell("End");
        _row.AddCell("Milestone Type");

        // The data loop below runs once per header cell, here 5, so every data row has exactly as
        // many cells as the header.
        int _maxColumnCount = _row.Cells.Count;

        // add the data
        foreach (CEAccessPlanStakeholderMilestone10 item in _planStakeholders)
        {
            var row = _tbl.AddEmptyRow(enCTableRowType.Data);

            for (var i = 0; i < _maxColumnCount; i++)
            {
                var text = "";

                // The cases map column index to field and must stay in the same order as the
                // header cells above. A column added to the header without a case here would get
                // an empty string.
                switch (i)
                {
                    case 0:
                        text = item.Name;
                        break;
                    case 1:
                        text = item.TacticsSubmission;
                        break;
                    case 2:
                        // Start and end cells are each formatted from a month and year pair by
                        // getMilestoneExpectedDate.
                        text = getMilestoneExpectedDate(item.StartMonth, item.StartYear);
                        break;
                    case 3:
                        text = getMilestoneExpectedDate(item.EndMonth, item.EndYear);
                        break;
                    case 4:
                        // The type column shows a name resolved from MilestoneTypeID, not the raw
                        // ID.
                        text = getMilestoneTypeName(item.MilestoneTypeID);
                        break;
                }

                row.AddCell(text);
            }
        }

        _tbl.ApplySlideOffset = true;

        // render the table to the slide
        Render(ref slide, slideDetail, _tbl, ref pageCount);

        // fill in the charts to the slides
        configureChartSlides(slide, section.SectionID, slideDetail, ref pageCount);

        return pageCount;
    }

    /// <summary>
    /// Renders a subheading and the plan's resource allocation description as a group of text
    /// blocks, and returns the resulting page count.
    /// </summary>
    private int populate_ResourceAllocation(Slide slide, CESection10 section, CAccessPlanSlideDetail10 slideDetail)
    {
        int pageCount = 0;

        CEAccessPlanResourceAllocation10 _planResourceAllocation = ExportItem.PlanResourceAllocation;
        var items = new List<Object>();

        // A missing allocation becomes an empty entity, so the heading still renders and
        // ForceString turns the null description into text.
        if (_planResourceAllocation == null)
        {
            _planResourceAllocation = new CEAccessPlanResourceAllocation10();
        }

        var rt = new CTextTemplate10("Resource Allocation to the Diabetes Portfolio") { TextType = enCTextTemplateType10.Subheading };
        // Only the heading is flagged to apply the slide offset; the description block relies on
        // RenderGroup placing it after the heading.
        rt.ApplySlideOffset = true;
        // Both blocks get the same box ratio of 0.9 by 0.1.
        rt.SetBoxRatio(0.9f, 0.1f);
        var content = new CTextTemplate10(CLibraryUtils.ForceString(_planResourceAllocation.Description));
        content.SetBoxRatio(0.9f, 0.1f);

        items.Add(rt);
        items.Add(content);

        RenderGroup(ref slide, slideDetail, items, ref pageCount);

        return pageCount;
    }

    /// <summary>
    /// Builds the roadmap grid of patient segment, comparator and evidence group columns, colours
    /// the evidence type legend shapes on the slide, and renders the grid. It then clones a content
    /// slide and renders the numbered evidence references on it. The returned count covers every
    /// page these steps add.
    /// </summary>
    private int populate_Roadmap(Slide slide, CESection10 section, CAccessPlanSlideDetail10 slideDetail)
    {
        int pageCount = 0;

        // declare local variables
        CEAccessPlanStrategyEvidence10[] _planStrategyEvidences = ExportItem.PlanStrategyEvidences;
        CEAccessPlanStrategyEvidenceDetail10[] _planStrategyEvidenceDetails = ExportItem.PlanStrategyEvidenceDetails;
        CEAccessPlanStrategyEvidenceMarket10 _planStrategyEvidenceMarket = ExportItem.PlanStrategyEvidenceMarket;
        CEAccessPlanStrategyEvidenceReference10[] _planStrategyEvidenceReferences = ExportItem.PlanStrategyEvidenceReferences;

        // define and populate the evidence type detail lookup 
        Dictionary<string, CEAccessPlanStrategyEvidenceDetail10> _evidenceLookup = new Dictionary<string, CEAccessPlanStrategyEvidenceDetail10>();

        // define and populate the patient segments to extract
        List<CSectionDataItemBase10<enCEPatientSegmentTypeStrategy10>> _markets = new List<CSectionDataItemBase10<enCEPatientSegmentTypeStrategy10>>();
        // The order of this list decides the order of the segment row groups in the table.
        _markets.Add(new CSectionDataItemBase10<enCEPatientSegmentTypeStrategy10>(enCEPatientSegmentTypeStrategy10.TypeIIBOTAndInsulinNaive, "Type II BOT and Insulin Naive"));
        _markets.Add(new CSectionDataItemBase10<enCEPatientSegmentTypeStrategy10>(enCEPatientSegmentTypeStrategy10.TypeIIBasalBolus, "Type II Basal Bolus"));
        _markets.Add(new CSectionDataItemBase10<enCEPatientSegmentTypeStrategy10>(enCEPatientSegmentTypeStrategy10.TypeI, "Type I"));

        // define and populate the products to evaluate
        List<CSectionDataItemBase10<enCEProduct10>> _products = new List<CSectionDataItemBase10<enCEProduct10>>();
        // Product texts start empty and are filled below from the linked product names; any
        // product left without a name is dropped before the table is built.
        _products.Add(new CSectionDataItemBase10<enCEProduct10>(enCEProduct10.Tresiba, ""));
        _products.Add(new CSectionDataItemBase10<enCEProduct10>(enCEProduct10.Xultophy, ""));
        _products.Add(new CSectionDataItemBase10<enCEProduct10>(enCEProduct10.Ryzodeg, ""));
        _products.Add(new CSectionDataItemBase10<enCEProduct10>(enCEProduct10.Antidiabetics, ""));
        _products.Add(new CSectionDataItemBase10<enCEProduct10>(enCEProduct10.Ryzodegv2, ""));

        // pull the evidence type color lookup from the value stack
        var _evidenceTypeResult = ProjectService.EvidenceTypeGetByForeignKey(0, true, 0, 0);
        var _evidenceTypes = new CEEvidenceType10s();
        // When this cached colour map is present, its existing entries are overwritten in place
        // with the legend colours read below.
        var _evidenceColor = getCacheData("EvidenceTypeColorLookup") as Dictionary<int, System.Drawing.Color>;

        // A null result, non-enumerable data or a list of another type all fall through to the
        // null check below, which leaves an empty evidence type list.
        if (_evidenceTypeResult != null)
        {
            var _dataEnumerable = _evidenceTypeResult.Data as CServiceDataEnumerable;

            if (_dataEnumerable != null)
            {
                _evidenceTypes = _dataEnumerable.List as CEEvidenceType10s;
            }
        }

        if (_evidenceTypes == null)
        {
            _evidenceTypes = new CEEvidenceType10s();
        }

        if (_planStrategyEvidences == null)
        {
            _planStrategyEvidences = new CEAccessPlanStrategyEvidence10[0];
        }

        if (_planStrategyEvidenceDetails == null)
        {
            _planStrategyEvidenceDetails = new CEAccessPlanStrategyEvidenceDetail10[0];
        }

        if (_planStrategyEvidenceMarket == null)
        {
            _planStrategyEvidenceMarket = new CEAccessPlanStrategyEvidenceMarket10();
        }

        if (_planStrategyEvidenceReferences == null)
        {
            _planStrategyEvidenceReferences = new CEAccessPlanStrategyEvidenceReference10[0];
        }

        // pull all the link product(s) to label the items
        CEProduct10s _linkProducts = CSCProduct10.Instance().GetByForeignKey();

        if (_linkProducts == null)
        {
            _linkProducts = new CEProduct10s();
        }

        // NOTE:
        //  loop over the static list of products to apply the product names
        foreach (CSectionDataItemBase10<enCEProduct10> _product in _products)
        {
            CEProduct10 _linkProduct = null;
            // Products are matched by casting the enum value to int and comparing it with
            // ProductID; the first match supplies the name.
            int _product_ID = (int)_product.ID;

            foreach (CEProduct10 _item in _linkProducts)
            {
                if (_item.ProductID == _product_ID)
                {
                    _linkProduct = _item;
                    break;
                }
            }

            if (_linkProduct != null)
            {
                _product.Text = _linkProduct.Name;
            }
        }

        // Removes every product with no linked name, or whose linked name is empty. Only the
        // remaining products can produce rows.
        _products.RemoveAll(o => CLibraryUtils.ForceString(o.Text).Equals(String.Empty));

        CTableTemplate10 _tbl = this.getDefaultTableTemplate("Tbl_Roadmap");
        _tbl.AnchorShapeID = "%%ROADMAP_TABLE%%";
        _tbl.IsCallback = true;

        // extract the primary comparator
        int? _primaryProductID = null;
        bool _hasSecondaryProduct = false;
        int? _secondaryProductID = null;
        string _customPrimaryComparator = "";
        string _customSecondaryComparator = "";
        bool _hasCostEffectiveness = false;

        // This member is reset on each call and set again only by the detail loop below, so the
        // Other column depends on this export's data alone.
        SectionRoadmapHasOtherColumnExport = false;

        if (_planStrategyEvidenceMarket != null)
        {
            _primaryProductID = _planStrategyEvidenceMarket.PrimaryProductID;
            _customPrimaryComparator = CLibraryUtils.ForceString(_planStrategyEvidenceMarket.PrimaryCustomComparatorTreatment);

            // When a primary product is chosen, its name replaces the custom comparator text; the
            // secondary comparator follows the same rule below.
            if (_primaryProductID.HasValue)
            {
                    _customPrimaryComparator = CLibraryUtils.ForceString(_planStrategyEvidenceMarket.PrimaryProductIDName);
            }

            _hasSecondaryProduct = _planStrategyEvidenceMarket.HasSecondaryProduct;
            _secondaryProductID = _planStrategyEvidenceMarket.SecondaryProductID;
            _customSecondaryComparator = CLibraryUtils.ForceString(_planStrategyEvidenceMarket.SecondaryCustomComparatorTreatment);

            if (_secondaryProductID.HasValue)
            {
                    _customSecondaryComparator = CLibraryUtils.ForceString(_planStrategyEvidenceMarket.SecondaryProductIDName);
            }

            _hasCostEffectiveness = _planStrategyEvidenceMarket.HasCostEffectiveness;
        }

        // filter the export items
        // NOTE:
        //  export only the "registered" comparators
        var _filteredStratEvidences = _planStrategyEvidences.Where(o => isExportRoadmapStrategyEvidenceDetail(o, 
            _primaryProductID, _customPrimaryComparator, _hasSecondaryProduct, _secondaryProductID, _customSecondaryComparator));

        // Cast once so the detail loop can compare it with the integer PlanEvidenceGroupID.
        int _otherEvidenceGroupID = (int)enCEPlanEvidenceGroup10.Other;

        // NOTE:
        //  loop over the rows to compile the evidence lookup
        //  also determine if there is any "other" evidence to show the other column
        foreach (CEAccessPlanStrategyEvidenceDetail10 _planStrategyEvidenceDetail in _planStrategyEvidenceDetails)
        {
            // Details are keyed on strategy evidence, evidence group and the local flag, the same
            // three parts setRoadmapEvidenceTypeCells receives through the lookup.
            var _evidenceKey = getRoadmapStrategyEvidenceDetailKey(_planStrategyEvidenceDetail.StrategyEvidenceID, _planStrategyEvidenceDetail.PlanEvidenceGroupID, _planStrategyEvidenceDetail.IsLocal);

            // Duplicate keys do not fail; the later detail replaces the earlier one.
            if (_evidenceLookup.ContainsKey(_evidenceKey))
            {
                _evidenceLookup[_evidenceKey] = _planStrategyEvidenceDetail;
            }
            else
            {
                _evidenceLookup.Add(_evidenceKey, _planStrategyEvidenceDetail);
            }

            // The Other column is switched on by the first detail in the Other group that has an
            // evidence type and belongs to an exported strategy evidence. Once it is on, later
            // details skip this check.
            if (!SectionRoadmapHasOtherColumnExport && _planStrategyEvidenceDetail.PlanEvidenceGroupID == _otherEvidenceGroupID)
            {
                if (_planStrategyEvidenceDetail.EvidenceTypeID.HasValue)
                {
                    // The filtered query is deferred, so each Any re-runs
                    // isExportRoadmapStrategyEvidenceDetail over all strategy evidences.
                    if (_filteredStratEvidences.Any(o => o.StrategyEvidenceID == _planStrategyEvidenceDetail.StrategyEvidenceID))
                    {
                        SectionRoadmapHasOtherColumnExport = true;
                    }
                }
            }
        }

        foreach (CEEvidenceType10 _evidenceType in _evidenceTypes)
        {
            // Legend shapes are found by a placeholder name built from the evidence type ID; types
            // with no such shape on the slide are skipped.
            var _item = slide.FindShape("%%EVIDENCE_TYPE_" + _evidenceType.EvidenceTypeID + "%%");

            if (_item != null)
            {
                System.Drawing.Color _legend = System.Drawing.Color.Transparent;

                try
                {
                    string _legendHex = CLibraryUtils.ForceString(_evidenceType.LegendHex);
                    // A hex value without a leading '#' gets one so ColorTranslator.FromHtml can
                    // parse it; an empty value is passed unchanged.
                    if (_legendHex != "" && !_legendHex.StartsWith("#"))
                    {
                        _legendHex = "#" + _legendHex;
                    }

                    _legend = System.Drawing.ColorTranslator.FromHtml(_legendHex);

                    // Only IDs already present in the cached map are updated; no new keys are
                    // added.
                    if (_evidenceColor.ContainsKey(_evidenceType.EvidenceTypeID))
                    {
                        _evidenceColor[_evidenceType.EvidenceTypeID] = _legend;
                    }
                }
                catch (Exception)
                {
                }

                // Any exception above is swallowed, and the shape gets whatever colour was
                // assigned before it. That colour is Transparent when parsing fails.
                _item.FillFormat.ForeColor = _legend;
            }
        }

        CTableTemplateRow10 _row = null;

        _row = _tbl.AddEmptyRow(enCTableRowType.Header);
        _row.AddCell("Patient Segment");
        _row.AddCell("Comparator Treatment");

        // Starts at 2 for the segment and comparator columns; the loop below adds one per Global
        // or Local cell.
        int _maxColumnCount = _row.Cells.Count;

        // NOTE:
        //  manually add the evidence type columns
        //  RE: there is not a master list to source column names yet exist to drive this off of
        var _planEvidenceGroupItems = new List<CSectionDataItemBase10<enCEPlanEvidenceGroup10>>();

        _planEvidenceGroupItems.Add(new CSectionDataItemBase10<enCEPlanEvidenceGroup10>(enCEPlanEvidenceGroup10.A1C, "A1C"));
        _planEvidenceGroupItems.Add(new CSectionDataItemBase10<enCEPlanEvidenceGroup10>(enCEPlanEvidenceGroup10.NoctHypo, "Noct Hypo"));
        _planEvidenceGroupItems.Add(new CSectionDataItemBase10<enCEPlanEvidenceGroup10>(enCEPlanEvidenceGroup10.DocSympHypo, "Doc Symp Hypo"));
        _planEvidenceGroupItems.Add(new CSectionDataItemBase10<enCEPlanEvidenceGroup10>(enCEPlanEvidenceGroup10.CoreModel, "Core Model"));
        _planEvidenceGroupItems.Add(new CSectionDataItemBase10<enCEPlanEvidenceGroup10>(enCEPlanEvidenceGroup10.CostUtilityModel, "Cost-Utility Model"));

        if (SectionRoadmapHasOtherColumnExport)
        {
            _planEvidenceGroupItems.Add(new CSectionDataItemBase10<enCEPlanEvidenceGroup10>(enCEPlanEvidenceGroup10.Other, "Other"));
        }

        // Health technology evaluation is always the last group, after Other when that is shown.
        _planEvidenceGroupItems.Add(new CSectionDataItemBase10<enCEPlanEvidenceGroup10>(enCEPlanEvidenceGroup10.HealthTechnologyEvaluation, ""));

        // NOTE:
        //  define which evidence groups also show the local column
        var _evidenceInfo = new Dictionary<enCEPlanEvidenceGroup10, bool>();

        // These flags decide which groups also get a Local column. Groups not listed, such as A1C,
        // show Global only.
        _evidenceInfo.Add(enCEPlanEvidenceGroup10.HealthTechnologyEvaluation, true);
        _evidenceInfo.Add(enCEPlanEvidenceGroup10.CoreModel, _hasCostEffectiveness);
        _evidenceInfo.Add(enCEPlanEvidenceGroup10.CostUtilityModel, _hasCostEffectiveness);

        if (SectionRoadmapHasOtherColumnExport)
        {
            _evidenceInfo.Add(enCEPlanEvidenceGroup10.Other, true);
        }

        foreach (var item in _planEvidenceGroupItems)
        {
            var _hasLocal = false;

            if (_evidenceInfo.ContainsKey(item.ID))
            {
                _hasLocal = _evidenceInfo[item.ID];
            }

            // The Other group gets no Global cell, so it only appears when its Local flag is true.
            if (item.ID != enCEPlanEvidenceGroup10.Other)
            {
                _row.AddCell("Global");
                // For example, with no cost effectiveness and no Other, the groups add 5 Global
                // cells plus Global and Local for health technology evaluation, giving 2 + 7 = 9
                // columns. With both, the count is 2 + 10 = 12.
                _maxColumnCount++;
            }

            if (_hasLocal)
            {
                _row.AddCell("Local");
                _maxColumnCount++;
            }
        }

        // insert the additional header rows above the column headers
        for (var i = 0; i < 2; i++)
        {
            _row = new CTableTemplateRow10(enCTableRowType.Header);

            for (var j = 0; j < _maxColumnCount; j++)
            {
                _row.Cells.Add("");
            }

            // Each blank row is inserted at index 0, so both end up above the Global/Local header
            // row. They use the final column count.
            _tbl.Rows.Insert(0, _row);
        }

        // NOTE:
        //  loop over the markets for row extraction
        foreach (CSectionDataItemBase10<enCEPatientSegmentTypeStrategy10> _option in _markets)
        {
            // Each segment starts with a row holding its name, padded with blank cells to the full
            // column count.
            _row = _tbl.AddEmptyRow(enCTableRowType.Data);
            _row.AddCell(_option.Text);

            // NOTE:
            //  manually add the remainder of the cells spanning
            for (var i = 0; i < _maxColumnCount - 1; i++)
            {
                _row.AddCell("");
            }

            // This per-market query is also deferred and is enumerated again for each product and
            // for the custom comparator rows.
            var _filteredStratEvidencesByMarket = _filteredStratEvidences.Where(o => o.PatientSegmentTypeStrategyID == (int)_option.ID);

            foreach (CSectionDataItemBase10<enCEProduct10> _product in _products)
            {
                CEAccessPlanStrategyEvidence10 _evidence = null;

                // Only the first evidence for a product in this segment is used; any later ones
                // for the same product produce no row.
                foreach (CEAccessPlanStrategyEvidence10 _stratEvidence in _filteredStratEvidencesByMarket)
                {
                        if (_stratEvidence.ProductID.HasValue && _stratEvidence.ProductID.Value == (int)_product.ID)
                        {
                            _evidence = _stratEvidence;

                            break;
                        }
                }

                if (_evidence != null)
                {
                    _row = _tbl.AddEmptyRow(enCTableRowType.Data);

                    for (var i = 0; i < _maxColumnCount; i++)
                    {
                        var _text = "";
                        bool _addCell = true;

                        switch (i)
                        {
                            case 0:
                                _text = "";
                                break;
                            case 1:
                                _text = _product.Text;
                                break;
                            default:
                                _addCell = false;

                                // The evidence cells are written by setRoadmapEvidenceTypeCells,
                                // not by AddCell below. It receives i by ref, so any advance it
                                // makes skips those columns in this loop.
                                setRoadmapEvidenceTypeCells(_row, _evidence.StrategyEvidenceID, _planEvidenceGroupItems, _evidenceLookup, ref i, _evidenceInfo);
                                break;
                        }

                        if (_addCell)
                        {
                            _row.AddCell(CLibraryUtils.ForceString(_text));
                        }
                    }
                }
            }

            // add the comparators following the products
            foreach (CEAccessPlanStrategyEvidence10 _evidence in _filteredStratEvidencesByMarket.Where(o => o.ProductID == null || !o.ProductID.HasValue))
            {
                // Evidence without a product gets a row per item, labelled with its custom
                // comparator text, after the product rows of the same segment.
                _row = _tbl.AddEmptyRow(enCTableRowType.Data);

                for (var i = 0; i < _maxColumnCount; i++)
                {
                    var _text = "";
                    bool _addCell = true;

                    switch (i)
                    {
                        case 0:
                            _text = "";
                            break;
                        case 1:
                            _text = _evidence.CustomComparatorTreatment;
                            break;
                        default:
                            _addCell = false;

                            setRoadmapEvidenceTypeCells(_row, _evidence.StrategyEvidenceID, _planEvidenceGroupItems, _evidenceLookup, ref i, _evidenceInfo);
                            break;
                    }

                    if (_addCell)
                    {
                        _row.AddCell(CLibraryUtils.ForceString(_text));
                    }
                }
            }
        }

        // Halves the row height, rounding up; for example, 25 becomes 13.
        _tbl.RowHeight = (int)Math.Ceiling((_tbl.RowHeight * 0.5));

        Render(ref slide, slideDetail, _tbl, ref pageCount);

        // load slides with "no content" layout for the reference printing
        CTableTemplate10 _tblRef = this.getDefaultTableTemplate("Tbl_StrategyEvidenceReferences");
        var _headerRow = _tblRef.AddEmptyRow(enCTableRowType.Header);
        _headerRow.AddCell("");
        _headerRow.AddCell("Reference");

        // Reference numbers are 1-based and follow the order of the references array.
        var _refOffset = 0;
        foreach (var _item in _planStrategyEvidenceReferences)
        {
            CTableTemplateRow10 _refRow = _tblRef.AddEmptyRow(enCTableRowType.Data);
            _refRow.AddCell((_refOffset + 1).ToString());
            _refRow.AddCell(CLibraryUtils.ForceString(_item.Name));

            _refOffset++;
        }

        // reduce the row height to fit
        _tblRef.RowHeight = (int)(_tblRef.RowHeight * 0.6f);

        // add slide
        slide = this.cloneTemplateSlide(enCSlideTemplateType10.Content, slide.SlidePosition, slideDetail, ref pageCount);

        // render table
        _tblRef.ApplySlideOffset = true;

        // The 0.6 reduction above truncates, so 22 becomes 13. This render targets the content
        // slide just cloned at the roadmap slide's position, which also advanced pageCount. With
        // no references, that slide still gets the header row.
        Render(ref slide, slideDetail, _tblRef, ref pageCount);

        return pageCount;
    }

    /// <summary>
    /// Decides whether a strategy evidence is exported: it must match the primary comparator, or
    /// the secondary one when a secondary is enabled. A match is by product ID when the rule names
    /// a product, otherwise by case-insensitive text.
    /// </summary>
    private bool isExportRoadmapStrategyEvidenceDetail(CEAccessPlanStrategyEvidence10 item, int? primaryProductID, string customPrimaryComparator, bool hasSecondaryComparator, int? secondaryProductID, string customSecondaryComparator)
    {
        var _retVal = false;
        var _productID = item.ProductID;
        bool _hasProductID = _productID.HasValue && _productID.HasValue;
        string _text = "";

        // The comparison text is the product name for product evidence and the custom comparator
        // text otherwise.
        if (_hasProductID)
        {
            _text = CLibraryUtils.ForceString(item.ProductIDName);
        }
        else
        {
            _text = CLibraryUtils.ForceString(item.CustomComparatorTreatment);
        }

        // The primary check runs only when a primary product ID is set. A custom-comparator item
        // can then still match by text, against the primary product's name supplied by the caller.
        if (!_retVal && primaryProductID.HasValue)
        {
            if (_hasProductID)
            {
                // Comparing an int with a nullable int yields false when the item has no product.
                _retVal = (primaryProductID.Value == _productID) && _productID.HasValue;
            }
            else
            {
                _retVal = _text.Equals(customPrimaryComparator, StringComparison.InvariantCultureIgnoreCase);
            }
        }

        if (!_retVal)
        {
            // When a secondary product ID is set, only product evidence can match it. Otherwise
            // the item's text is compared with the custom secondary comparator; for example,
            // "Metformin" matches "metformin".
            if (hasSecondaryComparator)
            {
                if (secondaryProductID.HasValue)
                {
                    _retVal = (secondaryProductID.Value == _productID) && _productID.HasValue;
                }
                else
                {
                    _retVal = _text.Equals(customSecondaryComparator, StringComparison.InvariantCultureIgnoreCase);
                }
            }
        }

        // For example, a primary ID of 5 with an item whose ProductID is 5 returns true; the same
        // item with primary ID 7 and no secondary returns false.
        return _retVal;
    }
}
