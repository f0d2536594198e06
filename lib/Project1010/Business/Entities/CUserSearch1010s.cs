using System;
using Base.Business.Entities;

namespace Project1010.Business.Entities
{
    /// <summary>
    /// List of CUserSearch1010.
    /// </summary>
    [Serializable]
    public class CUserSearch1010s : CEntityListBase<CUserSearch1010>
    {
    }
}
