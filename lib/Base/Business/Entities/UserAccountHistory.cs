using System;
using System.Runtime.Serialization;
using System.Linq;
using Base.Business.Entities;

namespace Base.Business.Entities
{
    /// <summary>
    /// Login history of a user: failed logins, lock and password reset.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEUserAccountHistory
    {
        [DataMember]
        public int UserAccountHistoryID { get; set; }

        [DataMember]
        public int UserID { get; set; }

        [DataMember]
        public int? NumFailedLogin { get; set; }

        [DataMember]
        public bool IsAccountLocked { get; set; }

        [DataMember]
        public DateTime? LockedOn { get; set; }

        [DataMember]
        public DateTime? LastPasswordReset { get; set; }
    }

    /// <summary>
    /// List of CEUserAccountHistory.
    /// </summary>
    [Serializable]
    public class CEUserAccountHistorys : CEntityListBase<CEUserAccountHistory>
    {
    }

    /// <summary>
    /// Columns of CEUserAccountHistory, for sorting and filtering.
    /// </summary>
    public enum enColUserAccountHistory
    {
        UserAccountHistoryID,
        UserID,
        NumFailedLogin,
        IsAccountLocked,
        LockedOn,
        LastPasswordReset
    }
}

namespace Base.Service.Client
{
    /// <summary>
    /// Client of the "UserAccountHistory" table.
    /// </summary>
    public class CSCUserAccountHistory : CSCBase<CSCUserAccountHistory, CEUserAccountHistory, CEUserAccountHistorys, enColUserAccountHistory>
    {
        /// <summary>The history of the user, or null.</summary>
        public CEUserAccountHistory GetByPrimaryKey(int UserID)
        {
            return GetByForeignKeyBase(null, true, 1, 1, "UserID", UserID).FirstOrDefault(o => o.UserID == UserID);
        }

        /// <summary>Inserts or updates the history (one per user); returns it with its key.</summary>
        public CEUserAccountHistory Save(CEAppSettings appSettings, CEUserAccountHistory item, string comment = "", bool deepSave = false)
        {
            if (item.UserAccountHistoryID == 0)
            {
                CEUserAccountHistory existing = GetByPrimaryKey(item.UserID);
                item.UserAccountHistoryID = existing != null ? existing.UserAccountHistoryID : 0;
            }
            return SaveBase(item, deepSave);
        }
    }
}
