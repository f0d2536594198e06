namespace Project1024
{
    /// <summary>
    /// Share types (ShareTypeID) the 1024 offline client gives new scenarios: a scenario the user keeps for itself.
    /// </summary>
    public enum enumModelScenarioShareType
    {
        BookmarkedSystemScenario = 1
    }
}
