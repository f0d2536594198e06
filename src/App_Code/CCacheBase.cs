using System;
using System.Security.Principal;

/// <summary>
/// Summary description for CCacheBase
/// </summary>
[Serializable]
public class CCacheBase
{
    #region Accessors

    /// <summary>
    /// Gets the cache prefix key used for callis the CCacheManager.
    /// </summary>
    public static string CachePrefixKey
    {
        get { return ""; }
    }

    #endregion
    public CCacheBase()
	{

	}

    /// <summary>
    /// Returns the key, prepended with the cache prefix key passed.
    /// </summary>
    /// <param name="key">The key to prepend.</param>
    /// <returns></returns>
    protected static string GetCacheKey(string key)
    {
        // Every read, write and clear sends its key through here, so the same bare key always
        // reaches the same CCacheManager entry. Pass the bare key only; an already-prefixed key
        // would get the prefix twice.
        return String.Format("{0}_{1}", CachePrefixKey, key);
    }

    /// <summary>
    /// Gets a cached item.
    /// </summary>
    /// <param name="key">The key.</param>
    protected static object GetCacheItem(string key)
    {
        return CCacheManager.GetCacheItem(GetCacheKey(key));
    }

    /// <summary>
    /// Sets a cached item.
    /// </summary>
    /// <param name="key">The key.</param>
    /// <param name="value">The value.</param>
    protected static void SetCacheItem(string key, object value)
    {
        // Uses the same prefixed key as GetCacheItem, so a value stored here is read back with the
        // same bare key.
        CCacheManager.SetAbsoluteCacheItem(GetCacheKey(key), value);
    }

    /// <summary>
    /// Determines whether to clear cache as the .ApplicationCache is static in the CCacheManager.
    /// </summary>
    public static void ClearCache()
    {

    }

    /// <summary>
    /// Clears the cache associated with the cache key.
    /// </summary>
    /// <param name="key">The cache key.</param>
    public static void ClearCacheByKey(string key)
    {
        CCacheManager.ClearCacheByKey(GetCacheKey(key));
    }
}
