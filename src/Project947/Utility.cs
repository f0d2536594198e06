/*
 * Declares serializable enumerations in two namespaces, each member pinned to an explicit integer,
 * with no methods or shared state. Serialization and integer casts work through these numbers, not
 * through the names, so changing a number changes what stored or exchanged values mean. Casting
 * any integer to one of these types succeeds even when no member declares that number.
 */
using System;

namespace Project947
{
    [Serializable]
    public enum enCEExternalPresentationVersion947
    {
        /// <summary>
        /// The values 1, 6 and 9 leave gaps, so Enum.IsDefined returns false for a cast such as 2.
        /// </summary>
        Dossier = 1,
        SubmissionToolsAnalytics = 6,
        SafetyDossier = 9
    }

    [Serializable]
    public enum enCEExternalSection947
    {
        /// <summary>
        /// The only member is 5, so default(enCEExternalSection947) is 0 and names no member.
        /// </summary>
        ValueMessages = 5
    }

    [Serializable]
    public enum enCEFilterGroupDetailEntityType947
    {
        PatientPopulationType = 2,
        PublicationDate = 4,
        Country = 6
    }

    [Serializable]
    public enum enCEFilterGroupDetailEntityTypeKOL947
    {
        /// <summary>
        /// The 17 members run in steps of two from 2 to 34, and every odd number between them is
        /// left unused.
        /// </summary>
        Region = 2,
        Country = 4,
        City = 6,
        PracticeSetting = 8,
        Role = 10,
        Organization = 12,
        EmploymentStatus = 14,
        AreaExpertise = 16,
        CompanyRelationshipOwner = 18,
        InfluenceLevel = 20,
        Published = 22,
        Platform = 24,
        Type = 26,
        StateProvince = 28,
        ActivityType = 30,
        Language = 32,
        Concierge = 34
    }

    [Serializable]
    public enum enCEPlatform947
    {
        DiabetesCare = 1,
        CentralVascularAccessManagement = 2,
        PeripheralVascularAccessManagement = 3,
        Catheters = 4,
        ChloraPrep = 5,
        Connectors = 6,
        Flush = 7,
        Miscellaneous = 8
    }

    [Serializable]
    public enum enCERepositoryCategory947
    {
        /// <summary>
        /// Publication is 1 while Search and SearchDossier sit at 1000 and 1002, far apart but with
        /// no value shared.
        /// </summary>
        Publication = 1,
        Search = 1000,
        SearchDossier = 1002
    }

    [Serializable]
    public enum enCERepositoryDocumentType947
    {
        Publication = 1,
        Contract = 2,
        Bio = 3,
        CV = 4,
        General = 5,
        Protocol = 6,
        Abstract = 7,
        Proposal = 8,
        Manuscript = 9
    }

    [Serializable]
    public enum enCERepositoryField947
    {
        /// <summary>
        /// Declaration order differs from value order: Platforms (24) is listed after
        /// PublicationType (30), so Enum.GetValues returns Platforms first.
        /// </summary>
        Country = 7,
        StudyType = 8,
        Design = 9,
        PatientPopulation = 10,
        PublicationType = 30,
        Platforms = 24
    }

    [Serializable]
    public enum enCERole947
    {
        /// <summary>
        /// SystemAdmin is the only negative role, so it compares below every other member in
        /// numeric checks.
        /// </summary>
        SystemAdmin = -1000,
        Administrator = 1,
        User = 2,
        Superuser = 3,
        Guest = 4,
        PlatformAdministrator = 5
    }

    [Serializable]
    public enum enCExportTemplateType947
    {
        /// <summary>
        /// None is 0, so an unset field or default(...) of this type reads as None.
        /// </summary>
        None = 0,
        DashboardListView = 10,
        EngagementPlanReport = 20,
        SiteStats = 30,
        EngagementPlanWordReport = 40,
        StakeholderEngagementPlan = 42,
        UserSummaryReport = 50
    }

    [Serializable]
    public enum enCFilterSubmissionEntityType947
    {
        None = 0,
        Product = 2,
        SubmissionType = 4,
        Status = 6,
        Region = 8,
        Country = 10,
        /// <summary>
        /// Currency starts a separate range at 100, and DateRangeMin and DateRangeMax follow at 110
        /// and 112.
        /// </summary>
        Currency = 100,
        Date = 102,
        DateRangeMin = 110,
        DateRangeMax = 112
    }

    [Serializable]
    public enum enCRegistrationResult947
    {
        None = 0,
        PreApproved = 2,
        NewUser = 4,
        DuplicateEmail = 6
    }

    [Serializable]
    public enum enCSubmissionDashboardColumnIndex947
    {
        /// <summary>
        /// The columns run without a gap from 0 to 21, so a member can stand for a zero-based
        /// position, and None (-1) lies outside that range.
        /// </summary>
        None = -1,
        SubmissionType = 0,
        TenderOwner = 1,
        Country = 2,
        Currency = 3,
        CustomerName = 4,
        Status = 5,
        SubmissionDate = 6,
        NewAccount = 7,
        ContractPeriod = 8,
        ContractDuration = 9,
        ExpectedDecisionDate = 10,
        RecurringTender = 11,
        CatalogNo = 12,
        ProductDescription = 13,
        InitialPrice = 14,
        FloorPrice = 15,
        Quantity = 16,
        ProbabilityWinning = 17,
        FinalPrice = 18,
        CommittedQuantity = 19,
        ActualQuantity = 20,
        Decision = 21
    }

    [Serializable]
    public enum enColCProfileChangeRequest947
    {
        FirstName = 2,
        LastName = 4,
        Email = 6,
        Title = 8,
        PhoneNo = 10,
        Department = 12,
        Country = 14,
        WebsiteRole = 16,
        Comments = 18,
        PresentationModuleAccessList = 20
    }

    [Serializable]
    public enum enColCProfileChangeRequestField947
    {
        CurrentValue = 2,
        NewValue = 4,
        FieldName = 6
    }

    [Serializable]
    public enum enColCRegistrationUserDetail947
    {
        FullName = 2,
        FirstName = 4,
        LastName = 6,
        Email = 8,
        IsAddNew = 10
    }
}

namespace Project993
{
    [Serializable]
    public enum enCExportTemplateType993
    {
        /// <summary>
        /// This type also declares None as 0, but it is a separate type, so converting between it
        /// and the export enum in Project947 needs an explicit cast.
        /// </summary>
        None = 0,
        WorkflowFinancial = 2
    }

    [Serializable]
    public enum enCWorkflowTimerType
    {
        Overall = 2,
        Participant = 4
    }

    [Serializable]
    public enum enColCEntityDeleteValidationResult
    {
        Data = 2,
        RequiresMapping = 4,
        ValidationMessages = 6,
        MappedID = 8,
        DependencyList = 10
    }
}
