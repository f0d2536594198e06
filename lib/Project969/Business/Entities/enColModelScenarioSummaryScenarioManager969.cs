using System;

namespace Project969.Business.Entities
{
    /// <summary>
    /// Columns of the scenario manager's scenario summary (none so far).
    /// </summary>
    public enum enColModelScenarioSummaryScenarioManager969
    {

    }
}
