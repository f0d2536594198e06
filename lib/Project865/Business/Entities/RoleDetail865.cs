using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Base.Service.Client;
using Project865.Business.Entities;

namespace Project865.Business.Entities
{
    /// <summary>
    /// Project settings of a role (one per role).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CERoleDetail865
    {
        [DataMember]
        public int RoleDetailID { get; set; }

        [DataMember]
        public int RoleID { get; set; }

        [DataMember]
        public bool IsAllStateAccess { get; set; }
    }

    /// <summary>
    /// List of CERoleDetail865.
    /// </summary>
    [Serializable]
    public class CERoleDetail865s : CEntityListBase<CERoleDetail865>
    {
    }

    /// <summary>
    /// Columns of CERoleDetail865, for sorting and filtering.
    /// </summary>
    public enum enColRoleDetail865
    {
        None,
        RoleDetailID,
        RoleID,
        IsAllStateAccess
    }
}

namespace Project865.Service.Client
{
    /// <summary>
    /// Client of the "RoleDetail865" table.
    /// </summary>
    public class CSCRoleDetail865 : CSCBase<CSCRoleDetail865, CERoleDetail865, CERoleDetail865s, enColRoleDetail865>
    {
        /// <summary>The detail of the role, or null.</summary>
        public CERoleDetail865 GetByPrimaryKey(int RoleID, bool DeepLoad = false)
        {
            return RoleID == 0 ? null : GetByForeignKeyBase(null, true, 0, 0, "RoleID", RoleID).FirstOrDefault();
        }

        /// <summary>Inserts or updates the detail of item.RoleID (one row per role); returns it with its key.</summary>
        public CERoleDetail865 Save(CEAppSettings appSettings, CERoleDetail865 item, string comment = "", bool deepSave = false)
        {
            if (item != null && item.RoleDetailID == 0)
            {
                CERoleDetail865 stored = GetByPrimaryKey(item.RoleID);
                item.RoleDetailID = stored == null ? 0 : stored.RoleDetailID;
            }
            return SaveBase(item, deepSave);
        }
    }
}
