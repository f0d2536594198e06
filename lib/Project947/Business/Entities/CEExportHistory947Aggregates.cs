using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;

namespace Project947.Business.Entities
{
    /// <summary>
    /// List of CEExportHistory947Aggregate.
    /// </summary>
    [Serializable]
    public class CEExportHistory947Aggregates : CEntityListBase<CEExportHistory947Aggregate>
    {
    }
}
