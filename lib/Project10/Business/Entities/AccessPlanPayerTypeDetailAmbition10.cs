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
    /// Access plan payer type detail ambition of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEAccessPlanPayerTypeDetailAmbition10
    {
        [DataMember]
        public int AmbitionID { get; set; }

        [DataMember]
        public string OrderNo { get; set; }

        [DataMember]
        public bool IsPrimary { get; set; }

        [DataMember]
        public int? PayerAmbitionTypeID { get; set; }

        [DataMember]
        public int PayerTypeDetailID { get; set; }

        [DataMember]
        public int AccessPlanID { get; set; }
    }

    /// <summary>
    /// CEAccessPlanPayerTypeDetailAmbition10 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEAccessPlanPayerTypeDetailAmbition10_JSON : CEAccessPlanPayerTypeDetailAmbition10
    {
    }

    /// <summary>
    /// List of CEAccessPlanPayerTypeDetailAmbition10.
    /// </summary>
    [Serializable]
    public class CEAccessPlanPayerTypeDetailAmbition10s : CEntityListBase<CEAccessPlanPayerTypeDetailAmbition10>
    {
    }

    /// <summary>
    /// Columns of CEAccessPlanPayerTypeDetailAmbition10, for sorting and filtering.
    /// </summary>
    public enum enColAccessPlanPayerTypeDetailAmbition10
    {
        None,
        AmbitionID,
        OrderNo,
        IsPrimary,
        PayerAmbitionTypeID,
        PayerTypeDetailID,
        AccessPlanID
    }
}

namespace Project10.Service.Client
{
    /// <summary>
    /// Client of the "AccessPlanPayerTypeDetailAmbition10" table.
    /// </summary>
    public class CSCAccessPlanPayerTypeDetailAmbition10 : CSCBase<CSCAccessPlanPayerTypeDetailAmbition10, CEAccessPlanPayerTypeDetailAmbition10, CEAccessPlanPayerTypeDetailAmbition10s, enColAccessPlanPayerTypeDetailAmbition10>
    {
        /// <summary>The access plan payer type detail ambitions that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEAccessPlanPayerTypeDetailAmbition10s GetByForeignKey(int PayerTypeDetailID = 0, int Filter1 = -1, int AccessPlanID = 0, enColAccessPlanPayerTypeDetailAmbition10 SortColumn = enColAccessPlanPayerTypeDetailAmbition10.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "PayerTypeDetailID", PayerTypeDetailID, "AccessPlanID", AccessPlanID);
        }

        /// <summary>Inserts or updates the access plan payer type detail ambition; returns it with its key.</summary>
        public CEAccessPlanPayerTypeDetailAmbition10 Save(CEAppSettings appSettings, CEAccessPlanPayerTypeDetailAmbition10 item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }

        /// <summary>The access plan payer type detail ambition with this key, or null.</summary>
        public CEAccessPlanPayerTypeDetailAmbition10 GetByPrimaryKey(int AmbitionID)
        {
            return GetByPrimaryKeyBase(AmbitionID, false);
        }

        /// <summary>Deletes the access plan payer type detail ambition; true when it was there.</summary>
        public bool Delete(CEAppSettings appSettings, CEAccessPlanPayerTypeDetailAmbition10 item)
        {
            return DeleteBase(item);
        }
    }
}
