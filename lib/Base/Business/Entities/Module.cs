using System;
using System.Runtime.Serialization;
using Base.Business.Entities;

namespace Base.Business.Entities
{
    /// <summary>
    /// A module (page or plugin) of the site and its settings.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEModule
    {
        [DataMember]
        public int ModuleID { get; set; }

        [DataMember]
        public int ModuleTypeID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string DisplayName { get; set; }

        [DataMember]
        public string ModuleSettingsClass { get; set; }

        [DataMember]
        public string Arguments { get; set; }

        [DataMember]
        public string ArgumentsJSON { get; set; }
    }

    /// <summary>
    /// CEModule as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEModuleJSON : CEModule
    {
    }

    /// <summary>
    /// List of CEModule.
    /// </summary>
    [Serializable]
    public class CEModules : CEntityListBase<CEModule>
    {
    }

    /// <summary>
    /// Columns of CEModule, for sorting and filtering.
    /// </summary>
    public enum enColModule
    {
        ModuleID,
        ModuleTypeID,
        Name,
        DisplayName,
        ModuleSettingsClass,
        Arguments,
        ArgumentsJSON
    }
}

namespace Base.Service.Client
{
    /// <summary>
    /// Client of the "Module" table.
    /// </summary>
    public class CSCModule : CSCBase<CSCModule, CEModule, CEModules, enColModule>
    {
        /// <summary>The module with this key, or null.</summary>
        public CEModule GetByPrimaryKey(int ModuleID, bool DeepLoad = false)
        {
            return GetByPrimaryKeyBase(ModuleID, DeepLoad);
        }

        /// <summary>The modules of a type (0: any), sorted and paged.</summary>
        public CEModules GetByForeignKey(int ModuleTypeID = 0, enColModule SortColumn = enColModule.ModuleID, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "ModuleTypeID", ModuleTypeID);
        }

        /// <summary>Inserts or updates the module; returns it with its key.</summary>
        public CEModule Save(CEAppSettings appSettings, CEModule item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }
    }
}
