namespace Project932.Business.Entities
{
    /// <summary>
    /// Kinds of data import; the value names the definition file ImportDefinition_{value}.xml. ALL_OPTIONS is no import.
    /// </summary>
    public enum enCEDataImportType932
    {
        ALL_OPTIONS = 0,
        HospitalSave = 1,
        HospitalQualityCare = 2,
        HospitalMedicare = 3,
        HospitalPenalties = 4,
        HospitalHAC = 5,
        HospitalScorecardSync = 6
    }

    /// <summary>
    /// Columns of the DataImportType932 lookup.
    /// </summary>
    public enum enColDataImportType932
    {
        None,
        DataImportTypeID,
        Name
    }

    /// <summary>
    /// The yearly figures of a hospital an import saves; Undefined means all of them.
    /// </summary>
    public enum enCHospitalImporterSaveItem932
    {
        Undefined = 0,
        HospitalDischarges,
        HospitalBedDetails,
        HospitalRevenueIncomes,
        HospitalOperatingCosts,
        HospitalPatientDetails,
        HospitalPurchaseScores,
        HospitalAcquiredConditions,
        HospitalReadmissions,
        HospitalPatientSatisfactions,
        HospitalAcquiredInfections,
        HospitalDiseaseOutcomes,
        HospitalScores,
        HospitalPenalties
    }

    /// <summary>Hospital columns the HospitalSave import looks up by name (values of enColHospital932).</summary>
    public enum enCHospitalSaveCEHospital932
    {
        StateID = enColHospital932.StateID,
        CityID = enColHospital932.CityID,
        HospitalTypeID = enColHospital932.HospitalTypeID
    }

    /// <summary>Columns the HospitalSave import cleans (values of enColHospitalAcquiredCondition932).</summary>
    public enum enCHospitalSaveCEHospitalAcquiredCondition932
    {
        RateMin = enColHospitalAcquiredCondition932.RateMin
    }

    /// <summary>Columns the HospitalSave import cleans (values of enColHospitalReadmission932).</summary>
    public enum enCHospitalSaveCEHospitalReadmission932
    {
        ReadmissionRate = enColHospitalReadmission932.ReadmissionRate
    }

    /// <summary>Columns the HospitalSave import cleans (values of enColHospitalPatientSatisfaction932).</summary>
    public enum enCHospitalSaveCEHospitalPatientSatisfaction932
    {
        HCAHPSAboveCommunicationNurses = enColHospitalPatientSatisfaction932.HCAHPSAboveCommunicationNurses
    }

    /// <summary>Columns the HospitalSave import cleans (values of enColHospitalAcquiredInfection932).</summary>
    public enum enCHospitalSaveCEHospitalAcquiredInfection932
    {
        CentralLineRate = enColHospitalAcquiredInfection932.CentralLineRate
    }

    /// <summary>Columns the HospitalSave import cleans (values of enColHospitalPurchaseScore932).</summary>
    public enum enCHospitalSaveCEHospitalPurchaseScore932
    {
        OverallScore = enColHospitalPurchaseScore932.OverallScore
    }

    /// <summary>Hospital columns of the HospitalQualityCare import (values of enColHospital932).</summary>
    public enum enCHospitalQualityCareCEHospital932
    {
        ProviderNo = enColHospital932.ProviderNo
    }

    /// <summary>Columns the HospitalQualityCare import cleans (values of enColHospitalAcquiredCondition932).</summary>
    public enum enCHospitalQualityCareCEHospitalAcquiredCondition932
    {
        RateMin = enColHospitalAcquiredCondition932.RateMin
    }

    /// <summary>Columns the HospitalQualityCare import cleans (values of enColHospitalReadmission932).</summary>
    public enum enCHospitalQualityCareCEHospitalReadmission932
    {
        ReadmissionRate = enColHospitalReadmission932.ReadmissionRate
    }

    /// <summary>Columns the HospitalQualityCare import cleans (values of enColHospitalPatientSatisfaction932).</summary>
    public enum enCHospitalQualityCareCEHospitalPatientSatisfaction932
    {
        HCAHPSAboveCommunicationNurses = enColHospitalPatientSatisfaction932.HCAHPSAboveCommunicationNurses
    }

    /// <summary>Columns the HospitalQualityCare import cleans (values of enColHospitalPurchaseScore932).</summary>
    public enum enCHospitalQualityCareCEHospitalPurchaseScore932
    {
        OverallScore = enColHospitalPurchaseScore932.OverallScore
    }

    /// <summary>Hospital columns of the HospitalScorecardSync import (values of enColHospital932).</summary>
    public enum enCHospitalScorecardSyncCEHospital932
    {
        IsRuralLocation = enColHospital932.IsRuralLocation
    }

    /// <summary>Columns the Medicare state import cleans (values of enColHospitalAcquiredCondition932).</summary>
    public enum enCMadMedicareStateIDPCEHospitalAcquiredCondition932
    {
        RateMin = enColHospitalAcquiredCondition932.RateMin
    }

    /// <summary>Columns the Medicare state import cleans (values of enColHospitalReadmission932).</summary>
    public enum enCMadMedicareStateIDPCEHospitalReadmission932
    {
        ReadmissionRate = enColHospitalReadmission932.ReadmissionRate
    }

    /// <summary>Columns the Medicare state import cleans (values of enColHospitalPatientSatisfaction932).</summary>
    public enum enCMadMedicareStateIDPCEHospitalPatientSatisfaction932
    {
        HCAHPSAboveCommunicationNurses = enColHospitalPatientSatisfaction932.HCAHPSAboveCommunicationNurses,
        HCAHPSAboveRecommendHospital = enColHospitalPatientSatisfaction932.HCAHPSAboveRecommendHospital
    }

    /// <summary>Columns the Medicare state import cleans (values of enColHospitalScore932).</summary>
    public enum enCMadMedicareStateIDPCEHospitalScore932
    {
        ValueDifference = enColHospitalScore932.ValueDifference
    }

    /// <summary>Columns the Medicare state import cleans (values of enColHospitalPenalty932).</summary>
    public enum enCMadMedicareStateIDPCEHospitalPenalty932
    {
        Excluded = enColHospitalPenalty932.Excluded,
        NetFinalPayRate = enColHospitalPenalty932.NetFinalPayRate,
        NetPayBonus = enColHospitalPenalty932.NetPayBonus
    }
}
