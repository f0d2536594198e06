namespace Project947.Business.Entities
{
    /// <summary>
    /// Keys of the stakeholder types.
    /// </summary>
    public enum enCEStakeholderType947
    {
        None = 0
    }
}
