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
    /// Article topic of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEArticleTopic10
    {
        [DataMember]
        public int ArticleTopicID { get; set; }
    }

    /// <summary>
    /// List of CEArticleTopic10.
    /// </summary>
    [Serializable]
    public class CEArticleTopic10s : CEntityListBase<CEArticleTopic10>
    {
    }

    /// <summary>
    /// Columns of CEArticleTopic10, for sorting and filtering.
    /// </summary>
    public enum enColArticleTopic10
    {
        None,
        ArticleTopicID
    }
}
