namespace Project947.Business.Entities
{
    /// <summary>
    /// Columns of the StakeholderMarketAccessTool947 rows.
    /// </summary>
    public enum enColStakeholderMarketAccessTool947
    {
        None,
        StakeholderID,
        MarketAccessToolID
    }
}
