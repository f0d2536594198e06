/*
 * Stores notifications and lists them for one viewing user. GetAllUserFilter loads every matching
 * notification without paging. It sets IsViewed on each from that user's CSCUserNotification947
 * row, filters on the viewed flag, and only then pages. As a result, pages count only the rows
 * that pass the viewed filter.
 */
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
    /// Notification947
    /// </summary>
    [Serializable]
    [DataContract]
    public class CENotification947
    {
        [DataMember]
        public int NotificationID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public int NotificationTypeID { get; set; }

        [DataMember]
        public int UserID { get; set; }

        [DataMember]
        public int? ForeignItemID { get; set; }

        [DataMember]
        public int? VersionID { get; set; }

        [DataMember]
        public DateTime? ActivityDate { get; set; }

        [DataMember]
        public bool IsUpdate { get; set; }

        [DataMember]
        public string ParametersJSON { get; set; }

        [DataMember]
        public int CountryID { get; set; }

        /// <summary>
        /// Not a sort column. GetAllUserFilter overwrites it for FilterUserID, so the same
        /// notification can read as viewed for one user and unviewed for another.
        /// </summary>
        [DataMember]
        public bool IsViewed { get; set; }
    }

    /// <summary>
    /// List of CENotification947.
    /// </summary>
    [Serializable]
    public class CENotification947s : CEntityListBase<CENotification947>
    {
    }

    /// <summary>
    /// Columns of CENotification947, for sorting and filtering.
    /// </summary>
    public enum enColNotification947
    {
        None,
        NotificationID,
        Name,
        Description,
        NotificationTypeID,
        UserID,
        ForeignItemID,
        VersionID,
        ActivityDate,
        IsUpdate,
        ParametersJSON,
        CountryID
    }
}

namespace Project947.Service.Client
{
    /// <summary>
    /// Client of the "Notification947" table.
    /// </summary>
    public class CSCNotification947 : CSCBase<CSCNotification947, CENotification947, CENotification947s, enColNotification947>
    {
        /// <summary>The row with this key, or null.</summary>
        public CENotification947 GetByPrimaryKey(int NotificationID, bool DeepLoad = false)
        {
            return GetByPrimaryKeyBase(NotificationID, DeepLoad);
        }
        /// <summary>Inserts or updates the item; returns it with its key.</summary>
        public CENotification947 Save(CEAppSettings appSettings, CENotification947 item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }
        /// <summary>
        /// The notifications of the author (0: any), version, country and type (0: any); IsViewed (-1: any) as the
        /// FilterUserID saw them; sorted and paged.
        /// </summary>
        public CENotification947s GetAllUserFilter(int UserID = 0, int PresentationVersionID = 0, int CountryID = 0, int? NotificationTypeID = 0, int FilterUserID = 0, int IsViewed = -1, int IsFilterUserPermission = -1, int AuthUserID = 0, enColNotification947 SortColumn = enColNotification947.ActivityDate, bool SortAscending = false, int PageSize = 0, int PageNum = 0)
        {
            // Page size and page number are 0 here because paging has to wait until the IsViewed
            // filter has run; paging inside the query would cut rows before they are filtered.
            // PresentationVersionID is matched against the VersionID column.
            CENotification947s all = GetByForeignKeyBase(SortColumn, SortAscending, 0, 0, "UserID", UserID, "VersionID", PresentationVersionID, "CountryID", CountryID, "NotificationTypeID", NotificationTypeID);
            foreach (CENotification947 item in all)
            {
                // One lookup per loaded notification, keyed by FilterUserID and the notification's
                // ID. If no such row exists, the notification counts as not viewed.
                CEUserNotification947 seen = CSCUserNotification947.Instance().GetByPrimaryKey(FilterUserID, item.NotificationID);
                item.IsViewed = seen != null && seen.IsViewed;
            }
            // IsViewed below 0 keeps all rows, 1 keeps viewed rows, and any other value keeps
            // unviewed rows. For example, IsViewed 0 with three loaded rows, one of them seen,
            // leaves two rows before paging.
            return PageBase(all.Where(o => IsViewed < 0 || o.IsViewed == (IsViewed == 1)), PageSize, PageNum);
        }
    }
}
