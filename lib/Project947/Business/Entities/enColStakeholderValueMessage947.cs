namespace Project947.Business.Entities
{
    /// <summary>
    /// Columns of the StakeholderValueMessage947 rows.
    /// </summary>
    public enum enColStakeholderValueMessage947
    {
        None,
        StakeholderID,
        ValueMessageID
    }
}
