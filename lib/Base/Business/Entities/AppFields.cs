namespace Base.Business.Entities
{
    /// <summary>
    /// Fields of an application list that a sort can fall back on.
    /// </summary>
    public enum CEAppFields
    {
        title = 1,
        Date_Last_Modified = 2
    }
}
