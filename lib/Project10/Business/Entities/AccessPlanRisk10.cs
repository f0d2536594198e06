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
    /// Access plan risk of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEAccessPlanRisk10
    {
        [DataMember]
        public int RiskID { get; set; }

        [DataMember]
        public string OrderNo { get; set; }

        [DataMember]
        public int RiskCategoryID { get; set; }

        [DataMember]
        public string Issue { get; set; }

        [DataMember]
        public int? ProbabilityTypeID { get; set; }

        [DataMember]
        public DateTime? DateAdded { get; set; }

        [DataMember]
        public int AccessPlanID { get; set; }
    }

    /// <summary>
    /// CEAccessPlanRisk10 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEAccessPlanRisk10_JSON : CEAccessPlanRisk10
    {
    }

    /// <summary>
    /// List of CEAccessPlanRisk10.
    /// </summary>
    [Serializable]
    public class CEAccessPlanRisk10s : CEntityListBase<CEAccessPlanRisk10>
    {
    }

    /// <summary>
    /// Columns of CEAccessPlanRisk10, for sorting and filtering.
    /// </summary>
    public enum enColAccessPlanRisk10
    {
        None,
        RiskID,
        OrderNo,
        RiskCategoryID,
        Issue,
        ProbabilityTypeID,
        DateAdded,
        AccessPlanID
    }
}

namespace Project10.Service.Client
{
    /// <summary>
    /// Client of the "AccessPlanRisk10" table.
    /// </summary>
    public class CSCAccessPlanRisk10 : CSCBase<CSCAccessPlanRisk10, CEAccessPlanRisk10, CEAccessPlanRisk10s, enColAccessPlanRisk10>
    {
        /// <summary>The access plan risks that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEAccessPlanRisk10s GetByForeignKey(int RiskCategoryID = 0, int Filter1 = -1, int AccessPlanID = 0, enColAccessPlanRisk10 SortColumn = enColAccessPlanRisk10.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "RiskCategoryID", RiskCategoryID, "AccessPlanID", AccessPlanID);
        }

        /// <summary>Inserts or updates the access plan risk; returns it with its key.</summary>
        public CEAccessPlanRisk10 Save(CEAppSettings appSettings, CEAccessPlanRisk10 item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }

        /// <summary>The access plan risk with this key, or null.</summary>
        public CEAccessPlanRisk10 GetByPrimaryKey(int AccessPlanRiskID)
        {
            return GetByPrimaryKeyBase(AccessPlanRiskID, false);
        }

        /// <summary>Deletes the access plan risk; true when it was there.</summary>
        public bool Delete(CEAppSettings appSettings, CEAccessPlanRisk10 item)
        {
            return DeleteBase(item);
        }
    }
}
