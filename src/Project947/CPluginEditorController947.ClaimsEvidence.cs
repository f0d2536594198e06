/*
 * Project 947 specialization of the plugin editor controller, serving claims and clinical studies
 * (evidence) to the editor. Claim reads wrap the base results and add project detail and country
 * data. Claim and study list queries turn loose filter input (a dictionary or an extended filter
 * lookup) into typed arguments, including a country filter where "_global" selects global rows.
 * StudyRenderOptionsListView builds and caches the list view columns and points the list at
 * StudyGetByForeignKeyV2, which reads the integer sort column as an enSortColumnCEStudy947 value.
 * Export template paths switch to demo files when the project handler is in demo mode.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Web;
using System.Web.Services;
using System.Xml.Serialization;
using Welravia.Library.Utils;
using Controller;
using Project10.Business.Entities;
using Project947.Business.Entities;
using Project947.Service.Client;
using Project993.Service.Client;
using Base.Business.Entities;
using Base.Service.Client;
using WebApplication;
using Welravia.Web.Utils;

namespace Project947
{
    public partial class CPluginEditorController947 : CPluginEditorController
    {
        #region Constants

        /// <summary>
        /// Filter group keys. FILTER_GROUP_COUNTRY is the key ClaimGetByForeignKey reads from its
        /// Filters dictionary, and it also names the country column's filter group in
        /// StudyRenderOptionsListView.
        /// </summary>
        public const string FILTER_GROUP_PUBLICATION_DATE = "publication_date";
        public const string FILTER_GROUP_COUNTRY = "country";
        public const string FILTER_GROUP_PATIENT_POP = "patient_population";

        #endregion
        #region Public constructor(s).

        public CPluginEditorController947() {
        }

        #endregion
        #region Public Properties

        /// <summary>
        /// Casts the inherited handler to the project type. If ProjectHandler is not a
        /// CProjectHandler947, reading this throws InvalidCastException.
        /// </summary>
        public CProjectHandler947 TypedProjectHandler { get { return (CProjectHandler947)ProjectHandler; } }
        protected override string DynamicExportTemplateFilePath
        {
            get
            {
                // Resolves under the project's "Template" folder. In demo mode it takes the
                // "_demo" variant of the export template.
                return Path.Combine(CAppManager.ProjectFilePathBase, "Template", TypedProjectHandler.IsDemoMode ? "TemplateHtmlExport_demo.pptx" : "TemplateHtmlExport.pptx");
            }
        }
        protected override string DynamicExportDividerTemplateFilePath
        {
            get
            {
                // Same demo switch as the export template, applied to the divider template.
                return Path.Combine(CAppManager.ProjectFilePathBase, "Template", TypedProjectHandler.IsDemoMode ? "TemplateHtmlExportDivider_demo.pptx" : "TemplateHtmlExportDivider.pptx");
            }
        }
        #endregion
        #region CPluginEditorController Overrides

        public override List<int> ComponentListMergePermission()
        {
            // Extends the base merge permission list with component list ID 4. A null base result
            // is replaced by an empty list so the add cannot fail, so the result is never null.
            List<int> lColListMerge = base.ComponentListMergePermission(); // Call base function first

            if ( lColListMerge == null)
            { lColListMerge = new List<int>(); }
            lColListMerge.Add(4);

            return lColListMerge;
        }

        #region Classification Layout Content



        /// <summary>
        /// Delegates unchanged to the base save. What this override adds is the permission
        /// attribute on it, covering component lists 5 and 6 with administrator access.
        /// </summary>
        [CAttributeEditorPermissionBase947(IsContextComponentAccess = true, ComponentListID = new[] { 5, 6 }, IsAdministratorBase = enCETriState.True)]
        public override CEClassificationLayoutContents ClassificationLayoutContentSaveAll(int _EditorGroupID = 0, [CAttributePopulateParameter(ParamType = enCAttributeEditorComponentParamType.EditorGroupClassificationID)] int _ClassificationID = 0, [CAttributePopulateParameter(ParamType = enCAttributeEditorComponentParamType.EditorGroupComponentID)] int _ComponentID = 0, string List = null, bool DeepSave = false)
        {
            return base.ClassificationLayoutContentSaveAll(_EditorGroupID, _ClassificationID, _ComponentID, List, DeepSave);
        }

        #endregion


            #region Claims

        [CAttributeEditorPermissionDossier947()] // CUSTOM
        public override CEClaim ClaimGetByPrimaryKey(int _EditorGroupID = 0, int ClaimID = 0, bool DeepLoad = false)
        {
            // Converts the base CEClaim into the project CClaim947 type so the project-only Detail
            // and ClaimCountries members can be filled.
            CClaim947 result = SerializationChangeType<CEClaim, CClaim947>(base.ClaimGetByPrimaryKey(_EditorGroupID, ClaimID, DeepLoad));

            // A missing claim yields an empty CClaim947 rather than null, so callers always get an
            // object back.
            if (result == null)
            { result = new CClaim947(); }

            // Add the deep load portion for Demo customizations. Currently the Detail portion is not yet loaded
            if (DeepLoad && ClaimID != 0)
            {
                // Deep load is skipped for ClaimID 0, where no detail or country rows could match.
                // Countries come back sorted by CountryStr. Both results are replaced by empty
                // objects when null, so Detail and ClaimCountries can be dereferenced after a deep
                // load.
                result.Detail = CSCClaimDetail947.Instance().GetByPrimaryKey(ClaimID);
                result.ClaimCountries = CSCClaimCountry947.Instance().GetByForeignKey(ClaimID, SortColumn: enColClaimCountry947.CountryStr);

                // Check for a null result for the deep load
                if (result.Detail == null)
                { result.Detail = new CEClaimDetail947(); }

                // Check for a null result for the deep load
                if (result.ClaimCountries == null)
                { result.ClaimCountries = new CEClaimCountry947s(); }
            }

            return result;
        }

        /// <summary>
        /// Reads claims through the project service rather than the base. The country filter is
        /// mapped onto two arguments: a country ID and a global flag (-1 means unset).
        /// </summary>
        [CAttributeEditorPermissionDossier947()]
        public override CEClaims ClaimGetByForeignKey(int ClaimTypeID = 0, int BadgeID = 0, int ValueMessageID = 0, int StatementID = 0, int _EditorGroupID = 0, [CAttributePopulateParameter(ComponentID = 1, ParamType = enCAttributeEditorComponentParamType.CanAdmin)] bool? CanAdmin = null,
            Dictionary<string, string[]> Filters = null,
            enColClaim SortColumn = enColClaim.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            CEClaims result = null;
            enCETriState CanAdminTriState = enCETriState.None;

            // The nullable CanAdmin is folded into a tri-state before it is passed on as an int.
            // Null leaves it at None.
            if (CanAdmin != null && CanAdmin.HasValue)
            {
                CanAdminTriState = CanAdmin.Value ? CanAdminTriState : enCETriState.True;
            }
            
            // Get the selected country if present for the filtering
            int SelectedCountryID = 0;
            int IsGlobal = -1;
            string SelectedCountry = null;
            // Only the first value under the "country" key is used. For example, ["_global", "12"]
            // acts as "_global" alone.
            if (Filters != null && Filters.ContainsKey(CPluginEditorController947.FILTER_GROUP_COUNTRY))
            {
                string[] FilterValues = Filters[CPluginEditorController947.FILTER_GROUP_COUNTRY];
                if (FilterValues != null && FilterValues.Any())
                {
                    SelectedCountry = FilterValues.First();
                }
            }

            // Split between global claims and un-mapped claims
            SelectedCountry = Welravia.Library.Utils.CLibraryUtils.ForceString(SelectedCountry);
            // Case-insensitive, so "_GLOBAL" also counts. "_global" gives IsGlobal 1 and leaves
            // SelectedCountryID at 0. Any other value is parsed as an ID: "12" gives 12 with
            // IsGlobal -1, and a non-numeric value falls back to 0.
            if (SelectedCountry.Equals("_global", StringComparison.InvariantCultureIgnoreCase))
            {
                IsGlobal = 1;
            }
            else
            {

                SelectedCountryID = CLibraryUtils.ForceInt(SelectedCountry, 0);
            }
            // A null service result is replaced by an empty CEClaims so the web method never
            // returns null.
            result = CSCProject947.Instance().ClaimGetByForeignKey(ClaimTypeID, BadgeID, ValueMessageID, StatementID, _EditorGroupID, (int)CanAdminTriState, SelectedCountryID, IsGlobal, SortColumn, SortAscending, PageSize, PageNum);

            // Check for the null if a null gets returned
            if (result == null)
            { result = new CEClaims(); }

            return result;
        }

        /// <summary>
        /// Deserializes the posted JSON as the project CClaim947 rather than the base type, so
        /// project members travel into the save. It then saves through the claim service with the
        /// "save" action.
        /// </summary>
        [CAttributeEditorPermissionDossier947(IsAdministratorBase = enCETriState.True)]
        public override CEClaim ClaimSave(int _EditorGroupID = 0, string Item = null, bool DeepSave = false)
        {
            CClaim947 lPublicationEntity = DeserializeParam<CClaim947>(Item);
            return CSCClaim.Instance().Save(CAppManager.AppSettings, lPublicationEntity, "save", DeepSave);
        }

        /// <summary>
        /// Delegates to the base delete. The override adds the administrator-only permission
        /// attribute.
        /// </summary>
        [CAttributeEditorPermissionDossier947(IsAdministratorBase = enCETriState.True)]
        public override bool ClaimDelete(int _EditorGroupID = 0, string Item = null)
        {
            return base.ClaimDelete(_EditorGroupID, Item);
        }

        /// <summary>
        /// This is add the country to the dossier edit fields
        /// </summary>
        /// <returns></returns>
        public override List<object> DossierClaimEditFields()
        {
            // Appends a Country field bound to the ClaimCountries property path, so the dossier
            // editor shows the same country data ClaimGetByPrimaryKey loads on deep load.
            List<object> myFieldList = base.DossierClaimEditFields();
            myFieldList.Add(new { Label = "Country:", Field = CLibraryUtils.GetPropertyPath<CClaim947>(o => o.ClaimCountries) });
            return myFieldList;
        }

        #endregion

        #region Evidence

        /// <summary>
        /// Older study list method. It passes the filters straight to the project service.
        /// </summary>
        [WebMethod(true)]
        [CAttributeEditorPermissionEvidenceRoadmap947()]
        public CStudy947s StudyGetByForeignKey(int _EditorGroupID = 0, int ClassificationID = 0, int ComponentID = 0,
                int FilterPlatformID = 0,
                int IsCompleted = -1, int RegionID = 0, int IsPublicRegion = -1, int IsFilterPrimaryCountry = -1,
                enColStudy947 SortColumn = enColStudy947.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            CStudy947s lStudies;
            // IsCompleted works with an end date. At -1 the SQL default date is sent. Any other
            // value sends today's date (time stripped) alongside IsCompleted.
            DateTime lFilterDateEnd = CBaseServiceEntity.SQL_FILTER_DEFAULT_DATE;

            // Default to all studies, including non completed studies.
            if (IsCompleted != -1)
            {
                lFilterDateEnd = DateTime.Now.Date;
            }

            lStudies = CSCProject947.Instance().StudyGetByForeignKey(FilterPlatformID, IsCompleted, lFilterDateEnd, RegionID, IsPublicRegion, IsFilterPrimaryCountry, SortColumn, SortAscending, PageSize, PageNum);

            // A null service result becomes an empty list.
            if (lStudies == null)
            {
                lStudies = new CStudy947s();
            }

            return lStudies;
        }

        [CAttributeClassificationComponentUserAccess(enCAttributeActionType.LoadList)]
        [WebMethod(EnableSession = true)]
        public IEntityList StudyGetByForeignKeyV2(int ClassificationID, int ComponentID, CExtendedFilterLookup ExtendedFilters = null, int SortColumn = 0, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            // A null lookup is replaced by an empty one, so every GetValue below returns its
            // default.
            if (ExtendedFilters == null) { ExtendedFilters = new CExtendedFilterLookup(); }
            CEStudy947s results = null;

            // Defaults follow the service's conventions: 0 means no ID filter and -1 means the
            // flag is unset. CanAdmin defaults to 0.
            int FilterPlatformID = ExtendedFilters.GetValue<int>("PlatformID", 0);
            int RegionID = 0;
            int IsPublicRegion = ExtendedFilters.GetValue<int>("IsPublicRegion", -1);
            int IsFilterPrimaryCountry = ExtendedFilters.GetValue<int>("IsFilterPrimaryCountry", -1);
            int CanAdmin = ExtendedFilters.GetValue<int>("CanAdmin", 0);
            int EvidenceMilestoneProgressID = 0;
            string SelectedCountry = ExtendedFilters.GetValue<string>("CountryID", "");
            int SelectedCountryID = 0;
            int IsGlobal = -1;
            string Search = null;
            // The raw "FilterID" value is passed through to the service as a filter JSON string.
            string ExtendedFilterJSON = ExtendedFilters.GetValue<string>("FilterID", null);

            // Determine the Level1Geography Filter
            RegionID = ExtendedFilters.GetValue<int>("RegionID", RegionID);

            // Determine the EvidenceMilestoneProgress Filter
            EvidenceMilestoneProgressID = ExtendedFilters.GetValue<int>("EvidenceMilestoneProgressID", EvidenceMilestoneProgressID);

            // Split between global studies and un-mapped studies
            if (SelectedCountry == "_global")
            {
                // Unlike the claim filter, this compare is exact and case-sensitive. Any other
                // value is parsed as a country ID, keeping 0 when it is empty or not numeric.
                IsGlobal = 1;
            }
            else
            {

                SelectedCountryID = CLibraryUtils.ForceInt(SelectedCountry, SelectedCountryID);
            }

            // Determine Search
            Search = ExtendedFilters.GetValue<string>("Search", Search);

            // The integer SortColumn goes through its string form into enSortColumnCEStudy947,
            // with None as the fallback. This matches the SortColumnType that
            // StudyRenderOptionsListView advertises for this list action.
            results = CSCProject947.Instance().StudyGetByForeignKeyV2(FilterPlatformID, RegionID, IsPublicRegion, IsFilterPrimaryCountry, EvidenceMilestoneProgressID, SelectedCountryID, IsGlobal, Search, ExtendedFilterJSON, ClassificationID, ComponentID, CanAdmin,
                CUtils.ForceValidEnumValue( SortColumn.ToString(), enSortColumnCEStudy947.None),
                SortAscending, PageSize, PageNum);

            // Check for null
            if (results == null)
            { results = new CEStudy947s(); }

            return results;
        }

        [CAttributeClassificationComponentUserAccess(enCAttributeActionType.LoadList)]
        [WebMethod(EnableSession = true)]
        public override CStudyGroupSummaryBases StudyHomeViewGroupSummaries(int ClassificationID = 0, int ComponentID = 0, CExtendedFilterLookup ExtendedFilters = null)
        {
            // Reads the same filter keys with the same defaults as StudyGetByForeignKeyV2, but
            // with no country or milestone filter. The service result is returned as-is.
            if (ExtendedFilters == null) { ExtendedFilters = new CExtendedFilterLookup(); }

            string Search = ExtendedFilters.GetValue<string>("Search", null);
            int FilterPlatformID = ExtendedFilters.GetValue<int>("PlatformID", 0);
            int RegionID = ExtendedFilters.GetValue<int>("RegionID", 0); //value must be an integer value internally
            int IsPublicRegion = ExtendedFilters.GetValue<int>("IsPublicRegion", -1);
            int IsFilterPrimaryCountry = ExtendedFilters.GetValue<int>("IsFilterPrimaryCountry", -1);
            int CanAdmin = ExtendedFilters.GetValue<int>("CanAdmin", 0);

            return  CSCProject947.Instance().StudyGroupSummaries(Search, FilterPlatformID, RegionID, IsPublicRegion, IsFilterPrimaryCountry, ClassificationID, ComponentID, CanAdmin);
        }

        [CAttributeClassificationComponentUserAccess(enCAttributeActionType.LoadList)]
        [WebMethod(EnableSession = true)]
        public override IEntityList StudyHomeViewGroupDetailList(int GroupID, int ClassificationID = 0, int ComponentID = 0, CExtendedFilterLookup ExtendedFilters = null, int SortColumn = 0, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            // Detail rows for one group of the home view, using the same filters as
            // StudyHomeViewGroupSummaries plus sorting and paging.
            if (ExtendedFilters == null) { ExtendedFilters = new CExtendedFilterLookup(); }
            CStudyGroupSummaryDetailBases results = null;

            string Search = ExtendedFilters.GetValue<string>("Search", null);
            int FilterPlatformID = ExtendedFilters.GetValue<int>("PlatformID", 0);
            int RegionID = ExtendedFilters.GetValue<int>("RegionID", 0); //value must be an integer value internally
            int IsPublicRegion = ExtendedFilters.GetValue<int>("IsPublicRegion", -1);
            int IsFilterPrimaryCountry = ExtendedFilters.GetValue<int>("IsFilterPrimaryCountry", -1);
            int CanAdmin = ExtendedFilters.GetValue<int>("CanAdmin", 0);

            // Sort column conversion matches StudyGetByForeignKeyV2. A null result becomes an
            // empty list.
            results =  CSCProject947.Instance().StudyGroupSummaryDetails(GroupID, Search, FilterPlatformID, RegionID, IsPublicRegion, IsFilterPrimaryCountry, ClassificationID, ComponentID, CanAdmin, CUtils.ForceValidEnumValue<enSortColumnCEStudy947>(SortColumn.ToString(), enSortColumnCEStudy947.None), SortAscending, PageSize, PageNum);

            // Check for null
            if (results == null)
            { results = new CStudyGroupSummaryDetailBases(); }

            return results;
        }

        /// <summary>
        /// This does include the additional members
        /// </summary>
        /// <returns></returns>
        public override object StudyRenderOptionsListView()
        {
            // Check for the already specified list
            List<object> lFieldList = CCacheManager.GetCacheItem("StudyRenderOptionsListView_ListViewColumns") as List<object>;

            // Check if the list is null
            if (lFieldList == null)
            {
                // Get the Meta data properties
                CPropertyDetails StudyProperties = ((CProjectHandler947)CAppManager.ProjectHandler).GetEntityMetadata(CPluginEditorController.LIST_ITEM_HOME_CLINICAL_STUDY, CSCStudy.ROLE_NAME_EDITOR_STUDY);

                // Built only when the cache misses. The list is then stored under a fixed key, so
                // later calls reuse it, and metadata changes appear only after that cache item is
                // gone.
                lFieldList = new List<object>();

                // This is for the Study Detail
                addStudyListViewProperty(ref lFieldList, StudyProperties, o => o.Name, onFormat: mAddListDetailLink);
                // Country column: it displays StudyCountriesStr and sorts and filters on each
                // country's Country value, within the filter group parsed from
                // FILTER_GROUP_COUNTRY.
                addStudyListViewProperty(ref lFieldList, StudyProperties, o => o.StudyCountries, x => x.StudyCountriesStr, onFormat:mFormatMultiFieldGroupingSortFiltering(CUtils.ForceValidEnumValue<enColStudyCountry947>(CPluginEditorController947.FILTER_GROUP_COUNTRY), mPropertyExpression: x => x.StudyCountriesStr, mSortFilterProperty: x => x.Country));
                // Milestone and author columns read from Detail but display their preformatted
                // string members.
                addStudyListViewProperty(ref lFieldList, StudyProperties, o => o.Detail.EvidenceMilestoneProgressID, x => x.EvidenceMilestoneProgressStr );
                addStudyListViewProperty(ref lFieldList, StudyProperties, o => o.Detail.AuthorInvestigatorLastName, x => x.AuthorInvestigatorLastNameStr);

                // Set the last modified fields
                addStudyListViewProperty(ref lFieldList, StudyProperties, o => o.DateAdded, onFormat: mSortFilteringDataType(enCDataFormat.Date));
                // Date columns get date formatting for sorting and filtering.
                addStudyListViewProperty(ref lFieldList, StudyProperties, o => o.DateModified, onFormat: mSortFilteringDataType(enCDataFormat.Date));

                CCacheManager.SetAbsoluteCacheItem("StudyRenderOptionsListView_ListViewColumns", lFieldList);
            }
            // Set the data source for the list view
            return new { ListAction = "StudyGetByForeignKeyV2", SortColumnType = typeof(enSortColumnCEStudy947).Name, SortColumnDefault = enSortColumnCEStudy947.None.ToString(), Columns = lFieldList };
        }

        #endregion

        #endregion
    }
}
