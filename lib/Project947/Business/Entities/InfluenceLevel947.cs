using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Project947.Business.Entities;
using Base.Service.Client;

namespace Project947.Business.Entities
{
    /// <summary>
    /// InfluenceLevel947
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEInfluenceLevel947
    {
        [DataMember]
        public int InfluenceLevelID { get; set; }

        [DataMember]
        public string Name { get; set; }
    }

    /// <summary>
    /// List of CEInfluenceLevel947.
    /// </summary>
    [Serializable]
    public class CEInfluenceLevel947s : CEntityListBase<CEInfluenceLevel947>
    {
    }

    /// <summary>
    /// Columns of CEInfluenceLevel947, for sorting and filtering.
    /// </summary>
    public enum enColInfluenceLevel947
    {
        None,
        InfluenceLevelID,
        Name,
        InfluenceLevel947
    }
}

namespace Project947.Service.Client
{
    /// <summary>
    /// Client of the "InfluenceLevel947" table.
    /// </summary>
    public class CSCInfluenceLevel947 : CSCBase<CSCInfluenceLevel947, CEInfluenceLevel947, CEInfluenceLevel947s, enColInfluenceLevel947>
    {
        /// <summary>All rows, sorted and paged.</summary>
        public CEInfluenceLevel947s GetByForeignKey(enColInfluenceLevel947 SortColumn = enColInfluenceLevel947.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum);
        }
    }
}
