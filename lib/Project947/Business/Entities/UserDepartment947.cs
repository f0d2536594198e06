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
    /// UserDepartment947
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEUserDepartment947
    {
        [DataMember]
        public int UserDepartmentID { get; set; }

        [DataMember]
        public int UserID { get; set; }

        [DataMember]
        public int DepartmentID { get; set; }

        [DataMember]
        public string DepartmentIDName { get; set; }

        /// <summary>Sets the department.</summary>
        public void SetDepartmentValues(int departmentID, string departmentName)
        {
            DepartmentID = departmentID;
            DepartmentIDName = departmentName;
        }
    }

    /// <summary>
    /// CEUserDepartment947 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEUserDepartment947_JSON : CEUserDepartment947
    {
    }

    /// <summary>
    /// List of CEUserDepartment947.
    /// </summary>
    [Serializable]
    public class CEUserDepartment947s : CEntityListBase<CEUserDepartment947>
    {
    }

    /// <summary>
    /// Columns of CEUserDepartment947, for sorting and filtering.
    /// </summary>
    public enum enColUserDepartment947
    {
        None,
        UserDepartmentID,
        UserID,
        DepartmentID
    }
}

namespace Project947.Service.Client
{
    /// <summary>
    /// Client of the "UserDepartment947" table.
    /// </summary>
    public class CSCUserDepartment947 : CSCBase<CSCUserDepartment947, CEUserDepartment947, CEUserDepartment947s, enColUserDepartment947>
    {
        /// <summary>Inserts or updates the item; returns it with its key.</summary>
        public CEUserDepartment947 Save(CEAppSettings appSettings, CEUserDepartment947 item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }
        /// <summary>The departments of the users (0: any; IsUserDeleted -1: any), sorted and paged.</summary>
        public CEUserDepartment947s GetByForeignKey(int DepartmentID = 0, int UserID = 0, int IsUserDeleted = -1, enColUserDepartment947 SortColumn = enColUserDepartment947.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            CEUserDepartment947s all = GetByForeignKeyBase(SortColumn, SortAscending, 0, 0, "DepartmentID", DepartmentID, "UserID", UserID);
            return PageBase(all.Where(o => CSCProject947.IsUserDeleted(IsUserDeleted, o.UserID)), PageSize, PageNum);
        }
    }
}
