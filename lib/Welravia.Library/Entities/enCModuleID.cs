namespace Welravia.Library.Entities
{
    /// <summary>
    /// Module IDs that a module redirect (CModuleRedirectParam.ModuleID, an int) names.
    /// </summary>
    public static class enCModuleID
    {
        /// <summary>The user edit module.</summary>
        public const int UserEdit = 1002;
    }
}
