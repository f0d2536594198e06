namespace Welravia.Library.Entities
{
    /// <summary>
    /// View types that a module redirect (CModuleRedirectParam.ModuleViewType, an int) names.
    /// </summary>
    public static class enCModuleViewType
    {
        /// <summary>The edit (update) view of a module.</summary>
        public const int Update = 2;
        /// <summary>The user edit view, opened from the user settings.</summary>
        public const int UserEdit_cog = Update;
    }
}
