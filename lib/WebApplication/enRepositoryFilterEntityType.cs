namespace WebApplication
{
    /// <summary>
    /// The entity a repository filter group lists (RepositoryFilterGroupItemList): the EntityTypeID of its group in RepositoryFilterGroups.
    /// </summary>
    public enum enRepositoryFilterEntityType
    {
        Platform = -2,
        ComponentLibrary = -4
    }
}
