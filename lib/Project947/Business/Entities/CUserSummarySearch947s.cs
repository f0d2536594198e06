using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;

namespace Project947.Business.Entities
{
    /// <summary>
    /// List of CUserSummarySearch947.
    /// </summary>
    [Serializable]
    public class CUserSummarySearch947s : CEntityListBase<CUserSummarySearch947>
    {
    }
}
