namespace Project947.Business.Entities
{
    /// <summary>
    /// Constants of project 947.
    /// </summary>
    public static class CConstants947
    {
        /// <summary>
        /// Keys of the 947 roles (Role rows; Administrator is the platform's own).
        /// </summary>
        public enum enColRole947
        {
            eRoleAdministrator = 3,
            eRolePlatformAdministrator = 5,
            eRoleSubsidiaryContact = 6,
            eRoleAuditor = 7,
            eRoleRaiser = 8
        }
    }
}
