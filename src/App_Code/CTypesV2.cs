/*
 * Declares the shared enumerations, delegate signatures and interfaces used across modules, in the
 * global namespace and in the Controller, EditorExporter and Project1010 namespaces. Nearly every
 * enum member has an explicit number, mostly in steps of two or ten. Reordering members therefore
 * leaves their values unchanged, but renumbering a member changes what any stored integer maps to.
 * Many enums come in parallel copies that differ by a numeric suffix such as 10, 948 or 895; where
 * copies appear side by side, their members and values match unless a comment here says otherwise.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Web;
using Welravia.Library;
using Utils;


/// <summary>
/// The members start at 2 and step by two, so 0 is not a member: default(enColCFieldValidation) is
/// an unnamed value, and Enum.IsDefined returns false for it.
/// </summary>
[Serializable]
public enum enColCFieldValidation
{
    IsRequired = 2,

    MaxLength = 4,

    ExcludeLookupNumericDefault = 6,
}

[Serializable]
public enum enColCSessionStatus
{
    IsLoggedIn = 10,

    AuthUserID = 20,

    UserRoles = 30,

    Roles = 40,

    User = 50,

    Extra = 60,

    ApplicationVersion = 70,

    /// <summary>
    /// This is the only member off the step of ten, sitting two past ApplicationVersion (70).
    /// </summary>
    ApplicationProjectCache = 72,
}

[Serializable]
public enum enColCSessionDetail
{
    SessionID = 2,

    UserID = 4,

    Username = 6,

    CreatedOn = 8,
}

[Serializable]
public enum enColCProjectExtra895
{

    SiteRevision = 2,

    UserDetail = 4,

}

/// <summary>
/// This enum and enColCProjectExtra948 below hold the same three names with the same numbers, so a
/// value cast from one to the other keeps its member name.
/// </summary>
[Serializable]
public enum enColCProjectExtra10
{

    Permissions = 2,
    PermissionRoles = 4,

    PermissionCountries = 6,

}

[Serializable]
public enum enColCProjectExtra948
{
    Permissions = 2,
    PermissionRoles = 4,

    PermissionCountries = 6,
}

[Serializable]
public enum enCProjectSubModule10
{
    None = 0,

    Planner = 10,

    Profile = 20,

    Library = 40,

    Presenter = 50,

    Evidence = 60,
}

[Serializable]
public enum enCProjectSubModule948
{

    None = 0,

    Planner = 10,

    Profile = 20,

    Library = 40,

    Presenter = 50,

    Evidence = 60,

}

/// <summary>
/// Selection = 9 breaks the even spacing and sits between AccessPlan (8) and Comparison (10); the
/// 895 and 948 copies also give Selection 9.
/// </summary>
[Serializable]
public enum enCViewGroup10
{
    None = 0,

    Country = 2,

    Status = 4,

    Questions = 6,

    AccessPlan = 8,

    Selection = 9,

    Comparison = 10,

    CategoryFAQ = 12,

    FAQ = 14,

    Products = 16,

    EndPoints = 18,

    StudyTypes = 20,

    Results = 22,

}

/// <summary>
/// The values fall into three bands: the filters at 2 and 3, the profile sections in steps of 20
/// from 20 to 120, and LookupCurrency set apart at 1000.
/// </summary>
[Serializable]
public enum enCEntityDataProfile10
{
    FilterCountry = 2,
    FilterRegionCountry = 3,
    Market = 20,
    Price = 40,
    Regulation = 60,
    Reimbursement = 80,
    Status = 100,
    SubmissionInfo = 120,

    LookupCurrency = 1000,
}

[Serializable]
public enum enCEntityDataProfile948
{
    FilterCountry = 2,
    FilterRegionCountry = 3,
    Market = 20,
    Price = 40,
    Regulation = 60,
    Reimbursement = 80,
    Status = 100,
    SubmissionInfo = 120,

    LookupCurrency = 1000,
}

[Serializable]
public enum enColCTemplateStatusList10
{
    StatusList = 2,

    PlanTemplateStatusList = 4,

    HasPlanTemplate = 6,
}

/// <summary>
/// Several names repeat those of enCViewGroup10 with different numbers (Products is 2 here but 16
/// there), so a cast between the two by number lands on a different name.
/// </summary>
[Serializable]
public enum enCViewGroup895
{
    None = 0,

    Products = 2,

    EndPoints = 4,

    StudyTypes = 6,

    Results = 8,

    Selection = 9,

    Comparison = 10,

}

[Serializable]
public enum enCViewGroup916
{
    None = 0,

    Treatments = 2,

    Topics = 4,

    PatientPopulation = 6,

    StudyType = 8,

    Country = 10,

    Year = 12,

    Articles = 14,

}

/// <summary>
/// Every name and number matches enCViewGroup10, so values cast between the two keep their meaning.
/// </summary>
[Serializable]
public enum enCViewGroup948
{
    None = 0,

    Country = 2,

    Status = 4,

    Questions = 6,

    AccessPlan = 8,

    Selection = 9,

    Comparison = 10,

    CategoryFAQ = 12,

    FAQ = 14,

    Products = 16,

    EndPoints = 18,

    StudyTypes = 20,

    Results = 22,

}

[Serializable]
public enum enColCModelTag
{
    ModelID = 2,

    Tag = 4,

    ModelParams = 6,
}

/// <summary>
/// The registration result enums suffixed 895, 948, 974 and 984 share identical members, with None
/// = 0 as the default for an unassigned field.
/// </summary>
[Serializable]
public enum enCRegistrationResult895
{
    None = 0,
    PreApproved = 2,
    NewUser = 4,
    DuplicateEmail = 6,
}

[Serializable]
public enum enColCRegistrationProcessResult895
{
    Email = 2,

    Success = 4,

    Message = 6,
}

[Serializable]
public enum enColCRegistrationUserDetail895
{
    FullName = 2,

    FirstName = 4,

    LastName = 6,

    Email = 8,

    IsAddNew = 10,
}

[Serializable]
public enum enColCUserPermissionDetail10
{
    PermissionID = 2,

    UserPermissionRoleStr = 4,

    UserPermissionCountryList = 6,
}

[Serializable]
public enum enColCUserPermissionCountryDetail10
{
    CountryName = 2,

    CanEdit = 4,

    CanView = 6,
}

[Serializable]
public enum enColCUserPermissionSummary10
{
    UserID = 2,

    UserRoles = 4,

    PermissionList = 6,

}

[Serializable]
public enum enColCUserValidationSetting
{
    IsValidatePassword = 2,

    Password = 4,

    ConfirmPassword = 6,

    CurrentPassword = 8,

    IsCheckCurrentPassword = 10,

    IsCurrentPasswordSpecified = 12,

    IsValidatePrivilegeEscalation = 14,
}

[Serializable]
public enum enCRegistrationResult948
{
    None = 0,
    PreApproved = 2,
    NewUser = 4,
    DuplicateEmail = 6,
}

[Serializable]
public enum enColCRegistrationProcessResult948
{
    Email = 2,

    Success = 4,

    Message = 6,
}

[Serializable]
public enum enColCRegistrationUserDetail948
{
    FullName = 2,

    FirstName = 4,

    LastName = 6,

    Email = 8,

    IsAddNew = 10,
}

[Serializable]
public enum enCRegistrationResult974
{
    None = 0,
    PreApproved = 2,
    NewUser = 4,
    DuplicateEmail = 6,
}

[Serializable]
public enum enColCRegistrationProcessResult974
{
    Email = 2,

    Success = 4,

    Message = 6,
}

[Serializable]
public enum enCRegistrationResult984
{
    None = 0,
    PreApproved = 2,
    NewUser = 4,
    DuplicateEmail = 6,
}

[Serializable]
public enum enColCRegistrationProcessResult984
{
    Email = 2,

    Success = 4,

    Message = 6,
}

[Serializable]
public enum enColCModuleDetail
{
    ModuleID = 10,

    Name = 20,

    DisplayName = 22,
}

[Serializable]
public enum enCExportTemplateType984
{
    None = 0,
    SiteStats = 10,
    Dossier = 20,
}

[Serializable]
public enum enCEExternalPresentationVersion984
{
    Dossier = 1,
}

[Serializable]
public enum enColCProductGroup895
{
    Name = 2,

    Products = 4,
}

[Serializable]
public enum enColCProductGroupItem895
{
    ProductID = 2,

    Strength = 4,

    Abbreviation = 6,
}

[Serializable]
public enum enCComparisonResultFilter895
{
    None = 0,
    All = 2,
    Placebo = 4,
    Intervention = 6,
    Difference = 8,
}

[Serializable]
public enum enCComparisonViewType895
{
    Table = 2,
    Graph = 4,
}

[Serializable]
public enum enCComparisonViewType10
{
    Table = 2,
    Graph = 4,
}

[Serializable]
public enum enCComparisonViewType948
{
    Table = 2,
    Graph = 4,
}

[Serializable]
public enum enCExportDocumentId891
{
    None = 0,
    UserAdminReport = 10,
    ExportPatientLevel = 20,
    ExportPlanLevel = 30,
}

/// <summary>
/// Value 30 is named AccessPlanStatusHistory here but StatusHistory in the 948 copy, and only this
/// copy has ProfileTable = 40.
/// </summary>
[Serializable]
public enum enCExportTemplateType10
{
    None = 0,
    Map = 10,
    MarketAccessPlan = 20,
    AccessPlanStatusHistory = 30,
    ProfileTable = 40,
}

[Serializable]
public enum enCExportTemplateType948
{
    None = 0,
    Map = 10,
    MarketAccessPlan = 20,
    StatusHistory = 30,
}

/// <summary>
/// ExtraSmall = 10 is the highest number even though its name is the smallest size, so member
/// numbers do not order font sizes; Inherit = 0 is what an unassigned field holds.
/// </summary>
[Serializable]
public enum enCSlideTextFontSize10
{
    Inherit = 0,
    Normal = 2,
    Small = 4,
    Medium = 6,
    Large = 8,
    ExtraSmall = 10,
}

/// <summary>
/// GanttTimeline = 42 is placed two past Gantt instead of on the next step of ten.
/// </summary>
[Serializable]
public enum enCSlideTemplateType10
{
    None = 0,
    Title = 10,
    Divider = 20,
    Content = 30,
    Gantt = 40,
    GanttTimeline = 42,
}

/// <summary>
/// Content = 0 is the default, and the numbers skip 2 before Heading.
/// </summary>
[Serializable]
public enum enCTextTemplateType10
{
    Content = 0,
    Heading = 4,
    Subheading = 6,
    Footnote = 8,
    CellHeading = 10,
}

[Serializable]
public enum enCViewGroupPlanner10
{
    None = 0,
    Sections = 10,
    SectionContent = 20,
    Reviewers = 30,
}

[Serializable]
public enum enCViewGroupPlanner948
{
    None = 0,
    Sections = 10,
    SectionContent = 20,
    Reviewers = 30,
}

[Serializable]
public enum enCPlannerSectionChildView10
{
    None = 0,
    PayerInput = 10,
    WorkflowArchetype = 20,
    AmbitionSelection = 30,
    Matrix = 40,
    MatrixEdit = 50,
}

[Serializable]
public enum enCPlannerSectionChildView948
{
    None = 0,
    PayerInput = 10,
    WorkflowArchetype = 20,
    AmbitionSelection = 30,
    Matrix = 40,
    MatrixEdit = 50,
}

[Serializable]
public enum enCFAQ10
{
    None = 0,
    Category = 2,
    FAQ = 4,
}

[Serializable]
public enum enCFAQ948
{
    None = 0,
    Category = 2,
    FAQ = 4,
}

/// <summary>
/// Unlike most enums here, the members run consecutively from 0 to 3.
/// </summary>
[Serializable]
public enum enCEModelPopulationChangeMode922
{
    None = 0,
    Small = 1,
    Average = 2,
    Large = 3,
}

[Serializable]
public enum enCEModelSourceCountry922
{
    Default = 0,
    China = 2,
}

[Serializable]
public enum enColCExportChartResult922
{
    ChartListBIM = 2,

    ChartListFracture = 4,

    IsExportPPT = 6,

    PresentationVersionID = 8,
}

[Serializable]
public enum enColCExportChartItem922
{
    SVG = 2,

    Title = 4,
}

/// <summary>
/// SlideRemoval is passed by ref, so a handler can add to the caller's list or replace it with a
/// new list that the caller then sees; additions and removals made in the two dictionaries are also
/// visible to the caller, because they are reference types.
/// </summary>
public delegate void DelegateUpdateDictionariesForPermissions(Dictionary<string, string> ReportFields, Dictionary<string, string> Charts, ref List<int> SlideRemoval);

/// <summary>
/// Handlers receive the merge field, its CWord source and the Aspose.Words DocumentBuilder, so
/// content can be inserted at the builder's current position.
/// </summary>
public delegate void DelegateWordPopulateMergeField(CReportMergeField mergeField, CWord source, Aspose.Words.DocumentBuilder docBuilder);

public interface IDynamicRenderer
{
    List<string> Extras { get; set; }

    string FileName { get; }

    string FileExtension { get; }

    void Process();

    string GetContent();

    bool PreparseResponseForExport(HttpResponse response, string fileName, string fileExtension);
}

public interface IMergeFieldTemplate
{
    bool UseMergeField { get; set; }
}

/// <summary>
/// Text = 0, so a field of this type that is never assigned holds Text.
/// </summary>
[Serializable]
public enum enCReportMergeFieldType
{
    Text = 0,

    Callback = 10,

    Graphic = 20,

    PostProcess = 30,
}

#region Module Specific Enums

[Serializable]
public enum enColCModelResourceFileDetail968
{
    FileName = 2,

    DownloadURL = 4,

    SizeStr = 6,

    CreatedOn = 8,

    LastModified = 10,

    ExternalURL = 12,
}

[Serializable]
public enum enColCModelResourceFileDetail974
{
    FileName = 2,

    DownloadURL = 4,

    SizeStr = 6,

    CreatedOn = 8,

    LastModified = 10,

    ExternalURL = 12,
}

#region Helper

[Serializable]
public enum enCFileValidationErrorType
{
    NotSpecified = 0,

    UnsupportedExtension = 10,

    /// <summary>
    /// Filename not supplied.
    /// </summary>
    MissingFileName = 20,

    /// <summary>
    /// File have multiple periods (.)
    /// </summary>
    MultipleExtensions = 30,
}

#endregion Helper

#endregion Module Specific Enums

#region Service

[Serializable]
public enum enCEServiceErrorType
{
    None = 0,

    Unknown = 10,

    /// <summary>
    /// Business logic error from unmatched/unconfirmed "LatestID" and the current database "LatestID".
    /// </summary>
    SaveConflict = 20,

    /// <summary>
    /// Though we has the record, the record has been deleted by someone else.
    /// </summary>
    Deleted = 30,

    /// <summary>
    /// The record does not exist.
    /// </summary>
    NonExistent = 40,

    /// <summary>
    /// Session expired.
    /// </summary>
    SessionExpire = 50,

    /// <summary>
    /// Does not have the permission to do the operation.
    /// </summary>
    Permission = 60,

    /// <summary>
    /// The JSON has exceeded the max character length.
    /// </summary>
    ExceedLimitJSON = 70,

    /// <summary>
    /// One of the fields has failed validation.
    /// </summary>
    Validation = 80,

    /// <summary>
    /// Can't connect to SMTP Mail Server.
    /// </summary>
    SMTP = 90,
}

[Serializable]
public enum enColCServiceResult
{
    ErrorMessage = 2,

    /// <summary>
    /// Object passed from service
    /// </summary>
    Data = 4,

    /// <summary>
    /// Storage of enCEServiceErrorType.
    /// </summary>
    ErrorType = 6,

    IsMessageHTML = 8,
}

#endregion Service

[Serializable]
public enum enCChartFileExportType
{
    None = 0,

    /// <summary>
    /// Each exporting member carries two strings through CAttributeProperName, a MIME type and a
    /// file extension; for example, PNG carries "image/png" and "png", while None carries no
    /// attribute and the numbers skip 30.
    /// </summary>
    [CAttributeProperName("image/jpeg", "jpg")]
    JPEG = 10,

    [CAttributeProperName("image/png", "png")]
    PNG = 20,

    [CAttributeProperName("application/pdf", "pdf")]
    PDF = 40,

    [CAttributeProperName("image/svg+xml", "svg")]
    SVG = 50,
}

[Serializable]
public enum enCDialogComponentType
{
    Default = 0,
    Inline = 2,
}

[Serializable]
public enum enCDynamicRendererType
{
    None = 0,
    Manifest = 10,
    Entities = 20,
    EntitiesPreProcess = 22,
    WebService = 30,
    UserCache = 40,
}

[Serializable]
public enum enCECacheType
{
    All = 0,
    UserDefaultScenario = 10,
}

[Serializable]
public enum enCExcelToPointPlacement
{
    None = 0,
    Top = 10,
    Middle = 20,
    Bottom = 30,
}

/// <summary>
/// The results form two bands: the plain outcomes from 2 to 6, and the account states from 100 to
/// 106.
/// </summary>
[Serializable]
public enum enCLoginActionResultType
{
    None = 0,
    Success = 2,
    Failed = 4,
    Error = 6,
    AccountLocked = 100,
    RegisteredPendingApproval = 102,
    NewUser = 104,
    AccountLockedMultipleAttempts = 106,
}

[Serializable]
public enum enCPopupComponentType
{
    Default = 0,
    SimpleDialog = 2,
    Inline = 4,
}

/// <summary>
/// The combined footers SaveDeleteCancel, SaveDelete and DeleteCancel take 35 to 37, between Cancel
/// (30) and Close (40), and Custom sits apart at 100.
/// </summary>
[Serializable]
public enum enCPopupFooterViewMode
{
    None = 0,
    SaveCancel = 10,
    Save = 20,
    Cancel = 30,
    SaveDeleteCancel = 35,
    SaveDelete = 36,
    DeleteCancel = 37,
    Close = 40,
    Custom = 100,
}

[Serializable]
public enum enCReportExportType
{
    None = 0,
    PPT = 10,
    PDF = 20,
    /// <summary>
    /// WordDocx = 31 sits one past WordDoc, the only break in the steps of ten.
    /// </summary>
    WordDoc = 30,
    WordDocx = 31,
    Excel = 40,
    Dynamic = 50,
}

[Serializable]
public enum enCResourceIncludeType
{
    None = 0,
    jVectorMap = 2,
    FullCalendar = 4,
    CustomCalendar = 6,
    ViewerJS = 8,

    /// <summary>
    /// Only the members from Dragula onward name a resource class through CAttributeEnumInstance;
    /// None through ViewerJS carry no such attribute, so reading it from them finds none.
    /// </summary>
    [CAttributeEnumInstance(typeof(CResourceDragula))]
    Dragula = 10,

    [CAttributeEnumInstance(typeof(CResourceHighcharts))]
    Highcharts = 12,

    [CAttributeEnumInstance(typeof(CResourcePouchDB))]
    PouchDB = 14,

    [CAttributeEnumInstance(typeof(CResourceCanvg))]
    Canvg = 16,

    [CAttributeEnumInstance(typeof(CResourceCKEditor))]
    CKEditor = 18,

    [CAttributeEnumInstance(typeof(CResourceLinkify))]
    Linkify = 20,

    [CAttributeEnumInstance(typeof(CResourceTooltipster))]
    Tooltipster = 22,

    [CAttributeEnumInstance(typeof(CResourceModelJQuery))]
    Model_jQuery = 24,
}

[Serializable]
public enum enCResourceRenderType
{
    Default = 0,
    Relative = 2,
}

[Serializable]
public enum enCTableRowType
{
    None = 0,
    Header = 10,
    Data = 20,
    Footer = 30,
}

[Serializable]
public enum enCTokenTemplateType
{
    None = 0,
    Table = 10,
}

[Serializable]
public enum enColCApplicationCookieDetail
{
    RememberMe = 2,

    KeepMeLoggedIn = 4,

    Username = 6,

    Password = 8,
}

[Serializable]
public enum enColCExtPresentationSectionNavigationDetail
{
    SubsectionID = 2,

    Title = 4,

    Level = 6,

    ActionType = 8,

    Parameters = 10,
}

[Serializable]
public enum enColCExtPresentationVersionSectionNavigation
{
    Section = 2,

    NumSubsections = 4,

    Details = 6,
}

[Serializable]
public enum enColCModelReferenceDetail
{
    WorksheetName = 2,

    RowNo = 4,

    ColumnNo = 6,

    Value = 8,

    ReferenceName = 10,

    ReferenceIndex = 12,

    RowStart = 14,

    RowEnd = 16,

    ColumnStart = 18,

    ColumnEnd = 20,

    SectionName = 22,

    ReferenceType = 24,

    FormatType = 26,

    Precision = 28,
}

[Serializable]
public enum enColCReferenceCellDetail
{
    Value = 2,

    IsModified = 4,
}

[Serializable]
public enum enColCWebMethodRequest
{
    ProjectID = 2,

    ModuleID = 4,

    ModuleViewTypeID = 6,

    ControlName = 8,

    TemplateParams = 10,
}

/// <summary>
/// NONE = -1, so the language default 0 is AND: a field of this type that is never assigned holds
/// AND, not NONE.
/// </summary>
public enum enSearchModifierType
{
    NONE = -1,
    AND = 0,
    OR = 1,
    NOT = 2,
}

namespace Controller
{
    /// <summary>
    /// The class constraint on GetCacheItem lets implementations return null for a key they do not
    /// hold, and GetPropertyPathSegments takes an optional defaultValue that is null when omitted.
    /// </summary>
    public interface IExportCacheEditorReport
    {
        List<PropertyInfo> GetPropertyPathSegments(string key, List<PropertyInfo> defaultValue = null);

        T GetCacheItem<T>(string key) where T : class;

        void SetCacheItem(string key, object val);

        bool HasCacheItem(string key);

        object GetItemPropertyValue(Type entityType, object item, CPropertyDetail property);
    }

    /// <summary>
    /// Handlers receive the exported item and its raw value and return the field value to export as
    /// a CExportFieldValueBase.
    /// </summary>
    public delegate CExportFieldValueBase OnExportGetFieldValue(object item, object value);

    [Serializable]
    public enum enCAttributeActionType
    {
        None = 0,
        Save = 2,
        Delete = 4,
        LoadItem = 6,
        LoadList = 8,
    }

    [Serializable]
    public enum enCAttributeEditorComponentParamType
    {
        None = 0,
        CanAdmin = 2,
        EditorGroupClassificationID = 4,
        EditorGroupComponentID = 6,
        EditorGroupPlatformID = 8,
    }

    [Serializable]
    public enum enCAttributeEditorComponentUserRoleProperty
    {
        EditorGroupID = 2,
    }

    /// <summary>
    /// The members start at 2, so the default 0 names neither Event nor Activity.
    /// </summary>
    [Serializable]
    public enum enCContentViewModeKOL
    {
        Event = 2,

        Activity = 4,
    }

    [Serializable]
    public enum enCEEditorExportReportType
    {
        None = 0,
        Study = 10,
        KOL_Manager = 20,
    }

    /// <summary>
    /// Both values are negative, -2 and -4, unlike the other enums in this namespace.
    /// </summary>
    [Serializable]
    public enum enCEFilterGroupDetailEntityType
    {
        Platform = -2,
        Module = -4,
    }

    /// <summary>
    /// The members run 1 to 4 with no 0, so an unassigned field names no base type.
    /// </summary>
    [Serializable]
    public enum enCEntitySummaryBaseTypeKOL
    {
        KOL = 1,
        Activity = 2,
        Resource = 3,
        Event = 4,
    }

    /// <summary>
    /// All = 2 + 4 = 6 combines Update and Insert as bits. None = -1 has every bit set as an int,
    /// so (value &amp; Insert) != 0 is true for None as well as for Insert and All; only an
    /// equality test tells None apart.
    /// </summary>
    [Serializable]
    public enum enCOfflineDataSync
    {
        None = -1,
        Update = 2,
        Insert = 4,
        All = 2 + 4,
    }

    /// <summary>
    /// ALL is an alias of None (both 0); where two names share a value, Enum.ToString and
    /// Enum.GetName may return either one, and the other members use the distinct bits 2 and 4.
    /// </summary>
    [Serializable]
    public enum enCPluginEditorClassificationFilterType
    {
        None = 0,
        ALL = None,

        /// <summary>
        /// Not searchable classification.
        /// </summary>
        IsDisabled = 2,

        /// <summary>
        /// No associated entities.
        /// </summary>
        IsUnmanaged = 4,
    }

    /// <summary>
    /// Default is an alias of None at 0, so both names compare equal and either may come back from
    /// ToString.
    /// </summary>
    [Serializable]
    public enum enCPluginEditorComponentFilterType
    {
        None = 0,
        Default = None,
        ResourceCategory = 2,

        /// <summary>
        /// Don't populate in repository
        /// </summary>
        IsDisableRepository = 4,
    }

    /// <summary>
    /// All is an alias of None at 0, and IsUnmanaged (2) and IsDisableRepository (4) use distinct
    /// bits.
    /// </summary>
    [Serializable]
    public enum enCPluginEditorPlatformFilterType
    {
        None = 0,
        All = None,

        /// <summary>
        /// No associated entities.
        /// </summary>
        IsUnmanaged = 2,

        /// <summary>
        /// Don't populate in repository
        /// </summary>
        IsDisableRepository = 4,
    }

    [Serializable]
    public enum enCViewTypeKOL
    {
        None = 0,
        PrimaryFilters = 2,
        SecondaryFilters = 4,
        ListView = 6,
        Calendar = 8,
        ActivityDetails = 10,
        Chart = 12,
    }
}

namespace EditorExporter
{
    public delegate void EventConfigureSlide(CPresentationV2 instance, object dataItem, Aspose.Slides.Slide slide);
}

namespace Project1010
{
    /// <summary>
    /// Unknown = 100 stands apart from the even run from 0 to 10 used by the specific errors.
    /// </summary>
    [Serializable]
    public enum enCImportValidationError1010
    {
        None = 0,
        Length = 2,
        Format = 4,
        NotSpecified = 6,
        Duplicate = 8,
        Range = 10,

        Unknown = 100,
    }
}
