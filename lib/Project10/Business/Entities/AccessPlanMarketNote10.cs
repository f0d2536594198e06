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
    /// Access plan market note of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEAccessPlanMarketNote10
    {
        [DataMember]
        public int AccessPlanMarketNoteID { get; set; }

        [DataMember]
        public string OrderNo { get; set; }

        [DataMember]
        public string HealthcareCharacteristic { get; set; }

        [DataMember]
        public int AccessPlanID { get; set; }
    }

    /// <summary>
    /// List of CEAccessPlanMarketNote10.
    /// </summary>
    [Serializable]
    public class CEAccessPlanMarketNote10s : CEntityListBase<CEAccessPlanMarketNote10>
    {
    }

    /// <summary>
    /// Columns of CEAccessPlanMarketNote10, for sorting and filtering.
    /// </summary>
    public enum enColAccessPlanMarketNote10
    {
        None,
        AccessPlanMarketNoteID,
        OrderNo,
        HealthcareCharacteristic,
        AccessPlanID
    }
}

namespace Project10.Service.Client
{
    /// <summary>
    /// Client of the "AccessPlanMarketNote10" table.
    /// </summary>
    public class CSCAccessPlanMarketNote10 : CSCBase<CSCAccessPlanMarketNote10, CEAccessPlanMarketNote10, CEAccessPlanMarketNote10s, enColAccessPlanMarketNote10>
    {
        /// <summary>The access plan market notes that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEAccessPlanMarketNote10s GetByForeignKey(int AccessPlanID = 0, enColAccessPlanMarketNote10 SortColumn = enColAccessPlanMarketNote10.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "AccessPlanID", AccessPlanID);
        }

        /// <summary>The access plan market note with this key, or null.</summary>
        public CEAccessPlanMarketNote10 GetByPrimaryKey(int AccessPlanMarketNoteID, bool DeepLoad = false)
        {
            return GetByPrimaryKeyBase(AccessPlanMarketNoteID, DeepLoad);
        }

        /// <summary>Inserts or updates the access plan market note; returns it with its key.</summary>
        public CEAccessPlanMarketNote10 Save(CEAppSettings appSettings, CEAccessPlanMarketNote10 item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }
    }
}
