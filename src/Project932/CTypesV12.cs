/*
 * Defines data-contract classes and enumerations for the Project932 namespace, and further
 * enumerations for Project947. The three classes are marked [DataContract] with [DataMember]
 * properties, so DataContractSerializer and the imported DataContractJsonSerializer read and write
 * only those properties. Their constructors set non-null defaults that apply only when code
 * creates an instance with new.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using Welravia.Library;
using Base.Business.Entities;

namespace Project932
{
    #region Project932-Hospital Analysis (932)

    #region Misc Project932

    [Serializable]
    [DataContract]
    public class CRegistrationProcessResult932
    {
        [DataMember]
        public string Email { get; set; }

        [DataMember]
        public bool Success { get; set; }

        [DataMember]
        public string Message { get; set; }

        /// <summary>
        /// Data-contract deserialization does not run this constructor, so a payload that omits
        /// Email or Message leaves it null instead of the empty string set here.
        /// </summary>
        public CRegistrationProcessResult932()
        {
            this.Email = "";
            this.Success = false;
            this.Message = "";
        }
    }

    [Serializable]
    [DataContract]
    public class CUserSessionDetail932
    {
        [DataMember]
        public CEUserClassificationPlatformRoles UserClassificationPlatformRoles { get; set; }

        /// <summary>
        /// Only an instance built with new gets this empty role object; a deserialized instance
        /// whose payload lacks the member keeps null.
        /// </summary>
        public CUserSessionDetail932()
        {
            this.UserClassificationPlatformRoles = new CEUserClassificationPlatformRoles();
        }
    }

    [Serializable]
    [DataContract]
    public class CUserQuestionDetail932
    {
        [DataMember]
        public string Subject { get; set; }

        [DataMember]
        public string Message { get; set; }

        [DataMember]
        public int PlatformID { get; set; }

        public CUserQuestionDetail932()
        {
            Subject = "";
            Message = "";
            PlatformID = 0;
        }
    }

    /// <summary>
    /// This enum and enCEClassificationPlatformRole932 give CMS and HAC the same numbers, 1 and 2,
    /// so a value cast between them keeps the matching name.
    /// </summary>
    [Serializable]
    public enum enCEPlatform932
    {
        CMS_DataReportingTool = 1,

        HAC = 2,
    }

    [Serializable]
    public enum enCEClassificationPlatformRole932
    {
        CMS = 1,

        HAC = 2,
    }

    [Serializable]
    public enum enColCReportSummaryField932
    {
        HasData = 2,

        Header = 4,

        Text = 6,
    }

    #endregion Misc

    #region Filters

    /// <summary>
    /// The selection types run from 2 to 14 in steps of two, while the scenario and analysis
    /// members form a separate band starting at 100.
    /// </summary>
    [Serializable]
    public enum enCFilterSelectionEntityType
    {
        None = 0,
        BedType = 2,
        BedSize = 4,
        HospitalScore = 6,
        ProductClass = 8,
        IsCompanyHospital = 10,
        State = 12,
        IsTeachingHospital = 14,

        ScenarioHospital = 100,
        AnalysisContainsProductClass = 102,
        AnalysisProductClassificationID = 104,
    }

    /// <summary>
    /// The values run 1 to 7 in the ascending order of the named ranges, so a numeric comparison
    /// orders bed sizes: Range_100_149 (3) is less than Range_300_499 (6). 0 is not a member.
    /// </summary>
    [Serializable]
    public enum enCFilterSelectionBedSize
    {
        Range_0_49 = 1,

        Range_50_99 = 2,

        Range_100_149 = 3,

        Range_150_199 = 4,

        Range_200_299 = 5,

        Range_300_499 = 6,

        Range_500_Plus = 7,
    }

    [Serializable]
    public enum enCFilterSelectionHospitalScore
    {
        Low = 1,
        Medium = 2,
        High = 3,
    }

    #endregion Filters

    #region Analysis

    /// <summary>
    /// represents the different ways the data is viewed for the slides
    /// </summary>
    [Serializable]
    public enum enCAnalysisViewMode932
    {
        None = 0,
        InputSelection = 2,
        Results = 4,
    }

    /// <summary>
    /// represents the different ways the data is displayed withing the context of the results view mode
    /// </summary>
    [Serializable]
    public enum enCAnalysisResultViewMode932
    {
        /// <summary>
        /// No member has the value 0, so default(enCAnalysisResultViewMode932) names no mode and
        /// Enum.IsDefined returns false for it.
        /// </summary>
        Grid = 2,
        List = 4,
        Slides = 6,
    }

    [Serializable]
    public enum enCAnalysisSection932
    {
        None = 0,

        Operational = 2,

        Quality = 4,

        Outcomes = 6,

        Report = 8,
    }

    [Serializable]
    public enum enColCAnalysisHospitalComp932
    {
        Hospital = 2,

        National = 4,
    }

    #endregion Analysis

    #region Data Import

    [Serializable]
    public enum enCDataImportValidationError932
    {
        NotAvailable = 0,
        Duplicate = 2,
        Required = 4,
    }

    #endregion Data Import

    #region Export

    /// <summary>
    /// Title, Divider and Content keep 10, 20 and 30 as in enCSlideTemplateType10, and the chart
    /// templates use 32 and 40 to 46.
    /// </summary>
    [Serializable]
    public enum enCSlideTemplateType932
    {
        None = 0,
        Title = 10,
        Divider = 20,
        Content = 30,
        ContentChart = 32,
        ChartDischarge = 40,
        ChartHospNationCompare = 42,
        ChartCostCategory = 44,
        ChartOperationalCostCategory = 46,
    }

    #endregion Export

    #endregion Project932-Hospital Analysis

}

namespace Project947
{
    #region Project947-Complexity Gateway

    [Serializable]
    public enum enCEBadge947
    {
        Star = 1,

        BurdenDisease = 2,

        Functional = 3,

        AdherencePreference = 4,

        Clinical = 5,

        HealthEconomics = 6,

        Policy = 7,

        Payer = 8,
        
        HealthCareProviders = 9,
        
        PatientGroups = 10,
    }

    /// <summary>
    /// None is 1, not 0, so an unassigned field holds 0, which matches no member, and a test
    /// against None is false for it.
    /// </summary>
    [Serializable]
    public enum enCEClaimType947
    {
        None = 1,

        Quarter = 2,

        Half = 3,

        ThreeQuarter = 4,

        Full = 5,
    }

    [Serializable]
    public enum enCEClassification947
    {
        DiabetesCare = 1,

        MPS = 2,

        PAS = 3,

        Miscellaneous = 4,
    }

    [Serializable]
    public enum enCEComponent947
    {
        iDossier = 1,

        Legacy_iDossier1 = 2,

        Legacy_iDossier2 = 3,

        EvidenceRoadmap = 4,

        BestPractices = 5,

        SubmissionToolsAnalytics = 6,

        MarketAccessToolsResources = 7,

        StakeholderMappingEngagement = 8,

        EvidenceCompendium = 9,

        KOL_Manager = 10,
    }

    /// <summary>
    /// TherapeuticArea2 = 5 is higher than Miscellaneous = 4 even though it is declared first, and
    /// the numbers 1 and 3 are unused.
    /// </summary>
    [Serializable]
    public enum enCEDemoClassification947
    {
        TherapeuticArea1 = 2,

        TherapeuticArea2 = 5,

        Miscellaneous = 4,
    }

    [Serializable]
    public enum enCEDemoPlatform947
    {
        DiabetesCare = 1,

        Product1 = 4,

        Product2 = 5,

        ProductA = 6,

        ProductB = 7,

        Miscellaneous = 8,
    }

    [Serializable]
    public enum enCEEditorNotificationEntityType
    {
        None = 0,
        Announcements = 2,
        Notifications = 4,
        Reminders = 6,
        RemindersOverdue = 8,
        NewProduct = 10,
        SubmissionUpdates = 12,
    }
    #endregion

}
