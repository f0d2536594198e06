using System;
using System.Runtime.Serialization;

namespace Base.Business.Entities
{
    /// <summary>
    /// Role an editor resource is limited to.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEEditorResourceRole
    {
        [DataMember]
        public int ResourceRoleID { get; set; }

        [DataMember]
        public int ResourceID { get; set; }

        [DataMember]
        public int RoleID { get; set; }
    }

    /// <summary>
    /// List of CEEditorResourceRole.
    /// </summary>
    [Serializable]
    public class CEEditorResourceRoles : CEntityListBase<CEEditorResourceRole>
    {
    }

    /// <summary>
    /// Columns of CEEditorResourceRole.
    /// </summary>
    public enum enColEditorResourceRole
    {
        None,
        ResourceRoleID,
        ResourceID,
        RoleID
    }
}
