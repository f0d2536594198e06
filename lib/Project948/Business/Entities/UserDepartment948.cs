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
    /// The department of a user; DepartmentIDName is the name of the department.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEUserDepartment948
    {
        [DataMember]
        public int UserDepartmentID { get; set; }

        [DataMember]
        public int DepartmentID { get; set; }

        [DataMember]
        public int UserID { get; set; }

        [DataMember]
        public string DepartmentIDName { get; set; }
    }

    /// <summary>
    /// CEUserDepartment948 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEUserDepartment948_JSON : CEUserDepartment948
    {
    }

    /// <summary>
    /// List of CEUserDepartment948.
    /// </summary>
    [Serializable]
    public class CEUserDepartment948s : CEntityListBase<CEUserDepartment948>
    {
    }

    /// <summary>
    /// Columns of CEUserDepartment948, for sorting and filtering.
    /// </summary>
    public enum enColUserDepartment948
    {
        None,
        UserDepartmentID,
        DepartmentID,
        UserID,
        DepartmentIDName
    }
}

namespace Project948.Service.Client
{
    /// <summary>
    /// Client of the "UserDepartment948" table.
    /// </summary>
    public class CSCUserDepartment948 : CSCBase<CSCUserDepartment948, CEUserDepartment948, CEUserDepartment948s, enColUserDepartment948>
    {
        /// <summary>The user departments of DepartmentID and UserID (0: any) with their department names, sorted and paged.</summary>
        public CEUserDepartment948s GetByForeignKey(int DepartmentID = 0, int UserID = 0, enColUserDepartment948 SortColumn = enColUserDepartment948.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            CEUserDepartment948s retVal = QueryBase("SELECT ud.*, d.\"Name\" AS \"DepartmentIDName\" FROM \"UserDepartment948\" ud"
                + " LEFT JOIN \"Department948\" d ON d.\"DepartmentID\" = ud.\"DepartmentID\""
                + " WHERE (@p0 = 0 OR ud.\"DepartmentID\" = @p0) AND (@p1 = 0 OR ud.\"UserID\" = @p1) ORDER BY ud.\"UserDepartmentID\"", DepartmentID, UserID);
            retVal.SetSortedEntityList(o => typeof(CEUserDepartment948).GetProperty(SortColumn.ToString())?.GetValue(o, null), retVal, SortAscending, PageNum, PageSize, 1, true);
            return retVal;
        }

        /// <summary>Inserts or updates the item; returns it with its key.</summary>
        public CEUserDepartment948 Save(CEAppSettings appSettings, CEUserDepartment948 item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }
    }
}
