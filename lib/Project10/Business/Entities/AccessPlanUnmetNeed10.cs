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
    /// Access plan unmet need of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEAccessPlanUnmetNeed10
    {
        [DataMember]
        public int AccessPlanUnmetNeedID { get; set; }

        [DataMember]
        public string OrderNo { get; set; }

        [DataMember]
        public int? UnmetNeedTypeID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public bool IncludeInSummary { get; set; }

        [DataMember]
        public DateTime? DateAdded { get; set; }

        [DataMember]
        public int AccessPlanID { get; set; }

        [DataMember]
        public bool IsActive { get; set; }
    }

    /// <summary>
    /// CEAccessPlanUnmetNeed10 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEAccessPlanUnmetNeed10_JSON : CEAccessPlanUnmetNeed10
    {
    }

    /// <summary>
    /// List of CEAccessPlanUnmetNeed10.
    /// </summary>
    [Serializable]
    public class CEAccessPlanUnmetNeed10s : CEntityListBase<CEAccessPlanUnmetNeed10>
    {
    }

    /// <summary>
    /// Columns of CEAccessPlanUnmetNeed10, for sorting and filtering.
    /// </summary>
    public enum enColAccessPlanUnmetNeed10
    {
        None,
        AccessPlanUnmetNeedID,
        OrderNo,
        UnmetNeedTypeID,
        Name,
        IncludeInSummary,
        DateAdded,
        AccessPlanID,
        IsActive
    }
}

namespace Project10.Service.Client
{
    /// <summary>
    /// Client of the "AccessPlanUnmetNeed10" table.
    /// </summary>
    public class CSCAccessPlanUnmetNeed10 : CSCBase<CSCAccessPlanUnmetNeed10, CEAccessPlanUnmetNeed10, CEAccessPlanUnmetNeed10s, enColAccessPlanUnmetNeed10>
    {
        /// <summary>The access plan unmet needs that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEAccessPlanUnmetNeed10s GetByForeignKey(int AccessPlanID = 0, int Filter1 = -1, int IncludeInSummary = -1, enColAccessPlanUnmetNeed10 SortColumn = enColAccessPlanUnmetNeed10.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "AccessPlanID", AccessPlanID, "IncludeInSummary", IncludeInSummary < 0 ? null : (object)(IncludeInSummary == 1));
        }

        /// <summary>Inserts or updates the access plan unmet need; returns it with its key.</summary>
        public CEAccessPlanUnmetNeed10 Save(CEAppSettings appSettings, CEAccessPlanUnmetNeed10 item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }

        /// <summary>The access plan unmet need with this key, or null.</summary>
        public CEAccessPlanUnmetNeed10 GetByPrimaryKey(int AccessPlanUnmetNeedID)
        {
            return GetByPrimaryKeyBase(AccessPlanUnmetNeedID, false);
        }

        /// <summary>Deletes the access plan unmet need; true when it was there.</summary>
        public bool Delete(CEAppSettings appSettings, CEAccessPlanUnmetNeed10 item)
        {
            return DeleteBase(item);
        }
    }
}
