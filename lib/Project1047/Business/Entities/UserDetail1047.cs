using System;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Base.Service.Client;
using Project1047.Business.Entities;

namespace Project1047.Business.Entities
{
    /// <summary>
    /// Project details of a user (one per user): whom the user reports to.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEUserDetail1047
    {
        [DataMember]
        public int UserDetailID { get; set; }

        [DataMember]
        public int UserID { get; set; }

        [DataMember]
        public int? ReportToUserID { get; set; }
    }

    /// <summary>
    /// List of CEUserDetail1047.
    /// </summary>
    [Serializable]
    public class CEUserDetail1047s : CEntityListBase<CEUserDetail1047>
    {
    }

    /// <summary>
    /// Columns of CEUserDetail1047.
    /// </summary>
    public enum enColUserDetail1047
    {
        None,
        UserDetailID,
        UserID,
        ReportToUserID
    }
}

namespace Project1047.Service.Client
{
    /// <summary>
    /// Client of the "UserDetail1047" table.
    /// </summary>
    public class CSCUserDetail1047 : CSCBase<CSCUserDetail1047, CEUserDetail1047, CEUserDetail1047s, enColUserDetail1047>
    {
        /// <summary>The detail of the user, or null.</summary>
        public CEUserDetail1047 GetByPrimaryKey(int UserID, bool DeepLoad = false)
        {
            return GetByForeignKeyBase(null, true, 0, 0, "UserID", UserID).FirstOrDefault(o => o.UserID == UserID);
        }
    }
}
