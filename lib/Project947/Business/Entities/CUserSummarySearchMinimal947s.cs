using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;

namespace Project947.Business.Entities
{
    /// <summary>
    /// List of CUserSummarySearchMinimal947.
    /// </summary>
    [Serializable]
    public class CUserSummarySearchMinimal947s : CEntityListBase<CUserSummarySearchMinimal947>
    {
    }
}
