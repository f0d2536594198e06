/*
 * Supplies project-specific behaviour to the base handler. It builds the JavaScript payload of
 * enums, variables and translation dictionaries for the browser, plugs in the project's entity
 * layer and report handler, and resolves the model's language files. Country details and language
 * file lists are built once and stored in the cache manager under fixed keys, so later calls reuse
 * them. GetEntitiesRenderer reads both cached lists, then emits one dictionary variable per
 * language XML file. The path helpers chain together: ForceModelID supplies the model ID, the
 * suffix path is built from it, and the directory path puts the external module path in front.
 */
using System.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using WebApplication.Base;

using Base.Business.Entities;
using Welravia.Library.Entities;

using Project969.Business.Entities;
using Project969.Service.Client;
using Project969.Business.Service;
using Welravia.Library.Utils;
using System.Text;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using System.Runtime.Serialization.Json;
using System.IO;
using System.DirectoryServices.AccountManagement;
using System.Security.Cryptography;
using HtmlAgilityPack;
using Welravia.Web.Utils;

public class CProjectHandler969 : CProjectHandlerBase
{
    /// <summary>
    /// This flag indicates demo skin state.
    /// Will trigger smaller set of functionalities or special handling to accommodate demo purposes.
    /// </summary>
    public static readonly bool IS_DEMO = CAppManager .SkinName == "979-v2";
    /// <summary>
    /// This constant presents the detail name / value of the company
    /// </summary>
    public static readonly string COMPANY_NAME = IS_DEMO ? "Product A" : "Product B™";

    [Serializable]
    [DataContract]
    public class CCountryDetail969
    {
        [DataMember]
        public int CountryID { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string ModelCode { get; set; }
        [DataMember]
        public string LangTranslationKey { get; set; }

        /// <summary>
        /// Empty strings rather than nulls, so a default instance serializes without null fields.
        /// </summary>
        public CCountryDetail969()
        {
            CountryID = 0;
            Name = "";
            ModelCode = "";
            LangTranslationKey = "";
        }
    }


    /// <summary>
    /// Cache-aside: the country table is read and copied only on a cache miss, and the filled list
    /// is stored for later calls.
    /// </summary>
    public List<CCountryDetail969> CountryDetailList
    {
        get
        {
            string strCacheKey = "COUNTRY_DETAIL_LIST";
            List<CCountryDetail969> countryDetailList = CCacheManager.GetCacheItem(strCacheKey) as List<CCountryDetail969>;
            // An empty list is still non-null, so an empty country table is cached too and not
            // queried again on each call.
            if (countryDetailList == null)
            {
                countryDetailList = new List<CCountryDetail969>();
                // Countries that share a DisplayOrder are ordered alphabetically by Name.
                var CECountry969s = CSCCountry969.Instance().GetAll().OrderBy(o => o.DisplayOrder).ThenBy(o2 => o2.Name);
                foreach (CECountry969 CECountry969 in CECountry969s)
                {
                    CCountryDetail969 CCountryDetail969_ = new CCountryDetail969();
                    CCountryDetail969_.CountryID = CECountry969.CountryID;
                    CCountryDetail969_.Name = CECountry969.Name;
                    CCountryDetail969_.ModelCode = CECountry969.ModelCode;
                    CCountryDetail969_.LangTranslationKey = CECountry969.LanguageTranslationKey;

                    countryDetailList.Add(CCountryDetail969_);
                }
                CCacheManager.SetAbsoluteCacheItem(strCacheKey, countryDetailList);
            }
            return countryDetailList;
        }
    }

    [Serializable]
    public enum enColCCountryDetail969 : int
    {
        CountryID = 2,
        Name = 4,
        ModelCode = 6,
        LangTranslationKey = 8,
    }

    // //////////////////////////////////////////////////////////////////
    //
    // Overrides
    //
    // //////////////////////////////////////////////////////////////////

    public CProjectHandler969() : base()
    {
        // Set in the constructor so every instance starts with online state validation enabled.
        this.BrowserConfiguration.IsOnlineStateValidationCallback = true;
    }

    /// <summary>
    /// Appends the base payload first and then the project's additions, each on its own line, into
    /// one script string.
    /// </summary>
    public override string GetEntitiesRenderer()
    {
        StringBuilder sbEntitiesRenderer = new StringBuilder();
        sbEntitiesRenderer.AppendLine(base.GetEntitiesRenderer());

        // Project Columnnames
        sbEntitiesRenderer.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColCountry969>());
        sbEntitiesRenderer.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColUserExport969>());
        sbEntitiesRenderer.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColUserScenario969>());

        sbEntitiesRenderer.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColModelSection969>());
        sbEntitiesRenderer.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColModelSectionProperty969>());
        sbEntitiesRenderer.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColModelSectionProperty969Ext>());
        sbEntitiesRenderer.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColModelScenarioSummaryScenarioManager969>());
        sbEntitiesRenderer.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColCModelScenarioSummary969>());
        sbEntitiesRenderer.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColCModelScenarioPropertyDetailSummary969>());
        sbEntitiesRenderer.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColCUserScenarioMetricSummary969>());
        sbEntitiesRenderer.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColCUserExportSummary969>());

        // Enums
        sbEntitiesRenderer.AppendLine(CUtils.SerializeEnumToJSON<enCEModelProperty969>());
        sbEntitiesRenderer.AppendLine(CUtils.SerializeEnumToJSON<enCEExportType969>());

        // Entities
        sbEntitiesRenderer.AppendLine(CUtils.SerializeEnumToJSON<enCECountry969>());


        sbEntitiesRenderer.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColCCountryDetail969>());
        sbEntitiesRenderer.AppendLine(CEntitiesRenderer.GetVariableJS("PRIVATE_COMPANY_NAME", COMPANY_NAME));
        sbEntitiesRenderer.AppendLine(CEntitiesRenderer.GetVariableJS("PRIVATE_COUNTRY_DETAIL_LIST", this.CountryDetailList));
        // The redirect setting is read only in demo mode. Otherwise the variable is still emitted,
        // with a null value.
        sbEntitiesRenderer.AppendLine(CEntitiesRenderer.GetVariableJS("PRIVATE_EXT_REDIRECT_URL", IS_DEMO ? CAppManager.GetApplicationSetting("ExtRedirectURL", null) : null));

        #region Project Language translations
        // Passing null as the model ID lets ForceModelID resolve the current online model. With
        // true, the list holds bare file names such as "de", which serve both as the language code
        // and as the file name.
        List<string> modelLanguageXmlFilePaths = GetModelLanguageXmlFilePaths(null, true);
        foreach(string languageVersion in modelLanguageXmlFilePaths)
        {
            string jsLanguageTranslationVariableName = "LANGUAGE_TRANSLATION_";

            // The match ignores case. For example, a file "en-US.xml" gives "en-us" and the
            // variable LANGUAGE_TRANSLATION_EN_US, and "de.xml" gives LANGUAGE_TRANSLATION_DE.
            switch(languageVersion.ToLower())
            {
                case "en-us":
                    jsLanguageTranslationVariableName += "EN_US";
                break;
                case "ch":
                case "de":
                case "fr":
                case "sv":
                    jsLanguageTranslationVariableName += languageVersion.ToUpper();
                break;
                // Any other XML file in the language directory is logged and then rethrown, which
                // aborts the whole entities payload.
                default:
                    InvalidOperationException operationException = new InvalidOperationException("GetEntitiesHandler :: project language translation not configured for variable - " + languageVersion);
                    CUtils.Log(operationException, false);
                    throw operationException;
            }

            // languageVersion is passed with its original casing, so the translation file is
            // located by the same name that was found on disk.
            sbEntitiesRenderer.AppendLine(CEntitiesRenderer.GetDictionaryJS(jsLanguageTranslationVariableName, ModelLanguageTranslations(null, languageVersion, true)));
        }
        #endregion


        return sbEntitiesRenderer.ToString();
    }


    public override CAppSettings ConfigureAppSetting(object appSettings, Type entityType)
    {
        // Base configuration runs first. Only CEAppSettings instances get the project entity layer
        // handler.
        appSettings = base.ConfigureAppSetting(appSettings, entityType);


        if (appSettings is CEAppSettings) 
        {
            ((CEAppSettings)appSettings).EntityLayerHandler = new CSProject969();
        }
            

        // Casting null yields null. A non-null object that is not a CAppSettings throws
        // InvalidCastException here.
        return (CAppSettings)appSettings;
    }

    public override CReportHandlerBase GetReportHandlerInstance()
    {
        // A new report handler is created on every call.
        return new CReportHandler969();
    }

    public override object GetUserSessionExtra()
    {
        return null;
    }

    public override string GetManfiestRenderer()
    {
        StringBuilder manifest = new StringBuilder();

        // General SR Manifest
        manifest.AppendLine(CLibraryUtils.ForceString(base.GetManfiestRenderer()));

        return manifest.ToString();
    }

    #region Samples

    /// <summary>
    /// The returned details are empty whatever the module and parameters.
    /// </summary>
    public override CPropertyDetails GetEntityMetadata(int moduleID, string strParams)
    {
        CPropertyDetails propertyDetails = new CPropertyDetails();

        #region Initialize property details

        strParams = CLibraryUtils.ForceString(strParams);
        #endregion

        return propertyDetails;
    }
    #endregion


    public override List<string> GetModuleSettingCustomCacheFileNames(enCEModule moduleID)
    {
        // The base may return null, so a fresh list is created before the module-specific file
        // names are added.
        List<string> customCacheFileNames = base.GetModuleSettingCustomCacheFileNames(moduleID);
        if (customCacheFileNames == null)
        {
            customCacheFileNames = new List<string>();
        }

        switch (moduleID)
        {
            case enCEModule.CORE_USER_PROFILE:
                customCacheFileNames.Add("ctlProfile.html");
            break;
            // The language admin module caches three templates.
            case enCEModule.CORE_LANGUAGE_ADMIN:
                customCacheFileNames.Add("ctlImportUsers.html");
                customCacheFileNames.Add("ctlLanguageAdmin.html");
                customCacheFileNames.Add("ctlUserExports.html");
                break;
            default:
                break;
        }

        return customCacheFileNames;
    }

    public override CEModelScenario OnlineModelConfigureDefaultScenario(CEModelScenario scenario)
    {
        // The default scenario comes from the base. Only a non-null scenario with a nonzero ID is
        // extended.
        CEModelScenario currentScenario = base.OnlineModelConfigureDefaultScenario(scenario);

        if (currentScenario != null && currentScenario.ScenarioID != 0)
        {
            CEModelScenarioDetail969 scenarioDetail = CSCModelScenarioDetail969.Instance().GetByPrimaryKey(currentScenario.ScenarioID);

            if (scenarioDetail == null)
            {
                // If the scenario has no detail record, a fresh instance is used, so the lookup
                // gets that instance's default CountryID.
                scenarioDetail = new CEModelScenarioDetail969();
            }

            currentScenario.ExtScenarioDetailLookup.Add("CountryID", scenarioDetail.CountryID);
        }

        return currentScenario;
    }

    /// <summary>
    /// After normalization an empty value is replaced by the online model's ID. For example, null
    /// or "" become the current model ID, while "m1" stays "m1".
    /// </summary>
    public static string ForceModelID(string modelID)
    {
        modelID = CLibraryUtils.ForceString(modelID);
        if(modelID == "")
        {
            modelID = CModuleManager.OnlineModelSettings.GetModelID();
        }

        return modelID;
    }

    /// <summary>
    /// This method construct the physical path directory for the language directory for the given model
    /// </summary>
    /// <param name="modelID"></param>
    /// <returns></returns>
    public static string ConstructModelLanguageDirectoryPath(string modelID)
    {
        // The two parts are joined with no separator, so the external module path must end with
        // one. For example, model "m1" gives "<module path>www/model/m1/languages/".
        return string.Format("{0}{1}", CUtils.ConstructExternalModuleFilePath(enCEModule.CORE_MODEL), ConstructModelLanguageSuffixRelativePath(modelID));
    }

    public static string ConstructModelLanguageSuffixRelativePath(string modelID)
    {
        modelID = CProjectHandler969.ForceModelID(modelID);
        return string.Format("www/model/{0}/languages/", modelID);
    }

    /// <summary>
    /// This method does the hard lifting in identifying the xml files that is used by the model.
    /// </summary>
    /// <returns></returns>
    public static List<string> GetModelLanguageXmlFilePaths(string modelID, bool fileNameOnly)
    {
        List<string> paths = null;
        // The key uses the raw model ID, not the resolved one. For example, null with fileNameOnly
        // true gives "LanguageXmlFilePaths__1".
        string cacheKey = string.Format("LanguageXmlFilePaths_{0}_{1}", CLibraryUtils.ForceString(modelID), fileNameOnly ? 1 : 0);
        paths = CCacheManager.GetCacheItem(cacheKey) as List<string>;
        
        if(paths == null)
        {
            string languageDirectoryPath = CProjectHandler969.ConstructModelLanguageDirectoryPath(modelID);
            paths = new List<string>();

            // Only the top level is searched, and .NET does not guarantee any file order. A
            // missing directory makes Directory.GetFiles throw, and nothing is cached in that
            // case.
            foreach (string filePath in Directory.GetFiles(languageDirectoryPath, "*.xml", SearchOption.TopDirectoryOnly))
            {
                string fileLink = fileNameOnly ? Path.GetFileNameWithoutExtension(filePath) : filePath;

                paths.Add(fileLink);
            }

            CCacheManager.SetAbsoluteCacheItem(cacheKey, paths);
        }

        return paths;
    }

    /// <summary>
    /// Convenience overload that requests non-raw translations.
    /// </summary>
    public static Dictionary<string, string> ModelLanguageTranslations(string modelID, string languageVersion)
    {
        return CProjectHandler969.ModelLanguageTranslations(modelID, languageVersion, false);
    }

    public static Dictionary<string, string> ModelLanguageTranslations(string modelID, string languageVersion, bool isRawFormat)
    {
        // With model "m1" and language "de", the suffix is "www/model/m1/languages/de.xml", and
        // IsForceModelPath is set so the lookup uses the model path.
        return CLanguageManager.GetTranslations(new CLanguageManager.CLanguageTranslationOption(languageVersion)
        {
            IsRawFormat = isRawFormat,
            IsForceModelPath = true,
            SuffixRelativePath = string.Format("{0}{1}.xml", CProjectHandler969.ConstructModelLanguageSuffixRelativePath(modelID), languageVersion)
        });
    }
}
