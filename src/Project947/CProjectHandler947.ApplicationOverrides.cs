/*
 * Project-specific overrides of the base project handler. They turn named redirects into module
 * and view parameters, turn download type IDs into files on disk, pin versions of global include
 * files, and build stylesheet tokens from enum lookups. They also build per-user session extras,
 * cached in the cache manager under the same per-user key formats that ClearUserCache removes.
 * GetExportThumbnailIDs feeds GenerateExportThumbnail, whose PNGs are later served by the
 * ExportThumbnail download case. EmailFromTemplate relies on PopulateEmailDetailFromTemplate to
 * load the template body and add the common tokens before it adds its own and sends.
 */
using System;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Welravia.Library.Entities;
using Welravia.Library.Utils;
using Welravia.Web.Utils;
using Base.Business.Entities;
using Base.Service.Client.Generated;
using Base.Service.Client;
using WebApplication.Base;
using Welravia.Web.Base;

using Project947.Business.Entities;
using Project947.Service.Client.Generated;
using Project947.Service.Client;
using Project947.Business.Service;

namespace Project947
{
    public partial class CProjectHandler947 : CProjectHandlerBase
    {
        /// <summary>
        /// Request parameters to the CDApp server are often mapped 1 - 1 with these entity names so that redirects may still work 
        /// if the entity is refreshed.
        /// From here you can also link to any other generic module with any ModuleViewType you want to redirect to.
        /// </summary>
        public override CModuleRedirectParam GetModuleRedirectParam(CWebMethodRequest methodRequest, string name, string URL, NameValueCollection queryString)
        {
            // Built empty up front, then filled by the matching case, or replaced entirely by the
            // base result in the default case.
            CModuleRedirectParam retValue = new CModuleRedirectParam();

            #region CHANGES HERE

            // Names are matched exactly and case-sensitively; any name not listed here falls
            // through to the base handler.
            switch (name)
            {
                case "edit_user":
                    retValue.ModuleID = (int)enCModule.UserProfile;
                    retValue.ModuleViewType = (int)enCUserProfilePortalType.EditUser;
                    // The doubled braces are escapes for string.Format, so the result is a one-key
                    // JSON object; for example ID=42 gives { "EditUserID": 42 }, while a missing
                    // or non-numeric ID gives { "EditUserID": 0 }.
                    retValue.Parameters = 
                            string.Format("{{ \"{0}\": {1} }}"
                                , "EditUserID"
                                , CLibraryUtils.ForceInt(queryString["ID"], 0));
                    break;
                
                #endregion
                default:
                    // Unknown redirect names keep the base behaviour unchanged.
                    retValue = base.GetModuleRedirectParam(methodRequest, name, URL, queryString);
                    break;
            }

            return retValue;
        }


        public override CReportHandlerBase GetReportHandlerInstance()
        {
            // A new report handler is created on every call, so no report state is shared between
            // callers.
            return new CReportHandler947();
        }


        public override CFileDownloadDetail GetDownloadFileDetail(string downloadTypeID)
        {
            // Stays null whenever a case's checks fail, so the caller gets no file for that
            // request.
            CFileDownloadDetail retValue = null;

            switch (downloadTypeID)
            {
                #region CHANGES HERE

                #region OLD PORTALS
                case "PresentationVersionLogo":
                    // PresVersionID may hold either a numeric version ID or a name; it is trimmed
                    // before both uses below.
                    string strName = CLibraryUtils.ForceString(HttpContext.Current.Request.QueryString["PresVersionID"]).Trim();
                    int presVersionID = CLibraryUtils.ForceInt(strName, 0);
                    // ImageStateType is read through Request, so it can come from the query string
                    // or other request collections, and it is lowercased before use.
                    string strImageStateType = CLibraryUtils.ForceString(HttpContext.Current.Request["ImageStateType"]).ToLower().Trim();

                    // Only three forms are accepted: a non-zero numeric ID, the literal name
                    // "dossier" in any case, or a name ending in "_inside"; anything else returns
                    // null.
                    if (presVersionID != 0 || strName.Equals("dossier", StringComparison.InvariantCultureIgnoreCase) || strName.EndsWith("_inside", StringComparison.InvariantCultureIgnoreCase))
                    {
                        retValue = new CFileDownloadDetail();

                        // With no state given, the default suffix is used, so the plain up-state
                        // image is served.
                        if (strImageStateType == "")
                            strImageStateType = "_up.png";

                        // Path.GetFileName keeps only the last path part of the name and the
                        // suffix; for example PresVersionID=12 with no state gives
                        // PresentationLogo/btn_portal_12_up.png, and "dossier" with "_over.png"
                        // gives btn_portal_dossier_over.png.
                        retValue.FilePath = string.Format("{0}PresentationLogo/btn_portal_{1}{2}", CAppManager.ProjectFilePathBase, (presVersionID != 0 ? presVersionID.ToString() : Path.GetFileName(strName)), Path.GetFileName(strImageStateType));
                    }
                    break;

                // Serves the PNG that GenerateExportThumbnail writes under the same Thumbnails
                // folder and subsection ID; a missing or zero SubsectionID returns null.
                case "ExportThumbnail":
                    int subsectionID = CLibraryUtils.ForceInt(HttpContext.Current.Request.QueryString["SubsectionID"], 0);
                    if (subsectionID != 0)
                    {
                        retValue = new CFileDownloadDetail();
                        retValue.FilePath = string.Format("{0}Template/ExportPresentations/Thumbnails/{1}.png", CAppManager.ProjectFilePathBase, subsectionID);
                    }
                    break;

                case "TutorialVideo":
                    // Only the file name part of FN is kept, so the file is always looked up
                    // directly inside the Tutorials folder; an empty FN returns null.
                    string fileName = Path.GetFileName(CLibraryUtils.ForceString(HttpContext.Current.Request.QueryString["FN"], ""));
                    if (fileName != "")
                    {
                        retValue = new CFileDownloadDetail();
                        retValue.FilePath = string.Format("{0}Tutorials/{1}", CAppManager.ProjectFilePathBase, fileName);
                    }
                    break;

                // Builds a printable HTML page for one external subsection and serves it, but only
                // after three checks pass in order: the request itself, the user's presentation
                // access, then the subsection link.
                case "PrintExtSubsectionContent":
                    CEExternalSubsection subSection = null;
                    int subsectionIDLocal = CLibraryUtils.ForceInt(HttpContext.Current.Request.QueryString["SubsectionID"], 0);
                    int userIDLocal = CLibraryUtils.ForceInt(HttpContext.Current.Request.QueryString["UserID"], 0);
                    int presVersionIDLocal = CLibraryUtils.ForceInt(HttpContext.Current.Request.QueryString["PresVersionID"], 0);

                    // The query UserID must equal the logged-in user, and nobody passes when
                    // AuthUserID is 0; subsection and presentation version IDs must also be
                    // non-zero.
                    bool valid = ((AuthUserID == 0 ? false : userIDLocal == AuthUserID) && subsectionIDLocal != 0 && presVersionIDLocal != 0);

                    if (valid)
                    {
                        // The user must have at least one external presentation record for this
                        // presentation version; a null or empty result fails the check.
                        CEUserExternalPresentation947s ueps = CSCUserExternalPresentation947.Instance().GetByForeignKey(AuthUserID, presVersionIDLocal, 0, 1, default(enColUserExternalPresentation947), true, 1, 1);
                        valid = (ueps != null && ueps.Any());
                    }

                    if (valid)
                    {
                        subSection = CSCExternalSubsection.Instance().GetByPrimaryKey(subsectionIDLocal);
                        // The subsection must exist and must be linked to the requested
                        // presentation version through the section-subsection records.
                        valid = (subSection != null && subSection.SubsectionID != 0 && CSCExternalSectionSubsection.Instance().GetByForeignKey(0, subsectionIDLocal, 0, presVersionIDLocal).Any());
                    }

                    if (valid)
                    {
                        NameValueCollection extraTokens = new NameValueCollection();
                        StringBuilder stringBuilder = new StringBuilder();

                        // Each user gets their own temp folder, which is created the first time it
                        // is needed.
                        string filePath = string.Format("{0}Temp/User/{1}/", CAppManager.ProjectFilePathBase, AuthUserID);
                        if(! Directory.Exists(filePath))
                            CUtils.CreateDirectory(filePath);
                        
                        // The file name depends only on the subsection ID, so each request for the
                        // same subsection overwrites the user's earlier copy.
                        filePath += string.Format("PrintExtSubsectionContent_{0}.html", subSection.SubsectionID);

                        // The body title falls back to the subsection Name when DisplayName is
                        // empty.
                        string title = CLibraryUtils.ForceString(subSection.DisplayName);
                        if (title == "")
                            title = subSection.Name;

                        stringBuilder.AppendLine("<!doctype html>");
                        stringBuilder.AppendLine("<html>");
                        stringBuilder.AppendLine("   <head>" +
                                "       <meta charset=\"utf-8\" />" +
                                "       <title>" + CUtils.HtmlEncode(CAppManager.AppName + " - " + subSection.DisplayName) + "</title>");
                        // Placeholders such as <SITE_URL>, <APP_VERSION> and <SKIN_NAME> are
                        // replaced here, so the page loads jQuery and the skin styles with version
                        // query strings.
                        stringBuilder.AppendLine(CUtils.ReplaceApplicationTokens("<script type=\"text/javascript\" language=\"javascript\" src=\"<SITE_URL>javascript/general/jquery-1.9.1.min.js?v=<APP_VERSION>&pc=<PROJECT_CACHE_VERSION>\"></script>" +
                                "<link rel=\"Stylesheet\" type=\"text/css\" href=\"<SITE_URL>style/global/global.css?v=<APP_VERSION>&pc=<PROJECT_CACHE_VERSION>\" />" +
                                "<link rel=\"Stylesheet\" type=\"text/css\" href=\"<SITE_URL>style/skin/<SKIN_NAME>/private.css?v=<APP_VERSION>&pc=<PROJECT_CACHE_VERSION>\" />"));
                        stringBuilder.AppendLine("   </head>");
                        stringBuilder.AppendLine("   <body class='CPrintViewContentPage'>");

                        // The title is HTML-encoded, while the stored subsection content is
                        // inserted as HTML without encoding.
                        stringBuilder.Append(string.Format("<div class='SubsectionTitle'>{0}</div><div class='SubsectionContent'>{1}</div>", CUtils.HtmlEncode(title), CLibraryUtils.ForceString(subSection.Content)));

                        // Opens the browser print dialog once jQuery reports the document ready,
                        // which depends on the jQuery script included in the head.
                        stringBuilder.AppendLine("<script type='text/javascript'>" +
                                "   $(function(){" +
                                "        window.print();" +
                                "     });</script>");
                        stringBuilder.AppendLine("   </body>");
                        stringBuilder.AppendLine("</html>");

                        // Editor placeholders found in stored content, such as
                        // %%EDITOR_IMAGE_BASE%%, are mapped to absolute site URLs so that images
                        // and links resolve from the temp page.
                        extraTokens.Add("%%EDITOR_IMAGE_BASE%%", CAppManager.SiteURL + "dynamic/external/images/");
                        extraTokens.Add("%%EDITOR_FILE_LINK_BASE%%", CAppManager.SiteURL + "dynamic/external/links/");
                        extraTokens.Add("%%EDITOR_EXT_TOKEN_FILE_BASE%%", CAppManager.SiteURL + "dynamic/external/token/");

                        // Tokens are replaced over the whole page just before it is written, so
                        // both the content and the template text are covered.
                        File.WriteAllText(filePath, CUtils.ReplaceToks(stringBuilder.ToString(), extraTokens));

                        retValue = new CFileDownloadDetail();
                        retValue.FilePath = filePath;
                    }
                    break;
                // Unlike the other cases, this one always returns a detail, resolving the path
                // through three fallbacks: custom flag, then country SVG, then placeholder.
                case "CountryFlag":
                    int intCountryID = CLibraryUtils.ForceInt(HttpContext.Current.Request.QueryString["CountryID"], 0);

                    retValue = new CFileDownloadDetail();

                    retValue.FilePath = null;
                    // A custom flag is considered only for a non-zero country when
                    // IsDisableUserVersion is not 1; a missing value defaults to -1, so the custom
                    // flag stays allowed.
                    if (intCountryID != 0 && CLibraryUtils.ForceInt(HttpContext.Current.Request.QueryString["IsDisableUserVersion"], -1) != 1)
                    {
                        string fileNameCFlag = CProjectController947.GetCountryCustomFlagImageFileName(intCountryID);
                        if (CLibraryUtils.ForceString(fileNameCFlag) != "")
                        {
                            retValue.FilePath = System.IO.Path.Combine(CProjectController947.CustomCountryFlagImageFilePathBase, fileNameCFlag);
                        }
                    }

                    // A custom file name that points to a missing file also falls back; for
                    // example CountryID=7 without a custom flag gives Countries/7.svg.
                    if (retValue.FilePath == null || !System.IO.File.Exists(retValue.FilePath))
                    {
                        retValue.FilePath = string.Format("{0}Countries/{1}.svg", CAppManager.ProjectFilePathBase, intCountryID);
                    }

                    // The placeholder is used when no SVG exists for the ID, and that includes
                    // CountryID 0.
                    if (!System.IO.File.Exists(retValue.FilePath))
                    {
                        retValue.FilePath = string.Format("{0}Countries/placeholder.png", CAppManager.ProjectFilePathBase);
                    }

                    break;
                #endregion

                    #endregion
                default:

                    // Download types not handled here are resolved by the base handler.
                    retValue = base.GetDownloadFileDetail(downloadTypeID);
                    break;
            }

            return retValue;
        }        


        public override List<CResourceIncludeFileBase> GetGlobalIncludeFiles()
        {
            // The base list is extended, so every global include from the base handler is kept.
            List<CResourceIncludeFileBase> retValue = base.GetGlobalIncludeFiles();

            #region CHANGES HERE

            retValue.Add(new CResourceCustomCalendar());

            // Pins the included versions of these three resources in the shared list by their
            // resource type.
            ConfigureGlobalIncludeFileVersion(ref retValue, enCResourceIncludeType.jVectorMap, "2.0.2");
            ConfigureGlobalIncludeFileVersion(ref retValue, enCResourceIncludeType.Tooltipster, "4.2.5");
            ConfigureGlobalIncludeFileVersion(ref retValue, enCResourceIncludeType.Highcharts, "6.2.0");

            // Highchart.js depency changed. Override the version for highcharts.js.
            CResourceHighcharts highchartRes = retValue.FirstOrDefault(o => o.ResourceType == enCResourceIncludeType.Highcharts) as CResourceHighcharts;
            // Assumes the base list holds a Highcharts entry of type CResourceHighcharts, so its
            // extension version matches the pinned main version.
            highchartRes.ExtHighchartVersionNo = "6.2.0";
            #endregion
            
            return retValue;
        }

        
       public override NameValueCollection GetDynamicStylesheetTokens()
        {
            // Starts from the base tokens; NameValueCollection.Add appends to an existing key
            // rather than replacing it, so a key already set by the base would end up with both
            // values.
            NameValueCollection retValue = base.GetDynamicStylesheetTokens();
            Dictionary<string, object> dicLooupValues = null;
            if (IsDemoMode)
            {
                string filePath = HttpContext.Current.Server.MapPath(string.Format("~/style/skin/{0}/skin_demo.css", CAppManager.SkinName));
                // In demo mode the skin's demo stylesheet is inlined in place of the marker; a
                // missing file gives an empty string, which removes the marker.
                retValue.Add("/*TOK_EXT_STYLESHEET*/", File.Exists(filePath) ? CUtils.ReplaceApplicationTokens(File.ReadAllText(filePath)) : "");
            }

            retValue.Add("BACKGROUND_VIEW_TITLE", "#FFFFFF");

            #region CHANGES HERE

            // Demo mode swaps in a different primary, splash and header colour, while the other
            // colours are the same in both modes.
            retValue.Add("COLOR_PRIMARY", IsDemoMode ? "#00539B" : "#F76E17");
            retValue.Add("COLOR_SPLASH_PRIMARY", IsDemoMode ? "#00539B" : "#F36824");
            retValue.Add("COLOR_LEVEL_PRIMARY_1", "#ED7D31");
            retValue.Add("COLOR_LEVEL_PRIMARY_2", "#FCECE8");
            retValue.Add("COLOR_SECONDARY", "#1465A5");
            retValue.Add("COLOR_LEVEL_SECONDARY_1", "#233F81"); 
            retValue.Add("COLOR_OPACITY_80_SECONDARY", "#4283B6");
            retValue.Add("HEADER_BAR_COLOR", IsDemoMode ? "#00539B" : "#F27707");
            retValue.Add("COLOR_SUBSECTION_TITLE", "#5F5F62");

            //Badges
            dicLooupValues = new Dictionary<string, object>();
            // Each entry below becomes a token such as BADGE_ID_Star whose value is the enum's
            // integer, so stylesheets can refer to IDs by name.
            dicLooupValues.Add("Star", enCEBadge947.Star);
            dicLooupValues.Add("BurdenDisease", enCEBadge947.BurdenDisease);
            dicLooupValues.Add("Functional", enCEBadge947.Functional);
            dicLooupValues.Add("AdherencePreference", enCEBadge947.AdherencePreference);
            dicLooupValues.Add("Clinical", enCEBadge947.Clinical);
            dicLooupValues.Add("HealthEconomics", enCEBadge947.HealthEconomics);
            dicLooupValues.Add("Policy", enCEBadge947.Policy);
            dicLooupValues.Add("Payer", enCEBadge947.Payer);
            dicLooupValues.Add("HealthCareProviders", enCEBadge947.HealthCareProviders);
            dicLooupValues.Add("PatientGroups", enCEBadge947.PatientGroups);
            PopulateStyleTokensFromLookup(retValue, dicLooupValues, "BADGE_ID_{0}");

            //Classification
            dicLooupValues = new Dictionary<string, object>();

            dicLooupValues.Add("DiabetesCare", enCEClassification947.DiabetesCare);
            dicLooupValues.Add("MPS", enCEClassification947.MPS);
            dicLooupValues.Add("PAS", enCEClassification947.PAS);
            dicLooupValues.Add("FRANCHISE_MISC", enCEClassification947.Miscellaneous);

            // The demo therapeutic area classifications get tokens only in demo mode, so TA1 and
            // TA2 are absent otherwise.
            if (this.IsDemoMode)
            {
                dicLooupValues.Add("TA1", enCEDemoClassification947.TherapeuticArea1);
                dicLooupValues.Add("TA2", enCEDemoClassification947.TherapeuticArea2);
            }

            PopulateStyleTokensFromLookup(retValue, dicLooupValues, "CLASSIFICATION_ID_{0}");

            //Component
            dicLooupValues = new Dictionary<string, object>();

            // Component tokens take the form COMPONENT_ID_EVIDENCE_COMPENDIUM and
            // COMPONENT_ID_KOL.
            dicLooupValues.Add("EVIDENCE_COMPENDIUM", enCEComponent947.EvidenceCompendium);
            dicLooupValues.Add("KOL", enCEComponent947.KOL_Manager);
            PopulateStyleTokensFromLookup(retValue, dicLooupValues, "COMPONENT_ID_{0}");

            dicLooupValues = new Dictionary<string, object>();
            // Claim type tokens take the form CLAIM_TYPE_ID_Quarter, using the integer value of
            // each enCEClaimType947 member.
            dicLooupValues.Add("None", enCEClaimType947.None);
            dicLooupValues.Add("Quarter", enCEClaimType947.Quarter);
            dicLooupValues.Add("Half", enCEClaimType947.Half);
            dicLooupValues.Add("ThreeQuarter", enCEClaimType947.ThreeQuarter);
            dicLooupValues.Add("Full", enCEClaimType947.Full);

            PopulateStyleTokensFromLookup(retValue, dicLooupValues, "CLAIM_TYPE_ID_{0}");



            #endregion

            return retValue;
        }


        public override void PopulateModulePageTokens(NameValueCollection tokens)
        {
            // The base tokens are set first, so the demo icon folder below overrides the base
            // value by assignment.
            base.PopulateModulePageTokens(tokens);

            if (IsDemoMode)
            {
                tokens["<ICONS_FOLDER>"] = "icons/demo/";
            }
        }


        /// <summary>
        /// Formats each lookup key into strFormat and stores the unboxed int value as text; for
        /// example "Star" with "BADGE_ID_{0}" gives the key BADGE_ID_Star. Each value must unbox to
        /// int, or the cast throws InvalidCastException.
        /// </summary>
        protected void PopulateStyleTokensFromLookup(NameValueCollection tokens, Dictionary<string, object> lookup, string strFormat)
        {
            foreach (string key in lookup.Keys)
            {
                tokens.Add(string.Format(strFormat, key), string.Format("{0}", (int)lookup[key]));
            }
        }




        /// <summary>
        /// Collects template IDs from the numeric names of the .pptx files directly in the export
        /// folder, sorted ascending; for example 12.pptx, 3.pptx and notes.pptx give [3, 12], since
        /// names that force to 0 are skipped.
        /// </summary>
        public List<int> GetExportThumbnailIDs()
        {
            List<int> retValue = new List<int>();

            string[] fileNames = Directory.GetFiles(string.Format("{0}Template/ExportPresentations/", CAppManager.ProjectFilePathBase), "*.pptx", SearchOption.TopDirectoryOnly);

            foreach (string fileName in fileNames)
            {
                int id = CLibraryUtils.ForceInt(Path.GetFileNameWithoutExtension(fileName), 0);
                if (id != 0)
                {
                    retValue.Add(id);
                }
            }

            retValue = retValue.OrderBy(o => o).ToList();
            return retValue;
        }


        public void GenerateExportThumbnail(int[] SubsectionIDs)
        {
            // A null or empty array means all template IDs found on disk get a thumbnail.
            if (SubsectionIDs == null || !SubsectionIDs.Any())
                SubsectionIDs = this.GetExportThumbnailIDs().ToArray();

            string strFolderPath = string.Format("{0}Template\\ExportPresentations\\", CAppManager.ProjectFilePathBase);
            string strThumbnailFolderPath = string.Format("{0}Template\\ExportPresentations\\Thumbnails\\", CAppManager.ProjectFilePathBase);
            // Every thumbnail is rendered at a fixed 960x720 size.
            System.Drawing.Size size = new System.Drawing.Size(960, 720);

            // The slide library license is applied before any presentation is opened.
            CReportHandler947.SetLicensePPT();
            foreach (int intSubsectionID in SubsectionIDs)
            {
                string strFilePath = string.Format("{0}{1}.pptx", strFolderPath, intSubsectionID);
                // IDs without a matching template file are skipped silently.
                if (File.Exists(strFilePath))
                {
                    Aspose.Slides.Pptx.PresentationEx presentation = new Aspose.Slides.Pptx.PresentationEx(strFilePath);
                    // Only the first slide is rendered, and presentations with no slides produce
                    // no thumbnail.
                    if (presentation.Slides != null && presentation.Slides.Count > 0)
                    {
                        System.Drawing.Bitmap thumbnailImage = presentation.Slides[0].GetThumbnail(size);
                        // The finally block disposes the bitmap even when saving throws; each PNG
                        // is named by subsection ID, which is the name the ExportThumbnail
                        // download case looks for.
                        try
                        {
                            thumbnailImage.Save(string.Format("{0}{1}.png", strThumbnailFolderPath, intSubsectionID), System.Drawing.Imaging.ImageFormat.Png);
                        }
                        finally
                        {
                            if (thumbnailImage != null)
                                thumbnailImage.Dispose();
                            thumbnailImage = null;

                        }
                    }
                }
            }
        }



        /// <summary>
        /// This function will set any app settings unique to this project, especially custom entity layer handlers. 
        /// This can also be called inside application initialize.
        /// </summary>
        /// <param name="appSettings">A custom AppSettings instance that extends CAppSetting</param>
        public override Welravia.Library.Entities.CAppSettings ConfigureAppSetting(object appSettings, Type entityType)
        {
            // The base configuration runs first, and its result replaces the incoming object
            // before the project handler is attached.
            appSettings = base.ConfigureAppSetting(appSettings, entityType);

            #region CHANGES HERE

            // Only CEAppSettings instances get the project's entity layer handler; other settings
            // types are returned as the base set them.
            if (appSettings is CEAppSettings)
            {
                //Set the handler for custom entity layers.
                ((CEAppSettings)appSettings).EntityLayerHandler = new CSProject947();
            }

            #endregion

            return (CAppSettings)appSettings;
        }


        public override object GetUserSessionExtra()
        {
            // Always returns a session extra object, but it is filled only for a logged-in user;
            // with AuthUserID 0 it stays empty.
            CUserSessionExtra947 retValue = new CUserSessionExtra947();

            #region CHANGES HERE

            if (AuthUserID != 0)
            {
                CEUserExternalPresentation947s ueps = null;

                // Uses the same per-user key format that ClearUserCache removes.
                string cacheKey = string.Format(CACHE_KEY_USER_EXT_PRESENTATIONS_FORMAT, AuthUserID);
                ueps = CCacheManager.GetCacheItem(cacheKey) as CEUserExternalPresentation947s;

                // On a cache miss the records are loaded, and a null result is cached as an empty
                // collection, so a user with no records does not hit the service on every call.
                if (ueps == null)
                {
                    ueps = CSCUserExternalPresentation947.Instance().GetByForeignKey(AuthUserID, 0, 0, -1);
                    if (ueps == null)
                        ueps = new CEUserExternalPresentation947s();
                    CCacheManager.SetAbsoluteCacheItem(cacheKey, ueps);
                }
                retValue.UserExternalPresentaitons = ueps.ToArray();

                CEUserPlatformAccess947s upas = null;
                Dictionary<string, CEUserPlatformAccess947> _lookupAdminPlatformAccess = null;

                cacheKey = string.Format(CACHE_KEY_USER_ADMIN_PLATFORM_ACCESS_FORMAT, AuthUserID);

                // Maps platform ID strings to the admin's platform access records, and this
                // dictionary is reused below to filter classifications.
                _lookupAdminPlatformAccess = CCacheManager.GetCacheItem(cacheKey) as Dictionary<string, CEUserPlatformAccess947>;
                if (_lookupAdminPlatformAccess == null)
                {
                    _lookupAdminPlatformAccess = new Dictionary<string, CEUserPlatformAccess947>();

                    // Non-administrators get an empty dictionary, which is still cached so the
                    // admin check runs only on a miss.
                    if (((CUserHandler947)UserManager).IsPlatformAdministrator(AuthUserID))
                    {
                        upas = CSCUserPlatformAccess947.Instance().GetByForeignKey(AuthUserID, 0, 1, -1);
                        if (upas == null) upas = new CEUserPlatformAccess947s();
                        foreach (CEUserPlatformAccess947 upa in upas)
                        {
                            _lookupAdminPlatformAccess[string.Format("{0}", upa.PlatformID)] = upa;
                        }
                    }

                    CCacheManager.SetAbsoluteCacheItem(cacheKey, _lookupAdminPlatformAccess);
                }

                retValue.LookupUserAdminPlatformAccess = _lookupAdminPlatformAccess;

                // Two cache levels: a per-user reference holds the name of a shared entry, and
                // that name is built from the user's classification IDs, so users with the same
                // access share one cached dictionary.
                string classificationCachedkey = CCacheManager.GetCacheItem(string.Format(CACHE_KEY_USER_CLASSIFICATION_ACCESS_REF_KEY_FORMAT, AuthUserID)) as string;
                Dictionary<string, CEClassification> _lookupUserClassificationAccess = null;

                if (classificationCachedkey == null)
                {
                    classificationCachedkey = "LookupClassificationAccess_";

                    if (((CUserHandler947)UserManager).IsPlatformAdministrator(AuthUserID))
                    {
                        // Keeps only classification-platform pairs whose platform is in the
                        // admin's access, then makes the classification IDs distinct through
                        // GroupBy and sorts them; for example classifications 3, 1, 3 give "1|3"
                        // and the key LookupClassificationAccess_1|3.
                        string[] arrClassificationIDs = this.ClassificationPlatforms
                             .Where(x => _lookupAdminPlatformAccess.ContainsKey(x.PlatformID + ""))
                             .GroupBy(x => x.ClassificationID)
                             .OrderBy(x => x.Key)
                             .Select(g => g.Key + "")
                             .ToArray();

                        classificationCachedkey += string.Join("|", arrClassificationIDs);
                    }
                    else
                    {
                        // All non-administrators share the single key
                        // LookupClassificationAccess_NA.
                        classificationCachedkey += "NA";
                    }
                    CCacheManager.SetAbsoluteCacheItem(string.Format(CACHE_KEY_USER_CLASSIFICATION_ACCESS_REF_KEY_FORMAT, AuthUserID), classificationCachedkey);
                }


                _lookupUserClassificationAccess = CCacheManager.GetCacheItem(classificationCachedkey) as Dictionary<string, CEClassification>;


                if (_lookupUserClassificationAccess == null)
                {
                    _lookupUserClassificationAccess = new Dictionary<string, CEClassification>();
                    // Removes the prefix and splits on "|"; "NA", or an empty list for an admin
                    // with no platforms, forces to ID 0 below.
                    string[] lstIDs = classificationCachedkey.Replace("LookupClassificationAccess_", "").Split(new string[] { "|" }, StringSplitOptions.None);

                    CEClassifications _classifactions = this.Classifications;
                    foreach (string _id in lstIDs)
                    {
                        int _intId = CLibraryUtils.ForceInt(_id, 0);
                        // Adds the first classification whose ID matches; the IDs in the key are
                        // distinct, so Add does not meet a duplicate key.
                        foreach (CEClassification _classification in _classifactions)
                        {
                            if (_classification.ClassificationID == _intId)
                            {
                                _lookupUserClassificationAccess.Add(_intId + "", _classification);
                                break;
                            }
                        }
                    }

                    // Cached under the shared key, so later users with the same ID list reuse this
                    // dictionary.
                    CCacheManager.SetAbsoluteCacheItem(classificationCachedkey, _lookupUserClassificationAccess);
                }

                retValue.LookupUserClassificationAccess = _lookupUserClassificationAccess;
            }

            #endregion

            return retValue;
        }



        public void ClearUserCache()
        {
            // Clears the cache for the current user.
            ClearUserCache(AuthUserID);
        }


        public void ClearUserCache(int? userID)
        {
            // A null userID falls back to the current user.
            int localUserID = (userID == null ? AuthUserID : userID.Value);
            // Removes only the per-user entries, including the roles entry; the shared
            // classification dictionary stays cached for other users, and only this user's
            // reference to it goes.
            string[] lstCacheKeys = new string[]{
                CACHE_KEY_USER_EXT_PRESENTATIONS_FORMAT,                
                CACHE_KEY_USER_ADMIN_PLATFORM_ACCESS_FORMAT,
                CACHE_KEY_USER_CLASSIFICATION_ACCESS_REF_KEY_FORMAT,
                CACHE_KEY_USER_ROLES_FORMAT
            };

            foreach (string cacheKey in lstCacheKeys)
                CCacheManager.ClearCacheByKey(string.Format(cacheKey, localUserID));
        }

        public string GetStakeholderMapDirectoryPath(int accessPlanID)
        {
            // This overload never creates the directory.
            return GetStakeholderMapDirectoryPath(accessPlanID, false);
        }

        public string GetStakeholderMapDirectoryPath(int stakeholderID, bool createIfNotFound)
        {
            // The path is built from the project file base and the ID; the directory is created
            // only when asked and missing.
            string path = string.Format("{0}StakeholderMap\\{1}\\", CAppManager.ProjectFilePathBase, stakeholderID);
            if (createIfNotFound && !Directory.Exists(path))
                CUtils.CreateDirectory(path);
            return path;
        }

        /// <summary>
        /// Sends an email using a template file name.
        /// </summary>
        public bool EmailFromTemplate(string templateFileName, string paramJSON, NameValueCollection tokens = null)
        {
            CEmailDetail ed = null;
            bool sent = true;

            // A null name becomes an empty string, then ".html" is added, so
            // "TemplateEmailUserLogin" and "TemplateEmailUserLogin.html" are treated the same.
            templateFileName = CLibraryUtils.ForceString(templateFileName);
            if (tokens == null)
                tokens = new NameValueCollection();

            if (!templateFileName.EndsWith(".html"))
                templateFileName += ".html";

            // Loads the body and adds the common tokens into the same collection; a missing
            // template throws ArgumentException, which is not caught here.
            ed = PopulateEmailDetailFromTemplate(templateFileName, tokens);

            switch (templateFileName)
            {
                 // The registration template adds no tokens of its own, and sent stays true, so it
                 // goes on to the send step.
                 case "TemplateEmailRegistrationRequest.html":
                    break;

                case "TemplateEmailUserLogin.html":
                    // For this template, paramJSON holds a plain user ID rather than JSON; an
                    // unknown user leaves sent false and nothing is sent.
                    int userID = CLibraryUtils.ForceInt(paramJSON, 0);
                    CEUser user = CSCUser.Instance().GetByPrimaryKey(userID);
                        
                    if (user != null && user.UserID != 0)
                    {
                        // User values are HTML-encoded because the body is HTML.
                        tokens.Add("%%FIRST_NAME%%", user.FirstName.HtmlEncode());
                        tokens.Add("%%LAST_NAME%%", user.LastName.HtmlEncode());
                        tokens.Add("%%USERNAME%%", user.Username.HtmlEncode());
                                                                        

                        ed.ToEmail = user.Email;
                        ed.Subject = "Login Instructions";
                                                        
                    }
                    else
                        sent = false;

                    break;

                // Any template not listed here is never sent, and the method returns false.
                default:
                    sent = false;
                    break;
            }

            if (sent)
            {
                try
                {

                    // Replaces both the common tokens and the template-specific tokens in one pass
                    // right before sending.
                    ed.Body = CUtils.ReplaceToks(ed.Body, tokens);

                    ed.SendApplicationEmail();
                    sent = true;
                }
                catch (Exception ex)
                {
                    // Failures are only logged and sent stays true, so the method reports true
                    // even when sending throws.
                    CUtils.Log(ex);

                    // Don't prevent users from viewing portals for email problems.
                }
            }
            return sent;
        }

        public CEmailDetail PopulateEmailDetailFromTemplate(string templateFileName, NameValueCollection tokens)
        {
            // An empty template name returns a detail with no body and adds no tokens.
            CEmailDetail retValue = new CEmailDetail();

            if (CLibraryUtils.ForceString(templateFileName) != "")
            {
                string templateFilePathFull = HttpContext.Current.Server.MapPath(string.Format("~/{0}{1}", CAppManager.ProjectResourcesPath, templateFileName));

                if (File.Exists(templateFilePathFull))
                {
                    // The template is wrapped in a div whose %%FONT_STYLE%% placeholder is filled
                    // from the token set below when the tokens are replaced.
                    retValue.Body = string.Format("<div style='%%FONT_STYLE%%;'>{0}</div>", File.ReadAllText(templateFilePathFull));
                    retValue.IsBodyHTML = true;
                }
                else
                    throw new ArgumentException("Template file name provided does not exist: " + templateFileName);

                if (tokens == null)
                    tokens = new NameValueCollection();

                tokens["%%SITE_URL%%"] = CAppManager.SiteURL;
                tokens["%%CONTACT_US_EMAIL%%"] = CAppManager.ContactUsEmail;
                tokens["%%APP_NAME_HTML%%"] = CAppManager.AppName.HtmlEncode();
                tokens["%%FONT_STYLE%%"] = "font-family: Arial";

                // With integrated login on, the marked block of the template is wrapped in an HTML
                // comment so it is hidden; otherwise the markers are removed and the block shows.
                if (this.IsIntegratedLoginEnabled)
                {
                    tokens["%%TAG_START_CONDITIONAL_INTEGRATED_LOGIN%%"] = "<!--";
                    tokens["%%TAG_END_CONDITIONAL_INTEGRATED_LOGIN%%"] = "-->";
                }
                else
                {
                    tokens["%%TAG_START_CONDITIONAL_INTEGRATED_LOGIN%%"] = "";
                    tokens["%%TAG_END_CONDITIONAL_INTEGRATED_LOGIN%%"] = "";
                }
            }

            return retValue;
        }
    }
}
