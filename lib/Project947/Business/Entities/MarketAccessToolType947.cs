/*
 * Lookup table of market access tool types, which its client reads as one whole list.
 */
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
    /// MarketAccessToolType947
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEMarketAccessToolType947
    {
        /// <summary>
        /// This key is the value that CEMarketAccessTool947.TypeID holds and that
        /// CSCMarketAccessTool947.GetByForeignKey filters on.
        /// </summary>
        [DataMember]
        public int TypeID { get; set; }

        [DataMember]
        public string Name { get; set; }
    }

    /// <summary>
    /// List of CEMarketAccessToolType947.
    /// </summary>
    [Serializable]
    public class CEMarketAccessToolType947s : CEntityListBase<CEMarketAccessToolType947>
    {
    }

    /// <summary>
    /// Columns of CEMarketAccessToolType947, for sorting and filtering.
    /// </summary>
    public enum enColMarketAccessToolType947
    {
        /// <summary>
        /// Name is the only column besides the key that can be chosen for sorting.
        /// </summary>
        None,
        TypeID,
        Name
    }
}

namespace Project947.Service.Client
{
    /// <summary>
    /// Client of the "MarketAccessToolType947" table.
    /// </summary>
    public class CSCMarketAccessToolType947 : CSCBase<CSCMarketAccessToolType947, CEMarketAccessToolType947, CEMarketAccessToolType947s, enColMarketAccessToolType947>
    {
        /// <summary>All rows, sorted and paged.</summary>
        public CEMarketAccessToolType947s GetByForeignKey(enColMarketAccessToolType947 SortColumn = enColMarketAccessToolType947.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            // No filter is passed, so every type comes back. The defaults (None, page size 0)
            // choose no sort column, so a caller that wants types ordered by Name must pass that
            // column.
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum);
        }
    }
}
