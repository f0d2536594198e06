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
    /// Announcement947
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEAnnouncement947
    {
        [DataMember]
        public int AnnouncementID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Details { get; set; }

        [DataMember]
        public int? VersionID { get; set; }

        [DataMember]
        public string VersionIDName { get; set; }

        [DataMember]
        public int UserID { get; set; }

        [DataMember]
        public DateTime? ExpireDate { get; set; }

        [DataMember]
        public DateTime? DateAdded { get; set; }

        [DataMember]
        public bool UserIsViewed { get; set; }

        [DataMember]
        public string IncludeDismissed { get; set; }

        [DataMember]
        public string Steps7 { get; set; }

        [DataMember]
        public string Steps7_1 { get; set; }

        [DataMember]
        public string Steps7_2 { get; set; }

        [DataMember]
        public int Steps7ID { get; set; }

        [DataMember]
        public int ID { get; set; }
    }

    /// <summary>
    /// CEAnnouncement947 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEAnnouncement947_JSON : CEAnnouncement947
    {
    }

    /// <summary>
    /// List of CEAnnouncement947.
    /// </summary>
    [Serializable]
    public class CEAnnouncement947s : CEntityListBase<CEAnnouncement947>
    {
    }

    /// <summary>
    /// Columns of CEAnnouncement947, for sorting and filtering.
    /// </summary>
    public enum enColAnnouncement947
    {
        None,
        AnnouncementID,
        Name,
        Details,
        VersionID,
        UserID,
        ExpireDate,
        DateAdded,
        IncludeDismissed,
        Steps7,
        Steps7_1,
        Steps7_2,
        Steps7ID,
        ID,
        Default
    }
}

namespace Project947.Service.Client
{
    /// <summary>
    /// Client of the "Announcement947" table.
    /// </summary>
    public class CSCAnnouncement947 : CSCBase<CSCAnnouncement947, CEAnnouncement947, CEAnnouncement947s, enColAnnouncement947>
    {
        /// <summary>The row with this key, or null.</summary>
        public CEAnnouncement947 GetByPrimaryKey(int AnnouncementID, bool DeepLoad = false)
        {
            return GetByPrimaryKeyBase(AnnouncementID, DeepLoad);
        }
        /// <summary>Inserts or updates the item; returns it with its key.</summary>
        public CEAnnouncement947 Save(CEAppSettings appSettings, CEAnnouncement947 item, string comment = "", bool deepSave = false)
        {
            item.DateAdded = item.DateAdded ?? DateTime.Now;
            return SaveBase(item, deepSave);
        }
        /// <summary>Deletes the item; true when it was there.</summary>
        public bool Delete(CEAppSettings appSettings, CEAnnouncement947 item)
        {
            return DeleteBase(item);
        }
        /// <summary>
        /// The announcements of the version (0: any) and author (0: any); IsViewed (-1: any) as the FilterUserID saw them,
        /// IsFilterExpireDate 1 only those not expired; sorted and paged. UserIsViewed is set for the FilterUserID.
        /// </summary>
        public CEAnnouncement947s GetByForeignKey(int? UserID = 0, int? VersionID = 0, int FilterUserID = 0, int IsViewed = -1, int IsFilterUserPermission = -1, int IsFilterExpireDate = -1, enColAnnouncement947 SortColumn = enColAnnouncement947.DateAdded, bool SortAscending = false, int PageSize = 0, int PageNum = 0)
        {
            CEAnnouncement947s all = GetByForeignKeyBase(SortColumn, SortAscending, 0, 0, "UserID", UserID, "VersionID", VersionID);
            foreach (CEAnnouncement947 item in all)
            {
                CEUserAnnouncement947 seen = CSCUserAnnouncement947.Instance().GetByPrimaryKey(FilterUserID, item.AnnouncementID);
                item.UserIsViewed = seen != null && seen.IsViewed;
            }
            return PageBase(all.Where(o => (IsViewed < 0 || o.UserIsViewed == (IsViewed == 1))
                && (IsFilterExpireDate != 1 || o.ExpireDate == null || o.ExpireDate >= DateTime.Today)), PageSize, PageNum);
        }
    }
}
