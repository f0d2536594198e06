using System;
using System.Runtime.Serialization;
using System.Linq;
using Base.Business.Entities;

namespace Base.Business.Entities
{
    /// <summary>
    /// Whether a user has dismissed an editor announcement.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEUserEditorAnnouncement
    {
        [DataMember]
        public int UserEditorAnnouncementID { get; set; }

        [DataMember]
        public int UserID { get; set; }

        [DataMember]
        public int AnnouncementID { get; set; }

        [DataMember]
        public bool IsViewed { get; set; }
    }

    /// <summary>
    /// List of CEUserEditorAnnouncement.
    /// </summary>
    [Serializable]
    public class CEUserEditorAnnouncements : CEntityListBase<CEUserEditorAnnouncement>
    {
    }

    /// <summary>
    /// Columns of CEUserEditorAnnouncement, for sorting and filtering.
    /// </summary>
    public enum enColUserEditorAnnouncement
    {
        UserEditorAnnouncementID,
        UserID,
        AnnouncementID,
        IsViewed
    }
}

namespace Base.Service.Client
{
    /// <summary>
    /// Client of the "UserEditorAnnouncement" table.
    /// </summary>
    public class CSCUserEditorAnnouncement : CSCBase<CSCUserEditorAnnouncement, CEUserEditorAnnouncement, CEUserEditorAnnouncements, enColUserEditorAnnouncement>
    {
        /// <summary>The user's state of the announcement, or null.</summary>
        public CEUserEditorAnnouncement GetByPrimaryKey(int UserID, int AnnouncementID)
        {
            return GetByForeignKeyBase(null, true, 0, 0, "UserID", UserID, "AnnouncementID", AnnouncementID).FirstOrDefault(o => o.UserID == UserID && o.AnnouncementID == AnnouncementID);
        }

        /// <summary>Inserts or updates the state (one per user and announcement); returns it with its key.</summary>
        public CEUserEditorAnnouncement Save(CEAppSettings appSettings, CEUserEditorAnnouncement item, string comment = "", bool deepSave = false)
        {
            if (item.UserEditorAnnouncementID == 0)
            {
                CEUserEditorAnnouncement existing = GetByPrimaryKey(item.UserID, item.AnnouncementID);
                item.UserEditorAnnouncementID = existing != null ? existing.UserEditorAnnouncementID : 0;
            }
            return SaveBase(item, deepSave);
        }
    }
}
