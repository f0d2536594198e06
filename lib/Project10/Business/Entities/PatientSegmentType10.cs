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
    /// Patient segment type of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEPatientSegmentType10
    {
        [DataMember]
        public int PatientSegmentTypeID { get; set; }
    }

    /// <summary>
    /// List of CEPatientSegmentType10.
    /// </summary>
    [Serializable]
    public class CEPatientSegmentType10s : CEntityListBase<CEPatientSegmentType10>
    {
    }

    /// <summary>
    /// Columns of CEPatientSegmentType10, for sorting and filtering.
    /// </summary>
    public enum enColPatientSegmentType10
    {
        None,
        PatientSegmentTypeID
    }
}
