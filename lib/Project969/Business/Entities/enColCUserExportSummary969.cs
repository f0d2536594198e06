using System;

namespace Project969.Business.Entities
{
    /// <summary>
    /// Columns of the user export summary (none so far).
    /// </summary>
    public enum enColCUserExportSummary969
    {

    }
}
