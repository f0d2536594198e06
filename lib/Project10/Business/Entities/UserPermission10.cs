using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Base.Service.Client;
using Project10.Business.Entities;

namespace Project10.Business.Entities
{
    /// <summary>
    /// User permission of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEUserPermission10
    {
        [DataMember]
        public int UserPermissionID { get; set; }

        [DataMember]
        public int PermissionID { get; set; }

        [DataMember]
        public int UserID { get; set; }

        [DataMember]
        public bool IsActive { get; set; }

        [DataMember]
        public CEUserPermissionRole10[] UserPermissionRoles { get; set; }

        [DataMember]
        public CEUserPermissionCountry10[] UserPermissionCountries { get; set; }
    }

    /// <summary>
    /// CEUserPermission10 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEUserPermission10_JSON : CEUserPermission10
    {
    }

    /// <summary>
    /// List of CEUserPermission10.
    /// </summary>
    [Serializable]
    public class CEUserPermission10s : CEntityListBase<CEUserPermission10>
    {
    }

    /// <summary>
    /// Columns of CEUserPermission10, for sorting and filtering.
    /// </summary>
    public enum enColUserPermission10
    {
        None,
        UserPermissionID,
        PermissionID,
        UserID,
        IsActive
    }

    /// <summary>
    /// Extra columns of CEUserPermission10 lists (none so far).
    /// </summary>
    public enum enColUserPermission10Ext
    {
    }
}

namespace Project10.Service.Client
{
    /// <summary>
    /// Client of the "UserPermission10" table.
    /// </summary>
    public class CSCUserPermission10 : CSCBase<CSCUserPermission10, CEUserPermission10, CEUserPermission10s, enColUserPermission10>
    {
        /// <summary>The user permissions that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEUserPermission10s GetByForeignKey(int UserID = 0, int PermissionID = 0, int IsActive = -1, enColUserPermission10 SortColumn = enColUserPermission10.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "UserID", UserID, "PermissionID", PermissionID, "IsActive", IsActive < 0 ? null : (object)(IsActive == 1));
        }

        /// <summary>Deletes the user permissions.</summary>
        public void Delete(CEAppSettings appSettings, CEUserPermission10s items)
        {
            foreach (CEUserPermission10 item in items)
            {
                DeleteBase(item);
            }
        }

        /// <summary>Inserts or updates the user permission; returns it with its key.</summary>
        public CEUserPermission10 Save(CEAppSettings appSettings, CEUserPermission10 item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }


        /// <summary>Saves the user's permissions (each set to UserID; when deepSave, with its roles and countries replaced by the posted ones) and deletes the user's other permissions; returns the saved ones.</summary>
        public CEUserPermission10s SaveAllByUser(CEAppSettings appSettings, int UserID, CEUserPermission10s items, string comment = "", bool deepSave = false)
        {
            CEUserPermission10s retVal = new CEUserPermission10s();
            foreach (CEUserPermission10 item in items)
            {
                item.UserID = UserID;
                retVal.Add(SaveBase(item, deepSave));
                if (deepSave && retVal.Last() != null)
                {
                    ScalarBase("DELETE FROM \"UserPermissionRole10\" WHERE \"UserPermissionID\" = @p0 AND NOT \"UserPermissionRoleID\" = ANY(@p1);"
                        + " DELETE FROM \"UserPermissionCountry10\" WHERE \"UserPermissionID\" = @p0 AND NOT \"UserPermissionCountryID\" = ANY(@p2)", item.UserPermissionID,
                        (item.UserPermissionRoles ?? new CEUserPermissionRole10[0]).Select(o => o.UserPermissionRoleID).ToArray(), (item.UserPermissionCountries ?? new CEUserPermissionCountry10[0]).Select(o => o.UserPermissionCountryID).ToArray());
                }
            }
            foreach (CEUserPermission10 old in GetByForeignKeyBase(null, true, 0, 0, "UserID", UserID))
            {
                if (!retVal.Any(o => o != null && o.UserPermissionID == old.UserPermissionID))
                {
                    DeleteBase(old);
                }
            }
            retVal.NumItems = retVal.Count;
            return retVal;
        }
    }
}
