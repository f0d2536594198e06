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
    /// Access plan market access overview of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEAccessPlanMarketAccessOverview10
    {
        [DataMember]
        public int AccessPlanMarketAccessOverviewID { get; set; }

        [DataMember]
        public int OverviewCategoryID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public short OrderNo { get; set; }

        [DataMember]
        public int AccessPlanID { get; set; }
    }

    /// <summary>
    /// CEAccessPlanMarketAccessOverview10 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEAccessPlanMarketAccessOverview10_JSON : CEAccessPlanMarketAccessOverview10
    {
    }

    /// <summary>
    /// List of CEAccessPlanMarketAccessOverview10.
    /// </summary>
    [Serializable]
    public class CEAccessPlanMarketAccessOverview10s : CEntityListBase<CEAccessPlanMarketAccessOverview10>
    {
    }

    /// <summary>
    /// Columns of CEAccessPlanMarketAccessOverview10, for sorting and filtering.
    /// </summary>
    public enum enColAccessPlanMarketAccessOverview10
    {
        None,
        AccessPlanMarketAccessOverviewID,
        OverviewCategoryID,
        Name,
        OrderNo,
        AccessPlanID
    }
}

namespace Project10.Service.Client
{
    /// <summary>
    /// Client of the "AccessPlanMarketAccessOverview10" table.
    /// </summary>
    public class CSCAccessPlanMarketAccessOverview10 : CSCBase<CSCAccessPlanMarketAccessOverview10, CEAccessPlanMarketAccessOverview10, CEAccessPlanMarketAccessOverview10s, enColAccessPlanMarketAccessOverview10>
    {
        /// <summary>The access plan market access overviews that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEAccessPlanMarketAccessOverview10s GetByForeignKey(int AccessPlanID = 0, int Filter1 = -1, enColAccessPlanMarketAccessOverview10 SortColumn = enColAccessPlanMarketAccessOverview10.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "AccessPlanID", AccessPlanID);
        }

        /// <summary>Inserts or updates the access plan market access overview; returns it with its key.</summary>
        public CEAccessPlanMarketAccessOverview10 Save(CEAppSettings appSettings, CEAccessPlanMarketAccessOverview10 item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }
    }
}
