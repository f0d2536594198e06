using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Base.Service.Client;
using Project895.Business.Entities;

namespace Project895.Business.Entities
{
    /// <summary>
    /// An end point a study reports.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEStudyEndPoint895
    {
        [DataMember]
        public int StudyEndPointID { get; set; }

        [DataMember]
        public int StudyID { get; set; }

        [DataMember]
        public int EndPointID { get; set; }

        [DataMember]
        public string Note { get; set; }
    }

    /// <summary>
    /// List of CEStudyEndPoint895.
    /// </summary>
    [Serializable]
    public class CEStudyEndPoint895s : CEntityListBase<CEStudyEndPoint895>
    {
    }

    /// <summary>
    /// Columns of CEStudyEndPoint895, for sorting and filtering.
    /// </summary>
    public enum enColStudyEndPoint895
    {
        None,
        StudyEndPointID,
        StudyID,
        EndPointID,
        Note
    }
}

namespace Project895.Service.Client
{
    /// <summary>
    /// Client of the "StudyEndPoint895" table.
    /// </summary>
    public class CSCStudyEndPoint895 : CSCChildBase895<CSCStudyEndPoint895, CEStudyEndPoint895, CEStudyEndPoint895s, enColStudyEndPoint895>
    {
    }
}
