/*
 * Adapts a generic report handler to one model family: it reads comparator rows from flat report
 * fields, and uses the current user's role permissions to decide which headings, charts, table
 * columns, tables, field values and slides appear in an export. ConfigureExportInstance sets
 * headings and disables charts on the merge fields. UpdateDictionariesForPermissions blanks field
 * and chart values and lists slides to drop. PopulateMergeFieldWordCallback fills token tables in
 * a Word document. Each of these decisions goes through userHasRolePermission, which reads the
 * cached UserRoles, and the comparator lists and roles are built lazily once per instance and then
 * reused.
 */
using System.Collections.Generic;
using System;
using Welravia.Library.Base;
using Welravia.Library.Exceptions;
using Welravia.Library.Utils;
using Welravia.Web.Utils;
using Base.Business.Entities;
using Base.Service.Client;
using Project893.Business.Entities;
using System.Linq;

[Serializable]
public class CReportHandler893 : CReportHandlerBase
{
    #region Constants

    /// <summary>
    /// Report field holding the row count for both ComparatorCosts and ComparatorEfficacies, which
    /// read indexed fields 0 to this count minus one.
    /// </summary>
    public const string FIELD_COMPARATOR_COUNT           = "COMPARATOR_COUNT";
    /// <summary>
    /// Report field holding the row count for ComparatorSelections, kept separate from
    /// FIELD_COMPARATOR_COUNT.
    /// </summary>
    public const string FIELD_COMPARATOR_SELECTION_COUNT = "COMPARATOR_SELECTION_COUNT";
    /// <summary>
    /// Chart merge fields and chart dictionary keys are named with this prefix plus an enCChartType
    /// name, such as ChartID_DrugCostResponder; the text after the first underscore is parsed as
    /// the chart type.
    /// </summary>
    public const string FIELD_CHART_PREFIX               = "ChartID_";

    /// <summary>
    /// One row of the comparator selection table: a name and a regimen, both taken as raw strings
    /// from report fields.
    /// </summary>
    [Serializable]
    public class CComparatorSelection
    {
        public string Name     { get; set; }
        public string Regimen  { get; set; }
        
        public CComparatorSelection()
        {
            Name    = "";
            Regimen = "";
        }
    }

    /// <summary>
    /// One row of the costs table; values stay as the strings stored in the report fields and go
    /// into table cells unchanged, while unit price, monitoring and AE cost can be withheld by
    /// permission.
    /// </summary>
    [Serializable]
    public class CComparatorCost
    {
        public string ComparatorName                 { get; set; }
        public string UnitPrice                      { get; set; }
        public string MonitoringCostWeek             { get; set; }
        public string AE_CostWeek                    { get; set; }
        public string AnnualTreatmentYearOne         { get; set; }
        public string AnnualTreatmentSubsequentYears { get; set; }

        public CComparatorCost()
        {
            ComparatorName = "";
            UnitPrice = "";
            MonitoringCostWeek = "";
            AE_CostWeek = "";
            AnnualTreatmentYearOne = "";
            AnnualTreatmentSubsequentYears = "";
        }
    }

    /// <summary>
    /// One row of the efficacy table; every value after ComparatorName is a column that can be
    /// withheld by permission, in the order induction duration, ACR20, week 24, week 52.
    /// </summary>
    [Serializable]
    public class CComparatorEfficacy
    {
        public string ComparatorName    { get; set; } = "";
        public string InductionDuration { get; set; } = "";

        public string ACR20             { get; set; } = "";
        public string Pct_ARC20_WEEK24  { get; set; } = "";
        public string Pct_ARC20_WEEK52  { get; set; } = "";

        public CComparatorEfficacy()
        {
            ComparatorName = "";
            InductionDuration = "";
            ACR20 = "";
            Pct_ARC20_WEEK24 = "";
            Pct_ARC20_WEEK52 = "";
        }
    }

    /// <summary>
    /// Chart kinds recognised in chart field names; None is the fallback when the name part does
    /// not parse, and such charts are left untouched.
    /// </summary>
    [Serializable]
    public enum enCChartType
    {
        None = 0,
        ExpectedCostPatient,
        ExpectedCostsPerPatientNoEfficacy,
        DrugCostResponder,
        EndInductionPhase,
        PatientsTreatment
    }

    /// <summary>
    /// Table kinds matched against a token table's TableIndex converted to text: 0 is
    /// ComparatorSelection, 1 Costs, 2 Efficacy, 3 FixedBudgetAnalysis; anything else falls back to
    /// None and the table is populated without added rows.
    /// </summary>
    [Serializable]
    public enum enCTemplateTableType
    {
        None = -1,
        ComparatorSelection,
        Costs,
        Efficacy,
        FixedBudgetAnalysis
    }

    /// <summary>
    /// Lazily filled caches behind ComparatorSelections, ComparatorCosts and ComparatorEfficacies;
    /// null means the list has not been built yet.
    /// </summary>
    private List<CComparatorSelection> m_comparatorSelections;
    private List<CComparatorCost>      m_comparatorCosts;
    private List<CComparatorEfficacy>  m_comparatorEfficacy;  

    /// <summary>
    /// Cached role list for the signed-in user, built on the first read of UserRoles and kept for
    /// the life of this handler.
    /// </summary>
    private CERoles m_userRoles;

    #endregion

    #region Accessors

    /// <summary>
    /// Builds the user's roles once: with no signed-in user (AuthUserID 0) or no stored user-role
    /// links, an empty role-ID sequence is passed to the role manager's filter, and only the roles
    /// it returns are kept. The returned list is created before any filtering, so callers can
    /// enumerate it even when it is empty.
    /// </summary>
    public CERoles UserRoles
    {
        get
        {
            if (m_userRoles == null)
            {
                CEUserRoles userRoles = null;
                if (CAppManager.ProjectHandler.AuthUserID != 0)
                {
                    userRoles = CSCUserRole.Instance().GetByForeignKey(CAppManager.ProjectHandler.AuthUserID, 0, 0);
                }

                if (userRoles == null)
                {
                    userRoles = new CEUserRoles();
                }


                m_userRoles = new CERoles();
                // Role IDs come from the stored user-role links; the role manager decides which of
                // them become roles here, and each returned item is cast to CERole.
                var filteredRoles = CAppManager.ProjectHandler.RoleManager.GetFilteredRoles(userRoles.Select(o => o.RoleID));
                if (filteredRoles != null && filteredRoles.Any())
                {
                    m_userRoles.AddRange(filteredRoles.Select(o => (CERole)o));
                }
            }

            return m_userRoles;
        }
    }

    /// <summary>
    /// Read through CUtils.ForceInt with 0 passed as the fallback; a count of 0 leaves both the
    /// cost and efficacy lists empty.
    /// </summary>
    public int ComparatorCount
    {
        get { return CUtils.ForceInt(GetReportField(FIELD_COMPARATOR_COUNT), 0); }
    }

    public int ComparatorSelectionCount
    {
        get { return CUtils.ForceInt(GetReportField(FIELD_COMPARATOR_SELECTION_COUNT), 0);}
    }

    /// <summary>
    /// Reads an indexed report field: format COSTS_UNIT_PRICE_{0} with index 2 reads the field
    /// COSTS_UNIT_PRICE_2.
    /// </summary>
    string getFieldValue(string format, int index)
    {
        return GetReportField(string.Format(format, index));
    }

    /// <summary>
    /// Built on first read from fields COMPARATOR_SELECTION_NAME_i and
    /// COMPARATOR_SELECTION_REGIMEN_i for i from 0 to ComparatorSelectionCount minus 1, then
    /// reused; later changes to those report fields are not picked up by this instance.
    /// </summary>
    private List<CComparatorSelection> ComparatorSelections
    {
        get
        {
            if (m_comparatorSelections == null)
            {
                m_comparatorSelections = new List<CComparatorSelection>();
                // The loop bound is a property that re-reads and re-parses the count field on each
                // pass.
                for (int i = 0; i < ComparatorSelectionCount; i++)
                {
                    CComparatorSelection item = new CComparatorSelection
                    {
                        Name = getFieldValue("COMPARATOR_SELECTION_NAME_{0}", i),
                        Regimen = getFieldValue("COMPARATOR_SELECTION_REGIMEN_{0}", i)
                    };
                    m_comparatorSelections.Add(item);
                }
            }
            return m_comparatorSelections;
        }
    }

    /// <summary>
    /// Same lazy pattern as ComparatorSelections, reading six COSTS_* fields per index up to
    /// ComparatorCount; these field name stems are the ones UpdateDictionariesForPermissions
    /// blanks, such as COSTS_UNIT_PRICE_0.
    /// </summary>
    private List<CComparatorCost> ComparatorCosts
    {
        get
        {
            if (m_comparatorCosts == null)
            {
                m_comparatorCosts = new List<CComparatorCost>();
                for (int i = 0; i < ComparatorCount; i++)
                {
                    CComparatorCost item = new CComparatorCost
                    {
                        ComparatorName                 = getFieldValue("COSTS_COMPARATOR_NAME_{0}", i),
                        UnitPrice                      = getFieldValue("COSTS_UNIT_PRICE_{0}", i),
                        MonitoringCostWeek             = getFieldValue("COSTS_MONITOR_COST_{0}", i),
                        AE_CostWeek                    = getFieldValue("COSTS_UNIT_AE_COST_{0}", i),
                        AnnualTreatmentYearOne         = getFieldValue("COSTS_UNIT_ANNUAL_TREATMENT_YEAR_ONE_{0}", i),
                        AnnualTreatmentSubsequentYears = getFieldValue("COSTS_UNIT_ANNUAL_TREATMENT_SUB_YEARS_{0}", i),
                    };
                    m_comparatorCosts.Add(item);
                }
            }
            return m_comparatorCosts;
        }
    }
   
    /// <summary>
    /// Same lazy pattern, reading five EFFICACY_* fields per index; it shares ComparatorCount with
    /// the costs list, so both tables get the same number of rows when built from the same count.
    /// </summary>
    private List<CComparatorEfficacy> ComparatorEfficacies
    {
        get
        {
            if (m_comparatorEfficacy == null)
            {
                m_comparatorEfficacy = new List<CComparatorEfficacy>();

                for (int i = 0; i < ComparatorCount; i++)
                {
                    CComparatorEfficacy item = new CComparatorEfficacy
                    {
                        ComparatorName    = getFieldValue("EFFICACY_COMPARATOR_NAME_{0}", i),
                        InductionDuration = getFieldValue("EFFICACY_INDUCTION_DURATION_{0}", i),
                        ACR20             = getFieldValue("EFFICACY_ARC20_{0}", i),
                        Pct_ARC20_WEEK24  = getFieldValue("EFFICACY_PCT_ARC20_WEEK24_{0}", i),
                        Pct_ARC20_WEEK52  = getFieldValue("EFFICACY_PCT_ARC20_WEEK52_{0}", i),
                    };

                    m_comparatorEfficacy.Add(item);
                }
            }
            return m_comparatorEfficacy;
        }
    }
    #endregion

    #region Public Functions

    /// <summary>
    /// For PowerPoint exports the requested file name is ignored and the template is chosen by
    /// model, so ModelID 893-PSO looks up Template_PresentationReport_893-PSO with the same
    /// extensions; other export types use the requested name unchanged.
    /// </summary>
    public override string GetTemplateFilePath(string fileNameWithoutExtension, string[] arrExt)
    {
        string filePath = "";

        if (ExportType == enCReportExportType.PPT)
        {
            //get template based on the modelID 
            filePath = base.GetTemplateFilePath(string.Format("Template_PresentationReport_{0}", ModelID), arrExt);
        }
        else
        {
            filePath = base.GetTemplateFilePath(fileNameWithoutExtension, arrExt);
        }

        return filePath;
    }

    /// <summary>
    /// Runs the base configuration first, then adjusts text and graphic merge fields for the
    /// current user; section headings become empty text when their section is hidden, matching the
    /// tables hidden in PopulateMergeFieldWordCallback.
    /// </summary>
    public override void ConfigureExportInstance(ref CExportBase instance)
    {
        base.ConfigureExportInstance(ref instance);
        var txtFields = instance.MergeFields.Where(o => o.FieldType == enCReportMergeFieldType.Text);
        foreach (var item in txtFields)
        {
            switch (item.FieldName)
            {
                case "HEADING_COSTS": item.Text = toggleCostSection() ? "Costs" : ""; break;
                case "HEADING_EFFICACY": item.Text = toggleEfficacySection() ? "Efficacy" : ""; break;
                // The label depends only on ModelID, for example ARC20 for model 893.
                case "HEADING_INDUCTIONTYPE": item.Text = getInductionType(); break;
                default:
                    break;
            }
        }

        var layoutGraphicsFlag = instance.MergeFields.Where(o => o.FieldType == enCReportMergeFieldType.Graphic);
        foreach (var graphicField in layoutGraphicsFlag)
        {            
            // Only fields named ChartID_<type> are checked; other graphic fields keep their
            // settings.
            if (graphicField.FieldName.StartsWith(FIELD_CHART_PREFIX))
            {
                // ChartID_ExpectedCostPatient splits into ChartID and ExpectedCostPatient; the
                // second part is parsed into enCChartType with None as fallback, and an
                // unrecognised name leaves the field as it is.
                var parts = graphicField.FieldName.Split('_');
                if (parts.Length >= 2)
                {
                    enCChartType chart = CUtils.ForceValidEnumValue(parts[1], enCChartType.None);
                    if (chart != enCChartType.None)
                    {
                        bool canIncludeChart = false;
                        // Each chart depends on one permission with no base permission, so only
                        // that permission's view or edit right counts; the same mapping appears in
                        // UpdateDictionariesForPermissions.
                        switch (chart)
                        {
                            case enCChartType.ExpectedCostPatient:
                                canIncludeChart = userHasRolePermission(null, enCEPermissionType.PPT_All_ExpectedCostPerPatient);
                                break;
                            case enCChartType.ExpectedCostsPerPatientNoEfficacy:
                                canIncludeChart = userHasRolePermission(null, enCEPermissionType.PPT_No_Efficacy_ExpectedCostsPerPatient);
                                break;
                            case enCChartType.DrugCostResponder:
                                canIncludeChart = userHasRolePermission(null, enCEPermissionType.PPT_All_DrugCostsPerResponder);
                                break;
                            case enCChartType.EndInductionPhase:
                                canIncludeChart = userHasRolePermission(null, enCEPermissionType.PPT_All_EndOfInductionComparison);
                                break;
                            case enCChartType.PatientsTreatment:
                                canIncludeChart = userHasRolePermission(null, enCEPermissionType.PPT_All_FixedBudgetAnalysis);
                                break;
                            default:
                                canIncludeChart = true;
                                break;
                        }

                        // A denied chart is disabled and its field type switched from Graphic to
                        // Callback, so it is no longer handled as a graphic field.
                        graphicField.IsEnabled = canIncludeChart;
                        if (!canIncludeChart)
                        {
                            graphicField.FieldType = enCReportMergeFieldType.Callback;                            
                        }
                    }
                }                                
            }
        }

    }

    /// <summary>
    /// Denied values keep their keys but get null values, so lookups by key still find an entry.
    /// SlideRemoval is replaced with a new list whatever the caller passed in, and slide index 3 is
    /// the only value this method adds.
    /// </summary>
    public override void UpdateDictionariesForPermissions(Dictionary<string, string> ReportFields, Dictionary<string, string> Charts, ref List<int> SlideRemoval)
    {
        SlideRemoval = new List<int>();

        // Each flag pairs a section base permission with a column permission and is true only when
        // both are granted; the pairs match the column checks in PopulateMergeFieldWordCallback.
        bool hasSetupAccessAll  = userHasRolePermission(enCEPermissionType.PPT_All_PopulationCharacteristics, enCEPermissionType.PPT_All_Price);
        bool hasSetupAccessSub  = userHasRolePermission(enCEPermissionType.PPT_All_PopulationCharacteristics, enCEPermissionType.PPT_All_MonitoringCost);
        bool hasSetupAccessSubE = userHasRolePermission(enCEPermissionType.PPT_All_PopulationCharacteristics, enCEPermissionType.PPT_All_AEDetectionCost);
        bool hasEffSetupAccessAll = userHasRolePermission(enCEPermissionType.PPT_All_Efficacy, enCEPermissionType.PPT_All_InductionDuration);
        
        bool hasEffSetupAccess163 = userHasRolePermission(enCEPermissionType.PPT_All_Efficacy, enCEPermissionType.PPT_All_ARC20_163);
        bool hasEffSetupAccess162 = userHasRolePermission(enCEPermissionType.PPT_All_Efficacy, enCEPermissionType.PPT_All_ARC20_PCTWEEK24);
        bool hasEffSetupAccess161 = userHasRolePermission(enCEPermissionType.PPT_All_Efficacy, enCEPermissionType.PPT_All_ARC20_PCTWEEK52);
                
        // Slide 3 is dropped under the same condition that hides the efficacy section in
        // toggleEfficacySection: neither induction duration nor ACR20 access.
        if (!hasEffSetupAccessAll && !hasEffSetupAccess163)
        {
            SlideRemoval.Add(3);
        }

        bool hasBudgetAccess = userHasRolePermission(enCEPermissionType.PPT_All_FixedBudgetAnalysis, enCEPermissionType.PPT_No_Efficacy_FiscalYearFunding);

        // Iterates a snapshot from ToList so the dictionary can be changed inside the loop. Keys
        // are matched by substring, so COSTS_UNIT_PRICE also matches indexed keys like
        // COSTS_UNIT_PRICE_4, and the first matching branch wins; EFFICACY_ARC20 does not match
        // the EFFICACY_PCT_ARC20 keys because PCT sits between the two parts.
        foreach (var field in ReportFields.ToList())
        {
            if (field.Key.Contains("COSTS_UNIT_PRICE") && !hasSetupAccessAll)
            {
                // Remove followed by Add keeps the key with a null value instead of deleting it.
                ReportFields.Remove(field.Key);
                ReportFields.Add(field.Key, null);
            }
            else if (field.Key.Contains("COSTS_MONITOR_COST") && !hasSetupAccessSub)
            {
                ReportFields.Remove(field.Key);
                ReportFields.Add(field.Key, null);
            }
            else if (field.Key.Contains("COSTS_UNIT_AE_COST") && !hasSetupAccessSubE)
            {
                ReportFields.Remove(field.Key);
                ReportFields.Add(field.Key, null);
            }
            else if (field.Key.Contains("EFFICACY_INDUCTION_DURATION") && !hasEffSetupAccessAll)
            {
                ReportFields.Remove(field.Key);
                ReportFields.Add(field.Key, null);
            }
            else if (field.Key.Contains("EFFICACY_ARC20") && !hasEffSetupAccess163)
            {
                ReportFields.Remove(field.Key);
                ReportFields.Add(field.Key, null);
            }
            else if (field.Key.Contains("EFFICACY_PCT_ARC20_WEEK24") && !hasEffSetupAccess162)
            {
                ReportFields.Remove(field.Key);
                ReportFields.Add(field.Key, null);
            }
            else if (field.Key.Contains("EFFICACY_PCT_ARC20_WEEK52") && !hasEffSetupAccess161)
            {
                ReportFields.Remove(field.Key);
                ReportFields.Add(field.Key, null);
            }
            else if (field.Key.Contains("TOTAL_FISCAL_YEAR_FUNDING") && !hasBudgetAccess)
            {
                ReportFields.Remove(field.Key);
                ReportFields.Add(field.Key, null);
            }
        }

        // Keys are collected first and changed after the loop, since modifying Charts while
        // enumerating it would throw.
        List<string> removeCharts = new List<string>();

        foreach (var chart in Charts)
        {
            var id = chart.Key;
            if (id.StartsWith(FIELD_CHART_PREFIX))
            {
                var parts = id.Split('_');
                if (parts.Length >= 2)
                {
                    enCChartType chartType = CUtils.ForceValidEnumValue(parts[1], enCChartType.None);
                    if (chartType != enCChartType.None)
                    {
                        bool canIncludeChart = false;
                        switch (chartType)
                        {
                            case enCChartType.ExpectedCostPatient:
                                canIncludeChart = userHasRolePermission(null, enCEPermissionType.PPT_All_ExpectedCostPerPatient);
                                break;
                            case enCChartType.ExpectedCostsPerPatientNoEfficacy:
                                canIncludeChart = userHasRolePermission(null, enCEPermissionType.PPT_No_Efficacy_ExpectedCostsPerPatient);
                                break;
                            case enCChartType.DrugCostResponder:
                                canIncludeChart = userHasRolePermission(null, enCEPermissionType.PPT_All_DrugCostsPerResponder);
                                break;
                            case enCChartType.EndInductionPhase:
                                canIncludeChart = userHasRolePermission(null, enCEPermissionType.PPT_All_EndOfInductionComparison);
                                break;
                            case enCChartType.PatientsTreatment:
                                canIncludeChart = userHasRolePermission(null, enCEPermissionType.PPT_All_FixedBudgetAnalysis);
                                break;
                            default:
                                canIncludeChart = true;
                                break;
                        }

                        if (!canIncludeChart)
                        {
                            removeCharts.Add(id);
                        }
                    }
                }
            }
        }

        // Denied charts keep their keys with a null value, as the report fields do above.
        foreach(var key in removeCharts)
        {
            Charts.Remove(key);
            Charts.Add(key, null);
        }
    }

    /// <summary>
    /// PAGE_BREAK_1 becomes a new-page section break when the fixed budget analysis is shown.
    /// Fields naming a table token template are filled with comparator rows, subject to the user's
    /// column and section permissions, and then the template is populated.
    /// </summary>
    public override void PopulateMergeFieldWordCallback(CReportMergeField mergeField, CWord source, Aspose.Words.DocumentBuilder docBuilder)
    {
        base.PopulateMergeFieldWordCallback(mergeField, source, docBuilder);

        var doc = source.Document;
        // When the budget part is hidden no break is inserted, and the field continues on to the
        // token template lookup below.
        if (mergeField.FieldName.Equals("PAGE_BREAK_1"))
        {
            if (toggleFixedBudgetAnalysis())
            {
                docBuilder.InsertBreak(Aspose.Words.BreakType.SectionBreakNewPage);
                return;
            }

        }

        switch (mergeField.FieldName)
        {
            default:
                // Only table token templates are handled; other field names, and names with no
                // template, leave the document unchanged here.
                CTokenTemplateBase item = CTokenTemplateBase.GetTokenTemplate(mergeField.FieldName);
                if(item != null && item.TemplateType == enCTokenTemplateType.Table)
                {
                    CTableTokenTemplate tableTemplate = (CTableTokenTemplate)item;
                    // TableIndex is converted to text and parsed as enCTemplateTableType, with
                    // None as fallback.
                    var tableType = CUtils.ForceValidEnumValue(tableTemplate.TableIndex.ToString(), enCTemplateTableType.None);

                    switch(tableType)
                    {
                        case enCTemplateTableType.ComparatorSelection:
                            // buildin comparator selection            
                            foreach(var comparatorSelection in ComparatorSelections)
                            {
                                CTableTemplateRow row = new CTableTemplateRow();
                                row.AddCell(comparatorSelection.Name);
                                row.AddCell(comparatorSelection.Regimen);
                                tableTemplate.AddRow(row);
                            }
                            break;
                        case enCTemplateTableType.Costs:
                            // Without population-characteristics access the whole table is hidden;
                            // otherwise columns 1 to 3 are removed by permission.
                            if (toggleCostSection())
                            {
                                // hide columns according to the roles
                                bool hasSetupAccessAll  = userHasRolePermission(enCEPermissionType.PPT_All_PopulationCharacteristics, enCEPermissionType.PPT_All_Price);
                                bool hasSetupAccessSub  = userHasRolePermission(enCEPermissionType.PPT_All_PopulationCharacteristics, enCEPermissionType.PPT_All_MonitoringCost);
                                bool hasSetupAccessSubE = userHasRolePermission(enCEPermissionType.PPT_All_PopulationCharacteristics, enCEPermissionType.PPT_All_AEDetectionCost);
                                // Template columns are 0 name, 1 unit price, 2 monitoring, 3 AE
                                // cost, 4 and 5 annual treatment. A denied column index is added
                                // to the removal list and addTableCell skips the matching value,
                                // so rows keep one cell per remaining column; without monitoring
                                // access, for example, column 2 is removed and rows get five
                                // cells: name, price, AE, year one, subsequent years.
                                configureTableCellAccess(ref tableTemplate, 1, hasSetupAccessAll);
                                configureTableCellAccess(ref tableTemplate, 2, hasSetupAccessSub);
                                configureTableCellAccess(ref tableTemplate, 3, hasSetupAccessSubE);

                                foreach (var item1 in ComparatorCosts)
                                {
                                    CTableTemplateRow row = new CTableTemplateRow();
                                    row.AddCell(item1.ComparatorName);                                    
                                    addTableCell(ref row, item1.UnitPrice, hasSetupAccessAll);
                                    addTableCell(ref row, item1.MonitoringCostWeek, hasSetupAccessSub);
                                    addTableCell(ref row, item1.AE_CostWeek, hasSetupAccessSubE);
                                    row.AddCell(item1.AnnualTreatmentYearOne);
                                    row.AddCell(item1.AnnualTreatmentSubsequentYears);                                    
                                    tableTemplate.AddRow(row);
                                }
                            }
                            else
                            {
                                tableTemplate.IsVisible = false;
                            }
                            break;
                        case enCTemplateTableType.Efficacy:
                            if(toggleEfficacySection())
                            {
                                // hide columns according to roles                                
                                bool hasEffSetupAccessAll = userHasRolePermission(enCEPermissionType.PPT_All_Efficacy, enCEPermissionType.PPT_All_InductionDuration);
                                bool hasEffSetupAccess163 = userHasRolePermission(enCEPermissionType.PPT_All_Efficacy, enCEPermissionType.PPT_All_ARC20_163);
                                bool hasEffSetupAccess162 = userHasRolePermission(enCEPermissionType.PPT_All_Efficacy, enCEPermissionType.PPT_All_ARC20_PCTWEEK24);
                                bool hasEffSetupAccess161 = userHasRolePermission(enCEPermissionType.PPT_All_Efficacy, enCEPermissionType.PPT_All_ARC20_PCTWEEK52);

                                // Columns here are 0 name, 1 induction duration, 2 ACR20, 3 week
                                // 24, 4 week 52; the flags match those in
                                // UpdateDictionariesForPermissions, so the table columns shown
                                // agree with the fields left unblanked.
                                configureTableCellAccess(ref tableTemplate, 1, hasEffSetupAccessAll);
                                configureTableCellAccess(ref tableTemplate, 2, hasEffSetupAccess163);                                
                                configureTableCellAccess(ref tableTemplate, 3, hasEffSetupAccess162);
                                configureTableCellAccess(ref tableTemplate, 4, hasEffSetupAccess161);

                                foreach (var item1 in ComparatorEfficacies)
                                {
                                    CTableTemplateRow row = new CTableTemplateRow();
                                    row.AddCell(item1.ComparatorName);
                                    addTableCell(ref row, item1.InductionDuration, hasEffSetupAccessAll);
                                    addTableCell(ref row, item1.ACR20, hasEffSetupAccess163);
                                    addTableCell(ref row, item1.Pct_ARC20_WEEK24, hasEffSetupAccess162);
                                    addTableCell(ref row, item1.Pct_ARC20_WEEK52, hasEffSetupAccess161);
                                    tableTemplate.AddRow(row);
                                }
                            }
                            else
                            {
                                tableTemplate.IsVisible = false;
                            }
                            break;
                        case enCTemplateTableType.FixedBudgetAnalysis:
                            // Same check that leaves TOTAL_FISCAL_YEAR_FUNDING unblanked in
                            // UpdateDictionariesForPermissions: both budget analysis and
                            // fiscal-year funding access.
                            bool canPopulateBudgetTable = userHasRolePermission(enCEPermissionType.PPT_All_FixedBudgetAnalysis, enCEPermissionType.PPT_No_Efficacy_FiscalYearFunding);                            
                            if(canPopulateBudgetTable)
                            {
                                // The budget table gets one fixed label row with the total as its
                                // second cell.
                                CTableTemplateRow row = new CTableTemplateRow();
                                row.AddCell("Total funding per fiscal year");
                                row.AddCell(GetReportField("TOTAL_FISCAL_YEAR_FUNDING"));
                                tableTemplate.AddRow(row);
                            }
                            else
                            {
                                tableTemplate.IsVisible = false;
                            }
                            
                            break;
                        default:
                            break;
                    }

                    // Reached for every table template, including hidden ones and those whose type
                    // is None.
                    tableTemplate.Populate(ref source, ref docBuilder);
                }

                break;
        }


    }

    /// <summary>
    /// Maps the model to the response measure shown in the HEADING_INDUCTIONTYPE field; unknown
    /// models give N/A.
    /// </summary>
    string getInductionType()
    {
        string templateId;
        switch(ModelID)
        {
            case "893":
                templateId = "ARC20";
                break;
            case "893-PSO":
                templateId = "PASI75";
                break;
            default:
                templateId = "N/A";
                break;
        }
        return templateId;
    }

    /// <summary>
    /// The efficacy section shows when induction duration or ACR20 is allowed under the efficacy
    /// base permission; the week 24 and week 52 columns alone do not make it visible.
    /// </summary>
    bool toggleEfficacySection()
    {
        bool hasEffSetupAccessAll = userHasRolePermission(enCEPermissionType.PPT_All_Efficacy, enCEPermissionType.PPT_All_InductionDuration);
        bool hasEffSetupAccess163 = userHasRolePermission(enCEPermissionType.PPT_All_Efficacy, enCEPermissionType.PPT_All_ARC20_163);
        return hasEffSetupAccessAll || hasEffSetupAccess163;
    }

    /// <summary>
    /// The costs section depends only on population-characteristics access; the unit price,
    /// monitoring and AE columns are checked separately.
    /// </summary>
    bool toggleCostSection()
    {
        bool toggle = userHasRolePermission(null, enCEPermissionType.PPT_All_PopulationCharacteristics);
        return toggle;
    }

    /// <summary>
    /// True when fixed budget analysis is granted, either alone or together with fiscal-year
    /// funding; it decides the page break before the budget section.
    /// </summary>
    bool toggleFixedBudgetAnalysis()
    {
        bool toggle     = userHasRolePermission(null, enCEPermissionType.PPT_All_FixedBudgetAnalysis);
        bool toggle1093 = userHasRolePermission(enCEPermissionType.PPT_All_FixedBudgetAnalysis, enCEPermissionType.PPT_No_Efficacy_FiscalYearFunding);
        return toggle || toggle1093;
    }

    /// <summary>
    /// Marks a template column for removal when access is denied; with access, nothing changes.
    /// </summary>
    void configureTableCellAccess(ref CTableTokenTemplate item, int cellIndex, bool hasAccess)
    {
        if (!hasAccess)
        {
            item.RemoveTemplateRowCellIndices.Add(cellIndex);
        }
    }

    /// <summary>
    /// Counterpart to configureTableCellAccess: the value is left out of the row when access is
    /// denied, so cell positions stay aligned with the columns that remain.
    /// </summary>
    void addTableCell(ref CTableTemplateRow row, string value, bool hasAccess)
    {
        if (hasAccess)
        {
            row.AddCell(value);
        }
    }

    #endregion

    #region Function

    /// <summary>
    /// Searches roles in order and, within each role's permission list, takes the first entry with
    /// the wanted type. It returns at once if that entry grants view or edit; otherwise it
    /// remembers the entry and moves to the next role. A grant in any role therefore wins, a
    /// denying entry is returned only if no role grants, and null means no role lists the type.
    /// </summary>
    protected CERolePermissionType893 GetUserRolePermission(enCEPermissionType permissionType)
    {
        CERolePermissionType893 result = null;
        if (UserRoles != null)
        {
            int permissionTypeId = (int)permissionType;
            CERolePermissionType893s details;
            foreach (CERole role in UserRoles)
            {
                // Roles whose detail is not a CERolePermissionType893s collection are skipped.
                details = role.RoleDetail as CERolePermissionType893s;
                if (details != null && details.Any())
                {
                    foreach (CERolePermissionType893 permission in details)
                    {
                        if (permission.PermissionTypeID == permissionTypeId)
                        {
                            result = permission;
                            if (permission.CanView || permission.CanEdit)
                            {
                                return result;
                            }
                            // Only the first entry of a matching type in each role is considered.
                            break;
                        }
                    }
                }
            }
        }

        return result;
    }



    /// <summary>
    /// Checks the role permissions to ensure that the current user has the correct access
    /// </summary>
    /// <param name="basePermission">Base permission governing the page based on the user permission set.</param>
    /// <param name="permissionType"><see cref="enCEPermissionType"/> </param>
    /// <returns>True if the user has permission, false otherwise.</returns>
    bool userHasRolePermission(enCEPermissionType? basePermission, enCEPermissionType permissionType)
    {
        // Grants only when the base permission, if given, and the requested permission both allow
        // view or edit. With base PPT_All_Efficacy granted and PPT_All_ARC20_163 denied the result
        // is false; with the base denied the second lookup is skipped and the result is false;
        // with a null base only the requested permission decides.
        bool hasPermission = false;
        bool hasBasePermissionInfo = false;
        if (basePermission != null && basePermission.HasValue)
        {
            CERolePermissionType893 permission = GetUserRolePermission(basePermission.Value);
            if (permission != null)
            {
                hasPermission = permission.CanView || permission.CanEdit;
            }
            else
            { 
                hasPermission = false;
            }
            hasBasePermissionInfo = true;
        }

        // don't check the next permission if already fail to meet base permission.                
        if (!hasBasePermissionInfo || hasPermission)
        {
            CERolePermissionType893 permissions = GetUserRolePermission(permissionType);
            // With no base given, start from true so the requested permission alone decides.
            hasPermission = !hasBasePermissionInfo ? true : hasPermission;
            if (permissions != null)
            {
                hasPermission = hasPermission && (permissions.CanView || permissions.CanEdit);
            }
            else
            {
                // A permission type absent from all roles counts as denied.
                hasPermission = false;
            }
            hasBasePermissionInfo = true;
        }

        return hasPermission;
    }


    #endregion

}
