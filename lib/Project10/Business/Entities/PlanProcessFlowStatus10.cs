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
    /// Plan process flow status of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEPlanProcessFlowStatus10
    {
        [DataMember]
        public int PlanProcessFlowStatusID { get; set; }
    }

    /// <summary>
    /// List of CEPlanProcessFlowStatus10.
    /// </summary>
    [Serializable]
    public class CEPlanProcessFlowStatus10s : CEntityListBase<CEPlanProcessFlowStatus10>
    {
    }

    /// <summary>
    /// Columns of CEPlanProcessFlowStatus10, for sorting and filtering.
    /// </summary>
    public enum enColPlanProcessFlowStatus10
    {
        None,
        PlanProcessFlowStatusID
    }
}
