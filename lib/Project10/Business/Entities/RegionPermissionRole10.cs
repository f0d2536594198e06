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
    /// Region permission role of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CERegionPermissionRole10
    {
        [DataMember]
        public int RegionPermissionRoleID { get; set; }
    }

    /// <summary>
    /// List of CERegionPermissionRole10.
    /// </summary>
    [Serializable]
    public class CERegionPermissionRole10s : CEntityListBase<CERegionPermissionRole10>
    {
    }

    /// <summary>
    /// Columns of CERegionPermissionRole10, for sorting and filtering.
    /// </summary>
    public enum enColRegionPermissionRole10
    {
        None,
        RegionPermissionRoleID
    }
}
