namespace Base.Business.Entities
{
    /// <summary>
    /// Column values common to every enColx enum: DEFAULT (0) is the first member, the default sort column.
    /// </summary>
    public enum ColumnValue
    {
        DEFAULT = 0
    }
}
