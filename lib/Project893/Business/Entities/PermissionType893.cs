using System;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Base.Service.Client;
using Project893.Business.Entities;

namespace Project893.Business.Entities
{
    /// <summary>
    /// A permission type (an exportable part a role may view or edit), in a group.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEPermissionType893
    {
        [DataMember]
        public int PermissionTypeID { get; set; }

        [DataMember]
        public int PermissionGroupTypeID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public int ProjectID { get; set; }

        [DataMember]
        public int ShowType { get; set; }

        [DataMember]
        public bool IsDisabled { get; set; }
    }

    /// <summary>
    /// List of CEPermissionType893.
    /// </summary>
    [Serializable]
    public class CEPermissionType893s : CEntityListBase<CEPermissionType893>
    {
    }

    /// <summary>
    /// Columns of CEPermissionType893.
    /// </summary>
    public enum enColPermissionType893
    {
        None,
        PermissionTypeID,
        PermissionGroupTypeID,
        Name,
        ProjectID,
        ShowType,
        IsDisabled
    }
}

namespace Project893.Service.Client
{
    /// <summary>
    /// Client of the "PermissionType893" table.
    /// </summary>
    public class CSCPermissionType893 : CSCBase<CSCPermissionType893, CEPermissionType893, CEPermissionType893s, enColPermissionType893>
    {
        /// <summary>The permission type with this key, or null.</summary>
        public CEPermissionType893 GetByPrimaryKey(int PermissionTypeID, bool DeepLoad = false)
        {
            return GetByPrimaryKeyBase(PermissionTypeID, DeepLoad);
        }

        /// <summary>The permission types of a group, project and show type (0 or -1: any), disabled or not (FilterIsDisabled 0/1, -1 any), sorted and paged.</summary>
        public CEPermissionType893s GetByForeignKey(int PermissionGroupType_ID = 0, int FilterIsDisabled = -1, enColPermissionType893 SortColumn = enColPermissionType893.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0, int ProjectID = 0, int Show_Type = -1)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "PermissionGroupTypeID", PermissionGroupType_ID, "ProjectID", ProjectID,
                "ShowType", Show_Type, "IsDisabled", FilterIsDisabled);
        }
    }
}
