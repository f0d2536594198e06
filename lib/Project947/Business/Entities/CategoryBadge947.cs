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
    /// CategoryBadge947
    /// </summary>
    [Serializable]
    [DataContract]
    public class CECategoryBadge947
    {
        [DataMember]
        public int CategoryBadgeID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string CategoryBadgeDesc { get; set; }
    }

    /// <summary>
    /// List of CECategoryBadge947.
    /// </summary>
    [Serializable]
    public class CECategoryBadge947s : CEntityListBase<CECategoryBadge947>
    {
    }

    /// <summary>
    /// Columns of CECategoryBadge947, for sorting and filtering.
    /// </summary>
    public enum enColCategoryBadge947
    {
        None,
        CategoryBadgeID,
        Name,
        CategoryBadgeDesc
    }
}

namespace Project947.Service.Client
{
    /// <summary>
    /// Client of the "CategoryBadge947" table.
    /// </summary>
    public class CSCCategoryBadge947 : CSCBase<CSCCategoryBadge947, CECategoryBadge947, CECategoryBadge947s, enColCategoryBadge947>
    {
        /// <summary>All category badges, sorted and paged.</summary>
        public CECategoryBadge947s GetByForeignKey(enColCategoryBadge947 SortColumn = enColCategoryBadge947.None, bool SortAscending = true, int iStart = 0, int iLength = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, iLength, iLength > 0 ? iStart / iLength + 1 : 0);
        }
    }
}
