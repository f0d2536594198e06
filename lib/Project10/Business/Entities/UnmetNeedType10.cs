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
    /// Unmet need type of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEUnmetNeedType10
    {
        [DataMember]
        public int UnmetNeedTypeID { get; set; }
    }

    /// <summary>
    /// List of CEUnmetNeedType10.
    /// </summary>
    [Serializable]
    public class CEUnmetNeedType10s : CEntityListBase<CEUnmetNeedType10>
    {
    }

    /// <summary>
    /// Columns of CEUnmetNeedType10, for sorting and filtering.
    /// </summary>
    public enum enColUnmetNeedType10
    {
        None,
        UnmetNeedTypeID
    }
}
