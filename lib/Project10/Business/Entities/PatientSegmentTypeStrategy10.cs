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
    /// Patient segment type strategy of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEPatientSegmentTypeStrategy10
    {
        [DataMember]
        public int PatientSegmentTypeStrategyID { get; set; }
    }

    /// <summary>
    /// List of CEPatientSegmentTypeStrategy10.
    /// </summary>
    [Serializable]
    public class CEPatientSegmentTypeStrategy10s : CEntityListBase<CEPatientSegmentTypeStrategy10>
    {
    }

    /// <summary>
    /// Columns of CEPatientSegmentTypeStrategy10, for sorting and filtering.
    /// </summary>
    public enum enColPatientSegmentTypeStrategy10
    {
        None,
        PatientSegmentTypeStrategyID
    }
}

namespace Project10.Service.Client
{
    /// <summary>
    /// Client of the "PatientSegmentTypeStrategy10" table.
    /// </summary>
    public class CSCPatientSegmentTypeStrategy10 : CSCBase<CSCPatientSegmentTypeStrategy10, CEPatientSegmentTypeStrategy10, CEPatientSegmentTypeStrategy10s, enColPatientSegmentTypeStrategy10>
    {
    }
}
