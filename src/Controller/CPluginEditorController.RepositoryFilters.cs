using System;
using System.Linq;
using System.Web.Services;
using Base.Business.Entities;
using System.Collections.Generic;
using Welravia.Library.Utils;
using System.IO;
using System.Drawing;
using WebApplication;
using SpreadsheetGear;
using SpreadsheetGear.Data;
using System.Xml.Serialization;
using System.Xml.Schema;
using HtmlAgilityPack;
using Base.Service.Client;
using Welravia.Web.Utils;

/// <summary>
/// Controller for admin/repository/filters  entity.
/// </summary>
namespace Controller
{
    public partial class CPluginEditorController : CControllerBase
    {
        /// <summary>
        /// Get the repository filter group items
        /// </summary>
        /// <returns>Repository Filter Group Items</returns>
        [WebMethod(EnableSession = true)]
        public virtual CFilterGroupItems RepositoryFilterGroupItemList(int EntityTypeID)
        {
            // The result is always non-null. An EntityTypeID that matches neither case returns an
            // empty list.
            CFilterGroupItems results = new CFilterGroupItems();

            switch (EntityTypeID)
            {
                case (int)enRepositoryFilterEntityType.Platform:
                    {
                        CEPlatforms platformList = PlatformListRepositorySupported();
                        // A null platform list is treated as no items.
                        if (platformList != null)
                        {
                            results.AddRange(platformList.Select(x => new CFilterGroupItem(x.Name, x.PlatformID)));
                        }
                    }
                    break;
                case (int)enRepositoryFilterEntityType.ComponentLibrary:
                    {
                        CEComponents componentList = ComponentListRepositorySupported();
                        // A null component list is treated as no items.
                        if (componentList != null)
                        {
                            results.AddRange(componentList.Select(x => new CFilterGroupItem(x.Name, x.ComponentID)));
                        }
                    }
                    break;
            }
            return results;
        }

        /// <summary>
        /// Returns the Repository Fields
        /// </summary>
        /// <returns></returns>
        [WebMethod(EnableSession = true)]
        public CERepositoryFields RepositoryFields()
        {
            CERepositoryFields RepositoryFields = CCacheManager.GetCacheItemEntityList<CERepositoryFields>();

            if (RepositoryFields == null)
            {
                RepositoryFields = CSCRepositoryField.Instance().GetByForeignKey(0, enColRepositoryField.None, true, 0, 0);
                // A null service result is replaced by an empty list, so the loop and the cache
                // never see null.
                if (RepositoryFields == null)
                {
                    RepositoryFields = new CERepositoryFields();
                }

                foreach (CERepositoryField RepositoryField in RepositoryFields)
                {
                    // Only fields with defined column SQL get CanSearch set here. All other fields
                    // keep the value they were loaded with.
                    if (RepositoryField.HasDefinedColumnSQL())
                    {
                        switch (RepositoryField.EditorDataTypeID)
                        {
                            case (int)enRepositoryFieldEditorDataType.Text:
                            case (int)enRepositoryFieldEditorDataType.NumericIDLookupInt:
                            case (int)enRepositoryFieldEditorDataType.TextArea:
                                {
                                    RepositoryField.CanSearch = true;
                                }
                                break;
                            default:
                                RepositoryField.CanSearch = false;
                                break;
                        }

                        // This is the fallback for editor types the switch marked as not
                        // searchable. Such a field is still searchable when its ClassPropertyPath
                        // resolves to a string property on a repository resource instance.
                        if (!RepositoryField.CanSearch && RepositoryField.HasDefinedColumnSQL() && CLibraryUtils.ForceString(RepositoryField.ClassPropertyPath) != "")
                        {
                            // A fresh instance is created for each field and passed by ref, so
                            // whatever GetPropertyPathInfo does to it never carries over to the
                            // next field.
                            object RepositoryResource = RepositoryResourceNewInstance();
                            System.Reflection.PropertyInfo pi = GetPropertyPathInfo(ref RepositoryResource, RepositoryField.ClassPropertyPath);
                            if (pi != null && pi.PropertyType == typeof(string))
                            {
                                RepositoryField.CanSearch = true;
                            }
                        }
                    }
                }

                // The list is cached even when it is empty, so an empty load keeps being served
                // until the cache entry is replaced. CanSearch is computed once here and then
                // shared by every caller that reads the cached list.
                CCacheManager.SetAbsoluteCacheItemEntityList<CERepositoryFields>(RepositoryFields);
            }

            return RepositoryFields;
        }

        /// <summary>
        /// Returns the Repository categories
        /// </summary>
        /// <returns></returns>
        [WebMethod(EnableSession = true)]
        public CERepositoryCategorys RepositoryCategories()
        {
            CERepositoryCategorys RepositoryCategories = CCacheManager.GetCacheItemEntityList<CERepositoryCategorys>();

            if (RepositoryCategories == null)
            {
                RepositoryCategories = CSCRepositoryCategory.Instance().GetByForeignKey(0, enColRepositoryCategory.None, true, 0, 0);
                // A null service result is replaced by an empty list, so Any() and the return
                // value are never null.
                if (RepositoryCategories == null)
                {
                    RepositoryCategories = new CERepositoryCategorys();
                }


                //Populate CategoryFields
                if (RepositoryCategories.Any())
                {
                    // All category fields are loaded in one query and grouped in memory, instead
                    // of issuing one query per category.
                    CERepositoryCategoryFields RepositoryCategoryFields = CSCRepositoryCategoryField.Instance().GetByForeignKey(0, 0, -1, -1, enColRepositoryCategoryField.None, true, 0, 0);
                    if (RepositoryCategoryFields == null)
                    {
                        RepositoryCategoryFields = new CERepositoryCategoryFields();
                    }

                    Dictionary<int, CERepositoryCategoryFields> RepositoryCategoryFieldLookup = new Dictionary<int, CERepositoryCategoryFields>();
                    // Fields are grouped by CategoryID. Fields whose CategoryID matches no loaded
                    // category end up in the lookup but are never assigned to anything.
                    foreach (CERepositoryCategoryField field in RepositoryCategoryFields)
                    {
                        int CategoryID = field.CategoryID;
                        CERepositoryCategoryFields fields = null;
                        if (RepositoryCategoryFieldLookup.ContainsKey(CategoryID))
                        {
                            fields = RepositoryCategoryFieldLookup[CategoryID];
                        }
                        else
                        {
                            fields = new CERepositoryCategoryFields();
                            RepositoryCategoryFieldLookup.Add(CategoryID, fields);
                        }
                        fields.Add(field);
                    }

                    //Update the CategoryFields based on what was queried above
                    foreach (CERepositoryCategory Category in RepositoryCategories)
                    {
                        // A category with no grouped fields keeps its existing CategoryFields. The
                        // next step turns a null there into an empty list, so every cached
                        // category has a non-null CategoryFields.
                        Category.CategoryFields = RepositoryCategoryFieldLookup.ContainsKey(Category.CategoryID) ? RepositoryCategoryFieldLookup[Category.CategoryID] : Category.CategoryFields;
                        if (Category.CategoryFields == null)
                        {
                            Category.CategoryFields = new CERepositoryCategoryFields();
                        }
                    }

                    // The cache is only written when at least one category exists. An empty result
                    // is therefore re-queried on every call instead of being cached.
                    CCacheManager.SetAbsoluteCacheItemEntityList<CERepositoryCategorys>(RepositoryCategories);
                }
            }

            return RepositoryCategories;
        }

        /// <summary>
        /// Gets the Repository Default Category ID for the current user
        /// </summary>
        /// <returns></returns>
        [WebMethod(EnableSession = true)]
        public virtual int RepositoryDefaultCategoryID()
        {
            // 0 stands for "no default category". RepositoryCategory's fallback and
            // RepositoryDefaultUserView both depend on this value.
            return 0;
        }

        [WebMethod(EnableSession = true)]
        public virtual int RepositoryDefaultSearchCategoryID()
        {
            return 0;
        }

        [WebMethod(EnableSession = true)]
        public virtual int RepositoryDefaultDossierSearchCategoryID()
        {
            return 0;
        }

        [WebMethod(EnableSession = true)]
        public virtual int RepositoryDefaultEditorToolResourceSearchCategoryID()
        {
            return 0;
        }

        [WebMethod(EnableSession = true)]
        public virtual int RepositoryDefaultListViewDocumentTypeID()
        {
            return 0;
        }

        /// <summary>
        /// The returned ID is used as the component foreign key in
        /// FilteredComponentRepositoryDocumentTypes. 0 is what every key maps to in this base
        /// version.
        /// </summary>
        protected virtual int GetComponentID_FromKey(string key)
        {
            return 0;
        }

        /// <summary>
        /// Gets the filtered Repository DocumentTypes
        /// </summary>
        /// <returns></returns>
        public virtual CERepositoryDocumentTypes FilteredComponentRepositoryDocumentTypes(string Key)
        {
            Key = CLibraryUtils.ForceString(Key);
            // One cache entry exists per key. The key is normalized first so that a null and a
            // forced string give a stable entry. For example, "kol_documents" gives
            // "FilteredComponentRepositoryDocumentTypes_kol_documents".
            string CacheKey = string.Format("FilteredComponentRepositoryDocumentTypes_{0}", Key);
            CERepositoryDocumentTypes ComponentDocTypes = CCacheManager.GetCacheItem(CacheKey) as CERepositoryDocumentTypes;
            if (ComponentDocTypes == null)
            {
                // The base mapping returns 0 for every key, so all keys load the same document
                // types unless this is overridden.
                int ComponentID = GetComponentID_FromKey(Key);

                ComponentDocTypes = CSCRepositoryDocumentType.Instance().GetByForeignKey(ComponentID, enColRepositoryDocumentType.None, true, 0, 0);
                if (ComponentDocTypes == null)
                {
                    ComponentDocTypes = new CERepositoryDocumentTypes();
                }

                // Empty results are cached too, so a key whose component has no document types is
                // not re-queried.
                CCacheManager.SetAbsoluteCacheItem(CacheKey, ComponentDocTypes);
            }

            return ComponentDocTypes;
        }

        [WebMethod(EnableSession = true)]
        public CERepositoryCategory RepositoryCategory(int CategoryID = 0, int SearchContextDocumentTypeID = 0, bool IsFallbackDefault = false)
        {
            CERepositoryCategory Category = null;
            // A non-zero CategoryID wins. Otherwise the category is chosen by its context document
            // type, and categories whose ContextDocumentTypeID is null never match.
            if (CategoryID != 0)
            {
                Category = RepositoryCategories().FirstOrDefault(o => o.CategoryID == CategoryID);
            }
            else
            {
                Category = RepositoryCategories().FirstOrDefault(o => o.ContextDocumentTypeID != null && o.ContextDocumentTypeID == SearchContextDocumentTypeID);
            }

            if (IsFallbackDefault)
            {
                // A matched category whose ID is 0 counts as missing, just like no match.
                if (Category == null || Category.CategoryID == 0)
                {
                    // With the base default of 0, this looks for a category with ID 0 and returns
                    // null when there is none.
                    CategoryID = RepositoryDefaultCategoryID();
                    Category = RepositoryCategories().FirstOrDefault(o => o.CategoryID == CategoryID);
                }
            }

            return Category;
        }

        /// <summary>
        /// Gets a default repository user row for the current user and repository category/filter. 
        /// </summary>
        /// <returns></returns>
        public virtual CERepositoryUserView RepositoryDefaultUserView()
        {
            // The key is fixed, so one default view is built and shared by all callers until the
            // cache entry is replaced.
            string CacheKey = "_RepositoryDefaultUserView";
            CERepositoryUserView DefaultView = CCacheManager.GetCacheItemEntity<CERepositoryUserView>(CacheKey);
            if (DefaultView == null)
            {
                DefaultView = new CERepositoryUserView
                {
                    Name = ""
                };

                //initialize some default field values
                int DefaultCategoryID = RepositoryDefaultCategoryID();
                // With the base default category ID of 0, no fields are loaded and the cached view
                // has an empty ViewFields list.
                if (DefaultCategoryID != 0)
                {
                    CERepositoryCategoryFields CategoryFields = CSCRepositoryCategoryField.Instance().GetByForeignKey(DefaultCategoryID, 0, 1, 1, enColRepositoryCategoryField.CategoryFieldID, true, 0, 0);
                    if (CategoryFields == null)
                    {
                        CategoryFields = new CERepositoryCategoryFields();
                    }
                    // DisplayOrder is consecutive from 1 in the order the query returns, which is
                    // sorted by CategoryFieldID. Three fields get 1, 2 and 3.
                    int DisplayOrder = 1;

                    foreach (CERepositoryCategoryField CategoryField in CategoryFields)
                    {
                        CERepositoryUserViewField RepositoryUserViewField = new CERepositoryUserViewField
                        {
                            FieldID = CategoryField.FieldID,
                            DisplayOrder = DisplayOrder++
                        };

                        // ViewFields is expected to be non-null on a freshly constructed view.
                        DefaultView.ViewFields.Add(RepositoryUserViewField);
                    }
                }

                CCacheManager.SetAbsoluteCacheItemEntity<CERepositoryUserView>(DefaultView, CacheKey);
            }

            return DefaultView;
        }

        public virtual int RepositoryPlatformFieldID()
        {
            return 0;
        }

        public virtual int RepositoryComponentLibraryID()
        {
            return 0;
        }

        public virtual int KOL_ManagerComponentID()
        {
            return 0;
        }

        public virtual int MiscellaneousClassificationID()
        {
            return 0;
        }

        public virtual int MiscellaneousPlatformID()
        {
            return 0;
        }

        public virtual int RepositoryComponentKeyOpinionLeaderID()
        {
            return 0;
        }

        public virtual bool IsDossierStatementModeRepositoryResource()
        {
            return true;
        }

        public virtual bool CanToggleQueryDossierStatementModeRepositoryResource()
        {
            return true;
        }

        /// <summary>
        /// Field A: Resource, Field B: Team Member, Field C: Details
        /// </summary>
        /// <returns></returns>
        [WebMethod(EnableSession = true)]
        public virtual CEntitySummaryBases KOL_EntitySummaryView(string ViewType, int FilterID = 0, string FilterType = null, string Search = null, string FilterGroupValue = null, string FilterValue = null, CExtendedFilterLookup ExtendedFilters = null, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            CEntitySummaryBases Result = null;
            // Null filters are replaced so the lookup below never runs on null.
            if (ExtendedFilters == null)
            {
                ExtendedFilters = new CExtendedFilterLookup();
            }

            // CanAdmin is -1 when the filters carry no "CanAdmin" entry.
            int CanAdmin = ExtendedFilters.GetValue<int>("CanAdmin", -1);
            Result = CSCApplicationBase.Instance().KOL_SummaryView(ViewType, FilterID, FilterType, Search, CanAdmin, SortAscending, PageSize, PageNum);

            if (Result == null)
            {
                Result = new CEntitySummaryBases();
            }
            return Result;
        }

        [WebMethod(EnableSession = true)]
        public virtual IEntityList KOL_CalendarView(string ViewType = null, string FilterStrID = null, int FilterID = 0, string FilterType = null, string Search = null, int FilterYear = 0)
        {
            CEntityCalendarSummaryBases Result = null;

            Result = CSCApplicationBase.Instance().KOL_CalendarView(ViewType, FilterID, FilterType, Search, FilterYear);

            if (Result == null)
            {
                Result = new CEntityCalendarSummaryBases();
            }
            return Result;
        }

        /// <summary>
        /// Key Opinion Leaders GetByForeign Key
        /// </summary>
        /// <param name="CompanyUserID">Company User ID </param>
        /// <param name="Search">Search </param>
        /// <param name="HasDevelopmentPlan">Has Development Plan </param>
        /// <param name="SortColumn">Sort Column</param> 
        /// <param name="SortAscending">Sort Ascending</param> 
        /// <param name="PageSize">Page size</param>
        /// <param name="PageNum">Page Number</param>
        /// <returns>Key Opinion Leaders List</returns>
        [WebMethod(EnableSession = true)]
        public virtual CEKeyOpinionLeaders KeyOpinionLeaderGetByForeignKey(string FilterID = null, int? CompanyUserID = 0, string Search = null, int HasDevelopmentPlan = -1, enColKeyOpinionLeader SortColumn = enColKeyOpinionLeader.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            CEKeyOpinionLeaders KeyOpinionLeaders = null;


            KeyOpinionLeaders = CSCKeyOpinionLeader.Instance().GetByForeignKey(CompanyUserID, Search, HasDevelopmentPlan, SortColumn, SortAscending, PageSize, PageNum);

            if (KeyOpinionLeaders == null)
            {
                KeyOpinionLeaders = new CEKeyOpinionLeaders();
            }
            return KeyOpinionLeaders;
        }

        /// <summary>
        /// Gets a Key Opinion Leader by PrimaryKey
        /// </summary>
        /// <param name="KeyOpinionLeaderID">key opin lead ID</param>
        /// <param name="DeepLoad">Deep Load</param>
        /// <param name="ExtendedFilters">extended filters</param>
        /// <returns>Key Opinion Leader </returns>
        [WebMethod(EnableSession = true)]
        public virtual CEKeyOpinionLeader KeyOpinionLeaderGetByPrimaryKey(int KeyOpinionLeaderID, Boolean DeepLoad = false, CExtendedFilterLookup ExtendedFilters = null)
        {
            CEKeyOpinionLeader KeyOpinionLeader = null;
            if (ExtendedFilters == null)
            {
                ExtendedFilters = new CExtendedFilterLookup();
            }

            // CanAdmin is -1 when the filters carry no "CanAdmin" entry.
            int CanAdmin = ExtendedFilters.GetValue<int>("CanAdmin", -1);
            KeyOpinionLeader = CSCKeyOpinionLeader.Instance().GetByPrimaryKey(KeyOpinionLeaderID, DeepLoad, CanAdmin);

            // A missing leader is returned as an empty entity rather than null, so callers always
            // get an object, one with ID 0.
            if (KeyOpinionLeader == null)
            {
                KeyOpinionLeader = new CEKeyOpinionLeader();
            }

            // Only a deep load of a leader that was actually found gets the file check. The empty
            // placeholder created above has ID 0 and skips it.
            if (DeepLoad && KeyOpinionLeader.KeyOpinionLeaderID != 0)
            {
                // This must run before BaseDestinationFolderPath is read on the next line, because
                // it fills in the file-related values on the entity.
                CBaseServiceEntity.PopulateFileEntityValues(KeyOpinionLeader);
                // The file name is the leader ID followed by any extension, so ID 42 gives the
                // pattern "42.*" and matches "42.jpg" or "42.png" alike. Directory.GetFiles throws
                // when the folder does not exist and returns an empty array, not null, when
                // nothing matches.
                string[] files = Directory.GetFiles(KeyOpinionLeader.BaseDestinationFolderPath, string.Format("{0}.*", KeyOpinionLeader.KeyOpinionLeaderID));
                KeyOpinionLeader.HasProfileImage = files != null && files.Any();
            }

            return KeyOpinionLeader;
        }

        /// <summary>
        /// Save a Key Opinion leader
        /// </summary>
        /// <param name="Item">Key opinion leader to save</param>
        /// <param name="DeepSave">Deep save</param>
        /// <returns>Key Opinion Leader</returns>
        [WebMethod(EnableSession = true)]
        public virtual CEKeyOpinionLeader KeyOpinionLeaderSave(string Item, Boolean DeepSave = false)
        {
            CEKeyOpinionLeader KeyOpinionLeader = DeserializeParam<CEKeyOpinionLeader>(Item);

            // This is captured before PopulateFileEntityValues and Save run. The profile image is
            // only reprocessed when the request asks for a delete or carries an upload file name.
            bool isChangingProfileImage = KeyOpinionLeader.IsDeleteProfileImage || CLibraryUtils.ForceString(KeyOpinionLeader.UploadProfileImageFileName) != "";
            CBaseServiceEntity.PopulateFileEntityValues(KeyOpinionLeader);
            CSCKeyOpinionLeader.Instance().Save(CAppManager.AppSettings, KeyOpinionLeader, "save", DeepSave);




            if (isChangingProfileImage)
            {
                // This runs after the save, so it uses the leader ID as it stands once Save has
                // returned.
                KeyOpinionLeaderProfileImagePath(KeyOpinionLeader.KeyOpinionLeaderID, true, false, false, KOL_MANAGER_EXPORT_PROFILE_IMAGE_SIZE, true, true);
            }

            return KeyOpinionLeader;
        }

        /// <summary>
        /// Deletes a Key Opinion Leader
        /// </summary>
        /// <param name="Item">Key opinion leader</param>
        /// <returns>Boolean if the Key Opinion Leader successfully deleted</returns>
        [WebMethod(EnableSession = true)]
        public virtual Boolean KeyOpinionLeaderDelete(string Item)
        {
            CEKeyOpinionLeader KeyOpinionLeader = DeserializeParam<CEKeyOpinionLeader>(Item);
            CBaseServiceEntity.PopulateFileEntityValues(KeyOpinionLeader);
            // The record is deleted before the image path is resolved. A request with ID 0 deletes
            // no image file.
            CSCKeyOpinionLeader.Instance().Delete(CAppManager.AppSettings, KeyOpinionLeader);

            //Remove old profile image (if it exists)
            if (KeyOpinionLeader.KeyOpinionLeaderID != 0)
            {
                string OldProfileImageFilePath = KeyOpinionLeaderProfileImagePath(KeyOpinionLeader.KeyOpinionLeaderID, false, false, false, KOL_MANAGER_EXPORT_PROFILE_IMAGE_SIZE, true, true);
                if (CLibraryUtils.ForceString(OldProfileImageFilePath) != "")
                {
                    CUtils.DeleteFile(OldProfileImageFilePath);
                }
            }

            // The method returns true whenever no exception escaped the delete calls.
            return true;
        }

        /// <summary>
        /// Gets a list of Key Opinion Leaders Activities by the ForeignKey
        /// </summary>
        /// <param name="KeyOpinionLeaderID">Key opinion leader ID</param>
        /// <param name="ActivityID">Activity ID</param>
        /// <param name="Search">Search</param>
        /// <param name="FilterGroupValue">Filter Group Value</param>
        /// <param name="FilterValue">Filter Value</param>
        /// <param name="SortColumn">Sort Columns</param>
        /// <param name="SortAscending">Sort Ascending</param>
        /// <param name="PageSize">Page Size</param>
        /// <param name="PageNum">Page Number</param>
        /// <returns>Key Opinion Leaders Activities list</returns>
        [WebMethod(EnableSession = true)]
        public virtual CEKeyOpinionLeaderActivitys KeyOpinionLeaderActivityGetByForeignKey(int KeyOpinionLeaderID = 0, int ActivityID = 0, string Search = null, string FilterGroupValue = null, string FilterValue = null, enColKeyOpinionLeaderActivity SortColumn = enColKeyOpinionLeaderActivity.ActivityDate, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            CEKeyOpinionLeaderActivitys KeyOpinionLeaderActivities = null;

            KeyOpinionLeaderActivities = CSCKeyOpinionLeaderActivity.Instance().GetByForeignKey(KeyOpinionLeaderID, ActivityID, Search, SortColumn, SortAscending, PageSize, PageNum);

            if (KeyOpinionLeaderActivities == null)
            {
                KeyOpinionLeaderActivities = new CEKeyOpinionLeaderActivitys();
            }
            return KeyOpinionLeaderActivities;
        }

        /// <summary>
        /// Gets a list of Key Opinion Leaders Events by the ForeignKey
        /// </summary>
        /// <param name="KeyOpinionLeaderID">Key opinion leader ID</param>
        /// <param name="EventID">Event ID</param>
        /// <param name="Search">Search</param>
        /// <param name="FilterGroupValue">Filter Group Value</param>
        /// <param name="FilterValue">Filter Value</param>
        /// <param name="SortColumn">Sort Columns</param>
        /// <param name="SortAscending">Sort Ascending</param>
        /// <param name="PageSize">Page Size</param>
        /// <param name="PageNum">Page Number</param>
        /// <returns>Key Opinion Leaders Events list</returns>
        [WebMethod(EnableSession = true)]
        public virtual CEKeyOpinionLeaderEvents KeyOpinionLeaderEventGetByForeignKey(int KeyOpinionLeaderID = 0, int EventID = 0, string Search = null, string FilterGroupValue = null, string FilterValue = null, enColKeyOpinionLeaderEvent SortColumn = enColKeyOpinionLeaderEvent.EventDate, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            CEKeyOpinionLeaderEvents KeyOpinionLeaderEvents = null;

            KeyOpinionLeaderEvents = CSCKeyOpinionLeaderEvent.Instance().GetByForeignKey(KeyOpinionLeaderID, EventID, Search, SortColumn, SortAscending, PageSize, PageNum);

            if (KeyOpinionLeaderEvents == null)
            {
                KeyOpinionLeaderEvents = new CEKeyOpinionLeaderEvents();
            }
            return KeyOpinionLeaderEvents;
        }

        /// <summary>
        /// Get the Repository Resource Activity by the ForeignKey
        /// </summary>
        /// <param name="ResourceID">resource ID</param>
        /// <param name="ActivityID">Activity ID</param>
        /// <param name="SortColumn">Sort Columns</param>
        /// <param name="SortAscending">Sort Ascending</param>
        /// <param name="PageSize">Page Size</param>
        /// <param name="PageNum">Page Number</param>
        /// <returns>Repository resource activity</returns>
        [WebMethod(EnableSession = true)]
        public virtual CERepositoryResourceActivitys RepositoryResourceActivityGetByForeignKey(int ResourceID = 0, int ActivityID = 0, string Search = null, string FilterGroupValue = null, string FilterValue = null, int CanAdmin = -1, enColRepositoryResourceActivity SortColumn = enColRepositoryResourceActivity.ActivityDate, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            CERepositoryResourceActivitys ResourceActivities = null;
            // FilterValue carries the platform ID, and 0 is passed as the fallback when it cannot
            // be read as an integer.
            int PlatformID = CLibraryUtils.ForceInt(FilterValue, 0);
            ResourceActivities = CSCRepositoryResourceActivity.Instance().GetByForeignKey(ResourceID, ActivityID, PlatformID, Search, CanAdmin, SortColumn, SortAscending, PageSize, PageNum);

            if (ResourceActivities == null)
            {
                ResourceActivities = new CERepositoryResourceActivitys();
            }

            return ResourceActivities;
        }

        /// <summary>
        /// Get the Repository Resource Event by the ForeignKey
        /// </summary>
        /// <param name="ResourceID">resource ID</param>
        /// <param name="EventID">Event ID</param>
        /// <param name="SortColumn">Sort Columns</param>
        /// <param name="SortAscending">Sort Ascending</param>
        /// <param name="PageSize">Page Size</param>
        /// <param name="PageNum">Page Number</param>
        /// <returns>Repository resource event</returns>
        [WebMethod(EnableSession = true)]
        public virtual CERepositoryResourceEvents RepositoryResourceEventGetByForeignKey(int ResourceID = 0, int EventID = 0, string Search = null, string FilterGroupValue = null, string FilterValue = null, int CanAdmin = -1, enColRepositoryResourceEvent SortColumn = enColRepositoryResourceEvent.EventDate, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            CERepositoryResourceEvents ResourceEvents = null;
            // FilterValue carries the platform ID, and 0 is passed as the fallback when it cannot
            // be read as an integer.
            int PlatformID = CLibraryUtils.ForceInt(FilterValue, 0);
            ResourceEvents = CSCRepositoryResourceEvent.Instance().GetByForeignKey(ResourceID, EventID, PlatformID, Search, CanAdmin, SortColumn, SortAscending, PageSize, PageNum);

            if (ResourceEvents == null)
            {
                ResourceEvents = new CERepositoryResourceEvents();
            }

            return ResourceEvents;
        }

        /// <summary>
        /// Get the Repository Resource Key Opinion Leaders by the ForeignKey
        /// </summary>
        /// <param name="ResourceID">resource ID</param>
        /// <param name="KeyOpinionLeaderID">Key Opinion Leader ID</param>
        /// <param name="SortColumn">Sort Columns</param>
        /// <param name="SortAscending">Sort Ascending</param>
        /// <param name="PageSize">Page Size</param>
        /// <param name="PageNum">Page Number</param>
        /// <returns>Repository resource key opinion leaders</returns>
        [WebMethod(EnableSession = true)]
        public virtual CERepositoryResourceKeyOpinionLeaders RepositoryResourceKeyOpinionLeaderGetByForeignKey(int ResourceID = 0, int KeyOpinionLeaderID = 0, string Search = null, string FilterGroupValue = null, string FilterValue = null, int CanAdmin = -1, enColRepositoryResourceKeyOpinionLeader SortColumn = enColRepositoryResourceKeyOpinionLeader.FullName, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            CERepositoryResourceKeyOpinionLeaders ResourceKeyOpinionLeaders = null;
            // FilterValue carries the platform ID, and 0 is passed as the fallback when it cannot
            // be read as an integer.
            int PlatformID = CLibraryUtils.ForceInt(FilterValue, 0);
            ResourceKeyOpinionLeaders = CSCRepositoryResourceKeyOpinionLeader.Instance().GetByForeignKey(ResourceID, KeyOpinionLeaderID, PlatformID, Search, CanAdmin, SortColumn, SortAscending, PageSize, PageNum);

            if (ResourceKeyOpinionLeaders == null)
            {
                ResourceKeyOpinionLeaders = new CERepositoryResourceKeyOpinionLeaders();
            }

            return ResourceKeyOpinionLeaders;
        }

        /// <summary>
        /// Returns the Chart Data
        /// </summary>
        /// <param name="ChartType">Chart Type</param>
        /// <param name="Search">Search</param>
        /// <param name="FilterID">What filter is applied (all, what not identified, what is identified)</param>
        /// <returns>Entity:Value pair for the classification.</returns>
        [WebMethod(EnableSession = true)]
        public virtual object KeyOpinionLeaderChartData(string ChartType, string Search = null, string FilterID = null)
        {
            object KOLChart = null;

            // Any chart type other than "DevelopmentGoal" returns null.
            switch (ChartType)
            {
                case "DevelopmentGoal":
                    {
                        int identifiedCount = 0, unidentifiedCount = 0;
                        CEKeyOpinionLeaders kols = null;
                        //identified
                        kols = CSCKeyOpinionLeader.Instance().GetByForeignKey(0, Search, 1, enColKeyOpinionLeader.None, true, 1, 1);
                        if (kols != null)
                        {
                            identifiedCount = kols.NumItems;
                        }
                        //unidentified
                        kols = CSCKeyOpinionLeader.Instance().GetByForeignKey(0, Search, 0, enColKeyOpinionLeader.None, true, 1, 1);
                        if (kols != null)
                        {
                            unidentifiedCount = kols.NumItems;
                        }

                        // The counts default to 0 when a query returns null, so the chart always
                        // gets both properties.
                        KOLChart = new
                        {
                            Identified = identifiedCount,
                            Unidentified = unidentifiedCount
                        };
                    }
                    break;

                default:
                    break;
            }

            return KOLChart;
        }

        /// <summary>
        /// KeyOpinionLeaderEvent specified primary or secondary chart color to use
        /// </summary>
        /// <param name="IsPrimary">specifies whether returning the primary color to use</param>
        /// <returns>hex color</returns>
        [WebMethod(EnableSession = true)]
        public virtual string KeyOpinionLeaderChartColor(bool IsPrimary = false)
        {
            return null;
        }

        /// <summary>
        /// saves the Event Filter Selections
        /// </summary>
        /// <param name="FilterID">Filter ID</param>
        /// <param name="Item">Filter selections entity</param>
        /// <returns>Returns True/False if filter selections were saved.</returns>
        [WebMethod(EnableSession = true)]
        public virtual bool KOL_SaveFilterSelections(string FilterID, Dictionary<int, string[]> Item)
        {

            // An empty FilterID skips the cleanup, and the method still returns true.
            if (CLibraryUtils.ForceString(FilterID) != "")
            {
                //remove every temp user filter value of this filter for the current user
                try
                {
                    // Only the current user's temp values for this filter are loaded and deleted.
                    CEEditorTempUserFilterValues TempUserFilterValues = CSCEditorTempUserFilterValue.Instance().GetByForeignKey(AuthUserID, FilterID, 0);
                    if (TempUserFilterValues != null && TempUserFilterValues.Any())
                    {
                        CSCEditorTempUserFilterValue.Instance().Delete(CAppManager.AppSettings, TempUserFilterValues);
                    }
                }
                catch (Exception)
                {}
            }

            return true;
        }

        /// <summary>
        /// Export options for the KOL Manager
        /// </summary>
        /// <returns>export options object</returns>
        public virtual object KOL_ManagerExportOptions()
        {
            return new { Key = "", Value = "" };
        }

        /// <summary>
        /// Key Opinion Leaders User Rating
        /// </summary>
        /// <returns>Rating links for the key opinion leader</returns>
        [WebMethod(EnableSession = true)]
        public virtual CRatingGroups KOL_UserRatings(int KeyOpinionLeaderID)
        {
            CRatingGroups results = new CRatingGroups();

            return results;
        }

        /// <summary>
        /// Get a specific rating value given a set of attributes for a given KOL_
        /// </summary>
        /// <param name="KeyOpinionLeaderID">ID of the Key Opinion Leader</param>
        /// <param name="Attributes">Attributes to look for</param>
        /// <returns>Rating group</returns>
        [WebMethod(EnableSession = true)]
        public virtual CRatingGroup KOL_UserRatingByAttribute(int KeyOpinionLeaderID, Dictionary<string, object> Attributes)
        {
            return null;
        }

        [WebMethod(EnableSession = true)]
        public virtual object KOL_UserRatingSetRating(int KeyOpinionLeaderID, Dictionary<string, object> Attributes, int? Rating, int Levels)
        {
            return null;
        }

        /// <summary>
        /// Get the ratings by the ForeignKey
        /// </summary>
        /// <param name="KeyOpinionLeaderID">Key Opinion Leader ID</param>
        /// <param name="SortColumn">Sort Columns</param>
        /// <param name="SortAscending">Sort Ascending</param>
        /// <param name="PageSize">Page Size</param>
        /// <param name="PageNum">Page Number</param>
        /// <returns>Rating</returns>
        [WebMethod(EnableSession = true)]
        public virtual IEntityList KOL_UserRatingGetByForeignKey(int KeyOpinionLeaderID, Dictionary<string, object> Attributes, int SortColumn = 0, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return null;
        }

        /// <summary>
        /// Get the KOL_ Rating Breakdown
        /// </summary>
        /// <param name="KeyOpinionLeaderID">ID of the Key Opinion Leader</param>
        /// <param name="Attributes">Attributes to look for</param>
        /// <returns>Rating Breakdowns</returns>
        [WebMethod(EnableSession = true)]
        public virtual CRatingLevelBreakdowns KOL_UserRatingBreakdown(int KeyOpinionLeaderID, Dictionary<string, object> Attributes)
        {
            return null;
        }

        /// <summary>
        /// Get the KOL_ Rating Level Labels
        /// </summary>
        /// <returns>hash of int and string</returns>
        public virtual Dictionary<int, string> KOL_UserRatingLevelLabels()
        {
            // Rating levels are keyed 1 to 5, from lowest to highest label.
            return new Dictionary<int, string>() {
                {1, "Poor"},
                {2, "Below Average"},
                {3, "OK"},
                {4, "Good"},
                {5, "Excellent"}
            };
        }

        /// <summary>
        /// Defines what fields to render with the comment popups on the rating links in the KOL Manager
        /// </summary>
        /// <returns>object of the format [nameField, dateField, valueField, firstHeader, lastHeader, mepsHeader, length]</returns>
        public virtual object KOL_UserRatingRenderOption()
        {
            // The property names are field names read from the rating rows.
            return new { NameField = "DisplayName", DateField = "PostedOn", ValueField = "RatedValue", FirstHeader = "", LastHeader = "", MepsHeader = "", Length = 10 };
        }

        /// <summary>
        /// Toggles whether the KOL supports the comments feature
        /// </summary>
        /// <returns>Boolean if supports comment feature</returns>
        public virtual bool KOL_HasCommentsFeature()
        {
            return true;
        }

        /// <summary>
        /// Toggles whether the KOL supports the rating feature
        /// </summary>
        /// <returns>Boolean if supports rating feature</returns>
        public virtual bool KOL_HasRatingsFeature()
        {
            return true;
        }

        /// <summary>
        /// Toggles whether the KOL supports a chart for the Rating Breakdown
        /// </summary>
        /// <returns>Boolean if supports breakdown feature</returns>
        public virtual bool KOL_HasRatingsBreakdownChartFeature()
        {
            return true;
        }

        /// <summary>
        /// Toggles whether the KOL has the unified search from the repository
        /// </summary>
        /// <returns>Boolean if supports unified search</returns>
        public virtual bool KOL_HasUnifiedRepositoryResourceSearch()
        {
            return true;
        }

        /// <summary>
        /// Toggles whether the KOL has the export to excel feature
        /// </summary>
        /// <returns>Boolean if supports export to Excel</returns>
        public virtual bool KOL_HasExportExcelFeature()
        {
            return true;
        }

        /// <summary>
        /// Toggles whether the KOL has the export to PowerPoint feature
        /// </summary>
        /// <returns>Boolean if supports export to PowerPoint</returns>
        public virtual bool KOL_HasExportPowerPointFeature()
        {
            return true;
        }

        /// <summary>
        /// Defines what components/document types to include for the drill down groups in the right hand side (Optional)
        /// </summary>
        /// <returns>dependent on implementation, empty array for no tool</returns>
        public virtual object KOL_ContextGroups()
        {
            return new List<object>() { new { ID = "kol", Name = "KOL" }, new { ID = "events_activites", Name = "Events and Activities" }, new { ID = "goals", Name = "Development Goals" } };
        }

        /// <summary>
        /// Get the Repository Document types 
        /// </summary>
        /// <returns>Repository Document Types</returns>
        public virtual CERepositoryDocumentTypes KOL_RepositoryDocumentTypes()
        {
            // The key passes through GetComponentID_FromKey and gets its own cache entry.
            return FilteredComponentRepositoryDocumentTypes("kol_documents");
        }
    }
}
