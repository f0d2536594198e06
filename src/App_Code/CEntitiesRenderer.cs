/*
 * Builds the text of a JavaScript file that gives the browser client copies of server enums,
 * property-name maps, entity constructor prototypes, configuration values, module settings and
 * translations. GetContent appends everything to one StringBuilder by calling the static helpers.
 * GetColumnEnumJS and GetColumnDeclaredJS emit name-to-name maps, GetPrototypeJS emits a
 * constructor function plus static metadata, and GetVariableJS and GetDictionaryJS emit var
 * declarations. The PreProcess flag picks either a small preload subset or the full set.
 * Reflection results for prototypes and lookup attributes are kept in CCacheManager under keys
 * built from the type's full name, so each type is inspected once while its entries stay cached.
 */
using System;
using System.Text;
using System.Web;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Welravia.Library.Utils;
using Base.Business.Entities;
using System.Text.RegularExpressions;
using Welravia.Web.Utils;
using Controller;
using WebApplication.Base.BusinessObject;
using Base.Service.Client;
using WebApplication;
using Controller.Offline;
using Newtonsoft.Json;
using System.Runtime.Serialization;
using CalculationEngine;
using WebApplication.Library.Utils;

/// <summary>
/// Renders the entities script. GetContent chooses between two outputs through PreProcess, and the
/// public static helpers can also be called on their own to render single types.
/// </summary>
[Serializable]
public class CEntitiesRenderer : CDynamicRendererBase
{
    /// <summary>
    /// When true, GetContent emits only the short preload block (session, cookie, web-method and
    /// service-result types plus one browser flag) instead of the full entity script.
    /// </summary>
    public Boolean PreProcess { get; set; }

    /// <summary>
    /// The context goes to the base renderer. PreProcess starts false, so a new instance renders
    /// the full script unless the caller sets the flag first.
    /// </summary>
    public CEntitiesRenderer(HttpContext mContext)
        : base(mContext)
    {
        this.PreProcess = false;
    }

    /// <summary>
    /// The same name is returned whatever PreProcess holds, so the name alone does not tell the two
    /// outputs apart.
    /// </summary>
    public override String FileName
    {
        get
        {
            return "entities.js";
        }
    }

    /// <summary>
    /// Produces the whole script as one string. The statements are order-dependent JavaScript:
    /// enums and property maps come first, then the prototype constructors, optional model-entity
    /// lookups, module settings and translations, and the project handler's own content last.
    /// </summary>
    public override String GetContent()
    {
        StringBuilder outputString = new StringBuilder();

        // Preload branch: a minimal set that is independent of the entity model.
        if (this.PreProcess)
        {
            outputString.AppendLine(GetColumnEnumJS<enColCSessionStatus>());
            outputString.AppendLine(GetColumnEnumJS<enColCApplicationCookieDetail>());
            outputString.AppendLine(CUtils.SerializeEnumToJSON<enCEServiceErrorType>());
            // Passing false skips the enum's own JSON, so only the enColCWebMethodRequestProperty
            // name map is written.
            outputString.AppendLine(GetColumnEnumJS<enColCWebMethodRequest>(false));
            outputString.AppendLine(GetPrototypeJS<CServiceResult>());
            // A boolean goes through Json.NET in GetVariableJS, so this line becomes var
            // BROWSER_ONLINE_STATE_VALIDATION_MODE_IS_CALLBACK = true; or = false;.
            outputString.AppendLine(GetVariableJS("BROWSER_ONLINE_STATE_VALIDATION_MODE_IS_CALLBACK", CAppManager.ProjectHandler.BrowserConfiguration.IsOnlineStateValidationCallback));
        }
        else
        {
            // Used later by the MODULE_SETTINGS loop to enumerate every enCEModule value.
            Type enCModuleType = typeof(enCEModule);
            // Comma flag for the MODULE_SETTINGS object only; the model-entity lookup further down
            // keeps its own flag.
            bool isFirst = true;

            #region Render Enums
            
            //enCE
            outputString.AppendLine(CUtils.SerializeEnumToJSON<enCE>());
            // Each SerializeEnumToJSON call writes one enum's client declaration through CUtils.
            // The order of these lines is the order in which the declarations appear in the
            // script.
            outputString.AppendLine(CUtils.SerializeEnumToJSON<enCETriState>());
            outputString.AppendLine(CUtils.SerializeEnumToJSON<enCEPaging>());
            outputString.AppendLine(CUtils.SerializeEnumToJSON<enCDataFormat>());
            outputString.AppendLine(CUtils.SerializeEnumToJSON<enCPopupFooterViewMode>());
            outputString.AppendLine(CUtils.SerializeEnumToJSON<enCReportExportType>());
            outputString.AppendLine(CUtils.SerializeEnumToJSON<enCPopupComponentType>());
            outputString.AppendLine(CUtils.SerializeEnumToJSON<enCDialogComponentType>());
            outputString.AppendLine(CUtils.SerializeEnumToJSON<enCNotificationComponentType>());
            outputString.AppendLine(CUtils.SerializeEnumToJSON<enCEEditType>());
            outputString.AppendLine(CUtils.SerializeEnumToJSON<enCLoginActionResultType>());
            outputString.AppendLine(CUtils.SerializeEnumToJSON<WebApplication.enCOfflineArchiveMode>());
            outputString.AppendLine(CUtils.SerializeEnumToJSON<enCResourceIncludeType>());

            #endregion Render Enums

            #region Dynamic Configuration Variables

            // Configuration values are read each time GetContent runs, so the script reflects the
            // configuration at render time. For example, a page size of 20 renders as var
            // PAGE_SIZE = 20;.
            outputString.AppendLine(GetVariableJS("SORT_HEADER_DEFAULT_IS_ASC", CAppManager.ProjectHandler.AppConfiguration.SortHeaderDefaultIsASC));
            outputString.AppendLine(GetVariableJS("PAGE_SIZE", CAppManager.ProjectHandler.AppConfiguration.PageSize));
            outputString.AppendLine(GetVariableJS("PAGE_NUM_INDEX_TO_SHOW", CAppManager.ProjectHandler.AppConfiguration.PageNumIndexToShow));
            // String values are JS-encoded and wrapped in double quotes by GetVariableJS. Numbers
            // and booleans are written bare.
            outputString.AppendLine(GetVariableJS("APP_NAME", CAppManager.AppName));
            outputString.AppendLine(GetVariableJS("PROJECT_MODEL_ID", CAppManager.ProjectHandler.ModelManager.ModelID));

            #endregion Dynamic Configuration Variables

            //Declare column enum. Used by all entities
            outputString.AppendLine(GetColumnEnumJS<enColConfiguration>());
            // For an enum, GetColumnEnumJS writes the enum JSON and then a map named after the
            // enum plus Property. For example, enColModule yields var enColModuleProperty = {...};
            // with every member name mapped to itself.
            outputString.AppendLine(GetColumnEnumJS<enColModule>());
            outputString.AppendLine(GetColumnEnumJS<enColModuleType>());
            outputString.AppendLine(GetColumnEnumJS<enColUser>());
            outputString.AppendLine(GetColumnEnumJS<enColUserExt>());
            outputString.AppendLine(GetColumnEnumJS<enColUserRole>());
            outputString.AppendLine(GetColumnEnumJS<enColUserActiveDirectory>());
            outputString.AppendLine(GetColumnEnumJS<enColRole>());
            outputString.AppendLine(GetColumnEnumJS<enColRoleExt>());
            outputString.AppendLine(GetColumnEnumJS<enColModelProperty>());
            outputString.AppendLine(GetColumnEnumJS<enColModelScenario>());
            outputString.AppendLine(GetColumnEnumJS<enColModelScenarioExt>());
            outputString.AppendLine(GetColumnEnumJS<enColModelScenarioPropertyDetail>());
            outputString.AppendLine(GetColumnEnumJS<enColModelScenarioPropertyDetailExt>());
            outputString.AppendLine(GetColumnEnumJS<enColModelReferenceScenario>());
            outputString.AppendLine(GetColumnEnumJS<enColCModelTag>());
            outputString.AppendLine(GetColumnEnumJS<enColShareType>());
            outputString.AppendLine(GetColumnEnumJS<enColUserPresentationBuilderDetail>());
            // For a class, the map is named enCol plus the class name plus Property. Because this
            // is the declared-only variant, only properties defined directly on CLoginActionResult
            // are listed and inherited ones are left out.
            outputString.AppendLine(GetColumnDeclaredJS<CLoginActionResult>());
            outputString.AppendLine(GetColumnDeclaredJS<WebApplication.CEntityModificationList>());
            outputString.AppendLine(GetColumnEnumJS<enColClassification>());
            outputString.AppendLine(GetColumnEnumJS<enColPlatform>());
            outputString.AppendLine(GetColumnEnumJS<enColPlatformDefaultRequestRole>());
            outputString.AppendLine(GetColumnEnumJS<enColComponent>());
            outputString.AppendLine(GetColumnEnumJS<enColClassificationPlatform>());
            outputString.AppendLine(GetColumnEnumJS<enColClassificationPlatformComponent>());
            outputString.AppendLine(GetColumnEnumJS<enColClassificationPlatformRole>());
            outputString.AppendLine(GetColumnEnumJS<enColClassificationPlatformRoleExt>());
            outputString.AppendLine(GetColumnEnumJS<enColUserClassificationPlatformRole>());
            outputString.AppendLine(GetColumnEnumJS<enColClassificationPlatformRoleComponent>());
            outputString.AppendLine(GetColumnEnumJS<enColClassificationPlatformRoleComponentExt>());
            outputString.AppendLine(GetColumnEnumJS<enColUserContentExport>());
            outputString.AppendLine(GetColumnDeclaredJS<CEUserContentExport>());
            outputString.AppendLine(GetColumnEnumJS<enColContentType>());
            outputString.AppendLine(GetColumnEnumJS<enColContentState>());
            outputString.AppendLine(GetColumnEnumJS<enColContent>());
            outputString.AppendLine(GetColumnDeclaredJS<CEContent_JSON>());
            outputString.AppendLine(GetColumnEnumJS<enColEditorGroup>());
            // Calling GetColumnEnumJS on a class does not emit any enum JSON. Unlike the declared
            // variant on the next line, it lists inherited public properties too, producing var
            // enColCEEditorGroupProperty.
            outputString.AppendLine(GetColumnEnumJS<CEEditorGroup>());
            outputString.AppendLine(GetColumnDeclaredJS<CEEditorGroup_JSON>());
            outputString.AppendLine(GetColumnEnumJS<enColEditorGroupForeignPermission>());
            outputString.AppendLine(GetColumnEnumJS<enColEditorGroupContent>());
            outputString.AppendLine(GetColumnDeclaredJS<CEEditorGroupContent_JSON>());
            outputString.AppendLine(GetColumnEnumJS<enColEditorGroupCriteria>());
            outputString.AppendLine(GetColumnDeclaredJS<CEEditorGroupCriteria>());
            outputString.AppendLine(GetColumnEnumJS<enColEditorCriteria>());
            outputString.AppendLine(GetColumnDeclaredJS<CEEditorCriteria>());
            outputString.AppendLine(GetColumnDeclaredJS<CEEditorCriteria_JSON>());
            outputString.AppendLine(GetColumnEnumJS<enColEditorCriteriaFile>());
            outputString.AppendLine(GetColumnDeclaredJS<CEEditorCriteriaFile_JSON>());
            outputString.AppendLine(GetColumnEnumJS<enColEditorCriteriaPlatform>());
            outputString.AppendLine(GetColumnEnumJS<enColFile>());
            outputString.AppendLine(GetColumnDeclaredJS<CEFile_JSON>());
            outputString.AppendLine(GetColumnEnumJS<enColEditorCriteriaValueMessage>());
            outputString.AppendLine(GetColumnDeclaredJS<CEEditorCriteriaValueMessage>());
            outputString.AppendLine(GetColumnEnumJS<enColValueMessage>());
            outputString.AppendLine(GetColumnDeclaredJS<CEValueMessage>());
            outputString.AppendLine(GetColumnEnumJS<enColValueMessagePlatform>());
            outputString.AppendLine(GetColumnEnumJS<enColValueMessageStatement>());
            outputString.AppendLine(GetColumnDeclaredJS<CEValueMessageStatement>());
            outputString.AppendLine(GetColumnEnumJS<enColStatement>());
            outputString.AppendLine(GetColumnDeclaredJS<CEStatement>());
            outputString.AppendLine(GetColumnDeclaredJS<CEStatement_JSON>());
            outputString.AppendLine(GetColumnEnumJS<enColStatementContent>());
            outputString.AppendLine(GetColumnDeclaredJS<CEStatementContent>());
            outputString.AppendLine(GetColumnEnumJS<enColBadge>());
            outputString.AppendLine(GetColumnEnumJS<enColClaimType>());
            outputString.AppendLine(GetColumnEnumJS<enColClaim>());
            outputString.AppendLine(GetColumnDeclaredJS<CEClaim>());
            outputString.AppendLine(GetColumnEnumJS<enColClaimPlatform>());
            outputString.AppendLine(GetColumnEnumJS<enColValueMessageBadge>());
            outputString.AppendLine(GetColumnEnumJS<enColReferenceFile>());
            outputString.AppendLine(GetColumnDeclaredJS<CEReferenceFile_JSON>());

            outputString.AppendLine(GetColumnEnumJS<enColStudy>());
            outputString.AppendLine(GetColumnDeclaredJS<CEStudy>());
            outputString.AppendLine(GetColumnDeclaredJS<CStudyGroupSummaryBase>());
            outputString.AppendLine(GetColumnDeclaredJS<CStudyGroupSummaryDetailBase>());
            outputString.AppendLine(GetColumnEnumJS<enColStudyPlatform>());
            outputString.AppendLine(GetColumnEnumJS<enColStudyUser>());
            outputString.AppendLine(GetColumnEnumJS<enColStudyField>());
            outputString.AppendLine(GetColumnEnumJS<enColStudyFieldValue>());
            outputString.AppendLine(GetColumnEnumJS<enColEditorResourceCategory>());
            outputString.AppendLine(GetColumnDeclaredJS<CEEditorResourceCategory>());
            outputString.AppendLine(GetColumnDeclaredJS<CEEditorResourceCategory_JSON>());
            outputString.AppendLine(GetColumnDeclaredJS<CEditorResourceCategoryLoadOption>());
            outputString.AppendLine(GetColumnEnumJS<enColEditorResourceCategoryComponent>());
            outputString.AppendLine(GetColumnEnumJS<enColEditorResourceCategoryFile>());
            outputString.AppendLine(GetColumnDeclaredJS<CEEditorResourceCategoryFile>());
            outputString.AppendLine(GetColumnEnumJS<enColEditorResource>());
            outputString.AppendLine(GetColumnDeclaredJS<CEEditorResource>());
            outputString.AppendLine(GetColumnDeclaredJS<CEEditorResource_JSON>());
            outputString.AppendLine(GetColumnEnumJS<enColEditorResourcePlatform>());
            outputString.AppendLine(GetColumnEnumJS<enColEditorResourceRole>());
            outputString.AppendLine(GetColumnEnumJS<enColEditorScenarioCategory>());
            outputString.AppendLine(GetColumnEnumJS<enColEditorScenarioSection>());
            outputString.AppendLine(GetColumnEnumJS<enColEditorScenarioGroup>());
            outputString.AppendLine(GetColumnDeclaredJS<CEEditorScenarioGroup>());
            outputString.AppendLine(GetColumnEnumJS<enColEditorScenarioGroupContent>());
            outputString.AppendLine(GetColumnDeclaredJS<CEEditorScenarioGroupContent_JSON>());
            outputString.AppendLine(GetColumnEnumJS<enColEditorScenarioGroupSectionContent>());
            outputString.AppendLine(GetColumnDeclaredJS<CEEditorScenarioGroupSectionContent_JSON>());
            outputString.AppendLine(GetColumnEnumJS<enColEditorLayoutType>());
            outputString.AppendLine(GetColumnEnumJS<enColClassificationLayoutContent>());
            outputString.AppendLine(GetColumnEnumJS<enColEditorSituation>());
            outputString.AppendLine(GetColumnDeclaredJS<CEEditorSituation>());
            outputString.AppendLine(GetColumnEnumJS<enColEditorRationale>());
            outputString.AppendLine(GetColumnEnumJS<enColEditorSituationRationale>());
            outputString.AppendLine(GetColumnDeclaredJS<CEEditorSituationRationale>());
            outputString.AppendLine(GetColumnDeclaredJS<CEEditorSituationRationale_JSON>());
            outputString.AppendLine(GetColumnDeclaredJS<CEEditorRationale>());
            outputString.AppendLine(GetColumnEnumJS<enColEditorRationalePlatform>());

            //added for dynamic js property name in js
            outputString.AppendLine(GetColumnDeclaredJS<CRefComponentRenderOption>());
            outputString.AppendLine(GetColumnDeclaredJS<CForeignLookupFieldDetail>());
            outputString.AppendLine(GetColumnDeclaredJS<Controller.Offline.CExtPropertyDefinition>());
            outputString.AppendLine(GetColumnDeclaredJS<Controller.Offline.CExtPropertyDefinitions>());
            outputString.AppendLine(GetColumnDeclaredJS<WebApplication.CEntityArchivableConfiguration>());
            outputString.AppendLine(GetColumnDeclaredJS<WebApplication.COfflineArchive>());
            outputString.AppendLine(GetColumnDeclaredJS<CFilterGroupDetail>());
            outputString.AppendLine(GetColumnDeclaredJS<CFilterGroupItem>());

            //added for repository
            outputString.AppendLine(GetColumnEnumJS<enColRepositoryDocumentType>());
            outputString.AppendLine(GetColumnEnumJS<enColRepositoryResource>());
            outputString.AppendLine(GetColumnDeclaredJS<CERepositoryResource>());
            // The true argument drops every property marked with IgnoreDataMemberAttribute from
            // the map.
            outputString.AppendLine(GetColumnDeclaredJS<CERepositoryResource_JSON>(true));
            outputString.AppendLine(GetColumnEnumJS<enColRepositoryResourcePlatform>());
            outputString.AppendLine(GetColumnEnumJS<enColRepositoryCategory>());
            outputString.AppendLine(GetColumnDeclaredJS<CERepositoryCategory>());
            outputString.AppendLine(GetColumnEnumJS<enColRepositoryCategoryField>());
            outputString.AppendLine(GetColumnEnumJS<enColRepositoryField>());
            outputString.AppendLine(GetColumnDeclaredJS<CERepositoryField>());
            outputString.AppendLine(GetColumnEnumJS<enColRepositoryUserView>());
            outputString.AppendLine(GetColumnEnumJS<enColRepositoryUserViewField>());
            outputString.AppendLine(GetColumnDeclaredJS<CERepositoryUserView>());
            outputString.AppendLine(GetColumnEnumJS<enColRepositoryResourceUserFavorite>());
            outputString.AppendLine(GetColumnEnumJS<enColEditorTempUserFilterValue>());

            outputString.AppendLine(GetColumnEnumJS<enColKeyOpinionLeader>());
            outputString.AppendLine(GetColumnDeclaredJS<CEKeyOpinionLeader>());
            outputString.AppendLine(GetColumnEnumJS<enColEvent>());
            outputString.AppendLine(GetColumnDeclaredJS<CEEvent>());
            outputString.AppendLine(GetColumnEnumJS<enColKeyOpinionLeaderEvent>());
            outputString.AppendLine(GetColumnEnumJS<enColKeyOpinionLeaderComment>());
            outputString.AppendLine(GetColumnEnumJS<enColKeyOpinionLeaderStudy>());
            outputString.AppendLine(GetColumnEnumJS<enColActivity>());
            outputString.AppendLine(GetColumnDeclaredJS<CEActivity>());
            outputString.AppendLine(GetColumnEnumJS<enColActivityEvent>());
            outputString.AppendLine(GetColumnEnumJS<enColKeyOpinionLeaderActivity>());
            
            outputString.AppendLine(GetColumnEnumJS<enColRepositoryResourceActivity>());
            outputString.AppendLine(GetColumnEnumJS<enColRepositoryResourceEvent>());
            outputString.AppendLine(GetColumnEnumJS<enColRepositoryResourceKeyOpinionLeader>());

            // These summary and rating types only get property-name maps here. No prototype
            // constructor is emitted for them, apart from CEditorRenderField, which also gets one
            // below.
            outputString.AppendLine(GetColumnDeclaredJS<CEditorRenderField>());
            outputString.AppendLine(GetColumnDeclaredJS<CEntitySummaryBase>());
            outputString.AppendLine(GetColumnDeclaredJS<CEntityCalendarSummaryBase>());
            outputString.AppendLine(GetColumnDeclaredJS<CRatingGroup>());
            outputString.AppendLine(GetColumnDeclaredJS<CRatingLevelBreakdown>());
            // Added to Support Media Repository

            outputString.AppendLine(GetColumnEnumJS<enColRepositoryResourceStatement>());
            outputString.AppendLine(GetColumnDeclaredJS<CERepositoryResourceStatement>());

            outputString.AppendLine(GetColumnEnumJS<enColEditorAnnouncement>());
            outputString.AppendLine(GetColumnEnumJS<enColUserEditorAnnouncement>());

            outputString.AppendLine(GetColumnEnumJS<enColRoleRanking>());
            outputString.AppendLine(GetColumnDeclaredJS<CUserBaseDetail>());
            
            outputString.AppendLine(GetColumnEnumJS<enColUserClassificationComponentSetting>());

            //Declare prototypes Class
            outputString.AppendLine(GetPrototypeJS<CPlatformComponentUserRole>());
            outputString.AppendLine(GetPrototypeJS<CEClassificationPlatformRoleComponent>());
            outputString.AppendLine(GetPrototypeJS<CEEditorGroupForeignPermission>());
            outputString.AppendLine(GetPrototypeJS<CEEditorGroupContent>());
            outputString.AppendLine(GetPrototypeJS<CEEditorGroupCriteria>());
            outputString.AppendLine(GetPrototypeJS<CEContent_JSON>());
            outputString.AppendLine(GetPrototypeJS<CEFile_JSON>());
            outputString.AppendLine(GetPrototypeJS<CEEditorCriteriaFile_JSON>());
            outputString.AppendLine(GetPrototypeJS<CEEditorCriteriaPlatform>());
            outputString.AppendLine(GetPrototypeJS<CEEditorCriteriaValueMessage>());
            outputString.AppendLine(GetPrototypeJS<CEValueMessage>());
            outputString.AppendLine(GetPrototypeJS<CEValueMessagePlatform>());
            outputString.AppendLine(GetPrototypeJS<CEValueMessageStatement>());
            outputString.AppendLine(GetPrototypeJS<CEStatement>());
            outputString.AppendLine(GetPrototypeJS<CEReferenceFile_JSON>());
            outputString.AppendLine(GetPrototypeJS<CEStatementContent>());
            outputString.AppendLine(GetPrototypeJS<CEValueMessageBadge>());
            outputString.AppendLine(GetPrototypeJS<CEClaim>());
            outputString.AppendLine(GetPrototypeJS<CEClaimPlatform>());
            outputString.AppendLine(GetPrototypeJS<CEStudy>());
            outputString.AppendLine(GetPrototypeJS<CEStudyPlatform>());
            outputString.AppendLine(GetPrototypeJS<CEStudyFieldValue>());
            outputString.AppendLine(GetPrototypeJS<CEditorResourceCategoryLoadOption>());
            outputString.AppendLine(GetPrototypeJS<CEEditorResourceCategoryComponent>());
            outputString.AppendLine(GetPrototypeJS<CEEditorResource>());
            outputString.AppendLine(GetPrototypeJS<CEEditorResourceCategoryFile>());
            outputString.AppendLine(GetPrototypeJS<CEEditorResourcePlatform>());
            outputString.AppendLine(GetPrototypeJS<CEEditorResourceRole>());
            outputString.AppendLine(GetPrototypeJS<CEEditorScenarioGroupContent>());
            outputString.AppendLine(GetPrototypeJS<CEEditorScenarioGroupSectionContent_JSON>());
            outputString.AppendLine(GetPrototypeJS<CEClassificationLayoutContent>());
            outputString.AppendLine(GetPrototypeJS<CEEditorSituation>());
            outputString.AppendLine(GetPrototypeJS<CEEditorSituationRationale>());
            outputString.AppendLine(GetPrototypeJS<CEEditorRationale>());
            outputString.AppendLine(GetPrototypeJS<CEEditorRationalePlatform>());
            outputString.AppendLine(GetPrototypeJS<CEUserContentExport>());
            outputString.AppendLine(GetPrototypeJS<CERepositoryResource>());
            outputString.AppendLine(GetPrototypeJS<CERepositoryResourcePlatform>());
            outputString.AppendLine(GetPrototypeJS<CERepositoryUserView>());
            outputString.AppendLine(GetPrototypeJS<CERepositoryUserViewField>());
            outputString.AppendLine(GetPrototypeJS<CERepositoryResourceUserFavorite>());
            outputString.AppendLine(GetPrototypeJS<CEEditorTempUserFilterValue>());
            outputString.AppendLine(GetPrototypeJS<CEKeyOpinionLeader>());
            outputString.AppendLine(GetPrototypeJS<CEKeyOpinionLeaderComment>());
            outputString.AppendLine(GetPrototypeJS<CEKeyOpinionLeaderPlatform>());
            outputString.AppendLine(GetPrototypeJS<CEKeyOpinionLeaderActivity>());
            outputString.AppendLine(GetPrototypeJS<CEKeyOpinionLeaderEvent>());
            outputString.AppendLine(GetPrototypeJS<CEKeyOpinionLeaderStudy>());
            outputString.AppendLine(GetPrototypeJS<CEEvent>());
            outputString.AppendLine(GetPrototypeJS<CEEventPlatform>());
            outputString.AppendLine(GetPrototypeJS<CEActivity>());
            outputString.AppendLine(GetPrototypeJS<CEActivityEvent>());
            outputString.AppendLine(GetPrototypeJS<CEActivityPlatform>());

            outputString.AppendLine(GetPrototypeJS<CERepositoryResourceActivity>());
            outputString.AppendLine(GetPrototypeJS<CERepositoryResourceEvent>());
            outputString.AppendLine(GetPrototypeJS<CERepositoryResourceKeyOpinionLeader>());

            // CFilterGroupDetail already has a property map above. This adds its constructor so
            // the client can create instances with the server defaults.
            outputString.AppendLine(GetPrototypeJS<CFilterGroupDetail>());

            // Added to Support Media Repository
            outputString.AppendLine(GetPrototypeJS<CERepositoryResourceStatement>());

            outputString.AppendLine(GetPrototypeJS<CEEditorAnnouncement>());
            outputString.AppendLine(GetPrototypeJS<CEUserEditorAnnouncement>());
            outputString.AppendLine(GetPrototypeJS<CERepositoryResourceStudy>());
            outputString.AppendLine(GetPrototypeJS<CEStudyUser>());
            outputString.AppendLine(GetPrototypeJS<CEUserClassificationComponentSetting>());

            // COfflineArchive is written unqualified here, while its map above uses the
            // WebApplication namespace. The emitted function name is only the short type name
            // either way.
            outputString.AppendLine(GetPrototypeJS<COfflineArchive>());
            outputString.AppendLine(GetPrototypeJS<CEOfflineSyncToken>());
            
            outputString.AppendLine(GetPrototypeJS<CEditorRenderField>());

            outputString.AppendLine(GetColumnEnumJS<enColExternalPresentation>());
            outputString.AppendLine(GetColumnEnumJS<enColExternalPresentationVersion>());
            outputString.AppendLine(GetColumnEnumJS<enColExternalPresentationVersionExt>());
            outputString.AppendLine(GetColumnEnumJS<enColExternalSection>());
            outputString.AppendLine(GetColumnEnumJS<enColExternalSectionExt>());
            outputString.AppendLine(GetColumnEnumJS<enColExternalSubsection>());
            outputString.AppendLine(GetColumnEnumJS<enColExternalSubsectionExt>());
            outputString.AppendLine(GetColumnEnumJS<enColExternalSectionSubsection>());
            outputString.AppendLine(GetColumnEnumJS<enColExternalFile>());

            outputString.AppendLine(GetColumnEnumJS<enColExternalSubsectionType>());
            outputString.AppendLine(GetColumnEnumJS<enColExternalToken>());
            outputString.AppendLine(GetColumnEnumJS<enColExternalTokenType>());

            outputString.AppendLine(GetColumnEnumJS<enColOfflineSyncToken>());
            
            #region Render Enums

            // Need to ensure that this enum is never minified or changed
            outputString.AppendLine(CUtils.SerializeEnumToJSON<enCEModule>());

            // The enums from here to the end of the region are ones the client scripts compare
            // against by member name or value.
            outputString.AppendLine(CUtils.SerializeEnumToJSON<enCEModuleViewType>());
            outputString.AppendLine(CUtils.SerializeEnumToJSON<enCERoleBase>());
            outputString.AppendLine(CUtils.SerializeEnumToJSON<enReferenceType>());
            outputString.AppendLine(CUtils.SerializeEnumToJSON<enCModelReferenceFormatType>());

            outputString.AppendLine(CUtils.SerializeEnumToJSON<enCEShareType>());
            outputString.AppendLine(CUtils.SerializeEnumToJSON<enCEExternalSubsectionType>());
            outputString.AppendLine(CUtils.SerializeEnumToJSON<enCEExternalTokenType>());

            /***** START ADDITIONAL ENUMS FOR REPOSITORY *******/
            outputString.AppendLine(CUtils.SerializeEnumToJSON<enCEContentType>());
            outputString.AppendLine(CUtils.SerializeEnumToJSON<enCEContentState>());
            outputString.AppendLine(CUtils.SerializeEnumToJSON<enCEEditorForeignType>());
            outputString.AppendLine(CUtils.SerializeEnumToJSON<enCEEditorDataType>());
            outputString.AppendLine(CUtils.SerializeEnumToJSON<enCEEditorLayoutType>());
            /***** END ADDITIONAL ENUMS FOR REPOSITORY *******/

            outputString.AppendLine(CUtils.SerializeEnumToJSON<enCOfflineDataSync>());

            // The KOL enums and the nested plugin-editor enum are serialized the same way as the
            // top-level enums.
            outputString.AppendLine(CUtils.SerializeEnumToJSON<enCViewTypeKOL>());
            outputString.AppendLine(CUtils.SerializeEnumToJSON<enCContentViewModeKOL>());
            outputString.AppendLine(CUtils.SerializeEnumToJSON<enCEntitySummaryBaseTypeKOL>());

            outputString.AppendLine(CUtils.SerializeEnumToJSON<CPluginEditorController.enCPluginEditorDataEntityType>());
            #endregion Render Enums
            
            //Moved from core.js, this column declaration is asynchronous and is consistent throughout different system configuration, hence it can be pre loaded
            outputString.AppendLine(GetColumnDeclaredJS<CPropertyDetail>(true));
            // Service-result and validation maps follow, so client code can refer to property
            // names through these objects instead of string literals.
            outputString.AppendLine(GetColumnEnumJS<enColCServiceResult>());
            outputString.AppendLine(GetColumnEnumJS<enColCUserValidationSetting>());
            outputString.AppendLine(GetColumnEnumJS<enColCModuleDetail>());
            outputString.AppendLine(GetColumnEnumJS<enColCFieldValidation>());
            outputString.AppendLine(GetColumnDeclaredJS<CFieldRenderDetail>(true));
            outputString.AppendLine(GetColumnEnumJS<enCChartFileExportType>());
            outputString.AppendLine(GetColumnEnumJS<enCAuthenticationContextType>());
            outputString.AppendLine(GetColumnEnumJS<enColCModelReferenceDetail>());
            outputString.AppendLine(GetColumnEnumJS<enColCReferenceCellDetail>());
            
            // Qualified because the short name alone would resolve through the using list; the
            // output still uses the short enum name.
            outputString.AppendLine(GetColumnEnumJS<WebApplication.Base.BusinessObject.enColCHtmlValidationOptions>());
            outputString.AppendLine(GetColumnEnumJS<enColCSessionDetail>());
            outputString.AppendLine(GetColumnEnumJS<enColCExtPresentationVersionSectionNavigation>());
            outputString.AppendLine(GetColumnEnumJS<enColCExtPresentationSectionNavigationDetail>());
            // A class passed to GetColumnEnumJS, so the result is var
            // enColCPlatformComponentUserRoleProperty with inherited properties included.
            outputString.AppendLine(GetColumnEnumJS<CPlatformComponentUserRole>());


            #region ADD NEW COLUMNS & ENUM AUTOMATICALLY FOR ALL VIEW TYPES

            // Also a class, so only the property map is written.
            outputString.AppendLine(GetColumnEnumJS<CModuleRedirectParam>());

            #endregion ADD NEW COLUMNS & ENUM AUTOMATICALLY FOR ALL VIEW TYPES

            // Offline table descriptors are limited to their own declared properties, so
            // base-class members do not appear in their maps.
            outputString.AppendLine(GetColumnDeclaredJS<COfflineTableBase>());
            outputString.AppendLine(GetColumnDeclaredJS<COfflineTableGroup>());
            outputString.AppendLine(GetColumnDeclaredJS<COfflineTableToggleAction>());
            outputString.AppendLine(GetColumnDeclaredJS<COfflineTableDetailSelector>());

            outputString.AppendLine(GetColumnDeclaredJS<CEOfflineSyncToken>());

            // Model-driven content types and the model-entity lookup are emitted only when dynamic
            // content is switched on in the online model settings. Otherwise enCEModelContentType
            // and enCEModelEntityTypeLookup are never defined on the client.
            if (CModuleManager.OnlineModelSettings.ToggleDynamicContent)
            {
                outputString.AppendLine(CUtils.SerializeEnumToJSON<enCEModelContentType>());

                outputString.AppendLine(GetColumnEnumJS<enColModelScenarioContent>());
                outputString.AppendLine(GetColumnDeclaredJS<CEModelScenarioContent>());

                outputString.AppendLine(GetPrototypeJS<CEModelScenarioContent>());

                #region Declare Model Entity Detail

                // Dynamic model entity type
                CEModelEntityTypes modelEntityTypes = CCacheManager.GetCacheItemEntityList<CEModelEntityTypes>();
                // Reads the cached list first and calls the service only on a miss. A null result
                // is replaced by an empty list, and that list is cached absolutely too, so later
                // renders skip the service even when there were no types.
                if (modelEntityTypes == null)
                {
                    modelEntityTypes = CSCModelEntityType.Instance().GetAll();
                    if (modelEntityTypes == null)
                    {
                        modelEntityTypes = new CEModelEntityTypes();
                    }
                    CCacheManager.SetAbsoluteCacheItemEntityList(modelEntityTypes);
                }

                // Any character outside ASCII letters, digits and underscore is removed from each
                // type name to form the object key. For example, "Sales Region-2" becomes
                // "SalesRegion2".
                string replacement = "[^a-z0-9A-Z_]";
                Regex nonWordRgx = new Regex(replacement, RegexOptions.Compiled);
                // Separate from isFirst so that the comma is only written between entries actually
                // emitted. Skipped names leave no stray commas.
                bool isFirstFlag = false;

                outputString.Append("var enCEModelEntityTypeLookup = {");
                for (int k = 0; k < modelEntityTypes.Count; k += 1)
                {
                    var mT = modelEntityTypes[k];
                    string classToken = CLibraryUtils.ForceString(mT.Name);
                    classToken = nonWordRgx.Replace(classToken, "");

                    // Need to only render if there are rows and class token
                    if (classToken != "")
                    {
                        // The separator is a comma plus a line break, so each lookup entry sits on
                        // its own line.
                        if (isFirstFlag) { outputString.AppendLine(","); }
                        // Keys are quoted and values are Json.NET output of a
                        // CModelEntityTypeLookup built from the type. If two names reduce to the
                        // same token, the object literal holds a duplicate key, and the later
                        // entry wins when the script runs.
                        outputString.Append($"\"{classToken}\": {SerializeJSON(new CModelEntityTypeLookup(mT))}");
                        isFirstFlag = true;
                    }
                }
                // With no types, or none with a usable token, this produces var
                // enCEModelEntityTypeLookup = {};.
                outputString.AppendLine("};");
                
                #endregion Declare Model Entity Detail
            }
            
            #region Website Configuration

            // Module details are keyed by integer, so the keys appear unquoted as numeric object
            // keys.
            outputString.AppendLine(GetDictionaryJS("MODULE_DETAILS", CModuleManager.GetModuleDetailLookup()));

            outputString.AppendLine();

            // Builds MODULE_SETTINGS keyed by each module's integer value, with the module's
            // setting object and the property metadata of that setting's type.
            outputString.Append("var MODULE_SETTINGS = { ");
            {
                foreach (var enumValue in Enum.GetValues(enCModuleType))
                {
                    // Enum.GetValues already returns enCEModule values. Parsing their names
                    // converts each boxed value back to the typed enum used by the lookups.
                    enCEModule moduleID = (enCEModule)Enum.Parse(enCModuleType, enumValue.ToString());
                    bool includeInResult = true;
                    var settings = CModuleManager.GetSettingsByModuleID(moduleID);

                    // Only include module which has its settings created or is required
                    if (settings == null)
                    {
                        // A module with no settings is left out only if its
                        // CAttributeModuleSetting says IsRequired is false. A module with no such
                        // attribute, or one that is required, is still written with null settings.
                        CAttributeModuleSetting mas = null;
                        mas = CUtils.GetAttributeForEnumValue(typeof(enCEModule), (int)moduleID, typeof(CAttributeModuleSetting)) as CAttributeModuleSetting;
                        if (mas != null)
                        {
                            if (mas.IsRequired == false)
                            { includeInResult = false; }
                        }
                    }
                    
                    // Only include module which has its settings created or is required
                    if (includeInResult == true)
                    {
                        // The runtime type is passed to the serializer so that properties of a
                        // derived settings class are included, and it is also used for the
                        // metadata list.
                        Type settingType = settings?.GetType();
                        var settingJSON = settings == null ? "null" : CUtils.SerializeToJSON(settings, settingType);
                        if (isFirst)
                        { isFirst = false; }
                        else
                        { outputString.Append(", "); }

                        // A required module with value 3 and no settings renders as 3 : { Setting:
                        // null, SettingMetadata: null }. With settings, the metadata is the
                        // CPropertyDetails list for the settings type.
                        outputString.Append(String.Format("{0} : {{ Setting: {1}, SettingMetadata: {2} }}", ((int)moduleID), settingJSON, settingType == null ? "null" : CUtils.SerializeToJSON<CPropertyDetails>(CUtils.GetPropertyDetailListForType(settingType))));
                    }
                }
            }
            // Append adds no line break, so the LANG_TRANSLATIONS declaration follows on the same
            // line. This is valid because each statement ends with a semicolon.
            outputString.Append("};");

            // Uses the string-keyed dictionary overload, so every translation key passes through
            // CUtils.JSEncodeV2.
            outputString.Append(GetDictionaryJS("LANG_TRANSLATIONS", CLanguageManager.GetTranslations()));

            
            #endregion Website Configuration

            // Project-specific script is appended last, after every declaration above, with no
            // separator.
            outputString.Append(CAppManager.ProjectHandler.GetEntitiesRenderer());
        }

        return outputString.ToString();
    }

    /// <summary>
    /// Shortcut that includes the enum JSON and, for classes, lists inherited properties as well.
    /// </summary>
    public static String GetColumnEnumJS<T>()
    {
        return GetColumnEnumJS<T>(true);
    }

    /// <summary>
    /// Keeps inherited properties and does not apply the IgnoreDataMember filter.
    /// </summary>
    public static String GetColumnEnumJS<T>(Boolean includeEnumJSON)
    {
        return GetColumnEnumJS<T>(includeEnumJSON, false);
    }

    /// <summary>
    /// Class-only variant: lists just the properties declared on T itself, and optionally drops
    /// those marked IgnoreDataMember.
    /// </summary>
    public static String GetColumnDeclaredJS<T>(bool enforceIgnoreAttributes = false)
        where T : class
    {
        return GetColumnEnumJS<T>(false, true, enforceIgnoreAttributes);
    }

    /// <summary>
    /// For an enum, optionally writes the enum JSON, then var NameProperty = {A : "A", B : "B"};
    /// built from the member names. For a class, writes var enColNameProperty with its public
    /// instance property names, each mapped to itself. The two name patterns differ, so an enum
    /// named enColX and a class named X would both produce enColXProperty.
    /// </summary>
    public static String GetColumnEnumJS<T>(Boolean includeEnumJSON, bool declaredClassPropertiesOnly, bool enforceIgnoreAttributes = false)
    {
        var outputString = new StringBuilder();
        Type eType = typeof(T);

        // This check also covers enums, because they are not classes; that is how enum JSON is
        // written before the name map.
        if (eType.IsClass == false)
        {
            if (includeEnumJSON == true)
            {
                outputString.AppendLine(CUtils.SerializeEnumToJSON<T>());
            }
        }

        if (eType.IsEnum == true)
        {
            // For example, an enum enColX with members Id and Name gives var enColXProperty = {Id
            // : "Id", Name : "Name"};.
            outputString.Append(String.Format("var {0}Property = {{", eType.Name));
            bool isFirst = true;
            foreach (String key in Enum.GetNames(eType))
            {
                if (isFirst == true) { isFirst = false; }
                else { outputString.Append(", "); }

                outputString.Append(String.Format("{0} : \"{0}\"", key));
            }
            outputString.Append("};");
            outputString.AppendLine();
        }
        else if (eType.IsClass == true)
        {
            // Static properties are excluded. DeclaredOnly also removes properties inherited from
            // base classes.
            BindingFlags flag = BindingFlags.Instance | BindingFlags.Public;
            if (declaredClassPropertiesOnly == true) { flag |= BindingFlags.DeclaredOnly; }
            var properties = eType.GetProperties(flag);
            if (properties != null)
            {
                // A class with no matching properties still yields an empty object literal, var
                // enColNameProperty = {};.
                outputString.Append(String.Format("var enCol{0}Property = {{", eType.Name));
                bool isFirst = true;
                foreach (var prop in properties)
                {
                    bool includeInResult = true;
                    if (enforceIgnoreAttributes == true)
                    {
                        // The ignore attribute is looked up only when the caller asks for it, so
                        // the plain variants list such properties as well.
                        if (prop.GetCustomAttribute<IgnoreDataMemberAttribute>() != null)
                        {
                            includeInResult = false;
                        }
                    }

                    if (includeInResult == true)
                    {
                        if (isFirst == true) { isFirst = false; }
                        else { outputString.Append(", "); }

                        outputString.Append(String.Format("{0} : \"{0}\"", prop.Name));
                    }
                }
                outputString.Append("};");
                outputString.AppendLine();
            }
        }

        return outputString.ToString();
    }

    /// <summary>
    /// Renders one var statement. Strings are quoted and JS-encoded, other non-null values go
    /// through Json.NET, and null becomes the bare literal null.
    /// </summary>
    public static String GetVariableJS(String variableName, Object value)
    {
        String valueOutput = "null";
        if (value is String)
        {
            // ForceString gets "null" as its fallback. If the result is exactly the text null, no
            // quotes are added, so a string holding those four letters is emitted as the literal
            // null as well.
            valueOutput = CLibraryUtils.ForceString(value, valueOutput);
            if (valueOutput != "null")
            {
                valueOutput = String.Format("\"{0}\"", Welravia.Web.Utils.CUtils.JSEncode(valueOutput));
            }
        }
        else if (value != null)
        {
            valueOutput = SerializeJSON(value);
        }
        return String.Format("var {0} = {1};", variableName, valueOutput);
    }

    /// <summary>
    /// Integer keys are written bare, and each value is serialized with its runtime type. Every
    /// value must be non-null because GetType is called on it. A null dictionary still yields var
    /// Name = { };.
    /// </summary>
    public static String GetDictionaryJS(String variableName, Dictionary<int, Object> value)
    {
        StringBuilder outputString = new StringBuilder();

        outputString.Append(String.Format("var {0} = {{ ", variableName));
        if (value != null)
        {
            bool isFirst = true;
            foreach (int key in value.Keys)
            {
                var val = value[key];
                if (isFirst == true) { isFirst = false; }
                else { outputString.Append(", "); }
                outputString.Append(String.Format("{0} : {1}", key, CUtils.SerializeToJSON(val, val.GetType())));
            }
        }
        outputString.Append("};");

        return outputString.ToString();
    }

    /// <summary>
    /// Same layout as the integer overload, except each key is passed through CUtils.JSEncodeV2
    /// before being written. Values must again be non-null.
    /// </summary>
    public static String GetDictionaryJS(String variableName, Dictionary<String, String> value)
    {
        StringBuilder outputString = new StringBuilder();

        outputString.Append(String.Format("var {0} = {{ ", variableName));
        if (value != null)
        {
            bool isFirst = true;
            foreach (String key in value.Keys)
            {
                var val = value[key];
                if (isFirst == true) { isFirst = false; }
                else { outputString.Append(", "); }
                outputString.Append(String.Format("{0} : {1}", CUtils.JSEncodeV2(key), CUtils.SerializeToJSON(val, val.GetType())));
            }
        }
        outputString.Append("};");

        return outputString.ToString();
    }

    /// <summary>
    /// Uses Json.NET's default settings; no custom date or time-zone handling is applied on output.
    /// </summary>
    public static String SerializeJSON(Object val)
    {
        return JsonConvert.SerializeObject(val);
    }

    /// <summary>
    /// Calls the overload with no settings, so the ISO-date, local-time defaults below apply.
    /// </summary>
    public static T DeserializeJSON<T>(String str)
        where T : class
    {
        return DeserializeJSON<T>(str, null);
    }
 
    public static T DeserializeJSON<T>(String str, JsonSerializerSettings settings)
        where T : class
    {
        T obj = null;
        // Input that ForceString turns into an empty string returns null without calling Json.NET.
        if (CLibraryUtils.ForceString(str) == "")
        {
            obj = null;
        }
        else
        {
            if (settings == null)
            {
                // Defaults used only when the caller gives no settings: ISO date strings, and
                // parsed times converted to local time. Caller settings are used as given.
                settings = new JsonSerializerSettings { DateFormatHandling = DateFormatHandling.IsoDateFormat, DateTimeZoneHandling = DateTimeZoneHandling.Local };
            }
            obj = JsonConvert.DeserializeObject<T>(str, settings);
        }
        return obj;
    }

    /// <summary>
    /// Passes null so that the prototype's defaults come from a freshly constructed instance.
    /// </summary>
    public static String GetPrototypeJS<T>()
        where T : class
    {
        return GetPrototypeJS<T>(null);
    }

    /// <summary>
    /// Writes function Name(){ ... } whose body copies the serialized default instance onto this,
    /// stamps date fields and TypeName, then closes. After the function it attaches EntityTypeName
    /// and, for metadata or archivable entities, the lists and registrations that client code reads
    /// from ENTITY_METADATA. The ENTITY_METADATA object must already exist when the script runs,
    /// since properties are assigned on it at load time.
    /// </summary>
    public static String GetPrototypeJS<T>(T defaultVal)
        where T : class
    {
        StringBuilder outputString = new StringBuilder();
        Type mType = typeof(T);
        String eTypeVar = mType.Name;
        String typeName = null;

        outputString.AppendLine(String.Format("function {0}(){{", eTypeVar));
        {
            if (defaultVal == null)
            {
                // Requires a public parameterless constructor. The new instance's state becomes
                // the defaults every client instance starts with.
                defaultVal = (T)mType.GetConstructor(Type.EmptyTypes).Invoke(null);
            }

            // The serialized defaults are passed to util_extend with the new object as the target,
            // so each construction receives them.
            outputString.AppendLine(String.Format("util_extend(this, {0}, true);", SerializeJSON(defaultVal)));

            /* START Implicit Property Stringifier */
            String[] propNameList = new String[]{"DateModified", "DateAdded"};
            // When DateModified or DateAdded is a DateTime or nullable DateTime, the constructor
            // sets it to the browser's current time. These lines come after util_extend, so they
            // replace the serialized default.
            foreach (var propName in propNameList)
            {
                var prop = mType.GetProperty(propName);

                if (prop != null)
                {
                    if (prop.PropertyType == typeof(DateTime) || prop.PropertyType == typeof(DateTime?))
                    {
                        outputString.AppendLine(String.Format("this[\"{0}\"] = new Date();", propName));
                    }
                }
            }
            /* END Implicit Property Stringifier */

            String cacheKey = default(String);

            #region TypeName, EntityTypeName Ln

            // These stay null for types that do not implement IEntityMetadata, so the output
            // section then writes none of the extra metadata lines.
            String[] nonSerializedPropertyListArr = null;
            String[] datePropertyListArr = null;
            
            Dictionary<String, Object> parentLookupField = null;
            Dictionary<String, Object> foreignLookupField = null;

            CExtPropertyDefinitions extPropertyDefinitions = null;

            if (defaultVal is IEntityMetadata)
            {
                IEntityMetadata metadataEntity = (IEntityMetadata)defaultVal;

                // The instance's own TypeName is used; if it is empty, the type's full name takes
                // its place further down.
                typeName = metadataEntity.TypeName;

                // The cache key is reused for three lookups in turn. Each key includes the type's
                // full name, so different types never share entries.
                cacheKey = String.Format("PrototypeNonSerialize_{0}", mType.FullName);
                nonSerializedPropertyListArr = CCacheManager.GetCacheItem(cacheKey) as String[];
                if (nonSerializedPropertyListArr == null)
                {
                    var nonSerializedPropertyList = new List<String>();

                    // Only subclasses of CEntityBase get a non-serialized list: every public
                    // instance property declared directly on the type except TypeName. A type
                    // declaring Name, Code and TypeName yields Name and Code.
                    if (mType.IsSubclassOf(typeof(Welravia.Library.Entities.CEntityBase)) == true)
                    {
                        String propNameExclusion = CUtils.GetPropertyName<IEntityMetadata>(o => o.TypeName);
                        var props = mType.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly);
                        if (props != null)
                        {
                            foreach (var prop in props)
                            {
                                // The comparison is case-sensitive, so only a property named
                                // exactly TypeName is skipped.
                                if (prop.Name.Equals(propNameExclusion, StringComparison.InvariantCulture) == false)
                                {
                                    nonSerializedPropertyList.Add(prop.Name);
                                }
                            }
                        }
                    }

                    nonSerializedPropertyListArr = nonSerializedPropertyList.ToArray();
                    // Empty arrays are cached as well, so a type is reflected once even when
                    // nothing is found.
                    CCacheManager.SetAbsoluteCacheItem(cacheKey, nonSerializedPropertyListArr);
                }

                // The date list covers all public instance properties, inherited ones included,
                // whose data format CUtils reports as DateTime.
                cacheKey = String.Format("PrototypeDateList_{0}", mType.FullName);
                datePropertyListArr = CCacheManager.GetCacheItem(cacheKey) as String[];
                if (datePropertyListArr == null)
                {
                    var props = mType.GetProperties(BindingFlags.Instance | BindingFlags.Public);

                    var datePropertyList = new List<String>();
                    if (props != null)
                    {
                        foreach (var prop in props)
                        {
                            var dF = CUtils.GetDataFormatForType(prop.PropertyType);
                            if (dF == enCDataFormat.DateTime)
                            {
                                datePropertyList.Add(prop.Name);
                            }
                        }
                    }
                    datePropertyListArr = datePropertyList.ToArray();
                    CCacheManager.SetAbsoluteCacheItem(cacheKey, datePropertyListArr);
                }

                // Both dictionaries are cached inside GetLookupAttributeField, keyed by entity
                // type and attribute type.
                parentLookupField = GetLookupAttributeField<CAttributeParentLookupField>(mType);
                foreignLookupField = GetLookupAttributeField<CAttributeForeignLookupField>(mType);

                // Each public property is wrapped in a CExtPropertyDefinition, and only those
                // whose IsRawClassType returns true are kept. The resulting set is cached per
                // type.
                cacheKey = String.Format("PrototypeExtPropList_{0}", mType.FullName);
                extPropertyDefinitions = CCacheManager.GetCacheItem(cacheKey) as CExtPropertyDefinitions;
                if (extPropertyDefinitions == null)
                {
                    extPropertyDefinitions = new CExtPropertyDefinitions();
                    var props = mType.GetProperties(BindingFlags.Instance | BindingFlags.Public);
                    if (props != null)
                    {
                        foreach (var prop in props)
                        {
                            var epd = new CExtPropertyDefinition(prop.Name, prop.PropertyType);
                            if (epd.IsRawClassType() == true)
                            {
                                extPropertyDefinitions.Items.Add(epd);
                            }
                        }
                    }
                    CCacheManager.SetAbsoluteCacheItem(cacheKey, extPropertyDefinitions);
                }
            }

            #endregion TypeName, EntityTypeName Ln

            #region ArchiveConfig Ln

            // Archive settings are built from the first instance seen for the type and then
            // cached. Later calls reuse that cached configuration, even if a different defaultVal
            // is passed in.
            CEntityArchivableConfiguration archiveConfig = null;
            if (defaultVal is IEntityArchivable)
            {
                cacheKey = String.Format("PrototypeArchiveConfig_{0}", mType.FullName);
                archiveConfig = CCacheManager.GetCacheItem(cacheKey) as CEntityArchivableConfiguration;
                if (archiveConfig == null)
                {
                    var ar = (IEntityArchivable)defaultVal;
                    archiveConfig = new CEntityArchivableConfiguration(ar);
                    // The primary key and partial-mode list may be a single value or an array, so
                    // they go through convertLookupValue. The name is always reduced to one
                    // string.
                    archiveConfig.PropertyPrimaryKey = convertLookupValue(ar.EntityPropertyPrimaryKey);
                    archiveConfig.PropertyName = convertLookupValueToString(ar.EntityPropertyName);
                    archiveConfig.PartialModePropertyList = convertLookupValue(ar.EntityPartialModePropertyList);
                    CCacheManager.SetAbsoluteCacheItem(cacheKey, archiveConfig);
                }
            }
            #endregion ArchiveConfig Ln

            #region Output
            // Types without metadata, or with an empty TypeName, are identified by their full CLR
            // name.
            if (CLibraryUtils.ForceString(typeName) == "")
            {
                typeName = mType.FullName;
            }

            // TypeName is assigned last in the constructor, so it overrides any TypeName copied in
            // by util_extend.
            outputString.AppendLine(String.Format("this[\"TypeName\"] = \"{0}\";", CUtils.JSEncodeV2(typeName)));
            outputString.AppendLine("}");
            // Closes the function and attaches the type name to the constructor itself, so client
            // code can read it without creating an instance.
            outputString.AppendLine(String.Format("{0}.EntityTypeName = \"{1}\";", eTypeVar, Welravia.Web.Utils.CUtils.JSEncode(typeName)));
            if (defaultVal is IEntityMetadata)
            {
                // Registers the constructor under the entity's type name so the client can find a
                // prototype from a TypeName string.
                outputString.AppendLine(String.Format("ENTITY_METADATA.LookupEntityTypeName[\"{0}\"] = {1};", CUtils.JSEncodeV2(typeName), eTypeVar));
                
                // Each metadata list is written only when it has entries; empty cached arrays
                // produce no line.
                if (nonSerializedPropertyListArr != null && nonSerializedPropertyListArr.Any() == true)
                {
                    outputString.AppendLine(String.Format("{0}.NonSerializedPropertyList = {1};", eTypeVar, SerializeJSON(nonSerializedPropertyListArr)));
                }

                if (datePropertyListArr != null && datePropertyListArr.Any() == true)
                {
                    outputString.AppendLine(String.Format("{0}.DatePropertyList = {1};", eTypeVar, SerializeJSON(datePropertyListArr)));
                }

                if (parentLookupField != null && parentLookupField.Any() == true)
                {
                    outputString.AppendLine(String.Format("{0}.ParentLookupField = {1};", eTypeVar, SerializeJSON(parentLookupField)));
                }

                if (foreignLookupField != null && foreignLookupField.Any() == true)
                {
                    outputString.AppendLine(String.Format("{0}.ForeignLookupField = {1};", eTypeVar, SerializeJSON(foreignLookupField)));
                }

                if (extPropertyDefinitions != null && extPropertyDefinitions.Items != null && extPropertyDefinitions.Items.Any() == true)
                {
                    outputString.AppendLine(String.Format("{0}.ExtPropertyDefinitions = {1};", eTypeVar, SerializeJSON(extPropertyDefinitions)));
                }
            }

            if (defaultVal is IEntityArchivable)
            {
                
                // Archivable entities are registered only when their archive mode is something
                // other than None.
                if (archiveConfig != null && archiveConfig.ArchiveMode != enCOfflineArchiveMode.None)
                {
                    outputString.AppendLine(String.Format("ENTITY_METADATA.LookupArchivableConfiguration[\"{0}\"] = {1};", CUtils.JSEncodeV2(typeName), SerializeJSON(archiveConfig)));
                }
            
            }
            #endregion Output

            return outputString.ToString();
        }
    }

    /// <summary>
    /// Reads the lookup attributes of type T declared directly on mType (inheritance is not
    /// followed) and returns them as a property-name-to-value dictionary. The result is cached even
    /// when empty. Every key must convert to a distinct, non-null string, because Dictionary.Add
    /// throws on a duplicate or null key.
    /// </summary>
    protected static Dictionary<String, Object> GetLookupAttributeField<T>(Type mType)
    {
        Dictionary<String, Object> outputVariant = null;
        String cacheKey = String.Format("LookupAttributeField_{0}_{1}", mType.FullName, typeof(T).FullName);
        outputVariant = CCacheManager.GetCacheItem(cacheKey) as Dictionary<String, Object>;
        if (outputVariant == null)
        {
            outputVariant = new Dictionary<String, Object>();

            var attributeArr = mType.GetCustomAttributes(typeof(T), false);
            if (attributeArr != null && attributeArr.Any() == true)
            {
                foreach (var atr in attributeArr)
                {
                    Object key = null;
                    Object val = null;

                    if (atr is CAttributeParentLookupField)
                    {
                        var pA = (CAttributeParentLookupField)atr;
                        // A parent lookup maps the attribute's PropertyKey to the name of the
                        // parent property, both as strings.
                        key = pA.PropertyKey;

                        val = convertLookupValueToString(pA.PropertyName);
                    }
                    else if (atr is CAttributeForeignLookupField)
                    {
                        var pA = (CAttributeForeignLookupField)atr;
                        // A foreign lookup is keyed by its property name and carries the ID
                        // property, name property and parent type, each converted to a string.
                        key = pA.PropertyName;

                        val = new CForeignLookupFieldDetail
                        {
                            PropertyID = convertLookupValueToString(pA.PropertyID),
                            PropertyIDName = convertLookupValueToString(pA.PropertyName),
                            ParentType = convertLookupValueToString(pA.ParentType)
                        };
                    }

                    String strKey = convertLookupValueToString(key);
                    outputVariant.Add(strKey, val);
                }
            }

            CCacheManager.SetAbsoluteCacheItem(cacheKey, outputVariant);
        }

        return outputVariant;
    }

    /// <summary>
    /// Turns an attribute value into a string. Strings pass through, enums go through
    /// CUtils.GetEnumValueString, and a Type becomes its entity TypeName, or its full name when
    /// that is empty. Any other value, including null, gives null.
    /// </summary>
    private static String convertLookupValueToString(Object val)
    {
        String outputVariant = null;

        if (val is String)
        {
            outputVariant = (String)val;
        }
        else if (val is Enum)
        {
            outputVariant = CUtils.GetEnumValueString((Enum)val);
        }
        else if (val is Type)
        {
            Type tA = (Type)val;
            // The type is instantiated through its parameterless constructor just to read
            // TypeName, so lookup types need one.
            Object valObj = tA.GetConstructor(Type.EmptyTypes).Invoke(null);
            outputVariant = null;
            if (valObj is IEntityMetadata)
            {
                outputVariant = ((IEntityMetadata)valObj).TypeName;
            }

            if (CLibraryUtils.ForceString(outputVariant) == "")
            {
                outputVariant = tA.FullName;
            }
        }

        return outputVariant;
    }

    /// <summary>
    /// Null stays null. An array becomes a string array with each element converted by
    /// convertLookupValueToString, so unsupported elements become null entries. Any other value is
    /// converted to a single string.
    /// </summary>
    private static Object convertLookupValue(Object val)
    {
        Object outputVariant = null;

        if (val != null)
        {
            var valType = val.GetType();
            if (valType.IsArray == true)
            {
                Array arr = ((Array)val);
                List<String> outputList = new List<string>();
                for (int i = 0; i < arr.Length; i += 1)
                {
                    outputList.Add(convertLookupValueToString(arr.GetValue(i)));
                }
                outputVariant = outputList.ToArray();
            }
            else
            {
                outputVariant = convertLookupValueToString(val);
            }
        }

        return outputVariant;
    }
}
