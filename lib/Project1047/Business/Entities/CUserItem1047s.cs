using System;
using Base.Business.Entities;

namespace Project1047.Business.Entities
{
    /// <summary>
    /// List of CUserItem1047.
    /// </summary>
    [Serializable]
    public class CUserItem1047s : CEntityListBase<CUserItem1047>
    {
    }
}
