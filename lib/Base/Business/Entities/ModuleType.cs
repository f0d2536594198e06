using System;
using System.Runtime.Serialization;
using Base.Business.Entities;

namespace Base.Business.Entities
{
    /// <summary>
    /// A kind of module (page, plugin...).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEModuleType
    {
        [DataMember]
        public int ModuleTypeID { get; set; }

        [DataMember]
        public string Name { get; set; }
    }

    /// <summary>
    /// List of CEModuleType.
    /// </summary>
    [Serializable]
    public class CEModuleTypes : CEntityListBase<CEModuleType>
    {
    }

    /// <summary>
    /// Columns of CEModuleType, for sorting and filtering.
    /// </summary>
    public enum enColModuleType
    {
        ModuleTypeID,
        Name
    }
}

namespace Base.Service.Client
{
    /// <summary>
    /// Client of the "ModuleType" table.
    /// </summary>
    public class CSCModuleType : CSCBase<CSCModuleType, CEModuleType, CEModuleTypes, enColModuleType>
    {
        /// <summary>All rows, sorted and paged.</summary>
        public CEModuleTypes GetByForeignKey(enColModuleType SortColumn = enColModuleType.ModuleTypeID, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum);
        }
    }
}
