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
    /// Access plan section comment of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEAccessPlanSectionComment10
    {
        [DataMember]
        public int CommentID { get; set; }

        [DataMember]
        public string Empty { get; set; }

        [DataMember]
        public string BTIsApproved { get; set; }

        [DataMember]
        public string BTIsReview { get; set; }

        [DataMember]
        public int BTSectionID { get; set; }

        [DataMember]
        public string UserDisplayName { get; set; }

        [DataMember]
        public DateTime SubmittedOn { get; set; }

        [DataMember]
        public string CommentText { get; set; }

        [DataMember]
        public int SectionID { get; set; }

        [DataMember]
        public int AccessPlanID { get; set; }

        [DataMember]
        public int UserID { get; set; }

        [DataMember]
        public bool IsReview { get; set; }

        [DataMember]
        public bool IsExport { get; set; }
    }

    /// <summary>
    /// CEAccessPlanSectionComment10 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEAccessPlanSectionComment10_JSON : CEAccessPlanSectionComment10
    {
    }

    /// <summary>
    /// List of CEAccessPlanSectionComment10.
    /// </summary>
    [Serializable]
    public class CEAccessPlanSectionComment10s : CEntityListBase<CEAccessPlanSectionComment10>
    {
    }

    /// <summary>
    /// Columns of CEAccessPlanSectionComment10, for sorting and filtering.
    /// </summary>
    public enum enColAccessPlanSectionComment10
    {
        None,
        CommentID,
        Empty,
        BTIsApproved,
        BTIsReview,
        BTSectionID,
        UserDisplayName,
        SubmittedOn,
        CommentText,
        SectionID,
        AccessPlanID,
        UserID,
        IsReview,
        IsExport
    }
}

namespace Project10.Service.Client
{
    /// <summary>
    /// Client of the "AccessPlanSectionComment10" table.
    /// </summary>
    public class CSCAccessPlanSectionComment10 : CSCBase<CSCAccessPlanSectionComment10, CEAccessPlanSectionComment10, CEAccessPlanSectionComment10s, enColAccessPlanSectionComment10>
    {
        /// <summary>The access plan section comments that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEAccessPlanSectionComment10s GetByForeignKey(int AccessPlanID = 0, int SectionID = 0, int UserID = 0, int IsReview = -1, int IsExport = -1, enColAccessPlanSectionComment10 SortColumn = enColAccessPlanSectionComment10.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "AccessPlanID", AccessPlanID, "SectionID", SectionID, "UserID", UserID, "IsReview", IsReview < 0 ? null : (object)(IsReview == 1), "IsExport", IsExport < 0 ? null : (object)(IsExport == 1));
        }

        /// <summary>The access plan section comment with this key, or null.</summary>
        public CEAccessPlanSectionComment10 GetByPrimaryKey(int CommentID)
        {
            return GetByPrimaryKeyBase(CommentID, false);
        }

        /// <summary>Deletes the access plan section comment; true when it was there.</summary>
        public bool Delete(CEAppSettings appSettings, CEAccessPlanSectionComment10 item)
        {
            return DeleteBase(item);
        }

        /// <summary>Inserts or updates the access plan section comment; returns it with its key.</summary>
        public CEAccessPlanSectionComment10 Save(CEAppSettings appSettings, CEAccessPlanSectionComment10 item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }
    }
}
