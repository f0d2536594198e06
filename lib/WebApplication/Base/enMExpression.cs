namespace WebApplication.Base
{
    /// <summary>
    /// The ordering of a sort expression.
    /// </summary>
    public enum enMExpression
    {
        Ascending = 1
    }
}
