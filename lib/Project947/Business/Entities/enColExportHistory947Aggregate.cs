namespace Project947.Business.Entities
{
    /// <summary>
    /// Columns of CEExportHistory947Aggregate.
    /// </summary>
    public enum enColExportHistory947Aggregate
    {
        None,
        UserID,
        Email,
        ExportNum,
        LastExport
    }
}
