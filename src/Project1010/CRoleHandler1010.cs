/*
 * Filters and orders the role list using a fixed rank table. UserFilteredRolesList takes the base
 * class's list. For users who are not system admins, it finds the highest rank among the session
 * user's roles and drops every ranked role above it, while roles missing from the table stay. When
 * sorting by SortIndex, roles go from highest rank to lowest.
 */
using Base.Business.Entities;
using Base.Service.Client;
using System.Collections.Generic;
using System.Linq;

namespace Project1010
{
    public class CRoleHandler1010 : CRoleHandler
    {
        public override Dictionary<int, int> RoleRankings
        {
            get
            {
                // Built on first read and cached in m_roleRankings. A higher value means a more
                // powerful role, and the filter compares these ranks, not role IDs.
                if (m_roleRankings == null)
                {
                    m_roleRankings = new Dictionary<int, int>();
                    m_roleRankings.Add(3, 10);   //Regional - Client User
                    m_roleRankings.Add(2, 20);   //Regional - Global User
                    m_roleRankings.Add(5, 30);   //Regional - Regional Administrator
                    m_roleRankings.Add(1, 40);   //Head Office - Administrator -- System Admin, but not "IsSystemAdmin" check
                    m_roleRankings.Add(-1000, 50);   //Head Office - System Admin -- Checked
                }
                return m_roleRankings;
            }
            protected set { m_roleRankings = value; }
        }

        public override CERoles UserFilteredRolesList(enColRole sortColumn, bool isSystemAdmin, CEUserRoles sessionUserRoles = null)
        {
            CERoles re = base.UserFilteredRolesList(sortColumn, isSystemAdmin, sessionUserRoles);
            if (!isSystemAdmin)
            {
                // Stays int.MinValue when the user holds no ranked role, so every ranked role is
                // then removed.
                int _userRoleRanking = int.MinValue;

                // Roles are loaded for the authenticated user only when the caller passed none and
                // a user ID is set; otherwise an empty list is used.
                if (sessionUserRoles == null && CAppManager.ProjectHandler.AuthUserID != 0)
                    sessionUserRoles = CSCUserRole.Instance().GetByForeignKey(CAppManager.ProjectHandler.AuthUserID, 0, 0);
                if (sessionUserRoles == null)
                    sessionUserRoles = new CEUserRoles();
                if (sessionUserRoles.Any())
                {
                    bool firstUserRoleFound = false;
                    int roleRanking;
                    // Keeps the highest rank among the user's roles; roles 3 and 5 give ranks 10
                    // and 30, so the result is 30.
                    foreach (CEUserRole sessionUserRole in sessionUserRoles)
                        if (RoleRankings.ContainsKey(sessionUserRole.RoleID))
                        {
                            roleRanking = RoleRankings[sessionUserRole.RoleID];
                            if (firstUserRoleFound && _userRoleRanking < roleRanking)
                                _userRoleRanking = roleRanking;
                            else if (!firstUserRoleFound)
                            {
                                _userRoleRanking = roleRanking;
                                firstUserRoleFound = true;
                            }
                        }
                    if (!firstUserRoleFound)
                        _userRoleRanking = int.MinValue;
                }

                // With rank 30, roles 1 (40) and -1000 (50) are removed, while roles 3, 2 and any
                // unranked role stay.
                re.RemoveAll(o=>RoleRankings.ContainsKey(o.RoleID) && RoleRankings[o.RoleID] > _userRoleRanking);
            }

            if (sortColumn == enColRole.SortIndex)
                re.Sort((v1, v2) =>
                {
                    int v1Ranking = int.MinValue, v2Ranking = int.MinValue;
                    if (RoleRankings.ContainsKey(v1.RoleID))
                        v1Ranking = RoleRankings[v1.RoleID];
                    if (RoleRankings.ContainsKey(v2.RoleID))
                        v2Ranking = RoleRankings[v2.RoleID];
                    // Comparing v2 to v1 gives descending order, and unranked roles take
                    // int.MinValue so they sort last.
                    return v2Ranking.CompareTo(v1Ranking);
                });
            return re;
        }
    }
}
