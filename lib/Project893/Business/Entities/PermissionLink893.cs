using System;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Base.Service.Client;
using Project893.Business.Entities;

namespace Project893.Business.Entities
{
    /// <summary>
    /// A link of a permission type.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEPermissionLink893
    {
        [DataMember]
        public int PermissionLinkID { get; set; }

        [DataMember]
        public int PermissionTypeID { get; set; }

        [DataMember]
        public string Name { get; set; }
    }

    /// <summary>
    /// List of CEPermissionLink893.
    /// </summary>
    [Serializable]
    public class CEPermissionLink893s : CEntityListBase<CEPermissionLink893>
    {
    }

    /// <summary>
    /// Columns of CEPermissionLink893.
    /// </summary>
    public enum enColPermissionLink893
    {
        None,
        PermissionLinkID,
        PermissionTypeID,
        Name
    }
}

namespace Project893.Service.Client
{
    /// <summary>
    /// Client of the "PermissionLink893" table.
    /// </summary>
    public class CSCPermissionLink893 : CSCBase<CSCPermissionLink893, CEPermissionLink893, CEPermissionLink893s, enColPermissionLink893>
    {
        /// <summary>The link with this key, or null.</summary>
        public CEPermissionLink893 GetByPrimaryKey(int PermissionLinkID, bool DeepLoad = false)
        {
            return GetByPrimaryKeyBase(PermissionLinkID, DeepLoad);
        }

        /// <summary>The links of a permission type (0: any), sorted and paged.</summary>
        public CEPermissionLink893s GetByForeignKey(int PermissionTypeID = 0, enColPermissionLink893 SortColumn = enColPermissionLink893.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "PermissionTypeID", PermissionTypeID);
        }
    }
}
