namespace Project947.Business.Entities
{
    /// <summary>
    /// Kinds of subsection statistics.
    /// </summary>
    public enum enCESubsectionStatsType947
    {
        None = 0,
        View = 1,
        Export = 2
    }
}
