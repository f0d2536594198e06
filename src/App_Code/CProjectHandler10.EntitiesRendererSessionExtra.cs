/*
 * Supplies two project-10 overrides of CProjectHandlerBase. The first builds one string of script
 * text that exposes many column and entity enums, plus a few named settings, to the browser. The
 * second builds a CProjectExtra10 object holding the current user's permission, role and country
 * permission rows. GetEntitiesRenderer starts from the base handler's output and appends to it in
 * a fixed order, so anything the base declares comes first. GetUserSessionExtra reads AuthUserID
 * and calls three service clients in turn, turning each result into an array. The two methods
 * share no state; each reads only class members such as AuthUserID and CompanyProductName.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using Browser.Business.Service.Client.Entities;
using Welravia.Library.Data;
using Welravia.Library.Data.Generic;
using Welravia.Library.Generic;
using Welravia.Library.Net.HTML;
using Welravia.Library.Resource;
using Welravia.Library.Web.Controls.Generic;
using Welravia.Library.Web.Generic;
using Welravia.Web.Utils;
using Welravia.Web.Utils.Generic;
using Model.Base.Business.Service.Client;
using Model.Base.Business.Service.Client.Entities;
using Newtonsoft.Json;
using Project10.Business.Entities;
using Project10.Service.Client;
using Project1024.Service.Client;
using Project1047.Service.Client;
using Project865.Service.Client;
using Project893.Service.Client;
using Project895.Service.Client;
using Project922.Service.Client;
using Project932.Service.Client;
using Project947.Business.Entities;
using Project947.Service.Client;
using Project948.Service.Client;
using Project969.Service.Client;
using Project974.Service.Client;
using Project979.Service.Client;
using Project984.Service.Client;
using Project993.Service.Client;
using WebApplication.Base.Business.Service.Client;
using WebApplication.Base.Business.Service.Client.Entities;
using static Welravia.Web.Utils.CPresentationResources;
using Aspose.Words.Saving;

public partial class CProjectHandler10 : CProjectHandlerBase
{
    /// <summary>
    /// Returns one string of script text. It is the base renderer's output, then one block per enum
    /// type in the listed order, then five named variables. Nothing here is cached, so every call
    /// rebuilds the whole string from scratch, 210 appends in all.
    /// </summary>
    public override string GetEntitiesRenderer()
    {
        // A StringBuilder joins the many pieces without creating a new intermediate string on each
        // append.
        System.Text.StringBuilder tF = new System.Text.StringBuilder();        
        // The base handler's script goes first, so the project-10 additions below follow whatever
        // it declares. AppendLine adds a line break after each piece, so consecutive blocks do not
        // run together.
        tF.AppendLine(base.GetEntitiesRenderer());
        // Each line passes one enum type to the generic GetColumnEnumJS and appends the script
        // text it returns. Only the type argument changes from line to line. Exposing another enum
        // to the browser means adding one more line of this form, and deleting a line removes that
        // enum's block from the output.
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColRegionPermissions>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enCESearchType>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColSearchTermDictionaryAbbr10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColSearchTermDictionary10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColSlideText10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColSlideUserComment10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColUserSlideVotes10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColUserPresFavourites10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColUserPresentationRating10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColPresentationRating10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColSlideUserPresentation10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColUserPresentation10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColSlide10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColPresenterCategory10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColPresentationCategory10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColPresentation10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColPermission10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColUserPermission10>());
        // Ext-suffixed types are listed right after their plain counterparts, for example
        // enColUserPermission10 then enColUserPermission10Ext. The output keeps exactly this
        // listing order.
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColUserPermission10Ext>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColUserPermissionRole10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColUserPermissionCountry10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColUserLocalization10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColLocalizationType10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColProduct10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColProduct10Ext>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColProductPermission10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColStatus10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColRegion10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColRegion10Ext>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColRegionPermission10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColRegionPermission10Ext>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColRegionPermissionRole10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColCountry10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColCountry10Ext>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColRegionCountry10>());
        // From here to enColJobAccessPlan10 the types form the enColAccessPlan run, the largest
        // group in the list, with supporting lookup types such as currency and evidence type mixed
        // in.
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColAccessPlan10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColAccessPlan10Ext>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColQuestion10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColQuestion10Ext>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColAnswer10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColAnswer10Ext>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColPlanTemplate10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColPlanTemplate10Ext>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColPlanTemplateSection10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColPlanTemplateStatus10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColPlanProcessFlow10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColPlanProcessFlow10Ext>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColPlanProcessFlowStatus10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColArticleTreatment10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColArticleTopic10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColArticlePatientPopulation10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColArticleStudyType10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColArticleCountry10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColArticleUserFavorite10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColCustomizeView10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColArticleUserRating10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColArticleUserComment10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColArticleUserComment10Ext>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColCategory10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enCFAQ10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColArticle10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColArticle10Ext>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColTreatment10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColTopic10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColPatientPopulation10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColStudyType10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColSection10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColMarketCostType10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColPopulationGroup10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColMarketCostType10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColAccessPlanMarketCost10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColAccessPlanMarketNote10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColAccessPlanPopulationDetail10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColAccessPlanSectionComment10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColPatientSegmentType10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColUnmetNeedType10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColAccessPlanSituation10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColAccessPlanUnmetNeed10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColAccessPlanPriceRbmAccess10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColAccessPlanPriceGuideline10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColAccessPlanRisk10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColAccessPlanMarketAccessOverview10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColAccessPlanAmbitionPrice10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColAccessPlanAmbitionAccess10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColAccessPlanAmbitionReimbursement10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColAccessPlanStrategy10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColAccessPlanValueMessage10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColAccessPlanPeriodScenario10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColAccessPlanPeriodTimeline10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColEvidenceType10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColAccessPlanStrategyEvidence10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColAccessPlanStrategyPrice10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColAccessPlanLocalMilestone10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColAccessPlanPriceRbmMilestone10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColAccessPlanPriceRbmTimeline10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColAccessPlanActionMilestone10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColAccessPlanStakeholderMilestone10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColAccessPlanReview10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColAccessPlanLineExtension10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColAccessPlanPayerType10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColAccessPlanPayerType10Ext>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColAccessPlanPayerTypeDetail10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColAccessPlanPayerTypeDetail10Ext>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColAccessPlanPayerTypeDetailAmbition10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColAccessPlanSectionProgress10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColCurrency10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColAccessPlanMarketCostCurrency10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColAccessPlanPayerMarket10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColAccessPlanSituationPatientSegmentType10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColAccessPlanReference10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColAccessPlanRiskCategory10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColAccessPlanRiskCategory10Ext>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColAccessPlanPopulationDetailComment10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColAccessPlanResourceAllocation10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColAccessPlanSectionFile10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColAccessPlanSectionFile10Ext>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColAccessPlanStrategyEvidenceDetail10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColAccessPlanStrategyEvidenceMarket10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColAccessPlanStrategyEvidenceReference10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColAccessPlanReviewer10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColAccessPlanStatusHistory10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColAccessPlanPayerMilestone10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColAccessPlanPayerMilestone10Ext>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColAccessPlanAlternativePeriodScenario10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColAccessPlanAlternativePeriodTimeline10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColAccessPlanCalculatedProgress10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColJobAccessPlan10>());
        // The profile enums follow, from enColProfileCategory10 through
        // enColProfileScenarioDetailFieldItem10 and enColProfileScenarioDetailCountry10.
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColProfileCategory10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColProfileCategory10Ext>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColProfileField10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColProfileCategoryField10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColProfilePrice10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColProfileReimbursement10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColProfileMarket10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColProfileRegulation10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColProfileSubmissionInfo10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColProfileStatus10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColProfileScenario10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColProfileScenario10Ext>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColProfileScenarioField10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColProfileUserCountry10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColProfileUserScenario10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColProfileUserScenario10Ext>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColProfileUserScenarioFieldItem10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColProfileUserScenarioCountry10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColProfileFieldType10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColProfileFieldItem10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColProfileFieldItem10Ext>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColProfileFieldItemDependency10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColProfileGroup10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColProfileGroup10Ext>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColProfileGroupField10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColProfileFieldCountryResult10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColProfileScenarioDetail10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColProfileScenarioDetail10Ext>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColProfileScenarioDetailFieldItem10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColProfileScenarioDetailCountry10>());
        // These types use prefixes other than enCol, such as enC and enCView. GetColumnEnumJS
        // takes them the same way, because only the type parameter differs.
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColCProjectExtra10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enCViewGroup10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enCComparisonViewType10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enCViewGroup916>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enCProjectSubModule10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enCViewGroupPlanner10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enCPlannerSectionChildView10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enCExportTemplateType10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enCEntityDataProfile10>());
        // From here to enCEProfileFieldCountryResult10, every type carries the enCE prefix.
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enCEPermission10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enCESection10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enCEMarketCostType10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enCEPopulationGroup10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enCEPatientSegmentType10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enCEUnmetNeedType10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enCERiskType10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enCEProbabilityType10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enCEOverviewCategory10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enCEAcceptanceLevel10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enCEImportanceLevel10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enCEPeriodType10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enCEEvidenceType10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enCEPlanComparatorTreatment10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enCEPatientSegmentTypeStrategy10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enCEMilestoneType10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enCEPlanType10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enCEStatus10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enCELineExtensionType10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enCEPayerArchetype10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enCEPayerAmbitionType10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enCEProduct10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enCEPlanAccessAmbitionType10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enCEPlanTreatmentType10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enCEPlanPayerMarketQuestionType10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enCEPlanResponsibleParty10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enCEPlanEvidenceGroup10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enCELocalizationType10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enCEPlanReviewerType10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enCECurrency10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enCEProfileField10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enCEProfileFieldType10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enCEProfileFieldCountryResult10>());
        // The last five enum types use the enColC prefix. After them the method switches from
        // enums to named variables.
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColCAccessPlanArchiveResult10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColCTemplateStatusList10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColCUserPermissionSummary10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColCUserPermissionDetail10>());
        tF.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColCUserPermissionCountryDetail10>());
        // GetVariableJS pairs a script name with a value. Browser code must look these name
        // strings up, so renaming one breaks any script that reads it. This first variable carries
        // CompanyProductName.
        tF.AppendLine(CEntitiesRenderer.GetVariableJS("MARKET_ACCESS_PLAN_COMPANY_PRODUCT_NAME", CompanyProductName));
        // Append, unlike the AppendLine calls above, adds no line break. This piece and the next
        // three are joined exactly as GetVariableJS returns them, with nothing inserted between
        // them.
        tF.Append(CEntitiesRenderer.GetVariableJS("ACCESS_PLAN_OPTION_TOGGLE_SECTION_ORDER_TEXT", ACCESS_PLAN_OPTION_TOGGLE_SECTION_ORDER_TEXT));
        // Both ID lists are passed as whatever PlannerCriticalStatusIDs and
        // PlannerCriticalSectionIDs hold. How a list value is written out into script is decided
        // by GetVariableJS, not here.
        tF.Append(CEntitiesRenderer.GetVariableJS("STATUS_CRITICAL_ID_LIST", PlannerCriticalStatusIDs));
        tF.Append(CEntitiesRenderer.GetVariableJS("SECTION_CRITICAL_ID_LIST", PlannerCriticalSectionIDs));
        // The demo URL is sent only when CAppManager.SkinName equals the given skin name, compared
        // with the invariant culture and ignoring case. For any other skin the variable gets null.
        // For example, "10-CYNODEX" matches and passes DEMO_WEBSITE_URL, while "10-other" passes
        // null. The return statement shares this line and hands back the builder's whole content.
        tF.Append(CEntitiesRenderer.GetVariableJS("PRIVATE_DEMO_MAIN_URL", CAppManager.SkinName.Equals("10-cynodex", StringComparison.InvariantCultureIgnoreCase) ? DEMO_WEBSITE_URL : null)); return tF.ToString();
    }
    /// <summary>
    /// Builds the extra session object for the current user. When AuthUserID is 0, the object is
    /// returned with no permission data loaded, exactly as the CProjectExtra10 constructor left it.
    /// Otherwise three service lookups fill its Permissions, PermissionRoles and
    /// PermissionCountries arrays, in that order.
    /// </summary>
    public override object GetUserSessionExtra()
    {
        // The object is created before the check, so the caller gets an object back even when
        // AuthUserID is 0.
        CProjectExtra10 pE = new CProjectExtra10();
        // Only a zero AuthUserID skips the three service calls; any other value, negative
        // included, goes ahead with the lookups.
        if (AuthUserID != 0)
        {
            // Here the user ID is the first of three key arguments, with 0 and -1 in the other two
            // places. The two lookups below put the user ID in the third place instead, so
            // argument positions must not be swapped when editing these calls.
            CEUserPermission10s permissions = CSCUserPermission10.Instance().GetByForeignKey(AuthUserID, 0, -1);

            // A null result is replaced with an empty collection. ToArray below then runs without
            // throwing, and Permissions ends up an empty array rather than null.
            if (permissions == null)
            {
                permissions = new CEUserPermission10s();
            }
            // ToArray turns the returned entries into a plain array, the form the CProjectExtra10
            // property is assigned here.
            pE.Permissions = permissions.ToArray();

            // Same pattern as the permissions lookup, but the user ID now sits in the third of
            // three key arguments, with 0 in the first two.
            CEUserPermissionRole10s permissionRoles = CSCUserPermissionRole10.Instance().GetByForeignKey(0, 0, AuthUserID);

            if (permissionRoles == null)
            {
                permissionRoles = new CEUserPermissionRole10s();
            }
            // PermissionRoles is an empty array when the service returned null or no rows, never
            // null.
            pE.PermissionRoles = permissionRoles.ToArray();


            // This client takes four key arguments. The user ID is third and the other three are
            // 0.
            CEUserPermissionCountry10s permissionCountries = CSCUserPermissionCountry10.Instance().GetByForeignKey(0, 0, AuthUserID, 0);

            if (permissionCountries == null)
            {
                permissionCountries = new CEUserPermissionCountry10s();
            }
            // The three arrays are filled independently of one another. Nothing here cross-checks
            // roles or countries against the permission rows or removes duplicates.
            pE.PermissionCountries = permissionCountries.ToArray();
        }
        // The same object is returned from both branches, typed as object to match the base
        // method's signature.
        return pE;
    }

}
