using System;
using System.Runtime.Serialization;
using Base.Business.Entities;

namespace Base.Business.Entities
{
    /// <summary>
    /// A role on a platform.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEPlatformRole
    {
        [DataMember]
        public int PlatformRoleID { get; set; }

        [DataMember]
        public int PlatformID { get; set; }

        [DataMember]
        public string Name { get; set; }
    }

    /// <summary>
    /// List of CEPlatformRole.
    /// </summary>
    [Serializable]
    public class CEPlatformRoles : CEntityListBase<CEPlatformRole>
    {
    }

    /// <summary>
    /// Columns of CEPlatformRole, for sorting and filtering.
    /// </summary>
    public enum enColPlatformRole
    {
        PlatformRoleID,
        PlatformID,
        Name
    }
}

namespace Base.Service.Client
{
    /// <summary>
    /// Client of the "PlatformRole" table.
    /// </summary>
    public class CSCPlatformRole : CSCBase<CSCPlatformRole, CEPlatformRole, CEPlatformRoles, enColPlatformRole>
    {

    }
}
