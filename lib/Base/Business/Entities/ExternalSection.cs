using System;
using System.Runtime.Serialization;
using Base.Business.Entities;

namespace Base.Business.Entities
{
    /// <summary>
    /// Section of an external presentation version.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEExternalSection
    {
        [DataMember]
        public int SectionID { get; set; }

        [DataMember]
        public int PresentationVersionID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public int OrderNo { get; set; }

        [DataMember]
        public CEExternalSectionSubsections Subsections { get; set; }
    }

    /// <summary>
    /// List of CEExternalSection.
    /// </summary>
    [Serializable]
    public class CEExternalSections : CEntityListBase<CEExternalSection>
    {
    }

    /// <summary>
    /// Columns of CEExternalSection.
    /// </summary>
    public enum enColExternalSection
    {
        None,
        SectionID,
        PresentationVersionID,
        Name,
        OrderNo
    }

    /// <summary>
    /// Extended (non-table) properties of CEExternalSection.
    /// </summary>
    public enum enColExternalSectionExt
    {
        None,
        Subsections
    }
}

namespace Base.Service.Client
{
    /// <summary>
    /// Client of the "ExternalSection" table.
    /// </summary>
    public class CSCExternalSection : CSCBase<CSCExternalSection, CEExternalSection, CEExternalSections, enColExternalSection>
    {
        /// <summary>The row with this key, or null.</summary>
        public CEExternalSection GetByPrimaryKey(int SectionID, bool DeepLoad = false)
        {
            return GetByPrimaryKeyBase(SectionID, DeepLoad);
        }

        /// <summary>The rows that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEExternalSections GetByForeignKey(int PresentationVersionID = 0, enColExternalSection SortColumn = enColExternalSection.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "PresentationVersionID", PresentationVersionID);
        }
    }
}
