using System;
using Base.Business.Entities;

namespace Project1010.Business.Entities
{
    /// <summary>
    /// List of CUserItem1010.
    /// </summary>
    [Serializable]
    public class CUserItem1010s : CEntityListBase<CUserItem1010>
    {
    }
}
