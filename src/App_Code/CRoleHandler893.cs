/*
 * Role handler that loads all roles once, attaches each role's permission types as its RoleDetail,
 * and caches the list under KEY_ROLES_LIST.
 */
using System;

using Welravia.Web.Base;

using Base.Business.Entities;
using Base.Business.BusinessRule.Validation;
using Base.Service.Client;

using Project893.Business.Entities;
using Project893.Service.Client;

[Serializable()]
public class CRoleHandler893 : CRoleHandler
{
	public CRoleHandler893() : base()
	{
	}

    public override CERoles RolesList
    {
        get
        {
            CERoles roles = CCacheBase.GetCacheItem(KEY_ROLES_LIST) as CERoles;
            if (roles == null)
            {
                roles = CSCRole.Instance().GetAll();
                if (roles == null)
                {
                    roles = new CERoles();
                }

                // Every role gets a RoleDetail assigned. A role with RoleID 0 gets an empty
                // collection instead of a service lookup, and the lookup passes 0 for its other
                // two keys.
                for (int i = 0; i < roles.Count; i++)
                {
                    CERole role = roles[i];

                    CERolePermissionType893s permissionTypes = new CERolePermissionType893s();
                    if (role.RoleID != 0)
                    {
                        permissionTypes = CSCRolePermissionType893.Instance().GetByForeignKey(
                            role.RoleID,
                            0,
                            0
                            );
                    }
                    
                    role.RoleDetail = permissionTypes;
                }               

                // An empty role list is cached as well, so a null service reply isn't fetched
                // again while the entry lasts.
                CCacheBase.SetCacheItem(KEY_ROLES_LIST, roles);
            }

            return roles;
        }
    }
}
