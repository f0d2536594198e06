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
    /// A permission given on a region.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CERegionPermission948
    {
        [DataMember]
        public int RegionPermissionID { get; set; }

        [DataMember]
        public int RegionID { get; set; }

        [DataMember]
        public int PermissionID { get; set; }

        [DataMember]
        public bool IsActive { get; set; }
    }

    /// <summary>
    /// List of CERegionPermission948.
    /// </summary>
    [Serializable]
    public class CERegionPermission948s : CEntityListBase<CERegionPermission948>
    {
    }

    /// <summary>
    /// Columns of CERegionPermission948, for sorting and filtering.
    /// </summary>
    public enum enColRegionPermission948
    {
        None,
        RegionPermissionID,
        RegionID,
        PermissionID,
        IsActive
    }
}

namespace Project948.Service.Client
{
    /// <summary>
    /// Client of the "RegionPermission948" table.
    /// </summary>
    public class CSCRegionPermission948 : CSCBase<CSCRegionPermission948, CERegionPermission948, CERegionPermission948s, enColRegionPermission948>
    {
        /// <summary>The item with this key, or null; with its child lists when DeepLoad.</summary>
        public CERegionPermission948 GetByPrimaryKey(int RegionPermissionID, bool DeepLoad = false)
        {
            return GetByPrimaryKeyBase(RegionPermissionID, DeepLoad);
        }
    }
}
