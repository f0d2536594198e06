using System;
using System.Runtime.Serialization;
using System.Linq;
using Base.Business.Entities;

namespace Base.Business.Entities
{
    /// <summary>
    /// The directory (integrated login) account linked to a user.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEUserActiveDirectory
    {
        [DataMember]
        public int UserActiveDirectoryID { get; set; }

        [DataMember]
        public int UserID { get; set; }

        [DataMember]
        public string Domain { get; set; }

        [DataMember]
        public string Username { get; set; }

        [DataMember]
        public bool IsEmailRequest { get; set; }
    }

    /// <summary>
    /// List of CEUserActiveDirectory.
    /// </summary>
    [Serializable]
    public class CEUserActiveDirectorys : CEntityListBase<CEUserActiveDirectory>
    {
    }

    /// <summary>
    /// Columns of CEUserActiveDirectory, for sorting and filtering.
    /// </summary>
    public enum enColUserActiveDirectory
    {
        UserActiveDirectoryID,
        UserID,
        Domain,
        Username,
        IsEmailRequest
    }
}

namespace Base.Service.Client
{
    /// <summary>
    /// Client of the "UserActiveDirectory" table.
    /// </summary>
    public class CSCUserActiveDirectory : CSCBase<CSCUserActiveDirectory, CEUserActiveDirectory, CEUserActiveDirectorys, enColUserActiveDirectory>
    {
        /// <summary>The directory link of the user, or null.</summary>
        public CEUserActiveDirectory GetByPrimaryKey(int UserID, bool DeepLoad = false)
        {
            return GetByForeignKeyBase(null, true, 1, 1, "UserID", UserID).FirstOrDefault(o => o.UserID == UserID);
        }

        /// <summary>The links that match a user (0 or -1: any), a domain and a directory account name (null: any); productTypeID is not stored.</summary>
        public CEUserActiveDirectorys GetByForeignKey(int productTypeID = 0, int userID = 0, string globalDomain = null, string globalProviderKey = null, enColUserActiveDirectory SortColumn = enColUserActiveDirectory.UserActiveDirectoryID, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "UserID", userID, "Domain", globalDomain, "Username", globalProviderKey);
        }

        /// <summary>Inserts or updates the link (one per user); returns it with its key.</summary>
        public CEUserActiveDirectory Save(CEAppSettings appSettings, CEUserActiveDirectory item, string comment = "", bool deepSave = false)
        {
            if (item.UserActiveDirectoryID == 0)
            {
                CEUserActiveDirectory existing = GetByPrimaryKey(item.UserID);
                item.UserActiveDirectoryID = existing != null ? existing.UserActiveDirectoryID : 0;
            }
            return SaveBase(item, deepSave);
        }
    }
}
