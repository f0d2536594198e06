/*
 * Describes one stakeholder file record, which ties a stakeholder, a plan, a plan section node and
 * a repository resource type to one repository resource file, along with its list type and the
 * column enum that callers pass as a sort column. The client reads these records through the
 * inherited foreign-key query, handing over each filter as a column-name string followed by its
 * value and passing the sort and paging arguments straight through.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Project947.Business.Entities;
using Base.Service.Client;

namespace Project947.Business.Entities
{
    /// <summary>
    /// StakeholderFile947
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEStakeholderFile947
    {
        [DataMember]
        public int StakeholderFileID { get; set; }

        [DataMember]
        public int StakeholderID { get; set; }

        [DataMember]
        public int StakeholderPlanID { get; set; }

        [DataMember]
        public int StakeholderPlanSectionNodeID { get; set; }

        [DataMember]
        public int RepositoryResourceTypeID { get; set; }

        /// <summary>
        /// Nullable, unlike the other keys, so a record can carry no resource ID at all, and code
        /// reading it must handle null.
        /// </summary>
        [DataMember]
        public int? RepositoryResourceID { get; set; }

        /// <summary>
        /// Has no member in enColStakeholderFile947, so it cannot be chosen as a SortColumn.
        /// </summary>
        [DataMember]
        public string RepositoryResourceIDName { get; set; }

        [DataMember]
        public int RepositoryResourceFileID { get; set; }

        [DataMember]
        public string RepositoryResourceFileDisplayName { get; set; }

        [DataMember]
        public string RepositoryResourceFileExtension { get; set; }

        /// <summary>
        /// A string rather than an int key, so the client passes it to the base query as a string
        /// value with null as its default.
        /// </summary>
        [DataMember]
        public string ReportID { get; set; }

        [DataMember]
        public DateTime? DateAdded { get; set; }

        /// <summary>True when the file belongs to the stakeholder.</summary>
        public bool IsMatchStakeholder(CEStakeholder947 stakeholder)
        {
            // The null check short-circuits, so a null stakeholder gives false instead of
            // throwing. Only StakeholderID is compared, so a file matches whatever its plan or
            // section node is.
            return stakeholder != null && StakeholderID == stakeholder.StakeholderID;
        }
    }

    /// <summary>
    /// List of CEStakeholderFile947.
    /// </summary>
    [Serializable]
    public class CEStakeholderFile947s : CEntityListBase<CEStakeholderFile947>
    {
    }

    /// <summary>
    /// Columns of CEStakeholderFile947, for sorting and filtering.
    /// </summary>
    public enum enColStakeholderFile947
    {
        /// <summary>
        /// Comes first, so it has the value 0, and it is the default SortColumn in GetByForeignKey.
        /// </summary>
        None,
        StakeholderFileID,
        StakeholderID,
        StakeholderPlanID,
        StakeholderPlanSectionNodeID,
        RepositoryResourceTypeID,
        RepositoryResourceID,
        RepositoryResourceFileID,
        RepositoryResourceFileDisplayName,
        RepositoryResourceFileExtension,
        ReportID,
        DateAdded
    }
}

namespace Project947.Service.Client
{
    /// <summary>
    /// Client of the "StakeholderFile947" table.
    /// </summary>
    public class CSCStakeholderFile947 : CSCBase<CSCStakeholderFile947, CEStakeholderFile947, CEStakeholderFile947s, enColStakeholderFile947>
    {
        /// <summary>The files of the stakeholder, plan, section node and resource type (0: any) and report (null: any), sorted and paged.</summary>
        public CEStakeholderFile947s GetByForeignKey(int StakeholderID = 0, int stakeholderPlanID = 0, int StakeholderPlanSectionNodeID = 0, int RepositoryResourceTypeID = 0, string ReportID = null, enColStakeholderFile947 SortColumn = enColStakeholderFile947.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            // Five filter pairs follow the paging arguments. The plan filter takes the lower-case
            // parameter stakeholderPlanID, so a caller naming that argument must use that
            // spelling.
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "StakeholderID", StakeholderID, "StakeholderPlanID", stakeholderPlanID, "StakeholderPlanSectionNodeID", StakeholderPlanSectionNodeID, "RepositoryResourceTypeID", RepositoryResourceTypeID, "ReportID", ReportID);
        }
    }
}
