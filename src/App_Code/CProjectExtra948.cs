/*
 * Three arrays of user permissions, permission roles and permission countries, exposed as data
 * contract members and also marked for binary serialization.
 */
using System;
using System.Web;

[Serializable]
[System.Runtime.Serialization.DataContract]
public class CProjectExtra948
{
    [System.Runtime.Serialization.DataMember]
    public Project948.Business.Entities.CEUserPermission948[] Permissions { set; get; }

    [System.Runtime.Serialization.DataMember]
    public Project948.Business.Entities.CEUserPermissionRole948[] PermissionRoles { set; get; }

    [System.Runtime.Serialization.DataMember]
    public Project948.Business.Entities.CEUserPermissionCountry948[] PermissionCountries { set; get; }

    public CProjectExtra948()
    {
        // The arrays start empty so a new instance can be looped over at once;
        // DataContractSerializer does not run constructors, so deserialized members can still be
        // null.
        Permissions = new Project948.Business.Entities.CEUserPermission948[] { };
        PermissionRoles = new Project948.Business.Entities.CEUserPermissionRole948[] { };
        PermissionCountries = new Project948.Business.Entities.CEUserPermissionCountry948[] { };
    }
}
