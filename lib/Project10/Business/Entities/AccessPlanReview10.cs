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
    /// Access plan review of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEAccessPlanReview10
    {
        [DataMember]
        public int AccessPlanReviewID { get; set; }

        [DataMember]
        public int AccessPlanID { get; set; }

        [DataMember]
        public DateTime MeetingRequest { get; set; }
    }

    /// <summary>
    /// List of CEAccessPlanReview10.
    /// </summary>
    [Serializable]
    public class CEAccessPlanReview10s : CEntityListBase<CEAccessPlanReview10>
    {
    }

    /// <summary>
    /// Columns of CEAccessPlanReview10, for sorting and filtering.
    /// </summary>
    public enum enColAccessPlanReview10
    {
        None,
        AccessPlanReviewID,
        AccessPlanID,
        MeetingRequest
    }
}

namespace Project10.Service.Client
{
    /// <summary>
    /// Client of the "AccessPlanReview10" table.
    /// </summary>
    public class CSCAccessPlanReview10 : CSCBase<CSCAccessPlanReview10, CEAccessPlanReview10, CEAccessPlanReview10s, enColAccessPlanReview10>
    {
        /// <summary>The review of the access plan (one per plan), or null.</summary>
        public CEAccessPlanReview10 GetByPrimaryKey(int AccessPlanID)
        {
            return GetByForeignKeyBase(null, true, 0, 0, "AccessPlanID", AccessPlanID).FirstOrDefault();
        }

        /// <summary>Inserts or updates the plan's review (a new one replaces the plan's stored one); returns it with its key.</summary>
        public CEAccessPlanReview10 Save(CEAppSettings appSettings, CEAccessPlanReview10 item, string comment = "", bool deepSave = false)
        {
            CEAccessPlanReview10 stored = item == null || item.AccessPlanReviewID != 0 || item.AccessPlanID == 0 ? null : GetByPrimaryKey(item.AccessPlanID);

            if (stored != null)
            {
                item.AccessPlanReviewID = stored.AccessPlanReviewID;
            }

            return SaveBase(item, deepSave);
        }
    }
}
