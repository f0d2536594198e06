namespace Base.Business.Entities
{
    /// <summary>
    /// Positions shared by the column enums (enColX) of the entities: the key (ID) column comes first after None.
    /// </summary>
    public enum TypeOfEntity
    {
        ID = 1
    }
}
