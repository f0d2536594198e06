using System;
using Base.Business.Entities;

namespace Project1010.Business.Entities
{
    /// <summary>
    /// List of CModelScenario1010.
    /// </summary>
    [Serializable]
    public class CModelScenario1010s : CEntityListBase<CModelScenario1010>
    {
    }
}
