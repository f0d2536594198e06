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
    /// Access plan risk category of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEAccessPlanRiskCategory10
    {
        [DataMember]
        public int RiskCategoryID { get; set; }

        [DataMember]
        public string OrderNo { get; set; }

        [DataMember]
        public int? RiskTypeID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public CEAccessPlanRisk10[] PlanRisks { get; set; }

        [DataMember]
        public int AccessPlanID { get; set; }
    }

    /// <summary>
    /// CEAccessPlanRiskCategory10 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEAccessPlanRiskCategory10_JSON : CEAccessPlanRiskCategory10
    {
    }

    /// <summary>
    /// List of CEAccessPlanRiskCategory10.
    /// </summary>
    [Serializable]
    public class CEAccessPlanRiskCategory10s : CEntityListBase<CEAccessPlanRiskCategory10>
    {
    }

    /// <summary>
    /// Columns of CEAccessPlanRiskCategory10, for sorting and filtering.
    /// </summary>
    public enum enColAccessPlanRiskCategory10
    {
        None,
        RiskCategoryID,
        OrderNo,
        RiskTypeID,
        Name,
        AccessPlanID
    }

    /// <summary>
    /// Extra columns of CEAccessPlanRiskCategory10 lists (none so far).
    /// </summary>
    public enum enColAccessPlanRiskCategory10Ext
    {
    }
}

namespace Project10.Service.Client
{
    /// <summary>
    /// Client of the "AccessPlanRiskCategory10" table.
    /// </summary>
    public class CSCAccessPlanRiskCategory10 : CSCBase<CSCAccessPlanRiskCategory10, CEAccessPlanRiskCategory10, CEAccessPlanRiskCategory10s, enColAccessPlanRiskCategory10>
    {
        /// <summary>The access plan risk categorys that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEAccessPlanRiskCategory10s GetByForeignKey(int AccessPlanID = 0, int Filter1 = -1, enColAccessPlanRiskCategory10 SortColumn = enColAccessPlanRiskCategory10.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "AccessPlanID", AccessPlanID);
        }

        /// <summary>Inserts or updates the access plan risk category; returns it with its key.</summary>
        public CEAccessPlanRiskCategory10 Save(CEAppSettings appSettings, CEAccessPlanRiskCategory10 item, string comment = "", bool deepSave = false)
        {
            // the category's risks belong to its plan
            foreach (CEAccessPlanRisk10 child in item.PlanRisks ?? new CEAccessPlanRisk10[0])
            {
                child.AccessPlanID = item.AccessPlanID;
            }

            return SaveBase(item, deepSave);
        }

        /// <summary>The access plan risk category with this key, or null.</summary>
        public CEAccessPlanRiskCategory10 GetByPrimaryKey(int AccessPlanRiskCategoryID)
        {
            return GetByPrimaryKeyBase(AccessPlanRiskCategoryID, false);
        }

        /// <summary>Deletes the access plan risk category; true when it was there.</summary>
        public bool Delete(CEAppSettings appSettings, CEAccessPlanRiskCategory10 item)
        {
            return DeleteBase(item);
        }
    }
}
