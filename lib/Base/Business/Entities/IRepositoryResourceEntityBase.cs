namespace Base.Business.Entities
{
    /// <summary>
    /// An entity that links a repository resource (document) to its owner, as exports list it.
    /// </summary>
    public interface IRepositoryResourceEntityBase
    {
        /// <summary>Key of the linked repository resource.</summary>
        int ResourceID { get; }

        /// <summary>Name of the linked repository resource.</summary>
        string ResourceIDName { get; }

        /// <summary>Display name of the resource's file.</summary>
        string RepositoryResourceFileDisplayName { get; }
    }
}
