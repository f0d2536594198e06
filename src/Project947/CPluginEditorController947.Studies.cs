/*
 * Adds study-specific behaviour to the project's plugin editor controller.
 * StudyRenderOptionsHomeView builds the home-view sort options, line-item fields and labels from
 * study entity metadata and caches them. The export overrides pick a report template, set colours
 * from stylesheet tokens and flatten study countries into text for Excel. Study loading converts
 * the base entity into CEStudy947 and, on a deep load, attaches its related lists. Saving fires
 * the plugin pre-save hook, saves, then clears the study's cache entries. Resource-category deep
 * loads pass filtered loader delegates to the base method, which invokes them later.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Drawing;
using System.Collections.Specialized;
using System.Web.Script.Serialization;
using System.Xml.Serialization;
using System.Web.Script.Services;
using System.Web.Services;
using Base.Business.Entities;
using Base.Business.Entities.Generated;
using Base.Service.Client;
using Base.Service.Client.Generated;
using Welravia.Library;
using Welravia.Library.WebBase;
using Welravia.Library.Data;
using Welravia.Library.Entity;
using Welravia.Library.Utils;
using Welravia.Library.Security;
using Welravia.Library.Service;
using Welravia.Library.Localizer;
using Welravia.Library.Localizer.DataAccess.MSSQL;
using Welravia.Library.Localizer.DataModel;
using Welravia.Web.Base;
using Welravia.Web.Utils;
using Welravia.Web.Utils.Constants;
using Welravia.Web.Utils.Themes;
using Welravia.Web.Themes.Default.Provider;
using WebApplication.Base;
using Controller;
using Project947.Business.Entities;
using Project947.Service.Client;
using Project947.Service.Client.Generated;

namespace Project947
{
    public partial class CPluginEditorController947 : Controller.CPluginEditorController
    {
        public override object StudyRenderOptionsHomeView()
        {
            CPropertyDetails properties = null;
            // Each of the four values has its own cache entry, set with an absolute cache item, so
            // each is rebuilt on its own when missing or expired.
            List<object> sortOptions = CCacheManager.GetCacheItem("ProjectStudyRenderOptionsHomeView_SortOptions") as List<object>;
            List<object> lineItemFields = CCacheManager.GetCacheItem("ProjectStudyRenderOptionsHomeView_LineItemFields") as List<object>;
            string groupToggleSettingTitle = CCacheManager.GetCacheItem("ProjectStudyRenderOptionsHomeView_GroupToggleSettingTitle") as string;
            string subtitleTooltip = CCacheManager.GetCacheItem("ProjectStudyRenderOptionsHomeView_SubtitleTooltip") as string;

            // Metadata is fetched only when at least one cached value is missing, so properties
            // stays null when all four are cached. Each rebuild block below runs only in that case
            // and relies on this lookup.
            if (sortOptions == null || lineItemFields == null || groupToggleSettingTitle == null || subtitleTooltip == null)
            {
                // The build blocks below match entries in this metadata by comparing each entry's
                // Name with the string GetPropertyPath produces for a CEStudy947 expression, so
                // both must use the same path format.
                properties = ProjectHandler.GetEntityMetadata(0, "EditorStudy");  // using CEStudy so data access picks up the actual instance it is operating on (even when secured to a different type)
            }

            if (sortOptions == null)
            {
                // Maps each supported sort enum to the property path whose metadata supplies its
                // label. Each option sent to the client carries the enum's int value and that
                // display name.
                Dictionary<enSortColumnCEStudy947, string> soe = new Dictionary<enSortColumnCEStudy947, string>();
                soe.Add(enSortColumnCEStudy947.NameASC, CLibraryUtils.GetPropertyPath<CEStudy947>(o => o.Name));
                soe.Add(enSortColumnCEStudy947.AuthorInvestigatorLastNameASC, CLibraryUtils.GetPropertyPath<CEStudy947>(o => o.Detail.AuthorInvestigatorLastName));
                soe.Add(enSortColumnCEStudy947.EndDateDESC, CLibraryUtils.GetPropertyPath<CEStudy947>(o => o.EndDate));
                soe.Add(enSortColumnCEStudy947.DateAddedDESC, CLibraryUtils.GetPropertyPath<CEStudy947>(o => o.DateAdded));
                soe.Add(enSortColumnCEStudy947.DateModifiedDESC, CLibraryUtils.GetPropertyPath<CEStudy947>(o => o.DateModified));
                sortOptions = new List<object>();
                foreach (enSortColumnCEStudy947 soeKey in soe.Keys)
                {
                    string _property = soe[soeKey];
                    CPropertyDetail prop = properties.FirstOrDefault(o => o.Name == _property);
                    // An option whose property has no metadata entry is left out. For example,
                    // with no entry for EndDate the list holds four options instead of five.
                    if (prop != null)
                    {
                        sortOptions.Add(new { Value = (int)soeKey, Text = prop.DisplayName });
                    }
                }
                CCacheManager.SetAbsoluteCacheItem("ProjectStudyRenderOptionsHomeView_SortOptions", sortOptions);
            }

            if (lineItemFields == null)
            {
                lineItemFields = new List<object>();
                // The label comes from the study's EndDate metadata, but the field points the
                // client at PublicationDateStr on the group summary detail type. Unlike the sort
                // options, this lookup has no null check, so the metadata must contain EndDate.
                string _propertyPath = CLibraryUtils.GetPropertyPath<CEStudy947>(o => o.EndDate);
                CPropertyDetail prop = properties.FirstOrDefault(o => o.Name == _propertyPath);
                lineItemFields.Add(new
                {
                    DataType = "date_range",
                    DisplayName = prop.DisplayName,
                    Property = CLibraryUtils.GetPropertyPath<CStudyGroupSummaryDetail947>(o => o.PublicationDateStr)
                });
                CCacheManager.SetAbsoluteCacheItem("ProjectStudyRenderOptionsHomeView_LineItemFields", lineItemFields);
            }

            if (groupToggleSettingTitle == null)
            {
                string _search = CLibraryUtils.GetPropertyPath<CEStudy947>(o => o.Detail.EvidenceMilestoneProgressID);
                // Requires a metadata entry for Detail.EvidenceMilestoneProgressID. For example, a
                // display name of "Milestone" gives the title "Milestone groups to show:".
                groupToggleSettingTitle = $"{properties.FirstOrDefault(o => o.Name == _search).DisplayName} groups to show:";
                CCacheManager.SetAbsoluteCacheItem("ProjectStudyRenderOptionsHomeView_GroupToggleSettingTitle", groupToggleSettingTitle);
            }

            if (subtitleTooltip == null)
            {
                string _propertyPath = CLibraryUtils.GetPropertyPath<CEStudy947>(o => o.Detail.AuthorInvestigatorLastName);
                CPropertyDetail prop = properties.FirstOrDefault(o => o.Name == _propertyPath);
                // The display name is stored as a string so that a later cache read with "as
                // string" returns it rather than null.
                subtitleTooltip = CLibraryUtils.ForceString(prop.DisplayName);
                CCacheManager.SetAbsoluteCacheItem("ProjectStudyRenderOptionsHomeView_SubtitleTooltip", subtitleTooltip);
            }

            // HeadingGroups is read from the handler on every call and is not cached. GroupProp
            // and GroupName tell the client which milestone-progress property keys a group and
            // which one labels it.
            return new
            {
                HeadingGroups = TypedProjectHandler.EvidenceMilestoneProgressList,
                EvidenceMilestoneProgressGroupLabel = groupToggleSettingTitle,
                GroupProp = CUtils.GetPropertyName<CEEvidenceMilestoneProgress947>(o => o.EvidenceMilestoneProgressID),
                GroupName = CUtils.GetPropertyName<CEEvidenceMilestoneProgress947>(o => o.Name),
                GroupStyle = new { Icon = "info", IconHover = "info_outline", SubIcon = "account_circle", SubTitleTip = subtitleTooltip, LineItemFields = lineItemFields },
                SortOptions = sortOptions
            };
        }

        #region Export

        public override object StudyExportOptions()
        {
            // Demo mode switches the export to a separate spreadsheet template file.
            return new
            {
                FilenameTemplate = TypedProjectHandler.IsDemoMode ? "Template_StudyReport_demo.xls" : "Template_StudyReport.xls"
            };
        }

        protected override void EditorExportInitCache(Controller.IExportCacheEditorReport exportCache, CReportHandlerBase instance, Controller.enCEEditorExportReportType reportID, enCReportExportType exportType, Type entityType)
        {
            // The base initialisation runs first, and the entries below are set after it.
            base.EditorExportInitCache(exportCache, instance, reportID, exportType, entityType);

            NameValueCollection stylesheetTokens = CAppManager.ProjectHandler.GetDynamicStylesheetTokens();
            // The colour token strings are parsed as HTML colours by ColorTranslator.FromHtml. The
            // secondary colour fills table heading cells and the primary colour draws the profile
            // image divider.
            exportCache.SetCacheItem("TableCellHeadingColor", ColorTranslator.FromHtml(stylesheetTokens["COLOR_SECONDARY"]));
            exportCache.SetCacheItem("ProfileImageDividerColor", ColorTranslator.FromHtml(stylesheetTokens["COLOR_PRIMARY"]));
            exportCache.SetCacheItem("OptionCanParseLinks", false);
        }

        public override void OnRenderExportField(object builderInstance, Controller.IExportCacheEditorReport exportCache, CPropertyDetail field, object dataItem, object value, Dictionary<string, object> renderArgs = null)
        {
            // suppressBase is never set to true here, so the base renderer always runs.
            bool suppressBase = false;
            // Only Excel output of study rows is changed, and within those only the StudyCountries
            // field. Every other field keeps its original value.
            if (builderInstance is CExcel && dataItem is CEStudy947)
            {
                IEnumerable<string> _valueEnumerable = null;
                bool renderKey = true;
                if (field.Name == CLibraryUtils.GetPropertyPath<CEStudy947>(o => o.StudyCountries))
                {
                    var countries = (value as CEStudyCountry947s);
                    // A missing country list is treated as empty, so the cell becomes an empty
                    // string instead of the raw value.
                    if (countries == null)
                    {
                        countries = new CEStudyCountry947s();
                    }
                    _valueEnumerable = countries.Select(o => o.CountryIDName);
                }
                else
                {
                    renderKey = false;
                }

                if (renderKey)
                {
                    // Countries are joined by comma and space. For example, country names A and B
                    // give "A, B", and no countries give "".
                    value = _valueEnumerable != null ? string.Join(", ", _valueEnumerable) : "";
                }
            }

            if (!suppressBase)
            {
                if (renderArgs == null)
                {
                    // When the caller supplies a dictionary, the two entries below overwrite any
                    // values it already had under those keys.
                    renderArgs = new Dictionary<string, object>();
                }
                renderArgs["TableRowBackgroundStyle"] = "content_underline";
                renderArgs["DefaultSlideTitle"] = "Details";
                base.OnRenderExportField(builderInstance, exportCache, field, dataItem, value, renderArgs);
            }
        }

        #endregion

        /// <summary>
        /// Appends one column descriptor to list when the metadata contains the expression's path.
        /// Nothing is added when properties is null or the path is not found. The lookup always
        /// uses the original expression, and overrideColumnPropPath only replaces the Property and
        /// Value sent to the client. Text falls back to the metadata Name when the display name is
        /// empty, and onFormat is passed through as ColumnArgs.
        /// </summary>
        private void addStudyListViewProperty(ref List<object> list, CPropertyDetails properties, Expression<Func<CEStudy947, object>> expression, Expression<Func<CEStudy947, object>> overrideColumnPropPath = null, object onFormat = null)
        {
            string _propertyPath = CLibraryUtils.GetPropertyPath<CEStudy947>(expression);
            if (properties != null)
            {
                CPropertyDetail prop = properties.FirstOrDefault(o => o.Name == _propertyPath);
                if (prop != null)
                {
                    _propertyPath = overrideColumnPropPath != null ? CLibraryUtils.GetPropertyPath<CEStudy947>(overrideColumnPropPath) : _propertyPath;
                    list.Add(new
                    {
                        Text = CLibraryUtils.ForceString(prop.DisplayName) != "" ? prop.DisplayName : prop.Name,
                        Property = _propertyPath,
                        Value = _propertyPath,
                        ColumnArgs = onFormat
                    });
                }
            }
        }

        // Custom method to always load current user so they can be used as default study roadmap user.
        [CAttributeEditorPermissionEvidenceRoadmap947()]
        public override CEStudy StudyGetByPrimaryKey(int _EditorGroupID = 0, int StudyID = 0, bool DeepLoad = false)
        {
            // The permission check comes from the attribute, and the loading itself is done by the
            // StudyGetByPrimaryKeyBase override below.
            return base.StudyGetByPrimaryKey(_EditorGroupID, StudyID, DeepLoad);
        }

        protected override CEStudy StudyGetByPrimaryKeyBase(int StudyID, bool DeepLoad, string From = null)
        {
            CEStudy947 item = null;
            // The base entity is turned into the project type by round-tripping it through JSON.
            // Only members that CEStudy947 can deserialize carry over.
            CEStudy baseItem = base.StudyGetByPrimaryKeyBase(StudyID, DeepLoad, From);

            if (baseItem != null)
            {
                item = DeserializeParam<CEStudy947>(SerializeJSON(baseItem));
                // Related data is loaded only on a deep load of an existing study. Each list that
                // comes back null is replaced by an empty collection, so callers can iterate
                // without null checks. For example, a study with no support documents gets an
                // empty CEStudySupportDocument947s.
                if (DeepLoad == true && StudyID != 0)
                {
                    item.Detail = CSCStudyDetail947.Instance().GetByPrimaryKey(StudyID);
                    if (item.Detail == null)
                    {
                        item.Detail = new CEStudyDetail947();
                    }
                    item.StudyCountries = CSCStudyCountry947.Instance().GetByForeignKey(StudyID, 0, null, enColStudyCountry947.CountryID, true, 0, 0);
                    if (item.StudyCountries == null)
                    {
                        item.StudyCountries = new CEStudyCountry947s();
                    }
                    item.StudyPublicationTypes = CSCStudyPublicationType947.Instance().GetByForeignKey(StudyID, 0, null, enColStudyPublicationType947.PublicationTypeID, true, 0, 0);
                    if (item.StudyPublicationTypes == null)
                    {
                        item.StudyPublicationTypes = new CEStudyPublicationType947s();
                    }
                    item.StudyEvidenceStudyTypes = CSCStudyEvidenceStudyType947.Instance().GetByForeignKey(StudyID, 0, null, enColStudyEvidenceStudyType947.EvidenceStudyTypeID, true, 0, 0);
                    if (item.StudyEvidenceStudyTypes == null)
                    {
                        item.StudyEvidenceStudyTypes = new CEStudyEvidenceStudyType947s();
                    }
                    item.StudySupportDocuments = CSCStudySupportDocument947.Instance().GetByForeignKey(StudyID, 0, null, enColStudySupportDocument947.SupportDocumentTypeID, true, 0, 0);
                    if (item.StudySupportDocuments == null)
                    {
                        item.StudySupportDocuments = new CEStudySupportDocument947s();
                    }
                    // A new CEStudyUsers is always created, and the users returned for the study
                    // are copied into it when the result is not null.
                    CEStudyUser947s users = CSCProject947.Instance().StudyUserGetByForeignKey(StudyID, 0, null, enColStudyUser947.StudyCollaboratorRoleID, true, 0, 0);
                    item.StudyUsers = new CEStudyUsers();
                    if (users != null)
                    {
                        item.StudyUsers.AddRange(users);
                    }
                }
            }

            // This branch handles a new study (StudyID 0) opened from the roadmap, where the
            // current user is pre-filled as its only user. It reads item, so it depends on the
            // base method returning an entity for StudyID 0.
            if (DeepLoad == true && StudyID == 0 && From == "roadmap_user")
            {
                CEStudyUser user = StudyGetDefaultCurrentUser();
                if (user != null)
                {
                    item.StudyUsers = new CEStudyUsers();
                    item.StudyUsers.Add(user);
                }
            }

            return item;
        }

        public override CEStudyUser StudyGetDefaultCurrentUser()
        {
            CEStudyUser user = null;

            // The current user is used only when the company search returns exactly one entry.
            // Zero or several results leave user null and fall through to the base method.
            CUserSummarySearch947s companyUsers = UserCompanySearch(1, 0, null, 0, true, 0, 0) as CUserSummarySearch947s;
            if (companyUsers != null && companyUsers.Count == 1)
            {
                user = new CEStudyUser947(companyUsers.First());
            }

            if (user == null)
            {
                // if the user cannot be set above, perhaps securing rules prevent him from accessing the data so use this fallback
                user = base.StudyGetDefaultCurrentUser();
            }

            return user;
        }

        [CAttributeEditorPermissionEvidenceRoadmap947(IsAdministratorBase=enCETriState.True)]
        public override CEStudy StudySave(int _EditorGroupID = 0, string Item = null, bool DeepSave = false)
        {
            return base.StudySave(_EditorGroupID, Item, DeepSave);
        }

        protected override CEStudy StudySaveBase(string Item, bool DeepSave)
        {
            // The incoming JSON is deserialized as CEStudy947, so project-specific members are
            // kept when the entity is handed on as a CEStudy.
            var item = (CEStudy947)(DeserializeParam<CEStudy947>(Item));
            // The plugin pre-save hook runs before the save, so any change it makes to item is
            // what gets persisted.
            ProjectHandler.PluginManager.OnPreSave<CEStudy>(item, DeepSave);
            CSCStudy.Instance().Save(CAppManager.AppSettings, item, "save", DeepSave);
            // After the save, every cache entry whose key starts with this study's formatted
            // prefix is cleared, so later reads rebuild from the saved data. The cast to
            // CEStudyGenerated supplies the StudyID used in the prefix.
            CCacheManager.ClearAllByMatchPartialPrefix(string.Format(StudyCacheKeyFormatStr, ((CEStudyGenerated)item).StudyID));
            return item;
        }

        [CAttributeEditorPermissionEvidenceRoadmap947(IsAdministratorBase=enCETriState.True)]
        public override bool StudyDelete(int _EditorGroupID = 0, string Item = null)
        {
            // Deleting requires the administrator flag through the attribute, and the work is left
            // to the base method.
            return base.StudyDelete(_EditorGroupID, Item);
        }

        [CAttributeEditorPermissionToolsResources947()]
        [WebMethod]
        public CEEditorResourceCategory EditorResourceCategoryGetByPrimaryKey(int _EditorGroupID = 0, int CategoryID = 0, int RegionID = 0, int IsPublicRegion = -1, int IsFilterPrimaryCountry = -1, bool DeepLoad = false, CEditorResourceCategoryLoadOption LoadOption = null)
        {
            // Only deep loads get the deferred loaders. A shallow load passes LoadOption to the
            // base method unchanged, including when it is null.
            if (DeepLoad)
            {
                if (LoadOption == null)
                {
                    LoadOption = new CEditorResourceCategoryLoadOption();
                }

                // Both loader arguments copy the same category, region, public-region and
                // primary-country values from this call. Platform and role filters come from
                // LoadOption, and the file loader also takes its sort column and direction from
                // it.
                LoadOption.MethodEditorResourceList = new CMethodAction<CEEditorResources>()
                {
                    Method = LoadEditorResourceList,
                    Argument = new CMethodArgumentEditorResource()
                    {
                        FilterCategoryID = CategoryID,
                        FilterPlatformID = LoadOption.FilterPlatformID,
                        IsFilterResourceRoleID = LoadOption.IsFilterRoleID,
                        FilterRegionID = RegionID,
                        FilterIsPublicRegion = IsPublicRegion,
                        FilterIsPrimaryCountry = IsFilterPrimaryCountry
                    }
                };

                LoadOption.MethodEditorResourceCategoryFileList = new CMethodAction<CEEditorResourceCategoryFiles>()
                {
                    Method = LoadEditorResourceCategoryFiles,
                    Argument = new CMethodArgumentEditorResourceCategoryFile()
                    {
                        FilterCategoryID = CategoryID,
                        FilterPlatformID = LoadOption.FilterPlatformID,
                        IsFilterResourceRoleID = LoadOption.IsFilterRoleID,
                        FilterRegionID = RegionID,
                        FilterIsPublicRegion = IsPublicRegion,
                        FilterIsPrimaryCountry = IsFilterPrimaryCountry,
                        SortColumn = LoadOption.SortResourceCategoryFile,
                        SortAscending = LoadOption.SortResourceCategoryFileASC
                    }
                };
            }

            // The base method receives the prepared LoadOption and is the one that decides when
            // the loaders are invoked.
            CEEditorResourceCategory item = base.EditorResourceCategoryGetByPrimaryKey(_EditorGroupID, CategoryID, DeepLoad, LoadOption);

            return item;
        }

        protected CEEditorResources LoadEditorResourceList(object arg)
        {
            // An argument that is null or of another type is replaced by default arguments. A null
            // service result becomes an empty collection.
            CMethodArgumentEditorResource args = arg as CMethodArgumentEditorResource;
            if (args == null)
            {
                args = new CMethodArgumentEditorResource();
            }

            CEEditorResources res = CSCProject947.Instance().EditorResourceGetByForeignKey(
                args.RepositoryResource_ID, args.File_ID, args.ThumbnailFile_ID, args.FilterCategoryID,
                args.FilterPlatformID, args.IsFilterResourceRoleID, args.FilterRegionID, args.FilterIsPublicRegion, args.FilterIsPrimaryCountry,
                args.SortColumn, args.SortAscending, args.PageSize, args.PageNum);
            if (res == null)
            {
                res = new CEEditorResources();
            }
            return res;
        }

        protected CEEditorResourceCategoryFiles LoadEditorResourceCategoryFiles(object arg)
        {
            // Expects the CMethodArgumentEditorResourceCategoryFile set up by
            // EditorResourceCategoryGetByPrimaryKey. The service result is returned exactly as
            // received.
            CMethodArgumentEditorResourceCategoryFile args = arg as CMethodArgumentEditorResourceCategoryFile;
            CEEditorResourceCategoryFiles res = null;
            res = CSCProject947.Instance().EditorResourceCategoryFileGetByForeignKey(
                args.FilterCategoryID, args.Resource_ID, args.FilterPlatformID, args.IsFilterResourceRoleID, args.FilterRegionID, args.FilterIsPublicRegion, args.FilterIsPrimaryCountry,
                args.SortColumn, args.SortAscending, args.PageSize, args.PageNum);
            return res;
        }

        [CAttributeEditorPermissionToolsResources947(IsAdministratorBase = enCETriState.True)]
        public override CEEditorResourceCategory EditorResourceCategorySave(int _EditorGroupID = 0, string Item = null, bool DeepSave = false, bool IsSaveReferenceList = false)
        {
            // Saving a resource category requires the administrator flag through the attribute.
            // All saving, including reference lists, is left to the base method.
            return base.EditorResourceCategorySave(_EditorGroupID, Item, DeepSave, IsSaveReferenceList);
        }
    }
}
