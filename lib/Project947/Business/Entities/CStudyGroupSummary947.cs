using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;

namespace Project947.Business.Entities
{
    /// <summary>
    /// A study group: an evidence milestone progress and its number of studies.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CStudyGroupSummary947 : WebApplication.CStudyGroupSummaryBase
    {
        [DataMember]
        public int GroupID { get; set; }

        [DataMember]
        public string GroupName { get; set; }

        [DataMember]
        public int NumItems { get; set; }
    }
}
