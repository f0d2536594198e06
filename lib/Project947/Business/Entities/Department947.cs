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
    /// Department947
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEDepartment947
    {
        [DataMember]
        public int DepartmentID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public int DisplayOrder { get; set; }

        [DataMember]
        public string Department { get; set; }
    }

    /// <summary>
    /// CEDepartment947 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEDepartment947_JSON : CEDepartment947
    {
    }

    /// <summary>
    /// List of CEDepartment947.
    /// </summary>
    [Serializable]
    public class CEDepartment947s : CEntityListBase<CEDepartment947>
    {
    }

    /// <summary>
    /// Columns of CEDepartment947, for sorting and filtering.
    /// </summary>
    public enum enColDepartment947
    {
        None,
        DepartmentID,
        Name,
        DisplayOrder,
        Department,
        eDisplayOrder
    }
}

namespace Project947.Service.Client
{
    /// <summary>
    /// Client of the "Department947" table.
    /// </summary>
    public class CSCDepartment947 : CSCBase<CSCDepartment947, CEDepartment947, CEDepartment947s, enColDepartment947>
    {
        /// <summary>The row with this key, or null.</summary>
        public CEDepartment947 GetByPrimaryKey(int DepartmentID, bool DeepLoad = false)
        {
            return GetByPrimaryKeyBase(DepartmentID, DeepLoad);
        }
        /// <summary>Inserts or updates the item; returns it with its key.</summary>
        public CEDepartment947 Save(CEAppSettings appSettings, CEDepartment947 item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }
        /// <summary>Deletes the items; refuses (InvalidOperationException) while another row refers to one of them.</summary>
        public void Delete(CEAppSettings appSettings, IEnumerable<CEDepartment947> items)
        {
            List<CEDepartment947> list = items.ToList();
            list.ForEach(o => CSCProject947.EnsureUnused("department", o.DepartmentID, "UserDepartment947.DepartmentID"));
            list.ForEach(o => DeleteBase(o));
        }
        /// <summary>The departments of this name (null: any), sorted by the column (eDisplayOrder: display order) and paged.</summary>
        public CEDepartment947s GetByForeignKey(string Name = null, enColDepartment947 SortColumn = enColDepartment947.DisplayOrder, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn == enColDepartment947.eDisplayOrder ? enColDepartment947.DisplayOrder : SortColumn, SortAscending, PageSize, PageNum, "Name", Name);
        }
    }
}
