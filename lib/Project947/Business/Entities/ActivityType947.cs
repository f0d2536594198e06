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
    /// ActivityType947
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEActivityType947
    {
        [DataMember]
        public int ActivityTypeID { get; set; }

        [DataMember]
        public string Name { get; set; }
    }

    /// <summary>
    /// List of CEActivityType947.
    /// </summary>
    [Serializable]
    public class CEActivityType947s : CEntityListBase<CEActivityType947>
    {
    }

    /// <summary>
    /// Columns of CEActivityType947, for sorting and filtering.
    /// </summary>
    public enum enColActivityType947
    {
        None,
        ActivityTypeID,
        Name,
        ActivityType947
    }
}

namespace Project947.Service.Client
{
    /// <summary>
    /// Client of the "ActivityType947" table.
    /// </summary>
    public class CSCActivityType947 : CSCBase<CSCActivityType947, CEActivityType947, CEActivityType947s, enColActivityType947>
    {
        /// <summary>All rows, sorted and paged.</summary>
        public CEActivityType947s GetByForeignKey(enColActivityType947 SortColumn = enColActivityType947.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum);
        }
    }
}
