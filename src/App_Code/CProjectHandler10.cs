/*
 * Resolves download paths for access plan section files, builds their folders under the project
 * file base, clears planner caches and adds a CKEditor include to the global resource list. A user
 * handler subclass removes a user's permission records when the user is deleted or when
 * integrated-login roles are cleared. On integrated login for roles 1 and -1000 it also seeds two
 * permission records if the user has none. The remaining classes are serializable containers whose
 * constructors start every collection empty, strings as "", numbers at zero and flags false.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI;
using Welravia.Library;
using Welravia.Library.Utils;
using Welravia.Web.Base;
using Welravia.Web.Utils;
using Project10.Business.Entities;
using Project10.Service.Client;
using System.Linq;
using Base.Business.Entities;
using Base.Service.Client;


public partial class CProjectHandler10 : CProjectHandlerBase
{
    /// <summary>
    /// Handles only the "PlanSectionFile" type itself and passes every other type to the base
    /// handler. It returns null when the query id is missing or zero, when the lookup does not
    /// yield exactly one record, or when that record has FileID 0.
    /// </summary>
    public override CFileDownloadDetail GetDownloadFileDetail(string downloadTypeID)
    {
        if (downloadTypeID == "PlanSectionFile")
        {
            // A missing or unparsable PlanSectionFileID falls back to 0, which skips the lookup
            // and leads to a null result.
            int id = CLibraryUtils.ForceInt(HttpContext.Current.Request.QueryString["PlanSectionFileID"], 0);
            var exists = false;
            CEAccessPlanSectionFile10 sectionFile = null;
            if (id != 0)
            {
                // The lookup passes AuthUserID along with the id. A result with zero or several
                // records leaves sectionFile null.
                CEAccessPlanSectionFile10s sectionFileList = CSCAccessPlanSectionFile10.Instance().GetByForeignKey(0, 0, 0, 1, 1, AuthUserID, id);
                if (sectionFileList != null && sectionFileList.Count == 1)
                {
                    sectionFile = sectionFileList.First();
                }
                exists = sectionFile != null && sectionFile.FileID != 0;
            }

            if (exists)
            {
                var detail = new CFileDownloadDetail();
                // The extension argument is null, so the path uses the extension stored on the
                // record.
                detail.FilePath = GetAccessPlanSectionFilePath(sectionFile, null);
                return detail;
            }
            else
            {
                return null;
            }
        }
        else
        {
            return base.GetDownloadFileDetail(downloadTypeID);
        }
    }



    /// <summary>
    /// Clears one status-list entry for each enCETriState value because the state is part of the
    /// key. A new enum value is covered without changes here.
    /// </summary>
    public static void ClearStatusCache()
    {
        var statusTypes = CUtils.GetEnumValues<enCETriState>();
        foreach (var statusType in statusTypes)
        {
            CCacheManager.ClearCacheByKey(string.Format(CACHE_KEY_PLANNER_STATUS_LIST_FORMAT, statusType));
        }
    }

    public static void ClearPlanTemplateCache(int? templateID)
    {
        // A null templateID clears the entry whose key was formatted with 0.
        CCacheManager.ClearCacheByKey(string.Format(CACHE_KEY_PLANNER_TEMPLATE_SECTIONS_FORMAT, (templateID.HasValue && templateID.HasValue ? templateID.Value : 0)));
    }

    public static void ClearPlanTemplateCacheAll()
    {
        // Clears every cached entry whose key starts with the template prefix, not just a single
        // template's entry.
        CCacheManager.ClearAllByMatchPartialPrefix(CACHE_KEY_PLANNER_TEMPLATE_PREFIX);
    }

    public enum enCESearchType
    {
        AND = 0,
        OR = 1,
        NOT = 2
    }

    #region Access Plan File functions
    public string GetAccessPlanDirectoryPath(int accessPlanID)
    {
        return GetAccessPlanDirectoryPath(accessPlanID, false);
    }

    public string GetAccessPlanDirectoryPath(int accessPlanID, bool createIfNotFound)
    {
        // The path is built by plain concatenation, so ProjectFilePathBase must already end with a
        // separator. For example, base "D:/Files/" and id 42 give "D:/Files/AccessPlan/42/".
        string path = string.Format(@"{0}AccessPlan/{1}/", CAppManager.ProjectFilePathBase, accessPlanID);
        if (createIfNotFound && !System.IO.Directory.Exists(path))
        {
            CUtils.CreateDirectory(path);
        }

        return path;
    }

    public string GetAccessPlanSectionFileDirectoryPath(int accessPlanID)
    {
        return GetAccessPlanSectionFileDirectoryPath(accessPlanID, false);
    }

    public string GetAccessPlanSectionFileDirectoryPath(int accessPlanID, bool createIfNotFound)
    {
        // The parent path is requested with createIfNotFound false, so this method checks only the
        // SectionFile folder itself before creating it.
        string path = string.Format(@"{0}SectionFile/", GetAccessPlanDirectoryPath(accessPlanID));
        if (createIfNotFound && !System.IO.Directory.Exists(path))
        {
            CUtils.CreateDirectory(path);
        }

        return path;
    }

    /// <summary>
    /// Returns null for a null record or a record with FileID 0. Otherwise the file is named by its
    /// FileID plus an extension. For AccessPlanID 7, FileID 15 and stored extension "pdf", the
    /// result is "&lt;base&gt;AccessPlan/7/SectionFile/15.pdf". If no extension is available, the
    /// name is just "15".
    /// </summary>
    public string GetAccessPlanSectionFilePath(CEAccessPlanSectionFile10 sectionFile, string fileExt = null)
    {
        string filePath = null;
        if (sectionFile != null && sectionFile.FileID != 0)
        {
            // The argument is normalized, so the empty check below handles null as well as "". A
            // supplied extension overrides the stored one.
            fileExt = CLibraryUtils.ForceString(fileExt);
            if (fileExt == "")
            {
                fileExt = CLibraryUtils.ForceString(sectionFile.FileExtension);
            }

            // A leading dot is added only when missing, so "pdf" and ".pdf" produce the same path.
            if (fileExt != "" && !fileExt.StartsWith("."))
            {
                fileExt = "." + fileExt;
            }

            filePath = string.Format("{0}{1}{2}", GetAccessPlanSectionFileDirectoryPath(sectionFile.AccessPlanID), sectionFile.FileID, fileExt);
        }
        return filePath;
    }

    #endregion

    public enum enColRegionPermissions
    {
        CountryRegionList,
        RegionPermissions,
    }

    protected override List<CResourceIncludeFileBase> ConfigureGlobalIncludeFileVersion(ref List<CResourceIncludeFileBase> list, enCResourceIncludeType resourceType, string versionNo, bool? canEmbedExt = null)
    {
        var fileList = base.ConfigureGlobalIncludeFileVersion(ref list, resourceType, versionNo, canEmbedExt);
        // Adds CKEditor 4.5.11 to the list returned by the base call. Because the list is passed
        // by ref, the base call may replace it.
        base.ConfigureGlobalIncludeFileVersion(ref fileList, enCResourceIncludeType.CKEditor, "4.5.11", null);
        return fileList;
    }
}
[Serializable]
public class CUserHandler10 :
    CUserHandler
{
    public CUserHandler10()
    {

    }

    /// <summary>
    /// The base delete runs first. Permission records are removed only when it returns a user with
    /// a non-zero UserID.
    /// </summary>
    public override CEUser Delete(CEUser item, bool isDeepSave, string comment)
    {
        var resultItem = base.Delete(item, isDeepSave, comment);
        if (resultItem != null && resultItem.UserID != 0)
        {
            var permissionList = CSCUserPermission10.Instance().GetByForeignKey(resultItem.UserID, 0, -1);
            CSCUserPermission10.Instance().Delete(CAppManager.AppSettings, permissionList);
        }

        return resultItem;
    }

    public override CEUser ProcessIntegratedLogin(ref CLoginActionResult result, int userID, int roleID, object userPrincipalItem)
    {
        // Base login processing runs first, and seeding happens only when it returns a user with a
        // non-zero UserID.
        var iuser = base.ProcessIntegratedLogin(ref result, userID, roleID, userPrincipalItem);

        if (iuser != null && iuser.UserID != 0)
        {
            // Seeding is limited to roles 1 and -1000, and to users with no permission records.
            // This means repeated logins do not add duplicate permissions.
            if (roleID == 1 || roleID == -1000)
            {
                var permissionList = CSCUserPermission10.Instance().GetByForeignKey(iuser.UserID, 0, -1);
                if (permissionList == null || !permissionList.Any())
                {
                    // Permission IDs 1 and 2 are each saved as a separate active record linked to
                    // the role the user logged in with.
                    int[] permissionIDList = { 1, 2 };
                    foreach (int permissionID in permissionIDList)
                    {
                        var item = new CEUserPermission10();
                        item.PermissionID = permissionID;
                        item.UserID = iuser.UserID;
                        item.IsActive = true;

                        var roleList = new CEUserPermissionRole10s();
                        roleList.Add(new CEUserPermissionRole10
                        {
                            RoleID = roleID
                        });
                        item.UserPermissionRoles = roleList.ToArray();
                        item = CSCUserPermission10.Instance().Save(CAppManager.AppSettings, item, "save", true);
                    }
                }
            }
        }

        return iuser;
    }

    public override void ProcessIntegratedLoginClearUserRoles(int userID)
    {
        // Base role clearing runs first. Then every permission record for the user is deleted,
        // unless userID is 0 or the lookup returns null.
        base.ProcessIntegratedLoginClearUserRoles(userID);

        if (userID != 0)
        {
            var permissionList = CSCUserPermission10.Instance().GetByForeignKey(userID, 0, -1);
            if (permissionList != null)
            {
                CSCUserPermission10.Instance().Delete(CAppManager.AppSettings, permissionList);
            }
        }
    }
}

/// <summary>
/// Groups a user's permission, role and country records into one serializable payload. Each array
/// starts empty.
/// </summary>
[Serializable]
[System.Runtime.Serialization.DataContract]
public class CProjectExtra10
{
    [System.Runtime.Serialization.DataMember]
    public CEUserPermission10[] Permissions { get; set; }
    [System.Runtime.Serialization.DataMember]
    public CEUserPermissionRole10[] PermissionRoles { get; set; }
    [System.Runtime.Serialization.DataMember]
    public CEUserPermissionCountry10[] PermissionCountries { get; set; }

    public CProjectExtra10()
    {
        Permissions = new CEUserPermission10[0];
        PermissionRoles = new CEUserPermissionRole10[0];
        PermissionCountries = new CEUserPermissionCountry10[0];
    }
}

/// <summary>
/// Carries a status list with its per-template status entries and a flag that starts false.
/// </summary>
[Serializable]
[System.Runtime.Serialization.DataContract]
public class CTemplateStatusList10
{
    [System.Runtime.Serialization.DataMember]
    public CEStatus10s StatusList { get; set; }
    [System.Runtime.Serialization.DataMember]
    public CEPlanTemplateStatus10[] PlanTemplateStatusList { get; set; }
    [System.Runtime.Serialization.DataMember]
    public bool HasPlanTemplate { get; set; }

    public CTemplateStatusList10()
    {
        StatusList = new CEStatus10s();
        PlanTemplateStatusList = new CEPlanTemplateStatus10[0];
        HasPlanTemplate = false;
    }
}

/// <summary>
/// Summarizes one user's roles and per-permission details for serialization. UserID starts at 0.
/// </summary>
[Serializable]
[System.Runtime.Serialization.DataContract]
public class CUserPermissionSummary10
{
    [System.Runtime.Serialization.DataMember]
    public int UserID { get; set; }
    [System.Runtime.Serialization.DataMember]
    public CEUserRole[] UserRoles { get; set; }
    [System.Runtime.Serialization.DataMember]
    public CUserPermissionDetail10[] PermissionList { get; set; }

    public CUserPermissionSummary10()
    {
        UserID = 0;
        UserRoles = new CEUserRole[0];
        PermissionList = new CUserPermissionDetail10[0];
    }
}

/// <summary>
/// Describes one permission: its ID, its roles as a single string, and per-country access.
/// </summary>
[Serializable]
[System.Runtime.Serialization.DataContract]
public class CUserPermissionDetail10
{
    [System.Runtime.Serialization.DataMember]
    public int PermissionID { get; set; }
    [System.Runtime.Serialization.DataMember]
    public string UserPermissionRoleStr { get; set; }
    [System.Runtime.Serialization.DataMember]
    public CUserPermissionCountryDetail10[] UserPermissionCountryList { get; set; }

    public CUserPermissionDetail10()
    {
        PermissionID = 0;
        UserPermissionRoleStr = "";
        UserPermissionCountryList = new CUserPermissionCountryDetail10[0];
    }
}

/// <summary>
/// A named list type for serializing several user permission summaries together.
/// </summary>
[Serializable]
public class CUserPermissionSummary10s :
    List<CUserPermissionSummary10>
{
    public CUserPermissionSummary10s()
    {

    }
}

/// <summary>
/// Per-country edit and view flags for a permission. Unlike its neighbours, this class has only
/// [Serializable] and no data-contract attributes.
/// </summary>
[Serializable]
public class CUserPermissionCountryDetail10
{
    public string CountryName { get; set; }
    public bool CanEdit { get; set; }
    public bool CanView { get; set; }

    public CUserPermissionCountryDetail10()
    {
        CountryName = "";
        CanEdit = false;
        CanView = false;
    }
}
