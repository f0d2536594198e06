/*
 * Produces the HTML5 application cache manifest. It writes a CACHE MANIFEST header and version
 * comments. When manifest caching is on, it adds the list of files to cache, gathered from
 * resource folders, module settings and global includes. Project-specific text is appended last.
 * It reports its file name as manifest.appcache and prepares the response with a different final
 * flag than the base class.
 */
using System;
using System.Text;
using System.Web;
using System.Linq;
using Welravia.Library.Utils;
using Welravia.Web.Utils;
using Base.Business.Entities;
using Base.Business.Entities.ModuleSetting;
using System.IO;

[Serializable]
public class CManifestRenderer : CDynamicRendererBase
{
  #region Constructor
  public CManifestRenderer(HttpContext mContext) : base(mContext)
  {
  }
  #endregion

  #region Properties
  public override string FileName { get { return "manifest.appcache"; } }
  #endregion

  #region Methods
  public override bool PreparseResponseForExport(HttpResponse response, string fileName, string fileExtension)
  {
    return CUtils.PrepareResponseForExport(response, fileName, fileExtension, false);
  }

  public override void Process()
  {
    base.Process();
  }

  public override string GetContent()
  {
      StringBuilder sAns = new StringBuilder();

      // The manifest format requires this header as the first line.
      sAns.AppendLine("CACHE MANIFEST");

      sAns.Append(base.GetContent());

      string[] lookups = new string[]{ ServerPathGlobalResources, ServerPathProjectResources };

      // Application Version
      sAns.AppendLine(string.Format("# Application Version: {0}", BasePage.GetAppVersion().ToString()));
      sAns.AppendLine(string.Format("# Project Cache Version: {0}", BasePage.GetProjectCacheVersion().ToString()));

      // With caching on, the date line changes only once a day. With it off, a time and a new GUID
      // make every response differ, so browsers see a changed manifest on each check.
      if (CAppManager.ToggleManifestCache)
      {
          sAns.AppendLine(string.Format("# Date: {0}", DateTime.Now.ToString("MMM dd, yyyy")));
      }
      else
      {
          sAns.AppendLine(string.Format("# Date: {0}", DateTime.Now.ToString("MMM dd, yyyy h:mm:ss tt")));
          sAns.AppendLine(string.Format("# GUID: {0}", Guid.NewGuid().ToString()));
      }

      string filePath;
      if (CAppManager.ToggleManifestCache)
      {
          sAns.AppendLine("");
          sAns.AppendLine("");

          // Global + Local paths
          foreach (var path in lookups)
          {
              // Looks for a manifest.appcache under the global resources root, then under the
              // project root, and appends its text after application token replacement.
              filePath = string.Format("{0}{1}", path, "manifest.appcache");
              if (File.Exists(filePath))
                  sAns.AppendLine(CUtils.ReplaceApplicationTokens(File.ReadAllText(filePath)));
          }

          sAns.AppendLine(getModuleSettingCacheFiles());

          // Include Global Resources
          var globalIncludes = CAppManager.ProjectHandler.GetGlobalIncludeFiles();

          // Only includes with the Default render type are listed. The list returned by the
          // project handler is pruned in place.
          if (globalIncludes != null)
              globalIncludes.RemoveAll(o => o.RenderType != enCResourceRenderType.Default);

          sAns.AppendLine(HttpFileHandler.GetGlobalIncludeResourceContent(true, globalIncludes, true, "../"));
          sAns.AppendLine(HttpFileHandler.GetGlobalIncludeResourceContent(false, globalIncludes, true, "../"));
      }

      // Project-Specific
      sAns.AppendLine(CAppManager.ProjectHandler.GetManfiestRenderer());

      return sAns.ToString();
  }

  /// <summary>
  /// Walks every enCEModule value and lists resolved URLs of existing files, only for modules whose
  /// settings implement IModuleCacheSetting and report IsCacheSetting. These are their external
  /// paths, ctlModel.html for ModuleV2Model, and any file names the project handler adds. Paths not
  /// found on the server are skipped.
  /// </summary>
  private string getModuleSettingCacheFiles()
  {
    StringBuilder sAns = new StringBuilder();

    foreach(var val in Enum.GetValues(typeof(enCEModule))){
    var eModule = (enCEModule)val;
    var setting = CModuleManager.GetSettingsByModuleID(eModule);

    if(setting != null && setting is IModuleCacheSetting){ // Only supporting modules who declare they have the logic for identifying their custom cache entries
      var iSetting = (IModuleCacheSetting)setting;
      
      if(iSetting.IsCacheSetting){
        foreach(var path in iSetting.GetCacheExternalPaths())
          if(CUtils.IsServerFileExits(path))
            sAns.AppendLine(CUtils.GetWebsiteResolvedURL(path, true));

        switch(eModule){
          case enCEModule.ModuleV2Model:
            var modelPath = iSetting.ConstructPath("ctlModel.html");
            if(CUtils.IsServerFileExits(modelPath))
              sAns.AppendLine(CUtils.GetWebsiteResolvedURL(modelPath, true));
            break;
        }

        var customNames = CAppManager.ProjectHandler.GetModuleSettingCustomCacheFileNames(eModule);

        if(customNames != null && customNames.Any()){
          foreach(var name in customNames){
            var customPath = iSetting.ConstructPath(name);

            if(CUtils.IsServerFileExits(customPath))
              sAns.AppendLine(CUtils.GetWebsiteResolvedURL(customPath, true));
          }
        }
      }
    }
    }

    return sAns.ToString();
  }
  #endregion
}
