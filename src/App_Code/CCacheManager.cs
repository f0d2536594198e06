using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Web;
using System.Web.Caching;

using Welravia.Library.Utils;
using Welravia.Library.Comparison;

using Base.Business.Entities;
using Base.Service.Client;

/// <summary>
/// Application Cache Handler
/// </summary>
public class CCacheManager
{
    /// <summary>
    /// The {0} placeholder takes the user id when a key is built from FormatUserCacheLookup.
    /// </summary>
    public const string FormatStrSuffix = "_USER_ID_{0}";

    /// <summary>
    /// Global toggle for metho attrribute caching
    /// </summary>
    public const bool TOGGLE_METHOD_ATTRIBUTE_CACHE = true;

    public const double DEFAULT_CACHE_DURATION_MIN = 30;

    /// <summary>
    /// Built once on first use, with the ProjectNo current at that time. Example: ProjectNo 7 and
    /// user 42 give "PROJECT_7__USER_ID_42" (two underscores, because the suffix starts with one).
    /// </summary>
    private static Dictionary<enCECacheType, string> m_formatUserCacheLookup = null;
    /// <summary>
    /// Gets cache lookup table for User cache entities by cache type
    /// </summary>
    public static Dictionary<enCECacheType, string> FormatUserCacheLookup
    {
        get
        {
            if (m_formatUserCacheLookup == null)
            {
                m_formatUserCacheLookup = new Dictionary<enCECacheType, string>();
                m_formatUserCacheLookup.Add(enCECacheType.UserDefaultScenario, "PROJECT_" + ((int)CAppManager.ProjectNo).ToString() + "_" + FormatStrSuffix);
            }

            return m_formatUserCacheLookup;
        }
    }

    /// <summary>
    /// Gets static reference to Appliaction Cache
    /// </summary>
    public static Cache AppCache
    {
        get { return HttpContext.Current.Cache; }
    }

    /// <summary>
    /// All clears every registered format for each user. Any other type must be present in
    /// FormatUserCacheLookup, or the dictionary indexer throws KeyNotFoundException.
    /// </summary>
    public static void ClearCacheTypeForAllUsers(enCECacheType cacheType, List<int> lstUserIDs)
    {
        if (cacheType == enCECacheType.All)
        {
            // The int ids widen to long; the formatted key is the same either way.
            foreach (long userID in lstUserIDs)
            {
                foreach (string cacheFormat in FormatUserCacheLookup.Values)
                {
                    ClearCacheByKey(string.Format(cacheFormat, userID));
                }
            }
        }
        else
        {
            foreach (long userID in lstUserIDs)
            {
                ClearCacheByKey(string.Format(FormatUserCacheLookup[cacheType], userID));
            }
        }
    }

    public static void ClearCacheTypeForUser(enCECacheType cacheType, long userID)
    {
        if (cacheType == enCECacheType.All)
        {
            foreach (string cacheFormat in FormatUserCacheLookup.Values)
            {
                ClearCacheByKey(string.Format(cacheFormat, userID));
            }
        }
        else
        {
                    ClearCacheByKey(string.Format(FormatUserCacheLookup[cacheType], userID));
        }
    }

    /// <summary>
    /// Clears all cache items
    /// </summary>
    public static void ClearAll()
    {
        foreach (DictionaryEntry entry in AppCache)
        {
            ClearCacheByKey(entry.Key as string);
        }

        // Also clears the service client's own cache, which is separate from the ASP.NET cache.
        CSCApplicationBase.Instance().ClearCache();
    }

    /// <summary>
    /// Clears all cache items with key name that use given partial name
    /// </summary>
    /// <param name="searchPrefix"></param>
    public static void ClearAllByMatchPartialPrefix(string searchPrefix)
    {
        // An empty or null prefix clears nothing, not everything. The match is case-insensitive.
        searchPrefix = CLibraryUtils.ForceString(searchPrefix);
        if (!string.IsNullOrEmpty(searchPrefix))
        {
            string sKey;

            foreach (DictionaryEntry entry in AppCache)
            {
                sKey = entry.Key as string;
                if (sKey.StartsWith(searchPrefix, StringComparison.InvariantCultureIgnoreCase))
                {
                    ClearCacheByKey(sKey);
                }
            }
        }
    }

    /// <summary>
    /// Clears cache item by key name
    /// </summary>
    /// <param name="key"></param>
    public static void ClearCacheByKey(string key)
    {
        AppCache.Remove(key);
    }

    /// <summary>
    /// Adds absolute cache entity entry by user ID
    /// </summary>
    /// <param name="cacheType"></param>
    /// <param name="userID"></param>
    /// <param name="value"></param>
    public static void SetAbsoluteCacheItemForUser(enCECacheType cacheType, long userID, Object value)
    {
        SetAbsoluteCacheItem(string.Format(FormatUserCacheLookup[cacheType], userID), value);
    }

    /// <summary>
    /// Adds absolute cache entity entry keyed by entity type name
    /// </summary>
    /// <param name="value"></param>
    public static void SetAbsoluteCacheItemEntityList<T>(T value)
        where T : class
    {
        // Keyed by the closed type's full name, so List<A> and List<B> get separate entries.
        string key = typeof(T).FullName;
        SetAbsoluteCacheItem(key, value);
    }

    /// <summary>
    /// Adds absolute cache entity entry by user ID and cache type
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="value"></param>
    /// <param name="strFormat"></param>
    public static void SetAbsoluteCacheItemEntity<T>(T value, string strFormat = "{0}")
        where T : class
    {
        // embed type parameter with format prefix
        if (CLibraryUtils.ForceString(strFormat) == "")
        {
            strFormat = "{0}";
        }
        else if (((string)strFormat).IndexOf("{0}") < 0)
        {
            strFormat = "{0}" + strFormat;
        }

        string key = string.Format(strFormat, typeof(T).FullName);

        SetAbsoluteCacheItem(key, value);
    }

    /// <summary>
    /// Adds absolute cache item entry
    /// </summary>
    /// <param name="key"></param>
    /// <param name="value"></param>
    public static void SetAbsoluteCacheItem(string key, object value)
    {
        SetAbsoluteCacheItem(key, value, DEFAULT_CACHE_DURATION_MIN);
    }

    /// <summary>
    /// Adds absolute cache item entry
    /// </summary>
    /// <param name="key"></param>
    /// <param name="value"></param>
    public static void SetAbsoluteCacheItem(string key, object value, double expirationDurationMinutes)
    {
        internalSetAbsoluteCacheItem(key, value, expirationDurationMinutes);
    }

    private static void internalSetAbsoluteCacheItem(string key, object value)
    {
        internalSetAbsoluteCacheItem(key, value, DEFAULT_CACHE_DURATION_MIN);
    }

    private static void internalSetAbsoluteCacheItem(string key, object value, double durationMinutes)
    {        
        // Absolute expiry, with no sliding. Insert replaces any entry under the same key. A
        // negative duration is clamped to 0, so the entry expires at once.
        AppCache.Insert(key, value, null, DateTime.UtcNow.AddMinutes(Math.Max(durationMinutes, 0)), Cache.NoSlidingExpiration);
    }

    /// <summary>
    /// Gets cache entry object instance
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    public static T GetCacheItemEntityList<T>() where T : class
    {
        string key = typeof(T).FullName;

        // Returns null both when the entry is missing and when it holds a different type.
        T item = AppCache.Get(key) as T;

        return item;
    }

    /// <summary>
    /// Gets cache entry object instance with string format parameters
    /// </summary>
    /// <param name="strFormat"></param>
    /// <returns></returns>
    public static T GetCacheItemEntity<T>(string strFormat = "{0}") where T : class
    {
        // embed type parameter with format prefix
        if (CLibraryUtils.ForceString(strFormat) == "")
        {
            strFormat = "{0}";
        }
        else if (((string)strFormat).IndexOf("{0}") < 0)
        {
            strFormat = "{0}" + strFormat;
        }

        string key = string.Format(strFormat, typeof(T).FullName);

        T item = AppCache.Get(key) as T;
        return item;
    }

    /// <summary>
    /// Gets cache entry object instance with key param
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public static object GetCacheItem(string key)
    {
        object item = AppCache.Get(key);
        return item;
    }

    /// <summary>
    /// Gets User cache instance bt cache type with user ID parameter
    /// </summary>
    /// <param name="cacheType"></param>
    /// <param name="userID"></param>
    /// <returns></returns>
    public static object GetCacheItemByCacheTypeForUser(enCECacheType cacheType, long userID)
    {
        string key = String.Format(FormatUserCacheLookup[cacheType], userID);

        object item = GetCacheItem(key);
        return item;
    }

    /// <summary>
    /// Gets cache based on method attribute
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="invocationMethod"></param>
    /// <param name="searchInherited"></param>
    /// <returns></returns>
    public static List<T> GetWebMethodAttribute<T>(MethodBase invocationMethod, bool searchInherited = false)
    {
        List<T> retList = new List<T>();
        if (invocationMethod != null)
        {
            Type type = typeof(T);

            // Example: "METHOD_ATTRIBUTE_NS.Svc_Save_NS.CAttr_0", where the last part is 1 when
            // inherited attributes are included.
            string cacheKey = String.Format("METHOD_ATTRIBUTE_{0}_{1}_{2}_{3}", invocationMethod.DeclaringType.FullName, invocationMethod.Name, type.FullName, searchInherited ? 1 : 0);

            object[] items = CCacheManager.GetCacheItem(cacheKey) as object[];
            if (items == null)
            {
                items = invocationMethod.GetCustomAttributes(type, searchInherited);

                if (items == null)
                {
                    // An empty array is cached as well, so methods without attributes are not
                    // reflected again until the entry expires after DEFAULT_CACHE_DURATION_MIN.
                    items = new object[0];
                }

                CCacheManager.SetAbsoluteCacheItem(cacheKey, items);
            }

            // cast cache item list
            if (items != null)
            {
                // Safe to cast, because GetCustomAttributes was filtered by typeof(T).
                foreach (T item in items)
                {
                    retList.Add(item);
                }

            }
        }

        return retList;
    }
}
