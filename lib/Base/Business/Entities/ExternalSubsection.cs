using System;
using System.Runtime.Serialization;
using Base.Business.Entities;

namespace Base.Business.Entities
{
    /// <summary>
    /// Subsection (html content) of external presentations.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEExternalSubsection
    {
        [DataMember]
        public int SubsectionID { get; set; }

        [DataMember]
        public int ProjectModuleID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string DisplayName { get; set; }

        [DataMember]
        public string Content { get; set; }

        [DataMember]
        public string TransactionID { get; set; }

        [DataMember]
        public object ValidationResult { get; set; }
    }

    /// <summary>
    /// List of CEExternalSubsection.
    /// </summary>
    [Serializable]
    public class CEExternalSubsections : CEntityListBase<CEExternalSubsection>
    {
    }

    /// <summary>
    /// Columns of CEExternalSubsection.
    /// </summary>
    public enum enColExternalSubsection
    {
        None,
        SubsectionID,
        ProjectModuleID,
        Name,
        DisplayName,
        Content,
        TransactionID,
        CaseInsensitiveNameASC
    }

    /// <summary>
    /// Extended (non-table) properties of CEExternalSubsection.
    /// </summary>
    public enum enColExternalSubsectionExt
    {
        None,
        ValidationResult
    }
}

namespace Base.Service.Client
{
    /// <summary>
    /// Client of the "ExternalSubsection" table.
    /// </summary>
    public class CSCExternalSubsection : CSCBase<CSCExternalSubsection, CEExternalSubsection, CEExternalSubsections, enColExternalSubsection>
    {
        /// <summary>The row with this key, or null.</summary>
        public CEExternalSubsection GetByPrimaryKey(int SubsectionID, bool DeepLoad = false)
        {
            return GetByPrimaryKeyBase(SubsectionID, DeepLoad);
        }

        /// <summary>The rows that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEExternalSubsections GetByForeignKey(int ProjectModuleID = 0, enColExternalSubsection SortColumn = enColExternalSubsection.CaseInsensitiveNameASC, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "ProjectModuleID", ProjectModuleID);
        }
    }
}
