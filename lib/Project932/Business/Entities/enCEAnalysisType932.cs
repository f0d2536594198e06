namespace Project932.Business.Entities
{
    /// <summary>
    /// Analyses of a scenario (slides of its report); the values are the stored analysis IDs (0 is none).
    /// </summary>
    public enum enCEAnalysisType932
    {
        PatientMix = 1,
        Discharge_Mix_by_Payer = 2,
        Monthly_Discharge_Mix_by_Payer_Type = 3,
        Monthly_Discharge_Clasification_Medicare_Type = 4,
        OperatingMargin = 5,
        OperatingMarginSummaryTable = 6,
        OperatingMarginYearlyComponents = 7,
        DiseaseCost = 8,
        DiseaseCostYearlyComponents = 9,
        ValueBasedPurchasingScores = 10,
        ValueBasedPurchasingScoresTable = 11,
        HospitalAcquiredConditions = 12,
        HospitalAcquiredInfections = 13,
        Readmissions = 14,
        PatientSatisfaction = 15
    }

    /// <summary>
    /// Levels of a hospital score.
    /// </summary>
    public enum enCHospitalScoreLevel932
    {
        LOW = 1,
        MEDIUM = 2,
        HIGH = 3
    }

    /// <summary>Account states of a user (UserDetail932.AccountStatusID).</summary>
    public enum enCEAccountStatus932
    {
        None = 0
    }

    /// <summary>Options of an analysis.</summary>
    public enum enCEAnalysisOption932
    {
        None = 0
    }

    /// <summary>Score types (ScoreType932 keys).</summary>
    public enum enCEScoreType932
    {
        None = 0
    }

    /// <summary>Product classifications (ProductClassification932 keys).</summary>
    public enum enCEProductClassification932
    {
        None = 0
    }

    /// <summary>Operating cost types (OperatingCostType932 keys).</summary>
    public enum enCEOperatingCostType932
    {
        None = 0
    }

    /// <summary>Infection types (HospitalAcquiredInfection932.InfectionTypeID).</summary>
    public enum enCEInfectionType932
    {
        None = 0
    }

    /// <summary>Disease states (DiseaseState932 keys).</summary>
    public enum enCEDiseaseState932
    {
        None = 0
    }
}
