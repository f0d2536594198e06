using System.Collections.Generic;

namespace Base.Business.Entities.ModuleSetting
{
    /// <summary>
    /// Module settings that know which of their files the offline manifest must cache.
    /// </summary>
    public interface IModuleCacheSetting
    {
        /// <summary>True when the module's files are cached offline.</summary>
        bool IsCacheSetting { get; }

        /// <summary>Virtual paths of the module's other files to cache.</summary>
        IEnumerable<string> GetCacheExternalPaths();

        /// <summary>Virtual path of a file of the module.</summary>
        string ConstructPath(string fileName);
    }
}
