using System;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Base.Service.Client;
using Project969.Business.Entities;

namespace Project969.Business.Entities
{
    /// <summary>
    /// A section of the model's properties, as the scenario reports group them.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEModelSection969
    {
        [DataMember]
        public int SectionID { get; set; }

        [DataMember]
        public string Name { get; set; }
    }

    /// <summary>
    /// List of CEModelSection969.
    /// </summary>
    [Serializable]
    public class CEModelSection969s : CEntityListBase<CEModelSection969>
    {
    }

    /// <summary>
    /// Columns of CEModelSection969, for sorting and filtering.
    /// </summary>
    public enum enColModelSection969
    {
        None,
        SectionID,
        Name
    }
}

namespace Project969.Service.Client
{
    /// <summary>
    /// Client of the "ModelSection969" table.
    /// </summary>
    public class CSCModelSection969 : CSCBase<CSCModelSection969, CEModelSection969, CEModelSection969s, enColModelSection969>
    {
        /// <summary>All sections in key order, paged.</summary>
        public CEModelSection969s GetByForeignKey(bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(enColModelSection969.SectionID, SortAscending, PageSize, PageNum);
        }
    }
}
