using System;
using Base.Business.Entities;

namespace Project1024.Business.Entities
{
    /// <summary>
    /// List of CModelScenario1024.
    /// </summary>
    [Serializable]
    public class CModelScenario1024s : CEntityListBase<CModelScenario1024>
    {
    }
}
