using System;
using System.Runtime.Serialization;

namespace Base.Business.Entities
{
    /// <summary>
    /// Component access of a classification platform role (RoleID: its role).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEClassificationPlatformRoleComponent
    {
        [DataMember]
        public int RoleComponentID { get; set; }

        [DataMember]
        public int RoleID { get; set; }

        [DataMember]
        public int ComponentID { get; set; }

        [DataMember]
        public int? UserRoleID { get; set; }

        [DataMember]
        public bool? IsActive { get; set; }

        [DataMember]
        public object ExtDetail { get; set; }
    }

    /// <summary>
    /// List of CEClassificationPlatformRoleComponent.
    /// </summary>
    [Serializable]
    public class CEClassificationPlatformRoleComponents : CEntityListBase<CEClassificationPlatformRoleComponent>
    {
    }

    /// <summary>
    /// Columns of CEClassificationPlatformRoleComponent.
    /// </summary>
    public enum enColClassificationPlatformRoleComponent
    {
        None,
        RoleComponentID,
        RoleID,
        ComponentID,
        UserRoleID,
        IsActive
    }

    /// <summary>
    /// Extended (non-table) properties of CEClassificationPlatformRoleComponent.
    /// </summary>
    public enum enColClassificationPlatformRoleComponentExt
    {
        None,
        ExtDetail
    }
}
