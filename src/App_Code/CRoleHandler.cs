using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;
using System.Security.Permissions;
using System.Web.UI;

using Base.Business.Entities;
using Base.Service.Client;

using App.Base.Business;
using Welravia.Library;

/// <summary>
/// Summary description for CRoleHandler
/// </summary>
[Serializable]
public class CRoleHandler : CCacheBase
{
    #region Constants

    /// <summary>
    /// Cache Key to be used for ActionRole list. Starts with KEY_ as a sign that 
    /// it is cachekey.
    /// </summary>
    public const string KEY_ROLES_LIST = "RolesList";

    #endregion

    #region Member Variables
    /// <summary>
    /// Gets or sets the roles to rank dictionary. Use this to do rankings for different roles in
    /// Super User Privilege Bumping.
    /// </summary>
    /// <remarks>Higher ranking roles can privilege bump lower ranked roles.</remarks>
    protected Dictionary<int, int> m_roleRankings;
    /// <summary>
    /// Any roles that are in this list cannot be deleted.
    /// </summary>
    private List<int> m_criticalRoles = null;

    #endregion

    /// <summary>
    /// Any roles that are in this list cannot be deleted.
    /// </summary>
    public virtual List<int> CriticalRoles
    {
        // Built once per instance and the same list is returned each time, so adding to it changes
        // the deletion checks for this instance.
        get
        {
            if (m_criticalRoles == null)
            {
                m_criticalRoles = new List<int>();
                m_criticalRoles.Add(CERole.USER_ROLE_SYSTEM_ADMINISTRATOR);
                m_criticalRoles.Add(CERole.USER_ROLE_ADMINISTRATOR);
                m_criticalRoles.Add(CERole.USER_ROLE_USER);
            }
            return m_criticalRoles;
        }
    }

    /// <summary>
    /// Gets or sets the roles to rank dictionary. Use this to do rankings for different roles.
    /// </summary>
    /// <remarks>Higher ranking roles can privilege bump lower ranked roles.
    /// Dictionary key is the role ID, value is the int ranking.
    /// Higher number ranking bumps lower priority.</remarks>
    public virtual Dictionary<int, int> RoleRankings
    {
        // User 10, Administrator 20, System Administrator 30. The three role constants must
        // differ, or Dictionary.Add throws ArgumentException.
        get
        {
            if (m_roleRankings == null)
            {
                m_roleRankings = new Dictionary<int, int>();
                m_roleRankings.Add((int)Base.Business.Entities.CERole.USER_ROLE_USER, 10);
                m_roleRankings.Add((int)Base.Business.Entities.CERole.USER_ROLE_ADMINISTRATOR, 20);
                m_roleRankings.Add((int)Base.Business.Entities.CERole.USER_ROLE_SYSTEM_ADMINISTRATOR, 30);
            }
            return m_roleRankings;
        }
        protected set { m_roleRankings = value; }
    }

    #region Accessors

    /// <summary>
    /// Gets the cache prefix key used for callis the CCacheManager.
    /// </summary>
    public static string CachePrefixKey
    {
        get { return "RoleHandler"; }
    }

    /// <summary>
    /// Gets the roles list.
    /// </summary>
    /// <value>The roles list.</value>
    public virtual CERoles RolesList
    {
        get
        {
            // A null result from the service is cached as an empty list, so it is not fetched
            // again until ClearCache runs.
            CERoles list = GetCacheItem(KEY_ROLES_LIST) as CERoles;

            if (list == null)
            {
                list = CSCRole.Instance().GetAll();
                if (list == null)
                    list = new CERoles();
                SetCacheItem(CRoleHandler.KEY_ROLES_LIST, list);
            }

            return list;
        }
    }

    #endregion

    public CRoleHandler()
    {
    }

    #region Save or Delete Roles

    /// <summary>
    /// Saves the specified role.
    /// </summary>
    /// <param name="item">The role.</param>
    /// <param name="comment">The comment.</param>
    /// <param name="isDeepSave">If set to <c>True</c> does a deep save (Saves objects associated).</param>
    /// <returns></returns>
    /// <remarks>Throws CTransactableException if saving the RoleActions fails.</remarks>
    public virtual CERole Save(CERole item, string comment, bool isDeepSave)
    {
        CERole result = null;

        // Any role returned for this name with a different RoleID rejects the save. A match with
        // the same RoleID is the role being updated.
        CERoles items = CSCRole.Instance().GetByForeignKey(-1, item.Name);
        if (items != null && items.Any())
        {
            foreach (CERole role in items)
            {
                if (role.RoleID != item.RoleID)
                {
                    throw new InvalidOperationException("The specified role name already exists; a unique role name is required.");
                }
            }
        }

        result = CSCRole.Instance().Save(CAppManager.AppSettings, item, comment, isDeepSave);

        // Clears the cache after saving so that RolesList fetches the changed role.
        ClearCache();

        return result;
    }

    /// <summary>
    /// Deletes the specified array of objects.
    /// </summary>
    /// <param name="list">The list of objects to delete.</param>
    /// <exception cref="CNotAuthorizedException">Thrown when the user is not authorized to 
    /// delete any of the objects.</exception>
    public virtual void DeleteAndReAssign(CERoles list)
    {
        // A null or empty list does nothing and leaves the cache untouched.
        if (list != null && list.Any())
        {
            //users still assigned to the roles being deleted are reassigned to a base role
            CERoles activeRoles = CSCRole.Instance().GetByForeignKey(1, null);
            CEUserRoles userRoles = new CEUserRoles();
            CEUserRoles currUserRoles;
            foreach (CERole role in list)
            {
                currUserRoles = CSCUserRole.Instance().GetByForeignKey(0, role.RoleID, -1);
                userRoles.AddRange(currUserRoles);
            }

            //check if active roles are found
            if (activeRoles != null && activeRoles.Any())
            {
                bool isCheckingCriticalRole = CriticalRoles != null && CriticalRoles.Any();
                // The first critical role in the list aborts the whole call before any user role
                // is reassigned or any role deleted.
                CERole criticalRole = isCheckingCriticalRole ? list.FirstOrDefault(r => CriticalRoles.Contains(r.RoleID)) : null;
                if (criticalRole != null)
                {
                    throw new InvalidOperationException(string.Format(
                            @"The role ""{0}"" is critical to the application functionality and cannot be deleted.", criticalRole.Name));
                }
                foreach (CERole _role in list)
                {
                    foreach (CERole activeRole in activeRoles)
                    {
                        if (activeRole.RoleID == _role.RoleID)
                        {
                            //check if the role is still assigned to a user
                            foreach (CEUserRole uRole in userRoles)
                            {
                                if (uRole.RoleID == _role.RoleID)
                                {
                                    // Users of administrator-based roles move to Administrator;
                                    // all others move to User. Each change is saved before the
                                    // roles themselves are deleted.
                                    if (_role.IsAdministratorBase)
                                    { uRole.RoleID = (int)CERole.USER_ROLE_ADMINISTRATOR; }
                                    else
                                    {
                                        uRole.RoleID = (int)CERole.USER_ROLE_USER;
                                    }

                                    CSCUserRole.Instance().Save(CAppManager.AppSettings, uRole, "updated user role from deletion");
                                }
                            }
                        }
                    }
                }
            }

            CSCRole.Instance().Delete(CAppManager.AppSettings, list);
            ClearCache();
        }
    }

    /// <summary>
    /// Unlike DeleteAndReAssign, any role found among activeRoles is refused outright rather than
    /// having its users moved.
    /// </summary>
    public virtual void Delete(CERoles list)
    {
        if (list != null && list.Any())
        {
            //do some checks to see if any of these roles are still assigned users; if so,
            //prevent deletion
            CERoles activeRoles = CSCRole.Instance().GetByForeignKey(1, null);

            if (activeRoles != null && activeRoles.Any())
            {
                bool isCheckingCriticalRole = CriticalRoles != null && CriticalRoles.Any();
                foreach (CERole _role in list)
                {
                    foreach (CERole activeRole in activeRoles)
                    {
                        if (activeRole.RoleID == _role.RoleID)
                        {
                            throw new InvalidOperationException(string.Format(
                                        @"The role ""{0}"" is currently associated to one or more active users; cannot delete an active role.", activeRole.Name));
                        }
                    }

                    #region Handle critical roles
                    // For each role the active check runs first, so an active critical role
                    // reports the active-role message.
                    if (isCheckingCriticalRole && CriticalRoles.Any(o => o == _role.RoleID))
                    {
                        throw new InvalidOperationException(string.Format(
                                @"The role ""{0}"" is critical to the application functionality and cannot be deleted.", _role.Name));
                    }
                    #endregion

                }
            }

            CSCRole.Instance().Delete(CAppManager.AppSettings, list);
            ClearCache();
        }
    }

    #endregion

    #region Role Handling

    public virtual CERoles UserFilteredRolesList(enColRole sortColumn, bool isSystemAdmin, CEUserRoles sessionUserRoles = null)
    {
        CERoles roles = CSCRole.Instance().GetByForeignKey(-1, null, sortColumn, true);

        // A null result becomes an empty list, so callers never get null.
        if (roles == null)
            roles = new CERoles();

        if (!isSystemAdmin)
        {
            // Users who are not system administrators never see the System Administrator role.
            roles.RemoveAll(o => o.RoleID == (int)CERole.USER_ROLE_SYSTEM_ADMINISTRATOR);
        }
        return roles;
    }

    /// <summary>
    /// Gets the filtered roles.
    /// 
    /// The RolesList holds the entire list of roles.
    /// </summary>
    /// <param name="roleIDs">The role I ds.</param>
    /// <returns></returns>
    public virtual object[] GetFilteredRoles(IEnumerable<int> roleIDs)
    {
        List<object> newRolesList = new List<object>();
        if (roleIDs != null && roleIDs.Any() && RolesList != null && RolesList.Any())
        {
            // Distinct keeps a repeated ID from adding its role twice. Output follows roleIDs
            // order, unknown IDs are skipped, and the result is an empty array rather than null.
            foreach (int roleID in roleIDs.Distinct())
            {
                foreach (CERole role in RolesList)
                {
                    if (role.RoleID == roleID)
                    {
                        newRolesList.Add(role);
                    }
                }
            }
        }

        return newRolesList.ToArray();
    }

    #endregion

    /// <summary>
    /// Determines whether to clear cache as the .ApplicationCache is static in the CCacheManager.
    /// </summary>
    public new static void ClearCache()
    {
        // Hides the base method rather than overriding it, so a call through a CCacheBase
        // reference does not clear KEY_ROLES_LIST.
        CCacheBase.ClearCache();
        CCacheBase.ClearCacheByKey(KEY_ROLES_LIST);
    }
}
