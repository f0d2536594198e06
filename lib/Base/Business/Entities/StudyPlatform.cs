using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;

namespace Base.Business.Entities
{
    /// <summary>
    /// A platform a study belongs to.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEStudyPlatform
    {
        [DataMember]
        public int StudyPlatformID { get; set; }

        [DataMember]
        public int StudyID { get; set; }

        [DataMember]
        public int PlatformID { get; set; }

        /// <summary>The platform's label (its proper name).</summary>
        [DataMember]
        public string PlatformLabelName { get; set; }
    }

    /// <summary>
    /// List of CEStudyPlatform.
    /// </summary>
    [Serializable]
    public class CEStudyPlatforms : CEntityListBase<CEStudyPlatform>
    {
    }

    /// <summary>
    /// Columns of CEStudyPlatform, for sorting and filtering.
    /// </summary>
    public enum enColStudyPlatform
    {
        _All,
        StudyPlatformID,
        StudyID,
        PlatformID
    }
}

namespace Base.Service.Client
{
    /// <summary>
    /// Client of the "StudyPlatform" table.
    /// </summary>
    public class CSCStudyPlatform : CSCBase<CSCStudyPlatform, CEStudyPlatform, CEStudyPlatforms, enColStudyPlatform>
    {
        /// <summary>The rows that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEStudyPlatforms GetByForeignKey(int StudyID = 0, int PlatformID = 0, string MaxQueryID = null, enColStudyPlatform SortColumn = enColStudyPlatform._All, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            CEStudyPlatforms retVal = GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "StudyID", StudyID, "PlatformID", PlatformID);
            Dictionary<int, string> platformNames = CSCPlatform.Instance().GetAll().ToDictionary(o => o.PlatformID, o => o.GetProperName());
            foreach (CEStudyPlatform item in retVal)
            {
                string name;
                item.PlatformLabelName = platformNames.TryGetValue(item.PlatformID, out name) ? name : null;
            }
            return retVal;
        }
    }
}
