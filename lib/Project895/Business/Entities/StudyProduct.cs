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
    /// A product a study reports results for.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEStudyProduct895
    {
        [DataMember]
        public int StudyProductID { get; set; }

        [DataMember]
        public int StudyID { get; set; }

        [DataMember]
        public int ProductID { get; set; }

        [DataMember]
        public string Note { get; set; }

        [DataMember]
        public CEStudyProductResult895[] StudyProductResults { get; set; }
    }

    /// <summary>
    /// List of CEStudyProduct895.
    /// </summary>
    [Serializable]
    public class CEStudyProduct895s : CEntityListBase<CEStudyProduct895>
    {
    }

    /// <summary>
    /// Columns of CEStudyProduct895, for sorting and filtering.
    /// </summary>
    public enum enColStudyProduct895
    {
        None,
        StudyProductID,
        StudyID,
        ProductID,
        Note
    }

    /// <summary>
    /// Extra (computed) columns of CEStudyProduct895 lists.
    /// </summary>
    public enum enColStudyProduct895Ext
    {

    }
}

namespace Project895.Service.Client
{
    /// <summary>
    /// Client of the "StudyProduct895" table.
    /// </summary>
    public class CSCStudyProduct895 : CSCChildBase895<CSCStudyProduct895, CEStudyProduct895, CEStudyProduct895s, enColStudyProduct895>
    {
        /// <summary>The row with this key, or null.</summary>
        public CEStudyProduct895 GetByPrimaryKey(int StudyProductID)
        {
            return GetByPrimaryKeyBase(StudyProductID, false);
        }
    }
}
