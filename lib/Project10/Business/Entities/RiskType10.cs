using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Base.Service.Client;
using Project10.Business.Entities;

namespace Project10.Business.Entities
{
    /// <summary>
    /// Risk type of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CERiskType10
    {
        [DataMember]
        public int RiskTypeID { get; set; }
    }

    /// <summary>
    /// List of CERiskType10.
    /// </summary>
    [Serializable]
    public class CERiskType10s : CEntityListBase<CERiskType10>
    {
    }

    /// <summary>
    /// Columns of CERiskType10, for sorting and filtering.
    /// </summary>
    public enum enColRiskType10
    {
        None,
        RiskTypeID
    }
}

namespace Project10.Service.Client
{
    /// <summary>
    /// Client of the "RiskType10" table.
    /// </summary>
    public class CSCRiskType10 : CSCBase<CSCRiskType10, CERiskType10, CERiskType10s, enColRiskType10>
    {
    }
}
