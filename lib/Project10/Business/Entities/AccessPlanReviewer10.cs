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
    /// Access plan reviewer of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEAccessPlanReviewer10
    {
        [DataMember]
        public int AccessPlanReviewerID { get; set; }

        [DataMember]
        public DateTime? DateAdded { get; set; }

        [DataMember]
        public int AccessPlanID { get; set; }

        [DataMember]
        public int StatusID { get; set; }

        [DataMember]
        public int UserID { get; set; }

        [DataMember]
        public DateTime? CreatedDate { get; set; }

        [DataMember]
        public bool IsInitial { get; set; }

        [DataMember]
        public string Email { get; set; }

        [DataMember]
        public string UserFullName { get; set; }

        [DataMember]
        public int PlanReviewerTypeID { get; set; }
    }

    /// <summary>
    /// List of CEAccessPlanReviewer10.
    /// </summary>
    [Serializable]
    public class CEAccessPlanReviewer10s : CEntityListBase<CEAccessPlanReviewer10>
    {
    }

    /// <summary>
    /// Columns of CEAccessPlanReviewer10, for sorting and filtering.
    /// </summary>
    public enum enColAccessPlanReviewer10
    {
        None,
        AccessPlanReviewerID,
        DateAdded,
        AccessPlanID,
        StatusID,
        UserID,
        CreatedDate,
        IsInitial,
        Email,
        UserFullName,
        PlanReviewerTypeID
    }
}

namespace Project10.Service.Client
{
    /// <summary>
    /// Client of the "AccessPlanReviewer10" table.
    /// </summary>
    public class CSCAccessPlanReviewer10Base : CSCBase<CSCAccessPlanReviewer10, CEAccessPlanReviewer10, CEAccessPlanReviewer10s, enColAccessPlanReviewer10>
    {
        /// <summary>The access plan reviewers that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEAccessPlanReviewer10s GetByForeignKey(int AccessPlanID = 0, int StatusID = 0, int PlanReviewerTypeID = 0, enColAccessPlanReviewer10 SortColumn = enColAccessPlanReviewer10.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "AccessPlanID", AccessPlanID, "StatusID", StatusID, "PlanReviewerTypeID", PlanReviewerTypeID);
        }
    }

    /// <summary>
    /// Client of the "AccessPlanReviewer10" table.
    /// </summary>
    public class CSCAccessPlanReviewer10 : CSCAccessPlanReviewer10Base
    {
    }
}
