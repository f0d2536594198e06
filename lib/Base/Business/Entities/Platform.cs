using System;
using System.Runtime.Serialization;
using Base.Business.Entities;

namespace Base.Business.Entities
{
    /// <summary>
    /// A platform (product line) content is grouped by.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEPlatform
    {
        [DataMember]
        public int PlatformID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string DisplayName { get; set; }

        [DataMember]
        public string OptionJSON { get; set; }

        [DataMember]
        public int PlatformTypeHierarchy { get; set; }
        /// <summary>The name to show: DisplayName, else Name.</summary>
        public string GetProperName()
        {
            return string.IsNullOrEmpty(DisplayName) ? Name : DisplayName;
        }
    }

    /// <summary>
    /// List of CEPlatform.
    /// </summary>
    [Serializable]
    public class CEPlatforms : CEntityListBase<CEPlatform>
    {
    }

    /// <summary>
    /// Columns of CEPlatform, for sorting and filtering.
    /// </summary>
    public enum enColPlatform
    {
        ALL_COLUMNS,
        CaseInsensitiveNameASC,
        UPDATED_ON_START_DATE = 1024,
        UPDATED_ON_END_DATE = 2048,
        PlatformID,
        Name,
        DisplayName,
        OptionJSON,
        PlatformTypeHierarchy
    }
}

namespace Base.Service.Client
{
    /// <summary>
    /// Client of the "Platform" table.
    /// </summary>
    public class CSCPlatform : CSCBase<CSCPlatform, CEPlatform, CEPlatforms, enColPlatform>
    {
        /// <summary>The row with this key, or null.</summary>
        public CEPlatform GetByPrimaryKey(int PlatformID, bool DeepLoad = false)
        {
            return GetByPrimaryKeyBase(PlatformID, DeepLoad);
        }

        /// <summary>The rows that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEPlatforms GetByForeignKey(int FilterClassificationID = 0, int FilterEditorGroupID = 0, enColPlatform SortColumn = enColPlatform.ALL_COLUMNS, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum);
        }
    }
}
