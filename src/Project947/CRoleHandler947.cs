/*
 * Supplies project-specific role ordering on top of the base role handler. A fixed table gives
 * each of five project roles a rank from 10 to 50. The ranking property holds that table lazily,
 * and the filtered role list repeats the same table to sort whatever roles the base handler
 * returns.
 */
using Base.Business.Entities;
using System.Collections.Generic;
using System.Linq;

using Project947.Service.Client;
using Project947.Business.Entities;
using static Project947.Business.Entities.CConstants947;
using Welravia.Library.Utils;

namespace Project947
{
    public class CRoleHandler947 : CRoleHandler
    {
        public CRoleHandler947() : base()
        {

        }

        /// <summary>
        /// Especialize this method to computer role rankings
        /// Subsidiary Contact = role4
        /// Auditor=          role2
        /// Raiser =          role3
        /// Project Admin =   role5
        /// Global Admin =    role1
        /// </summary>
        public override Dictionary<int, int> RoleRankings 
        {
            get
            {
                // Built on first read and reused afterwards, so the five entries are added only
                // while the field is still null and later reads return the same dictionary.
                if (m_roleRankings == null)
                {
                    m_roleRankings = new Dictionary<int, int>();
                    m_roleRankings.Add((int)enColRole947.eRoleSubsidiaryContact, 10);
                    m_roleRankings.Add((int)enColRole947.eRoleAuditor, 20);
                    m_roleRankings.Add((int)enColRole947.eRoleRaiser, 30);
                    m_roleRankings.Add((int)enColRole947.eRolePlatformAdministrator, 40);
                    m_roleRankings.Add((int)enColRole947.eRoleAdministrator, 50);
                }
                return m_roleRankings;
            }
            protected set
            {
                base.RoleRankings = value;
            }
        }


        public override CERoles UserFilteredRolesList(enColRole sortColumn, bool isSystemAdmin, CEUserRoles sessionUserRoles = null) 
        {
            CERoles returnRoles = base.UserFilteredRolesList(sortColumn, isSystemAdmin, sessionUserRoles);

            CERoles sortedRoles = new CERoles();
            Dictionary<int, int> _sortOrder = new Dictionary<int,  int>();
            _sortOrder.Add((int)enColRole947.eRoleSubsidiaryContact, 10);
            _sortOrder.Add((int)enColRole947.eRoleAuditor, 20);
            _sortOrder.Add((int)enColRole947.eRoleRaiser, 30);
            _sortOrder.Add((int)enColRole947.eRolePlatformAdministrator, 40);
            _sortOrder.Add((int)enColRole947.eRoleAdministrator, 50);
            
            // Roles missing from the table sort with int.MaxValue, after every ranked role, and
            // ties (including all unranked roles) fall back to Name. For example, Raiser (30)
            // lists before Administrator (50), and an unranked role lists last.
            sortedRoles.AddRange(returnRoles.OrderBy(
                o => _sortOrder.ContainsKey(o.RoleID) ? _sortOrder[o.RoleID] : int.MaxValue)
                .ThenBy(o2=> o2.Name));
            return sortedRoles;
        }
    }
}
