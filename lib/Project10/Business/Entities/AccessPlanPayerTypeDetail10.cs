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
    /// Access plan payer type detail of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEAccessPlanPayerTypeDetail10
    {
        [DataMember]
        public int PayerTypeDetailID { get; set; }

        [DataMember]
        public int AccessPlanID { get; set; }

        [DataMember]
        public string OrderNo { get; set; }

        [DataMember]
        public int? PriceSubtype { get; set; }

        [DataMember]
        public int? DiscussionSubtype { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public CEAccessPlanPayerTypeDetailAmbition10[] PlanPayerTypeDetailAmbitions { get; set; }

        [DataMember]
        public string Comment { get; set; }
    }

    /// <summary>
    /// CEAccessPlanPayerTypeDetail10 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEAccessPlanPayerTypeDetail10_JSON : CEAccessPlanPayerTypeDetail10
    {
    }

    /// <summary>
    /// List of CEAccessPlanPayerTypeDetail10.
    /// </summary>
    [Serializable]
    public class CEAccessPlanPayerTypeDetail10s : CEntityListBase<CEAccessPlanPayerTypeDetail10>
    {
    }

    /// <summary>
    /// Columns of CEAccessPlanPayerTypeDetail10, for sorting and filtering.
    /// </summary>
    public enum enColAccessPlanPayerTypeDetail10
    {
        None,
        PayerTypeDetailID,
        AccessPlanID,
        OrderNo,
        PriceSubtype,
        DiscussionSubtype,
        Name,
        Comment
    }

    /// <summary>
    /// Extra columns of CEAccessPlanPayerTypeDetail10 lists (none so far).
    /// </summary>
    public enum enColAccessPlanPayerTypeDetail10Ext
    {
    }
}

namespace Project10.Service.Client
{
    /// <summary>
    /// Client of the "AccessPlanPayerTypeDetail10" table.
    /// </summary>
    public class CSCAccessPlanPayerTypeDetail10 : CSCBase<CSCAccessPlanPayerTypeDetail10, CEAccessPlanPayerTypeDetail10, CEAccessPlanPayerTypeDetail10s, enColAccessPlanPayerTypeDetail10>
    {
        /// <summary>The access plan payer type details that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEAccessPlanPayerTypeDetail10s GetByForeignKey(int AccessPlanID = 0, enColAccessPlanPayerTypeDetail10 SortColumn = enColAccessPlanPayerTypeDetail10.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "AccessPlanID", AccessPlanID);
        }

        /// <summary>Deletes the access plan payer type detail; true when it was there.</summary>
        public bool Delete(CEAppSettings appSettings, CEAccessPlanPayerTypeDetail10 item)
        {
            return DeleteBase(item);
        }
        /// <summary>Deletes the access plan payer type details.</summary>
        public void Delete(CEAppSettings appSettings, CEAccessPlanPayerTypeDetail10s items)
        {
            foreach (CEAccessPlanPayerTypeDetail10 item in items)
            {
                DeleteBase(item);
            }
        }

        /// <summary>Inserts or updates the access plan payer type detail; returns it with its key.</summary>
        public CEAccessPlanPayerTypeDetail10 Save(CEAppSettings appSettings, CEAccessPlanPayerTypeDetail10 item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }

        /// <summary>The access plan payer type detail with this key, or null.</summary>
        public CEAccessPlanPayerTypeDetail10 GetByPrimaryKey(int PayerTypeDetailID, bool DeepLoad = false)
        {
            return GetByPrimaryKeyBase(PayerTypeDetailID, DeepLoad);
        }
    }
}
