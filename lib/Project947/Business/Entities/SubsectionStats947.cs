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
    /// SubsectionStats947
    /// </summary>
    [Serializable]
    [DataContract]
    public class CESubsectionStats947
    {
        [DataMember]
        public int SubsectionStatsID { get; set; }

        [DataMember]
        public int UserID { get; set; }

        [DataMember]
        public int SubsectionID { get; set; }

        [DataMember]
        public string SubsectionIDName { get; set; }

        [DataMember]
        public int SubsectionStatsTypeID { get; set; }

        [DataMember]
        public string SubsectionStatsTypeIDName { get; set; }

        [DataMember]
        public DateTime? DateAdded { get; set; }

        [DataMember]
        public int Count { get; set; }

        [IgnoreDataMember]
        public CEUser User { get; set; }
    }

    /// <summary>
    /// List of CESubsectionStats947.
    /// </summary>
    [Serializable]
    public class CESubsectionStats947s : CEntityListBase<CESubsectionStats947>
    {
    }

    /// <summary>
    /// Columns of CESubsectionStats947, for sorting and filtering.
    /// </summary>
    public enum enColSubsectionStats947
    {
        None,
        SubsectionStatsID,
        UserID,
        SubsectionID,
        SubsectionStatsTypeID,
        DateAdded,
        Count
    }

    /// <summary>
    /// Extra (computed) columns of CESubsectionStats947 lists.
    /// </summary>
    public enum enColSubsectionStats947Ext
    {

    }
}

namespace Project947.Service.Client
{
    /// <summary>
    /// Client of the "SubsectionStats947" table.
    /// </summary>
    public class CSCSubsectionStats947 : CSCBase<CSCSubsectionStats947, CESubsectionStats947, CESubsectionStats947s, enColSubsectionStats947>
    {
        /// <summary>Inserts or updates the item (a new one records one view, dated now); returns it with its key.</summary>
        public CESubsectionStats947 Save(CEAppSettings appSettings, CESubsectionStats947 item, string comment = "", bool deepSave = false)
        {
            item.DateAdded = item.DateAdded ?? DateTime.Now;
            item.Count = Math.Max(item.Count, 1);
            return SaveBase(item, deepSave);
        }
        /// <summary>
        /// The statistics of the user, subsection and type (0: any), of users with that primary country and role (0: any),
        /// added between the dates (null: open), by the user's deletion (-1: any); each with its user; sorted and paged.
        /// </summary>
        public CESubsectionStats947s GetByForeignKey(int UserID = 0, int SubsectionID = 0, int SubsectionStatsType = 0, int CountryID = 0, int RoleID = 0, DateTime? DateFrom = null, DateTime? DateTo = null, int IsUserDeleted = -1, enColSubsectionStats947 SortColumn = enColSubsectionStats947.DateAdded, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            CESubsectionStats947s all = GetByForeignKeyBase(SortColumn, SortAscending, 0, 0, "UserID", UserID, "SubsectionID", SubsectionID, "SubsectionStatsTypeID", SubsectionStatsType);
            CESubsectionStats947s retVal = PageBase(all.Where(o => (DateFrom == null || o.DateAdded >= DateFrom) && (DateTo == null || o.DateAdded <= DateTo)
                && CSCProject947.IsUserOf(o.UserID, CountryID, RoleID) && CSCProject947.IsUserDeleted(IsUserDeleted, o.UserID)), PageSize, PageNum);
            foreach (CESubsectionStats947 item in retVal)
            {
                item.User = CSCUser.Instance().GetByPrimaryKey(item.UserID);
                item.SubsectionStatsTypeIDName = ((enCESubsectionStatsType947)item.SubsectionStatsTypeID).ToString();
            }
            return retVal;
        }
    }
}
