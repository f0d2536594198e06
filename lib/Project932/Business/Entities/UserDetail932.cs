using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Base.Service.Client;
using Project932.Business.Entities;

namespace Project932.Business.Entities
{
    /// <summary>
    /// Account details of a user (one per user).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEUserDetail932
    {
        [DataMember]
        public int UserDetailID { get; set; }

        [DataMember]
        public int UserID { get; set; }

        [DataMember]
        public int AccountStatusID { get; set; }

        [DataMember]
        public DateTime? LastActivated { get; set; }
    }

    /// <summary>
    /// List of CEUserDetail932.
    /// </summary>
    [Serializable]
    public class CEUserDetail932s : CEntityListBase<CEUserDetail932>
    {
    }

    /// <summary>
    /// Columns of CEUserDetail932, for sorting and filtering.
    /// </summary>
    public enum enColUserDetail932
    {
        None,
        UserDetailID,
        UserID,
        AccountStatusID,
        LastActivated
    }
}

namespace Project932.Service.Client
{
    /// <summary>
    /// Client of the "UserDetail932" table.
    /// </summary>
    public class CSCUserDetail932 : CSCBase<CSCUserDetail932, CEUserDetail932, CEUserDetail932s, enColUserDetail932>
    {
        /// <summary>The detail of the user, or null.</summary>
        public CEUserDetail932 GetByPrimaryKey(int UserID, bool DeepLoad = false)
        {
            return UserID == 0 ? null : GetByForeignKeyBase(null, true, 0, 0, "UserID", UserID).FirstOrDefault();
        }
    }
}
