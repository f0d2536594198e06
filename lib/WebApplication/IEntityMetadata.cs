namespace WebApplication
{
    /// <summary>
    /// An entity that names its own type for the front end (the TypeName of its script prototype).
    /// </summary>
    public interface IEntityMetadata
    {
        /// <summary>The type name the front end knows the entity by.</summary>
        string TypeName { get; }
    }
}
