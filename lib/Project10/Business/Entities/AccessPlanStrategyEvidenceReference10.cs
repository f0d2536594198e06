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
    /// Access plan strategy evidence reference of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEAccessPlanStrategyEvidenceReference10
    {
        [DataMember]
        public int ReferenceID { get; set; }

        [DataMember]
        public string OrderNo { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public int AccessPlanID { get; set; }
    }

    /// <summary>
    /// CEAccessPlanStrategyEvidenceReference10 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEAccessPlanStrategyEvidenceReference10_JSON : CEAccessPlanStrategyEvidenceReference10
    {
    }

    /// <summary>
    /// List of CEAccessPlanStrategyEvidenceReference10.
    /// </summary>
    [Serializable]
    public class CEAccessPlanStrategyEvidenceReference10s : CEntityListBase<CEAccessPlanStrategyEvidenceReference10>
    {
    }

    /// <summary>
    /// Columns of CEAccessPlanStrategyEvidenceReference10, for sorting and filtering.
    /// </summary>
    public enum enColAccessPlanStrategyEvidenceReference10
    {
        None,
        ReferenceID,
        OrderNo,
        Name,
        AccessPlanID
    }
}

namespace Project10.Service.Client
{
    /// <summary>
    /// Client of the "AccessPlanStrategyEvidenceReference10" table.
    /// </summary>
    public class CSCAccessPlanStrategyEvidenceReference10Base : CSCBase<CSCAccessPlanStrategyEvidenceReference10, CEAccessPlanStrategyEvidenceReference10, CEAccessPlanStrategyEvidenceReference10s, enColAccessPlanStrategyEvidenceReference10>
    {
        /// <summary>Inserts or updates the access plan strategy evidence reference; returns it with its key.</summary>
        public CEAccessPlanStrategyEvidenceReference10 Save(CEAppSettings appSettings, CEAccessPlanStrategyEvidenceReference10 item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }

        /// <summary>The access plan strategy evidence reference with this key, or null.</summary>
        public CEAccessPlanStrategyEvidenceReference10 GetByPrimaryKey(int ReferenceID)
        {
            return GetByPrimaryKeyBase(ReferenceID, false);
        }

        /// <summary>Deletes the access plan strategy evidence reference; true when it was there.</summary>
        public bool Delete(CEAppSettings appSettings, CEAccessPlanStrategyEvidenceReference10 item)
        {
            return DeleteBase(item);
        }

        /// <summary>The access plan strategy evidence references that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEAccessPlanStrategyEvidenceReference10s GetByForeignKey(int AccessPlanID = 0, enColAccessPlanStrategyEvidenceReference10 SortColumn = enColAccessPlanStrategyEvidenceReference10.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "AccessPlanID", AccessPlanID);
        }
    }

    /// <summary>
    /// Client of the "AccessPlanStrategyEvidenceReference10" table.
    /// </summary>
    public class CSCAccessPlanStrategyEvidenceReference10 : CSCAccessPlanStrategyEvidenceReference10Base
    {
    }
}
