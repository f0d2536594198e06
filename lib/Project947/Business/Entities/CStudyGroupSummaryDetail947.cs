using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;

namespace Project947.Business.Entities
{
    /// <summary>
    /// A study in a study group, with its publication year.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CStudyGroupSummaryDetail947 : WebApplication.CStudyGroupSummaryDetailBase
    {
        [DataMember]
        public int StudyID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string PublicationDateStr { get; set; }
    }
}
