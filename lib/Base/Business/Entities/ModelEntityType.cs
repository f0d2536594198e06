using System;
using System.Runtime.Serialization;
using Base.Business.Entities;

namespace Base.Business.Entities
{
    /// <summary>
    /// A kind of entity of the online model.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEModelEntityType
    {
        [DataMember]
        public int ModelEntityTypeID { get; set; }

        [DataMember]
        public string Name { get; set; }
    }

    /// <summary>
    /// List of CEModelEntityType.
    /// </summary>
    [Serializable]
    public class CEModelEntityTypes : CEntityListBase<CEModelEntityType>
    {
    }

    /// <summary>
    /// Columns of CEModelEntityType, for sorting and filtering.
    /// </summary>
    public enum enColModelEntityType
    {
        ModelEntityTypeID,
        Name
    }
}

namespace Base.Service.Client
{
    /// <summary>
    /// Client of the "ModelEntityType" table.
    /// </summary>
    public class CSCModelEntityType : CSCBase<CSCModelEntityType, CEModelEntityType, CEModelEntityTypes, enColModelEntityType>
    {
        /// <summary>All rows, sorted and paged.</summary>
        public CEModelEntityTypes GetByForeignKey(enColModelEntityType SortColumn = enColModelEntityType.ModelEntityTypeID, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum);
        }
    }
}
