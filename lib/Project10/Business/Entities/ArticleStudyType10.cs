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
    /// Article study type of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEArticleStudyType10
    {
        [DataMember]
        public int ArticleStudyTypeID { get; set; }
    }

    /// <summary>
    /// List of CEArticleStudyType10.
    /// </summary>
    [Serializable]
    public class CEArticleStudyType10s : CEntityListBase<CEArticleStudyType10>
    {
    }

    /// <summary>
    /// Columns of CEArticleStudyType10, for sorting and filtering.
    /// </summary>
    public enum enColArticleStudyType10
    {
        None,
        ArticleStudyTypeID
    }
}
