/*
 * Carries three boolean flags and a Type value, all marked as data members. The constructor runs
 * Init, which sets every flag to true and the type to CPlatformComponentUserRole.
 */
using System;



using System.Web;

using System.Runtime.Serialization;



using Welravia.Web.Base;

using Welravia.Library.Logic;

using Welravia.Library.Enums;



using Base.Business.Entities;





/// <summary>
/// Summary description for CUserRolePermissionSetting
/// </summary>
[Serializable]
public class CUserRolePermissionSetting
{
    [DataMember]
    public bool IsAllowPrecedence { get; set; }

    [DataMember]
    public bool IsRoleRankPrecedence { get; set; }

    [DataMember]
    public bool IsForceDistinctPlatformRoleRequest { get; set; }

    [DataMember]
    public System.Type InstanceTypePlatformComponentUserRole { get; set; }

    public CUserRolePermissionSetting()
    {
        Init();
    }

    /// <summary>
    /// Init is protected, so a subclass can call it again to restore these defaults after changing
    /// them.
    /// </summary>
    protected void Init()
    {
        IsAllowPrecedence = true;

        IsRoleRankPrecedence = true;

        IsForceDistinctPlatformRoleRequest = true;

        InstanceTypePlatformComponentUserRole = typeof(CPlatformComponentUserRole);
    }
}
