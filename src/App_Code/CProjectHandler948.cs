/*
 * Supplies the project-specific pieces the base project handler asks for through overrides. The
 * constructor installs CUserHandler948 as the user manager, so login rules come from that class,
 * and GetReportHandlerInstance hands out a fresh CReportHandler948 on each call.
 * GetEntitiesRenderer joins script text for the enums client pages use with one product-name
 * variable. GetUserSessionExtra gathers the signed-in user's permission, role and country rows
 * into one object, and GetEntityMetadata maps an edit-form key to the field details of one entity
 * type. Public constants such as the 90-day activation window are read by other classes.
 */
using System;
using System.Text;
using System.Linq;
using System.Web;
using Welravia.Library.Utils;
using Project948.Business.Entities;
using Project948.Service.Client;
using Base.Business.Entities;
using Welravia.Web.Utils;

/// <summary>
/// Summary description for CProjectHandler948
/// </summary>
public class CProjectHandler948 : CProjectHandlerBase
{
    /// <summary>
    /// Day count compared in CUserHandler948.IsUserAccountActivation: once at least this many days,
    /// fractions included, have passed since a user's LastActivated time, that method returns true
    /// and ProcessLogin refuses the login.
    /// </summary>
    public const int ACCOUNT_ACTIVATION_NUM_DAYS = 90;

    public const string CACHE_KEY_PLANNER_SECTIONS = "PRIVATE_PLANNER_SECTIONS";
    public const string CACHE_KEY_PLANNER_STATUS_LIST = "PRIVATE_PLANNER_STATUS_LIST";
    public const string CACHE_KEY_PLANNER_MARKET_COST_TYPE_LIST = "PRIVATE_PLANNER_MARKET_COST_TYPE_LIST";
    public const string CACHE_KEY_PLANNER_POPULATION_GROUP_LIST = "PRIVATE_PLANNER_POPULATION_GROUP_LIST";

    /// <summary>
    /// Public integer caps, one per access-plan item kind, read by other code through these names,
    /// so changing a value changes that limit wherever it is referenced.
    /// </summary>
    public const int ACCESS_PLAN_MAX_RISKS_PER_CATEGORY = 5;
    public const int ACCESS_PLAN_MAX_NUM_STRATEGIES_INCLUDED = 2;
    public const int ACCESS_PLAN_MAX_NUM_ACTION_MILESTONES_INCLUDED = 3;
    public const int ACCESS_PLAN_MAX_NUM_PRICE_RBM_ACCESS_INCLUDED = 2;
    public const int ACCESS_PLAN_MAX_NUM_SITUATION_UNMET_NEED_INCLUDED = 2;
    public const int ACCESS_PLAN_MAX_NUM_VALUE_MESSAGE_INCLUDED = 1;

    /// <summary>
    /// Nested holder with a single article ID and no logic of its own.
    /// </summary>
    public class CUserPermission
    {
        public int ArticleID { get; set; }
    }

    /// <summary>
    /// GetEntitiesRenderer emits this enum to client script, so renaming or reordering its members
    /// changes the names and numbers that scripts see.
    /// </summary>
    public enum enCESearchType
    {
        AND,
        OR,
        NOT
    }

    /// <summary>
    /// GetEntitiesRenderer also emits this enum, directly after the search-type enum.
    /// </summary>
    public enum enColRegionPermissions
    {
        CountryRegionList,
        RegionPermissions
    }
    // Product name used by the market access plan
    public const string CompanyProductName ="Calrolin";

    /// <summary>
    /// Built once per handler instance by appending a backslash-terminated slides folder to
    /// CAppManager.ProjectFilePathBase, so that base path must already end in a separator, and a
    /// later change to the base path does not reach an existing instance.
    /// </summary>
    public readonly string PRESENTATION_FILE_PATH_BASE = CAppManager.ProjectFilePathBase + @"slides\";

    public CProjectHandler948()
        : base()
    {
        // After this, ProcessLogin and the request-access email list for this project follow
        // CUserHandler948 instead of the base behaviour.
        UserManager = new CUserHandler948();
    }

    public override CReportHandlerBase GetReportHandlerInstance()
    {
        // Returns a new instance on every call, so report fields one caller adds stay with that
        // caller's handler.
        return new CReportHandler948();
    }

    public override string GetEntitiesRenderer()
    {
        StringBuilder sb = new StringBuilder();

        // The base output comes first, so the project definitions follow it in the returned text,
        // and each AppendLine starts the next enum's script on a new line.
        sb.AppendLine(base.GetEntitiesRenderer());
        // The two enums nested in this class come next, followed by the entity column enums in the
        // region below; the output order matches the order of these calls.
        sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColRegionPermissions>());
        sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enCESearchType>());

        #region Enumerations
        // Each call appends the script text that CEntitiesRenderer builds for one enum type, so
        // client code can refer to columns, permissions and view groups by name instead of by
        // number.
        sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enCEPermission948>());
        sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColPermission948>());
        sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColUserPermission948>());
        sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColUserPermissionRole948>());
        sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColUserPermissionCountry948>());
        sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColArticle948Ext>());
        sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColDepartment948>());
        sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColUserDepartment948>());
        sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColArticleUserComment948>());
        sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColUserDetail948Ext>());
        sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColUserDetail948>());
        sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColUserPermission948Ext>());
        sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColProduct948>());
        sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColProductPermission948>());
        sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColStatus948>());
        sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColRegion948>());
        sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColRegionPermission948>());
        sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColRegionPermissionRole948>());
        sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColCountry948>());
        sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColCountry948Ext>());
        sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColRegionCountry948>());
        sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColArticleTreatment948>());
        sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColArticleTopic948>());
        sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColArticlePatientPopulation948>());
        sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColArticleStudyType948>());
        sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColArticleCountry948>());
        sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColArticleUserFavorite948>());
        sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColCustomizeView948>());
        sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColArticleUserRating948>());
        sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColArticleUserComment948>());
        sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColCategory948>());
        sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enCFAQ948>());
        sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColArticle948>());
        sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColTreatment948>());
        sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColTopic948>());
        sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColPatientPopulation948>());
        sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColStudyType948>());
        sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColSection948>());
        sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColMarketCostType948>());
        sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColMarketCostType948>());
        sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColPatientSegmentType948>());
        sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColUnmetNeedType948>());
        sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColEvidenceType948>());
        sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColCurrency948>());

        sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColCProjectExtra948>());

        // The view-group, sub-module, child-view, export-template and data-profile enums go into
        // the same text, including the enum for view group 916.
        sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enCViewGroup948>());
        sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enCComparisonViewType948>());
        sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enCViewGroup916>());
        sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enCProjectSubModule948>());
        sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enCViewGroupPlanner948>());
        sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enCPlannerSectionChildView948>());
        sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enCExportTemplateType948>());
        sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enCEntityDataProfile948>());

        // The registration enums close the region, just before the product-name variable is
        // appended.
        sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enCRegistrationResult948>());
        sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColCRegistrationProcessResult948>());
        sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColCRegistrationUserDetail948>());
        #endregion
        // Product name passed to the script
        sb.AppendLine(CEntitiesRenderer.GetVariableJS("MARKET_ACCESS_PLAN_COMPANY_PRODUCT_NAME", CompanyProductName));
        return sb.ToString();
    }

    public override object GetUserSessionExtra()
    {
        // The object is created before the AuthUserID check, so an anonymous session with
        // AuthUserID 0 still receives a CProjectExtra948, only without the three lookups below.
        CProjectExtra948 pe = new CProjectExtra948();

        if (AuthUserID != 0)
        {
            // A null reply is replaced by an empty collection, so Permissions is an empty array
            // instead of null for a user who has no rows.
            CEUserPermission948s userPermissions = CSCUserPermission948.Instance().GetByForeignKey(AuthUserID, 0, -1);

            if (userPermissions == null)
            {
                userPermissions = new CEUserPermission948s();
            }

            pe.Permissions = userPermissions.ToArray();

            // Here the user ID is the third argument, unlike the permission lookup above, and the
            // same null-to-empty rule keeps PermissionRoles non-null.
            var userPermissionRoles = CSCUserPermissionRole948.Instance().GetByForeignKey(0, 0, AuthUserID);

            if (userPermissionRoles == null)
            {
                userPermissionRoles = new CEUserPermissionRole948s();
            }

            pe.PermissionRoles = userPermissionRoles.ToArray();

            // The country lookup passes its arguments in the same order as the role lookup, and
            // PermissionCountries is likewise an empty array when the service returns null.
            var userPermissionCountries = CSCUserPermissionCountry948.Instance().GetByForeignKey(0, 0, AuthUserID);

            if (userPermissionCountries == null)
            {
                userPermissionCountries = new CEUserPermissionCountry948s();
            }

            pe.PermissionCountries = userPermissionCountries.ToArray();
        }

        return pe;
    }

    public override CPropertyDetails GetEntityMetadata(int moduleID, string strParams)
    {
        // An empty CPropertyDetails is the result for any unrecognised key, so callers never
        // receive null.
        CPropertyDetails pd = new CPropertyDetails();

        strParams = CLibraryUtils.ForceString(strParams);

        // A string switch matches exactly and is case-sensitive, so "regionedit" falls to the
        // default branch, and a null key would also reach the default without throwing.
        switch (strParams)
        {
            case("RegionEdit"):
                // For example, "RegionEdit" returns the property list built from CERegion948's
                // type, and every other case pairs one key with one entity type in the same way.
                pd = CUtils.GetPropertyDetailListForType(typeof(CERegion948));
                break;
            case ("CountryEdit"):
                pd = CUtils.GetPropertyDetailListForType(typeof(CECountry948));
                break;
            case ("ProductEdit"):
                pd = CUtils.GetPropertyDetailListForType(typeof(CEProduct948));
                break;
            case ("DepartmentEdit"):
                pd = CUtils.GetPropertyDetailListForType(typeof(CEDepartment948));
                break;
            case ("TreatmentEdit"):
                pd = CUtils.GetPropertyDetailListForType(typeof(CETreatment948));
                break;
            case ("StudyTypeEdit"):
                pd = CUtils.GetPropertyDetailListForType(typeof(CEStudyType948));
                break;
            case ("PatientPopulationEdit"):
                pd = CUtils.GetPropertyDetailListForType(typeof(CEPatientPopulation948));
                break;
            case ("TopicEdit"):
                pd = CUtils.GetPropertyDetailListForType(typeof(CETopic948));
                break;
            default:
                break;
        }

        return pd;
    }

    public override CFileDownloadDetail GetDownloadFileDetail(String downloadTypeID)
    {
        // No download type is mapped here, so the method returns null for every downloadTypeID and
        // callers must handle a null detail.
        CFileDownloadDetail fileDownloadDetails = null;

        return fileDownloadDetails;
    }
}
