/*
 * Project 893 handler that installs its own role handler and extends the base outputs. The
 * entities script gets extra column enums, two JSON-serialized enums and a
 * PERMISSION_TYPES_DISABLE array built from cached permission types. The manifest gets the online
 * model view URL appended. Reports use the 893 report handler, and the profile settings module
 * adds one custom cache file name.
 */
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;

// *** Application Specific Namespaces
using Welravia.Library.Utils;

using Base.Business.Entities;
using Project893.Business.Entities;
using Project893.Service.Client;
using Welravia.Web.Utils;


public class CProjectHandler893 : CProjectHandlerBase
{
    public CProjectHandler893() : base()
    {
        RoleManager = new CRoleHandler893();
        BrowserConfiguration.IsOnlineStateValidationCallback = false;
    }    

    public override string GetEntitiesRenderer()
    { 
        StringBuilder str = new StringBuilder();
        str.AppendLine(base.GetEntitiesRenderer());        
        str.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColPermissionGroupType893>());
        str.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColPermissionType893>());
        str.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColRolePermissionType893>());              
        str.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColUserDetail893>());
        str.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColPermissionLink893>());
        str.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColPermissionLinkPermissionType893>());    
        str.AppendLine(CUtils.SerializeEnumToJSON<enCEPermissionGroupType>());    
        str.AppendLine(CUtils.SerializeEnumToJSON<enCEPermissionType>());
        
        // Writes the permission type IDs as a comma-separated JavaScript array; isFirst skips the
        // separator before the first item. For example, IDs 3, 7 and 9 give 'var
        // PERMISSION_TYPES_DISABLE = [3, 7, 9];' and an empty collection gives '[];'.
        bool isFirst = true;
        str.Append("var PERMISSION_TYPES_DISABLE = [");
        foreach(CEPermissionType893 item in PermissionTypes)
        {
            if (!isFirst)
            {
                str.Append(", ");
            }
            else
            {
                isFirst = false;
            }

            str.Append(item.PermissionTypeID);
        }
        
        str.AppendLine("];");
        
        return str.ToString();
    }

    public override string GetManfiestRenderer()
    {
        // The base result goes through ForceString, and the online model view URL is then appended
        // directly after it with no separator.
        string renderer = CLibraryUtils.ForceString(base.GetManfiestRenderer());

        // Special Case: Online Model Settings
        renderer += wsGlobal.GetOnlineModelViewURL("893-PSO");

        return renderer;
    }

    public override CReportHandlerBase GetReportHandlerInstance()
    {
        return new CReportHandler893();
    }

    public CEPermissionType893s PermissionTypes
    {
        get
        {
            // Loaded from the service for project 0 with Show_Type 1 and stored under
            // 'PERMISSION_TYPES'. A null reply is cached as an empty collection, so it isn't
            // requested again while that cache entry lasts.
            CEPermissionType893s permissionTypes = CCacheManager.GetCacheItem("PERMISSION_TYPES") as CEPermissionType893s;
            if (permissionTypes == null)
            {
                permissionTypes = CSCPermissionType893.Instance().GetByForeignKey(
                    ProjectID: 0,
                    Show_Type: 1);

                if (permissionTypes == null)
                {
                    permissionTypes = new CEPermissionType893s();
                }

                CCacheManager.SetAbsoluteCacheItem("PERMISSION_TYPES", permissionTypes);                 
            }
            
            return permissionTypes;
        }
    }
    public override List<string> GetModuleSettingCustomCacheFileNames(enCEModule moduleID)
    {
        // A null list from the base becomes a new one so the switch can add to it; other modules
        // get the base list back unchanged.
        List<string> fileNames = base.GetModuleSettingCustomCacheFileNames(moduleID);
        if (fileNames == null)
        {
            fileNames = new List<string>();
        }

        switch (moduleID)
        {
            case enCEModule.PROFILE_SETTINGS_MODULE_ID:
                fileNames.Add("ctlProfile.html");
                break;
        }

        return fileNames;
    }
}
