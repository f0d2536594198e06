/*
 * Exposes web methods in three groups. The first builds permission summaries from a user's
 * classification platform roles, either for the whole set or grouped per classification, and uses
 * them for component access checks. The second manages the signed-in user's content export list,
 * keeping finished .pptx files on disk under ContentExportCacheFilePathBase, named by each item's
 * UniqueFileName. It also builds requests to the extension exporter site, returning a cached file
 * path when one exists or otherwise a URL plus a parameter dictionary for the exporter. The third
 * does component lookups with optional caching, and the virtual hooks near the end let subclasses
 * supply templates, font and handler class.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;

using Base.Business.Entities;
using Base.Service.Client;

using Welravia.Library.Utils;
using Welravia.Web.Utils;

namespace Controller
{
    public partial class CPluginEditorController : CControllerBase
    {
        #region EffectivePermissionSummary

        /// <summary>
        /// Takes a JSON array of roles. In plain format it returns one summary for the whole set,
        /// or an empty summary when the handler gives null. In lookup format it returns a
        /// dictionary keyed by RoleClassificationID, one summary per group. For example, roles with
        /// classifications 3, 3 and 7 give keys 3 (two roles) and 7 (one role).
        /// </summary>
        [System.Web.Services.WebMethod(EnableSession = true)]
        public virtual Object EffectivePermissionSummaryUserPlatformRoles(string UserRoles = null, bool IsLookupFormat = false)
        {
            Object Data = null;

            CEUserClassificationPlatformRole[] UserRolesDeserialized = DeserializeParam<CEUserClassificationPlatformRole[]>(UserRoles);

            if (! IsLookupFormat)
            {
                CPlatformComponentUserRoles _result = ProjectHandler.EffectivePermissionSummary(UserRolesDeserialized);
                if (_result == null)
                    _result = new CPlatformComponentUserRoles();

                Data = _result;
            }
            else
            {
                Dictionary<int, CEUserClassificationPlatformRoles> lookup = new Dictionary<int, CEUserClassificationPlatformRoles>();

                Dictionary<int, CPlatformComponentUserRoles> _results = new Dictionary<int, CPlatformComponentUserRoles>();

                // Only the raw string is tested. A null string gives an empty array, so both loops
                // run zero times and an empty dictionary is returned.
                if (UserRoles == null) UserRolesDeserialized = new CEUserClassificationPlatformRole[0];

                foreach (CEUserClassificationPlatformRole item in UserRolesDeserialized)
                {
                    CEUserClassificationPlatformRoles item_lookup = null;
                    // Buckets each role under its RoleClassificationID. The first role seen for an
                    // ID creates the bucket, and later ones are appended to it.
                    if (lookup.ContainsKey(item.RoleClassificationID))
                    {
                        item_lookup = lookup[item.RoleClassificationID];
                    }
                    else
                    {
                        item_lookup = new CEUserClassificationPlatformRoles();

                        lookup.Add(item.RoleClassificationID, item_lookup);
                    }

                    item_lookup.Add(item);
                }

                // Each bucket is summarized on its own, so roles from different classifications
                // are never combined into one summary. Unlike the plain branch, no null result is
                // replaced here.
                foreach (int item_lookup_key in lookup.Keys)
                {
                    _results.Add(item_lookup_key, ProjectHandler.EffectivePermissionSummary(lookup[item_lookup_key].ToArray()));
                }

                Data = _results;
            }

            return Data;
        }

        /// <summary>
        /// Returns, side by side, the user's roles, a summary freshly computed from them, and the
        /// effective permissions held by the application base. A UserID of 0 means the
        /// authenticated user.
        /// </summary>
        [System.Web.Services.WebMethod(EnableSession = true)]
        public virtual Object CompareEffectivePermissionSummaryUserPlatformRoles(int UserID = 0)
        {
            if (UserID == 0) UserID = AuthUserID;

            // The role list is cached per user under "EffectivePermissions_UserRoles_{UserID}", so
            // user 42 uses "EffectivePermissions_UserRoles_42". When the service returns null, an
            // empty collection is cached instead.
            CEUserClassificationPlatformRoles CacheUserRolesCurrent = CCacheManager.GetCacheItemEntity<CEUserClassificationPlatformRoles>(String.Format("EffectivePermissions_UserRoles_{0}", UserID));
            if (CacheUserRolesCurrent == null)
            {
                CacheUserRolesCurrent = CSCUserClassificationPlatformRole.Instance().GetByForeignKey(UserID, 0, 0, 0);
                if (CacheUserRolesCurrent == null) CacheUserRolesCurrent = new CEUserClassificationPlatformRoles();
                CCacheManager.SetAbsoluteCacheItemEntity<CEUserClassificationPlatformRoles>(CacheUserRolesCurrent, String.Format("EffectivePermissions_UserRoles_{0}", UserID));
            }

            // The roles are serialized back to JSON and passed through the plain-format summary,
            // so the fresh result is computed the same way a client call with that JSON would be.
            return new {
                    UserID,
                    UserRoles = CacheUserRolesCurrent,
                    EffectivePermissions = this.EffectivePermissionSummaryUserPlatformRoles(SerializeJSON(CacheUserRolesCurrent), false),
                    CacheEffectivePermissions = CSCApplicationBase.Instance().EffectiveUserPermissions(UserID)
                };
        }

        /// <summary>
        /// Returns true only when ComponentID is nonzero and some per-classification summary has an
        /// active entry for it. A nonzero ClassificationPlatformID limits the check to roles whose
        /// RoleClassificationID equals that platform's ClassificationID. Zero uses all of the
        /// user's roles, and a null role list leaves nothing to compare, giving false.
        /// </summary>
        [System.Web.Services.WebMethod(EnableSession = true)]
        public virtual bool UserHasClassificationPlatformComponentAccess(int ComponentID, int ClassificationPlatformID = 0)
        {
            bool result = false;

            if (ComponentID != 0)
            {
                CEUserClassificationPlatformRoles _compare = new CEUserClassificationPlatformRoles();
                if (MyUser.UserClassificationPlatformRoles != null)
                {
                    if (ClassificationPlatformID != 0)
                    {
                        {
                            // Caches the platform-to-classification mapping per platform ID. A
                            // value read as 0 is treated as a miss and triggers the service
                            // lookup, and 0 is stored when the platform is not found.
                            string _key = String.Format("UserHasClassificationPlatformComponentAccess_ClassificationID_{0}", ClassificationPlatformID);
                            int _classificationID = CCacheManager.GetCacheItem(_key).ForceInt();
                            if (_classificationID == 0)
                            {
                                CEClassificationPlatform classificationPlatform = CSCClassificationPlatform.Instance().GetByPrimaryKey(ClassificationPlatformID);
                                if (classificationPlatform != null && classificationPlatform.ID != 0)
                                {
                                    _classificationID = classificationPlatform.ClassificationID;
                                }
                                CCacheManager.SetAbsoluteCacheItem(_key, _classificationID);
                            }
                            // When no classification was resolved, _compare stays empty. The
                            // summary dictionary is then empty and the result stays false.
                            if (_classificationID != 0)
                            {
                                _compare.AddRange(
                                    MyUser.UserClassificationPlatformRoles
                                        .Where(o => ((CEUserClassificationPlatformRole)o).RoleClassificationID == _classificationID)
                                );
                            }
                        }
                    }
                    else
                    {
                        _compare.AddRange(MyUser.UserClassificationPlatformRoles);
                    }
                }

                // Uses lookup format, so each classification's summary is checked separately. If
                // the cast yields null, the result stays false.
                Dictionary<int, CPlatformComponentUserRoles> permissions = (this.EffectivePermissionSummaryUserPlatformRoles(SerializeJSON(_compare), true) as Dictionary<int, CPlatformComponentUserRoles>);
                if (permissions != null)
                {
                    // Access is granted if any one summary contains an entry with the requested
                    // ComponentID and IsActive true. For example, component 5 active under
                    // classification 7 but inactive under 3 still gives true.
                    if (
                        permissions
                            .Values
                            .Any(
                                rolePermissions =>
                                rolePermissions.Any(
                                        p => p.ComponentID == ComponentID
                                        && p.IsActive == true
                                    )
                                )
                        )
                    {
                        result = true;
                    }
                }
            }

            return result;
        }

        #endregion EffectivePermissionSummary

        #region UserContent

        /// <summary>
        /// Directory holding exported decks as "{UniqueFileName}.pptx", along with the divider
        /// slide files and a Thumbnails subfolder written by the exporter.
        /// </summary>
        public String ContentExportCacheFilePathBase
        {
            get { return Path.Combine(CAppManager.ProjectFilePathBase, "content_export_cache"); }
        }

        /// <summary>
        /// With IsAdd, saves the item for the authenticated user at the end of their list.
        /// Otherwise it deletes the item only when its UserID is the authenticated user; any other
        /// item is returned unchanged. With IsNoConflict, a conflict save error is retried once
        /// against the stored row, and any other error is rethrown.
        /// </summary>
        [System.Web.Services.WebMethod(EnableSession = true)]
        public virtual Object UserContentExportToggle(string Item, Boolean IsAdd = true, Boolean IsNoConflict = false)
        {
            CEUserContentExport itemParam = DeserializeParam<CEUserContentExport>(Item);

            Boolean _exportFileCached = false;

            if (IsAdd)
            {
                // The posted UserID is ignored, so a user can only add items to their own list.
                itemParam.UserID = this.AuthUserID;
                int _newDisplayOrder = 1;

                // Reads one row sorted by DisplayOrder descending (SortAscending false, page size
                // 1, page 1), which is the current highest order. If the highest is 4, the new
                // item gets 5; an empty list gives 1.
                CEUserContentExports _userContentExports = CSCUserContentExport.Instance().GetByForeignKey(itemParam.ClassificationPlatformID, itemParam.UserID, 0, 0, 0, 0, -1, 0, enColUserContentExport.DisplayOrder, false, 1, 1);
                if (_userContentExports != null && _userContentExports.Any())
                    _newDisplayOrder = _userContentExports.First().DisplayOrder + 1;

                itemParam.DisplayOrder = _newDisplayOrder;
                try
                {
                    itemParam = CSCUserContentExport.Instance().Save(CAppManager.AppSettings, itemParam, "add");
                }
                catch (Exception ex)
                {
                    if (IsNoConflict && this.IsConflictSaveError(ex))
                    {
                        CEUserContentExport itemUpdated = CSCUserContentExport.Instance().GetByPrimaryKey(itemParam.ClassificationPlatformID, itemParam.UserID, itemParam.EditorGroupID, itemParam.ContentID, itemParam.ValueMessageID, itemParam.StatementID);
                        if (itemUpdated != null
                        && itemUpdated.ClassificationPlatformID != 0
                        && itemUpdated.UserID != 0
                        )
                        {
                            // Takes the stored row's TransactionID before saving again. If the
                            // stored row is not found, the unsaved item is returned, and a failure
                            // in the second save propagates.
                            itemParam.TransactionID = itemUpdated.TransactionID;
                            itemParam = CSCUserContentExport.Instance().Save(CAppManager.AppSettings, itemParam, "add");
                        }
                    }
                    else
                    {
                        throw;
                    }
                }

                // ExportFileCached is true when no "{UniqueFileName}.pptx" exists yet in the cache
                // directory.
                String _cacheFilePath = Path.Combine(this.ContentExportCacheFilePathBase, String.Format("{0}.pptx", itemParam.UniqueFileName));
                _exportFileCached = ! File.Exists(_cacheFilePath);
            }
            else if (! IsAdd && itemParam.UserID == this.AuthUserID)
            {
                try
                {
                    CSCUserContentExport.Instance().Delete(CAppManager.AppSettings, itemParam);
                }
                catch (Exception ex)
                {
                    // On conflict, the row is reloaded and that copy is deleted. If the reload
                    // finds nothing, the returned Value is whatever the lookup gave.
                    if (IsNoConflict && this.IsConflictSaveError(ex))
                    {
                        itemParam = CSCUserContentExport.Instance().GetByPrimaryKey(itemParam.ClassificationPlatformID, itemParam.UserID, itemParam.EditorGroupID, itemParam.ContentID, itemParam.ValueMessageID, itemParam.StatementID);
                        if (itemParam != null
                        && itemParam.ClassificationPlatformID != 0
                        && itemParam.UserID != 0
                        )
                        {
                            CSCUserContentExport.Instance().Delete(CAppManager.AppSettings, itemParam);
                        }
                    }
                    else
                    {
                        throw;
                    }
                }
            }

            return new
                {
                    Value = itemParam,
                    ExportFileCached = _exportFileCached
                };
        }

        /// <summary>
        /// Returns only the authenticated user's export items; an anonymous caller (AuthUserID 0)
        /// gets an empty collection. With IsRemoveInvalidItems, items returned by the query with 0
        /// in the seventh position are deleted first, and the list is then read with 1 in that
        /// position.
        /// </summary>
        [System.Web.Services.WebMethod(EnableSession = true)]
        public virtual CEUserContentExports UserContentGetByForeignKey(int ClassificationPlatformID, int EditorGroupID = 0, int ContentID = 0, int ValueMessageID = 0, int StatementID = 0, int ContextParentEditorGroupID = 0, enColUserContentExport SortColumn = enColUserContentExport.DisplayOrder, Boolean SortAscending = true, int PageSize = 0, int PageNum = 0, bool IsRemoveInvalidItems = false)
        {
            CEUserContentExports items = null;
            if (this.AuthUserID != 0)
            {
                if (IsRemoveInvalidItems)
                {
                    // Errors during cleanup are swallowed so the listing still runs.
                    try
                    {
                        CEUserContentExports invalidItems = CSCUserContentExport.Instance().GetByForeignKey(ClassificationPlatformID, this.AuthUserID, EditorGroupID, ContentID, ValueMessageID, StatementID, (Int32)0, ContextParentEditorGroupID, enColUserContentExport.None, true, 0, 0);
                        if (invalidItems != null && invalidItems.Any())
                        {
                            CSCUserContentExport.Instance().Delete(CAppManager.AppSettings, invalidItems);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                items = CSCUserContentExport.Instance().GetByForeignKey(ClassificationPlatformID, this.AuthUserID, EditorGroupID, ContentID, ValueMessageID, StatementID, 1, ContextParentEditorGroupID, SortColumn, SortAscending, PageSize, PageNum);
            }

            if (items == null) items = new CEUserContentExports();

            return items;
        }

        /// <summary>
        /// Stamps every posted item with the authenticated user's ID before saving them all. A null
        /// collection skips the stamping and is passed to SaveAll as is.
        /// </summary>
        [System.Web.Services.WebMethod(EnableSession = true)]
        public virtual CEUserContentExports UserContentSaveAll(string Item)
        {
            CEUserContentExports items = DeserializeParam<CEUserContentExports>(Item);
            if (items != null)
                foreach (CEUserContentExport item in items) item.UserID = this.AuthUserID;

            items = CSCUserContentExport.Instance().SaveAll(CAppManager.AppSettings, items, "save all");

            return items;
        }

        /// <summary>
        /// Template used for exported decks. The export action only sends it when the file exists
        /// on disk.
        /// </summary>
        protected virtual String DynamicExportTemplateFilePath
        {
            get { return Path.Combine(CAppManager.ProjectFilePathBase, "Template", "TemplateHtmlExport.pptx"); }
        }

        /// <summary>
        /// Divider slide template. When it is missing, all divider and divider file parameters are
        /// left out of the exporter request.
        /// </summary>
        protected virtual String DynamicExportDividerTemplateFilePath
        {
            get { return Path.Combine(CAppManager.ProjectFilePathBase, "Template", "TemplateHtmlExportDivider.pptx"); }
        }

        /// <summary>
        /// Sent as FontType for the export and divider actions; null by default.
        /// </summary>
        protected virtual String DynamicExportDefaultFontType
        {
            get { return null; }
        }

        /// <summary>
        /// Sent as ProjectExporterHandlerClass for every action that reaches the exporter request;
        /// null by default.
        /// </summary>
        protected virtual String DynamicExportHandlerClassName(CEUserContentExport item, String action, String arguments)
        {
            return null;
        }

        /// <summary>
        /// Prepares an export rather than performing it. For the export action, when caching is
        /// allowed and "{UniqueFileName}.pptx" already exists, it returns that path and name.
        /// Otherwise it returns the exporter site URL, a parameter dictionary and the download
        /// name. The divider slide action builds divider data for one item, and the merge action
        /// lists cached files to combine.
        /// </summary>
        [System.Web.Services.WebMethod(EnableSession = true)]
        public virtual Object ConstructExtensionExportURL(string Item, String Action = CONTENT_EXPORT_ACTION_TYPE_EXPORT, String Arguments = null,
            enCETriState IsAttachment = enCETriState.Default,
            enCETriState IsNoCache = enCETriState.Default,
            bool ForceRefreshCache = false
            )
        {
            Object data = null;

            String ExportOutputFileName = "Export.pptx";

            // Only the export action attaches the file and validates. The divider action clears
            // validation below, and that cleared flag is what lets it into the content branch.
            bool _attachFile = Action == CONTENT_EXPORT_ACTION_TYPE_EXPORT;

            Boolean IsValidateForExport = _attachFile;

            CEUserContentExport itemParam = null;
            // Item holds a single export item only for the export and divider actions. For merge
            // it holds a list, read later, and itemParam stays null.
            if (_attachFile || Action == CONTENT_EXPORT_ACTION_TYPE_DIVIDER_SLIDE)
            {
                itemParam = DeserializeParam<CEUserContentExport>(Item);
                if (itemParam == null) itemParam = new CEUserContentExport();
            }

            switch (Action)
            {
                case CONTENT_EXPORT_ACTION_TYPE_DIVIDER_SLIDE:
                    IsValidateForExport = false;
                    break;
            }

            // The cache is used only when IsNoCache is Default or False and no refresh is forced.
            if (_attachFile && IsNoCache != enCETriState.True && ! ForceRefreshCache)
            {
                String _cachedFilePathExportFile = Path.Combine(this.ContentExportCacheFilePathBase, String.Format("{0}.pptx", itemParam.UniqueFileName));
                if (File.Exists(_cachedFilePathExportFile))
                {
                    data = new
                        {
                            ext_export_output_file_path = _cachedFilePathExportFile,
                            ext_export_output_file_name = ExportOutputFileName
                        };
                }
            }
            if (data == null)
            {
                StringBuilder arguments = new StringBuilder();
                NameValueCollection qs = new NameValueCollection();

                Dictionary<String, String> additionalParams = new Dictionary<string, string>();

                // Request URL base is "{ExtensionExporterSiteURL}home/action.aspx?", with the
                // query items added below.
                String dext_site_url = String.Format("{0}home/action.aspx?", CAppManager.ExtensionExporterSiteURL);

                // True for export, or for divider slide where itemParam is set. For merge and
                // other actions itemParam is null, so this branch is skipped.
                if (_attachFile || (! IsValidateForExport && itemParam != null))
                {
                    // For image content, the arguments list the other contents of the same editor
                    // group in DisplayOrder. The content itself is excluded, so group contents 10,
                    // 11, 12 with content 11 give "10,12". For any other content type, the
                    // arguments are just its own ID.
                    if (itemParam.IsEditorGroupContent)
                    {
                        CEContent content = CSCContent.Instance().GetByPrimaryKey(itemParam.ContentID);
                        if (content == null) content = new CEContent();
                        if (content.ContentTypeID == (int)enContentTypeStatic.IMAGE)
                        {
                            CEEditorGroupContents imageSeriesContents = null;
                            if (itemParam.EditorGroupID != 0)
                            {
                                // With EditorGroupID 0, no group contents are read and the image
                                // case sends empty arguments.
                                imageSeriesContents = CSCEditorGroupContent.Instance().GetByForeignKey(itemParam.EditorGroupID, content.ContentID, OrderBy: enColEditorGroupContent.DisplayOrder);
                            }
                            if (imageSeriesContents != null)
                            {
                                Boolean first = true;
                                foreach (CEEditorGroupContent additionalContent in imageSeriesContents)
                                {
                                    if (additionalContent.ContentID != content.ContentID)
                                    {
                                        if (! first)
                                        {
                                            arguments.Append(",");
                                        }
                                        else
                                        {
                                            first = false;
                                        }
                                        arguments.Append(additionalContent.ContentID.ToString());
                                    }
                                }
                            }
                        }
                        else
                        {
                            arguments.Append(content.ContentID.ToString());
                        }
                        additionalParams.Add("DividerSlideTitle", content.GetDisplayName());
                    }
                    else if (itemParam.IsValueMessageStatementContent || itemParam.HasValueMessageID())
                    {
                        CEValueMessageStatement statement = null;
                        if (itemParam.IsValueMessageStatementContent)
                            statement = CSCValueMessageStatement.Instance().GetByPrimaryKey(itemParam.ValueMessageID, itemParam.StatementID);
                        CEStatementContents statementContents = null;

                        // Statement contents are loaded only for export, so the divider action
                        // leaves the arguments empty here.
                        if (_attachFile)
                        {
                            statementContents = CSCStatementContent.Instance().GetByForeignKey(itemParam.StatementID, OrderBy: enColStatementContent.DisplayOrder);
                        }
                        if (statement == null) statement = new CEValueMessageStatement();
                        if (statementContents == null) statementContents = new CEStatementContents();

                        Boolean first = true;
                        foreach (CEStatementContent statementContent in statementContents)
                        {
                            if (! first)
                            {
                                arguments.Append(",");
                            }
                            else
                            {
                                first = false;
                            }
                            arguments.Append(statementContent.ContentID.ToString());
                        }

                        // For a divider with a value message, one entry is built per statement of
                        // that value message in DisplayOrder. Each entry gives the statement ID,
                        // the expected divider file name and the titles for that statement.
                        if (Action == CONTENT_EXPORT_ACTION_TYPE_DIVIDER_SLIDE && itemParam.HasValueMessageID())
                        {
                            List<object> _verifyExistsData = new List<object>();

                            CEValueMessageStatements statements = null;
                            statements = CSCValueMessageStatement.Instance().GetByForeignKey(itemParam.ValueMessageID, 0, 0, 0, enColValueMessageStatement.DisplayOrder, true, 0, 0);
                            if (statements == null) statements = new CEValueMessageStatements();

                            foreach (CEValueMessageStatement statementItem in statements)
                            {
                                // StatementID is set on itemParam before each entry's names are
                                // read from it.
                                itemParam.StatementID = statementItem.StatementID;

                                _verifyExistsData.Add(new
                                       {
                                           StatementID = itemParam.StatementID.ToString(),
                                           VerifyExportFileName = String.Format(CONTENT_EXPORT_DIVIDER_SLIDE_FILENAME_FORMAT, itemParam.UniqueFileName),
                                           DividerSlideTitle = statementItem.ValueMessageIDName,
                                           DividerSlideSubtitle = statementItem.StatementIDName,

                                           UniqueFileName = itemParam.UniqueFileName
                                       });
                            }
                            // Reset to 0 so the output names added later are read with StatementID
                            // 0.
                            itemParam.StatementID = 0;

                            // The comma list is replaced by the JSON array of entries.
                            arguments.Clear();
                            arguments.Append(SerializeJSON(_verifyExistsData));

                            additionalParams.Add("DividerSlideIsUpdateVerifyExists", (1).ToString());
                        }
                        else
                        {
                            additionalParams.Add("DividerSlideTitle", statement.ValueMessageIDName);
                            additionalParams.Add("DividerSlideSubtitle", statement.StatementIDName);
                            additionalParams.Add("StatementID", itemParam.StatementID.ToString());

                            // Looks up the controller registered as "PluginEditor" to read its
                            // dossier mode. The mode is sent as 1 or 0, with 0 when no controller
                            // is returned.
                            CPluginEditorController ctrlPresentation = ProjectHandler.GetController<CPluginEditorController>("PluginEditor", true);
                            Boolean isDossierStatementModeRepositoryResource = ctrlPresentation != null ? ctrlPresentation.IsDossierStatementModeRepositoryResource() : false;
                            additionalParams.Add("IsDossierStatementModeRepositoryResource", ((isDossierStatementModeRepositoryResource == true) ? 1 : 0).ToString());
                        }
                    }
                }

                // Query items are action, pm (project number), attachment (tri-state as int) and
                // transmit 0. Each is URL-encoded and appended in insertion order.
                qs.Add("action", Action);
                qs.Add("pm", ((int) CAppManager.ProjectNo).ToString());
                qs.Add("attachment", ((int) IsAttachment).ToString());
                qs.Add("transmit", (0).ToString());
                foreach (String n in qs.Keys)
                {
                    dext_site_url = CUtils.AppendQueryStringItem(dext_site_url, n, qs[n].URLEncode());
                }

                additionalParams.Add("ProjectExporterHandlerClass", this.DynamicExportHandlerClassName(itemParam, Action, Arguments));
                additionalParams.Add("SiteURL", CAppManager.SiteURL);
                additionalParams.Add("ContextFilePathBase", CAppManager.FilePathBase);

                String ExportOutputFilePathBase = null;
                // Output goes to the cache directory for export with caching allowed, or for the
                // divider action. Otherwise, including merge and export with IsNoCache True, it
                // goes to the report handler's user export path.
                if ((_attachFile && IsNoCache != enCETriState.True) || (! IsValidateForExport && itemParam != null))
                {
                    ExportOutputFilePathBase = this.ContentExportCacheFilePathBase;
                    additionalParams.Add("ExportOutputFileName", itemParam.UniqueFileName);
                    // Thumbnail Request
                    additionalParams.Add("IsGenerateThumbnail", (1).ToString());
                    additionalParams.Add("ExportOutputThumbnailFilePathBase", Path.Combine(this.ContentExportCacheFilePathBase, "Thumbnails"));
                    // Thumbnails are requested at 960 by 720 in the Thumbnails subfolder.
                    additionalParams.Add("ExportOutputThumbnailWidth", (960).ToString());
                    additionalParams.Add("ExportOutputThumbnailHeight", (720).ToString());
                    // Divider Slide Request
                    if (File.Exists(this.DynamicExportDividerTemplateFilePath))
                    {
                        additionalParams.Add("TemplateDividerFilePath", this.DynamicExportDividerTemplateFilePath);
                        additionalParams.Add("ExportOutputDividerFilePathBase", this.ContentExportCacheFilePathBase);
                        additionalParams.Add("DividerSlideIsTruncateTitles", (1).ToString());
                        // Export also asks for a divider slide, using the divider file name
                        // format, plus a thumbnail named after the item. The divider action gets
                        // only the template and output location.
                        if (Action != CONTENT_EXPORT_ACTION_TYPE_DIVIDER_SLIDE)
                        {
                            additionalParams.Add("IsGenerateDividerSlide", (1).ToString());
                            additionalParams.Add("ExportOutputDividerFileName", String.Format(CONTENT_EXPORT_DIVIDER_SLIDE_FILENAME_FORMAT, itemParam.UniqueFileName));

                            additionalParams.Add("ExportOutputThumbnailFileName", itemParam.UniqueFileName);
                        }
                    }
                }
                else
                {
                    ExportOutputFilePathBase = ProjectHandler.GetReportHandlerInstance().UserExportPathBase;
                }
                additionalParams.Add("ExportOutputFilePathBase", ExportOutputFilePathBase);
                additionalParams.Add("IsNoCache", ((int) IsNoCache).ToString());

                switch (Action)
                {
                    case CONTENT_EXPORT_ACTION_TYPE_EXPORT:
                    case CONTENT_EXPORT_ACTION_TYPE_DIVIDER_SLIDE:
                        // The template path is sent only for export with the template present.
                        // FontType is sent for both actions, even when null.
                        if (_attachFile && File.Exists(this.DynamicExportTemplateFilePath))
                        {
                            additionalParams.Add("TemplateFilePath", this.DynamicExportTemplateFilePath);
                        }
                        additionalParams.Add("FontType", this.DynamicExportDefaultFontType);
                        break;

                    // Item holds a list here. For each item, the divider file is checked before
                    // the main file, and only names found in the cache are added. An item with
                    // both files adds the divider name and then "{UniqueFileName}.pptx".
                    case CONTENT_EXPORT_ACTION_TYPE_MERGE:
                        additionalParams.Add("MergeFilePathBase", this.ContentExportCacheFilePathBase);

                        CEUserContentExports exportItems = DeserializeParam<CEUserContentExports>(Item);

                        List<string> arguments2 = new List<string>();

                        if (exportItems == null) exportItems = new CEUserContentExports();

                        String[] verifyFormats = { CONTENT_EXPORT_DIVIDER_SLIDE_FILENAME_FORMAT, "{0}" };
                        foreach (CEUserContentExport item in exportItems)
                        {
                            foreach (String format in verifyFormats)
                            {
                                String checkFileName = String.Format(format + ".pptx", item.UniqueFileName);

                                if (File.Exists(Path.Combine(this.ContentExportCacheFilePathBase, checkFileName)))
                                {
                                    arguments2.Add(checkFileName);
                                }
                            }
                        }

                        arguments.Append(SerializeJSON(arguments2));

                        break;
                }

                // Arguments is added last, after every action-specific branch has finished writing
                // to the builder.
                additionalParams.Add("Arguments", arguments.ToString());

                data = new
                    {
                        ext_export_output_url = dext_site_url,
                        ext_export_output_params = additionalParams,
                        ext_export_output_file_name = ExportOutputFileName
                    };
            }

            return data;
        }

        #endregion UserContent

        #region ContextMenuExport

        /// <summary>
        /// Returns the components for a link editor foreign type. With IsCached, results are read
        /// from and written to a cache keyed by all five query arguments joined with underscores.
        /// An empty list is cached when the service returns null, and without IsCached the cache is
        /// neither read nor written.
        /// </summary>
        [System.Web.Services.WebMethod]
        public virtual CEComponents ComponentGetByForeignKey(int? LinkEditorForeignTypeID = (int) 0, enColComponent SortColumn = enColComponent.Name, Boolean SortAscending = true, int PageSize = 0, int PageNum = 0, Boolean IsCached = false)
        {
            CEComponents list = null;

            // Retrieve From Cache
            String _cacheKey = null;
            if (IsCached)
            {
                _cacheKey = String.Join("_", LinkEditorForeignTypeID.ForceString(), (int) SortColumn, SortAscending, PageSize, PageNum);
                list = CCacheManager.GetCacheItemEntity<CEComponents>(_cacheKey);
            }

            // Query Service
            if (list == null)
            {
                list = CSCComponent.Instance().GetByForeignKey(LinkEditorForeignTypeID, SortColumn, SortAscending, PageSize, PageNum);
                if (list == null) list = new CEComponents();

                if (IsCached) CCacheManager.SetAbsoluteCacheItemEntity<CEComponents>(list, _cacheKey);
            }

            if (list == null) list = new CEComponents();

            return list;
        }

        /// <summary>
        /// Default hooks returning empty lists of component IDs for subclasses to override; only
        /// the export list is exposed as a web method.
        /// </summary>
        [System.Web.Services.WebMethod]
        public virtual List<int> ComponentExportSupported()
        {
            return new List<int>();
        }

        public virtual List<int> ComponentListMergePermission()
        {
            return new List<int>();
        }

        #endregion ContextMenuExport
    }
}
