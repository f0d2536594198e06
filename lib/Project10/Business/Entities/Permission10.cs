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
    /// Permission of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEPermission10
    {
        [DataMember]
        public int PermissionID { get; set; }
    }

    /// <summary>
    /// List of CEPermission10.
    /// </summary>
    [Serializable]
    public class CEPermission10s : CEntityListBase<CEPermission10>
    {
    }

    /// <summary>
    /// Columns of CEPermission10, for sorting and filtering.
    /// </summary>
    public enum enColPermission10
    {
        None,
        PermissionID
    }
}
