/*
 * Supplies this project's handler. It installs its own user and report handlers, passes the base
 * entity renderer output through, returns empty or null extras, and adds a profile template to the
 * cacheable files of the user-detail module.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;

using Welravia.Library.Config;
using Welravia.Library.Utils;
using Welravia.Library.Data.Transform;
using Welravia.Library.Data;
using Welravia.Library;
using Welravia.Library.Comparison;
using Welravia.Library.Diagnostics;

using Model.Base;

using Welravia.Web.Utils;
using Welravia.Web.Base;

using Project977.Business.Service;
using Project977.Service.Client;
using Project977.Business.Entities;

/// <summary>
/// Project Handler
/// </summary>
public class CProjectHandler977 : CProjectHandlerBase
{
    /// <summary>
    /// Because the user manager is replaced here, later user handling through this handler goes to
    /// CUserHandler977. The browser validation setting is switched off each time a handler is
    /// constructed.
    /// </summary>
    public CProjectHandler977()
    {
        // set custom user handler
        this.UserManager = new CUserHandler977();
        // toggle config to disable validation for custom pages that do not allow xmlhttp request from server side code
        BrowserConfiguration.IsOnlineStateValidationCallback = false;
    }

    public override string GetEntitiesRenderer()
    {
        // Holds only the base output, so the result is the base text followed by the line
        // terminator that AppendLine adds.
        StringBuilder builder = new StringBuilder();

        // Modules 1000 - 1999
        builder.AppendLine(base.GetEntitiesRenderer());

        return builder.ToString();
    }

    public override CReportHandlerBase GetReportHandlerInstance()
    {
        // A new report handler is created on every call.
        return new CReportHandler977();
    }

    public override object GetUserSessionExtra()
    {
        return null;
    }

    public override CPropertyDetails GetEntityMetadata(int moduleID, string strParams)
    {
        // Returns a new empty CPropertyDetails for every module; strParams is normalized, but
        // neither argument changes the result.
        CPropertyDetails objDetails = new CPropertyDetails();
        strParams = CLibraryUtils.ForceString(strParams);

        return objDetails;
    }

    public override List<string> GetModuleSettingCustomCacheFileNames(Base.Business.Entities.enCEModule moduleID)
    {
        List<string> fileNames = base.GetModuleSettingCustomCacheFileNames(moduleID);
        // A null from the base is replaced with an empty list, so callers never receive null.
        if (fileNames == null)
        {
            fileNames = new List<string>();
        }

        // Only user_detail_managment gets an extra entry, appended to the list the base returned.
        // For example, if the base yields two names, this module returns three, ending with
        // "ctlProfile.html"; every other module gets the base list unchanged.
        switch (moduleID)
        {
            case Base.Business.Entities.enCEModule.user_detail_managment:
                fileNames.Add("ctlProfile.html");
                break;
            default:
                break;
        }

        return fileNames;
    }
}
