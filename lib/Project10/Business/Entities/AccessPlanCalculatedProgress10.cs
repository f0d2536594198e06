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
    /// Access plan calculated progress of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEAccessPlanCalculatedProgress10
    {
        [DataMember]
        public int AccessPlanCalculatedProgressID { get; set; }
    }

    /// <summary>
    /// List of CEAccessPlanCalculatedProgress10.
    /// </summary>
    [Serializable]
    public class CEAccessPlanCalculatedProgress10s : CEntityListBase<CEAccessPlanCalculatedProgress10>
    {
    }

    /// <summary>
    /// Columns of CEAccessPlanCalculatedProgress10, for sorting and filtering.
    /// </summary>
    public enum enColAccessPlanCalculatedProgress10
    {
        None,
        AccessPlanCalculatedProgressID
    }
}
