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
    /// StakeholderCategoryBadge947
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEStakeholderCategoryBadge947
    {
        [DataMember]
        public int StakeholderCategoryBadgeID { get; set; }

        [DataMember]
        public int StakeholderID { get; set; }

        [DataMember]
        public int CategoryBadgeID { get; set; }
    }

    /// <summary>
    /// List of CEStakeholderCategoryBadge947.
    /// </summary>
    [Serializable]
    public class CEStakeholderCategoryBadge947s : CEntityListBase<CEStakeholderCategoryBadge947>
    {
    }

    /// <summary>
    /// Columns of CEStakeholderCategoryBadge947, for sorting and filtering.
    /// </summary>
    public enum enColStakeholderCategoryBadge947
    {
        None,
        StakeholderCategoryBadgeID,
        StakeholderID,
        CategoryBadgeID
    }
}

namespace Project947.Service.Client
{
    /// <summary>
    /// Client of the "StakeholderCategoryBadge947" table.
    /// </summary>
    public class CSCStakeholderCategoryBadge947 : CSCBase<CSCStakeholderCategoryBadge947, CEStakeholderCategoryBadge947, CEStakeholderCategoryBadge947s, enColStakeholderCategoryBadge947>
    {
        /// <summary>The rows that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEStakeholderCategoryBadge947s GetByForeignKey(int StakeholderID = 0, int CategoryBadgeID = 0, enColStakeholderCategoryBadge947 SortColumn = enColStakeholderCategoryBadge947.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "StakeholderID", StakeholderID, "CategoryBadgeID", CategoryBadgeID);
        }
        /// <summary>Deletes the items.</summary>
        public void Delete(CEAppSettings appSettings, IEnumerable<CEStakeholderCategoryBadge947> items)
        {
            foreach (CEStakeholderCategoryBadge947 item in items.ToList())
            {
                DeleteBase(item);
            }
        }
        /// <summary>Inserts or updates the item; returns it with its key.</summary>
        public CEStakeholderCategoryBadge947 Save(CEAppSettings appSettings, CEStakeholderCategoryBadge947 item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }
    }
}
