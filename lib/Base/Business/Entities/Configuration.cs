using System;
using System.Runtime.Serialization;
using Base.Business.Entities;

namespace Base.Business.Entities
{
    /// <summary>
    /// Configuration row (application and cache versions).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEConfiguration
    {
        [DataMember]
        public int ConfigurationID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Version { get; set; }
    }

    /// <summary>
    /// List of CEConfiguration.
    /// </summary>
    [Serializable]
    public class CEConfigurations : CEntityListBase<CEConfiguration>
    {
    }

    /// <summary>
    /// Columns of CEConfiguration.
    /// </summary>
    public enum enColConfiguration
    {
        None,
        ConfigurationID,
        Name,
        Version
    }

    /// <summary>
    /// Configuration rows (ConfigurationID).
    /// </summary>
    public enum enCEConfiguration
    {
        None = 0,
        AppVersion = 1,
        ProjectCacheVersion = 2
    }
}

namespace Base.Service.Client
{
    /// <summary>
    /// Client of the "Configuration" table.
    /// </summary>
    public class CSCConfiguration : CSCBase<CSCConfiguration, CEConfiguration, CEConfigurations, enColConfiguration>
    {
        /// <summary>The row with this key, or null.</summary>
        public CEConfiguration GetByPrimaryKey(int ConfigurationID, bool DeepLoad = false)
        {
            return GetByPrimaryKeyBase(ConfigurationID, DeepLoad);
        }

        /// <summary>The rows that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEConfigurations GetByForeignKey(enColConfiguration SortColumn = enColConfiguration.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum);
        }

        /// <summary>Inserts or updates the item; returns it with its key.</summary>
        public CEConfiguration Save(CEAppSettings appSettings, CEConfiguration item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }
    }
}
