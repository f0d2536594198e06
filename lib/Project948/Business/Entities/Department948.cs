using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Base.Service.Client;
using Project948.Business.Entities;

namespace Project948.Business.Entities
{
    /// <summary>
    /// A department users belong to.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEDepartment948
    {
        [DataMember]
        public int DepartmentID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public int DisplayOrder { get; set; }
    }

    /// <summary>
    /// CEDepartment948 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEDepartment948_JSON : CEDepartment948
    {
    }

    /// <summary>
    /// List of CEDepartment948.
    /// </summary>
    [Serializable]
    public class CEDepartment948s : CEntityListBase<CEDepartment948>
    {
    }

    /// <summary>
    /// Columns of CEDepartment948, for sorting and filtering.
    /// </summary>
    public enum enColDepartment948
    {
        None,
        DepartmentID,
        Name,
        DisplayOrder
    }
}

namespace Project948.Service.Client
{
    /// <summary>
    /// Client of the "Department948" table.
    /// </summary>
    public class CSCDepartment948 : CSCBase<CSCDepartment948, CEDepartment948, CEDepartment948s, enColDepartment948>
    {
        /// <summary>The item with this key, or null; with its child lists when DeepLoad.</summary>
        public CEDepartment948 GetByPrimaryKey(int DepartmentID, bool DeepLoad = false)
        {
            return GetByPrimaryKeyBase(DepartmentID, DeepLoad);
        }

        /// <summary>All departments, sorted and paged.</summary>
        public CEDepartment948s GetByForeignKey(enColDepartment948 SortColumn = enColDepartment948.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum);
        }

        /// <summary>Inserts or updates the item; returns it with its key.</summary>
        public CEDepartment948 Save(CEAppSettings appSettings, CEDepartment948 item, string comment = "", bool deepSave = false)
        {
            if (item != null && item.DepartmentID == 0 && item.DisplayOrder == 0)
            {
                item.DisplayOrder = GetAll().Select(o => o.DisplayOrder).DefaultIfEmpty(0).Max() + 1;
            }

            return SaveBase(item, deepSave);
        }

        /// <summary>Deletes the items.</summary>
        public void Delete(CEAppSettings appSettings, CEDepartment948s items)
        {
            foreach (CEDepartment948 item in items)
            {
                DeleteBase(item);
            }
        }
    }
}
