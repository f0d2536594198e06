/*
 * Defines a link row joining a value message to a category badge, along with its serializable list
 * type, the column enum used for sorting and filtering, and the table client. The client's
 * GetByForeignKey passes both IDs, plus the sort and paging arguments, to the inherited
 * GetByForeignKeyBase.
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
    /// ValueMessageCategoryBadge947
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEValueMessageCategoryBadge947
    {
        /// <summary>
        /// This is the row's own ID; the other two IDs are the filters that GetByForeignKey
        /// accepts.
        /// </summary>
        [DataMember]
        public int ValueMessageCategoryBadgeID { get; set; }

        [DataMember]
        public int ValueMessageID { get; set; }

        [DataMember]
        public int CategoryBadgeID { get; set; }
    }

    /// <summary>
    /// List of CEValueMessageCategoryBadge947.
    /// </summary>
    [Serializable]
    public class CEValueMessageCategoryBadge947s : CEntityListBase<CEValueMessageCategoryBadge947>
    {
    }

    /// <summary>
    /// Columns of CEValueMessageCategoryBadge947, for sorting and filtering.
    /// </summary>
    public enum enColValueMessageCategoryBadge947
    {
        /// <summary>
        /// None is listed first, so its value is 0, and it is the default SortColumn of
        /// GetByForeignKey; the other names match the entity's property names.
        /// </summary>
        None,
        ValueMessageCategoryBadgeID,
        ValueMessageID,
        CategoryBadgeID
    }
}

namespace Project947.Service.Client
{
    /// <summary>
    /// Client of the "ValueMessageCategoryBadge947" table.
    /// </summary>
    public class CSCValueMessageCategoryBadge947 : CSCBase<CSCValueMessageCategoryBadge947, CEValueMessageCategoryBadge947, CEValueMessageCategoryBadge947s, enColValueMessageCategoryBadge947>
    {
        /// <summary>The rows that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEValueMessageCategoryBadge947s GetByForeignKey(int ValueMessageID = 0, int CategoryBadgeID = 0, enColValueMessageCategoryBadge947 SortColumn = enColValueMessageCategoryBadge947.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            // Each string names the filter value that follows it and matches an entity property,
            // so renaming a property without changing its string here would put them out of step.
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "ValueMessageID", ValueMessageID, "CategoryBadgeID", CategoryBadgeID);
        }
    }
}
