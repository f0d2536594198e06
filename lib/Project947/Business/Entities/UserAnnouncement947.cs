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
    /// UserAnnouncement947
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEUserAnnouncement947
    {
        [DataMember]
        public int UserAnnouncementID { get; set; }

        [DataMember]
        public int UserID { get; set; }

        [DataMember]
        public int AnnouncementID { get; set; }

        [DataMember]
        public bool IsViewed { get; set; }
    }

    /// <summary>
    /// List of CEUserAnnouncement947.
    /// </summary>
    [Serializable]
    public class CEUserAnnouncement947s : CEntityListBase<CEUserAnnouncement947>
    {
    }

    /// <summary>
    /// Columns of CEUserAnnouncement947, for sorting and filtering.
    /// </summary>
    public enum enColUserAnnouncement947
    {
        None,
        UserAnnouncementID,
        UserID,
        AnnouncementID,
        IsViewed
    }
}

namespace Project947.Service.Client
{
    /// <summary>
    /// Client of the "UserAnnouncement947" table.
    /// </summary>
    public class CSCUserAnnouncement947 : CSCBase<CSCUserAnnouncement947, CEUserAnnouncement947, CEUserAnnouncement947s, enColUserAnnouncement947>
    {
        /// <summary>The row of UserID, AnnouncementID, or null.</summary>
        public CEUserAnnouncement947 GetByPrimaryKey(int UserID, int AnnouncementID)
        {
            return UserID == 0 || AnnouncementID == 0 ? null : GetByForeignKeyBase(null, true, 1, 1, "UserID", UserID, "AnnouncementID", AnnouncementID).FirstOrDefault();
        }
        /// <summary>Inserts the row of UserID, AnnouncementID or updates the stored one; returns it with its key.</summary>
        public CEUserAnnouncement947 Save(CEAppSettings appSettings, CEUserAnnouncement947 item, string comment = "", bool deepSave = false)
        {
            CEUserAnnouncement947 stored = item.UserAnnouncementID == 0 ? GetByPrimaryKey(item.UserID, item.AnnouncementID) : null;
            if (stored != null)
            {
                item.UserAnnouncementID = stored.UserAnnouncementID;
            }
            return SaveBase(item, deepSave);
        }
    }
}
