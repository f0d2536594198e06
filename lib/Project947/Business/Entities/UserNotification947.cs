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
    /// UserNotification947
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEUserNotification947
    {
        [DataMember]
        public int UserNotificationID { get; set; }

        [DataMember]
        public int UserID { get; set; }

        [DataMember]
        public int NotificationID { get; set; }

        [DataMember]
        public bool IsViewed { get; set; }
    }

    /// <summary>
    /// List of CEUserNotification947.
    /// </summary>
    [Serializable]
    public class CEUserNotification947s : CEntityListBase<CEUserNotification947>
    {
    }

    /// <summary>
    /// Columns of CEUserNotification947, for sorting and filtering.
    /// </summary>
    public enum enColUserNotification947
    {
        None,
        UserNotificationID,
        UserID,
        NotificationID,
        IsViewed
    }
}

namespace Project947.Service.Client
{
    /// <summary>
    /// Client of the "UserNotification947" table.
    /// </summary>
    public class CSCUserNotification947 : CSCBase<CSCUserNotification947, CEUserNotification947, CEUserNotification947s, enColUserNotification947>
    {
        /// <summary>The row of UserID, NotificationID, or null.</summary>
        public CEUserNotification947 GetByPrimaryKey(int UserID, int NotificationID)
        {
            return UserID == 0 || NotificationID == 0 ? null : GetByForeignKeyBase(null, true, 1, 1, "UserID", UserID, "NotificationID", NotificationID).FirstOrDefault();
        }
        /// <summary>Inserts the row of UserID, NotificationID or updates the stored one; returns it with its key.</summary>
        public CEUserNotification947 Save(CEAppSettings appSettings, CEUserNotification947 item, string comment = "", bool deepSave = false)
        {
            CEUserNotification947 stored = item.UserNotificationID == 0 ? GetByPrimaryKey(item.UserID, item.NotificationID) : null;
            if (stored != null)
            {
                item.UserNotificationID = stored.UserNotificationID;
            }
            return SaveBase(item, deepSave);
        }
    }
}
