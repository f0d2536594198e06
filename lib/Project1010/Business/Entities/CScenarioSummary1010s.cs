using System;
using Base.Business.Entities;

namespace Project1010.Business.Entities
{
    /// <summary>
    /// List of CScenarioSummary1010.
    /// </summary>
    [Serializable]
    public class CScenarioSummary1010s : CEntityListBase<CScenarioSummary1010>
    {
    }
}
