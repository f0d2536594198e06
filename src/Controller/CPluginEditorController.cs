/*
 * Serves browser calls for the plugin editor: session-enabled web methods that load, save and
 * delete classification layout contents, claim types, claims, studies, editor groups, editor
 * resource categories, editor resources, category files and user platform roles. Most read methods
 * pass their filter, sort and paging arguments to a service client's Instance() singleton or to
 * ProjectHandler.PluginManager, then swap a null result for an empty entity or collection. Write
 * methods take the item as serialized text and deserialize it with DeserializeParam first. Some
 * also fill file values, validate or run the plugin manager's OnPreSave hook before the service
 * save. Access is declared per method by attributes, and the Study V1 and V2 methods share
 * protected Base methods. Study writes clear study-keyed cache entries, and the editor group
 * lookup can cache its result.
 */
#region Using directives
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Services;
using System.Web.SessionState;
using System.Web.Security;

using Welravia.Library;
using Welravia.Web.Base;
using Welravia.Library.Utils;
using WebApplication;
using WebApplication.Base;

using AV = Base.Business.Entities.CEAppVariable;
using AN = Base.Business.Entities.CEAppVariable.CIAppVariableName;
using AL = Base.Business.Entities.CLookupManager;
using F = Base.Business.Entities.CEFilter;
using SU = Base.Business.Service.CBaseServiceUtils;
using Base.Service.Client;
using Base.Business.Entities;
using Base.Business.Entities.Generated;
using Base.Service.Client.Generated;
using Base.Business.Service;
#endregion

namespace Controller
{
    /// <summary>
    /// Summary description for PluginEditorController
    /// </summary>
    public partial class CPluginEditorController : CControllerBase
    {
        #region Constant
        public const string FILTER_GROUP_PLATFORM = "platform";
        public const string FILTER_GROUP_MODULE = "module";

        public const int KOL_MANAGER_EXPORT_PROFILE_IMAGE_SIZE = 100;

        
        public const string CONTENT_EXPORT_ACTION_TYPE_EXPORT = "export";
        public const string CONTENT_EXPORT_ACTION_TYPE_DIVIDER_SLIDE = "divider_slide";
        public const string CONTENT_EXPORT_ACTION_TYPE_MERGE = "merge";
        /// <summary>
        /// This is a composite format string: formatting it with "Intro" gives "Intro_Title".
        /// </summary>
        public const string CONTENT_EXPORT_DIVIDER_SLIDE_FILENAME_FORMAT = "{0}_Title";

        public const string REPOSITORY_FIELD_TOKEN_MAIN_FROM_ALIAS = "%%MAIN%%";

        protected const string DYNAMIC_SQL_PARAM_NAME_SEARCH = "@ParamSearch";

        protected const string NOTIFICATION_ENTITY_TYPE_ANNOUNCEMENT = "announcement";
        #endregion

        #region Member
        private CERepositoryUserView m_contextRepositoryUserView;
        private string m_repositoryResourceFilterQueryPortionTemplateSQL;
        #endregion

        #region Constructor
        public CPluginEditorController()
        {
        }
        #endregion

        #region Classification Layout Content
        /// <summary>
        /// Gets the specified Classification Layout Content object by foreign key
        /// </summary>
        /// <returns></returns>
        [WebMethod(EnableSession = true)]
        [CAttributeEditorComponentUserRole()]
        public virtual CEClassificationLayoutContents ClassificationLayoutContentGetByForeignKey(int _EditorGroupID = 0, int ClassificationID = 0, int ComponentID = 0, int LayoutTypeID = 0, enColClassificationLayoutContent SortColumn = enColClassificationLayoutContent.LayoutContentLocationPath, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            // _EditorGroupID goes in fourth, after LayoutTypeID, which is not the order of this
            // method's own parameters. Keep this in mind when changing either signature.
            CEClassificationLayoutContents rtnData = CSCClassificationLayoutContent.Instance().GetByForeignKey(ClassificationID, ComponentID, LayoutTypeID, _EditorGroupID, SortColumn, SortAscending, PageSize, PageNum);
            // A null from the service becomes an empty collection, so callers can enumerate the
            // result without a null check.
            if (rtnData == null)
            {
                rtnData = new CEClassificationLayoutContents();
            }
            return rtnData;
        }

        /// <summary>
        /// Saves the all.
        /// </summary>
        /// <remarks>
        /// This is used when we want to save an entire collection of entity objects.
        /// It will then iterate over each item and save it in the repository
        /// by calling save on the item.
        /// </remarks>
        /// <param name="List">List.</param>
        /// <param name="_ClassificationID">classification id.</param>
        /// <param name="_ComponentID">component id.</param>
        /// <param name="DeepSave">if set to <c>true</c> [deep save].</param>
        [WebMethod(EnableSession = true)]
        [CAttributeEditorComponentUserRole(IsContextComponentAccess = true, IsAdministratorBase = enCETriState.yes)]
        public virtual CEClassificationLayoutContents ClassificationLayoutContentSaveAll(int _EditorGroupID = 0, [CAttributePopulateParameter(ParamType = enCAttributeEditorComponentParamType.EditorGroupClassificationID)]int _ClassificationID = 0, [CAttributePopulateParameter(ParamType = enCAttributeEditorComponentParamType.EditorGroupComponentID)]int _ComponentID = 0, string List = null, bool DeepSave = false)
        {
            // List holds the serialized collection. The class and component ids it is checked
            // against are filled in by the CAttributePopulateParameter attributes from the editor
            // group.
            CEClassificationLayoutContents theList = DeserializeParam<CEClassificationLayoutContents>(List);
            // If even one item points at a different classification or component, the whole call
            // is refused before anything is saved. A null list skips this check and goes to
            // SaveAll as it is.
            if (theList != null && theList.Any(o => o.ClassificationID != _ClassificationID || o.ComponentID != _ComponentID))
            {
                throw new UnauthorizedAccessException();
            }
            // The method returns the deserialized list it passed to SaveAll, not a value returned
            // by the service.
            CSCClassificationLayoutContent.Instance().SaveAll(CAppManager.AppSettings, theList, "save - all", DeepSave);
            return theList;
        }
        #endregion Layout

        #region Claim Type
        /// <summary>
        /// Gets the specified Claim Type object by foreign key
        /// </summary>
        /// <returns>returned claim type object by key</returns>
        [WebMethod(EnableSession = true)]
        public virtual CEClaimTypes ClaimTypeGetByForeignKey(int IsRestrictedAccess = -1, enColClaimType SortColumn = enColClaimType.ClaimTypeCode, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            CEClaimTypes rtnData = null;
            // -1 is the default for IsRestrictedAccess and goes to the service unchanged, like the
            // sort and paging values.
            rtnData = CSCClaimType.Instance().GetByForeignKey(IsRestrictedAccess, SortColumn, SortAscending, PageSize, PageNum);

            // An empty collection stands in for a null result, so a client always gets a list
            // back.
            if (rtnData == null)
            {
                rtnData = new CEClaimTypes();
            }

            return rtnData;
        }
        #endregion Claim Type

        #region Claim
        /// <summary>
        /// Gets the specified Claim object by primary key
        /// </summary>
        /// <returns></returns>
        [WebMethod(EnableSession = true)]
        [CAttributeEditorComponentUserRole()]
        public virtual CEClaim ClaimGetByPrimaryKey(int _EditorGroupID = 0, int ClaimID = 0, bool DeepLoad = false)
        {
            // The service lookup uses only ClaimID and DeepLoad. _EditorGroupID is part of the
            // signature for the role attribute on this method.
            CEClaim rtnData = CSCClaim.Instance().GetByPrimaryKey(ClaimID, DeepLoad);

            if (rtnData == null)
            {
                // When no claim is found, the caller gets an empty CEClaim instead of null. An id
                // of 0 is what marks "not found".
                rtnData = new CEClaim();
            }

            return rtnData;
        }

        /// <summary>
        /// Gets the specified Claim object by foreign key
        /// </summary>
        /// <returns></returns>
        [WebMethod(EnableSession = true)]
        [CAttributeEditorComponentUserRole()]
        public virtual CEClaims ClaimGetByForeignKey(int ClaimTypeID = 0, int BadgeID = 0, int ValueMessageID = 0, int StatementID = 0, int _EditorGroupID = 0, [CAttributePopulateParameter(ParamType = enCAttributeEditorComponentParamType.CanAdmin)] bool? CanAdmin = null, Dictionary<string, string[]> Filters = null, enColClaim SortColumn = enColClaim.UserFullName, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            CEClaims rtnData = null;
            // The tri-state starts as none, which is what the service receives when CanAdmin is
            // omitted.
            enCETriState isAdmin = enCETriState.none;
            if (CanAdmin != null && CanAdmin.HasValue)
            {
                isAdmin = (CanAdmin.Value ? isAdmin : enCETriState.yes);
            }

            // The tri-state goes to the service as its integer value, next to the claim type,
            // badge, value message, statement and editor group filters. Filters is not part of
            // this call.
            rtnData = CSCClaim.Instance().GetByForeignKey(ClaimTypeID, BadgeID, ValueMessageID, StatementID, _EditorGroupID, (int)isAdmin, SortColumn, SortAscending, PageSize, PageNum);

            if (rtnData == null)
            {
                rtnData = new CEClaims();
            }
            return rtnData;
        }

        /// <summary>
        /// Saves the specified Claim object
        /// </summary>
        /// <returns></returns>
        [WebMethod(EnableSession = true)]
        [CAttributeEditorComponentUserRole(null, new int[] { }, IsAdministratorBase = enCETriState.yes)]
        public virtual CEClaim ClaimSave(int _EditorGroupID = 0, string Item = null, bool DeepSave = false)
        {
            // Item is the claim as serialized text. DeserializeParam turns it into the entity that
            // is saved.
            CEClaim theItem = DeserializeParam<CEClaim>(Item);

            // The service's return value replaces the deserialized item, so the caller gets
            // whatever Save hands back.
            theItem = CSCClaim.Instance().Save(CAppManager.AppSettings, theItem, "save", DeepSave);

            return theItem;
        }

        /// <summary>
        /// Facility the delete (remove) of the claim
        /// </summary>
        /// <returns>sucess or fail response</returns>
        [WebMethod(EnableSession = true)]
        [CAttributeEditorComponentUserRole(null, new int[] { }, IsAdministratorBase = enCETriState.yes)]
        public virtual bool ClaimDelete(int _EditorGroupID = 0, string Item = null)
        {
            bool rtnData = false;

            CEClaim theItem = DeserializeParam<CEClaim>(Item);

            // Any exception from Delete propagates to the caller. In that case the true below is
            // never reached.
            CSCClaim.Instance().Delete(CAppManager.AppSettings, theItem);
            // true only means Delete returned without throwing.
            rtnData = true;

            return rtnData;
        }

        /// <summary>
        /// respond to call from browser to get UI elements to iclude in the claim edit screen
        /// </summary>
        /// <returns></returns>
        public virtual List<object> DossierClaimEditFields()
        {
            List<object> rtnData = new List<object>();

            return rtnData;
        }

        #endregion Claim


        #region Study
        ///<summary>
        /// Gets the caching key for the study entities
        ///</summary>
        ///<returns></returns>
        protected virtual string StudyCacheKeyFormatStr { get { return String.Format("{0}_{1}_", typeof(CPluginEditorController).Name, typeof(CEStudy).Name) + "{0}"; } }


        /// <summary>
        /// Gets the specified Study object by foreign key
        /// </summary>
        /// <returns></returns>
        [WebMethod(EnableSession = true)]
        [CAttributeEditorComponentUserRole()]
        public virtual CEStudys StudyGetByForeignKey(int _EditorGroupID = 0, int ClassificationID = 0, int ComponentID = 0, int FilterPlatformID = 0, int IsCompleted = -1, string FilterID = null, enColStudy SortColumn = enColStudy.Status, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            CEStudys rtnData = new CEStudys();
            DateTime dueDate = CBaseServiceEntity.SQL_FILTER_DEFAULT_DATE;
            // Any value other than -1 (such as 0 or 1) switches the due-date filter from the
            // default SQL filter date to today's date, with the time part removed.
            if (IsCompleted != -1)//completed, or not completed, compare end date
            {
                dueDate = DateTime.Now.Date;
            }

            // This call replaces the empty collection created above. The following check covers a
            // null from the service.
            rtnData = CSCStudy.Instance().GetByForeignKey(FilterPlatformID, IsCompleted, dueDate, FilterID, ClassificationID, ComponentID, SortColumn, SortAscending, PageSize, PageNum);

            if (rtnData == null)
            {
                rtnData = new CEStudys();
            }

            return rtnData;
        }

        /// <summary>
        /// Gets the specified Study object by primary key
        /// </summary>
        /// <returns></returns>
        [WebMethod(EnableSession = true)]
        [CAttributeEditorComponentUserRole()]
        public virtual CEStudy StudyGetByPrimaryKey(int _EditorGroupID = 0, int StudyID = 0, bool DeepLoad = false)
        {
            // This is the V1 entry, authorized by editor group role. StudyGetByPrimaryKeyV2
            // reaches the same Base method under a classification and component access check
            // instead.
            return StudyGetByPrimaryKeyBase(StudyID, DeepLoad);
        }

        [WebMethod(EnableSession = true)]
        [CAttributeClassificationComponentUserAccess(enCAttributeActionType.LoadItem, typeof(CEStudy), enColStudy.StudyID)]
        public virtual CEStudy StudyGetByPrimaryKeyV2(int ClassificationID = 0, int ComponentID = 0, int ItemID = 0, bool DeepLoad = false, string From = null)
        {
            // ItemID is the study id, matching the enColStudy.StudyID column named in the access
            // attribute.
            return StudyGetByPrimaryKeyBase(ItemID, DeepLoad, From);
        }

        protected virtual CEStudy StudyGetByPrimaryKeyBase(int StudyID, bool DeepLoad, string From = null)
        {
            CEStudy rtnData = null;

            // The study is loaded through the plugin manager rather than straight from CSCStudy.
            // The first argument is passed as null.
            rtnData = ProjectHandler.PluginManager.GetByPrimaryKey<CEStudy>(null, StudyID, DeepLoad);

            if (rtnData == null)
            {
                rtnData = new CEStudy();
            }

            return rtnData;
        }

        /// <summary>
        /// Gets a suggested default current user
        /// </summary>
        /// <returns></returns>
        [WebMethod(EnableSession = true)]
        public virtual CEStudyUser StudyGetDefaultCurrentUser()
        {
            CEStudyUser rtnData = null;

            // null is returned, not an empty object, when there is no authenticated user id or no
            // loaded user. Callers must check for it.
            if (AuthUserID != 0 && MyUser != null)
            {
                // The study user is built from the current MyUser, as a default for the client to
                // offer.
                rtnData = new CEStudyUser(MyUser);
            }

            return rtnData;
        }

        /// <summary>
        /// Saves the specified Study object
        /// </summary>
        /// <returns></returns>
        [WebMethod(EnableSession = true)]
        [CAttributeEditorComponentUserRole(IsAdministratorBase = enCETriState.yes)]
        public virtual CEStudy StudySave(int _EditorGroupID = 0, string Item = null, bool DeepSave = false)
        {
            // V1 save, limited to administrators of the editor group. StudySaveV2 reaches the same
            // Base under the classification and component save check.
            return StudySaveBase(Item, DeepSave);
        }

        [WebMethod(EnableSession = true)]
        [CAttributeClassificationComponentUserAccess(enCAttributeActionType.Save, typeof(CEStudy), enColStudy.StudyID)]
        public virtual CEStudy StudySaveV2(int ClassificationID = 0, int ComponentID = 0, int _EditorGroupID = 0, string Item = null, bool DeepSave = false)
        {
            return StudySaveBase(Item, DeepSave);
        }

        protected virtual CEStudy StudySaveBase(string Item, bool DeepSave)
        {
            // The JSON variant of the entity is what both OnPreSave and the service save receive.
            CEStudy_JSON theItem = DeserializeParam<CEStudy_JSON>(Item);

            // The plugin hook runs before the service save, so any changes it makes to the item
            // are saved with it.
            ProjectHandler.PluginManager.OnPreSave(theItem, DeepSave);

            CSCStudy.Instance().Save(CAppManager.AppSettings, theItem, "save", DeepSave);

            // The study cache key format is built from this controller's and CEStudy's type names
            // plus the id. For StudyID 42 this gives "CPluginEditorController_CEStudy_42", which
            // is passed to the cache manager's partial-prefix clear. Doing this after the save
            // keeps later cached reads from serving the copy from before the save.
            CCacheManager.ClearAllByMatchPartialPrefix(String.Format(StudyCacheKeyFormatStr, theItem.StudyID));

            // The deserialized item is returned. Save's return value is not used here.
            return theItem;
        }

        /// <summary>
        /// Facility the delete (remove) of the study
        /// </summary>
        /// <returns>sucess or fail response</returns>
        [WebMethod(EnableSession = true)]
        [CAttributeEditorComponentUserRole(IsAdministratorBase = enCETriState.yes)]
        public virtual bool StudyDelete(int _EditorGroupID = 0, string Item = null)
        {
            // V1 delete, for editor group administrators. It shares StudyDeleteBase with
            // StudyDeleteV2.
            return StudyDeleteBase(Item);
        }

        /// <summary>
        /// Facility the delete (remove) of the study
        /// </summary>
        /// <returns>sucess or fail response</returns>
        [CAttributeClassificationComponentUserAccess(enCAttributeActionType.Delete, typeof(CEStudy), enColStudy.StudyID)]
        [WebMethod(EnableSession = true)]
        public virtual bool StudyDeleteV2(int ClassificationID = 0, int ComponentID = 0, string Item = null)
        {
            return StudyDeleteBase(Item);
        }

        protected virtual bool StudyDeleteBase(string Item = null)
        {
            bool rtnData = false;

            // theItem.StudyID is read again after the delete to build the cache key, so the
            // serialized item must carry the study id.
            CEStudy_JSON theItem = DeserializeParam<CEStudy_JSON>(Item);

            CSCStudy.Instance().Delete(CAppManager.AppSettings, theItem);
            // true means only that Delete did not throw. Exceptions reach the caller before the
            // cache is touched.
            rtnData = true;

            //may need to clear all caches for this study
            CCacheManager.ClearAllByMatchPartialPrefix(String.Format(StudyCacheKeyFormatStr, theItem.StudyID));
            return rtnData;
        }
        #endregion Study

        #region HomeView General
        ///<summary>
        /// Determines if the specified Study object can be covered with the applied filters in IEntityListView
        ///</summary>
        ///<returns></returns>
        public virtual object StudyRenderOptionsListView()
        {
            CRenderOptions rtnData = null;
            return rtnData;
        }

        ///<summary>
        /// Determines if the specified Study object can be covered with the applied filters in IEntityHomeView
        ///</summary>
        ///<returns></returns>
        public virtual object StudyRenderOptionsHomeView()
        {
            CRenderOptions rtnData = null;
            return rtnData;
        }
        #endregion HomeView General

        #region ExportOptions
        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public virtual object StudyExportOptions()
        {
            return new KeyValuePair<string, string>("", "");
        }
        #endregion HomeView General

        #region HomeView Group Summaries
        [WebMethod(EnableSession = true)]
        [CAttributeClassificationComponentUserAccess(enCAttributeActionType.LoadList)]
        public virtual CStudyGroupSummaryBases StudyHomeViewGroupSummaries(int ClassificationID = 0, int ComponentID = 0, CExtendedFilterLookup ExtendedFilters = null)
        {
            CStudyGroupSummaryBases rtnData = new CStudyGroupSummaryBases();

            return rtnData;

        }


        /// <summary>
        /// Provides the study details by group for the study home view
        /// </summary>
        /// <param name="GroupID"></param>
        /// <returns></returns>
        [WebMethod(EnableSession = true)]
        [CAttributeClassificationComponentUserAccess(enCAttributeActionType.LoadList)]
        public virtual IEntityList StudyHomeViewGroupDetailList(int GroupID, int ClassificationID = 0, int ComponentID = 0, CExtendedFilterLookup ExtendedFilters = null, int SortColumn = 0, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            CStudyGroupSummaryDetailBases rtnData = new CStudyGroupSummaryDetailBases();
            return rtnData;
        }


        #endregion HomeView Group Summaries

        #region EditorGroup
        /// <summary>
        /// Gets the specified Editor Group object by foreign key
        /// </summary>
        /// <returns></returns>
        [WebMethod()]
        public virtual CEEditorGroups EditorGroupGetByForeignKey(int ClassificationPlatformID = 0, int ComponentID  = 0, int? EditorForeignTypeID= 0, enCETriState HasEditorForeignType = enCETriState.none, enColEditorGroup SortColumn = enColEditorGroup.EditorGroupName, bool SortAscending = true, int PageSize = 0, int PageNum = 0, bool IsCached=false)
        {
            CEEditorGroups rtnData = null;
            string cacheKey = null;
            if (IsCached)
            {
                // The key joins every argument with "_". For example, platform 3, component 5,
                // sort ascending and page size and number 0 give "3_5_" followed by ForceString's
                // text for the type id, the tri-state and sort column integers, then "True_0_0".
                // Any change to the arguments gives a different cache entry.
                cacheKey = String.Join("_", new object[] { ClassificationPlatformID, ComponentID, CLibraryUtils.ForceString(EditorForeignTypeID), (int)HasEditorForeignType, (int)SortColumn, SortAscending, PageSize, PageNum });
                // The cache is read, and later written, only when IsCached is true. Otherwise
                // every call goes to the service.
                rtnData = CCacheManager.GetCacheItemEntity<CEEditorGroups>(cacheKey);
            }
            if (rtnData == null)
            {
                // The service is reached only on a cache miss or when caching is off. The nullable
                // type id is passed through as is.
                rtnData = CSCEditorGroup.Instance().GetByForeignKey(ClassificationPlatformID, ComponentID, EditorForeignTypeID, (int)HasEditorForeignType, SortColumn, SortAscending, PageSize, PageNum);
                if (rtnData == null)
                {
                    rtnData = new CEEditorGroups();
                }
                if (IsCached)
                {
                    // The result is stored even when it is empty, so a cached empty result also
                    // skips the service until the entry goes away.
                    CCacheManager.SetAbsoluteCacheItemEntity<CEEditorGroups>(rtnData, cacheKey);
                }
            }
            if (rtnData == null)
            {
                rtnData = new CEEditorGroups();
            }
            return rtnData;
        }


        /// <summary>
        /// Override this method determine if the repository resource handing should use a repository as the source of files.
        /// </summary>
        /// <returns></returns>
        public virtual bool IsEditorToolResourceModeRepositoryResource()
        {
            return true;
        }
        #endregion EditorGroup

        #region EditorResourceCategory


        /// <summary>
        /// Gets the specified Editor Resource Category object by foreign key
        /// </summary>
        /// <returns></returns>
        [WebMethod(EnableSession = true)]
        [CAttributeEditorComponentUserRole()]
        public virtual CEEditorResourceCategorys EditorResourceCategoryGetByForeignKey(int _EditorGroupID = 0, bool DeepLoad = false, int CategoryID = 0, int PlatformID = 0, int FilterCategoryComponentID = 0, enColEditorResourceCategory SortColumn = enColEditorResourceCategory.CategoryCode, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            CEEditorResourceCategorys rtnData = new CEEditorResourceCategorys();

            // A nonzero CategoryID short-circuits the foreign-key search. The result then holds at
            // most that one category.
            if (CategoryID != 0)//load single by key only
            {
                CEEditorResourceCategory cat = CSCEditorResourceCategory.Instance().GetByPrimaryKey(CategoryID, true);
                // A missing category, or one whose CategoryID is 0, leaves the collection empty
                // instead of adding a blank entry.
                if (cat != null && cat.CategoryID != 0)
                {
                    rtnData.Add(cat);
                }
            }
            else
            {
                // The foreign-key search filters on FilterCategoryComponentID only, together with
                // sorting and paging. PlatformID is not part of it.
                rtnData = CSCEditorResourceCategory.Instance().GetByForeignKey(FilterCategoryComponentID, SortColumn, SortAscending, PageSize, PageNum);
            }

            if (rtnData == null)
            {
                rtnData = new CEEditorResourceCategorys();
            }

            // Components are attached only when DeepLoad is requested and at least one category
            // was found.
            if (DeepLoad && rtnData.Any())
            {
                CEEditorResourceCategoryComponents cComponents = null;
                Dictionary<int, CEEditorResourceCategory> categoryDic = new Dictionary<int, CEEditorResourceCategory>();
                Dictionary<int, CEEditorResourceCategoryComponents> categoryCompDic = new Dictionary<int, CEEditorResourceCategoryComponents>();
                if (CategoryID == 0)
                {
                    // All category components are fetched in a single call with both keys 0, and
                    // only on the search path. On the single-category path cComponents stays null
                    // and becomes empty, so nothing is attached there.
                    cComponents = CSCEditorResourceCategoryComponent.Instance().GetByForeignKey(0, 0);
                }

                if (rtnData == null)
                {
                    rtnData = new CEEditorResourceCategorys();
                }
                if (cComponents == null)
                {
                    cComponents = new CEEditorResourceCategoryComponents();
                }
                // The components are grouped by CategoryID. For example, components for categories
                // 7, 7 and 9 become {7: [two items], 9: [one item]}.
                foreach (var o in cComponents)
                {
                    CEEditorResourceCategoryComponents temp = null;
                    if (categoryCompDic.ContainsKey(o.CategoryID))
                    {
                        temp = categoryCompDic[o.CategoryID];
                    }
                    else
                    {
                        temp = new CEEditorResourceCategoryComponents();
                        categoryCompDic.Add(o.CategoryID, temp);
                    }
                    temp.Add(o);
                }
                foreach (var o in rtnData)
                {
                    // A category with no grouped components keeps whatever
                    // EditorResourceCategoryComponents value it already had. Category 8 in the
                    // example above would be left unchanged.
                    if (categoryCompDic.ContainsKey(o.CategoryID))
                    {
                        o.EditorResourceCategoryComponents = categoryCompDic[o.CategoryID];
                    }
                    categoryDic[o.CategoryID] = o;
                }
            }

            return rtnData;
        }


        /// <summary>
        /// Gets the specified Editor Resource Category object by primary key
        /// </summary>
        /// <returns></returns>
        [WebMethod(EnableSession = true)]
        [CAttributeEditorComponentUserRole()]
        public virtual CEEditorResourceCategory EditorResourceCategoryGetByPrimaryKey(int _EditorGroupID = 0, int CategoryID = 0, bool DeepLoad = false, CEditorResourceCategoryLoadOption LoadOption = null)
        {
            CEEditorResourceCategory rtnData = null;
            // LoadOption goes to the plugin manager's lookup together with DeepLoad. The first
            // argument is passed as null.
            rtnData = ProjectHandler.PluginManager.GetByPrimaryKey<CEEditorResourceCategory>(null, CategoryID, DeepLoad, LoadOption);
            if (rtnData == null)
            {
                rtnData = new CEEditorResourceCategory();
            }
            return rtnData;
        }


        /// <summary>
        /// Saves the specified Editor Resource Category object
        /// </summary>
        /// <returns></returns>
        [WebMethod(EnableSession = true)]
        [CAttributeEditorComponentUserRole(IsAdministratorBase = enCETriState.yes)]
        public virtual CEEditorResourceCategory EditorResourceCategorySave(int _EditorGroupID = 0, string Item = null, bool DeepSave = false, bool IsSaveReferenceList = false)
        {
            CEEditorResourceCategory_JSON theItem = DeserializeParam<CEEditorResourceCategory_JSON>(Item);

            // The flag is set on the item before OnPreSave and Save. It overrides any value in the
            // serialized text, so both the hook and the service see the caller's choice.
            theItem.IsSaveReferenceList = IsSaveReferenceList;
            ProjectHandler.PluginManager.OnPreSave(theItem, DeepSave);

            // Save's return value is not used. The deserialized item is what the caller gets back.
            CSCEditorResourceCategory.Instance().Save(CAppManager.AppSettings, theItem, "save", DeepSave);

            return theItem;
        }

        /// <summary>
        /// Facility the delete (remove) of the Editor Resource Category object
        /// </summary>
        /// <returns>sucess or fail response</returns>
        [WebMethod(EnableSession = true)]
        [CAttributeEditorComponentUserRole(IsAdministratorBase = enCETriState.yes)]
        public virtual bool EditorResourceCategoryDelete(int _EditorGroupID = 0, string Item = null)
        {
            // The plain entity type is used here, not the JSON variant that the save uses.
            CEEditorResourceCategory theItem = DeserializeParam<CEEditorResourceCategory>(Item);

            CSCEditorResourceCategory.Instance().Delete(CAppManager.AppSettings, theItem);

            // true is reached only if Delete did not throw.
            return true;
        }
        #endregion EditorResourceCategory

        #region EditorResource
        /// <summary>
        /// Gets the specified Editor Resource object by foreign key
        /// </summary>
        /// <returns></returns>
        [WebMethod(EnableSession = true)]
        [CAttributeEditorComponentUserRole()]
        public virtual CEEditorResources EditorResourceGetByForeignKey(int _EditorGroupID = 0, int? RepositoryResourceID = 0, int? FileID = 0, int? ThumbnailFileID = 0, int FilterCategoryID = 0, int FilterPlatformID = 0, int IsFilterRoleID = -1, enColEditorResource SortColumn = enColEditorResource.ResourceName, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            // The nullable repository, file and thumbnail ids, the category, platform and role
            // filters, and the sort and paging values go straight to the service.
            CEEditorResources rtnData = CSCEditorResource.Instance().GetByForeignKey(RepositoryResourceID, FileID, ThumbnailFileID, FilterCategoryID, FilterPlatformID, IsFilterRoleID, SortColumn, SortAscending, PageSize, PageNum);
            if (rtnData == null)
            {
                rtnData = new CEEditorResources();
            }
            return rtnData;
        }


        /// <summary>
        /// Gets the specified Editor Resource object by primary key
        /// </summary>
        /// <returns></returns>
        [WebMethod(EnableSession = true)]
        [CAttributeEditorComponentUserRole()]
        public virtual CEEditorResource EditorResourceGetByPrimaryKey(int _EditorGroupID = 0, int ResourceID = 0, bool DeepLoad = false)
        {
            CEEditorResource rtnData = null;

            // Like the other primary-key reads, this goes through the plugin manager with a null
            // first argument.
            rtnData = ProjectHandler.PluginManager.GetByPrimaryKey<CEEditorResource>(null, ResourceID, DeepLoad);

            if (rtnData == null)
            {
                rtnData = new CEEditorResource();
            }

            return rtnData;
        }


        /// <summary>
        /// Saves the specified Editor Resource object
        /// </summary>
        /// <returns></returns>
        [WebMethod(EnableSession = true)]
        [CAttributeEditorComponentUserRole(IsAdministratorBase = enCETriState.yes)]
        public virtual CEEditorResource EditorResourceSave(int _EditorGroupID = 0, string Item = null, bool DeepSave = false)
        {
            CEEditorResource_JSON theItem = DeserializeParam<CEEditorResource_JSON>(Item);

            // File-related values are filled in before Validate, so validation checks the item
            // with those values already present.
            CBaseServiceEntity.PopulateFileEntityValues(theItem);
            List<string> validationErrors = theItem.Validate(DeepSave);
            // Both a null list and an empty list mean the item passed validation.
            if (validationErrors != null && validationErrors.Any())
            {
                // All messages go into one exception, one per line. For example, errors "A" and
                // "B" become "A", a newline, then "B". The throw happens before OnPreSave and
                // Save, so nothing is stored.
                throw new CRequestValidationEx(string.Join(Environment.NewLine, validationErrors.ToArray()));
            }

            // The plugin hook runs only once validation has passed, right before the service save.
            ProjectHandler.PluginManager.OnPreSave(theItem, DeepSave);

            CSCEditorResource.Instance().Save(CAppManager.AppSettings, theItem, "save", DeepSave);

            return theItem;
        }


        /// <summary>
        /// Facility the delete (remove) of the Editor Resource object
        /// </summary>
        /// <returns>sucess or fail response</returns>
        [WebMethod(EnableSession = true)]
        [CAttributeEditorComponentUserRole(IsAdministratorBase = enCETriState.yes)]
        public virtual bool EditorResourceDelete(int _EditorGroupID = 0, string Item = null)
        {
            CEEditorResource_JSON theItem = DeserializeParam<CEEditorResource_JSON>(Item);

            // File values are filled in before the delete, as they are on save, so the service
            // gets the item in the same shape.
            CBaseServiceEntity.PopulateFileEntityValues(theItem);
            CSCEditorResource.Instance().Delete(CAppManager.AppSettings, theItem);

            // true signals only that Delete returned without an exception.
            return true;
        }
        #endregion EditorResource

        #region Editor resource category file
        /// <summary>
        /// Facility the delete (remove) of the Editor Resource Category File object
        /// </summary>
        /// <returns>sucess or fail response</returns>
        [WebMethod(EnableSession = true)]
        [CAttributeEditorComponentUserRole(IsAdministratorBase = enCETriState.yes)]
        public virtual bool EditorResourceCategoryFileDelete(int _EditorGroupID = 0, string Item = null)
        {
            // The item arrives as serialized text and is deleted as it was deserialized, with no
            // file-value step.
            CEEditorResourceCategoryFile theItem = DeserializeParam<CEEditorResourceCategoryFile>(Item);

            CSCEditorResourceCategoryFile.Instance().Delete(CAppManager.AppSettings, theItem);

            return true;
        }
        /// <summary>
        /// Saves the specified Editor Resource Category File object
        /// </summary>
        /// <returns></returns>
        [WebMethod(EnableSession = true)]
        [CAttributeEditorComponentUserRole(IsAdministratorBase = enCETriState.yes)]
        public virtual CEEditorResourceCategoryFile EditorResourceCategoryFileSave(int _EditorGroupID = 0, string Item = null, bool DeepSave = false, bool IsSaveReferenceList = false)
        {
            CEEditorResourceCategoryFile theItem = DeserializeParam<CEEditorResourceCategoryFile>(Item);

            // The caller's flag overrides any value in the serialized item.
            theItem.IsSaveReferenceList = IsSaveReferenceList;
            // The service's return value replaces the deserialized item and is what the caller
            // receives.
            theItem = CSCEditorResourceCategoryFile.Instance().Save(CAppManager.AppSettings, theItem, "save", DeepSave);

            return theItem;
        }

        #endregion Editor resource category file


        #region UserClassificationPlatformRoles
        /// <summary>
        /// Gets the specified User Classification Platform Role object by foreign key
        /// </summary>
        /// <returns></returns>
        [WebMethod(EnableSession = true)]
        public virtual CEUserClassificationPlatformRoles UserClassificationPlatformRoleGetByForeignKey(int? UserID = null, int RoleID = 0, int ClassificationID = 0, int PlatformID = 0, enColUserClassificationPlatformRole SortColumn = enColUserClassificationPlatformRole.UserID, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            int aUserID = 0;
            // Only an omitted or null UserID falls back to the authenticated user. An explicit 0
            // is passed to the service as 0.
            if (UserID == null || !UserID.HasValue)
            {
                aUserID = AuthUserID;
            }
            else
            {
                aUserID = UserID.Value;
            }
            CEUserClassificationPlatformRoles rtnData = null;
            // The chosen user id goes first, followed by the role, classification and platform
            // filters and the sort and paging values.
            rtnData = CSCUserClassificationPlatformRole.Instance().GetByForeignKey(aUserID, RoleID, ClassificationID, PlatformID, SortColumn, SortAscending, PageSize, PageNum);
            if (rtnData == null)
            {
                // An empty collection replaces a null result, as in the other lookups.
                rtnData = new CEUserClassificationPlatformRoles();
            }
            return rtnData;
        }
        #endregion UserClassificationPlatformRoles
    }
}
