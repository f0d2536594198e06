namespace WebApplication
{
    /// <summary>
    /// An entity that the offline front end may archive. Each member names properties of the entity: a property
    /// name, an enum value, a Type, or an array of these.
    /// </summary>
    public interface IEntityArchivable
    {
        /// <summary>The property (or properties) that key an archived item; null when the entity cannot be archived.</summary>
        object EntityPropertyPrimaryKey { get; }

        /// <summary>The property that names an archived item.</summary>
        object EntityPropertyName { get; }

        /// <summary>The properties kept when only part of the item is archived; null to archive the whole item.</summary>
        object EntityPartialModePropertyList { get; }
    }
}
