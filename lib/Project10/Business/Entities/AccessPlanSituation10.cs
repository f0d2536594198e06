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
    /// Access plan situation of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEAccessPlanSituation10
    {
        [DataMember]
        public int AccessPlanSituationID { get; set; }

        [DataMember]
        public string OrderNo { get; set; }

        [DataMember]
        public int AccessPlanUnmetNeedID { get; set; }

        [DataMember]
        public int PatientSegmentTypeID { get; set; }

        [DataMember]
        public int? ReferenceID { get; set; }

        [DataMember]
        public double? Pct { get; set; }

        [DataMember]
        public int AccessPlanID { get; set; }
    }

    /// <summary>
    /// CEAccessPlanSituation10 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEAccessPlanSituation10_JSON : CEAccessPlanSituation10
    {
    }

    /// <summary>
    /// List of CEAccessPlanSituation10.
    /// </summary>
    [Serializable]
    public class CEAccessPlanSituation10s : CEntityListBase<CEAccessPlanSituation10>
    {
    }

    /// <summary>
    /// Columns of CEAccessPlanSituation10, for sorting and filtering.
    /// </summary>
    public enum enColAccessPlanSituation10
    {
        None,
        AccessPlanSituationID,
        OrderNo,
        AccessPlanUnmetNeedID,
        PatientSegmentTypeID,
        ReferenceID,
        Pct,
        AccessPlanID
    }
}

namespace Project10.Service.Client
{
    /// <summary>
    /// Client of the "AccessPlanSituation10" table.
    /// </summary>
    public class CSCAccessPlanSituation10 : CSCBase<CSCAccessPlanSituation10, CEAccessPlanSituation10, CEAccessPlanSituation10s, enColAccessPlanSituation10>
    {
        /// <summary>The access plan situations that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEAccessPlanSituation10s GetByForeignKey(int Filter0 = -1, int Filter1 = -1, int Filter2 = -1, int AccessPlanID = 0, enColAccessPlanSituation10 SortColumn = enColAccessPlanSituation10.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "AccessPlanID", AccessPlanID);
        }

        /// <summary>Inserts or updates the access plan situation; returns it with its key.</summary>
        public CEAccessPlanSituation10 Save(CEAppSettings appSettings, CEAccessPlanSituation10 item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }
    }
}
