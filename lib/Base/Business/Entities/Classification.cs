using System;
using System.Runtime.Serialization;
using Base.Business.Entities;

namespace Base.Business.Entities
{
    /// <summary>
    /// Classification (franchise).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEClassification
    {
        [DataMember]
        public int ClassificationID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string DisplayName { get; set; }

        [DataMember]
        public string OptionJSON { get; set; }
    }

    /// <summary>
    /// List of CEClassification.
    /// </summary>
    [Serializable]
    public class CEClassifications : CEntityListBase<CEClassification>
    {
    }

    /// <summary>
    /// Columns of CEClassification.
    /// </summary>
    public enum enColClassification
    {
        None,
        ClassificationID,
        Name,
        DisplayName,
        OptionJSON,
        CaseInsensitiveNameASC,
        Classification,
        OptionFilter
    }
}

namespace Base.Service.Client
{
    /// <summary>
    /// Client of the "Classification" table.
    /// </summary>
    public class CSCClassification : CSCBase<CSCClassification, CEClassification, CEClassifications, enColClassification>
    {
        /// <summary>The rows that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEClassifications GetByForeignKey(enColClassification SortColumn = enColClassification.CaseInsensitiveNameASC, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum);
        }
    }
}
