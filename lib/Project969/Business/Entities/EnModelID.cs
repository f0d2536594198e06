namespace Project969.Business.Entities
{
    /// <summary>
    /// Sort column of the model section lookups of ws969, which hold no model column: All = every section, in key order.
    /// </summary>
    public enum EnModelID
    {
        All
    }
}
