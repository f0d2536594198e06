using System;
using Base.Business.Entities;

namespace Project969.Business.Entities
{
    /// <summary>
    /// A list of scenario property summaries.
    /// </summary>
    [Serializable]
    public class CModelScenarioPropertyDetailSummary969s : CEntityListBase<CModelScenarioPropertyDetailSummary969>
    {
    }
}
