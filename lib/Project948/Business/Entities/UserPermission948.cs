using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Base.Service.Client;
using Project948.Business.Entities;

namespace Project948.Business.Entities
{
    /// <summary>
    /// A permission a user holds.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEUserPermission948
    {
        [DataMember]
        public int UserPermissionID { get; set; }

        [DataMember]
        public int UserID { get; set; }

        [DataMember]
        public int PermissionID { get; set; }

        [DataMember]
        public bool IsActive { get; set; }

        [DataMember]
        public CEUserPermissionRole948[] UserPermissionRoles { get; set; }

        [DataMember]
        public CEUserPermissionCountry948[] UserPermissionCountries { get; set; }
    }

    /// <summary>
    /// CEUserPermission948 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEUserPermission948_JSON : CEUserPermission948
    {
    }

    /// <summary>
    /// List of CEUserPermission948.
    /// </summary>
    [Serializable]
    public class CEUserPermission948s : CEntityListBase<CEUserPermission948>
    {
    }

    /// <summary>
    /// Columns of CEUserPermission948, for sorting and filtering.
    /// </summary>
    public enum enColUserPermission948
    {
        None,
        UserPermissionID,
        UserID,
        PermissionID,
        IsActive
    }

    /// <summary>
    /// Extra (derived) columns of CEUserPermission948 lists.
    /// </summary>
    public enum enColUserPermission948Ext
    {

    }
}

namespace Project948.Service.Client
{
    /// <summary>
    /// Client of the "UserPermission948" table.
    /// </summary>
    public class CSCUserPermission948 : CSCBase<CSCUserPermission948, CEUserPermission948, CEUserPermission948s, enColUserPermission948>
    {
        /// <summary>The permissions of UserID and PermissionID (0: any), active or not (IsActive 0/1, -1: any), sorted and paged.</summary>
        public CEUserPermission948s GetByForeignKey(int UserID = 0, int PermissionID = 0, int IsActive = -1, enColUserPermission948 SortColumn = enColUserPermission948.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "UserID", UserID, "PermissionID", PermissionID, "IsActive", IsActive);
        }

        /// <summary>Replaces the permissions of the user by the given ones (stored ones not given are deleted), with deepSave also their roles and countries (set to UserID); returns the stored permissions.</summary>
        public CEUserPermission948s SaveAllByUser(CEAppSettings appSettings, int UserID, CEUserPermission948s items, string comment = "", bool deepSave = false)
        {
            CEUserPermission948s stored = GetByForeignKey(UserID);

            foreach (CEUserPermission948 item in stored.Where(o => !items.Any(i => i.UserPermissionID == o.UserPermissionID)))
            {
                DeleteBase(item);
            }
            foreach (CEUserPermission948 item in items)
            {
                item.UserID = UserID;
                Array.ForEach(item.UserPermissionRoles ?? new CEUserPermissionRole948[0], o => o.UserID = UserID);
                Array.ForEach(item.UserPermissionCountries ?? new CEUserPermissionCountry948[0], o => o.UserID = UserID);
                SaveBase(item, deepSave);
            }
            return GetByForeignKey(UserID);
        }
    }
}
