using System;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Base.Service.Client;
using Project893.Business.Entities;

namespace Project893.Business.Entities
{
    /// <summary>
    /// Assignment of a permission link to a permission type.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEPermissionLinkPermissionType893
    {
        [DataMember]
        public int PermissionLink_PermissionTypeID { get; set; }

        [DataMember]
        public int PermissionLinkID { get; set; }

        [DataMember]
        public int PermissionTypeID { get; set; }
    }

    /// <summary>
    /// List of CEPermissionLinkPermissionType893.
    /// </summary>
    [Serializable]
    public class CEPermissionLinkPermissionType893s : CEntityListBase<CEPermissionLinkPermissionType893>
    {
    }

    /// <summary>
    /// Columns of CEPermissionLinkPermissionType893.
    /// </summary>
    public enum enColPermissionLinkPermissionType893
    {
        None,
        PermissionLink_PermissionTypeID,
        PermissionLinkID,
        PermissionTypeID
    }
}

namespace Project893.Service.Client
{
    /// <summary>
    /// Client of the "PermissionLinkPermissionType893" table.
    /// </summary>
    public class CSCPermissionLinkPermissionType893 : CSCBase<CSCPermissionLinkPermissionType893, CEPermissionLinkPermissionType893, CEPermissionLinkPermissionType893s, enColPermissionLinkPermissionType893>
    {
        /// <summary>The assignment with this key, or null.</summary>
        public CEPermissionLinkPermissionType893 GetByPrimaryKey(int PermissionLink_PermissionTypeID, bool DeepLoad = false)
        {
            return GetByPrimaryKeyBase(PermissionLink_PermissionTypeID, DeepLoad);
        }

        /// <summary>The assignments of a permission type (0: any), sorted and paged.</summary>
        public CEPermissionLinkPermissionType893s GetByForeignKey(int PermissionTypeID = 0, enColPermissionLinkPermissionType893 SortColumn = enColPermissionLinkPermissionType893.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "PermissionTypeID", PermissionTypeID);
        }
    }
}
