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
    /// Profile reimbursement of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEProfileReimbursement10
    {
        [DataMember]
        public int ProfileReimbursementID { get; set; }

        [DataMember]
        public string Reimbursement { get; set; }

        [DataMember]
        public bool IsFormularyListed { get; set; }

        [DataMember]
        public bool HasCoverage { get; set; }

        [DataMember]
        public int CountryID { get; set; }
    }

    /// <summary>
    /// List of CEProfileReimbursement10.
    /// </summary>
    [Serializable]
    public class CEProfileReimbursement10s : CEntityListBase<CEProfileReimbursement10>
    {
    }

    /// <summary>
    /// Columns of CEProfileReimbursement10, for sorting and filtering.
    /// </summary>
    public enum enColProfileReimbursement10
    {
        None,
        ProfileReimbursementID,
        Reimbursement,
        IsFormularyListed,
        HasCoverage,
        CountryID
    }
}

namespace Project10.Service.Client
{
    /// <summary>
    /// Client of the "ProfileReimbursement10" table.
    /// </summary>
    public class CSCProfileReimbursement10 : CSCBase<CSCProfileReimbursement10, CEProfileReimbursement10, CEProfileReimbursement10s, enColProfileReimbursement10>
    {
        /// <summary>The profile reimbursements that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEProfileReimbursement10s GetByForeignKey(int CountryID = 0, int IsFilterUserPermission = -1, int PermissionID = 0, int FilterUserID = 0, enColProfileReimbursement10 SortColumn = enColProfileReimbursement10.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            if (IsFilterUserPermission != 1)
            {
                return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "CountryID", CountryID);
            }

            // the user's permission: only the rows of the countries the user may view
            CECountry10s countries = CSCCountry10.Instance().GetByForeignKey(1, PermissionID, FilterUserID);
            return PageBase(GetByForeignKeyBase(SortColumn, SortAscending, 0, 0, "CountryID", CountryID).Where(o => countries.Any(c => c.CountryID == o.CountryID)), PageSize, PageNum);
        }

        /// <summary>The row of the country (one per country), or null.</summary>
        public CEProfileReimbursement10 GetByPrimaryKey(int CountryID, bool DeepLoad = false)
        {
            CEProfileReimbursement10 retVal = GetByForeignKey(CountryID).FirstOrDefault();
            return retVal == null || !DeepLoad ? retVal : GetByPrimaryKeyBase(retVal.ProfileReimbursementID, true);
        }

        /// <summary>Inserts or updates the row of its country; returns it with its key.</summary>
        public CEProfileReimbursement10 Save(CEAppSettings appSettings, CEProfileReimbursement10 item, string comment = "", bool deepSave = false)
        {
            if (item != null && item.ProfileReimbursementID == 0 && item.CountryID != 0)
            {
                CEProfileReimbursement10 existing = GetByForeignKey(item.CountryID).FirstOrDefault();
                item.ProfileReimbursementID = existing == null ? 0 : existing.ProfileReimbursementID;
            }

            return SaveBase(item, deepSave);
        }
    }
}
