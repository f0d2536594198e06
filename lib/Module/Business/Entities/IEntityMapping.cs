namespace Module.Business.Entities
{
    /// <summary>
    /// An entity that can be mapped onto another row of its table (e.g. the row that replaces it when it is deleted).
    /// </summary>
    public interface IEntityMapping
    {
        /// <summary>ID of the row this entity is mapped to.</summary>
        int MappedID { get; set; }
    }
}
