using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Base.Service.Client;
using Project10.Business.Entities;

namespace Project10.Business.Entities
{
    /// <summary>
    /// Profile group of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEProfileGroup10
    {
        [DataMember]
        public int ProfileGroupID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public int DisplayOrder { get; set; }

        [DataMember]
        public int ProductID { get; set; }

        [DataMember]
        public bool IsActive { get; set; }

        /// <summary>Sort column value meaning "by display order".</summary>
        public const int SORT_BY_DISPLAY_ORDER = (int)enColProfileGroup10.DisplayOrder;
    }

    /// <summary>
    /// CEProfileGroup10 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEProfileGroup10_JSON : CEProfileGroup10
    {
    }

    /// <summary>
    /// List of CEProfileGroup10.
    /// </summary>
    [Serializable]
    public class CEProfileGroup10s : CEntityListBase<CEProfileGroup10>
    {
    }

    /// <summary>
    /// Columns of CEProfileGroup10, for sorting and filtering.
    /// </summary>
    public enum enColProfileGroup10
    {
        None,
        ProfileGroupID,
        Name,
        DisplayOrder,
        ProductID,
        IsActive
    }

    /// <summary>
    /// Extra columns of CEProfileGroup10 lists (none so far).
    /// </summary>
    public enum enColProfileGroup10Ext
    {
    }
}

namespace Project10.Service.Client
{
    /// <summary>
    /// Client of the "ProfileGroup10" table.
    /// </summary>
    public class CSCProfileGroup10 : CSCBase<CSCProfileGroup10, CEProfileGroup10, CEProfileGroup10s, enColProfileGroup10>
    {
        /// <summary>The profile groups that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEProfileGroup10s GetByForeignKey(int ProductID = 0, string Name = null, int IsActive = -1, int Filter3 = -1, int DisplayOrder = 0, int FilterProductPermissionID = 0, enColProfileGroup10 SortColumn = enColProfileGroup10.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            bool isFiltered = Filter3 >= 0 || FilterProductPermissionID != 0;
            IEnumerable<CEProfileGroup10> retVal = GetByForeignKeyBase(SortColumn, SortAscending, isFiltered ? 0 : PageSize, PageNum, "ProductID", ProductID, "Name", Name, "IsActive", IsActive < 0 ? null : (object)(IsActive == 1));

            if (!isFiltered)
            {
                return (CEProfileGroup10s)retVal;
            }

            // Filter3 1/0: the groups before/after the display order, as a move swaps with them
            if (Filter3 >= 0)
            {
                retVal = retVal.Where(o => Filter3 == 1 ? o.DisplayOrder < DisplayOrder : o.DisplayOrder > DisplayOrder);
            }

            // a permission: only the groups of the products granted to it
            if (FilterProductPermissionID != 0)
            {
                CEProductPermission10s granted = CSCProductPermission10.Instance().GetByForeignKey(0, FilterProductPermissionID);
                retVal = retVal.Where(o => granted.Any(p => p.ProductID == o.ProductID && p.IsActive));
            }

            return PageBase(retVal, PageSize, PageNum);
        }

        /// <summary>The profile group with this key, or null.</summary>
        public CEProfileGroup10 GetByPrimaryKey(int ProfileGroupID, bool DeepLoad = false)
        {
            return GetByPrimaryKeyBase(ProfileGroupID, DeepLoad);
        }

        /// <summary>Inserts or updates the profile group; returns it with its key.</summary>
        public CEProfileGroup10 Save(CEAppSettings appSettings, CEProfileGroup10 item, string comment = "", bool deepSave = false)
        {
            if (item != null && item.ProfileGroupID == 0 && item.DisplayOrder == 0)
            {
                item.DisplayOrder = GetAll().Select(o => o.DisplayOrder).DefaultIfEmpty(0).Max() + 1;
            }

            return SaveBase(item, deepSave);
        }

        /// <summary>Deletes the profile groups.</summary>
        public void Delete(CEAppSettings appSettings, CEProfileGroup10s items)
        {
            foreach (CEProfileGroup10 item in items)
            {
                DeleteBase(item);
            }
        }
    }
}
