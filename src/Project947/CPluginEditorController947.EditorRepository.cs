/*
 * Project 947 overrides of the plugin editor controller for resource, scenario and situation
 * editing, repository resources, filter groups and KOL views. Most editor overrides only forward
 * to the base implementation, so that a 947 permission attribute can be attached to them. The
 * others add project data. Situation loading installs a rationale loader callback and attaches
 * per-rationale country lists to the result. Repository resources are converted to the 947 entity
 * and filled with their detail lists. Filter groups gain patient population, publication date and
 * country entries, whose items come from cached or service lookups. Fixed IDs and feature flags
 * tell the base class which categories, components and platforms this project uses.
 */
using System;
using System.Web;
using System.Collections.Generic;
using System.Linq;
using System.Data;
#pragma warning disable 1591 

using Controller;
using Project947.Business.Entities;
using Project947.Service.Client;
using WebApplication;
using Model;
using Exporter.Project947;
using Svg;
using System.Web.Services;
using Base.Business.Entities;
using WebApplication.Base;
using Base.Business.Service;
using Welravia.AppCode;
using Utils.DB;
using Welravia.Library.Utils;


    namespace Project947
    {
        /// <summary>
        /// Server Controller for Project
        /// </summary>
        public partial class CPluginEditorController947 : CPluginEditorController
        {
            /// <summary>
            /// Each resource override passes its arguments to base unchanged and returns the base
            /// result. The only difference is the permission attribute. Write and delete methods
            /// carry it with IsAdministratorBase set to Yes, while the two reads carry it without
            /// that setting.
            /// </summary>
            [CAttributeEditorPermissionToolsResources947(IsAdministratorBase = enCETriState.Yes)]
            public override bool EditorResourceCategoryDelete(int _EditorGroupID = 0, String Item = null)
            {
                bool b = base.EditorResourceCategoryDelete(_EditorGroupID, Item);
                return b;
            }

            [CAttributeEditorPermissionToolsResources947]
            public override CEEditorResource EditorResourceGetByPrimaryKey(int _EditorGroupID = 0, int ResourceID = 0, bool DeepLoad = false)
            {
                CEEditorResource ree = base.EditorResourceGetByPrimaryKey(_EditorGroupID, ResourceID, DeepLoad);
                return ree;
            }
            [CAttributeEditorPermissionToolsResources947]
            public override CEEditorResources EditorResourceGetByForeignKey(int _EditorGroupID = 0, int? RepositoryResourceID = 0, int? FileID = 0, int? ThumbnailFileID = 0, int FilterCategoryID = 0, int FilterPlatformID = 0, int IsFilterRoleID = -1, enColEditorResource SortColumn = enColEditorResource.NIL, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
            {
                CEEditorResources lst = base.EditorResourceGetByForeignKey(_EditorGroupID, RepositoryResourceID, FileID, ThumbnailFileID, FilterCategoryID, FilterPlatformID, IsFilterRoleID, SortColumn, SortAscending, PageSize, PageNum);
                return lst;
            }
            [CAttributeEditorPermissionToolsResources947(IsAdministratorBase = enCETriState.Yes)]
            public override CEEditorResource EditorResourceSave(int _EditorGroupID = 0, String Item = null, bool DeepSave = false)
            {
                CEEditorResource b = base.EditorResourceSave(_EditorGroupID, Item, DeepSave);

                return b;
            }
            [CAttributeEditorPermissionToolsResources947(IsAdministratorBase = enCETriState.Yes)]
            public override bool EditorResourceDelete(int _EditorGroupID = 0, String Item = null)
            {
                bool b = base.EditorResourceDelete(_EditorGroupID, Item);

                return b;
            }
            [CAttributeEditorPermissionToolsResources947(IsAdministratorBase = enCETriState.Yes)]
            public override bool EditorResourceCategoryFileDelete(int _EditorGroupID = 0, String Item = null)
            {
                bool b = base.EditorResourceCategoryFileDelete(_EditorGroupID, Item);
                return b;
            }
            [CAttributeEditorPermissionToolsResources947(IsAdministratorBase = enCETriState.Yes)]
            public override CEEditorResourceCategoryFile EditorResourceCategoryFileSave(int _EditorGroupID = 0, String Item = null, bool DeepSave = false, bool IsSaveReferenceList = false)
            {
                CEEditorResourceCategoryFile b = base.EditorResourceCategoryFileSave(_EditorGroupID, Item, DeepSave, IsSaveReferenceList);
                return b;
            }


            /// <summary>
            /// Only adjusts the result when the lookup format is requested and base returned
            /// something. In that case the result is cast to a dictionary keyed by platform ID, and
            /// the cast throws if base returned another type. Platform 1 is the only entry touched.
            /// Because d and b are the same object, the changes below are visible in the returned
            /// value.
            /// </summary>
            public override object EffectivePermissionSummaryUserPlatformRoles(string UserRoles = null, bool IsLookupFormat = false)
            {
                object b = base.EffectivePermissionSummaryUserPlatformRoles(UserRoles, IsLookupFormat);
                if (IsLookupFormat && b != null)
                {
                    Dictionary<int, CPlatformComponentUserRoles> d = (Dictionary<int, CPlatformComponentUserRoles>)b;

                    int PlatformID = 1;

                    // An anonymous caller, with AuthUserID 0, skips the query and keeps hasOrgId
                    // false. The platform 1 entry is then removed for that caller.
                    bool hasOrgId = false;
                    if (AuthUserID != 0)
                    {
                        // The trailing arguments follow the sort column, ascending, page size,
                        // page number order used by the other GetByForeignKey calls in this class.
                        // Only one row is therefore asked for, which is enough to test whether any
                        // row exists.
                        var userExtPres = Service.Client.CSCUserExternalPresentation947.Instance().GetByForeignKey(AuthUserID, 0, 0, PlatformID, enColUserExternalPresentation947.NIL, true, 1, 1);
                        hasOrgId = userExtPres != null && userExtPres.Any();
                    }

                    //user having this organization - make this user External Presenter role
                    if (hasOrgId)
                    {
                        int presenterRoleId = 0;

                        CPlatformComponentUserRoles roles = new CPlatformComponentUserRoles();
                        // The existing platform 1 entry is replaced rather than merged. For
                        // example, a user with one matching row ends up with exactly one active
                        // role: component 0, platform 1, role ID 0. Any roles base had returned
                        // for platform 1 are dropped.
                        roles.Add(new CPlatformComponentUserRole() { ComponentID = 0, IsActive = true, PlatformID = PlatformID, UserRoleID = presenterRoleId });
                        d[PlatformID] = roles;
                    }
                    //User doesn't have the organization - remove presenter role
                    else if (d.ContainsKey(PlatformID))
                    {
                        d.Remove(PlatformID);
                    }
                }
                return b;
            }

            /// <summary>
            /// The scenario and situation overrides below follow the same pattern with the
            /// best-practice permission attribute. Reads carry it plainly, and saves and deletes
            /// carry it with IsAdministratorBase set to Yes. The _ClassificationID parameters are
            /// tagged with CAttributePopulateParameter of the EditorGroupClassificationID type.
            /// </summary>
            [CAttributeEditorPermissionBestPractice947]
            public override CEEditorScenarioCategorys EditorScenarioCategoryGetByForeignKey(int _EditorGroupID = 0, int? ReferenceComponentID = 0, enColEditorScenarioCategory SortColumn = enColEditorScenarioCategory.NIL, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
            {
                return base.EditorScenarioCategoryGetByForeignKey(_EditorGroupID, ReferenceComponentID, SortColumn, SortAscending, PageSize, PageNum);
            }
            [CAttributeEditorPermissionBestPractice947]
            public override CEEditorScenarioSections EditorScenarioSectionGetByForeignKey(int _EditorGroupID = 0, int IsEditable = -1, enColEditorScenarioSection SortColumn = enColEditorScenarioSection.NIL, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
            {
                return base.EditorScenarioSectionGetByForeignKey(_EditorGroupID, IsEditable, SortColumn, SortAscending, PageSize, PageNum);
            }
            [CAttributeEditorPermissionBestPractice947]
            public override CEEditorScenarioGroups EditorScenarioGroupGetByForeignKey(int _EditorGroupID = 0, int? CategoryID = 0, enColEditorScenarioGroup SortColumn = enColEditorScenarioGroup.NIL, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
            {
                return base.EditorScenarioGroupGetByForeignKey(_EditorGroupID, CategoryID, SortColumn, SortAscending, PageSize, PageNum);
            }
            [CAttributeEditorPermissionBestPractice947]
            public override CEEditorScenarioGroupContents EditorScenarioGroupContentGetByForeignKey(int _EditorGroupID = 0, int ClassificationID = 0, int ScenarioGroupID = 0, enColEditorScenarioGroupContent SortColumn = enColEditorScenarioGroupContent.NIL, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
            {
                return base.EditorScenarioGroupContentGetByForeignKey(_EditorGroupID, ClassificationID, ScenarioGroupID, SortColumn, SortAscending, PageSize, PageNum);
            }
            [CAttributeEditorPermissionBestPractice947]
            public override CEEditorScenarioGroup EditorScenarioGroupGetByPrimaryKey(int _EditorGroupID = 0, int GroupID = 0, bool DeepLoad = false)
            {
                return base.EditorScenarioGroupGetByPrimaryKey(_EditorGroupID, GroupID, DeepLoad);
            }
            [CAttributeEditorPermissionBestPractice947(IsAdministratorBase = enCETriState.Yes)]
            public override CEEditorScenarioGroupContent EditorScenarioGroupContentSave(int _EditorGroupID = 0, [CAttributePopulateParameter(ParamType = enCAttributeEditorComponentParamType.EditorGroupClassificationID)] int _ClassificationID = 0, String Item = null, bool DeepSave = false)
            {
                return base.EditorScenarioGroupContentSave(_EditorGroupID, _ClassificationID, Item, DeepSave);
            }
            [CAttributeEditorPermissionBestPractice947(IsAdministratorBase = enCETriState.Yes)]
            public override CEEditorScenarioGroupSectionContent EditorScenarioGroupSectionContentSave(int _EditorGroupID = 0, [CAttributePopulateParameter(ParamType = enCAttributeEditorComponentParamType.EditorGroupClassificationID)] int _ClassificationID = 0, String Item = null, bool DeepSave = false)
            {
                return base.EditorScenarioGroupSectionContentSave(_EditorGroupID, _ClassificationID, Item, DeepSave);
            }


            /// <summary>
            /// Any MethodEditorSituationRationaleList the caller set on LoadOption is overwritten.
            /// RegionID, IsPublicRegion and IsFilterPrimaryCountry are not passed to base directly.
            /// They reach the rationale query only through the argument stored here, which base
            /// hands to LoadEditorSituationRationaleList.
            /// </summary>
            [CAttributeEditorPermissionBestPractice947]
            [WebMethod(EnableSession = true)]
            public CEEditorSituations EditorSituationGetByForeignKey(int _EditorGroupID = 0, [CAttributePopulateParameter(ParamType = enCAttributeEditorComponentParamType.EditorGroupClassificationID)] int _ClassificationID = 0, int SituationID = 0, int RationaleID = 0, int PlatformID = 0, int ScenarioGroupID = 0, int RegionID = 0, int IsPublicRegion = -1, int IsFilterPrimaryCountry = -1, bool DeepLoad = false, enColEditorSituation SortColumn = enColEditorSituation.NIL, bool SortAscending = true, int PageSize = 0, int PageNum = 0, CEditorSituationLoadOption LoadOption = null)
            {
                if (LoadOption == null)
                {
                    LoadOption = new CEditorSituationLoadOption();
                }
                LoadOption.MethodEditorSituationRationaleList = new CMethodAction<CEEditorSituationRationales>()
                {
                    Method = LoadEditorSituationRationaleList,
                    Argument = new CMethodArgumentEditorSituationRationale()
                    {
                        FilterClassificationID = _ClassificationID,
                        FilterPlatformID = PlatformID,
                        RationaleID = RationaleID,
                        ScenarioGroupID = ScenarioGroupID,
                        FilterRegionID = RegionID,
                        FilterIsPublicRegion = IsPublicRegion,
                        FilterIsPrimaryCountry = IsFilterPrimaryCountry
                    }
                };
                CEEditorSituations l = base.EditorSituationGetByForeignKey(_EditorGroupID, _ClassificationID, SituationID, RationaleID, PlatformID, ScenarioGroupID, DeepLoad, SortColumn, SortAscending, PageSize, PageNum, LoadOption);

                // The extra country lookup runs only for a deep load that returned at least one
                // situation. All countries matching the filters are fetched in one call and
                // grouped by RationaleID instead of being queried per rationale.
                if (DeepLoad && l != null && l.Any())
                {
                    var rationaleCountries = CSCEditorRationaleCountry947.Instance().GetByForeignKey(RationaleID, 0, _ClassificationID, ScenarioGroupID, SituationID, enColEditorRationaleCountry947.NIL, true, 0, 0);
                    if (rationaleCountries == null)
                    {
                        rationaleCountries = new CEEditorRationaleCountry947s();
                    }
                    // Example: country rows with RationaleID 5, 5 and 9 give 5 mapped to two rows
                    // and 9 mapped to one row. A null service result is treated as no rows, so the
                    // dictionary is simply empty.
                    var rationaleIdDichtCountries = new Dictionary<int, CEEditorRationaleCountry947s>();
                    foreach (var item in rationaleCountries)
                    {
                        CEEditorRationaleCountry947s list = null;
                        if (rationaleIdDichtCountries.ContainsKey(item.RationaleID))
                        {
                            list = rationaleIdDichtCountries[item.RationaleID];
                        }
                        else
                        {
                            list = new CEEditorRationaleCountry947s();
                            rationaleIdDichtCountries.Add(item.RationaleID, list);
                        }
                        list.Add(item);
                    }

                    foreach (var item in l)
                    {
                        if (item.RationaleList != null)
                        {
                            foreach (var rat in item.RationaleList)
                            {
                                // A rationale with no grouped countries keeps its existing
                                // ExtDetail. One that has them gets a new detail object holding
                                // the shared list for its RationaleID. If the same RationaleID
                                // appears under several situations, they all reference the same
                                // list instance.
                                if (rationaleIdDichtCountries.ContainsKey(rat.RationaleID))
                                {
                                    var detail = new CRationaleExtDetail947()
                                    {
                                        RationaleCountries = rationaleIdDichtCountries[rat.RationaleID]
                                    };
                                    rat.ExtDetail = detail;
                                }
                            }
                        }
                    }
                }

                return l;
            }

            /// <summary>
            /// Callback stored in the load option above and invoked with the argument built there.
            /// An argument of any other type, or null, is replaced by a default one. A null service
            /// result becomes an empty list, so callers always get a list.
            /// </summary>
            protected CEEditorSituationRationales LoadEditorSituationRationaleList(object arg)
            {
                var methodArgument = arg as CMethodArgumentEditorSituationRationale;
                if (methodArgument == null)
                {
                    methodArgument = new CMethodArgumentEditorSituationRationale();
                }
                CEEditorSituationRationales lList = null;
                lList = CSCProject947.Instance().EditorSituationRationaleGetByForeignKey(methodArgument.SituationID, methodArgument.RationaleID, methodArgument.FilterClassificationID, methodArgument.ScenarioGroupID, methodArgument.FilterPlatformID, methodArgument.FilterRegionID, methodArgument.FilterIsPublicRegion, methodArgument.FilterIsPrimaryCountry, methodArgument.SortColumn, methodArgument.SortAscending, methodArgument.PageSize, methodArgument.PageNum);
                if (lList == null)
                {
                    lList = new CEEditorSituationRationales();
                }
                return lList;
            }


            [CAttributeEditorPermissionBestPractice947(IsAdministratorBase = enCETriState.Yes)]
            public override CEEditorSituation EditorSituationSave(int _EditorGroupID = 0, [CAttributePopulateParameter(ParamType = enCAttributeEditorComponentParamType.EditorGroupClassificationID)] int _ClassificationID = 0, String Item = null, bool DeepSave = false, bool IsSaveReferenceList = false)
            {
                return base.EditorSituationSave(_EditorGroupID, _ClassificationID, Item, DeepSave, IsSaveReferenceList);
            }
            [CAttributeEditorPermissionBestPractice947(IsAdministratorBase = enCETriState.Yes)]
            public override bool EditorSituationDelete(int _EditorGroupID = 0, [CAttributePopulateParameter(ParamType = enCAttributeEditorComponentParamType.EditorGroupClassificationID)] int _ClassificationID = 0, String Item = null, bool IsCascadeDeleteRationale = true)
            {
                return base.EditorSituationDelete(_EditorGroupID, _ClassificationID, Item, IsCascadeDeleteRationale);
            }
            [CAttributeEditorPermissionBestPractice947(IsAdministratorBase = enCETriState.Yes)]
            public override CEEditorSituationRationale EditorSituationRationaleSave(int _EditorGroupID = 0, [CAttributePopulateParameter(ParamType = enCAttributeEditorComponentParamType.EditorGroupClassificationID)] int _ClassificationID = 0, String Item = null, bool DeepSave = false, bool IsSaveReferenceList = false)
            {
                return base.EditorSituationRationaleSave(_EditorGroupID, _ClassificationID, Item, DeepSave, IsSaveReferenceList);
            }
            [CAttributeEditorPermissionBestPractice947(IsAdministratorBase = enCETriState.Yes)]
            public override bool EditorSituationRationaleDelete(int _EditorGroupID = 0, [CAttributePopulateParameter(ParamType = enCAttributeEditorComponentParamType.EditorGroupClassificationID)] int _ClassificationID = 0, String Item = null)
            {
                return base.EditorSituationRationaleDelete(_EditorGroupID, _ClassificationID, Item);
            }


            /// <summary>
            /// The 947 exporter class name is used only when base returns null. Any other base
            /// value, including an empty string, is kept.
            /// </summary>
            protected override String DynamicExportHandlerClassName(CEUserContentExport item, String action, String arguments)
            {
                var handlerClassName = base.DynamicExportHandlerClassName(item, action, arguments);
                if (handlerClassName == null)
                {
                    handlerClassName = "Exporter.Project947.CProjectExportHandler947";
                }
                return handlerClassName;
            }
            protected override string DynamicExportDefaultFontType
            {
                get
                {
                    return "Arial";
                }
            }

            /// <summary>
            /// The list is read from the entity-list cache and fetched from the service only on a
            /// miss. A null service result is cached as an empty list, so an empty table is not
            /// queried again until the cache entry is dropped.
            /// </summary>
            public CEPatientPopulationType947s PatientPopulationTypes
            {
                get
                {
                    var groups = CCacheManager.GetCacheItemEntityList<CEPatientPopulationType947s>();
                    if (groups == null)
                    {
                        groups = Service.Client.CSCPatientPopulationType947.Instance().GetByForeignKey(enColPatientPopulationType947.NIL, true, 0, 0);
                        if (groups == null)
                            groups = new CEPatientPopulationType947s();
                        CCacheManager.SetAbsoluteCacheItemEntityList<CEPatientPopulationType947s>(groups);
                    }
                    return groups;
                }
            }

            /// <summary>
            /// The base resource is serialized to JSON and deserialized as CRepositoryResource947,
            /// so the returned object is the 947 type, filled from whatever properties survive that
            /// round trip.
            /// </summary>
            public override CERepositoryResource RepositoryResourceGetByPrimaryKey(int ResourceID, bool DeepLoad = false)
            {
                var res = base.RepositoryResourceGetByPrimaryKey(ResourceID, DeepLoad);

                var repo = res != null ? DeserializeParam<Project947.Business.Entities.CRepositoryResource947>(SerializeJSON(res)) : null;

                // Detail lists load only for a deep load of a nonzero ID that was found. Each list
                // that comes back null is replaced with an empty one, so callers can iterate all
                // six without null checks.
                if (DeepLoad && ResourceID != 0 && repo != null)
                {
                    repo.Detail = Service.Client.CSCRepositoryResourceDetail947.Instance().GetByPrimaryKey(ResourceID, true);
                    repo.ResourceCountries = Service.Client.CSCRepositoryResourceCountry947.Instance().GetByForeignKey(ResourceID, 0, enColRepositoryResourceCountry947.NIL, true, 0, 0);
                    repo.ResourceDesignTypes = Service.Client.CSCRepositoryResourceDesignType947.Instance().GetByForeignKey(ResourceID, 0, enColRepositoryResourceDesignType947.NIL, true, 0, 0);
                    repo.ResourcePatientPopulationTypes = Service.Client.CSCRepositoryResourcePatientPopulationType947.Instance().GetByForeignKey(ResourceID, 0, enColRepositoryResourcePatientPopulationType947.NIL, true, 0, 0);
                    repo.ResourceStudyTypes = Service.Client.CSCRepositoryResourceStudyType947.Instance().GetByForeignKey(ResourceID, 0, enColRepositoryResourceStudyType947.NIL, true, 0, 0);
                    repo.ResourcePublicationTypes = Service.Client.CSCRepositoryResourcePublicationType947.Instance().GetByForeignKey(ResourceID, 0, enColRepositoryResourcePublicationType947.NIL, true, 0, 0);
                    if (repo.Detail == null) { repo.Detail = new CERepositoryResourceDetail947(); }
                    if (repo.ResourceCountries == null) { repo.ResourceCountries = new CERepositoryResourceCountry947s(); }
                    if (repo.ResourceDesignTypes == null) { repo.ResourceDesignTypes = new CERepositoryResourceDesignType947s(); }
                    if (repo.ResourcePatientPopulationTypes == null) { repo.ResourcePatientPopulationTypes = new CERepositoryResourcePatientPopulationType947s(); }
                    if (repo.ResourceStudyTypes == null) { repo.ResourceStudyTypes = new CERepositoryResourceStudyType947s(); }
                    if (repo.ResourcePublicationTypes == null) { repo.ResourcePublicationTypes = new CERepositoryResourcePublicationType947s(); }
                }

                // A missing resource yields a new empty CRepositoryResource947 instead of null.
                // PopulatePropertyStr runs on every path, including that empty one.
                if (repo == null) { repo = new CRepositoryResource947(); }
                repo.PopulatePropertyStr();
                return repo;
            }

            /// <summary>
            /// Does not call the base save. The JSON item is deserialized straight into the 947
            /// type, its file values are populated, and it is saved through the base service client
            /// with the "save" action. The deserialized object is what gets returned.
            /// </summary>
            public override CERepositoryResource RepositoryResourceSave(string Item, bool DeepSave = false)
            {
                var repo = DeserializeParam<Project947.Business.Entities.CRepositoryResource947>(Item);
                CBaseServiceEntity.PopulateFileEntityValues(repo);
                Base.Service.Client.CSCRepositoryResource.Instance().Save(CAppManager.AppSettings, repo, "save", DeepSave);
                return repo;
            }

            public override CFilterGroupDetails RepositoryFilterGroups()
            {
                var lst = base.RepositoryFilterGroups();

                //Demo mode
                var isDemoMode = ((CProjectHandler947)ProjectHandler).IsDemoMode;
                // In demo mode only the first group with EntityTypeID -2 is renamed; the loop
                // stops at the first match.
                if (isDemoMode)
                {
                    foreach (var item in lst)
                    {
                        if (item.EntityTypeID == -2)
                        {
                            item.Title = "Product";
                            break;
                        }
                    }
                }

                // The three groups are added whether or not demo mode is on. Their numbers 2, 4
                // and 6 are the same values RepositoryFilterGroupItemList switches on. Changing
                // one without the other leaves a group with no items of its own, handled by the
                // base default instead.
                lst.Add(new CFilterGroupDetail(2, FILTER_GROUP_PATIENT_POP, "Patient Population", "FilterGroupPatientPop"));
                lst.Add(new CFilterGroupDetail(4, FILTER_GROUP_PUBLICATION_DATE, "Publication Date", "FilterGroupPubDate"));
                lst.Add(new CFilterGroupDetail(6, FILTER_GROUP_COUNTRY, "Country", "FilterGroupCountry"));
                return lst;
            }


            /// <summary>
            /// Entity types 2, 4 and 6 get project lists built from cached or service data; every
            /// other type is left to base. Each project case turns a null service result into an
            /// empty list, so the returned list is never null for those cases.
            /// </summary>
            public override CFilterGroupItems RepositoryFilterGroupItemList(int EntityTypeID)
            {
                CFilterGroupItems lst = new CFilterGroupItems();
                switch (EntityTypeID)
                {
                    case 2:
                        // Uses the cached PatientPopulationTypes property, so this case only hits
                        // the service on a cache miss.
                        lst.AddRange(PatientPopulationTypes.Select(x => new CFilterGroupItem(x.Name, x.PatientPopulationTypeID)));
                        break;
                    case 4:
                        var publicationDateGroup = Service.Client.CSCProject947.Instance().RepositoryResourceFilterGroupItemList(FILTER_GROUP_PUBLICATION_DATE);
                        if (publicationDateGroup == null)
                            publicationDateGroup = new CFilterGroupItem947s();
                        lst.AddRange(publicationDateGroup.Select(x => new CFilterGroupItem(x.Text, x.Value)));
                        break;
                    case 6:
                        // Countries use the same cache-then-service pattern as
                        // PatientPopulationTypes, including caching an empty list when the service
                        // returns null.
                        var countries = CCacheManager.GetCacheItemEntityList<CECountry947s>();
                        if (countries == null)
                        {
                            countries = Service.Client.CSCCountry947.Instance().GetByForeignKey(0, null, null, -1, -1, -1, -1, -1, -1, -1, 0, -1, -1, -1, 0, -1, -1, enColCountry947.NIL, true, 0, 0);
                            if (countries == null)
                                countries = new CECountry947s();
                            CCacheManager.SetAbsoluteCacheItemEntityList<CECountry947s>(countries);
                        }
                        lst.AddRange(countries.Select(x => new CFilterGroupItem(x.Name, x.CountryID)));
                       
                        break;
                    default:
                        lst = base.RepositoryFilterGroupItemList(EntityTypeID);
                        break;
                }
                return lst;
            }

            /// <summary>
            /// The fixed IDs below are read by the base controller. KOL_ManagerComponentID,
            /// RepositoryComponentKeyOpinionLeaderID and the "kol_documents" key in
            /// GetComponentID_FromKey all return 10, so they have to change together.
            /// </summary>
            public override int RepositoryDefaultCategoryID()
            {
                return 1;
            }

            public override int RepositoryDefaultSearchCategoryID()
            {
                return 1000;
            }

            public override int RepositoryDefaultDossierSearchCategoryID()
            {
                return 1002;
            }

            public override int RepositoryDefaultListViewDocumentTypeID()
            {
                return 1;
            }

            public override int RepositoryPlatformFieldID()
            {
                return 24;
            }
            public override int KOL_ManagerComponentID()
            {
                return 10;
            }
            public override int RepositoryComponentLibraryID()
            {
                return 9;
            }
            public override int MiscellaneousClassificationID()
            {
                return 4;
            }
            public override int MiscellaneousPlatformID()
            {
                return 8;
            }

            public override int RepositoryComponentKeyOpinionLeaderID()
            {
                return 10;
            }

            /// <summary>
            /// Returns the 947 type, so instances the base creates match the type used by the load
            /// and save overrides above.
            /// </summary>
            protected override Base.Business.Entities.CERepositoryResource RepositoryResourceNewInstance()
            {
                return new CRepositoryResource947();
            }

            /// <summary>
            /// Maps the four project keys to fixed component IDs. Any other key, including null, is
            /// resolved by base.
            /// </summary>
            protected override int GetComponentID_FromKey(string key)
            {
                switch (key)
                {
                    case "kol_documents":
                        return 10;
                    case "value_message_statement":
                        return 1;
                    case "tool_resource":
                        return 7;
                    case "stakeholder_file":
                        return 8;
                    default:
                        return base.GetComponentID_FromKey(key);
                }
            }



            #region KOL Public

            /// <summary>
            /// Three key and title pairs, returned in the order shown.
            /// </summary>
            public override object KOL_ContextGroups()
            {
                return new List<object>()
                {
                    new gi<string, string>("kol", "KOL"),
                    new gi<string, string>("events_activites", "Events and Activities"),
                    new gi<string, string>("goals", "Metrics"),
                };
            }

            /// <summary>
            /// Comments, ratings and Excel export are all reported as unavailable for KOL.
            /// </summary>
            public override bool KOL_HasCommentsFeature()
            {
                return false;
            }

            public override bool KOL_HasRatingsFeature()
            {
                return false;
            }

            public override bool KOL_HasExportExcelFeature()
            {
                return false;
            }




            /// <summary>
            /// Of the extended filters, only "CanAdmin" is read. It defaults to -1 when absent and
            /// is passed to the service along with the other arguments in their given order. A null
            /// service result becomes an empty list.
            /// </summary>
            [WebMethod(EnableSession = true)]
            public override CEntitySummaryBases KOL_EntitySummaryView(String ViewType, int FilterID = 0, String FilterType = null, String Search = null, String FilterGroupValue = null, String FilterValue = null, CExtendedFilterLookup ExtendedFilters = null, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
            {
                CEntitySummaryBases lResourceList = null;
                if (ExtendedFilters == null)
                    ExtendedFilters = new Controller.CExtendedFilterLookup();

                var canAdmin = ExtendedFilters.GetValue<int>("CanAdmin", -1);
                lResourceList = CSCProject947.Instance().KOL_SummaryView(ViewType, FilterID, FilterType, Search, FilterGroupValue, FilterValue, canAdmin, SortAscending, PageSize, PageNum);

                if (lResourceList == null) { lResourceList = new CEntitySummaryBases(); }
                return lResourceList;
            }


            /// <summary>
            /// FilterStrID is passed to the service after Search, not in its own parameter
            /// position. A null result becomes an empty 947 calendar summary list.
            /// </summary>
            [WebMethod(EnableSession = true)]
            public override IEntityList KOL_CalendarView(String ViewType = null, string FilterStrID = null, int FilterID = 0, string FilterType = null, String Search = null, int FilterYear = 0)
            {
                IEntityList lResourceList = null;
                lResourceList = CSCProject947.Instance().KOL_CalendarView(ViewType, FilterID, FilterType, Search, FilterStrID, FilterYear);
                if (lResourceList == null) { lResourceList = new CEntityCalendarSummary947s(); }
                return lResourceList;
            }

            #endregion


        }
    }
