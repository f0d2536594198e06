using System;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Base.Service.Client;
using Project893.Business.Entities;

namespace Project893.Business.Entities
{
    /// <summary>
    /// A group of permission types.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEPermissionGroupType893
    {
        [DataMember]
        public int PermissionGroupTypeID { get; set; }

        [DataMember]
        public string Name { get; set; }
    }

    /// <summary>
    /// List of CEPermissionGroupType893.
    /// </summary>
    [Serializable]
    public class CEPermissionGroupType893s : CEntityListBase<CEPermissionGroupType893>
    {
    }

    /// <summary>
    /// Columns of CEPermissionGroupType893.
    /// </summary>
    public enum enColPermissionGroupType893
    {
        None,
        PermissionGroupTypeID,
        Name
    }
}

namespace Project893.Service.Client
{
    /// <summary>
    /// Client of the "PermissionGroupType893" table.
    /// </summary>
    public class CSCPermissionGroupType893 : CSCBase<CSCPermissionGroupType893, CEPermissionGroupType893, CEPermissionGroupType893s, enColPermissionGroupType893>
    {
        /// <summary>The group with this key, or null.</summary>
        public CEPermissionGroupType893 GetByPrimaryKey(int PermissionGroupTypeID, bool DeepLoad = false)
        {
            return GetByPrimaryKeyBase(PermissionGroupTypeID, DeepLoad);
        }

        /// <summary>All groups, sorted and paged.</summary>
        public CEPermissionGroupType893s GetByForeignKey(enColPermissionGroupType893 SortColumn = enColPermissionGroupType893.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum);
        }
    }
}
