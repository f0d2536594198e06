/*
 * A project-specific handler that customizes a base web framework by overriding its hooks. It
 * registers a "Project" controller route, adjusts script include versions and options, and appends
 * JavaScript entity declarations. It also maps redirect names to modules, supplies theme tokens,
 * and opens one session-expired metadata case. The session helpers all share a key built from
 * AuthUserID. GetUserSessionExtra reads the object under that key and, when it is absent, creates
 * one and stores it through SetUserSessionDetail. That store is skipped when AuthUserID is 0 or
 * there is no session.
 */
namespace Project1088
{
    using Welravia.Library.Entities;
    using Welravia.Library.Utils;
    using Welravia.Web.Base;
    using Welravia.Web.Utils;
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Linq;
    using System.Text;
    using System.Web;
    using Base.Business.Entities;

    public class CProjectHandler1088 : CProjectHandlerBase
    {
        public CProjectHandler1088()
        {
            // The base constructor runs first, so the user handler assigned below replaces
            // anything the base set.
            BrowserConfiguration.IsOnlineStateValidationCallback = true;

            this.UserManager = new CUserHandler1088();
        }

        public static readonly string COMPANY_NAME = "Sample Health Corp";

        protected override Dictionary<string, string> ApplicationRegisterRoutes(Dictionary<string, string> routes)
        {
            // Base routes are collected first, and the project controller is then added to the
            // same dictionary under the "Project" name.
            var item = base.ApplicationRegisterRoutes(routes);
            // ---------------------------------------------
            // PROJECT MODELS AND CONTOLLERS
            // ---------------------------------------------
            // Controllers
            //
            // Register MVC Controllers
            this.AddControllerRoute<Project1088.CProjectController1088>(ref item, "Project");//CProjectController1088

            // ---------------------------------------------
            return item;
        }

        public override List<CResourceIncludeFileBase> GetGlobalIncludeFiles()
        {
            var base_item = base.GetGlobalIncludeFiles();

            // The version is set before the lookup below. FirstOrDefault with "as" gives null when
            // there is no PouchDB entry or it is not a CResourcePouchDB, and the null check then
            // skips the extra settings.
            ConfigureGlobalIncludeFileVersion(ref base_item, enCResourceIncludeType.PouchDB, "6.3.4");
            var pouchdb_resource_list = base_item.Where(x => x.ResourceType == enCResourceIncludeType.PouchDB);
            var pouchdb_resource = pouchdb_resource_list.FirstOrDefault() as CResourcePouchDB;
            if (pouchdb_resource != null)
            {
                pouchdb_resource.IncludeOfflineManager = CAppManager.ToggleManifestCache;
                pouchdb_resource.HasUserCacheDynamicRenderer = false;
            }

            ConfigureGlobalIncludeFileVersion(ref base_item, enCResourceIncludeType.Highcharts, "5.0.6", true);
            ConfigureGlobalIncludeFileVersion(ref base_item, enCResourceIncludeType.Model_jQuery, "1.9.1", true);

            // In Internet Explorer every CKEditor include is removed, so that editor's scripts are
            // not rendered.
            if (CUtils.IsBrowserInternetExplorer())
            {
                base_item.RemoveAll(o => o.ResourceType == enCResourceIncludeType.CKEditor);
            }

            // This runs after the versions are configured. Highcharts takes a separate extension
            // version, 6.1.0, beside its core 5.0.6. Any item typed Highcharts must be a
            // CResourceHighcharts, or the direct cast throws InvalidCastException.
            foreach (var item in base_item)
            {
                if (item.ResourceType == enCResourceIncludeType.Highcharts)
                {
                    var highchart_resource = (CResourceHighcharts)item;
                    highchart_resource.ExtHighchartVersionNo = "6.1.0";
                    highchart_resource.ExcludeExternalIncludes = true;
                }
                else if (item.ResourceType == enCResourceIncludeType.Model_jQuery)
                {
                    item.RenderType = enCResourceRenderType.Relative;
                }
            }
            return base_item;
        }

        public override string GetEntitiesRenderer()
        {
            // The base output comes first and each project declaration follows on its own line, so
            // the result is one script block.
            StringBuilder item = new StringBuilder();
            item.AppendLine(base.GetEntitiesRenderer());

            item.AppendLine(CEntitiesRenderer.GetColumnDeclaredJS<CUserSessionExtra1088>(false));
            // The static COMPANY_NAME becomes a JavaScript variable named PRIVATE_COMPANY_NAME.
            item.AppendLine(CEntitiesRenderer.GetVariableJS("PRIVATE_COMPANY_NAME", COMPANY_NAME));
            item.AppendLine(CEntitiesRenderer.GetPrototypeJS<Base.Business.Entities.CEModelScenario>());
            item.AppendLine(CEntitiesRenderer.GetPrototypeJS<Base.Business.Entities.CEModelScenarioPropertyDetail>());

            return item.ToString();
        }

        public override CAppSettings ConfigureAppSetting(object appSettings, Type entityType)
        {
            appSettings = base.ConfigureAppSetting(appSettings, entityType);
            //Specific project settings below here (not in common code)
            var result_appSetting = (CAppSettings)appSettings;
            return result_appSetting;
        }

        public override CModuleRedirectParam GetModuleRedirectParam(CWebMethodRequest methodRequest, string name, string URL, NameValueCollection queryString)
        {
            var result = new CModuleRedirectParam();
            switch (name)
            {
                // Builds a JSON parameter from the query string ID. For example, ID=42 gives {
                // "EditUserID": 42 }. A missing or non-numeric ID falls to the 0 given to
                // ForceInt.
                case "edit_user":
                    result.ModuleID = enCModuleID.UserEdit;
                    result.ModuleViewType = enCModuleViewType.UserEdit_cog;
                    result.Parameters = $@"{{ ""{nameof(CEModelOnlineMethodParam.EditUserID)}"": {CLibraryUtils.ForceInt(queryString["ID"], 0)} }}";
                    break;

                default:
                    // Any other name defers entirely to the base, and the object created above is
                    // discarded.
                    result = base.GetModuleRedirectParam(methodRequest, name, URL, queryString);
                    break;
            }

            return result;
        }

        public override CReportHandlerBase GetReportHandlerInstance()
        {
            return new CReportHandler1088();
        }

        /// <summary>
        /// Descendants of this class (e.g. CProjectHandlerXXXX) should override this method to
        /// provide one that specifies its own descendant of CUserSessionExtra in place of this
        /// base class one.
        /// </summary>
        /// <returns>The user session extra for the currently logged in user</returns>

        public override object GetUserSessionExtra()
        {
            // "as" yields null both when nothing is stored and when the stored value is another
            // type. A new object is cached only if SetUserSessionDetail's guard passes; otherwise
            // every call returns a fresh, uncached instance.
            var item = HttpContext.Current.Session[UserSessionExtraKey()] as CUserSessionExtra1088;
            if (item == null)
            {
                item = new CUserSessionExtra1088();
                SetUserSessionDetail(item);
            }
            return item;
        }

        public string UserSessionExtraKey()
        {
            var user_id = AuthUserID;
            // The key is per user, so AuthUserID 7 gives "UserSessionDetail_7", and a different
            // user id in the same session never reads this entry.
            return $"UserSessionDetail_{user_id}";
        }

        public void SetUserSessionDetail(CUserSessionExtra1088 item)
        {
            // Nothing is stored for user id 0 or when there is no session. The later Remove uses
            // the same guard.
            if (AuthUserID != 0 && HttpContext.Current.Session != null)
            {
                HttpContext.Current.Session[UserSessionExtraKey()] = item;
            }
        }

        public void RemoveUserSessionDetail()
        {
            if (AuthUserID != 0 && HttpContext.Current.Session != null)
            {
                HttpContext.Current.Session.Remove(UserSessionExtraKey());
            }
        }

        public override string GetManfiestRenderer()
        {
            StringBuilder base_item = new StringBuilder();
            // ForceString keeps a null base result from reaching the builder, and AppendLine adds
            // a trailing newline.
            base_item.AppendLine(CLibraryUtils.ForceString(base.GetManfiestRenderer()));
            return base_item.ToString();
        }

        public override bool EntityMetadataCanAccessSessionExpired(int moduleID, string strParams)
        {
            // The base result can only be widened here. A false result becomes true only for
            // module 3000 when strParams is exactly "UserEdit_Register", compared
            // case-sensitively.
            var result = base.EntityMetadataCanAccessSessionExpired(moduleID, strParams);

            if (result == false)
            {
                if (moduleID == 3000)
                {
                    var userEdit_type = CLibraryUtils.ForceString(strParams);
                    if (userEdit_type.Equals("UserEdit_Register"))
                    {
                        result = true;
                    }
                }
            }
            return result;
        }

        public override CPropertyDetails GetEntityMetadata(int moduleID, string strParams)
        {
            var result = new CPropertyDetails();
            var process_base = true;
            // strParams is normalized before it is passed on. process_base is always true, so the
            // base metadata is always returned.
            strParams = CLibraryUtils.ForceString(strParams);

            if (process_base)
            {
                result = base.GetEntityMetadata(moduleID, strParams);
            }

            return result;
        }

        /// <summary>
        /// Returns the dynamic SCSS variables.
        /// </summary>
        /// <example>
        /// var scssReplaceVars = handler.GetDynamicStylesheetTokens();
        /// var html = handler.RenderDynamicStylesheetCurrentSkin(scssReplaceVars);
        /// </example>
        public override NameValueCollection GetDynamicStylesheetTokens()
        {
            // NameValueCollection.Add appends rather than replaces. If the base already holds one
            // of these keys, reading it returns both values joined by a comma.
            var collection = base.GetDynamicStylesheetTokens();
            // Colors
            collection.Add("COLOR_PRIMARY", "#004592");
            collection.Add("COLOR_SECONDARY_MAIN", "#1465A5");
            collection.Add("COLOR_SECONDARY_01", "#00BCE8");
            collection.Add("COLOR_SECONDARY_02", "#009988");
            collection.Add("COLOR_SECONDARY_03", "#F76E17");
            collection.Add("COLOR_DROPDOWN_MENU_BACKGROUND", "#004593");
            collection.Add("COLOR_TEXT_LIGHT", "#FFFFFF");
            collection.Add("COLOR_TEXT_DEFAULT", "#333333");
            collection.Add("COLOR_TABLE_ROW_ODD", "#F5F5F3");
            collection.Add("COLOR_TABLE_ROW_EVEN", "#FFFFFF");
            // Font
            collection.Add("FONT_REGULAR", "FSAlbertRegular");
            collection.Add("FONT_ITALIC", "FSAlbertItalic");
            collection.Add("FONT_BOLD", "FSAlbertBold");
            collection.Add("FONT_LIGHT", "FSAlbertLight");

            return collection;
        }

        /// <summary>
        /// Forces the model id to the online model when none is given
        /// </summary>
        /// <param name="modelID">The model identifier.</param>
        public static string ForceModelID(string modelID = null)
        {
            // When the normalized value is empty, as with the default argument, the online model's
            // id is returned. For example, ForceModelID("M1") returns "M1" unchanged.
            modelID = CLibraryUtils.ForceString(modelID);
            if (modelID == "")
            {
                modelID = CModuleManager.OnlineModelSettings.GetModelID();
            }
            return modelID;
        }
    }
}
