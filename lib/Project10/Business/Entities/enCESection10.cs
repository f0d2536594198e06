using System;

namespace Project10.Business.Entities
{
    /// <summary>
    /// Kinds of eacceptance level (the keys of its lookup rows).
    /// </summary>
    public enum enCEAcceptanceLevel10
    {
        None = 0
    }

    /// <summary>
    /// Kinds of eaccess plan unmet need type (the keys of its lookup rows).
    /// </summary>
    public enum enCEAccessPlanUnmetNeedType10
    {
        PctPatientsNotAtA1CTarget = 1,
        PctPatientsSevereHypoCount = 2,
        PctPatientsSymptomaticHypoCount = 3,
        PctPatientsNocturnalHypoAnyCnt = 4,
        PctPatientsNonSevereHypoCount = 5,
        PctPatientsDropoutAfterFirstYear = 6,
        Other = 7
    }

    /// <summary>
    /// Kinds of ecurrency (the keys of its lookup rows).
    /// </summary>
    public enum enCECurrency10
    {
        None = 0
    }

    /// <summary>
    /// Kinds of eevidence type (the keys of its lookup rows).
    /// </summary>
    public enum enCEEvidenceType10
    {
        Non = 1,
        Indirect = 2,
        Planned = 3,
        Direct = 4
    }

    /// <summary>
    /// Kinds of eimportance level (the keys of its lookup rows).
    /// </summary>
    public enum enCEImportanceLevel10
    {
        None = 0
    }

    /// <summary>
    /// Kinds of eline extension type (the keys of its lookup rows).
    /// </summary>
    public enum enCELineExtensionType10
    {
        None = 0
    }

    /// <summary>
    /// Kinds of elocalization type (the keys of its lookup rows).
    /// </summary>
    public enum enCELocalizationType10
    {
        None = 0
    }

    /// <summary>
    /// Kinds of emarket cost type (the keys of its lookup rows).
    /// </summary>
    public enum enCEMarketCostType10
    {
        TotalHealthcareCosts = 1,
        TotalDiabetesCosts = 2,
        DiabetesDrugCosts = 3,
        Insulins = 4,
        BasalInsulins = 5,
        Lantus = 6,
        DiabetesMedicalCosts = 7
    }

    /// <summary>
    /// Kinds of emilestone type (the keys of its lookup rows).
    /// </summary>
    public enum enCEMilestoneType10
    {
        IntendedApprovalDate = 1,
        IntendedLaunchDate = 2,
        FirstBiosimilarDate = 3,
        SubsequentBiosimilarDate = 4,
        OtherCompetitorsText = 5,
        PriceRbm = 6
    }

    /// <summary>
    /// Kinds of eoverview category (the keys of its lookup rows).
    /// </summary>
    public enum enCEOverviewCategory10
    {
        Strength = 1,
        Weakness = 2,
        Opportunity = 3,
        Threat = 4,
        STRENGTHS = 5,
        WEAKNESSES = 6,
        OPPORTUNITIES = 7,
        THREATS = 8
    }

    /// <summary>
    /// Kinds of epatient segment type (the keys of its lookup rows).
    /// </summary>
    public enum enCEPatientSegmentType10
    {
        T1DM = 1,
        T2DM_OVERALL = 2,
        T2DM_INSULIN_NAIVE = 3,
        T2DM_BASAL_OAD = 4,
        T2DM_BASAL_BOLUS = 5,
        DM1_Syringe = 6,
        DM1_Population = 7,
        DM1_JaldetiaPenOnly = 8,
        DM1 = 9,
        DM2 = 10
    }

    /// <summary>
    /// Kinds of epatient segment type strategy (the keys of its lookup rows).
    /// </summary>
    public enum enCEPatientSegmentTypeStrategy10
    {
        TypeIIBOTAndInsulinNaive = 1,
        TypeIIBasalBolus = 2,
        TypeI = 3
    }

    /// <summary>
    /// Kinds of epayer ambition (the keys of its lookup rows).
    /// </summary>
    public enum enCEPayerAmbition10
    {
        ToAnchor = 1,
        ByClass = 2,
        ByTier = 3
    }

    /// <summary>
    /// Kinds of epayer ambition type (the keys of its lookup rows).
    /// </summary>
    public enum enCEPayerAmbitionType10
    {
        None = 0
    }

    /// <summary>
    /// Kinds of epayer archetype (the keys of its lookup rows).
    /// </summary>
    public enum enCEPayerArchetype10
    {
        IncreasedEvidenceNeeds = 1,
        LowPriceFocus = 2,
        ValueFirst = 3,
        ValueThenPrice = 4,
        ATTRIBUTE_BASED = 5,
        PRODUCT_CHOICE_BASED = 6,
        CONTRACT_LEVERAGE_BASED = 7,
        REGULATED = 8,
        A = 9,
        B = 10,
        C = 11,
        D = 12
    }

    /// <summary>
    /// Kinds of eperiod type (the keys of its lookup rows).
    /// </summary>
    public enum enCEPeriodType10
    {
        Launch = 1,
        Maintenance = 2
    }

    /// <summary>
    /// Kinds of epermission (the keys of its lookup rows).
    /// </summary>
    public enum enCEPermission10
    {
        None = 0
    }

    /// <summary>
    /// Kinds of eplan access ambition type (the keys of its lookup rows).
    /// </summary>
    public enum enCEPlanAccessAmbitionType10
    {
        None = 0
    }

    /// <summary>
    /// Kinds of eplan comparator treatment (the keys of its lookup rows).
    /// </summary>
    public enum enCEPlanComparatorTreatment10
    {
        None = 0
    }

    /// <summary>
    /// Kinds of eplan evidence group (the keys of its lookup rows).
    /// </summary>
    public enum enCEPlanEvidenceGroup10
    {
        Guarantee = 1,
        Other = 2,
        A1C = 3,
        NoctHypo = 4,
        DocSympHypo = 5,
        CoreModel = 6,
        CostUtilityModel = 7,
        HealthTechnologyEvaluation = 8,
        Outcomes = 9,
        AdverseEvents = 10,
        SafetyInPopulations = 11,
        HbA1c_ChangeFromBaseline = 12,
        Weight_ChangeFromBaseline = 13,
        AnciliaryCosts = 14
    }

    /// <summary>
    /// Kinds of eplan payer market question type (the keys of its lookup rows).
    /// </summary>
    public enum enCEPlanPayerMarketQuestionType10
    {
        BiosimilarInsulins = 1,
        EvaluationOfDiabetesDrugs = 2,
        DiabetesProductsReference = 3,
        Countries = 4,
        CountryReferencingRule = 5
    }

    /// <summary>
    /// Kinds of eplan responsible party (the keys of its lookup rows).
    /// </summary>
    public enum enCEPlanResponsibleParty10
    {
        LocalMedical = 1,
        LocalMarketing = 2,
        LocalMarketAccess = 3,
        GlobalMedical = 4,
        GlobalMarketing = 5,
        GlobalMarketAccess = 6,
        Custom = 7
    }

    /// <summary>
    /// Kinds of eplan reviewer type (the keys of its lookup rows).
    /// </summary>
    public enum enCEPlanReviewerType10
    {
        None = 0
    }

    /// <summary>
    /// Kinds of eplan treatment type (the keys of its lookup rows).
    /// </summary>
    public enum enCEPlanTreatmentType10
    {
        None = 0
    }

    /// <summary>
    /// Kinds of eplan type (the keys of its lookup rows).
    /// </summary>
    public enum enCEPlanType10
    {
        None = 0
    }

    /// <summary>
    /// Kinds of eplanning ambition type (the keys of its lookup rows).
    /// </summary>
    public enum enCEPlanningAmbitionType10
    {
        Co_Access = 1,
        Replace = 2,
        Other = 3
    }

    /// <summary>
    /// Kinds of epopulation group (the keys of its lookup rows).
    /// </summary>
    public enum enCEPopulationGroup10
    {
        ADAAdults = 1,
        T1DMPrevalence = 2,
        T2DMPrevalence = 3,
        T1DMTreated = 4,
        T2DMTreated = 5,
        T1DMSubOptimallyControlled = 6,
        T2DMSubOptimallyControlled = 7,
        T1DMOptimallyControlled = 8,
        T2DMOptimallyControlled = 9,
        T1DMInsulinNaiveBasalOnly = 10,
        T2DMInsulinNaiveBasalOnly = 11,
        T1DMBasalBolus = 12,
        T2DMBasalBolus = 13,
        AdultsAbove65 = 14,
        InsulinTreatedAdultsAboveBMI30 = 15
    }

    /// <summary>
    /// Kinds of eprobability type (the keys of its lookup rows).
    /// </summary>
    public enum enCEProbabilityType10
    {
        None = 0
    }

    /// <summary>
    /// Kinds of eproduct (the keys of its lookup rows).
    /// </summary>
    public enum enCEProduct10
    {
        Tresiba = 1,
        Xultophy = 2,
        Ryzodeg = 3,
        Antidiabetics = 4,
        Ryzodegv2 = 5,
        Liraglutide = 6,
        Insulin_Long_Acting = 7,
        Insulin_Short_Acting = 8,
        OAD = 9,
        Albinterferon_alfa_2b = 10,
        Insulin_Premix = 11
    }

    /// <summary>
    /// Kinds of eproduct10class (the keys of its lookup rows).
    /// </summary>
    public enum enCEProduct10Class10
    {
        DM1 = 1,
        DM2 = 2,
        Other = 3
    }

    /// <summary>
    /// Kinds of eprofile field (the keys of its lookup rows).
    /// </summary>
    public enum enCEProfileField10
    {
        None = 0
    }

    /// <summary>
    /// Kinds of eprofile field country result (the keys of its lookup rows).
    /// </summary>
    public enum enCEProfileFieldCountryResult10
    {
        None = 0
    }

    /// <summary>
    /// Kinds of eprofile field type (the keys of its lookup rows).
    /// </summary>
    public enum enCEProfileFieldType10
    {
        None = 0
    }

    /// <summary>
    /// Kinds of erisk type (the keys of its lookup rows).
    /// </summary>
    public enum enCERiskType10
    {
        AccessOrReimbursement = 1,
        Procurement = 2,
        Prescription = 3,
        Substitution = 4,
        Behavior = 5
    }

    /// <summary>
    /// Kinds of esection (the keys of its lookup rows).
    /// </summary>
    public enum enCESection10
    {
        None = 0,
        EmailExecutiveSummary = 1,
        Data_SWOT = 2,
        Data_UnmetNeedSummary = 3,
        Data_ValueMessage = 4,
        Data_ClinicalSupportive = 5,
        Data_StrategyEvidenceReferences = 6,
        Data_StakeholderMilestones = 7,
        Data_LocalMilestones = 8,
        Data_PriceRbmTimeline = 9,
        Data_CostAllCost = 10,
        Data_MarketAccessStrategy = 11,
        Guidance_EvidenceGuidance = 12,
        MarketStructureAndHealthCareDynamics = 13,
        PopulationInformation = 14,
        PayerMarketDynamics = 15,
        RbmAccessCompetitor = 16,
        PriceRbmAccessGuidance = 17,
        BiosimilarRisk = 18,
        CurrentSituation = 19,
        MarketAccessRiskAssessment = 20,
        PayerValueAssessment = 21,
        Pricing = 22,
        Strategy = 23,
        MarketAccess = 24,
        Miletones = 25,
        PricingReimbursementTimeline = 26,
        AccessPlan = 27,
        StakeholderPlan = 28,
        ResourceAllocation = 29,
        Roadmap = 30,
        Ambition = 31,
        ExecutiveSummary = 32,
        PriceSettingMechanisms = 33,
        AlternativeScenarioPlan = 34,
        MarketAccessSummaryTab = 35,
        PopulationDetails = 36,
        MarketDetails = 37,
        PlanPayerMarkets = 38,
        SituationReview = 39,
        SituationUnmetNeed = 40,
        PriceGuideline = 41,
        Risk = 42,
        IndividualPlan = 43,
        MarketAccessDetailsTab = 44,
        MarketAccessStrategyTab = 45,
        MarketAccessKeyValueTab = 46,
        MarketAccessActionMilestonesTab = 47,
        MarketAccessEvidenceTab = 48,
        MarketAccessStrategyPriceTab = 49,
        MarketAccessLocalMilestonesTab = 50,
        MarketAccessPriceRbmTab = 51,
        MarketAccessActionMilestonesTab2 = 52,
        StakeholderCommunicationTab = 53,
        ResourceAllocationView = 54,
        PayerMixView = 55,
        PeriodScenariosTab = 56,
        All = 57,
        PayerMarkets = 58,
        HS_Situation = 59,
        PriceRbms = 60,
        PriceGuidelines = 61,
        Risks = 62,
        AmbitionPrice = 63,
        Strategies = 64,
        MarketAccessOverviews = 65,
        ValueMessages = 66,
        PeriodScenariosTimeline = 67,
        StrategyPrices = 68,
        PlanLocalMilestones = 69,
        PriceRbmTimeline = 70,
        PlanActionMilestones = 71,
        PlanStakeholderMilestones = 72,
        StrategyEvidence = 73,
        PayerTypes = 74,
        AlternativePeriodScenariosTimeline = 75,
        PlanPopulation = 76,
        PlannerMarketCosts = 77,
        PlannerPayerMarket = 78,
        PlannerMarketOverview = 79,
        PlannerPriceRbm = 80,
        PlannerPricingGuidelines = 81,
        PlannerRiskAssessment = 82,
        LifecycleManagement = 83,
        JointOperatingPlans = 84,
        WriteValueMessages = 85,
        LaunchTimeline = 86,
        StrategyPricing = 87,
        LocalMilestone = 88,
        PriceRbmMilestone = 89,
        ActionMilestone = 90,
        StakeholderMilestone = 91,
        MarketOverviewPayerType = 92,
        AlternativePeriod = 93
    }

    /// <summary>
    /// Kinds of estatus (the keys of its lookup rows).
    /// </summary>
    public enum enCEStatus10
    {
        Active = 1
    }

    /// <summary>
    /// Kinds of eunmet need (the keys of its lookup rows).
    /// </summary>
    public enum enCEUnmetNeed10
    {
        WE_NUMBER_OF_PATIENTS_NOT_AT_ATARGET_AIC_UM_TYPEI_D = 1,
        WE_NUMBER_OF_PATIENTS_WITH_SEVERE_HYPOGLYCEMIA_UMT_ID = 2,
        WE_NUMBER_OF_PATIENTS_WITH_DOCUMENTED_SYMPTOMATIC_HYPOGLYCEMIA_US_UMTID = 3,
        OTHER_NUMBER_OF_PATIENTS_WITH_NOCTURNAL_HYPOGLYCEMIA_UMT_ID = 4,
        OTHER_NUMBER_OF_PATIENTS_WITH_NON_SEVERE_HYPOGLYCEMIA_UM_TYPEID = 5,
        OTHER_THE_DROP_OUT_RATE_FROM_BASAL_INSULIN_TREATMENT_AFT_UMTID = 6,
        OTHER_CLINICAL_INERTIA_LACK_OF_TIMELY_INTENSIFICATIO_UM_TYPEID = 7
    }

    /// <summary>
    /// Kinds of eunmet need type (the keys of its lookup rows).
    /// </summary>
    public enum enCEUnmetNeedType10
    {
        None = 0
    }

    /// <summary>
    /// Kinds of euser localization type (the keys of its lookup rows).
    /// </summary>
    public enum enCEUserLocalizationType10
    {
        European = 2
    }

    /// <summary>
    /// Kinds of localization type (the keys of its lookup rows).
    /// </summary>
    public enum enCLocalizationType10
    {
        None = 0,
        English = 1
    }
}
