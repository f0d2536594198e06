namespace Project948.Business.Entities
{
    /// <summary>
    /// How a display-order search compares: items below (LT) or above (GT) the given display order.
    /// </summary>
    public enum enCASearchDisplayOrder948
    {
        LT = 1,
        GT = 2
    }
}
