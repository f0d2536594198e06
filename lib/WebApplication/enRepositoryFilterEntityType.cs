namespace WebApplication
{
    /// <summary>
    /// The entity a repository filter group lists (RepositoryFilterGroupItemList).
    /// </summary>
    public enum enRepositoryFilterEntityType
    {
        Platform = 1,
        ComponentLibrary = 2
    }
}
