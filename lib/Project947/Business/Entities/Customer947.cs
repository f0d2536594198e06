using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Project947.Business.Entities;
using Base.Service.Client;

namespace Project947.Business.Entities
{
    /// <summary>
    /// Customer947
    /// </summary>
    [Serializable]
    [DataContract]
    public class CECustomer947
    {
        [DataMember]
        public int CustomerID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string CustomerNumber { get; set; }

        [DataMember]
        public string Address { get; set; }

        [DataMember]
        public string State { get; set; }

        [DataMember]
        public bool IsTypeDirect { get; set; }

        [DataMember]
        public int CountryID { get; set; }

        [DataMember]
        public string CustomerName { get; set; }
    }

    /// <summary>
    /// CECustomer947 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CECustomer947_JSON : CECustomer947
    {
    }

    /// <summary>
    /// List of CECustomer947.
    /// </summary>
    [Serializable]
    public class CECustomer947s : CEntityListBase<CECustomer947>
    {
    }

    /// <summary>
    /// Columns of CECustomer947, for sorting and filtering.
    /// </summary>
    public enum enColCustomer947
    {
        None,
        CustomerID,
        Name,
        CustomerNumber,
        Address,
        State,
        IsTypeDirect,
        CountryID,
        CustomerName
    }
}

namespace Project947.Service.Client
{
    /// <summary>
    /// Client of the "Customer947" table.
    /// </summary>
    public class CSCCustomer947 : CSCBase<CSCCustomer947, CECustomer947, CECustomer947s, enColCustomer947>
    {
        /// <summary>The row with this key, or null.</summary>
        public CECustomer947 GetByPrimaryKey(int CustomerID, bool DeepLoad = false)
        {
            return GetByPrimaryKeyBase(CustomerID, DeepLoad);
        }
        /// <summary>Inserts or updates the item; returns it with its key.</summary>
        public CECustomer947 Save(CEAppSettings appSettings, CECustomer947 item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }
        /// <summary>Deletes the items; refuses (InvalidOperationException) while another row refers to one of them.</summary>
        public void Delete(CEAppSettings appSettings, IEnumerable<CECustomer947> items)
        {
            List<CECustomer947> list = items.ToList();
            list.ForEach(o => CSCProject947.EnsureUnused("customer", o.CustomerID, "Submission947.CustomerID"));
            list.ForEach(o => DeleteBase(o));
        }
        /// <summary>The customers of the country (0: any), with submissions (-1: any), searched in name and number; sorted and paged.</summary>
        public CECustomer947s GetByForeignKey(int CountryID = 0, int IsFilterHasSubmission = -1, string Search = null, enColCustomer947 SortColumn = enColCustomer947.Name, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            CECustomer947s all = GetByForeignKeyBase(SortColumn, SortAscending, 0, 0, "CountryID", CountryID);
            return PageBase(all.Where(o => (string.IsNullOrEmpty(Search) || Contains(o.Name, Search) || Contains(o.CustomerNumber, Search))
                && CSCProject947.HasRow(IsFilterHasSubmission, "Submission947", "CustomerID", o.CustomerID)), PageSize, PageNum);
        }
    }
}
