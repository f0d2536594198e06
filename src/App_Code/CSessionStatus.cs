/*
 * Describes a session's login state, signed-in user and roles as a serializable data-contract
 * record, and the constructor fills in a logged-out default.
 */
using Base.Business.Entities;
using System;
using System.Runtime.Serialization;
using System.Web;

/// <summary>
/// Summary description for CSessionStatus
/// </summary>
[Serializable]
[DataContract]
public class CSessionStatus
{
    [DataMember]
    public bool IsLoggedIn { get; set; }
    [DataMember]
    public int AuthUserID { get; set; }
    [DataMember]
    public CEUserRole[] UserRoles { get; set; }
    [DataMember]
    public object[] Roles { get; set; }
    [DataMember]
    public CEUserJSON User { get; set; }
    [DataMember]
    public string ApplicationVersion { get; set; }
    [DataMember]
    public string ApplicationProjectCache { get; set; }
    [DataMember]
    public object Extra { get; set; }

    public CSessionStatus()
    {
        // The defaults describe a logged-out session whose user ID is 0.
        IsLoggedIn = false;
        AuthUserID = 0;
        // Both role arrays start empty rather than null, so readers can enumerate them without a
        // null check, and User starts as a new object.
        UserRoles = new CEUserRole[] { };
        Roles = new object[] { };
        User = new CEUserJSON();
        Extra = null;
        ApplicationVersion = ""; //we no longer employ this
        ApplicationProjectCache = ""; //we no longer employ this
    }
}
