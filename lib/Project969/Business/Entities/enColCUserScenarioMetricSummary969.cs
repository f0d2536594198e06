using System;

namespace Project969.Business.Entities
{
    /// <summary>
    /// Columns of the user scenario metric summary (none so far).
    /// </summary>
    public enum enColCUserScenarioMetricSummary969
    {

    }
}
