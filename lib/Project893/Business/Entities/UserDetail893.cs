using System;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Base.Service.Client;
using Project893.Business.Entities;

namespace Project893.Business.Entities
{
    /// <summary>
    /// Project details of a user.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEUserDetail893
    {
        [DataMember]
        public int UserDetailID { get; set; }

        [DataMember]
        public int UserID { get; set; }
    }

    /// <summary>
    /// CEUserDetail893 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEUserDetail893_JSON : CEUserDetail893
    {
    }

    /// <summary>
    /// List of CEUserDetail893.
    /// </summary>
    [Serializable]
    public class CEUserDetail893s : CEntityListBase<CEUserDetail893>
    {
    }

    /// <summary>
    /// Columns of CEUserDetail893.
    /// </summary>
    public enum enColUserDetail893
    {
        None,
        UserDetailID,
        UserID
    }
}

namespace Project893.Service.Client
{
    /// <summary>
    /// Client of the "UserDetail893" table.
    /// </summary>
    public class CSCUserDetail893 : CSCBase<CSCUserDetail893, CEUserDetail893, CEUserDetail893s, enColUserDetail893>
    {
        /// <summary>The detail with this key, or null.</summary>
        public CEUserDetail893 GetByPrimaryKey(int UserDetailID, bool DeepLoad = false)
        {
            return GetByPrimaryKeyBase(UserDetailID, DeepLoad);
        }

        /// <summary>The details of a user (0: any), sorted and paged.</summary>
        public CEUserDetail893s GetByForeignKey(int User_ID = 0, enColUserDetail893 SortColumn = enColUserDetail893.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "UserID", User_ID);
        }

        /// <summary>Inserts or updates the detail; returns it with its key.</summary>
        public CEUserDetail893 Save(CEAppSettings appSettings, CEUserDetail893 item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }
    }
}
