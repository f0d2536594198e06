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
    /// Region permission of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CERegionPermission10
    {
        [DataMember]
        public int RegionPermissionID { get; set; }
    }

    /// <summary>
    /// List of CERegionPermission10.
    /// </summary>
    [Serializable]
    public class CERegionPermission10s : CEntityListBase<CERegionPermission10>
    {
    }

    /// <summary>
    /// Columns of CERegionPermission10, for sorting and filtering.
    /// </summary>
    public enum enColRegionPermission10
    {
        None,
        RegionPermissionID
    }

    /// <summary>
    /// Extra columns of CERegionPermission10 lists (none so far).
    /// </summary>
    public enum enColRegionPermission10Ext
    {
    }
}
