using System;
using Base.Business.Entities;

namespace Project974.Business.Entities
{
    /// <summary>
    /// Roles of project 974 (keys of the Role rows): a rep is the project's general user.
    /// </summary>
    public enum enRoleID
    {
        SystemAdministrator = (int)enCERole.SystemAdministrator,
        Rep = (int)enCERole.User,
        Administrator = (int)enCERole.Administrator
    }
}
