using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Web;

using Base.Business.Entities;
using Welravia.Library.Utils;
using Welravia.Web.Utils;

/// <summary>
/// Utility class for language strings and content.
/// </summary>
public class CLanguageManager
{
    /// <summary>
    /// Toggles caching on/off for application base translations.
    /// </Summary>
    public const bool TOGGLE_CACHE = true;

    /// <summary>
    /// Prefix of cache for Language Manager functions.
    /// </Summary>
    public const string LANGUAGE_CACHE_PREFIX = "Language_";

    /// <summary>
    /// The query string paramater name that will be checked for the requesting language content version.
    /// </Summary>
    public const string QUERY_STRING_KEY_NAME = "lang";

    /// <summary>
    /// Gets the current language version to use.
    /// </Summary>
    public static string LanguageVersion
    {
        // The "lang" query value wins, and a missing or empty one falls back to the configured
        // default. With no configuration loaded, the query result is returned as it is.
        // HttpContext.Current must be set.
        get
        {
            string _result = null;
            if (HttpContext.Current.Request != null && HttpContext.Current.Request.QueryString != null)
            {
                _result = CLibraryUtils.ForceString(HttpContext.Current.Request.QueryString[QUERY_STRING_KEY_NAME]);
            }

            if (CLibraryUtils.ForceString(_result) == "")
            {
                if (CAppManager.ProjectHandler.AppConfiguration != null)
                {
                    _result = CAppManager.ProjectHandler.AppConfiguration.DefaultLanguageVersion;
                }
            }

            return _result;
        }
    }

    /// <summary>
    /// Retrieves a collection of translations/strings template based on the current language version.
    /// </summary>
    public static Dictionary<string, string> GetTranslations()
    {
        // Uses the version taken from the request, so this overload needs a live request.
        return GetTranslations(LanguageVersion);
    }

    /// <summary>
    /// Retrieves a collection of translations/strings template based on the current language version.
    /// </summary>
    public static Dictionary<string, string> GetTranslations(string langVersion)
    {
        // A null or blank langVersion is passed through, and GetTranslations later replaces it
        // with the default.
        return GetTranslations(new CLanguageTranslationOption(langVersion));
    }

    /// <summary>
    /// Retrieves a collection of translations/strings template based on the current language version.
    /// </summary>
    public static Dictionary<string, string> GetTranslations(CLanguageTranslationOption option)
    {
        Dictionary<string, string> _result = null;
        string _translationFile = null;

        if (option == null)
        {
            option = new CLanguageTranslationOption();
        }

        string langVersion = option.LangVersion;

        // Blank or whitespace versions fall back to the configured default. Only this local copy
        // is trimmed.
        langVersion = CLibraryUtils.ForceString(langVersion).Trim();
        if (langVersion == "")
        {
            langVersion = CAppManager.ProjectHandler.AppConfiguration.DefaultLanguageVersion;
        }

        // Each version and key format gets its own entry, since the same file yields different key
        // casing. Version "en" with uppercased keys caches under "Language_Translations_en_0", and
        // raw keys go under "..._1".
        string cacheKey = string.Format("{0}Translations_{1}_{2}", LANGUAGE_CACHE_PREFIX, langVersion, option.IsRawFormat ? 1 : 0);
        object cacheUncast = CCacheManager.GetCacheItem(cacheKey);
        if (cacheUncast != null)
        {
            // A cached object of another type under this key counts as a miss, and the file is
            // reloaded.
            _result = cacheUncast as Dictionary<string, string>;
        }

        if (_result == null)
        {
            bool doesTranslationFileExists = false;

            _translationFile = GetTranslationServerFilePath(option);
            doesTranslationFileExists = (File.Exists(_translationFile));
            // The default file is tried only when configuration exists and the requested version
            // is not already the default (case-insensitive). This changes the caller's
            // option.LangVersion. The result is still cached under the requested version's key, so
            // later requests for that version get the default text until the entry goes.
            if (!doesTranslationFileExists
                && CAppManager.ProjectHandler.AppConfiguration != null
                && !langVersion.Equals(CAppManager.ProjectHandler.AppConfiguration.DefaultLanguageVersion, StringComparison.InvariantCultureIgnoreCase))
            {
                option.LangVersion = CAppManager.ProjectHandler.AppConfiguration.DefaultLanguageVersion;

                _translationFile = GetTranslationServerFilePath(option);
                doesTranslationFileExists = (File.Exists(_translationFile));
            }

            if (doesTranslationFileExists)
            {
                try
                {
                    XmlDocument doc = new XmlDocument();
                    // Read errors, parse errors and a missing root are logged below and leave
                    // _result null, so an empty dictionary is cached.
                    doc.LoadXml(File.ReadAllText(_translationFile));
                    XmlNode xnRoot = doc.SelectSingleNode("/root");
                    if (xnRoot == null)
                    {
                        throw new XmlException("GetTranslations :: malformed xml file - root node not specified.");
                    }

                    _result = new Dictionary<string, string>();
                    // Only direct children of the root element become entries, and comment nodes
                    // are skipped.
                    foreach (XmlNode node in xnRoot.ChildNodes)
                    {
                        if (node.NodeType != XmlNodeType.Comment)
                        {
                            string nodeName = node.Name;
                            string nodeVal = node.InnerText;

                            // ToUpper uses the current culture, so uppercased keys can vary with
                            // the thread's culture.
                            if (!option.IsRawFormat)
                            {
                                nodeName = nodeName.ToUpper();
                            }

                            // Duplicates overwrite, so the last element with a given name wins.
                            // Without raw format, names that differ only in case, such as "Title"
                            // and "TITLE", collapse into one key.
                            if (_result.ContainsKey(nodeName))
                            {
                                _result[nodeName] = nodeVal;
                            }
                            else
                            {
                                _result.Add(nodeName, nodeVal);
                            }
                        }
                    }
                }
                catch (Exception exc)
                {
                    CUtils.Log(exc);
                }
            }

            // Guarantee a non-null result
            if (_result == null)
            {
                _result = new Dictionary<string, string>();
            }

            // Empty results are cached too, so a missing or broken file is not read again on every
            // call. A newly added file shows up only after the entry leaves the cache.
            CCacheManager.SetAbsoluteCacheItem(cacheKey, _result);
        }

        return _result;
    }

    /// <summary>
    /// Retrieves the Translation file from the Web Application 2.0
    /// </Summary>
    public static string GetTranslationServerFilePath(CLanguageTranslationOption option)
    {
        string _result = null;

        if (option == null)
        {
            option = new CLanguageTranslationOption();
        }

        if (option.IsForceModelPath == false)
        {
            // No separator is inserted after ProjectResourcesPath, so it must be empty or end in
            // "/". For example, "res/" and "en" give "~/res/lang/en/translations.xml".
            _result = HttpContext.Current.Server.MapPath(string.Format("~/{0}lang/{1}/translations.xml", CAppManager.ProjectResourcesPath, option.LangVersion));
        }
        else
        {
            // The suffix is appended as given and LangVersion is not used, so falling back to the
            // default version does not change this path.
            _result = CUtils.ConstructExternalModuleFilePath(enCEModule.WebApplicationBase) + CLibraryUtils.ForceString(option.SuffixRelativePath);
        }

        return _result;
    }

    #region Nested Classes
    /// <summary>
    /// Language translation option class used during request for application certain language elements
    /// </summary>
    public class CLanguageTranslationOption
    {
        #region Properties
        /// <summary>
        /// Language version
        /// </summary>
        public string LangVersion
        {
            get;
            set;
        }

        /// <summary>
        /// Determines whether the keys should be returned in its raw state (exact match relative to XML translation element name, i.e. subtitle_new). 
        /// Otherwise the keys will be uppercased.
        /// </summary>
        public bool IsRawFormat
        {
            get;
            set;
        }

        /// <summary>
        /// Determines whether the path should be forced to a module specific path
        /// </summary>
        public bool IsForceModelPath
        {
            get;
            set;
        }

        /// <summary>
        /// Sufffix relative path from within module context when forcing module specific path - will be added to module (which
        /// will typically contain the project level language directory).  .
        /// </summary>
        public string SuffixRelativePath
        {
            get;
            set;
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public CLanguageTranslationOption()
        {
            init();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public CLanguageTranslationOption(string mLangVersion)
        {
            init();
            this.LangVersion = mLangVersion;
        }

        /// <summary>
        /// Initializes the object
        /// </summary>
        private void init()
        {
            // Defaults come from configuration when it is loaded. The string constructor then
            // overwrites LangVersion even with null, which GetTranslations maps back to the
            // default.
            this.LangVersion = null;
            this.IsRawFormat = false;
            this.IsForceModelPath = false;
            this.SuffixRelativePath = null;
            if (CAppManager.ProjectHandler.AppConfiguration != null)
            {
                this.LangVersion = CAppManager.ProjectHandler.AppConfiguration.DefaultLanguageVersion;
            }
        }
        #endregion
    }
    #endregion
}
