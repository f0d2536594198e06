namespace Welravia.Library.Entities
{
    /// <summary>
    /// Module views that a module redirect (CModuleRedirectParam.ModuleViewType) names.
    /// </summary>
    public static class enCModuleView
    {
        /// <summary>The user edit view.</summary>
        public const int UserEdit = enCModuleViewType.Update;
    }
}
