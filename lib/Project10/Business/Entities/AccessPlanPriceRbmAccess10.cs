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
    /// Access plan price rbm access of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEAccessPlanPriceRbmAccess10
    {
        [DataMember]
        public int PriceRbmAccessID { get; set; }

        [DataMember]
        public int? ProductID { get; set; }

        [DataMember]
        public decimal? ExFactoryPrice { get; set; }

        [DataMember]
        public decimal? NetPrice { get; set; }

        [DataMember]
        public string CommercialCondition { get; set; }

        [DataMember]
        public string AccessCondition { get; set; }

        [DataMember]
        public double? PctReimbursed { get; set; }

        [DataMember]
        public string PatientCoPay { get; set; }

        [DataMember]
        public string CommercialStrategy { get; set; }

        [DataMember]
        public string KeyMessage { get; set; }

        [DataMember]
        public string OrderNo { get; set; }

        [DataMember]
        public bool IsCustomProduct { get; set; }

        [DataMember]
        public string CustomProductName { get; set; }

        [DataMember]
        public string ProductIDName { get; set; }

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
    /// CEAccessPlanPriceRbmAccess10 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEAccessPlanPriceRbmAccess10_JSON : CEAccessPlanPriceRbmAccess10
    {
    }

    /// <summary>
    /// List of CEAccessPlanPriceRbmAccess10.
    /// </summary>
    [Serializable]
    public class CEAccessPlanPriceRbmAccess10s : CEntityListBase<CEAccessPlanPriceRbmAccess10>
    {
    }

    /// <summary>
    /// Columns of CEAccessPlanPriceRbmAccess10, for sorting and filtering.
    /// </summary>
    public enum enColAccessPlanPriceRbmAccess10
    {
        None,
        PriceRbmAccessID,
        ProductID,
        ExFactoryPrice,
        NetPrice,
        CommercialCondition,
        AccessCondition,
        PctReimbursed,
        PatientCoPay,
        CommercialStrategy,
        KeyMessage,
        OrderNo,
        IsCustomProduct,
        CustomProductName,
        ProductIDName,
        IncludeInSummary,
        DateAdded,
        AccessPlanID,
        IsActive
    }
}

namespace Project10.Service.Client
{
    /// <summary>
    /// Client of the "AccessPlanPriceRbmAccess10" table.
    /// </summary>
    public class CSCAccessPlanPriceRbmAccess10 : CSCBase<CSCAccessPlanPriceRbmAccess10, CEAccessPlanPriceRbmAccess10, CEAccessPlanPriceRbmAccess10s, enColAccessPlanPriceRbmAccess10>
    {
        /// <summary>The access plan price rbm accesss that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEAccessPlanPriceRbmAccess10s GetByForeignKey(int AccessPlanID = 0, int? ProductID = null, int IncludeInSummary = -1, enColAccessPlanPriceRbmAccess10 SortColumn = enColAccessPlanPriceRbmAccess10.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "AccessPlanID", AccessPlanID, "ProductID", ProductID, "IncludeInSummary", IncludeInSummary < 0 ? null : (object)(IncludeInSummary == 1));
        }

        /// <summary>Inserts or updates the access plan price rbm access; returns it with its key.</summary>
        public CEAccessPlanPriceRbmAccess10 Save(CEAppSettings appSettings, CEAccessPlanPriceRbmAccess10 item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }

        /// <summary>The access plan price rbm access with this key, or null.</summary>
        public CEAccessPlanPriceRbmAccess10 GetByPrimaryKey(int AccessPlanPriceRbmAccessID)
        {
            return GetByPrimaryKeyBase(AccessPlanPriceRbmAccessID, false);
        }

        /// <summary>Deletes the access plan price rbm access; true when it was there.</summary>
        public bool Delete(CEAppSettings appSettings, CEAccessPlanPriceRbmAccess10 item)
        {
            return DeleteBase(item);
        }
    }
}
