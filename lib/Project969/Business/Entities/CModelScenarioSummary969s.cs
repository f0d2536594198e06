using System;
using Base.Business.Entities;

namespace Project969.Business.Entities
{
    /// <summary>
    /// A list of scenario summaries.
    /// </summary>
    [Serializable]
    public class CModelScenarioSummary969s : CEntityListBase<CModelScenarioSummary969>
    {
    }
}
