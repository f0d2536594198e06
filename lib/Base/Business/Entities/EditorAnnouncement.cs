/*
 * Holds editor announcements and a client that reads, filters, pages and saves them.
 * GetByForeignKey first loads every row matching the key filters, unpaged. It then marks each row
 * with whether the signed-in user has viewed it. Next it applies the search, viewed, permission
 * and expiry filters in memory, and pages last. Save stamps the modification time on every save
 * and sets the added date only on the first save.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Linq;
using Base.Business.Entities;
using Welravia.Web.Utils;

namespace Base.Business.Entities
{
    /// <summary>
    /// Announcement of the editor.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEEditorAnnouncement
    {
        [DataMember]
        public int AnnouncementID { get; set; }

        [DataMember]
        public int ClassificationID { get; set; }

        [DataMember]
        public int ClassificationPlatformID { get; set; }

        [DataMember]
        public int ComponentID { get; set; }

        [DataMember]
        public int ContentID { get; set; }

        [DataMember]
        public int? VersionID { get; set; }

        [DataMember]
        public int UserID { get; set; }

        [DataMember]
        public string HeadingTitle { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string GroupName { get; set; }

        [DataMember]
        public string ForeignItemName { get; set; }

        /// <summary>
        /// Null counts as never expiring under IsFilterExpireDate 1; otherwise the row is kept
        /// while the value is at or after today's midnight, so today 00:00 stays and yesterday
        /// 23:00 goes.
        /// </summary>
        [DataMember]
        public DateTime? ExpirationDate { get; set; }

        /// <summary>
        /// Null until the first Save, which copies DateModified into it; later saves keep the first
        /// value.
        /// </summary>
        [DataMember]
        public DateTime? DateAdded { get; set; }

        /// <summary>
        /// Save overwrites this with the current local time each time it runs.
        /// </summary>
        [DataMember]
        public DateTime DateModified { get; set; }

        /// <summary>
        /// GetByForeignKey overwrites this for the signed-in user, setting false when that user has
        /// no viewed row for the announcement.
        /// </summary>
        [DataMember]
        public bool UserIsViewed { get; set; }
    }

    /// <summary>
    /// List of CEEditorAnnouncement.
    /// </summary>
    [Serializable]
    public class CEEditorAnnouncements : CEntityListBase<CEEditorAnnouncement>
    {
    }

    /// <summary>
    /// Columns of CEEditorAnnouncement.
    /// </summary>
    public enum enColEditorAnnouncement
    {
        None,
        AnnouncementID,
        ClassificationID,
        ClassificationPlatformID,
        ComponentID,
        ContentID,
        VersionID,
        UserID,
        HeadingTitle,
        Name,
        GroupName,
        ForeignItemName,
        ExpirationDate,
        DateAdded,
        DateModified,
        _Unexpected
    }
}

namespace Base.Service.Client
{
    /// <summary>
    /// Client of the "EditorAnnouncement" table.
    /// </summary>
    public class CSCEditorAnnouncement : CSCBase<CSCEditorAnnouncement, CEEditorAnnouncement, CEEditorAnnouncements, enColEditorAnnouncement>
    {
        /// <summary>The row with this key, or null.</summary>
        public CEEditorAnnouncement GetByPrimaryKey(int AnnouncementID, bool DeepLoad = false)
        {
            return GetByPrimaryKeyBase(AnnouncementID, DeepLoad);
        }

        /// <summary>
        /// The announcements of the user, classification, platform, component and content (0: any) whose heading or message holds Search;
        /// IsViewed (-1: any) as the signed-in user saw them (UserIsViewed), IsFilterExpireDate 1 the unexpired ones, IsFilterUserPermission 1
        /// those of the classification platforms the signed-in user has a role on.
        /// </summary>
        public CEEditorAnnouncements GetByForeignKey(int UserID = 0, int ClassificationID = 0, int ContextClassificationPlatformID = 0, int ClassificationPlatformComponentID = 0, int ContentID = 0, string Search = null, int IsViewed = -1, int IsFilterExpireDate = -1, int ClassificationPlatformID = 0, int IsFilterUserPermission = -1, enColEditorAnnouncement SortColumn = enColEditorAnnouncement.DateAdded, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            // An explicit ClassificationPlatformID wins over the context one: 0 and 7 give 7,
            // while 4 and 7 give 4.
            int platformID = ClassificationPlatformID != 0 ? ClassificationPlatformID : ContextClassificationPlatformID;
            // Paging is deferred (0, 0) because the remaining filters run in memory; paging here
            // would cut pages before filtering.
            CEEditorAnnouncements all = GetByForeignKeyBase(SortColumn, SortAscending, 0, 0, "UserID", UserID, "ClassificationID", ClassificationID, "ClassificationPlatformID", platformID, "ComponentID", ClassificationPlatformComponentID, "ContentID", ContentID);
            // The signed-in user's key drives both the viewed flags and the role lookup below.
            int viewer = CUtils.GetUser().AuthUserID;
            foreach (CEEditorAnnouncement item in all)
            {
                // One lookup per announcement, keyed by viewer and announcement; a missing row
                // means not viewed.
                CEUserEditorAnnouncement seen = CSCUserEditorAnnouncement.Instance().GetByPrimaryKey(viewer, item.AnnouncementID);
                item.UserIsViewed = seen != null && seen.IsViewed;
            }
            // Roles become "classification:platform" keys, so classification 3 with platform 5
            // gives "3:5".
            HashSet<string> roles = new HashSet<string>(CSCUserClassificationPlatformRole.Instance().GetByForeignKey(viewer).Select(o => o.ClassificationID + ":" + o.PlatformID));
            // A classification platform is permitted when its own pair matches one of the user's
            // role keys.
            HashSet<int> permitted = new HashSet<int>(CSCClassificationPlatform.Instance().GetAll().Where(o => roles.Contains(o.ClassificationID + ":" + o.PlatformID)).Select(o => o.ID));
            // IsViewed 1 keeps viewed rows and 0 keeps unviewed ones; Search matches the heading
            // or the name.
            return PageBase(all.Where(o => (string.IsNullOrEmpty(Search) || Contains(o.HeadingTitle, Search) || Contains(o.Name, Search))
                && (IsViewed < 0 || o.UserIsViewed == (IsViewed == 1)) && (IsFilterUserPermission != 1 || permitted.Contains(o.ClassificationPlatformID))
                && (IsFilterExpireDate != 1 || o.ExpirationDate == null || o.ExpirationDate >= DateTime.Today)), PageSize, PageNum);
        }

        /// <summary>Inserts or updates the item, stamped with the time of the change; returns it with its key.</summary>
        public CEEditorAnnouncement Save(CEAppSettings appSettings, CEEditorAnnouncement item, string comment = "", bool deepSave = false)
        {
            // Stamped before SaveBase so the stored row carries the new time.
            item.DateModified = DateTime.Now;
            item.DateAdded = item.DateAdded ?? item.DateModified;
            return SaveBase(item, deepSave);
        }

        /// <summary>Deletes the item.</summary>
        public bool Delete(CEAppSettings appSettings, CEEditorAnnouncement item)
        {
            return DeleteBase(item);
        }
    }
}
