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
    /// A state a role has access to.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CERoleState865
    {
        [DataMember]
        public int RoleStateID { get; set; }

        [DataMember]
        public int RoleID { get; set; }

        [DataMember]
        public int StateID { get; set; }
    }

    /// <summary>
    /// List of CERoleState865.
    /// </summary>
    [Serializable]
    public class CERoleState865s : CEntityListBase<CERoleState865>
    {
    }

    /// <summary>
    /// Columns of CERoleState865, for sorting and filtering.
    /// </summary>
    public enum enColRoleState865
    {
        None,
        RoleStateID,
        RoleID,
        StateID
    }
}

namespace Project865.Service.Client
{
    /// <summary>
    /// Client of the "RoleState865" table.
    /// </summary>
    public class CSCRoleState865 : CSCBase<CSCRoleState865, CERoleState865, CERoleState865s, enColRoleState865>
    {
        /// <summary>The role states of RoleID and StateID (0: any), sorted and paged.</summary>
        public CERoleState865s GetByForeignKey(int RoleID = 0, int StateID = 0, enColRoleState865 SortColumn = enColRoleState865.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "RoleID", RoleID, "StateID", StateID);
        }

        /// <summary>Inserts or updates the item; returns it with its key.</summary>
        public CERoleState865 Save(CEAppSettings appSettings, CERoleState865 item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }

        /// <summary>Deletes the items.</summary>
        public void Delete(CEAppSettings appSettings, CERoleState865s items)
        {
            foreach (CERoleState865 item in items)
            {
                DeleteBase(item);
            }
        }
    }
}
