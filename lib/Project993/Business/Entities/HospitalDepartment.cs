using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Base.Service.Client;
using Project993.Business.Entities;

namespace Project993.Business.Entities
{
    /// <summary>
    /// A department of a hospital.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEHospitalDepartment993
    {
        [DataMember]
        public int HospitalDepartmentID { get; set; }

        [DataMember]
        public int HospitalID { get; set; }

        [DataMember]
        public int DepartmentID { get; set; }

        [DataMember]
        public string HospitalIDName { get; set; }

        [DataMember]
        public string DepartmentIDName { get; set; }

        [DataMember]
        public enCEEntitySaveMode993 SaveMode { get; set; }

        [DataMember]
        public int TransactionID { get; set; }

        [DataMember]
        public DateTime? DateAdded { get; set; }

        [DataMember]
        public DateTime? DateModified { get; set; }

        [DataMember]
        public int UpdateToken { get; set; }
    }

    /// <summary>
    /// CEHospitalDepartment993 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEHospitalDepartment993_JSON : CEHospitalDepartment993
    {
    }

    /// <summary>
    /// List of CEHospitalDepartment993.
    /// </summary>
    [Serializable]
    public class CEHospitalDepartment993s : CEntityListBase<CEHospitalDepartment993>
    {
    }

    /// <summary>
    /// Columns of CEHospitalDepartment993, for sorting and filtering.
    /// </summary>
    public enum enColHospitalDepartment993
    {
        None,
        HospitalDepartmentID,
        HospitalID,
        DepartmentID,
        DateAdded,
        DateModified,
        UpdateToken
    }

    /// <summary>
    /// How an entity is saved.
    /// </summary>
    public enum enCEEntitySaveMode993
    {
        Add = 1,
        Edit = 2,
        AddOrEdit = 3
    }

    /// <summary>
    /// A hospital department made offline, with the sync row it came from.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEHospitalDepartment993_Sync : CEHospitalDepartment993
    {
        [DataMember]
        public CETempOfflineSyncHospitalDepartment993 SyncDetail { get; set; }
    }
}

namespace Project993.Service.Client
{
    /// <summary>
    /// Client of the "HospitalDepartment993" table.
    /// </summary>
    public class CSCHospitalDepartment993 : CSCBase<CSCHospitalDepartment993, CEHospitalDepartment993, CEHospitalDepartment993s, enColHospitalDepartment993>
    {
        /// <summary>The department of the hospital, or null.</summary>
        public CEHospitalDepartment993 GetByPrimaryKey(int HospitalID, int DepartmentID, bool DeepLoad = false)
        {
            return GetByForeignKey(HospitalID, DepartmentID).FirstOrDefault();
        }

        /// <summary>
        /// The departments of a hospital and department (0: any) with a department name (null: any), of a user's hospitals
        /// (0: any), modified within the dates (the default date: any), changed after an update token (0: any), sorted and paged.
        /// </summary>
        public CEHospitalDepartment993s GetByForeignKey(int HospitalID = 0, int DepartmentID = 0, string DepartmentIDName = null, int UserID = 0, DateTime? FilterMinDate = null, DateTime? FilterMaxDate = null, int UpdateToken = 0, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKey(HospitalID, DepartmentID, DepartmentIDName, UserID, FilterMinDate, FilterMaxDate, enColHospitalDepartment993.None, SortAscending, PageSize, PageNum, UpdateToken);
        }

        /// <summary>As above, sorted by the column.</summary>
        public CEHospitalDepartment993s GetByForeignKey(int HospitalID, int DepartmentID, string DepartmentIDName, int UserID, DateTime? FilterMinDate, DateTime? FilterMaxDate, enColHospitalDepartment993 SortColumn, bool SortAscending = true, int PageSize = 0, int PageNum = 0, int UpdateToken = 0)
        {
            IEnumerable<CEHospitalDepartment993> retVal = QueryBase(SQL_NAMED + " ORDER BY hd.\"HospitalDepartmentID\"");
            retVal = retVal.Where(o => (HospitalID == 0 || o.HospitalID == HospitalID) && (DepartmentID == 0 || o.DepartmentID == DepartmentID)
                && (DepartmentIDName == null || string.Equals(o.DepartmentIDName, DepartmentIDName, StringComparison.OrdinalIgnoreCase))
                && (!CSCHospital993.IsFilterDate(FilterMinDate) || o.DateModified >= FilterMinDate) && (!CSCHospital993.IsFilterDate(FilterMaxDate) || o.DateModified <= FilterMaxDate)
                && o.UpdateToken >= UpdateToken);
            if (UserID != 0)
            {
                CEUserHospital993s userHospitals = CSCUserHospital993.Instance().GetByForeignKey(UserID);
                retVal = retVal.Where(o => userHospitals.Any(u => u.HospitalID == o.HospitalID));
            }
            if (SortColumn != enColHospitalDepartment993.None)
            {
                System.Reflection.PropertyInfo prop = typeof(CEHospitalDepartment993).GetProperty(SortColumn.ToString());
                retVal = SortAscending ? retVal.OrderBy(o => prop.GetValue(o, null)) : retVal.OrderByDescending(o => prop.GetValue(o, null));
            }
            return PageBase(retVal, PageSize, PageNum);
        }

        /// <summary>Inserts or updates the hospital department; returns it with its key.</summary>
        public CEHospitalDepartment993 Save(CEAppSettings appSettings, CEHospitalDepartment993 item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }

        /// <summary>Saves hospital departments made offline (skipping pairs already stored); returns them saved.</summary>
        public CEHospitalDepartment993s SaveOfflineHospitalDepartments(CEHospitalDepartment993_Sync[] items)
        {
            CEHospitalDepartment993s retVal = new CEHospitalDepartment993s();
            foreach (CEHospitalDepartment993_Sync item in items)
            {
                retVal.Add(GetByPrimaryKey(item.HospitalID, item.DepartmentID) ?? SaveBase(item, false));
            }
            return retVal;
        }

        private const string SQL_NAMED = "SELECT hd.*, h.\"Name\" AS \"HospitalIDName\", d.\"Name\" AS \"DepartmentIDName\" FROM \"HospitalDepartment993\" hd"
            + " LEFT JOIN \"Hospital993\" h ON h.\"HospitalID\" = hd.\"HospitalID\" LEFT JOIN \"Department993\" d ON d.\"DepartmentID\" = hd.\"DepartmentID\"";
    }
}
