namespace WebApplication
{
    /// <summary>
    /// How the offline front end archives an entity.
    /// </summary>
    public enum enCOfflineArchiveMode
    {
        None = 0,
        Full = 1,
        Partial = 2
    }
}
