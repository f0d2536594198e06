/*
 * Web-service controller that exposes stakeholder, product, filter, lookup-list,
 * presentation-export and notification operations, mostly by calling the service singletons from
 * Instance() and replacing null results with empty lists. Stakeholder file paths are resolved
 * through delegates that ConfigureFilePathEntityOptions attaches before each save or delete. A
 * stakeholder-map link built by ConstructModuleRedirectStakeholderMapLegacy is decoded again in
 * GetModuleRedirectParam, and IsValidModuleDirectFileEntity checks the file it names. Per-user
 * filter selections are stored as numbered temp filter rows keyed by FilterID, which the searches
 * then receive. Presentation export works over one template folder: ValidateExportPresentations
 * converts the sources and rewrites exclude.txt, ExportPresentations reads that file, and
 * ExportPresentationBySubsectionID merges the chosen subsections into a new PPTX per user.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Runtime.Serialization;
using System.Data;
using System.Text;
using System.IO;
using System.Web;
using System.Web.Services;
using System.Web.Configuration;
using System.Drawing.Imaging;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml.Serialization;
using drawing = System.Drawing;
using System.Linq;

using Base.Business;
using Base.Business.Entities;
using Base.Service;
using Base.Service.Client;
using Controller;
using Controls;
using Project947.Business;
using Project947.Business.Entities;
using Project947.Service;
using Project947.Service.Client;
using Welravia.Library.Utils;
using Welravia.Web.Utils;
using WebApplication;

namespace Project947
{
/// <summary>
/// Controller that serves the module's stakeholder, product, export and notification features
/// </summary>
public class CProjectController947 : CControllerBase
{
/** Module Configuration ***************/
    #region Public Module Interactions constants
    public const string MODULE_REDIRECT_ACTION_VIEW_STAKEHOLDER_MAP = "view_stakeholder_map";
    #endregion

    #region Private Constants
    /// <summary>
    /// Entity type written on temp filter rows that hold stakeholder category badge IDs;
    /// StakeholderGetByForeignKey tags each FilterCategoryBadgeID value with it.
    /// </summary>
    private const int FILTER_GROUP_ENTITY_TYPE_STAKEHOLDER_CATEGORY_BADGE = 1;
    /// <summary>
    /// Entity type written on temp filter rows that hold explicit stakeholder IDs taken from
    /// FilterStakeholderID.
    /// </summary>
    private const int FILTER_GROUP_ENTITY_TYPE_STAKEHOLDER_ID = 2;
    #endregion

    /*****  Method Implementation **************/
    #region Properties

    [Serializable]
    public class CProjectEntityFileRedirectParamBase
    {
        /// <summary>
        /// Path of the target file. The redirect builder stores it relative to
        /// CAppManager.ProjectFilePathBase when the full path starts with that base, and
        /// IsValidModuleDirectFileEntity combines it with the base again.
        /// </summary>
        [DataMember]
        public string FilePath { get; set; }
        [DataMember]
        public string FileDisplayName { get; set; }

        /// <summary>
        /// A new instance starts with no path (null) and an empty display name, so
        /// IsValidModuleDirectFileEntity treats it as invalid until FilePath is set.
        /// </summary>
        public CProjectEntityFileRedirectParamBase() : base()
        {
            FilePath = null;
            FileDisplayName = "";
        }
    }

    #endregion



    #region Country
    /// <summary>
    /// Prepares a country entity for file handling by filling the shared file values first and then
    /// replacing the destination folder.
    /// </summary>
    public void ConfigureCountryFileEntity(CECountry947_JSON item)
    {
        CBaseServiceEntity.PopulateFileEntityValues(item);
        // Points uploads at the same folder that GetCountryCustomFlagImageFileName searches, so a
        // saved flag is the file later found for that country.
        item.BaseDestinationFolderPath = CustomCountryFlagImageFilePathBase;
    }

    #region UI Flag Override
    /// <summary>
    /// Serves the base path used to resolve custom country flags on file system
    /// </summary>
    public static string CustomCountryFlagImageFilePathBase
    {
        get {
            // Result always ends with a directory separator, so callers can append a file name or
            // pass it straight to Directory.GetFiles.
            return Path.Combine(CAppManager.ProjectFilePathBase, "Countries", "UserVersion") + Path.DirectorySeparatorChar;
        }
    }

    /// <summary>
    /// Serves as the lothal reference to resolve the base file path for country
    /// </summary>
    /// <param name="countryID"></param>
    /// <returns></returns>
    public static string GetCountryCustomFlagImageFileName(Int32 countryID)
    {
        // One cache entry per country; country 34, for example, uses the key
        // "CustomCountryFlag_34".
        String cacheItemName = String.Format("CustomCountryFlag_{0}", countryID);
        String res = CCacheManager.GetCacheItem(cacheItemName) as String;
        // Only a cache miss touches the disk; an empty string counts as a hit, so a country with
        // no custom flag is not searched again while the entry exists.
        if (res == null) {
            // ---------------
            String basePath = CustomCountryFlagImageFilePathBase;
            if (!Directory.Exists(basePath)) {
                // The folder is created on first use so that the file search below does not fail
                // on a missing directory.
                basePath.CreateDirectory();
            }
            // ---------------
            String[] cfile = Directory.GetFiles(basePath, String.Format("{0}.*", countryID), SearchOption.TopDirectoryOnly);
            // ---------------
            if (cfile != null && cfile.Any()) {
                // Files are matched as "{countryID}.*", so any extension is accepted; when several
                // match, the first one returned is used and the full path is cached.
                res = cfile.First();
            }
            else {
                // An empty string, not null, records "no custom flag" so that the miss itself can
                // be cached.
                res = "";
            }
            // Both found paths and the empty result are cached, which keeps repeated flag checks
            // from scanning the folder.
            CCacheManager.SetAbsoluteCacheItem(cacheItemName, res);
        }
        return res;
    }

    /// <summary>
    /// Reports whether a custom flag file exists for the country, using the cached lookup.
    /// </summary>
    [WebMethod(EnableSession = true)]
    /// <summary>
    /// Checks if exists a custom image for country? flagImageFile
    /// </summary>
    /// <param name="countryID"></param>
    /// <returns></returns>
    public Boolean HasCountryCustomImage(Int32 CountryID)
    {
        // ForceString is applied before comparing, so an empty cached value yields false.
        return GetCountryCustomFlagImageFileName(CountryID).ForceString() != "";
    }

    #endregion
    #endregion

    #region Stakeholder 
    /// <summary>
    /// Serves as the flag to define whether the module is on repository mode for a given resource
    /// </summary>
    public virtual bool IsStakeholderModeRepositoryResource()
    {
        // Base answer is true; subclasses may override it to turn repository mode off.
        return true;
    }
    /// <summary>
    /// Serves replicable configuration between multiple operations
    /// </summary>
    public virtual void ConfigureFilePathEntityOptions(CEStakeholder947 item)
    {
        // A null item is ignored, so callers can pass a deserialized entity without checking it
        // first.
        if (item != null) {
            #region [rgion: FilePath Configurator]
            // Every path the delegates below build is rooted at the project file base.
            item.BaseFilePath = CAppManager.ProjectFilePathBase;
            // Parent folder resolves to BaseFilePath/StakeholderMap/{StakeholderID}, for example
            // StakeholderMap/12 under the base for stakeholder 12; it stays null when the base is
            // empty, the instance is not a CEStakeholder947 or the ID is 0.
            item.ConstructParentBaseFolderPath = instance => {
                String res = null;
                if (instance.BaseFilePath.ForceString() != ""
                    && instance is CEStakeholder947) {
                    CEStakeholder947 _instance = (CEStakeholder947)instance;
                    // An unsaved stakeholder (ID 0) has no folder yet, so null is returned rather
                    // than a folder named 0.
                    if (_instance.StakeholderID != 0) {
                        res = Path.Combine(instance.BaseFilePath, "StakeholderMap", String.Format("{0}", _instance.StakeholderID));
                    }
                }
                // --------------------------------------
                return res;
            };
            // Child paths are built by appending the child's stored FilePath to the base; null
            // comes back when the child or its path is empty.
            item.ConstructChildFilePath = (instance, child) => {
                String res = null;
                if (instance.BaseFilePath.ForceString() != ""
                   && instance != null
                   && child != null
                   && child.FilePath.ForceString() != ""

                   ) {
                    // Path.Combine returns the second argument unchanged when child.FilePath is
                    // already rooted, so the base is applied only to relative child paths.
                    res = Path.Combine(instance.BaseFilePath, child.FilePath);
                }
                // --------------------------------------
                return res;
            };
            #endregion
        }
    }

    /// <summary>
    /// Get build a module redirect string specific to view a stakeholder's map
    /// </summary>
    /// <param name="item">Target in scope</param>
    /// <returns></returns>
    public static string ConstructModuleRedirectStakeholderMapLegacy(IStakeholderChildFileHandler childFileHandler, CEStakeholderMap947 item)
    {
        // The query string carries three keys: "rn" names the module, and "action" and "ctx" are
        // encrypted and URL-encoded values that GetModuleRedirectParam later decrypts.
        NameValueCollection queryString = new NameValueCollection();
        queryString.Add("rn", "Project");
        // The action value must equal MODULE_REDIRECT_ACTION_VIEW_STAKEHOLDER_MAP after
        // decryption, or the redirect falls through to the base handler.
        queryString.Add("action", CUtils.Encrypt(MODULE_REDIRECT_ACTION_VIEW_STAKEHOLDER_MAP).URLEncode());
        // The handler's own delegate gives the full file path of the map, and its display name
        // comes from GetProperFileName.
        CProjectEntityFileRedirectParamBase _ctx = new CProjectEntityFileRedirectParamBase() {
            FilePath = childFileHandler.ConstructChildFilePath(childFileHandler, item),
            FileDisplayName = item.GetProperFileName()
        };
        // The base prefix is removed so that the link holds a path relative to the project folder;
        // with a base of C:\files\ and a path of C:\files\StakeholderMap\12\a.pdf the link holds
        // StakeholderMap\12\a.pdf.
        if (_ctx.FilePath != null && _ctx.FilePath.StartsWith(CAppManager.ProjectFilePathBase)) {
            _ctx.FilePath = _ctx.FilePath.Substring(CAppManager.ProjectFilePathBase.Length);
        }
        // The context is serialized to JSON before encryption, which matches the DeserializeJSON
        // call that reads it back.
        queryString.Add("ctx", CUtils.Encrypt(_ctx.SerializeJSON()).URLEncode());
        return CUtils.ConstructModuleRedirectURL("controller", queryString);
    }

    /// <summary>
    /// Default category for stakeholder searches in the repository; the base returns 0 and
    /// subclasses may override it.
    /// </summary>
    [WebMethod(EnableSession = true)]
    /// <summary>
    /// Returns the valie to be used as the default category value for search
    /// </summary>
    /// <returns></returns>
    public virtual Int32 RepositoryDefaultStakeholderSearchCategoryID()
    {
        return 0;
    }

    /// <summary>
    /// Calls the save for FilterID with entity type 0, the same type the stakeholder search writes
    /// under, and passes no value list.
    /// </summary>
    [WebMethod(EnableSession = true)]
    /// <summary>
    /// Constrols interactions between filtered interactions for stakeholder map editor in Repository window
    /// </summary>
    /// <param name="FilterID"></param>
    /// <returns></returns>
    public Boolean CleanupStakeholderEditorTempFilterValues(String FilterID)
    {
        // Empty filter IDs skip the call; the method still returns true.
        if (FilterID.ForceString() != "") {
            try {
                CSCEditorTempUserFilterValue.Instance().SaveAllByFilterEntityType(
                    CAppManager.AppSettings,
                    FilterID,
                    0
                    );
            } catch (Exception) {
                // Case this type of workloads returns any exception; we will not permit the non-called method to fail
            }
        }
        // Always true, including when the save above threw, because the exception is caught and
        // ignored.
        return true;
    }

    [WebMethod(EnableSession = true)]
    public CEStakeholder947 StakeholderGetByPrimaryKey(int ItemID, bool DeepLoad = false)
    {
        // A missing stakeholder is returned as a new empty entity rather than null, so clients can
        // read its properties without a null check.
        CEStakeholder947 item = CSCStakeholder947.Instance().GetByPrimaryKeyV2(ItemID, DeepLoad);
        if (item == null)
            item = new CEStakeholder947();
        return item;
    }

    [WebMethod(EnableSession = true)]
    public CEStakeholder947s StakeholderGetByForeignKey(string FilterID = null, int[] FilterCategoryBadgeID = null, int[] FilterStakeholderID = null, Boolean IsFilterDirtyState = false, int CountryID = 0, int StakeholderTypeID = 0, Int32? ClassificationID = 0, int IsFilterHasEngagementPlan = -1, int IsPublicRegion = -1, int IsFilterPrimaryCountry = -1, int RegionID = 0, int IsFilterHasFile = -1, int IsIncludeExtFilterBadgeID = 1, int IsIncludeExtFilterItemID = -1, int IsInclusiveModeCategoryBadgeFilter = -1, Project947.Business.Entities.enColStakeholder947 SortColumn = Project947.Business.Entities.enColStakeholder947.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
    {
        #region [Dirty state filter save]
        // Saving the filter selections is kept separate from the search: any exception here is
        // caught so the search below still runs.
        try
        {
            // Selections are rewritten only when the client marks them dirty and gives a FilterID;
            // otherwise rows saved earlier for that FilterID are left as they are.
            if (IsFilterDirtyState && FilterID.ForceString() != "") {
                #region Parameter handling
                CEEditorTempUserFilterValues cEEditorTempUserFilterValues = new CEEditorTempUserFilterValues();
                if (FilterCategoryBadgeID != null) {
                    foreach (int i in FilterCategoryBadgeID) {
                        // Each badge ID becomes one row tagged with the category badge entity
                        // type.
                        cEEditorTempUserFilterValues.Add(new CEEditorTempUserFilterValue() { EntityTypeID = FILTER_GROUP_ENTITY_TYPE_STAKEHOLDER_CATEGORY_BADGE, FilterValueNumeric = i });
                    }
                }
                if (FilterStakeholderID != null) {
                    foreach (int i in FilterStakeholderID) {
                        // Each stakeholder ID becomes one row tagged with the stakeholder ID
                        // entity type, appended after the badge rows.
                        cEEditorTempUserFilterValues.Add(new CEEditorTempUserFilterValue() { EntityTypeID = FILTER_GROUP_ENTITY_TYPE_STAKEHOLDER_ID, FilterValueNumeric = i });
                    }
                }
                #endregion
                Int32 UserID = AuthUserID;
                {
                    // ItemID numbers rows 1..n across both lists combined; badges [4, 7] and
                    // stakeholders [12] give ItemIDs 1 and 2 for the badges and 3 for stakeholder
                    // 12.
                    for (int i = 0; i < cEEditorTempUserFilterValues.Count; i++)
                    {
                        var _item = cEEditorTempUserFilterValues[i];
                        _item.UserID = UserID;
                        _item.FilterID = FilterID;
                        _item.ItemID = i + 1;
                    }
                    // All rows are saved under entity type 0 for this FilterID, even though each
                    // row carries its own EntityTypeID.
                    CSCEditorTempUserFilterValue.Instance().SaveAllByFilterEntityType(
                        CAppManager.AppSettings,
                        FilterID,
                        0,
                        cEEditorTempUserFilterValues
                        );
                }
            }
        } catch (Exception) { // Case this type of workloads returns any exception; we will not permit the non-called method to fail

        }
        #endregion
        // ------------------------
        CEStakeholder947s res = CSCStakeholder947.Instance().GetByForeignKey(CountryID, StakeholderTypeID, ClassificationID, IsFilterHasEngagementPlan, -1, IsPublicRegion, IsFilterPrimaryCountry, RegionID, FilterID, IsFilterHasFile, IsIncludeExtFilterBadgeID, IsIncludeExtFilterItemID, IsInclusiveModeCategoryBadgeFilter, SortColumn, SortAscending, PageSize, PageNum);
        // A null service result becomes an empty collection, so the client always receives a list.
        if (res == null)
            res = new CEStakeholder947s();
        // ------------------------
        return res;
    }

    [WebMethod(EnableSession = true)]
    public CEStakeholder947 StakeholderSave(string Item, bool DeepSave = false)
    {
        // The item arrives as a serialized string and is rebuilt before the file path delegates
        // are attached.
        CEStakeholder947 toSave = DeserializeParam<CEStakeholder947>(Item);
        // ---
        ConfigureFilePathEntityOptions(toSave);
        // ---
        var res = CSCStakeholder947.Instance().SaveV2(CAppManager.AppSettings, toSave, "save", DeepSave);
        return res;
    }

    [WebMethod(EnableSession = true)]
    public object StakeholderDelete(string Item, bool IsValidateDependencyConfirmation = false, bool IsIncludeValidationLegacyFiles = true)
    {
        // The result is either true after a delete, or an object with hasFiles and
        // hasExpenagementPlan flags when dependencies stop the delete.
        object res = null;
        bool isOk = true;
        CEStakeholder947 toDelete = DeserializeParam<CEStakeholder947>(Item);
        // ----------------------
        if (IsValidateDependencyConfirmation
            && toDelete.StakeholderID != 0)
        {
            bool hasFiles = false;
            bool hasExpenagementPlan = false;
            if (hasFiles == false) // olny fetechh if from previous check
            {
                // Page size 1 with page 1 fetches at most one row, which is enough to show whether
                // any file exists.
                var stakeholderFiles = CSCStakeholderFile947.Instance().GetByForeignKey(toDelete.StakeholderID, stakeholderPlanID: 0, StakeholderPlanSectionNodeID: 0, RepositoryResourceTypeID: 0, ReportID: null, SortColumn: enColStakeholderFile947.None, SortAscending: true, PageSize: 1, PageNum: 1);
                hasFiles = stakeholderFiles != null && stakeholderFiles.Any();
            }
            // Legacy map files are queried only when requested and no regular file was found,
            // since one hit already blocks the delete.
            if (IsIncludeValidationLegacyFiles && hasFiles == false)
            {
                var legacyFiles = CSCStakeholderMap947.Instance().GetByForeignKey(toDelete.StakeholderID, PlanID: 0, Search: null, SortColumn: enColStakeholderMap947.None, SortAscending: true, PageSize: 1, PageNum: 1);
                hasFiles = legacyFiles != null && legacyFiles.Any();
            }
            // The engagement plan flag is read from a fresh load by ID, not from the posted item,
            // so the check uses the stored state.
            var reloadDeleted = CSCStakeholder947.Instance().GetByPrimaryKeyV2(toDelete.StakeholderID, false);
            hasExpenagementPlan = reloadDeleted != null && reloadDeleted.HasEngagementPlan;
            // ----------------------
            if (hasFiles || hasExpenagementPlan)
            {
                // Any dependency cancels the delete, and the flags go back to the client so it can
                // say what blocks it.
                isOk = false;
                res = new {
                    hasFiles = hasFiles,
                    hasExpenagementPlan = hasExpenagementPlan,
                };
            }
        }
        // ----------------------
        if (isOk) {
            // Path delegates are attached before Delete, so the stakeholder's folders can be
            // located.
            ConfigureFilePathEntityOptions(toDelete);
            CSCStakeholder947.Instance().Delete(CAppManager.AppSettings, toDelete);
            // True marks a completed delete, separate from the object returned when the delete is
            // refused.
            res = true;
        }
        //
        return res;
    }
    #endregion

    #region Stakeholder Type
    [WebMethod(EnableSession = true)]
    public CEStakeholderType947s StakeholderTypeGetByForeignKey(string Search = null, enColStakeholderType947 SortColumn = enColStakeholderType947.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
    {
        // The leading filter arguments are fixed; only the search text, sort and paging come from
        // the caller. A null result becomes an empty list.
        CEStakeholderType947s res = CSCStakeholderType947.Instance().GetByForeignKey(-1, -1, 0, -1, Search, SortColumn, SortAscending, PageSize, PageNum);
        if (res == null)
            res = new CEStakeholderType947s();
        return res;
    }

    #endregion

    #region Study Type

    public CEStudyType947s StudyTypeList()
    {
        // The cache is keyed by the list type; on a hit the service is not called.
        CEStudyType947s res = CCacheManager.GetCacheItemEntityList<CEStudyType947s>();

        if (res == null) {
            // Study types are read in SortOrder order, ascending.
            res = CSCStudyType947.Instance().GetByForeignKey(enColStudyType947.SortOrder, true);

            if (res == null) {
                res = new CEStudyType947s();
            }

            // An empty list is cached too, so a null from the service is not asked for again while
            // the entry exists.
            CCacheManager.SetAbsoluteCacheItemEntityList<CEStudyType947s>(res);
        }

        return res;
    }

    #endregion

    #region Design Type

    public CEDesignType947s DesignTypeList()
    {
        // The same cache-then-load pattern as the study types, keyed by the design type list.
        CEDesignType947s res = CCacheManager.GetCacheItemEntityList<CEDesignType947s>();

        if (res == null) {
            // Design types are read in SortOrder order, ascending.
            res = CSCDesignType947.Instance().GetByForeignKey(enColDesignType947.SortOrder, true);

            if (res == null) {
                res = new CEDesignType947s();
            }

            CCacheManager.SetAbsoluteCacheItemEntityList<CEDesignType947s>(res);
        }

        return res;
    }

    #endregion

    #region Patient Population Type

    public CEPatientPopulationType947s PatientPopulationTypeList()
    {
        // The same cache-then-load pattern, keyed by the patient population type list.
        CEPatientPopulationType947s res = CCacheManager.GetCacheItemEntityList<CEPatientPopulationType947s>();

        if (res == null) {
            // Patient population types are read in SortOrder order, ascending.
            res = CSCPatientPopulationType947.Instance().GetByForeignKey(enColPatientPopulationType947.SortOrder, true);

            if (res == null) {
                res = new CEPatientPopulationType947s();
            }

            CCacheManager.SetAbsoluteCacheItemEntityList<CEPatientPopulationType947s>(res);
        }

        return res;
    }

    #endregion

    #region Publication Type

    public CEPublicationType947s PublicationTypeList()
    {
        // The same cache-then-load pattern, keyed by the publication type list.
        CEPublicationType947s res = CCacheManager.GetCacheItemEntityList<CEPublicationType947s>();

        if (res == null) {
            // Unlike the other lookup lists, publication types are ordered by Name, not SortOrder.
            res = CSCPublicationType947.Instance().GetByForeignKey(enColPublicationType947.Name, true);

            if (res == null) {
                res = new CEPublicationType947s();
            }

            CCacheManager.SetAbsoluteCacheItemEntityList<CEPublicationType947s>(res);
        }

        return res;
    }
    #endregion

    #region Evidence Data

    [WebMethod(EnableSession = true)]
    /// <summary>
    /// Summarized list of milestone progress
    /// </summary>
    /// <returns></returns>
    public CEEvidenceMilestoneProgress947s EvidenceMilestoneProgressList()
    {
        // The list comes from the project handler, which must be a CProjectHandler947 or the cast
        // throws.
        var res = ((CProjectHandler947)ProjectHandler).EvidenceMilestoneProgressList;
        if (res == null) {
            res = new CEEvidenceMilestoneProgress947s();
        }
        return res;
    }

    [WebMethod(EnableSession = true)]
    /// <summary>
    /// Summarized list of products for the submission + classification specie
    /// </summary>
    /// <returns></returns>
    public CSubmissionClassificationProductSummary947s SubmissionClassificationProductSummaryList(Int32 ClassificationID = 0, Int32 ProductID = 0)
    {
        // A value of 0 for either argument is passed through as given; a null result becomes an
        // empty list.
        var res = CSCProject947.Instance().SubmissionClassificationProductSummaryList(
            ClassificationID, 
            ProductID
            );

        if (res == null) {
            res = new CSubmissionClassificationProductSummary947s();
        }
        return res;
    }

    /// <summary>
    /// List of ordered years that will serve as dropdown reference
    /// </summary>
    /// <param name="ClassificationID"></param>
    /// <returns></returns>
    [WebMethod(EnableSession = true)]
    public List<int> SubmissionYearList(Int32 ClassificationID = 0, string FilterID = null, int IsPublicRegion = -1, int IsFilterPrimaryCountry = -1)
    {
        // Only the classification, FilterID and the two region flags come from the caller; every
        // other filter is sent as 0 or null.
        var res = CSCProject947.Instance().SubmissionYearList(
            FilterID: FilterID,
            ClassificationID: ClassificationID, 
            CountryID: 0, 
            PublicationTypeID: 0, 
            RegionID: 0, 
            DesignTypeID: 0,
            PatientPopulationID: 0,
            StudyTypeID: 0,
            SubmissionID: 0,
            StartDate: null,
            EndDate: null,
            IsPublicRegion: IsPublicRegion,
            IsFilterPrimaryCountry: IsFilterPrimaryCountry,
            Year: 0
            );

        if (res == null) {
            res = new List<int>();
        }
        return res;
    }


    [WebMethod(EnableSession = true)]
    /// <summary>
    /// Assigns the selection values from user to the specific entity selection
    /// </summary>
    /// <param name="FilterID"></param>
    /// <param name="EntityType"></param>
    /// <param name="Selections"></param>
    /// <param name="IsNumeric"></param>
    /// <param name="IsConvertDate"></param>
    /// <returns></returns>
    public CEEditorTempUserFilterValues SubmissionFilterViewEntitySelections(string FilterID, enCFilterSubmissionEntityType947 EntityType, object[] Selections = null, bool IsNumeric = true, bool IsConvertDate = false) {
        // Returned empty, with nothing saved, when FilterID is empty, no user is signed in, or
        // EntityType is None.
        CEEditorTempUserFilterValues res = new CEEditorTempUserFilterValues();
        int UserID = AuthUserID;
        FilterID = FilterID.ForceString();
        if (FilterID != "" && UserID != 0 && EntityType != enCFilterSubmissionEntityType947.None) {
            #region conditional value replacement
            if (Selections == null) {
                // A null selection list is treated as empty and still reaches the save below with
                // no rows.
                Selections = new object[] { };
            }
            #endregion

            #region for loop to configure the selection logic
            for (int i = 0; i < Selections.Length; i++)
            {
                // Each selection becomes one row for this user, filter and entity type, and ItemID
                // numbers the rows from 1 in input order.
                CEEditorTempUserFilterValue _new = new CEEditorTempUserFilterValue { FilterID = FilterID, UserID = UserID, EntityTypeID = (int)EntityType, ItemID = i + 1 };
                // ----------------------
                var _item = _new;
                var _catVal = Selections[i];
                if (IsNumeric) {
                    // Numeric mode wins over date mode: when IsNumeric is true, IsConvertDate is
                    // ignored.
                    _item.FilterValueNumeric = _catVal.ForceInt();
                }
                else if (IsConvertDate) {
                    DateTime tmpD;
                    if (_catVal is string) {
                        // String dates are parsed as JSON text by Json.NET with ISO format and
                        // local time zone handling; other values go through ForceDate.
                        tmpD = Newtonsoft.Json.JsonConvert.DeserializeObject<DateTime>((string)_catVal, new Newtonsoft.Json.JsonSerializerSettings() {
                            DateFormatHandling = Newtonsoft.Json.DateFormatHandling.IsoDateFormat,
                            DateTimeZoneHandling = Newtonsoft.Json.DateTimeZoneHandling.Local
                        });
                    }
                    else {
                        tmpD = _catVal.ForceDate();
                    }
                    // Dates are stored as zero-padded year-month-day text, so month 3 and day 5
                    // are written as 03 and 05 after the year, which sorts as plain text.
                    _item.FilterValueText = String.Format("{0}-{1}-{2}", tmpD.Year, tmpD.Month.ToString("00"), tmpD.Day.ToString("00"));
                }
                else {
                    // In text mode each selection must be a string or null, since the cast is
                    // direct.
                    _item.FilterValueText = (string)_catVal;
                }
                // ----------------------
                res.Add(_new);
            }
            #endregion
            // Rows are saved under this filter and entity type, and the list the service returns
            // replaces the built one.
            res = CSCEditorTempUserFilterValue.Instance().SaveAllByFilterEntityType(
                CAppManager.AppSettings,
                FilterID,
                (int)EntityType,
                res,
                returnSavedList: true
                );

        }
        return res;
    }

    /// <summary>
    /// Serves the logic to Save the product definition on EngagementPlan
    /// </summary>
    /// <param name="Product"></param>
    /// <param name="DeepSave"></param>
    /// <returns></returns>
    public CEProduct947 ProductSaveBase(CEProduct947 Product, Boolean DeepSave = false, Int32 ModuleID = 0)
    {
        // Uniqueness is checked by product name with page size 1, so only the first match is
        // looked at.
        var recoveredByValue = CSCProduct947.Instance().GetByForeignKey(0, name: Product.Name, isTemporary: -1, pageSize: 1, pageNum: 1);
        // A match with a different ProductID means another product already uses the name, and the
        // save is refused.
        if (recoveredByValue != null && recoveredByValue.Any(o => o.ProductID != Product.ProductID)) {
            throw new CRequestValidationEx("The specified catalgue # already exists. The product catalgue # must be unique.");
        }
        // --------------------------
        if (Product.IsTemporary && 0 != Product.ProductID) {
            Product.IsTemporary = false;
        }
        // --------------------------
        if (Product.IsTemporary) {
            Product.Specification = "New catalog number / unidentified description";
        }
        // On a deep save of an existing product, every classification that submissions use for it
        // must stay selected and active.
        if (DeepSave && Product.ProductID != 0) {
            #region Verify the adding will create a dependency
            #region Fetch the current dependency belongs to EP
            var mappingItemsOncurrentEntity = CSCProject947.Instance().SubmissionClassificationProductSummaryList(ProductID: Product.ProductID);
            if (mappingItemsOncurrentEntity == null) {
                mappingItemsOncurrentEntity = new CSubmissionClassificationProductSummary947s();
            }
            var _productClassifications = Product.ProductClassifications;
            if (_productClassifications == null) {
                _productClassifications = new CEProductClassification947s();
            }
            #endregion
            foreach (var _submissionClassificationSummary in mappingItemsOncurrentEntity) {
                // A classification only counts if the product has it with IsActive set; an
                // inactive entry still blocks the save.
                bool sumarParent = _productClassifications.Any(o => o.ClassificationID == _submissionClassificationSummary.ClassificationID && o.IsActive);
                if (sumarParent == false) {
                    // The first classification that fails stops the save, and its display name
                    // appears in the error.
                    throw new CRequestValidationEx(String.Format("The franchise \"{0}\" has one or more submissions that currently references this product; required franchise selection.", _submissionClassificationSummary.ClassificationDisplayName));
                }
            }
            #endregion
        }

        var res = CSCProduct947.Instance().Save(CAppManager.AppSettings, Product, "save", DeepSave);
        // A notification is raised only for products still temporary here, which after the step
        // above means new ones.
        if (Product.IsTemporary) {
            NotificationNewProduct(Product, ModuleID);
        }
        return res;
    }

    [WebMethod(EnableSession = true)]
    /// <summary>
    /// Set of products to be added into the DB; support the verify mode
    /// </summary>
    /// <param name="Products"></param>
    /// <param name="IsVerifyMode"></param>
    /// <returns></returns>
    public List<CProductAddResult947> ProductAddNewList(CEProduct947s Products, Int32 ClassificationID = 0, bool IsVerifyMode = true)
    {
        // In verify mode the service is only expected to report results, so notifications are sent
        // only when IsVerifyMode is false.
        List<CProductAddResult947> res = null;
        // -------------
        res = CSCProduct947.Instance().AddNewList(
            CAppManager.AppSettings,
            Products, 
            ClassificationID, 
            IsVerifyMode
            );
        // -------------
        if (res == null) {
            res = new List<CProductAddResult947>();
        }
        if (IsVerifyMode == false) {
            foreach (var item1 in res)
            {
                // Only results marked as new temporary products raise a notification; no ModuleID
                // is passed, so VersionID stays unset.
                if ( item1.ResultType == enCProductAddResultType947.AddNewTemopraryProduct) {

                    NotificationNewProduct(item1.Item);
                }
            }
        }
        // -------------
        return res;
    }

    /// <summary>
    /// Serves a summarized search of products 
    /// </summary>
    /// <param name="Search"></param>
    /// <param name="ClassificationID"></param>
    /// <returns></returns>
    [WebMethod(EnableSession = true)]
    public CProductSearch947s ProductSearchSummary(String Search, Int32 ClassificationID = 0)
    {
        // A null search result becomes an empty list for the client.
        CProductSearch947s res = null;
        // -------------
        res = CSCProduct947.Instance().SearchSummary(Search, ClassificationID);
        // -------------
        if (res == null) {
            res = new CProductSearch947s();
        }
        // -------------
        return res;
    }
    #endregion

    #region Export Powerpoint

    /// <summary>
    /// Reads exclude.txt from the template folder and returns the subsection IDs it lists; a
    /// missing file gives an empty dictionary.
    /// </summary>
    private Dictionary<int, bool> ExportPresentationExcludeSubsectionID()
    {
        Dictionary<int, bool> res = new Dictionary<int, bool>();
        string filePath = Path.Combine(BaseExportPresentationsPath, "exclude.txt");
        if (File.Exists(filePath)) {
            var content = File.ReadAllText(filePath);
            int parsed;
            string tempFile;
            // Lines are split on Environment.NewLine, and empty entries are dropped.
            foreach (var row in content.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries)) {
                if (row != "") {
                    // The extension is removed before parsing, so a line "57.pptx" yields
                    // subsection 57; lines whose names are not integers are skipped.
                    tempFile = Path.GetFileNameWithoutExtension(row);
                    if (Int32.TryParse(tempFile, out parsed)) {
                        // Writing by key means a repeated ID keeps one entry, not a duplicate.
                        res[parsed] = true;
                    }
                }
            }
        }
        return res;
    }

    /// <summary>
    /// The subfolder is appended to ProjectFilePathBase by plain string formatting, with no
    /// separator added between them.
    /// </summary>
    public static string BaseExportPresentationsPath { get { return String.Format("{0}Template/ExportPresentations/", CAppManager.ProjectFilePathBase); } }
    public static string ConstructPresentationPath(string searchFileName, string directory = null, bool forcePPTX = false)
    {
        String res = null;
        // Candidates are tried in order, .ppt before .pptx, and the first existing file wins.
        String[] extensions = new String[] { ".ppt", ".pptx" };
        if (directory == null) {
            directory = BaseExportPresentationsPath;
        }
        foreach (var ext in extensions) {
            // With forcePPTX only the .pptx candidate is checked; "12" with both files present
            // returns 12.ppt normally and 12.pptx when forced.
            if (forcePPTX == false || (forcePPTX && ext.Equals(".pptx"))) {
                var tmpname = Path.Combine(directory, searchFileName + ext);
                if (File.Exists(tmpname)) {
                    res = tmpname;
                    break;
                }
            }
        }
        if (res == null) {
            // A missing presentation throws, so callers never receive a null path.
            throw new InvalidOperationException("Presentation not found for : " + searchFileName);
        }
        return res;
    }


    [WebMethod(EnableSession = true)]
    [CAttributeWebMethodRoleAuthentication(RestrictedRoleIDs = new int[] { -1000 })]
    public List<CExportPresentationDetail947> ExportPresentations()
    {
        List<CExportPresentationDetail947> res = new List<CExportPresentationDetail947>();
        // The subsection IDs come from the project handler; a null list gives an empty result.
        var threadIDsDisplayName = ((CProjectHandler947)ProjectHandler).GetExportThumbnailIDs();
        if (threadIDsDisplayName != null) {
            var excludedFiles = ExportPresentationExcludeSubsectionID();
            var basePath = BaseExportPresentationsPath;
            CExportPresentationDetail947 tempItem;
            foreach (var key in threadIDsDisplayName) {
                tempItem = new CExportPresentationDetail947();
                tempItem.SubsectionID = key;
                // IsExclude reflects exclude.txt as ValidateExportPresentations last wrote it.
                tempItem.IsExclude = excludedFiles.ContainsKey(key);
                // HasPPT checks only for a ".ppt" file with the subsection's name, not ".pptx".
                tempItem.HasPPT = File.Exists(Path.Combine(basePath, String.Format("{0}.ppt", key)));
                res.Add(tempItem);
            }
        }
        return res;
    }

    [WebMethod(EnableSession = true)]
    [CAttributeWebMethodRoleAuthentication(RestrictedRoleIDs = new int[] { -1000 })]
    public String ExportPresentationBySubsectionID(Int32[] SubsectionIDs, Boolean IsEditMode = false, Boolean IsForcePPTX = false, Boolean IncludeTitle = true)
    {
        // Each user exports into their own folder under Temp\User\{AuthUserID}\Export.
        String outputPath = String.Format("{0}\\Temp\\User\\{1}\\Export\\", CAppManager.ProjectFilePathBase, AuthUserID);
        if (SubsectionIDs == null) {
            SubsectionIDs = new Int32[] { };
        }
        var baseLocationPPT = BaseExportPresentationsPath;
        #region Execute the presentation compilation logic
        // The slide library license is set before any presentation is opened.
        CReportHandler947.SetLicensePPT();
        // With IncludeTitle the merged deck starts from the Title template; without it, from a
        // blank presentation.
        Aspose.Slides.Pptx.PresentationEx presentation = IncludeTitle ? new Aspose.Slides.Pptx.PresentationEx(ConstructPresentationPath("Title")) : new Aspose.Slides.Pptx.PresentationEx();
        Dictionary<String, Aspose.Slides.Pptx.LayoutSlideEx> linkToLayouts = new Dictionary<string, Aspose.Slides.Pptx.LayoutSlideEx>();
        Aspose.Slides.Pptx.PresentationEx tmpPPT;

        foreach (var key in SubsectionIDs) {
            // Each subsection loads "{id}" or, in edit mode, "{id}_edit"; a missing file throws
            // before anything is written to disk.
            tmpPPT = new Aspose.Slides.Pptx.PresentationEx(ConstructPresentationPath(key + (IsEditMode ? "_edit" : ""), forcePPTX: IsForcePPTX));
            foreach (Aspose.Slides.Pptx.SlideEx item in tmpPPT.Slides)
            {
                // Slides are cloned in the order of SubsectionIDs and, inside each file, in slide
                // order.
                presentation.Slides.AddClone(item);
            }
        }
        // Masters no slide uses are removed after all clones are added.
        presentation.Masters.RemoveUnused(true);
        #endregion
        #region Export to fs and return path
        if (!Directory.Exists(outputPath)) {
            outputPath.CreateDirectory();
        }
        else {
            // An existing export folder is emptied first, so only the newest export stays for this
            // user.
            outputPath.EmptyDirectoryContents();
        }
        // A GUID file name stops two exports from sharing a name.
        outputPath = Path.Combine(outputPath, Guid.NewGuid().ToString() + ".pptx");
        presentation.Save(outputPath, Aspose.Slides.Export.SaveFormat.Pptx);
        // The returned path is relative to the project base when it starts with that base;
        // otherwise the full path is returned.
        if (outputPath.StartsWith(CAppManager.ProjectFilePathBase)) {
            outputPath = outputPath.Substring(CAppManager.ProjectFilePathBase.Length);
        }
        #endregion
        return outputPath;
    }

    [WebMethod(EnableSession = true)]
    [CAttributeWebMethodRoleAuthentication(RestrictedRoleIDs = new int[] { -1000 })]
    public string SourceExportPresentation(Int32 SubsectionID)
    {
        // Only the .pptx source is served; a missing file throws from ConstructPresentationPath.
        var res = ConstructPresentationPath(SubsectionID + "", forcePPTX: true);
        if (res.StartsWith(CAppManager.ProjectFilePathBase)) {
            res = res.Substring(CAppManager.ProjectFilePathBase.Length);
        }

        return res;
    }

    [WebMethod(EnableSession = true)]
    [CAttributeWebMethodRoleAuthentication(RestrictedRoleIDs = new int[] { -1000 })]
    public Boolean ValidateExportPresentations(Boolean IsCheckExcludedFiles = false, String FilterID = null, String FileSearch = "*.pptx")
    {
        // ----------
        var sourePath = BaseExportPresentationsPath;
        // Every file in the template folder matching FileSearch is a candidate.
        var inputs = Directory.GetFiles(sourePath, FileSearch);
        // Converted copies go to the "_export/" folder next to the templates, which is emptied or
        // created at the start of each run.
        var executionPath = String.Format("{0}_export/", sourePath);
        if (Directory.Exists(executionPath)) {
            executionPath.EmptyDirectoryContents();
        }
        else {
            executionPath.CreateDirectory();
        }
        // ----------
        StringBuilder excludedFiles = new StringBuilder();
        StringBuilder summarizeExportResult = new StringBuilder();
        StringBuilder buildSql = new StringBuilder();
        // With IsCheckExcludedFiles, subsections already in exclude.txt are skipped; otherwise
        // every candidate is processed.
        Dictionary<int, bool> excludedValues = IsCheckExcludedFiles ? ExportPresentationExcludeSubsectionID() : null;
        int orderNo = 1;
        buildSql.AppendLine("USE [TODO_BD_NAME]");
        // The generated script deletes the export rows for user 1 before inserting the new set.
        buildSql.AppendLine("DELETE FROM [dbo].[User_Export947] WHERE [User_ID] = 1");
        // Files are processed in the order of the number ForceInt gives for each file name, and
        // that order sets Order_No.
        foreach (var input in inputs.OrderBy(o => Path.GetFileNameWithoutExtension(o).ForceInt()))
        {
            String fileID = Path.GetFileNameWithoutExtension(input);
            // A non-null FilterID limits the run to the one file whose name without extension
            // equals it.
            if ((FilterID == null || fileID.Equals(FilterID))
                && (excludedValues == null || !excludedValues.ContainsKey(fileID.ForceInt()))
                )
            {
                var tempExecutionPath = Path.Combine(executionPath, Path.GetFileNameWithoutExtension(input) + ".pptx");
                try {
                    Aspose.Slides.Pptx.PresentationEx presentation = new Aspose.Slides.Pptx.PresentationEx(input);
                    // Opening and saving the file confirms the library can read it and also leaves
                    // a .pptx copy in the execution folder.
                    presentation.Save(tempExecutionPath, Aspose.Slides.Export.SaveFormat.Pptx);
                    int intConv = 0;
                    if (Int32.TryParse(fileID, out intConv)) {
                        // Order_No rises only for numeric names, so the numbers run 1, 2, 3 with
                        // no gaps even when some files are skipped.
                        buildSql.AppendLine(String.Format("INSERT INTO[dbo].[User_Export947] ([User_ID], [Subsection_ID], [Order_No]) VALUES(1, {0}, {1})", fileID, orderNo++));
                    } else {
                        // Names that are not numbers get an SQL comment instead of an insert.
                        buildSql.AppendLine("--non numeric slide: " + fileID);
                    }
                    // A file name is added to the new exclude list only after a successful
                    // conversion.
                    excludedFiles.AppendLine(Path.GetFileName(input));
                }
                catch (Exception ex) {
                    // A failed file is listed in the summary with the exception message, and its
                    // partial output is deleted.
                    summarizeExportResult.AppendLine(Path.GetFileName(input) + " : " + ex.Message);
                    CUtils.DeleteFile(tempExecutionPath);
                }

            }
        }
        // ----------
        File.WriteAllText(executionPath + "summary.txt", summarizeExportResult.ToString());
        File.WriteAllText(executionPath + "script.sql", buildSql.ToString());
        // exclude.txt is overwritten with only the names converted in this run, which
        // ExportPresentations and later exports then read.
        File.WriteAllText(Path.Combine(sourePath, "exclude.txt"), excludedFiles.ToString());
        // ----------
        return true;
    }

    #endregion

    #region Notification
    public CENotification947 NotificationNewProduct(CEProduct947 Product, int ModuleID = 0)
    {
        CENotification947 notification = new CENotification947();
        // The notification refers to the product through the ProductID on the passed entity at
        // call time.
        Int32 productID = Product.ProductID;
        #region basic configuration
        notification.Name = "New catalog number / unidentified description";
        notification.ForeignItemID = productID;
        notification.NotificationTypeID = 2;
        notification.UserID = AuthUserID;
        notification.Description = "Catalog #: " + Product.Name;
        notification.ActivityDate = DateTime.Now;
        notification.IsUpdate = false;
        // VersionID is set only for a non-zero ModuleID; otherwise it keeps its default.
        if (ModuleID != 0) {
            notification.VersionID = ModuleID;
        }
        // The double braces give literal braces, so product 42 yields the JSON {"ProductID" :
        // "42"}, with the ID written as a quoted string.
        String parameters = String.Format(@"{{""{0}"" : ""{1}""}}", "ProductID", productID);
        notification.ParametersJSON = parameters;
        #endregion
        // The saved notification returned by the service replaces the local one, so callers get
        // the stored version.
        notification = CSCNotification947.Instance().Save(CAppManager.AppSettings, notification, "save notification", true);
        return notification;
    }
    #endregion

    #region User
    [WebMethod(EnableSession = true), CAttributeUserEntityGeneric]
    public CEUserDetail947 UserDetailGetByPrimaryKey(int UserID, bool DeepLoad = false)
    {
        // Unlike StakeholderGetByPrimaryKey, a missing user is returned as null and not replaced.
        CEUserDetail947 item = CSCUserDetail947.Instance().GetByPrimaryKey(UserID, DeepLoad);
        return item;
    }
    #region User Summary
    [WebMethod(EnableSession = true)]
    public IEntityList UserSummarySearch(int IsCurrentUser = -1, string Search = null, int IsMinimalSearch = -1, int SortColumn = 0, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
    {
        // A sort column of 0 is replaced with column 10 before the cast to the sort enum.
        if (SortColumn == 0)
            SortColumn = 10;
        // Base role 0 is always passed; callers cannot choose it.
        int BaseRoleID = 0;
        IEntityList res = CSCProject947.Instance().UserSummarySearch(IsCurrentUser, BaseRoleID, Search, IsMinimalSearch, (enColCUserSummarySearch947)SortColumn, SortAscending, PageSize, PageNum);
        if (res == null)
        {
            // The empty fallback matches the result shape: the minimal list type only when
            // IsMinimalSearch is 1.
            if (IsMinimalSearch != 1)
                res = new CUserSummarySearch947s();
            else
                res = new CUserSummarySearchMinimal947s();
        }
        return res;
    }

    #endregion
    #endregion
    public string CompanyName()
    {
        // Read from the project handler, which must be a CProjectHandler947 or the cast throws.
        return ((CProjectHandler947)ProjectHandler).CompanyName;
    }

    public override CModuleRedirectParam GetModuleRedirectParam(CWebMethodRequest methodRequest, string name, string URL, NameValueCollection queryString)
    {
        CModuleRedirectParam res = null;
        bool moduleSpecificProcess = false;
        string action = null, ctx = null;

        #region get parameter
        // Both values are decrypted in one try block: if action fails, ctx is not decrypted, and
        // both may stay null.
        try {
            action = CUtils.Decrypt(queryString["action"]);
            ctx = CUtils.Decrypt(queryString["ctx"]);
        }
        catch (Exception) { }
        #endregion
        #region moduleSpecificProcess
        moduleSpecificProcess = true;
        // A null or unknown action takes the default branch, which hands the request to the base
        // class.
        switch (action) {
            default:
                moduleSpecificProcess = false;
                break;
            case MODULE_REDIRECT_ACTION_VIEW_STAKEHOLDER_MAP: {
                    // ====
                    CProjectEntityFileRedirectParamBase ctxTyped = null;
                    if (ctx.ForceString() != "") {
                        try {
                            // A ctx that cannot be deserialized leaves Parameters null, while the
                            // viewer redirect is still built.
                            ctxTyped = CEntitiesRenderer.DeserializeJSON<CProjectEntityFileRedirectParamBase>(ctx);
                        }
                        catch (Exception) {
                        }
                    }
                    // ====
                    res = new CModuleRedirectParam();
                    // The module ID, view type and control name are fixed values for the
                    // stakeholder-map viewer.
                    res.ModuleID = 20;
                    res.ModuleViewType = 10;
                    res.ControlName = "EntityFileViewer";
                    res.Parameters = ctxTyped;
                }
                break;
        }
        #endregion
        // Only the stakeholder-map action is handled here; everything else is delegated to the
        // base implementation.
        if (!moduleSpecificProcess) {
            res = base.GetModuleRedirectParam(methodRequest, name, URL, queryString);
        }

        return res;
    }

    [WebMethod(EnableSession = true)]
    /// <summary>
    /// Check if exists the file configured for a module file entity
    /// </summary>
    /// <param name="Item"></param>
    /// <returns></returns>
    public bool IsValidModuleDirectFileEntity(CProjectEntityFileRedirectParamBase Item)
    {
        // False for a null item or an empty path; otherwise the relative path is resolved under
        // the project base.
        bool res = false;
        if (Item != null
            && Item.FilePath.ForceString() != "") {
            String filePath = Path.Combine(CAppManager.ProjectFilePathBase, Item.FilePath);
            // The resolved path must lie inside the project base and name an existing file; both
            // conditions are required.
            res = IsPathWithinFolder(CAppManager.ProjectFilePathBase, filePath) && File.Exists(filePath);
        }
        return res;
    }

    private static bool IsPathWithinFolder(string basePath, string filePath)
    {
        try {
            // Both paths are made absolute, which resolves ".." segments, and an empty base means
            // the current directory.
            string fullBase = Path.GetFullPath(String.IsNullOrEmpty(basePath) ? "." : basePath);
            // Adding a trailing separator makes the prefix test match whole folder names, so
            // C:\data\ does not match a path in C:\data2.
            if (!fullBase.EndsWith(Path.DirectorySeparatorChar.ToString())) {
                fullBase += Path.DirectorySeparatorChar;
            }
            string fullPath = Path.GetFullPath(filePath);
            // The comparison ignores case, so paths that differ only in letter case still match.
            return fullPath.StartsWith(fullBase, StringComparison.OrdinalIgnoreCase);
        }
        catch (Exception) {
            // Paths that GetFullPath rejects, such as ones with invalid characters, return false
            // instead of throwing.
            return false;
        }
    }
}
}
