namespace Project947.Business.Entities
{
    /// <summary>
    /// Keys of the category badges.
    /// </summary>
    public enum enCECategoryBadge947
    {
        None = 0
    }
}
