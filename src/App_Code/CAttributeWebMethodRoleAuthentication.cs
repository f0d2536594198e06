/*
 * Decides whether the current user may call a web method based on role membership. Validate runs
 * the base check, then grants access either when any user role matches an entry of
 * RestrictedRoleIDs or, in administrator-base mode, when the user holds any role flagged
 * IsAdministratorBase in the project role list. Otherwise it reports through ErrorMessage.
 * GetInstance makes a copy carrying both settings.
 */
using System.Reflection;
using Base.Business.Entities;
using System.Linq;

/// <summary>
/// Role Based Authorization per web method
/// </summary>
public class CAttributeWebMethodRoleAuthentication : CAttributeWebMethodAccess
{
    /// <summary>
    /// Gets or sets allowed User Role IDs
    /// </summary>
    public int[] RestrictedRoleIDs { get; set; }
    /// <summary>
    /// When true, Validate ignores the contents of RestrictedRoleIDs and uses the role list's flags
    /// instead, though the array must still be non-null.
    /// </summary>
    public bool IsAdministratorBase { get; set; }

    /// <summary>
    /// Constructs instance
    /// </summary>
    public CAttributeWebMethodRoleAuthentication()
    {
        // An empty array means that, outside administrator-base mode, no user is granted access.
        RestrictedRoleIDs = new int[0];
    }

    /// <summary>
    /// Constructs instance with user role id parameters
    /// </summary>
    /// <param name="roles"></param>
    public CAttributeWebMethodRoleAuthentication(int[] roles)
    {
        this.RestrictedRoleIDs = roles;
    }

    public override void Init()
    {
        base.Init();

        IsAdministratorBase = false;
    }

    public override CAttributeWebMethodAccess GetInstance()
    {
        // The copy shares the same roles array reference and carries over the mode flag.
        return new CAttributeWebMethodRoleAuthentication(this.RestrictedRoleIDs)
        {
            IsAdministratorBase = this.IsAdministratorBase
        };
    }

    /// <summary>
    /// Validates web method access
    /// </summary>
    /// <param name="invocationMethod"></param>
    public override void Validate(MethodBase invocationMethod, object param)
    {
        base.Validate(invocationMethod, param);

        bool hasAccess = false;

        if (RestrictedRoleIDs != null && this.CurrentUser != null && this.CurrentUser.UserRoles != null)
        {
            if (this.IsAdministratorBase)
            {
                CERoles roles = CAppManager.ProjectHandler.RoleManager.RolesList;
                hasAccess = roles != null && roles.Any(r => r.IsAdministratorBase
                    && this.CurrentUser.UserRoles.Any(o => o.RoleID == r.RoleID));
            }
            else
            {
                // Example: with RestrictedRoleIDs {2, 5}, user roles {5} pass, while user roles
                // {3} fall through to the error branch.
                hasAccess = RestrictedRoleIDs.Any(roleID
                    => this.CurrentUser.UserRoles.Any(o => o.RoleID == roleID));
            }                
        }


        if (!hasAccess)
        {
            if (this.CurrentUser == null)
            {
                this.ErrorMessage(invocationMethod, "Current User instance not specified");
            }
            else
            {
                this.ErrorMessage(invocationMethod, "User access not allowed for current roles | "
                    + string.Join(",", this.CurrentUser.UserRoles.Select(o => string.Format("{0}: '{1}'", o.RoleID, o.RoleIDName))
                    .ToArray()));
            }
        }
    }
}
