/*
 * Adds the editor's export endpoints: cleanup of temporary filter values, option-filtered
 * component and platform lists, file downloads for export thumbnails and key opinion leader
 * profile images, a redirect for the viewer action, and Study and KOL Manager report exports.
 * ExportReport picks the report from the EditorReportID field. For a Study it first stores the
 * selected IDs as temporary filter values under a new GUID, then asks EditorExportExcelReport for
 * a workbook or presentation object, and clears the values afterwards. EditorExportExcelReport
 * loads rows through EditorExportReportDataList and builds or reuses a cached column layout with
 * divider-slide callbacks. It then renders worksheets or configures a presentation from that
 * layout. Cases these overrides do not handle are passed to the base controller.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Services;
using Welravia.Library.Utils;
using Welravia.Web.Utils;
using Welravia.Web.Base;
using Base.Business.Entities;
using Base.Service.Client;

namespace Controller
{
    public partial class CPluginEditorController : CControllerBase
    {
        /// <summary>
        /// Web method that clears the temporary filter values stored under FilterID, using the same
        /// call ExportReport makes in its finally block with a null list. It returns true in every
        /// case: an empty or null FilterID skips the call, and any exception from the save is
        /// caught and dropped.
        /// </summary>
        [WebMethod(EnableSession = true)]
        public bool CleanupEditorTempFilterValues(string FilterID)
        {
            if (CLibraryUtils.ForceString(FilterID) != "")
            {
                try
                {
                    CSCEditorTempUserFilterValue.Instance().SaveAllByFilterEntityType(
                        CAppManager.AppSettings,
                        FilterID,
                        0,
                        null);
                }
                catch (Exception e) { }
            }
            return true;
        }

        /// <summary>
        /// Components matching the ResourceCategory option filter; a null result from the filter is
        /// replaced by an empty collection, so callers never receive null.
        /// </summary>
        [WebMethod(EnableSession = true)]
        public virtual CEComponents ComponentListResourceCategoryAdmin()
        {
            CEComponents entity = GetOptionFilteredComponents(enCPluginEditorComponentFilterType.ResourceCategory, true);
            if (entity == null)
                entity = new CEComponents();

            return entity;
        }

        /// <summary>
        /// Components that pass the IsDisableRepository filter with these flag arguments; a null
        /// result is also turned into an empty collection.
        /// </summary>
        public CEComponents ComponentListRepositorySupported()
        {
            CEComponents entity = GetOptionFilteredComponents(enCPluginEditorComponentFilterType.IsDisableRepository, false, true, true);
            if (entity == null)
                entity = new CEComponents();

            return entity;
        }

        /// <summary>
        /// Builds a render option that holds only the requested ComponentID.
        /// </summary>
        [WebMethod(EnableSession = true)]
        [CAttributeEditorComponentUserRole(IsContextComponentAccess = true)]
        public virtual CRefComponentRenderOption RenderOptionReferenceComponentView(int _EditorGroupID = 0, [CAttributePopulateParameter(ParamType = enCAttributeEditorComponentParamType.EditorGroupComponentID)] int _FromComponentID = 0, int ComponentID = 0, string ExtArgs = null)
        {
            CRefComponentRenderOption renderOption = new CRefComponentRenderOption()
            {
                ComponentID = ComponentID,
            };

            return renderOption;
        }

        /// <summary>
        /// Platforms passing the IsUnmanaged filter, with a null result turned into an empty
        /// collection.
        /// </summary>
        public CEPlatforms PlatformListUnmanaged()
        {
            CEPlatforms entity = GetOptionFilteredPlatforms(enCPluginEditorPlatformFilterType.IsUnmanaged, true);
            if (entity == null)
                entity = new CEPlatforms();

            return entity;
        }

        /// <summary>
        /// Platforms passing the IsDisableRepository filter with these flag arguments, normalized
        /// from null to an empty collection.
        /// </summary>
        public CEPlatforms PlatformListRepositorySupported()
        {
            CEPlatforms entity = GetOptionFilteredPlatforms(enCPluginEditorPlatformFilterType.IsDisableRepository, false, true, true);
            if (entity == null)
                entity = new CEPlatforms();

            return entity;
        }

        /// <summary>
        /// Maps a download type to a file on disk. The base controller is asked first, and the two
        /// export-specific types are handled here only when it returns null. An unknown type or a
        /// missing file leaves the result null.
        /// </summary>
        public override CFileDownloadDetail GetDownloadFileDetail(string downloadTypeID)
        {
            CFileDownloadDetail fileDetail = base.GetDownloadFileDetail(downloadTypeID);
            if (fileDetail == null)
            {
                string downloadType = downloadTypeID;
                switch (downloadType)
                {
                    // Thumbnail: the URL-decoded Name query value plus .png, inside the Thumbnails
                    // folder of the export cache path. For Name=abc the candidate is
                    // Thumbnails/abc.png. If the name resolves outside that folder (for example
                    // ../x) or the file does not exist, Placeholder.png from the same folder is
                    // used instead.
                    case @"_ExportThumbnail":
                        string fileName = Welravia.Web.Utils.CUtils.URLDecode(HttpContext.Current.Request.QueryString["Name"]);
                        if (CLibraryUtils.ForceString(fileName) != "")
                        {
                            string thumbnailFolderPath = System.IO.Path.Combine(ContentExportCacheFilePathBase, "Thumbnails");
                            string filePath = System.IO.Path.Combine(thumbnailFolderPath, string.Format("{0}.png", fileName));
                            if (!IsThumbnailPathInFolder(filePath, thumbnailFolderPath) || !System.IO.File.Exists(filePath))
                                filePath = System.IO.Path.Combine(thumbnailFolderPath, "Placeholder.png");

                            // The placeholder may itself be absent, so existence is checked again;
                            // if it is missing, the result stays null.
                            if (filePath != null && System.IO.File.Exists(filePath))
                            {
                                fileDetail = new CFileDownloadDetail()
                                {
                                    FilePath = filePath,
                                };
                            }
                        }
                        break;

                    // Profile image: KeyOpinionLeaderID from the query is forced to an int and
                    // passed with isTempImage and cleanupTempFolder both false, so the stored
                    // original or the placeholder is returned without resizing. An empty path
                    // means no file was found, and the result stays null.
                    case @"_ProfileKOL":
                        int kolID = CLibraryUtils.ForceInt(Welravia.Web.Utils.CUtils.URLDecode(HttpContext.Current.Request.QueryString["KeyOpinionLeaderID"]));
                        string imgPath = KeyOpinionLeaderProfileImagePath(kolID, true, false, false, KOL_MANAGER_EXPORT_PROFILE_IMAGE_SIZE, true, false);
                        if (CLibraryUtils.ForceString(imgPath) != "")
                        {
                            fileDetail = new CFileDownloadDetail()
                            {
                                FilePath = imgPath,
                            };
                        }
                        break;
                }
            }
            return fileDetail;
        }

        /// <summary>
        /// Resolves both paths to absolute form, collapsing parts such as .., and checks
        /// containment by prefix, ignoring case. The separator appended to the folder stops a
        /// sibling such as Thumbnails2/a.png from matching Thumbnails. For example,
        /// Thumbnails/../x.png resolves outside the folder and returns false.
        /// </summary>
        private static bool IsThumbnailPathInFolder(string filePath, string folderPath)
        {
            string fullFolder = Path.GetFullPath(folderPath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string fullFile = Path.GetFullPath(filePath);
            return fullFile.StartsWith(fullFolder, StringComparison.OrdinalIgnoreCase);
        }
    
        /// <summary>
        /// The stored image is found by file name alone: the first file in the base folder named
        /// with the ID followed by any extension. When isTempImage is set with rounding or a
        /// positive size, a derived copy under _temp is returned instead. cleanupTempFolder instead
        /// deletes that ID's temp folder and returns the source path. When fallbackPlaceholder is
        /// false, any placeholder result becomes null, including a temp copy of the placeholder.
        /// </summary>
        public static string KeyOpinionLeaderProfileImagePath(int keyOpinionLeaderID, bool fallbackPlaceholder = true, bool isTempImage = false, bool isRounded = false, int tempImageSize = KOL_MANAGER_EXPORT_PROFILE_IMAGE_SIZE, bool canCacheTempFile = true, bool cleanupTempFolder = false) 
        {
            // Return file path of profile image associated to key opinion leader based on its ID.
            string imgPath = null;

            // The base folder is computed once from an empty entity's file settings and kept in
            // the application cache under BasePath_ProfileKOL, so later calls skip
            // PopulateFileEntityValues.
            string profileKOL_BasePath = CCacheManager.GetCacheItem("BasePath_ProfileKOL") as string;
            if (profileKOL_BasePath == null)
            {
                CEKeyOpinionLeader kol = new CEKeyOpinionLeader();
                CBaseServiceEntity.PopulateFileEntityValues(kol);

                profileKOL_BasePath = kol.BaseDestinationFolderPath;
                CCacheManager.SetAbsoluteCacheItem("BasePath_ProfileKOL", profileKOL_BasePath);
            }

            string filePath = null;
            // ID 0 never searches the folder and goes straight to the placeholder. For ID 42 the
            // pattern 42.* matches 42.jpg or 42.png; if several files match, the first one in the
            // directory listing wins.
            if (keyOpinionLeaderID != 0)
            {
                string[] fileList = System.IO.Directory.GetFiles(profileKOL_BasePath, string.Format("{0}.*", keyOpinionLeaderID));
                if (fileList != null && fileList.Any())
                    filePath = fileList.First();
            }

            // usePlaceholder records whether the real image was missing. It later chooses the temp
            // folder, the prefix of the temp file name, and the final null check.
            bool usePlaceholder = (filePath == null || !File.Exists(filePath));
            if (usePlaceholder)
                filePath = Path.Combine(profileKOL_BasePath, "Placeholder.png");

            // If the placeholder is missing as well, imgPath stays null.
            if (filePath != null && File.Exists(filePath))
            {
                imgPath = filePath;
            }
            
            // Handle temp image creation.
            if (isTempImage && (isRounded || tempImageSize > 0) || cleanupTempFolder)
            {
                // This block is reached when (isTempImage && (isRounded || tempImageSize > 0)) ||
                // cleanupTempFolder holds, since && binds tighter than ||; a cleanup request
                // enters it even when isTempImage is false. Temp copies live in a _temp folder
                // beside the source image. Real images get one subfolder per ID, while placeholder
                // copies share the _temp folder itself.
                string tempProfileKOL_BasePath = Path.Combine(Path.GetDirectoryName(filePath), "_temp");
                if (!usePlaceholder && keyOpinionLeaderID != 0)
                {
                    tempProfileKOL_BasePath = System.IO.Path.Combine(tempProfileKOL_BasePath, keyOpinionLeaderID.ToString());
                }

                // Cleanup deletes only a per-ID subfolder. With a placeholder or ID 0, neither
                // branch runs, so shared placeholder copies are kept and no temp file is made.
                if (cleanupTempFolder && !usePlaceholder && keyOpinionLeaderID != 0)
                {
                    // Cleanup temp folder.
                    CUtils.DeleteDirectory(tempProfileKOL_BasePath);
                }
                else if (!cleanupTempFolder)
                {
                    if (!System.IO.Directory.Exists(tempProfileKOL_BasePath))
                        Welravia.Web.Utils.CUtils.CreateDirectory(tempProfileKOL_BasePath);

                    // The name encodes the variant, so each size and shape is cached separately.
                    // ID 42, rounded, size 120 and a .jpg source give 42_rnd_120px.jpg; an
                    // unrounded placeholder at 120 gives 0_def_120px.png.
                    string tempFilePath = Path.Combine(tempProfileKOL_BasePath, string.Format("{0}_{1}_{2}{3}",
                        (!usePlaceholder ? keyOpinionLeaderID : 0),
                        (isRounded ? "rnd" : "def"),
                        tempImageSize + "px",
                        Path.GetExtension(imgPath)));

                    // An existing temp file is reused unless canCacheTempFile is false, in which
                    // case it is rebuilt from imgPath on every call. The rounded variant takes the
                    // single size; otherwise tempImageSize is passed as both width and height.
                    if (!canCacheTempFile || !System.IO.File.Exists(tempFilePath))
                    {
                        if (isRounded)
                            CUtils.SaveRoundedImage(imgPath, tempFilePath, tempImageSize);
                        else
                            CUtils.SaveResizedImage(imgPath, tempFilePath, tempImageSize, tempImageSize);
                    }

                    imgPath = tempFilePath;
                }
            }

            // Applied last, so a placeholder is withheld even after a temp copy of it was
            // produced.
            if (usePlaceholder && !fallbackPlaceholder)
                imgPath = null;

            return imgPath;
        }

        /// <summary>
        /// Handles redirect links whose query carries encrypted action and ctx values. When ctx is
        /// present, it is JSON for CPluginEditorRedirectParamBase and becomes the redirect
        /// parameters.
        /// </summary>
        public override CModuleRedirectParam GetModuleRedirectParam(CWebMethodRequest methodRequest, string name, string URL, NameValueCollection queryString)
        {
            CModuleRedirectParam moduleRedirect = null;

            bool baseIncluded = false;
            string action = null, ctx = null;
            CPluginEditorRedirectParamBase redirectParam = null;

            // A failed decrypt or deserialization is caught and leaves whatever had already been
            // assigned, for example action as null, which then falls through to the base handling.
            try
            {
                action = CUtils.Decrypt(queryString["action"]);
                ctx = CUtils.Decrypt(queryString["ctx"]);
                if (CLibraryUtils.ForceString(ctx) != "")
                    redirectParam = CEntitiesRenderer.DeserializeJSON<CPluginEditorRedirectParamBase>(ctx);
            }
            catch (Exception e){ }

            // baseIncluded true means this override produced the result. Only the viewer action
            // keeps it true; the default case clears it, so the base controller handles every
            // other action, including a null one.
            baseIncluded = true;
            switch (action)
            {
                // viewer redirects to a fixed module and view type with the DataEntityViewer
                // control. Parameters may be null if ctx was empty or could not be read.
                case "viewer":
                    moduleRedirect = new CModuleRedirectParam();
                    moduleRedirect.ModuleID = 1202;
                    moduleRedirect.ModuleViewType = 10;
                    moduleRedirect.ControlName = "DataEntityViewer";
                    moduleRedirect.Parameters = redirectParam;
                    break;
                default:
                    baseIncluded = false;
                    break;
            }

            if (!baseIncluded)
                moduleRedirect = base.GetModuleRedirectParam(methodRequest, name, URL, queryString);

            return moduleRedirect;
        }

        /// <summary>
        /// Builds the export file for editor reports and returns its path. EditorReportID selects
        /// the case. An unknown ID, or an export type that a case does not support, sets
        /// reportBaseUsed to false, so base.ExportReport produces the file instead.
        /// </summary>
        protected override string ExportReport(CReportHandlerBase instance, enCReportExportType reportExportType, string destFolderPathBase, string fileName)
        {
            string filePath = null;

            bool reportBaseUsed = true;
            enCEEditorExportReportType reportID = CUtils.ForceValidEnumValue(instance.GetReportField("EditorReportID"), enCEEditorExportReportType.None);
            switch (reportID)
            {
                // Study: the selected study IDs are written as temporary filter values under a
                // fresh GUID, and the same GUID is added to the report fields as FilterID.
                case enCEEditorExportReportType.Study:
                    string filterID = Guid.NewGuid().ToString();
                    try
                    {
                        CEEditorTempUserFilterValues fvList = new CEEditorTempUserFilterValues();
                        // Both the JSON array and the single StudyID contribute.
                        // ListSelectionID_JSON [3,5] with StudyID 7 yields 3, 5, 7. Duplicates are
                        // kept, so StudyID 5 with the same list yields 5 twice.
                        string listSelectionJSON = CLibraryUtils.ForceString(instance.GetReportField("ListSelectionID_JSON"));

                        List<int> studyIDList = new List<int>();
                        if (listSelectionJSON != "")
                        {
                            int[] listSelection = DeserializeParam<int[]>(listSelectionJSON);
                            if (listSelection != null)
                                studyIDList.AddRange(listSelection);
                        }

                        int studyID = CLibraryUtils.ForceInt(instance.GetReportField("StudyID"));
                        if (studyID != 0)
                            studyIDList.Add(studyID);

                        instance.ReportFields.Add("FilterID", filterID);

                        foreach (int studyIDItem in studyIDList)
                        {
                            fvList.Add(new CEEditorTempUserFilterValue()
                            {
                                EntityTypeID = 0,
                                FilterValueNumeric = studyIDItem,
                            });
                        }

                        // Each value gets the signed-in user, the shared FilterID and a 1-based
                        // ItemID in selection order, so 3, 5, 7 become items 1, 2, 3.
                        int userID = AuthUserID;
                        for (int i = 0; i < fvList.Count; i++)
                        {
                            CEEditorTempUserFilterValue fvItem = fvList[i];
                            fvItem.UserID = userID;
                            fvItem.FilterID = filterID;
                            fvItem.ItemID = i + 1;
                        }

                        // Saves the whole list for this filter ID and entity type 0, the same key
                        // that the finally block clears.
                        CSCEditorTempUserFilterValue.Instance().SaveAllByFilterEntityType(
                            CAppManager.AppSettings,
                            filterID,
                            0,
                            fvList);

                        // Only Excel is built in this case; any other type sets reportBaseUsed to
                        // false and is exported by the base class once the case ends.
                        if (reportExportType == enCReportExportType.Excel)
                        {
                            CExcel excel = (CExcel)EditorExportExcelReport(
                                instance,
                                reportID,
                                reportExportType);

                            // The destination folder serves as the image base, and the value
                            // returned by Export is combined with that folder to form the returned
                            // path.
                            excel.BaseImagesPath = destFolderPathBase;
                            filePath = System.IO.Path.Combine(destFolderPathBase, excel.Export(fileName));
                        }
                        else
                        {
                            reportBaseUsed = false;
                        }
                    }
                    catch (Exception ex)
                    {
                        // Errors are logged and rethrown, so the caller still sees the failure;
                        // the finally block runs either way.
                        CUtils.Log(ex, true);
                        throw;
                    }
                    finally
                    {
                        // Clears the temporary filter values with a null list whether the export
                        // succeeded or threw. Errors from this cleanup are caught, so they cannot
                        // replace an exception already in flight.
                        if (CLibraryUtils.ForceString(filterID) != "")
                        {
                            try
                            {
                                CSCEditorTempUserFilterValue.Instance().SaveAllByFilterEntityType(
                                    CAppManager.AppSettings,
                                    filterID,
                                    0,
                                    null);
                            }
                            catch (Exception e) { }
                        }
                    }
                    break;

                // KOL Manager supports Excel and PPT. Both objects come from
                // EditorExportExcelReport, which returns a CExcel for Excel and a CPresentationV2
                // for PPT, matching these casts.
                case enCEEditorExportReportType.KOL_Manager:
                    try
                    {
                        if (reportExportType == enCReportExportType.Excel)
                        {
                            CExcel excel = (CExcel)EditorExportExcelReport(
                                instance,
                                reportID,
                                reportExportType);

                            excel.BaseImagesPath = destFolderPathBase;
                            filePath = System.IO.Path.Combine(destFolderPathBase, excel.Export(fileName));
                        }
                        else if (reportExportType == enCReportExportType.PPT)
                        {
                            EditorExporter.CPresentationV2 sheet = (EditorExporter.CPresentationV2)EditorExportExcelReport(
                               instance,
                               reportID,
                               reportExportType);

                            // The presentation is given the destination folder and file name, and
                            // its return value is used as the path as it is, unlike the Excel
                            // branch.
                            filePath = sheet.Export(destFolderPathBase, fileName);
                        }
                        else
                        {
                            reportBaseUsed = false;
                        }
                    }
                    catch (Exception ex)
                    {
                        CUtils.Log(ex, true);
                        throw;
                    }
                    break;

                default:
                    reportBaseUsed = false;
                    break;
            }

            if (!reportBaseUsed)
                filePath = base.ExportReport(instance, reportExportType, destFolderPathBase, fileName);

            return filePath;
        }

        /// <summary>
        /// Returns the numeric EditorReportID values that ExportReport switches on.
        /// </summary>
        public int ExportReportID_Study()
        {
            return (int)enCEEditorExportReportType.Study;
        }

        public int ExportReportID_KOL_Manager()
        {
            return (int)enCEEditorExportReportType.KOL_Manager;
        }

        /// <summary>
        /// Loads the rows to export. Study returns an empty list. KOL_Manager loads the single
        /// record named by EntityTypeID (KOL, Event or Activity) and ItemID, and adds it only if it
        /// is found with a non-zero ID. An unknown entity type or a missing record therefore also
        /// yields an empty list.
        /// </summary>
        protected virtual List<object> EditorExportReportDataList(CReportHandlerBase instance, enCEEditorExportReportType reportID) 
        {
            List<object> dataList = new List<object>();
            switch (reportID)
            {
                case enCEEditorExportReportType.Study:
                    // Do nothing, uses generator.
                    break;

                case enCEEditorExportReportType.KOL_Manager:
                    {
                        string entityType = instance.GetReportField("EntityTypeID");
                        int itemID = CLibraryUtils.ForceInt(instance.GetReportField("ItemID"));

                        CExtendedFilterLookup opt = new CExtendedFilterLookup();
                        // CanAdmin from the report fields is passed through the lookup options for
                        // every entity type; Event also asks for summary fields.
                        opt.Add("CanAdmin", CLibraryUtils.ForceInt(instance.GetReportField("CanAdmin"), -1));
                        switch (entityType)
                        {
                            case "KOL":
                                {
                                    CEKeyOpinionLeader kol = KeyOpinionLeaderGetByPrimaryKey(itemID,true, opt);
                                    if(kol != null && kol.KeyOpinionLeaderID != 0)
                                        dataList.Add(kol);
                                }
                                break;

                            case "Event":
                                {
                                    opt.Add("IsLoadSummaryFields", 1);
                                    CEEvent evnt = EventGetByPrimaryKey(itemID, true, opt);
                                    if (evnt != null && evnt.EventID != 0)
                                        dataList.Add(evnt);
                                }
                                break;

                            case "Activity":
                                {
                                    CEActivity activity = ActivityGetByPrimaryKey(itemID, true, opt);
                                    if (activity != null && activity.ActivityID != 0)
                                        dataList.Add(activity);
                                }
                                break;
                        }
                    }
                    break;
            }

            return dataList;
        }

        /// <summary>
        /// Builds the export object for a report: a filled CExcel for Excel, a configured
        /// CPresentationV2 for PPT, or null for any other type. entityType defaults to CEStudy. It
        /// forms part of the cache key and is passed to the cache, the init hook and the row
        /// renderer.
        /// </summary>
        protected virtual object EditorExportExcelReport(CReportHandlerBase instance, enCEEditorExportReportType reportID, enCReportExportType exportType, Type entityType = null) 
        {
            object instanceResult = null;

            if (entityType == null)
                entityType = typeof(CEStudy);

            List<object> dataList = EditorExportReportDataList(instance, reportID);

            // The template field depends on the export type: PPT reads TemplateFileNamePPT, Excel
            // reads TemplateFileNameExcel, and anything else reads TemplateFileName.
            string templateFileNameField = "TemplateFileName";
            switch (exportType)
            {
                case enCReportExportType.PPT:
                    templateFileNameField = "TemplateFileNamePPT";
                    break;

                case enCReportExportType.Excel:
                    templateFileNameField = "TemplateFileNameExcel";
                    break;
            }

            string templateFileName = CLibraryUtils.ForceString(instance.GetReportField(templateFileNameField));

            // Export report.
            if (dataList == null)
                dataList = new List<object>();

            // The layout is cached per report number, entity type name and EntityTypeID field, for
            // example EditorExportReport_Cache_<report number>_CEStudy_Event. One entry is shared
            // across users and templates, so everything inside the if block runs only on a cache
            // miss. The callbacks stored in the entry live as long as the entry does.
            string exportCacheKey = string.Format("EditorExportReport_Cache_{0}_{1}_{2}", (int)reportID, entityType.Name, instance.GetReportField("EntityTypeID"));
            CExportCacheEditorSummary exportCache = CCacheManager.GetCacheItem(exportCacheKey) as CExportCacheEditorSummary;
            if (exportCache == null)
            {
                CPropertyDetails propertyDetails = null;

                string editorExportMode_Method = null;
                string editorExport_Method = null;

                string title = null;
                bool isMetadataDefault = false;
                
                // Study columns come from metadata. KOL Manager columns come from the detail-view
                // render options for the entity type, with isMetadataDefault set. An EntityTypeID
                // other than KOL, Event or Activity leaves renderOptions null, which is still
                // wrapped in CPropertyDetails.
                switch (reportID) 
                {
                    case enCEEditorExportReportType.Study:
                        editorExportMode_Method = "EditorStudyExportMode";
                        editorExport_Method = "EditorStudy";
                        title = "Study";
                        break;

                    case enCEEditorExportReportType.KOL_Manager:
                        {
                            string entityTypeID = instance.GetReportField("EntityTypeID");
                            CEditorRenderFields renderOptions = null;

                            title = "KOL Manager";
                            switch (entityTypeID)
                            {
                                case "KOL":
                                    renderOptions = KOL_RenderOptionsDetailView(true, true);
                                    break;

                                case "Event":
                                    renderOptions = KOL_EventRenderOptionsDetailView(true, true);
                                    break;

                                case "Activity":
                                    renderOptions = KOL_ActivityRenderOptionsDetailView(true, true);
                                    break;
                            }

                            propertyDetails = new CPropertyDetails(renderOptions);
                            isMetadataDefault = true;
                        }
                        break;
                }

                // Metadata lookup: the EditorStudyExportMode properties are tried first, and
                // EditorStudy is used only when that gives null or an empty set.
                if (propertyDetails == null)
                {
                    if(editorExportMode_Method != null || editorExport_Method != null)
                    {
                        propertyDetails = GetMetadataProperties(0, editorExportMode_Method);
                        if (propertyDetails == null || !propertyDetails.Any())
                            propertyDetails = GetMetadataProperties(0, editorExport_Method);
                    }
                }

                exportCache = new CExportCacheEditorSummary(propertyDetails, entityType,isMetadataDefault) 
                { 
                    Title = title,
                };

                // Divider callbacks are stored in the cache under fixed names, and each takes one
                // data item. For KOL Manager, the title is the item's Name cast to the entity
                // type, and the subtitle is a fixed label.
                Func<object,string> getDividerTitle_Logic = null;
                Func<object,string> getDividerSubTitle_Logic = null;
                EditorExporter.EventConfigureSlide onConfigureDividerSlide_Logic = null;
                switch (reportID)
                {
                    case enCEEditorExportReportType.KOL_Manager:
                        {
                            string entityTypeID = instance.GetReportField("EntityTypeID");
                            string dividerSubTitle = null;
                            switch (entityTypeID)
                            {
                                case "KOL":
                                    getDividerTitle_Logic = (o) => { return (o as CEKeyOpinionLeader).Name; };
                                    dividerSubTitle = "Key Opinion Leader";

                                    if(onConfigureDividerSlide_Logic == null)
                                    {
                                        onConfigureDividerSlide_Logic = (pres, item, slide) => 
                                        {            
                                            CEKeyOpinionLeader kol = (CEKeyOpinionLeader)item;
                                            Aspose.Slides.Shape shape = slide.FindShape("%%LABEL_SLIDE_SUBTITLE%%");
                                            if(shape != null)
                                            {
                                                // Profile image.
                                                string profileKOL_FilePath = KeyOpinionLeaderProfileImagePath(kol.KeyOpinionLeaderID, true, true, true, CPluginEditorController.KOL_MANAGER_EXPORT_PROFILE_IMAGE_SIZE);
                                                
                                                int subsubtitleXOffsetCm = EditorExporter.CPresentationV2.ConvertFromCM(0.2);
                                                int profileImageXOffsetCm = EditorExporter.CPresentationV2.ConvertFromCM(0.5);

                                                // Profile image divider line.
                                                int dividerYOffsetCm = shape.Y + shape.Height + profileImageXOffsetCm;
                                                Aspose.Slides.Shape dividerShape = slide.Shapes.AddLine(
                                                    new System.Drawing.Point(shape.X + subsubtitleXOffsetCm, dividerYOffsetCm),
                                                    new System.Drawing.Point(shape.X + shape.Width - subsubtitleXOffsetCm, dividerYOffsetCm));

                                                dividerShape.LineFormat.ForeColor = GetExportCacheColorFromHTML(exportCache, "ProfileImageDividerColor", "#F0F0F0");
                                                shape = pres.AddSlideImage(
                                                    slide,
                                                    profileKOL_FilePath,
                                                    shape.X + subsubtitleXOffsetCm, dividerShape.Y + profileImageXOffsetCm,
                                                    0,
                                                    0,
                                                    false,
                                                    true);
                                            }
                                        };
                                    }

                                    exportCache.SetCacheItem("OnConfigureDividerSlide", onConfigureDividerSlide_Logic);
                                    break;

                                case "Event":
                                    getDividerTitle_Logic = (o) => { return (o as CEEvent).Name; };
                                    dividerSubTitle = "Event";
                                    break;

                                case "Activity":
                                    getDividerTitle_Logic = (o) => { return (o as CEActivity).Name; };
                                    dividerSubTitle = "Activity";
                                    break;
                            }

                            // Captures the label for this cache entry, so the subtitle is Key
                            // Opinion Leader, Event or Activity; an unknown type captures null,
                            // which this callback returns as is.
                            getDividerSubTitle_Logic = (o) => { return dividerSubTitle; };
                        }
                        break;
                }

                // Defaults, used by Study: an empty divider title, and the report title (Study) as
                // the subtitle.
                if (getDividerTitle_Logic == null)
                    getDividerTitle_Logic = (o) => { return ""; };

                if (getDividerSubTitle_Logic == null)
                {
                    // Add default subtitle.
                    if(getDividerSubTitle_Logic == null)
                        getDividerSubTitle_Logic = (o) => { return title; };
                }

                exportCache.SetCacheItem("OnGetDividerTitle", getDividerTitle_Logic);
                exportCache.SetCacheItem("OnGetDividerSubTitle", getDividerSubTitle_Logic);

                // The init hook runs before the entry is cached, so anything an override adds is
                // built once per cache key.
                EditorExportInitCache(exportCache, instance, reportID, exportType, entityType);
                CCacheManager.SetAbsoluteCacheItem(exportCacheKey, exportCache);
            }

            // The template field holds a file name, and GetTemplateFilePath maps its base name and
            // extension to a full path. A path that does not exist is dropped, so the export
            // continues without a template.
            if (templateFileName != "")
                templateFileName = instance.GetTemplateFilePath(System.IO.Path.GetFileNameWithoutExtension(templateFileName), System.IO.Path.GetExtension(templateFileName));

            if (CLibraryUtils.ForceString(templateFileName) != "" && !System.IO.File.Exists(templateFileName))
                templateFileName = null;

            if (exportType == enCReportExportType.Excel)
            {
                CExcel excel = null;
                int startRowIndex = 0, rowIndex = 0, colIndex = 0, colPageSize = 0;
                SpreadsheetGear.IRange usedRange;

                // Start export.
                if (CLibraryUtils.ForceString(templateFileName) != "")
                    excel = new CExcel(templateFileName);

                if (excel == null)
                    excel = new CExcel();

                instanceResult = excel;

                // If the template has render settings, the first one sets the header row:
                // StartRowIndex plus OffsetRow, each clamped at 0. For example, 2 and 1 give row
                // 3.
                bool hasListTemplateSetting = excel.TemplateRenderSettings != null && excel.TemplateRenderSettings.Any();
                if (hasListTemplateSetting)
                {
                    excel.RenderSetting = excel.TemplateRenderSettings.First();
                    startRowIndex = Math.Max(excel.RenderSetting.StartRowIndex, 0);
                    startRowIndex += Math.Max(excel.RenderSetting.OffsetRow, 0);
                }

                SpreadsheetGear.ISheet originSheet = null;
                List<SpreadsheetGear.ISheet> originSheetDetailList = new List<SpreadsheetGear.ISheet>();

                // Extra sheets are copies of the active sheet, so they keep the template's layout.
                // Documents is made first, then sections are copied in reverse list order, each
                // right after the active sheet. Section titles become sheet names and are looked
                // up by name when rendering.
                if (exportCache.DocumentProperties.Any())
                {
                    originSheet = excel.ActiveWorksheet.CopyAfter(excel.ActiveWorksheet);
                    originSheet.Name = "Documents";
                }

                for (int i = exportCache.SectionDetailList.Count - 1; i >= 0; i--)
                {
                    CExportCacheEditorSectionDetail sectionDetail = exportCache.SectionDetailList[i];
                    SpreadsheetGear.ISheet subSheet = excel.ActiveWorksheet.CopyAfter(excel.ActiveWorksheet);
                    subSheet.Name = CLibraryUtils.ForceString(sectionDetail.Title);

                    originSheetDetailList.Add(subSheet);
                }

                // Main sheet: a bold header row of DefaultProperties display names, then the data
                // rows. SetWorksheetCellText advances colIndex, so after the loop colIndex is the
                // column count of the styled range. colPageSize carries the target sheet index and
                // is still 0 here.
                rowIndex = startRowIndex;
                colIndex = 0;
                
                // Render default type.
                foreach (CPropertyDetail prop in exportCache.DefaultProperties)
                {
                    excel.SetWorksheetCellText(ref rowIndex, ref colIndex, prop.DisplayName, colPageSize);
                }

                usedRange = excel.ApplyCellRangeRenderStyles(rowIndex, 0, 1, colIndex, true);
                usedRange.Font.Bold = true;

                rowIndex++;

                OnRenderExcelPropertyDataRows(excel, entityType, exportCache.DefaultProperties, exportCache, dataList, ref rowIndex, ref colIndex, isSectionDetail: false);

                // Render detail type.
                foreach (CExportCacheEditorSectionDetail sectionDetail in exportCache.SectionDetailList)
                {
                    // Each section sheet is found by its title, made active, and filled from
                    // startRowIndex in the same way, with isSectionDetail true; colPageSize passes
                    // that sheet's index into the cell writes.
                    SpreadsheetGear.IWorksheet activeSheet = excel.Workbook.Worksheets[sectionDetail.Title];
                    colPageSize = activeSheet.Index;

                    excel.SetActiveWorksheet(colPageSize);

                    rowIndex = startRowIndex;
                    colIndex = 0;

                    // Render header columns.
                    foreach (CPropertyDetail prop in sectionDetail.Properties)
                    {
                        excel.SetWorksheetCellText(ref rowIndex, ref colIndex, prop.DisplayName, colPageSize);
                    }

                    usedRange = excel.ApplyCellRangeRenderStyles(rowIndex, 0, 1, colIndex, true);
                    usedRange.Font.Bold = true;

                    rowIndex++;

                    OnRenderExcelPropertyDataRows(excel, entityType, sectionDetail.Properties, exportCache, dataList, ref rowIndex, ref colIndex, isSectionDetail: true);
                }

                // Render document.
                if (originSheet != null)
                {
                    // The Documents sheet is filled last in the same way from DocumentProperties,
                    // also with isSectionDetail true.
                    colPageSize = originSheet.Index;

                    excel.SetActiveWorksheet(colPageSize);

                    rowIndex = startRowIndex;
                    colIndex = 0;

                    foreach (CPropertyDetail prop in exportCache.DocumentProperties)
                    {
                        excel.SetWorksheetCellText(ref rowIndex, ref colIndex, prop.DisplayName, colPageSize);
                    }

                    usedRange = excel.ApplyCellRangeRenderStyles(rowIndex, 0, 1, colIndex, true);
                    usedRange.Font.Bold = true;

                    rowIndex++;

                    OnRenderExcelPropertyDataRows(excel, entityType, exportCache.DocumentProperties, exportCache, dataList, ref rowIndex, ref colIndex, isSectionDetail: true);
                }

                // Final formatting for every sheet: used cells are wrapped and top-aligned, all
                // cells get thin #F0F0F0 borders, and the header row at startRowIndex is centred
                // across the columns of the sheet's Cells range.
                foreach (SpreadsheetGear.IWorksheet worksheet in excel.Workbook.Sheets)
                {
                    usedRange = worksheet.UsedRange;
                    usedRange.WrapText = true;
                    usedRange.VerticalAlignment = SpreadsheetGear.VAlign.Top;

                    usedRange = worksheet.Cells;
                    usedRange.Borders.Weight = SpreadsheetGear.BorderWeight.Thin;
                    usedRange.Borders.Color = System.Drawing.ColorTranslator.FromHtml("#F0F0F0");

                    usedRange = worksheet.Cells[startRowIndex, 0, startRowIndex, usedRange.ColumnCount - 1];
                    usedRange.HorizontalAlignment = SpreadsheetGear.HAlign.Center;
                    usedRange.VerticalAlignment = SpreadsheetGear.VAlign.Center;
                }

                // Selects the sheet made active last: Documents when present, otherwise the last
                // section sheet rendered.
                excel.ActiveWorksheet.Select();
            }
            else if (exportType == enCReportExportType.PPT)
            {
                // PPT: the presentation receives the template (which may be null), the layout
                // tokens, the loaded rows and the cache that carries the columns and divider
                // callbacks. ExportReport later calls its Export to write the file.
                instanceResult = new EditorExporter.CPresentationV2(templateFileName)
                {
                    TemplateTitleLayoutToken = "%%SLIDE_TITLE%%",
                    TemplateSectionLayoutToken = "%%SLIDE_SECTION%%",
                    TemplateContentLayoutToken = "%%SLIDE_CONTENT%%",
                    DataSource = dataList,
                    ExportDetail = exportCache,
                };
            }

            return instanceResult;
        }

        /// <summary>
        /// Extension hook, called once per cache miss with the new cache before it is stored; this
        /// version adds nothing.
        /// </summary>
        protected virtual void EditorExportInitCache(IExportCacheEditorReport exportCache, CReportHandlerBase instance, enCEEditorExportReportType reportID, enCReportExportType exportType, Type entityType) 
        {
            
        }
    }
}
