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
    /// Article patient population of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEArticlePatientPopulation10
    {
        [DataMember]
        public int ArticlePatientPopulationID { get; set; }
    }

    /// <summary>
    /// List of CEArticlePatientPopulation10.
    /// </summary>
    [Serializable]
    public class CEArticlePatientPopulation10s : CEntityListBase<CEArticlePatientPopulation10>
    {
    }

    /// <summary>
    /// Columns of CEArticlePatientPopulation10, for sorting and filtering.
    /// </summary>
    public enum enColArticlePatientPopulation10
    {
        None,
        ArticlePatientPopulationID
    }
}
