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
    /// Article treatment of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEArticleTreatment10
    {
        [DataMember]
        public int ArticleTreatmentID { get; set; }
    }

    /// <summary>
    /// List of CEArticleTreatment10.
    /// </summary>
    [Serializable]
    public class CEArticleTreatment10s : CEntityListBase<CEArticleTreatment10>
    {
    }

    /// <summary>
    /// Columns of CEArticleTreatment10, for sorting and filtering.
    /// </summary>
    public enum enColArticleTreatment10
    {
        None,
        ArticleTreatmentID
    }
}
