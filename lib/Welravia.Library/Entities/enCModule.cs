namespace Welravia.Library.Entities
{
    /// <summary>
    /// Modules that a module redirect (CModuleRedirectParam.ModuleID) names.
    /// </summary>
    public static class enCModule
    {
        /// <summary>The user profile (user edit) module.</summary>
        public const int UserProfile = enCModuleID.UserEdit;
    }
}
