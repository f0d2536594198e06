namespace Project932.Business.Entities
{
    /// <summary>
    /// An entity a data import fills from rows of a year.
    /// </summary>
    public interface IDataImport
    {
        /// <summary>The latest year the import took values from.</summary>
        short? ImportTempYear { get; set; }

        /// <summary>True when the import creates the entity (it is not stored yet).</summary>
        bool IsAddNew();
    }
}
