using System;
using Base.Business.Entities;

namespace Project1010.Business.Service
{
    /// <summary>
    /// Entity layer handler of project 1010 (CEAppSettings.EntityLayerHandler): clears the site's cached lists when
    /// the entities they hold change.
    /// </summary>
    public class CSProject1010
    {
        /// <summary>The site's cache removal by key.</summary>
        public Action<string> ClearCacheByKey { get; set; }

        /// <summary>Removes the cached entity list of the given list type (cached under its full name) through the handler of the settings.</summary>
        internal static void ClearCache(CEAppSettings appSettings, Type listType)
        {
            CSProject1010 handler = appSettings == null ? null : appSettings.EntityLayerHandler as CSProject1010;

            if (handler != null && handler.ClearCacheByKey != null)
            {
                handler.ClearCacheByKey(listType.FullName);
            }
        }
    }
}
