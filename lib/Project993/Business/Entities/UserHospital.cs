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
    /// A hospital in a user's list.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEUserHospital993
    {
        [DataMember]
        public int UserHospitalID { get; set; }

        [DataMember]
        public int UserID { get; set; }

        [DataMember]
        public int HospitalID { get; set; }
    }

    /// <summary>
    /// List of CEUserHospital993.
    /// </summary>
    [Serializable]
    public class CEUserHospital993s : CEntityListBase<CEUserHospital993>
    {
    }

    /// <summary>
    /// Columns of CEUserHospital993, for sorting and filtering.
    /// </summary>
    public enum enColUserHospital993
    {
        None,
        UserHospitalID,
        UserID,
        HospitalID
    }
}

namespace Project993.Service.Client
{
    /// <summary>
    /// Client of the "UserHospital993" table.
    /// </summary>
    public class CSCUserHospital993 : CSCBase<CSCUserHospital993, CEUserHospital993, CEUserHospital993s, enColUserHospital993>
    {
        /// <summary>The rows matching the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEUserHospital993s GetByForeignKey(int UserID = 0, int HospitalID = 0, enColUserHospital993 SortColumn = enColUserHospital993.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "UserID", UserID, "HospitalID", HospitalID);
        }

        /// <summary>Makes the items the user's hospital list (deleting the others); returns it saved.</summary>
        public CEUserHospital993s SaveAll(CEAppSettings appSettings, IEnumerable<CEUserHospital993> items, int UserID, string comment = "", bool deepSave = false)
        {
            List<CEUserHospital993> list = items.ToList();
            foreach (CEUserHospital993 stored in GetByForeignKey(UserID).Where(o => !list.Any(i => i.HospitalID == o.HospitalID)))
            {
                DeleteBase(stored);
            }
            CEUserHospital993s current = GetByForeignKey(UserID);
            foreach (CEUserHospital993 item in list.Where(i => !current.Any(o => o.HospitalID == i.HospitalID)))
            {
                item.UserID = UserID;
                SaveBase(item, false);
            }
            return GetByForeignKey(UserID);
        }
    }
}
