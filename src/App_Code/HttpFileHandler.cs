/*
 * Serves static and templated files for an ASP.NET site through a single IHttpHandler.
 * ProcessRequest forces HTTPS when configured, sets no-cache headers, sends .generated and
 * .appcache requests to CDynamicRenderer, and passes everything else to writeFileToResponse. That
 * method chooses one of three paths by physical location. Files under ~/online_model/ are read
 * from the core external module folder; files under ~/dynamic/ are streamed from the project file
 * store to logged-in users. All other files either get token replacement (for the extensions in
 * FileSettings) or are transmitted unchanged, with ~/_export/ limited to the user's own folder.
 * GetGlobalIncludeResourceContent and PopulatePluginResourceTokens build the script and style
 * markup that fills page tokens, while static fields cache settings across requests.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.SessionState;
using Base.Business.Entities;
using Base.Business.Entities.ModuleSetting;
using Welravia.Library.Utils;
using Welravia.Web.Utils;

public class HttpFileHandler : IHttpHandler, IRequiresSessionState
{
    public const bool DEBUG_ONLINE_APP_FILE_ACCESS = false;
    public const bool DEBUG_ONLINE_APP_FILE_ACCESS_FORMAT_MANIFEST = true;
    public const bool ONLINE_MODEL_REQUIRE_LOGGED_IN = false;

    /// <summary>
    /// Static caches shared by every request and every handler instance; each is filled on first
    /// use and then kept for the life of the application domain.
    /// </summary>
    private static CFileResponseSettings m_fileSettings;
    private static string m_modulePagePath;
    private static Regex m_extExcludePattern;

    /// <summary>
    /// The extensions whose content is read and token-replaced in the module branch of
    /// writeFileToResponse; any other extension is streamed unchanged. The .js, .html and .htm
    /// entries also allow controller-specific tokens chosen by the "rn" parameter. Extensions are
    /// compared exactly, so entries must stay lowercase with a leading dot to match the lowercased
    /// extension from ProcessRequest.
    /// </summary>
    public static CFileResponseSettings FileSettings
    {
        get
        {
            if (m_fileSettings == null)
            {
                m_fileSettings = new CFileResponseSettings();
                m_fileSettings.Add(new CFileResponseSetting(".js", false) { HasControllerSupport = true });
                m_fileSettings.Add(new CFileResponseSetting(".css", false));
                m_fileSettings.Add(new CFileResponseSetting(".html", true) { HasControllerSupport = true });
                m_fileSettings.Add(new CFileResponseSetting(".htm", true) { HasControllerSupport = true });
            }

            return m_fileSettings;
        }
    }

    /// <summary>
    /// Matches a block that opens with &lt;!--TOKEN_RESOURCE|name.Type--&gt; and ends with
    /// &lt;!--TOKEN_RESOURCE--&gt;, capturing "name.Type" in group 1. Without Singleline, '.' does
    /// not cross line breaks, so the opening marker, body and closing marker must sit on one line.
    /// The greedy ".+" runs to the last closing marker on that line.
    /// </summary>
    protected static Regex PatternExternalExcludeToken
    {
        get
        {
            if (m_extExcludePattern == null)
            {
                m_extExcludePattern = new Regex(
                    Regex.Escape("<!--TOKEN_RESOURCE|") + "(.+?)" + Regex.Escape("-->")
                    + ".+"
                    + Regex.Escape("<!--TOKEN_RESOURCE-->"),
                    RegexOptions.Multiline | RegexOptions.Compiled);
            }

            return m_extExcludePattern;
        }
    }

    /// <summary>
    /// Returns true if the HttpHandler is never reused
    /// </summary>
    public bool IsReusable
    {
        get
        {
            return false;
        }
    }

    /// <summary>
    /// Context, Response and Request all read HttpContext.Current rather than the argument passed
    /// to ProcessRequest; both refer to the same request while it runs.
    /// </summary>
    public HttpContext Context
    {
        get
        {
            return HttpContext.Current;
        }
    }

    public HttpResponse Response
    {
        get
        {
            return Context.Response;
        }
    }

    public HttpRequest Request
    {
        get
        {
            return Context.Request;
        }
    }

    /// <summary>
    /// Called back to process the requests sent to the HTTPModule
    /// that are not handled directly or indirectly by the IIS Engine.
    /// </summary>
    /// <param name="context"></param>
    public void ProcessRequest(HttpContext context)
    {
        // Plain HTTP requests are bounced to the absolute HTTPS form of the same path and query
        // only when the application forces SSL.
        bool isRedirectToSSL = !Request.IsSecureConnection && CAppManager.IsForceSSL;
        string url;

        if (isRedirectToSSL)
        {
            url = CUtils.GetAbsoluteURL(Request.Url.PathAndQuery);
            // With endResponse true, Redirect ends the request itself; the return is reached only
            // if it does not.
            Response.Redirect(url, true);
            return;
        }

        // The decoded URL path is used both for the extension test and for MapPath. For example,
        // "/modules/My%20File.JS" becomes "/modules/My File.JS" with the extension ".js".
        string path = HttpContext.Current.Server.UrlDecode(context.Request.Url.AbsolutePath);
        string fileExt = Path.GetExtension(path).ToLower();
        string filePath;

        // Every response from this handler is marked uncacheable: no-cache, kept out of browser
        // history, last modified now, and already expired an hour ago.
        Context.Response.Clear();
        Context.Response.Cache.SetCacheability(HttpCacheability.NoCache);
        Context.Response.Cache.SetAllowResponseInBrowserHistory(false);
        Context.Response.Cache.SetLastModified(DateTime.Now);
        Context.Response.Cache.SetExpires(DateTime.Now.AddHours(-1));

        // These two virtual extensions have no physical file; their whole output comes from
        // CDynamicRenderer.
        if (fileExt == ".generated" || fileExt == ".appcache")
        {
            CDynamicRenderer renderer = new CDynamicRenderer(context);
            renderer.Process();
            return;
        }

        // MapPath turns the virtual path into a physical path, and writeFileToResponse compares it
        // by prefix against mapped base folders.
        filePath = HttpContext.Current.Server.MapPath(path);

        // IOException is rethrown without logging. Any other exception is logged and then
        // swallowed, unless the application runs in debug mode, where it is rethrown.
        try
        {
            writeFileToResponse(path, filePath, fileExt);
        }
        catch (IOException)
        {
            throw;
        }
        catch (Exception ex)
        {
            CUtils.Log(ex);

            if (CAppManager.IsDebug)
            {
                throw;
            }
        }
    }

    /// <summary>
    /// This method processes the request for the resource and writes the file to the response according to the file path and
    /// contextual criteria. The contextual criteria, in this case is specified manually because the Request Url may refer to
    /// an mapped path that actually does not exist (e.g. /offline_model/index.html).
    /// </summary>
    /// <param name="absolutePath">The absolute path of the resource request by the URL.</param>
    /// <param name="filePath">The actual physical file path to the requested resource.</param>
    /// <param name="fileExt">The actual physical file extension.</param>
    private void writeFileToResponse(string absolutePath, string filePath, string fileExt)
    {
        // The branch is chosen by physical path prefix, ignoring case: ~/online_model/ first, then
        // ~/dynamic/, then everything else. The dynamic test runs only when the online-model test
        // fails.
        string basePathOnlineModel = HttpContext.Current.Server.MapPath("~/online_model/");
        bool isUriOnlineModel = filePath.StartsWith(basePathOnlineModel, StringComparison.InvariantCultureIgnoreCase);
        bool isUriDyanmic = false;

        if (!isUriOnlineModel)
        {
            isUriDyanmic = filePath.StartsWith(HttpContext.Current.Server.MapPath("~/dynamic/"), StringComparison.InvariantCultureIgnoreCase);
        }

        // For online-model URLs, the requested path is served from the core external module folder
        // rather than from ~/online_model/ itself.
        if (isUriOnlineModel)
        {
            #region Online Model URL resources

            isUserLoggedIn();

            #region Permission Check and File Access

            enCETriState isInline = CUtils.ForceValidEnumValue<enCETriState>(Request.QueryString["IsInline"], enCETriState.None);
            // The part after the online_model base is appended to the module folder. For example,
            // ".../online_model/www/app.js" becomes projPath + "www\app.js" on a Windows path.
            string uriRelativePath = filePath.Substring(basePathOnlineModel.Length);
            string projPath = CUtils.ConstructExternalModuleFilePath(enCEModule.Core);
            string uriFilePath = String.Format("{0}{1}", projPath, uriRelativePath);

            /*
             * Here we -could- check to see if a user is logged in and has the appropriate credentials.
             */

            DebugAddFileAccess(absolutePath, uriFilePath, "ONLINE_MODEL");

            #region Default offline application .html and .htm files

            string uriFileExt = Path.GetExtension(uriFilePath).ToLower();

            if (uriFileExt == ".html" || uriFileExt == ".htm")
            {
                // Slashes are normalised on both sides so that only projPath + "www/index.html"
                // gets token processing. Any other .html or .htm file is transmitted unchanged,
                // without PrepareResponseForExport.
                if (uriFilePath.Replace('\\', '/').Equals((projPath + "www/index.html").Replace('\\', '/'), StringComparison.InvariantCultureIgnoreCase))
                {
                    CUtils.PrepareResponseForExport(
                        Response,
                        Path.GetFileName(uriFilePath),
                        Path.GetExtension(uriFilePath),
                        isCheckClient: false,
                        isRenderInline: false);

                    StringBuilder sb = new StringBuilder();
                    /*
                     * Replacing tokens with predetermined values (or not)
                     */
                    NameValueCollection args = new NameValueCollection();

                    #region Build include tokens
                    // The include list is copied into new lists rather than filtered in place.
                    // masterList keeps the entries that can be embedded externally, and
                    // copyMasterList further drops the Relative ones, which are emitted only
                    // through the exclude-token blocks below.
                    var list = CAppManager.ProjectHandler.GetGlobalIncludeFiles();
                    /*
                     * IMPORTANT: you're not allowed to remove nodes from the list as it's being iterated.
                     *            We accomplish this by copying to a list. We couldn't use Memberwise clone -- need new object.
                     */
                    List<CResourceIncludeFileBase> masterList = new List<CResourceIncludeFileBase>(),
                        copyMasterList = new List<CResourceIncludeFileBase>();

                    if (list != null)
                    {
                        masterList.AddRange(list.Where(o => o.CanEmbedExternally));
                        copyMasterList.AddRange(masterList.Where(o => o.RenderType != enCResourceRenderType.Relative));
                    }
                    // Script tags come first, then stylesheet links, both pointing at
                    // CAppManager.SiteURL. Together they replace the single
                    // <!--TOKEN_EXTERNAL_RESOURCE_INCLUDES--> token in index.html.
                    sb.AppendLine(GetGlobalIncludeResourceContent(true, copyMasterList, false, CAppManager.SiteURL));

                    sb.AppendLine(GetGlobalIncludeResourceContent(false, copyMasterList, false, CAppManager.SiteURL));

                    args.Add("<!--TOKEN_EXTERNAL_RESOURCE_INCLUDES-->", sb.ToString());
                    #endregion

                    string fileContent = File.ReadAllText(uriFilePath);

                    #region Exclude external resource tokens

                    // Exclude blocks are rewritten only when at least one embeddable include asks
                    // for it; otherwise every TOKEN_RESOURCE block is left as written.
                    if (masterList.Any(o => o.ExcludeExternalIncludes))
                    {
                        /* Process Tokens with external excludes. */
                        MatchCollection ms = PatternExternalExcludeToken.Matches(fileContent);

                        // Each matched block is keyed by its full text, so identical blocks share
                        // one replacement entry in args.
                        foreach (Match m in ms)
                        {
                            string match = m.Groups[1].Value;
                            string[] arr = match.Split(new string[] { "." }, StringSplitOptions.None);

                            // The captured name must split on "." into exactly two parts, and the
                            // second part must be an enCResourceIncludeType name. For example,
                            // "lib.X" parses "X". Enum.Parse throws on an unknown name, and
                            // ProcessRequest then logs the exception and writes nothing more.
                            if (arr.Length == 2)
                            {
                                enCResourceIncludeType resourceType = (enCResourceIncludeType)Enum.Parse(typeof(enCResourceIncludeType), arr[1]);

                                // Only the first include with the matching resource type decides
                                // the outcome, because the loop breaks after it.
                                foreach (var o in masterList)
                                {
                                    if (o.ResourceType == resourceType)
                                    {
                                        // A Relative include replaces the block with a marker
                                        // comment and one script tag per script name under
                                        // js/FolderName/. These are relative paths that resolve
                                        // next to index.html.
                                        if (o.RenderType == enCResourceRenderType.Relative)
                                        {
                                            StringBuilder sb1 = new StringBuilder();

                                            var scriptNames = o.GetListScriptSuffixNames();
                                            sb1.AppendLine(String.Format("<!--TOKEN_RESOURCE_RELATIVE|{0}-->", resourceType.ToString()));

                                            foreach (var scriptName in scriptNames)
                                            {
                                                sb1.AppendLine(String.Format("<script language=\"javascript\" src=\"js/{0}/{1}\" type=\"text/javascript\"></script>", o.FolderName, scriptName));
                                            }

                                            args[m.Value] = sb1.ToString();
                                        }
                                        else if (o.ExcludeExternalIncludes)
                                        {
                                            // A non-Relative include that excludes external
                                            // includes replaces the whole block with a removal
                                            // marker. A matching include with neither setting
                                            // leaves the block unchanged.
                                            args[m.Value] = String.Format("<!--TOKEN_RESOURCE_REMOVED|{0}-->", resourceType.ToString());
                                        }

                                        break;
                                    }
                                }
                            }
                        }
                    }
                    #endregion

                    // All args are replaced in one pass over index.html, and the result is written
                    // as the download prepared above.
                    Response.Write(CUtils.ReplaceToks(fileContent, args));
                    return;
                }
                else
                {
                    Response.TransmitFile(uriFilePath);
                    return;
                }
            }
            #endregion

            #region Stylesheets, Javascripts and other


            // For other online-model files, the extension argument is empty and render-inline is
            // true unless IsInline is Yes.
            CUtils.PrepareResponseForExport(Response, Path.GetFileName(uriFilePath), "", false, (isInline != enCETriState.Yes));

            try
            {
                Response.TransmitFile(uriFilePath);
            }
            catch (Exception)
            {
            }
            #endregion

            #endregion
            #endregion
        }
        else if (isUriDyanmic)
        {
            /*
             * DYNAMIC_FILE.ext
             */
            if (isUserLoggedIn())
            {
                string filePathDynamic;
                string fileNameDynamic;

                /* /offline_model/dynamic/[RELATIVE_PATH_TO_FILE] */
                filePathDynamic = filePath.Substring(HttpContext.Current.Server.MapPath("~/dynamic/").Length);

                // The path below ~/dynamic/ is re-rooted onto the project file store. Requests
                // from users who are not logged in get no body, only the headers set in
                // ProcessRequest.
                string absolutePathString = String.Format("{0}{1}", CAppManager.ProjectFilePathBase, filePathDynamic);
                fileNameDynamic = CUtils.URLDecode(CLibraryUtils.ForceString(Request.QueryString["DN"]));
                enCETriState isInline = CUtils.ForceValidEnumValue<enCETriState>(Request.QueryString["IsInline"], enCETriState.None);

                // The DN parameter sets the download name, but the real file's extension always
                // wins. For example, DN "report.txt" for stored "a\b.pdf" gives "report.pdf", and
                // an empty DN gives "b.pdf".
                if ((fileNameDynamic != "") && (!Path.GetExtension(fileNameDynamic).Equals(Path.GetExtension(absolutePathString), StringComparison.InvariantCultureIgnoreCase)))
                {
                    fileNameDynamic = Path.GetFileNameWithoutExtension(fileNameDynamic) + Path.GetExtension(absolutePathString);
                }
                else if (fileNameDynamic == "")
                {
                    fileNameDynamic = Path.GetFileName(absolutePathString);
                }

                /*
                 * Check to see if the file exists. If not, check to see if it might be during the beginning of the
                 * file upload process.
                 *
                 * This could potentially be a security risk in this instance, we're looking for a /token/ node and a /uploads/ node.
                 */
                if (!File.Exists(absolutePathString))
                {
                    // A missing file is redirected into the current user's uploads folder only
                    // when IsPreview is Yes.
                    enCETriState isForcePreview = CUtils.ForceValidEnumValue<enCETriState>(Request.QueryString["IsPreview"], enCETriState.None);

                    if (isForcePreview == enCETriState.Yes)
                    {
                        // The relative path must have at least four segments, with the second
                        // being "token". For example, "x\token\y\img.png" gives uploads base +
                        // AuthUserID + "/img.png", so the third segment is ignored.
                        string[] pathArr = filePathDynamic.Split(new string[] { "/", "\\" }, StringSplitOptions.None);

                        if ((pathArr != null) && (pathArr.Length >= 4) && pathArr[1].Equals("token", StringComparison.InvariantCultureIgnoreCase))
                        {
                            absolutePathString = String.Format("{0}{1}/{2}", CAppManager.ProjectFileUploadsPathBase, CAppManager.ProjectHandler.AuthUserID, pathArr[3]);
                        }
                    }
                }

                // Headers are built from the download name, not the stored file name, and
                // render-inline is true unless IsInline is Yes.
                CUtils.PrepareResponseForExport(Response, fileNameDynamic, Path.GetExtension(fileNameDynamic), isCheckClient: false, isRenderInline: (isInline != enCETriState.Yes));

                try
                {
                    Response.TransmitFile(absolutePathString);
                }
                catch (Exception)
                {
                }
            }
        }
        else
        {
            /* Handling for modules */
            CFileResponseSetting setting = null;

            // A linear search over FileSettings finds the first entry whose extension equals the
            // lowercased request extension; no match leads to the plain-transmit branch.
            for (int i = 0; i < FileSettings.Count; i++)
            {
                CFileResponseSetting fileSetting = FileSettings[i];

                if (fileExt == fileSetting.Extension)
                {
                    setting = fileSetting;
                    break;
                }
            }

            if (setting != null)
            {
                /* Javascript, CSS or whatever that doesn't need to be cleared */
                string fileContent = File.ReadAllText(filePath);
                string ctrlName;

                /*
                 * Replace App Tokens
                 */
                fileContent = CUtils.ReplaceApplicationTokens(fileContent);

                if (setting.HasControllerSupport)
                {
                    // Controller tokens are applied only when the request carries a non-blank "rn"
                    // route name that resolves to a controller; otherwise the content keeps only
                    // the application tokens.
                    ctrlName = CLibraryUtils.ForceString(Request["rn"]).Trim();

                    if (ctrlName != "")
                    {
                        Controller.CControllerBase controller = CAppManager.ProjectHandler.GetController<Controller.CControllerBase>(ctrlName, true);

                        if (controller != null)
                        {
                            fileContent = controller.ReplaceFileContentTokens(filePath, fileContent);
                        }
                    }
                }

                // The physical path of ~/modules/module.html is mapped once and reused by all
                // later requests to recognise the module shell page.
                if (m_modulePagePath == null)
                {
                    m_modulePagePath = Context.Server.MapPath("~/modules/module.html");
                }

                // Only the module shell page gets the checks and token set below; other matched
                // files skip straight to the stylesheet and output steps.
                if (filePath.Equals(m_modulePagePath, StringComparison.InvariantCultureIgnoreCase))
                {
                    #region User needs to login first when WebForm splash mode
                    // In WebForm splash mode, an anonymous user (AuthUserID 0) is redirected to
                    // the login page before any page content is built.
                    if (CModuleManager.SplashSettings.ForceWebFormSplashMode && (CAppManager.ProjectHandler.AuthUserID == 0))
                    {
                        Response.Redirect(CUtils.GetWebsiteResolvedURL("~/global/login.aspx", true), true);
                        return;
                    }
                    #endregion

                    #region Check if under maintenance

                    // During maintenance, the shell page returns an empty 403 response and the
                    // request is completed immediately.
                    if (CAppManager.ProjectNo == enCInternalProject.Maintenance)
                    {
                        Response.Clear();
                        Response.StatusCode = 403;
                        HttpContext.Current.ApplicationInstance.CompleteRequest();
                        return;
                    }
                    #endregion

                    #region Replace Tokens
                    NameValueCollection args = new NameValueCollection();
                    string moduleID = CLibraryUtils.ForceString(Request.QueryString["MID"]);
                    string moduleViewType = CLibraryUtils.ForceString(Request.QueryString["MVT"]);
                    string moduleControllerName = CLibraryUtils.ForceString(Request.QueryString["MCTRL"]);

                    // MID and MVT become JavaScript literals: an empty value gives null, and any
                    // other value gives an integer, with 0 if it does not parse. For example, MID
                    // "abc" gives "0".
                    if (moduleID == "")
                    {
                        moduleID = "null";
                    }
                    else
                    {
                        moduleID = CLibraryUtils.ForceInt(moduleID, 0).ToString();
                    }

                    if (moduleViewType == "")
                    {
                        moduleViewType = "null";
                    }
                    else
                    {
                        moduleViewType = CLibraryUtils.ForceInt(moduleViewType, 0).ToString();
                    }

                    if (moduleControllerName == "")
                    {
                        moduleControllerName = "null";
                    }
                    else
                    {
                        // The controller name is JavaScript-encoded and quoted, so MCTRL "x"
                        // becomes "\"x\"", while an empty MCTRL becomes the literal null.
                        moduleControllerName = String.Format("\"{0}\"", CUtils.JSEncodeV2(moduleControllerName));
                    }

                    args.Add("<TOKEN_MODULE_ID>", moduleID);
                    args.Add("<TOKEN_MODULE_VIEW_TYPE>", moduleViewType);
                    args.Add("<TOKEN_MODULE_CTRL_NAME>", moduleControllerName);

                    // The layout file falls back to generic.html when no active layout name is
                    // set. The file is read from the layout folder under the root resources path,
                    // and a missing file throws into ProcessRequest.
                    string layoutPageName = CLibraryUtils.ForceString(CModuleManager.SiteSettings.LayoutActivePageName) != ""
                            ? CModuleManager.SiteSettings.LayoutActivePageName
                            : "generic.html";
                    string layoutPageContent = File.ReadAllText(String.Format("{0}{1}", HttpContext.Current.Server.MapPath("~/" + CAppManager.RootResourcesPath + "/layout/"), layoutPageName));

                    args.Add("<TOKEN_MAIN_PAGE_LAYOUT>", layoutPageContent);

                    var list = CAppManager.ProjectHandler.GetGlobalIncludeFiles();

                    if (list != null)
                    {
                        // Only includes with the Default render type remain, and RemoveAll changes
                        // the list object returned by GetGlobalIncludeFiles.
                        list.RemoveAll(o => o.RenderType != enCResourceRenderType.Default);
                    }

                    string globalCompatibilityScript =
                        "<script type='text/javascript' language='javascript'>" +
                        File.ReadAllText(HttpContext.Current.Server.MapPath("~/" + CAppManager.RootResourcesPath + "/global/compatibility.js")) +
                        "</script>";

                    args.Add("<TOKEN_GLOBAL_COMPATIBILITY_SCRIPT>", globalCompatibilityScript);
                    // The module page receives relative "../" URLs, unlike the online-model index
                    // page, which receives absolute site URLs.
                    args.Add("<TOKEN_GLOBAL_SCRIPT>", GetGlobalIncludeResourceContent(true, list, false, "../"));
                    args.Add("<TOKEN_GLOBAL_STYLE>", GetGlobalIncludeResourceContent(false, list, false, "../"));

                    // Private script and style snippets come from a folder named by the numeric
                    // project number; a missing file contributes an empty string.
                    string privatePath = HttpContext.Current.Server.MapPath(String.Format("~/{0}private/{1}/", CAppManager.RootResourcesPath, (int)CAppManager.ProjectNo));
                    args.Add("<TOKEN_PRIVATE_SCRIPT>", getFileContent(privatePath + "script.html", ""));
                    args.Add("<TOKEN_PRIVATE_STYLE>", getFileContent(privatePath + "style.html", ""));

                    args.Add("<TOKEN_SITE_CONFIG_IS_PROMPT_ON_EXIT>", CEntitiesRenderer.SerializeJSON(CModuleManager.SiteSettings.IsPromptOnExit));
                    args.Add("<TOKEN_SITE_CONFIG_PROMPT_ON_EXIT_MESSAGE>", CUtils.JSEncodeV2(CModuleManager.SiteSettings.MessagePromptOnExit));
                    args.Add("<TOKEN_SITE_CONFIG_IS_DISPLAY_UNSUPPORTED_BROWSER_MESSAGE>", CUtils.SerializeToJSON(CModuleManager.SiteSettings.IsDisplayUnsupportedBrowserMessage));
                    args.Add("<TOKEN_SITE_CONFIG_CAN_DISABLE_ACCESS_UNSUPPORTED_BROWSER>", CUtils.SerializeToJSON(CModuleManager.SiteSettings.CanDisableAccessUnsupportedBrowser));

                    // Plugin script and style tokens are added into the same collection before the
                    // project handler adds its own module page tokens.
                    PopulatePluginResourceTokens(args);

                    args.Add("<APP_NAME_HTML>", CUtils.HtmlEncode(CAppManager.AppName));

                    CAppManager.ProjectHandler.PopulateModulePageTokens(args);

                    fileContent = CUtils.ReplaceToks(fileContent, args);
                    #endregion
                }

                // Stylesheets get an extra pass with project-specific dynamic stylesheet tokens
                // after all other replacement.
                switch (setting.Extension)
                {
                    case ".css":
                        fileContent = CUtils.ReplaceToks(fileContent, CAppManager.ProjectHandler.GetDynamicStylesheetTokens());
                        break;
                }

                // Clear-response files (the html entries) are written, flushed and completed
                // directly, with SuppressContent stopping any later output. Other matched files
                // are sent through PrepareResponseForExport with their own name and extension.
                if (setting.IsClearResponse)
                {
                    Response.Clear();
                    Response.Write(fileContent);
                    Response.Flush();
                    Response.SuppressContent = true;
                    HttpContext.Current.ApplicationInstance.CompleteRequest();
                }
                else
                {
                    /* Javascript, CSS or whatever that doesn't need to be cleared */
                    CUtils.PrepareResponseForExport(
                        Response,
                        Path.GetFileName(filePath),
                        fileExt);

                    Response.Write(fileContent);
                }
            }
            else
            {
                /* Isolate _export, ensuring access only to logged in users when it's their own data */
                bool isExportAccessible = true;
                // Files under ~/_export/ are served only to a logged-in user and only from the
                // folder named by their own user ID; every other file is transmitted unchanged.
                string exportBasePath = HttpContext.Current.Server.MapPath("~/_export/");
                bool isUriExport = filePath.StartsWith(exportBasePath, StringComparison.InvariantCultureIgnoreCase);

                if (isUriExport)
                {
                    isExportAccessible = false;

                    if (isUserLoggedIn())
                    {
                        int authUserID = CAppManager.ProjectHandler.AuthUserID;

                        // The trailing separator keeps prefix matches exact. For user 42,
                        // "_export\42\a.csv" passes, but "_export\420\a.csv" does not.
                        if (filePath.StartsWith(Path.Combine(exportBasePath, String.Format("{0}", authUserID)) + Path.DirectorySeparatorChar, StringComparison.InvariantCultureIgnoreCase))
                        {
                            isExportAccessible = true;
                        }
                    }
                }

                /* Other miscellaneous file types like png, jpg, css, html, js etc. */
                if (isExportAccessible)
                {
                    enCETriState isInline = CUtils.ForceValidEnumValue<enCETriState>(Request.QueryString["IsInline"], enCETriState.None);

                    CUtils.PrepareResponseForExport(Response, Path.GetFileName(filePath), fileExt, false, (isInline != enCETriState.Yes));
                    Response.TransmitFile(filePath);
                }
                else
                {
                    /* Send 404 not found */
                    try
                    {
                        // A refused export gets status 404. Response.End ends the request by
                        // throwing, which the empty catch absorbs.
                        Response.StatusCode = 404;
                        Response.End();
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }
    }

    /// <summary>
    /// Fills &lt;TOKEN_PLUGINS_SCRIPT&gt; and &lt;TOKEN_PLUGINS_STYLE&gt;. When there are plugins,
    /// all plugin script files go into one script element and all plugin stylesheets into one style
    /// element. When the plugin list is null, both tokens are empty strings without wrapper tags.
    /// </summary>
    public static void PopulatePluginResourceTokens(NameValueCollection tokens)
    {
        if (tokens == null)
        {
            tokens = new NameValueCollection();
        }

        List<CMSPluginBase> list = CModuleManager.GetAllPluginModules();
        StringBuilder sbScript = new StringBuilder();
        StringBuilder sbStyle = new StringBuilder();

        if (list != null)
        {
            sbScript.AppendLine("<script type='text/javascript' language='javascript'>");
            sbStyle.AppendLine("<style type='text/css'>");

            foreach (CMSPluginBase mo in list)
            {
                List<string> scriptPaths = mo.GetPluginScriptFilePaths();
                Controller.CControllerBase controller = null;
                string controllerName = CLibraryUtils.ForceString(mo.ControllerRouteName);

                if (controllerName != "")
                {
                    controller = CAppManager.ProjectHandler.GetController<Controller.CControllerBase>(controllerName, true);
                }

                if (scriptPaths != null)
                {
                    foreach (string relPath in scriptPaths)
                    {
                        // Each plugin file gets application tokens and, when the plugin names a
                        // controller that resolves, that controller's tokens. Missing files add an
                        // empty line.
                        sbScript.AppendLine(getFileContent(HttpContext.Current.Server.MapPath(relPath), "", controller));
                    }
                }

                sbStyle.AppendLine(getFileContent(HttpContext.Current.Server.MapPath(mo.GetPluginStylesheetFilePath()), "", controller));
            }

            sbScript.AppendLine();
            sbScript.Append("</script>");

            sbStyle.AppendLine();
            sbStyle.Append("</style>");
        }

        // Add appends, so a collection that already holds these keys would end up with several
        // values per key.
        tokens.Add("<TOKEN_PLUGINS_SCRIPT>", sbScript.ToString());
        tokens.Add("<TOKEN_PLUGINS_STYLE>", sbStyle.ToString());
    }

    /// <summary>
    /// The user counts as logged in only if the session holds a CEUser under "user" with a non-zero
    /// UserID. No session, a different object type or a read failure all give false.
    /// </summary>
    private bool isUserLoggedIn()
    {
        bool retVal = false;

        if (Context.Session != null)
        {
            CEUser entUser = null;

            try
            {
                entUser = Context.Session["user"] as CEUser;
            }
            catch (Exception)
            {
            }

            if ((entUser != null) && (entUser.UserID != 0))
            {
                retVal = true;
            }
        }

        return retVal;
    }

    #region Utility methods

    /// <summary>
    /// Reads a file and applies application tokens, plus controller tokens when a controller is
    /// given. A missing file returns defaultVal, with null turned into a string by ForceString.
    /// </summary>
    private static string getFileContent(string filePath, string defaultVal, Controller.CControllerBase controller = null)
    {
        string fileContent = null;

        defaultVal = CLibraryUtils.ForceString(defaultVal);

        if (File.Exists(filePath))
        {
            fileContent = File.ReadAllText(filePath);
            fileContent = CUtils.ReplaceApplicationTokens(fileContent);

            if (controller != null)
            {
                fileContent = controller.ReplaceFileContentTokens(filePath, fileContent);
            }
        }
        else
        {
            fileContent = defaultVal;
        }

        return fileContent;
    }

    /// <summary>
    /// Builds script tags or stylesheet links for the given includes, or plain absolute URL lines
    /// when isManifestFormat is true. A null list gives an empty string.
    /// </summary>
    public static string GetGlobalIncludeResourceContent(bool isScript, List<CResourceIncludeFileBase> list, bool isManifestFormat, string prefixURL = "../")
    {
        StringBuilder sbMain = new StringBuilder();

        if (list != null)
        {
            StringBuilder sbPage = new StringBuilder();

            foreach (CResourceIncludeFileBase o in list)
            {
                bool hasControllerName = CLibraryUtils.ForceString(o.ControllerName) != "";
                // Each include lists its script or stylesheet names. For example, folder "lib" and
                // name "a.js" give src
                // "../javascript/general/lib/a.js?v=<APP_VERSION>&pc=<PROJECT_CACHE_VERSION>" with
                // the default prefix.
                var names = isScript ? o.GetListScriptSuffixNames() : o.GetListStylesheetSuffixNames();

                if ((names != null) && (names.Any()))
                {
                    foreach (string name in names)
                    {
                        string resource = String.Format("{0}/{1}", o.FolderName, name);
                        string data = "";
                        string paramString = "?v=<APP_VERSION>&pc=<PROJECT_CACHE_VERSION>";

                        // The controller route name is added as "rn" only for files the include
                        // marks as controller-aware; the module branch reads "rn" to pick the
                        // controller.
                        if (hasControllerName && o.HasFileControllerSupport(name))
                        {
                            paramString += String.Format("&rn={0}", CUtils.URLEncode(o.ControllerName));
                        }

                        if (isScript)
                        {
                            data = String.Format("javascript/general/{0}{1}", resource, paramString);

                            if (!isManifestFormat)
                            {
                                sbMain.AppendLine(String.Format("<script type=\"text/javascript\" language=\"javascript\" src=\"{0}{1}\"></script>", prefixURL, data));
                            }
                        }
                        else
                        {
                            data = String.Format("style/general/{0}{1}", resource, paramString);

                            if (!isManifestFormat)
                            {
                                sbMain.AppendLine(String.Format("<link rel=\"Stylesheet\" type=\"text/css\" href=\"{0}{1}\" />", prefixURL, data));
                            }
                        }

                        // Manifest lines always use CAppManager.SiteURL and ignore prefixURL.
                        if (isManifestFormat)
                        {
                            sbMain.AppendLine(CAppManager.SiteURL + data);
                        }
                    }
                }

                // Page includes also define a JavaScript variable GLOBAL_RESOURCE_PAGE_URL_ plus
                // their suffix, holding the absolute URL of their default page under their version
                // folder.
                if (isScript && (!isManifestFormat) && (o is CResourcePageIncludeFileBase))
                {
                    CResourcePageIncludeFileBase o2 = (CResourcePageIncludeFileBase)o;
                    string uri = String.Format("{0}javascript/general/{1}/{2}/{3}", CAppManager.SiteURL, o2.FolderName, o2.VersionNo, o2.DefaultPageRelativePath());
                    sbPage.AppendLine(CEntitiesRenderer.GetVariableJS(String.Format("GLOBAL_RESOURCE_PAGE_URL_{0}", o2.SuffixVariableNameJS), uri));
                }
            }

            // In script mode, one inline script with the collected page variables is appended even
            // when there are none.
            if (!isManifestFormat)
            {
                if (isScript)
                {
                    sbMain.AppendLine(String.Format("<script type=\"text/javascript\" language=\"javascript\">{0}</script>", sbPage.ToString()));
                }
            }
        }

        // The final application token pass runs over the whole output, including the version
        // placeholders in each URL.
        return CUtils.ReplaceApplicationTokens(sbMain.ToString());
    }
    #endregion

    #region Debug

    protected static void DebugAddFileAccess(string absolutePath, string filePath, string groupName)
    {
    }

    /// <summary>
    /// Reads the debug list cached under "DEBUG_" plus the group name. A missing or non-list item
    /// gives a new empty list that is not stored back in the cache.
    /// </summary>
    public static List<string> DebugGetFileAccessByGroup(string groupName)
    {
        object o = CCacheManager.GetCacheItem(String.Format("DEBUG_{0}", groupName));
        List<string> retVal = o != null ? o as List<string> : null;

        if (retVal == null)
        {
            retVal = new List<string>();
        }

        return retVal;
    }
    #endregion
}
