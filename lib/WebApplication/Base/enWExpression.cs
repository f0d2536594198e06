namespace WebApplication.Base
{
    /// <summary>
    /// The comparison of a where-expression filter (column value compared with a given value).
    /// </summary>
    public enum enWExpression
    {
        GreaterThan = 1,
        LessThan = 2
    }
}
