/*
 * Defines the entity that places a subsection within a section, with its order, visibility and
 * display fields, plus its list, its column enum and a client to query it. The client's
 * foreign-key query filters by section, subsection, type and presentation version. For the default
 * composite sort it fetches all matching rows without paging, orders them in memory by OrderNo
 * then DisplayOrder, and then hands them to PageBase with the requested page size and number. Any
 * other sort column passes paging straight through to GetByForeignKeyBase.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;

namespace Base.Business.Entities
{
    /// <summary>
    /// Subsection in its place in a section.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEExternalSectionSubsection
    {
        [DataMember]
        public int SectionSubsectionID { get; set; }

        [DataMember]
        public int SectionID { get; set; }

        [DataMember]
        public int SubsectionID { get; set; }

        [DataMember]
        public int SubsectionTypeID { get; set; }

        [DataMember]
        public int PresentationVersionID { get; set; }

        [DataMember]
        public int OrderNo { get; set; }

        /// <summary>
        /// Breaks ties between rows with the same OrderNo in the composite sort.
        /// </summary>
        [DataMember]
        public int DisplayOrder { get; set; }

        [DataMember]
        public bool IsVisible { get; set; }

        [DataMember]
        public bool DefaultHide { get; set; }

        [DataMember]
        public string SubsectionDisplayName { get; set; }

        [DataMember]
        public string SubsectionContent { get; set; }
    }

    /// <summary>
    /// List of CEExternalSectionSubsection.
    /// </summary>
    [Serializable]
    public class CEExternalSectionSubsections : CEntityListBase<CEExternalSectionSubsection>
    {
    }

    /// <summary>
    /// Columns of CEExternalSectionSubsection.
    /// </summary>
    public enum enColExternalSectionSubsection
    {
        None,
        SectionSubsectionID,
        SectionID,
        SubsectionID,
        SubsectionTypeID,
        PresentationVersionID,
        OrderNo,
        DisplayOrder,
        IsVisible,
        DefaultHide,
        SubsectionDisplayName,
        SubsectionContent,
        /// <summary>
        /// Not a single column: GetByForeignKey sorts by OrderNo, then DisplayOrder, both
        /// ascending, in memory.
        /// </summary>
        OrderNoASC_DisplayOrderASC
    }
}

namespace Base.Service.Client
{
    /// <summary>
    /// Client of the "ExternalSectionSubsection" table.
    /// </summary>
    public class CSCExternalSectionSubsection : CSCBase<CSCExternalSectionSubsection, CEExternalSectionSubsection, CEExternalSectionSubsections, enColExternalSectionSubsection>
    {
        /// <summary>The rows that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEExternalSectionSubsections GetByForeignKey(int SectionID = 0, int SubsectionID = 0, int SubsectionTypeID = 0, int PresentationVersionID = 0, enColExternalSectionSubsection SortColumn = enColExternalSectionSubsection.OrderNoASC_DisplayOrderASC, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            bool isOrderNoDisplayOrder = SortColumn == enColExternalSectionSubsection.OrderNoASC_DisplayOrderASC;
            // For the composite sort, page size 0 goes to the base query so the sort below sees
            // the whole filtered set rather than one page.
            CEExternalSectionSubsections all = GetByForeignKeyBase(SortColumn, SortAscending, isOrderNoDisplayOrder ? 0 : PageSize, PageNum, "SectionID", SectionID, "SubsectionID", SubsectionID, "SubsectionTypeID", SubsectionTypeID, "PresentationVersionID", PresentationVersionID);
            // For example, rows with (OrderNo, DisplayOrder) of (2,1), (1,3) and (1,2) come out as
            // (1,2), (1,3), (2,1); this branch always orders ascending by these keys.
            return isOrderNoDisplayOrder ? PageBase(all.OrderBy(o => o.OrderNo).ThenBy(o => o.DisplayOrder), PageSize, PageNum) : all;
        }
    }
}
