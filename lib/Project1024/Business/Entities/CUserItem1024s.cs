using System;
using Base.Business.Entities;

namespace Project1024.Business.Entities
{
    /// <summary>
    /// List of CUserItem1024.
    /// </summary>
    [Serializable]
    public class CUserItem1024s : CEntityListBase<CUserItem1024>
    {
    }
}
