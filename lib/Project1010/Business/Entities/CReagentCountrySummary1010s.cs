using System;
using Base.Business.Entities;

namespace Project1010.Business.Entities
{
    /// <summary>
    /// List of CReagentCountrySummary1010.
    /// </summary>
    [Serializable]
    public class CReagentCountrySummary1010s : CEntityListBase<CReagentCountrySummary1010>
    {
    }
}
