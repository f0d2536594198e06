using System;
using System.Runtime.Serialization;
using Base.Business.Entities;

namespace Base.Business.Entities
{
    /// <summary>
    /// Platform of a classification.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEClassificationPlatform
    {
        [DataMember]
        public int ID { get; set; }

        [DataMember]
        public int ClassificationID { get; set; }

        [DataMember]
        public int PlatformID { get; set; }

        [DataMember]
        public string PlatformLabelName { get; set; }
    }

    /// <summary>
    /// List of CEClassificationPlatform.
    /// </summary>
    [Serializable]
    public class CEClassificationPlatforms : CEntityListBase<CEClassificationPlatform>
    {
    }

    /// <summary>
    /// Columns of CEClassificationPlatform.
    /// </summary>
    public enum enColClassificationPlatform
    {
        None,
        ID,
        ClassificationID,
        PlatformID,
        PlatformLabelName,
        ClassificationIDASC_PlatformIDASC,
        _Unexpected
    }
}

namespace Base.Service.Client
{
    /// <summary>
    /// Client of the "ClassificationPlatform" table.
    /// </summary>
    public class CSCClassificationPlatform : CSCBase<CSCClassificationPlatform, CEClassificationPlatform, CEClassificationPlatforms, enColClassificationPlatform>
    {
        /// <summary>The row with this key, or null.</summary>
        public CEClassificationPlatform GetByPrimaryKey(int ID, bool DeepLoad = false)
        {
            return GetByPrimaryKeyBase(ID, DeepLoad);
        }

        /// <summary>The rows that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEClassificationPlatforms GetByForeignKey(int ClassificationID = 0, int PlatformID = 0, enColClassificationPlatform SortColumn = enColClassificationPlatform.ClassificationIDASC_PlatformIDASC, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "ClassificationID", ClassificationID, "PlatformID", PlatformID);
        }
    }
}
