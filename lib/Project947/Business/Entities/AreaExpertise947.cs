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
    /// AreaExpertise947
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEAreaExpertise947
    {
        [DataMember]
        public int AreaExpertiseID { get; set; }

        [DataMember]
        public string Name { get; set; }
    }

    /// <summary>
    /// List of CEAreaExpertise947.
    /// </summary>
    [Serializable]
    public class CEAreaExpertise947s : CEntityListBase<CEAreaExpertise947>
    {
    }

    /// <summary>
    /// Columns of CEAreaExpertise947, for sorting and filtering.
    /// </summary>
    public enum enColAreaExpertise947
    {
        None,
        AreaExpertiseID,
        Name,
        AreaExpertise947
    }
}

namespace Project947.Service.Client
{
    /// <summary>
    /// Client of the "AreaExpertise947" table.
    /// </summary>
    public class CSCAreaExpertise947 : CSCBase<CSCAreaExpertise947, CEAreaExpertise947, CEAreaExpertise947s, enColAreaExpertise947>
    {
        /// <summary>All rows, sorted and paged.</summary>
        public CEAreaExpertise947s GetByForeignKey(enColAreaExpertise947 SortColumn = enColAreaExpertise947.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum);
        }
    }
}
