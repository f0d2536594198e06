namespace WebApplication
{
    /// <summary>
    /// A list of entities as the services hand it out: the items, the total before paging and the cache key.
    /// </summary>
    public interface IEntityList
    {
        /// <summary>The items.</summary>
        object List { get; }

        /// <summary>Total rows that match the filter, before paging.</summary>
        int NumItems { get; set; }

        /// <summary>Key that changes when the list's data changes.</summary>
        string ModificationKey { get; set; }

        /// <summary>True when the list came from a cache.</summary>
        bool IsCache { get; set; }
    }
}
