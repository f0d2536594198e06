namespace Project947.Business.Entities
{
    /// <summary>
    /// Columns of the PlatformDefaultRequestRole947 rows.
    /// </summary>
    public enum enColPlatformDefaultRequestRole947
    {
        None,
        PlatformDefaultRequestRoleID,
        PlatformID,
        RoleID
    }
}
