namespace Module.Business.Entities
{
    /// <summary>
    /// Base of the module entities; holds the role ids that web methods restrict to.
    /// </summary>
    public abstract class CBaseEntity
    {
        /// <summary>Role ids of authenticated users (the system administrator role is -1000).</summary>
        public enum ENTITY_AUTHENTICATED_ROLE_ID
        {
            SUPER_ADMIN = -1000,
            ADMIN = 1
        }
    }
}
