using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;

namespace Project947.Business.Entities
{
    /// <summary>
    /// List of CELoginAccessHistory947Aggregate.
    /// </summary>
    [Serializable]
    public class CELoginAccessHistory947Aggregates : CEntityListBase<CELoginAccessHistory947Aggregate>
    {
    }
}
