namespace WebApplication
{
    /// <summary>
    /// Prefixes of application cache keys, for clearing a family of cached items at once.
    /// </summary>
    public static class enAppCacheItemKeyPrefix
    {
        /// <summary>Cached classification platform role permissions (keys "CLASS_PLATFORM_ROLE_...").</summary>
        public const string CLASS_PLATFORM_ROLE = "CLASS_PLATFORM_ROLE_";
    }
}
