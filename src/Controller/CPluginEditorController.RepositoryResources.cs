/*
 * Serves the repository resource web methods: reading, saving, deleting, favouriting and searching
 * resources, and above all building a paged resource list. The list method builds a dynamic SQL
 * query. addFieldToQuery turns each field of the user's view into SELECT, JOIN and search
 * fragments in shared string builders and dictionaries. Filter, sort and parameter tokens are then
 * gathered in one NameValueCollection and handed with the csp_RepositoryResource.sql template to
 * ExecuteTemplateSQL. Database column names and template files are read once and kept in the
 * absolute cache. The view is stored in m_contextRepositoryUserView before the query runs.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;
using System.Web;
using System.Web.Services;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Collections.Generic;
using Welravia.Library.Attributes;
using Welravia.Library.Security;
using Welravia.Library.Utils;
using Welravia.Web.Base;
using Welravia.Web.UI;
using Welravia.Web.Utils;
using System.Web.Security;
using WebApplication.Base;

using Welravia.Library.Security.AuthorizationManagerEnum;
using Welravia.Web.Base.Session;

using Dym = Welravia.Library;
using Base.Business.Entities;
using Base.Business.Entities.Generated;
using Base.Service.Client;

using Project895.Service.Client;
using Project922.Service.Client;
using Project932.Service.Client;
using Project947.Service.Client;
using Project948.Service.Client;
using Project969.Service.Client;
using Project984.Service.Client;
using Project993.Service.Client;
using Project1010.Service.Client;
using Project1010.Business.Service;
using Project1024.Service.Client;
using Project1047.Service.Client;
using Project10.Service.Client;
using Project10.Business.Entities;
/// <summary>
///Controller - CPluginEditorController
/// </summary>
namespace Controller
{
    public partial class CPluginEditorController : CControllerBase
    {
        /// <summary>
        /// Adds one field to the query being built and does nothing for a null field. joinTables
        /// and tableNo are shared across calls, so each distinct FromSQL text gets one alias. For
        /// example, the first field with FromSQL X gets JOIN_TBL_1 and tableNo becomes 2, and a
        /// later field with the same X reuses JOIN_TBL_1. sortField is set by reference the first
        /// time a field matches sortFieldID.
        /// </summary>
        private void addFieldToQuery(CERepositoryField field, ref int tableNo, int sortFieldID, ref CERepositoryField sortField, Dictionary<string, string> joinTables, Dictionary<int, string> lookupFieldTableAlias, StringBuilder sbSELECT, StringBuilder sbResultSELECT, bool hasSearch, StringBuilder sbWHERE) {
            if (field != null) {
                const string joinAliasFormat = "JOIN_TBL_{0}";

                string fromTableAlias = null;

                int fieldID = field.FieldID;

                bool fromAliasIsMain = false;

                if (CLibraryUtils.ForceString(field.FromSQL) != "") {
                    // Only the field that first brings in a FromSQL text is recorded in
                    // lookupFieldTableAlias; later fields sharing that join reuse the alias
                    // without being recorded.
                    if(!joinTables.ContainsKey(field.FromSQL)) {
                        // The main-table token is never added to joinTables, so it is never
                        // emitted as a JOIN, and every field using it comes back through this
                        // branch.
                        if (field.FromSQL == REPOSITORY_FIELD_TOKEN_MAIN_FROM_ALIAS) {
                            fromTableAlias = REPOSITORY_FIELD_TOKEN_MAIN_FROM_ALIAS;
                            fromAliasIsMain = true;
                        } else {
                            fromTableAlias = string.Format(joinAliasFormat, tableNo++);
                            joinTables.Add(field.FromSQL, fromTableAlias);
                        }

                        lookupFieldTableAlias[fieldID] = fromTableAlias;
                    } else {
                        fromTableAlias = joinTables[field.FromSQL];
                    }
                }

                if (CLibraryUtils.ForceString(field.ColumnSQL) != "") {
                    var columnText = (field.ColumnSQL);

                    // Columns of the main table are left out of both select lists, but they can
                    // still become the sort field and add a search clause.
                    if(!fromAliasIsMain) {
                        var columnAlias = getRepositoryFieldAlias(field);

                        // A scalar column is a whole SQL expression with an optional %%ALIAS%%
                        // placeholder, while a plain column name is prefixed with its table alias.
                        if (field.IsScalarColumn) {
                            if (!string.IsNullOrEmpty(fromTableAlias)) {
                                columnText = columnText.Replace("%%ALIAS%%", fromTableAlias);
                            }
                            sbSELECT.Append(string.Format(", {0} AS {1}", columnText, columnAlias));
                        } else {
                            sbSELECT.Append(string.Format(", {0}.{1} AS {2}", fromTableAlias, columnText, columnAlias));
                        }

                        // The outer result select reads the column back by its alias from the
                        // %%MAIN%% placeholder rather than repeating the expression.
                        sbResultSELECT.Append(string.Format(", %%MAIN%%.{0}", columnAlias));
                    }

                    // When the same field ID shows up twice, only the first match becomes the sort
                    // field.
                    if ((sortField == null) && (sortFieldID == fieldID)) {
                        sortField = field;
                    }

                    // Each clause begins with OR because the caller opens the WHERE group with (1
                    // = 0) when searching, so a row matches if any searchable column contains the
                    // term. When hasSearch is false, sbWHERE may be null.
                    if (hasSearch
                      && field.CanSearch
                    ) {
                        sbWHERE.AppendLine(string.Format("OR ({0} LIKE '%' + {1} + '%')", (field.IsScalarColumn ? columnText : fromTableAlias + "." + columnText), DYNAMIC_SQL_PARAM_NAME_SEARCH));
                    }
                }
            }
        }

        /// <summary>
        /// Finds the database column name from the CAttributeFieldSetting on the property picked by
        /// the lambda. The result is cached under the short type name plus property name. The
        /// property must carry the attribute, or fieldSetting is null and reading DBFieldName
        /// throws.
        /// </summary>
        protected string EntityPropertyDatabaseColumnName<T>(Expression<Func<T, object>> expression) {
            var cacheItemKey = string.Format("EntityPropertyDatabaseColumnName_{0}_{1}", typeof(T).Name, CUtils.GetPropertyName(expression));

            string columnName = CCacheManager.GetCacheItem(cacheItemKey) as string;

            if (columnName == null) {
                PropertyInfo info = CUtils.GetProperty(expression);
                var fieldSetting = (CAttributeFieldSetting)CUtils.GetAttributeForProperty(info, typeof(CAttributeFieldSetting));

                columnName = fieldSetting.DBFieldName;

                CCacheManager.SetAbsoluteCacheItem(cacheItemKey, columnName);
            }

            return columnName;
        }

        /// <summary>
        /// Builds an IN filter from integer IDs. For example, column main.X with list [3, 5] gives
        /// "main.X IN (3,5)". A null or empty list gives "(1 = 1)", so the filter then restricts
        /// nothing.
        /// </summary>
        private string convertListToSQL_FilterPortion(string column, List<int> list) {
            string returnText = null;

            if ((list != null) && list.Any()) {
                StringBuilder sb = new StringBuilder();
                sb.Append(string.Format("{0} IN (", column));

                for (int i = 0; i < list.Count; i++) {
                    if (i > 0) {
                        sb.Append(",");
                    }
                    sb.Append(string.Format("{0}", list[i]));
                }

                sb.Append(")");

                returnText = sb.ToString();
            } else {
                returnText = "(1 = 1)";
            }

            return returnText;
        }

        /// <summary>
        /// Gives each field a bracketed column alias, with any minus sign turned into an
        /// underscore. FieldID 12 gives [Field_12] and FieldID -3 gives [Field__3].
        /// </summary>
        private string getRepositoryFieldAlias(CERepositoryField field) {
            return string.Format("[Field_{0}]", field.FieldID).Replace("-", "_");
        }

        /// <summary>
        /// Reads a template from the ProjectSQL_Template folder under the project base path and
        /// caches it per file name. Read errors reach the caller, and later edits to the file are
        /// not seen while the cached text remains.
        /// </summary>
        protected string GetProjectTemplateSQL(string fileName) {
            var cacheItemKey = string.Format("ControllerTemplateProjectSQL_{0}", fileName);

            string templateText = CCacheManager.GetCacheItem(cacheItemKey) as string;

            if (templateText == null) {
                var fullPath = Path.Combine(CAppManager.ProjectFilePathBase, "ProjectSQL_Template", fileName);

                templateText = File.ReadAllText(fullPath);

                CCacheManager.SetAbsoluteCacheItem(cacheItemKey, templateText);
            }

            return templateText;
        }

        [WebMethod(EnableSession = true)]
        public virtual bool RepositoryResourceIsOwner(int ResourceID) {
            bool isOwner = false;

            // Returns false without calling the service when either the resource or the signed-in
            // user is zero.
            if ((ResourceID != 0) && (AuthUserID != 0)) {
                isOwner = CSCRepositoryResource.Instance().IsOwner(ResourceID);
            }

            return isOwner;
        }

        [WebMethod(EnableSession = true)]
        [CAttributeEditorComponentUserRole]
        public virtual CERepositoryResource RepositoryResourceGetByPrimaryKey(int ResourceID, bool DeepLoad = false) {
            // Never returns null: an ID of zero or a missing row gives a new empty entity, and
            // PopulatePropertyStr runs in both cases.
            CERepositoryResource result = null;
            if(ResourceID != 0 ) {
                result = CSCRepositoryResource.Instance().GetByPrimaryKey(ResourceID, DeepLoad);
            }
            if (result == null) {
                result = new CERepositoryResource();
            }
            result.PopulatePropertyStr();
            return result;
        }

        [WebMethod(EnableSession = true)]
        [CAttributeEditorComponentUserRole]
        public virtual object RepositoryResourceRenderCategoryConfig(int ResourceID) {
            CERepositoryResource resource = null;
            if (ResourceID != 0) {
                resource = CSCRepositoryResource.Instance().GetByPrimaryKey(ResourceID);
            }
            if(resource == null ) {
                resource = new CERepositoryResource();
            }

            // The category is looked up by the resource's document type, with zero used when the
            // type is null, and an empty category stands in if none is found.
            CERepositoryCategory category = RepositoryCategory(0, resource.DocumentTypeID ?? 0, true);
            if (category == null) {
                category = new CERepositoryCategory();
            }

            return new { CategoryID = category.CategoryID, Category = category, Resource = resource, IsAdd = (resource != null && resource.ResourceID == ResourceID) };
        }

        [WebMethod(EnableSession = true)]
        [CAttributeEditorComponentUserRole]
        [CAttributeControllerWebMethod(IsEmailExceptions = true)]
        public virtual CERepositoryResources RepositoryResourceUserViewList(string UserViewItem = null, int DocumentTypeID = 0, int BaseRepositoryCategoryID = 0, string FilterID = null, string Search = null, int IsUserFavorite = -1, int IsFileExternal = -1, int UserID = 0, int FilterResourceID = 0, int ComponentID = 0, int SortFieldID = 0, int SortColumn = 0, bool SortAscending = true, int PageNum = 0, int PageSize = 0, CExtendedFilterLookup ExtendedFilters = null) {
            // Declarations
            CERepositoryResources result = new CERepositoryResources();
            // UserViewItem arrives as serialized text and is turned into a view object here; it
            // may come back null.
            CERepositoryUserView UserViewItem2 = DeserializeParam<CERepositoryUserView>(UserViewItem);
            NameValueCollection queryParams = new NameValueCollection();
            // Extended Filters
            if (ExtendedFilters == null)
            {
                ExtendedFilters = new CExtendedFilterLookup();
            }

            // User View
            if (UserViewItem2 == null && BaseRepositoryCategoryID != 0) { 
                UserViewItem2 = new CERepositoryUserView();
            }
            else if (UserViewItem2 == null)
            {
                UserViewItem2 = RepositoryDefaultUserView();                
            }
            if (UserViewItem2.ViewFields == null)
            {
                UserViewItem2.ViewFields = new CERepositoryUserViewFields();
            }
            // An empty field list is filled from the cache, keyed by base category ID. The cached
            // fields keep the ViewID of whichever view built them first.
            if (!UserViewItem2.ViewFields.Any())
            {
                var cacheKeyString = string.Format("RepositoryResourceUserViewList_UserView_{0}", BaseRepositoryCategoryID);

                CERepositoryUserViewFields viewFields = CCacheManager.GetCacheItem(cacheKeyString) as CERepositoryUserViewFields;
                if (viewFields == null)
                {
                    viewFields = new CERepositoryUserViewFields();
                    if (BaseRepositoryCategoryID == 0)
                    {
                        // With no base category, the view falls back to a single field: the first
                        // one the field service returns.
                        CERepositoryFields fields = CSCRepositoryField.Instance().GetByForeignKey(0, 0, true, 1, 1);
                        if (fields != null && fields.Any())
                        {
                            viewFields.Add(new CERepositoryUserViewField
                            {
                                ViewID = UserViewItem2.ViewID,
                                FieldID = fields.First().FieldID
                            });
                        }
                    }
                    else
                    {
                        // Each field linked to the base category becomes one view field, in the
                        // order the service returns them.
                        CERepositoryCategoryFields cat_fields = CSCRepositoryCategoryField.Instance().GetByForeignKey(BaseRepositoryCategoryID, 0, -1, -1, (enColRepositoryCategoryField)999628516, true, 0, 0);
                        if (cat_fields != null)
                        {
                            foreach (CERepositoryCategoryField catfield in cat_fields)
                            {
                                viewFields.Add(new CERepositoryUserViewField()
                                {
                                    ViewID = UserViewItem2.ViewID,
                                    FieldID = catfield.FieldID
                                });
                            }
                        }
                    }
                    // Create New Default View
                    
                    CCacheManager.SetAbsoluteCacheItem(cacheKeyString, viewFields);
                }
                UserViewItem2.ViewFields = viewFields;
                if (UserViewItem2.ViewFields == null)
                {
                    UserViewItem2.ViewFields = new CERepositoryUserViewFields();
                }
            }

            // Fields
            CERepositoryFields fields2 = RepositoryFields();

            // Service Query Parameters
            CERepositoryField sortField = null;
            // These collections are shared by both field loops below, so joins and aliases are
            // numbered once across view fields and extended fields.
            Dictionary<string, string> DicJOINs = new Dictionary<string, string>();
            Dictionary<int, string> lookupFieldTableAlias = new Dictionary<int, string>();
            StringBuilder sbSELECT = new StringBuilder();
            StringBuilder sbResultSELECT = new StringBuilder();
            StringBuilder sbJOIN = new StringBuilder();
            StringBuilder sbWHERE = new StringBuilder();
            string sortByIDParam = null;
            string sortByColumnParam = null;

            //
            bool hasSearch = CLibraryUtils.ForceString(Search) != "";

            // Process Views
            int tableNo = 1;

            // CanAdmin defaults to -1 when the extended filters do not supply it.
            int canAdmin = ExtendedFilters.GetValue<int>("CanAdmin", -1);

            // A placeholder first column lets every field appended later start with a comma.
            sbSELECT.Append("'' AS [FOO]");
            sbResultSELECT.Append("%%MAIN%%.[FOO]");

            // Opens the search group, which is closed after the override hook. With a search, (1 =
            // 0) leaves the match to the OR clauses; without one, (1 = 1) lets all rows through.
            sbWHERE.AppendLine("(" + (hasSearch ? "(1 = 0)" : "(1 = 1)"));

            // Process User View
            foreach (CERepositoryUserViewField fld in UserViewItem2.ViewFields)
            {
                CERepositoryField field = null;
                int fieldID = fld.FieldID;
                foreach (CERepositoryField fdd in fields2)
                {
                    if (fdd.FieldID == fieldID)
                    {
                        field = fdd;
                        break;
                    }
                }
                addFieldToQuery(field, ref tableNo, SortFieldID, ref sortField, DicJOINs, lookupFieldTableAlias, sbSELECT, sbResultSELECT, hasSearch, sbWHERE);
            }

            // Process All Extended Fields
            foreach (CERepositoryField cf in fields2)
            {
                // Fields with editor data type 1000 are always selected, with search off, so no
                // WHERE builder is needed for them.
                if (cf.EditorDataTypeID == 1000)
                {
                    addFieldToQuery(cf, ref tableNo, SortFieldID, ref sortField, DicJOINs, lookupFieldTableAlias, sbSELECT, sbResultSELECT, false, null);
                }
            }

            // Additional Query Overrides            
            NameValueCollection queryOverrides = new NameValueCollection();
            // Called before the search group is closed, so any clauses the hook appends land
            // inside that group.
            OnConfigureQueryRepositoryResourceUserViewList(queryOverrides, sbWHERE, UserViewItem2, DocumentTypeID, FilterID, Search, IsUserFavorite, UserID, SortFieldID, SortColumn, SortAscending, PageNum, PageSize, ExtendedFilters);

            sbWHERE.AppendLine(")");

            // Filters
            if (CLibraryUtils.ForceString(FilterID) != "") 
            {
                sbWHERE.AppendLine("AND (");
                sbWHERE.AppendLine("(1 = 1)");

                foreach (CERepositoryField cf in fields2)
                {
                    if (cf.HasEntityTypeFilterClauseSQL())
                    {
                        const string QSUB_TOKEN = "%%ALIAS%%";

                        // A null FilterIsNumericField counts as text, so the subquery reads
                        // Filter_Value_Text.
                        bool isNumeric = cf.FilterIsNumericField ?? false;

                        string filterSQL = RepositoryResourceFilterQueryPortionTemplateSQL;

                        var extraTokens = new NameValueCollection();
                        extraTokens.Add("%%QUERY%%", cf.FilterQuerySQL);
                        // The subquery reads the current user's stored filter values for this
                        // filter ID and the field's entity type.
                        extraTokens.Add("%%FILTER_SUBQUERY%%", "" +
                            "SELECT euf." + (isNumeric ? "[Filter_Value_Numeric]" : "[Filter_Value_Text]") + " FROM [dbo].[EditorTempUserFilterValue] euf" +
                            " WHERE euf.[User_ID] = @Auth_User_ID" +
                            "       AND euf.[Filter_ID] = @ParamFilterID" +
                            "       AND euf.[Entity_Type_ID] = %%ENTITY_TYPE_ID%%");

                        // The subquery alias comes from the entity type ID with a minus sign
                        // turned into an underscore, so -5 gives SUBQ__5.
                        extraTokens.Add(QSUB_TOKEN, string.Format("SUBQ_{0}", cf.FilterEntityTypeID.Value).Replace("-", "_"));
                        extraTokens.Add("%%ENTITY_TYPE_ID%%", "" + cf.FilterEntityTypeID.Value);

                        filterSQL = CUtils.ReplaceToks(filterSQL, extraTokens);

                        sbWHERE.AppendLine("AND (");
                        sbWHERE.AppendLine(filterSQL);
                        sbWHERE.AppendLine(")");
                    }
                }
                sbWHERE.AppendLine(")");
            }

            // Process Params
            if(sortField != null) 
            {
                string sortByTableAlias = null;
                // The sort alias is found the same way addFieldToQuery found it: the main token as
                // is, or the generated alias of the field's join.
                if (CLibraryUtils.ForceString(sortField.FromSQL) != "")
                {
                    if (sortField.FromSQL == REPOSITORY_FIELD_TOKEN_MAIN_FROM_ALIAS)
                    {
                        sortByTableAlias = REPOSITORY_FIELD_TOKEN_MAIN_FROM_ALIAS;
                    }

                    if (DicJOINs.ContainsKey(sortField.FromSQL))
                    {
                        sortByTableAlias = DicJOINs[sortField.FromSQL];
                    }
                }

                // The requested SortColumn is replaced by the ID of the chosen sort field.
                SortColumn = sortField.FieldID;
                sortByIDParam = "" + SortColumn;

                var tSd = CLibraryUtils.ForceString(sortField.ColumnSQL);
                var hasTableAlias = !string.IsNullOrEmpty(sortByTableAlias);
                if (sortField.IsScalarColumn) {
                    if (hasTableAlias) {
                        tSd = tSd.Replace("%%ALIAS%%", sortByTableAlias);
                    }

                    sortByColumnParam = string.Format("{0}", tSd);
                } else {
                    var fromTableAlias = (sortField.FromSQL == REPOSITORY_FIELD_TOKEN_MAIN_FROM_ALIAS) ? REPOSITORY_FIELD_TOKEN_MAIN_FROM_ALIAS : DicJOINs[sortField.FromSQL];

                    sortByColumnParam = string.Format("{0}.{1}", fromTableAlias, sortField.ColumnSQL);
                }
            }

            // With no sort field, a zero SortColumn falls back to the last-modified date. The sort
            // tokens are given the title field ID and an empty string literal, so the template
            // still gets valid text.
            if (sortByIDParam == null) // Guard Against PlaceHolder/Invalid!
            {
                if (SortColumn == 0)
                {
                    SortColumn = (int) CEAppFields.Date_Last_Modified;
                }

                sortByIDParam = "" + (int)(CEAppFields.title);
                sortByColumnParam = "''";
            }

            // Patch Query!
            queryParams.Add("@FilterResource_ID", "" + FilterResourceID);
            queryParams.Add("@Component_ID", "" + ComponentID);
            queryParams.Add("@DocumentType_ID", "" + DocumentTypeID);
            queryParams.Add("@IsUserFavorite", "" + IsUserFavorite);
            queryParams.Add("@IsFileExternal", "" + IsFileExternal);
            queryParams.Add("@User_ID", "" + UserID);
            queryParams.Add("@CanAdmin", "" + canAdmin);

            // Process Joins
            foreach (var key in DicJOINs.Keys)
            {
                // Each join's FROM text has its %%ALIAS%% placeholder replaced with the alias
                // generated for it. For example, the first distinct join gets JOIN_TBL_1.
                var tableName = DicJOINs[key];

                sbJOIN.AppendLine(key.Replace("%%ALIAS%%", tableName));
            }

            queryParams.Add("%%TOKEN_JOIN%%", sbJOIN.ToString());
            queryParams.Add("%%TOKEN_SELECT%%", sbSELECT.ToString());
            queryParams.Add("%%TOKEN_RESULTS_SELECT%%", sbResultSELECT.ToString());
            queryParams.Add("%%TOKEN_SORT_COLUMN_ID%%", sortByIDParam);
            queryParams.Add("%%TOKEN_SORT_COLUMN%%", sortByColumnParam);
            queryParams.Add("%%TOKEN_WHERE%%", sbWHERE.ToString());

            // RestrictDocumentTypes limits the list to the given document types on the main
            // table's column; when it is absent, the token becomes (1 = 1).
            List<int> documentTypeFilterList = ExtendedFilters.GetValueList<int>("RestrictDocumentTypes", null);
            queryParams.Add("%%TOKEN_CUSTOM_DOCUMENT_TYPE_FILTER%%", convertListToSQL_FilterPortion(string.Format("{0}.{1}", REPOSITORY_FIELD_TOKEN_MAIN_FROM_ALIAS, EntityPropertyDatabaseColumnName<CERepositoryResource>(_ => _.DocumentTypeID)), documentTypeFilterList));
            queryParams.Add(REPOSITORY_FIELD_TOKEN_MAIN_FROM_ALIAS, "main");

            // Additional Overrides
            if (queryOverrides != null)
            {
                // NameValueCollection.Add joins values with a comma when a key already exists, so
                // an override that reuses a built token name adds to that value rather than
                // replacing it.
                foreach (string qo in queryOverrides.Keys)
                {
                    queryParams.Add(qo, queryOverrides[qo]);
                }
            }

            // capture most important adjustment - outside of EnableSession, Page.Request, etc. - for query to work!
            m_contextRepositoryUserView = UserViewItem2;

            // Runs the template with all tokens and fills resources through
            // RepositoryResourcePopulateFromDataReader; a null result becomes an empty collection.
            result = ExecuteTemplateSQL("csp_RepositoryResource.sql", RepositoryResourcePopulateFromDataReader, FilterID, Search, SortColumn, SortAscending, PageNum, PageSize, queryParams, new[] { typeof(enColRepositoryResource) });

            if (result == null) 
            {
                result = new CERepositoryResources();
            }

            return result;
        }

        /// <summary>
        /// An empty extension point. Subclasses can add tokens or append WHERE clauses, which fall
        /// inside the search group after the field search clauses.
        /// </summary>
        protected virtual void OnConfigureQueryRepositoryResourceUserViewList(NameValueCollection tokens, StringBuilder sbWHERE, CERepositoryUserView UserViewItem = null, int DocumentTypeID = 0, string FilterID = null, string Search = null, int IsUserFavorite = -1, int UserID = 0, int SortFieldID = 0, int SortColumn = 0, bool SortAscending = true, int PageNum = 0, int PageSize = 0, CExtendedFilterLookup ExtendedFilters = null)
        {
            
        }

        [WebMethod(EnableSession = true)]
        [CAttributeEditorComponentUserRole]
        public virtual CERepositoryResources RepositoryResourceSearchFileMD5(string SearchExternalMD5 = null, int? DocumentTypeID = 0, int ExcludeResourceID = 0, string SearchFileName = null, int IsExternalLinkSearch = -1, enColRepositoryResource SortColumn = enColRepositoryResource.title, bool SortAscending = true, int PageSize = 0, int PageNum = 0) {
            // Passes the arguments straight to the service and swaps a null result for an empty
            // collection.
            CERepositoryResources result = CSCRepositoryResource.Instance().GetByForeignKey(DocumentTypeID, 0, 0, SearchExternalMD5, IsExternalLinkSearch, ExcludeResourceID, SearchFileName, SortColumn, SortAscending, PageSize, PageNum);
            if (result == null) {
                result = new CERepositoryResources();
            }
            return result;
        }

        [WebMethod(EnableSession = true)]
        [CAttributeEditorComponentUserRole]
        public virtual CERepositoryResource RepositoryResourceSave(string Item, bool DeepSave = false) {
            // Returns the deserialized object after Save has run; whatever Save returns is not
            // used.
            CERepositoryResource_JSON resource = DeserializeParam<CERepositoryResource_JSON>(Item);
            CBaseServiceEntity.PopulateFileEntityValues(resource);
            
            CSCRepositoryResource.Instance().Save(CAppManager.AppSettings, resource, "save", DeepSave);

            return resource;
        }

        [WebMethod(EnableSession = true)]
        [CAttributeEditorComponentUserRole]
        public virtual object RepositoryResourceDelete(string Item, bool IsForceDelete = false) {
            bool success = true;
            string errorMessage = null;
            bool canForceDelete = false;

            CERepositoryResource_JSON resource = DeserializeParam<CERepositoryResource_JSON>(Item);
            CBaseServiceEntity.PopulateFileEntityValues(resource);
            
            // A reference-constraint error is recognised by its message text and replaced with a
            // friendly message. CanForceDelete is true only when force was not already requested,
            // and any other error passes its raw message with CanForceDelete false.
            try {
                CSCRepositoryResource.Instance().Delete(CAppManager.AppSettings, resource, IsForceDelete);

            } catch (Exception ex) {
                success = false;
                errorMessage = CLibraryUtils.ForceString(ex.Message);

                if (errorMessage.Contains("DELETE statement conflicted with the REFERENCE constraint")) {
                    errorMessage = "The specified item is currently being referenced by dependent data.";
                    canForceDelete = !IsForceDelete;
                }
            }
            return new { Success = success, ErrorMessage = errorMessage, CanForceDelete = canForceDelete };
        }

        [WebMethod(EnableSession = true)]
        public virtual CERepositoryResourceUserFavorite RepositoryResourceUserFavoriteToggle(int ResourceID, bool IsAdd = true) {
            CERepositoryResourceUserFavorite result = null;
            try {
                // The favourite is keyed by resource and the signed-in user, so users cannot
                // toggle each other's entries.
                CERepositoryResourceUserFavorite existingItem = CSCRepositoryResourceUserFavorite.Instance().GetByPrimaryKey(ResourceID, AuthUserID);

                // Adding reuses an existing favourite whose ResourceID is nonzero; otherwise it
                // saves a new one for the current user. Removing deletes any existing entry and
                // returns null.
                if (IsAdd) {
                    if ((existingItem != null) && (existingItem.ResourceID != 0)) {
                        result = existingItem;
                    } else {
                        result = (new CERepositoryResourceUserFavorite { UserID = AuthUserID });
                        result.ResourceID = ResourceID;
                        result = CSCRepositoryResourceUserFavorite.Instance().Save(CAppManager.AppSettings, result, "user toggle");
                    }
                } else {
                    if (existingItem != null && existingItem.ResourceID != 0) {
                        CSCRepositoryResourceUserFavorite.Instance().Delete(CAppManager.AppSettings, existingItem);
                    }
                    result = null;
                }
            }
            catch (Exception) {
            }

            // Exceptions are caught silently, so a failed toggle also returns null, just as a
            // removal does.
            return result;
        }

        [WebMethod(EnableSession = true)]
        public virtual string RepositoryResultViewTitle() {
            // Fixed text, which subclasses can override to change the result view title.
            return "Articles";
        }

        [WebMethod(EnableSession = true)]
        public virtual string RepositoryResultViewDisclaimer() {
            // Fixed disclaimer text, which subclasses can override.
            return "Third party articles cannot be redistributed externally unless they are routed through your local copy approval process and you have obtained rights to redistribute from the publisher";
        }

        [WebMethod(EnableSession = true)]
        public virtual CFilterGroupDetails RepositoryFilterGroups() {
            // Two fixed groups with negative IDs, -2 for platform and -4 for module; subclasses
            // can override to supply others.
            CFilterGroupDetails result = new CFilterGroupDetails
            {
                new CFilterGroupDetail(-2, FILTER_GROUP_PLATFORM, "Platform", "FilterGroupPlatform"),
                new CFilterGroupDetail(-4, FILTER_GROUP_MODULE, "Module", "FilterGroupModule")
            };

            return result;
        }
    }
}
