using System;
using Base.Business.Entities;

namespace Project1010.Business.Entities
{
    /// <summary>
    /// List of CUserSummary1010.
    /// </summary>
    [Serializable]
    public class CUserSummary1010s : CEntityListBase<CUserSummary1010>
    {
    }
}
