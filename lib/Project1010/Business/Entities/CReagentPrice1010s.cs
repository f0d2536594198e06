using System;
using Base.Business.Entities;

namespace Project1010.Business.Entities
{
    /// <summary>
    /// List of CReagentPrice1010 (a price list).
    /// </summary>
    [Serializable]
    public class CReagentPrice1010s : CEntityListBase<CReagentPrice1010>
    {
    }
}
