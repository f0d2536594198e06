/*
 * Adapts the shared project handler to this project by overriding hooks that the base class calls.
 * Script output gains a column enum and two translation tables, and report work goes to
 * CReportHandler979. One module gets an extra cache file name. Downloads of type "ModelFlowVideo"
 * are resolved from the request's query string, and other download types go to the base handler.
 */
using Project979.Business.Entities;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Summary description for CProjectHandler979
/// </summary>
public class CProjectHandler979 : CProjectHandlerBase
{
    public CProjectHandler979()
    {
        // Runs on each construction, and the setting is assigned through the BrowserConfiguration
        // type itself rather than through this instance.
        BrowserConfiguration.IsOnlineStateValidationCallback = false;
    }

    public override string GetEntitiesRenderer()
    {
        var stbr = new System.Text.StringBuilder();
        stbr.AppendLine(base.GetEntitiesRenderer());
        stbr.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColModelScenarioReference979>());

        // The dictionaries come after the base script and the column enum, English taken from the
        // en-US culture and French from fr, each under its own script name.
        stbr.Append(CEntitiesRenderer.GetDictionaryJS("LANG_TRANSLATIONS_EN", CLanguageManager.GetTranslations("en-US")));
        stbr.Append(CEntitiesRenderer.GetDictionaryJS("LANG_TRANSLATIONS_FR", CLanguageManager.GetTranslations("fr")));
        return stbr.ToString();
    }

    public override CReportHandlerBase GetReportHandlerInstance()
    {
        return new CReportHandler979();
    }

    public override object GetUserSessionExtra()
    {
        return null;
    }
    public override CPropertyDetails GetEntityMetadata(int moduleID, string strParams)
    {
        CPropertyDetails ret = new CPropertyDetails();
        strParams = Welravia.Library.Utils.CLibraryUtils.ForceString(strParams);

        return ret;
    }

    public override List<string> GetModuleSettingCustomCacheFileNames(Base.Business.Entities.enCEModule moduleID)
    {
        var ret = base.GetModuleSettingCustomCacheFileNames(moduleID);
        // The base list may be null, so a fresh list lets the switch below add entries without a
        // null check.
        if(ret == null)
        {
            ret = new List<string>();
        }

        switch(moduleID)
        {
            case Base.Business.Entities.enCEModule.ProductContentControlRender:
                ret.Add("ctlProfile.html");
                break;

            default:
                break;
        }

        return ret;
    }

    public override CFileDownloadDetail GetDownloadFileDetail(string downloadTypeID)
    {
        CFileDownloadDetail ret = null;
        switch(downloadTypeID)
        {
            case "ModelFlowVideo":
                string forceString = Welravia.Library.Utils.CLibraryUtils.ForceString(System.Web.HttpContext.Current.Request.QueryString["FN"], "");
                // Only the last path segment of FN is kept, so "sub/clip.mp4" becomes "clip.mp4"
                // and the file is looked up directly inside the ModelFlow folder; an empty name
                // leaves the result null.
                forceString = System.IO.Path.GetFileName(forceString);
                if(forceString != "")
                {
                    ret = new CFileDownloadDetail();
                    ret.FilePath = $"{CAppManager.ProjectFilePathBase}ModelFlow/{forceString}";
                }
                break;

            default:
                ret = base.GetDownloadFileDetail(downloadTypeID);
                break;
        }
        return ret;
    }
}
