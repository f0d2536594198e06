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
    /// Profile field country result of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEProfileFieldCountryResult10
    {
        [DataMember]
        public int ProfileFieldCountryResultID { get; set; }

        [DataMember]
        public int CountryID { get; set; }

        [DataMember]
        public int ProfileFieldID { get; set; }

        [DataMember]
        public int ForeignItemID { get; set; }

        [DataMember]
        public decimal? NumericValue { get; set; }

        [DataMember]
        public string BooleanValue { get; set; }

        [DataMember]
        public string TextValue { get; set; }

        [DataMember]
        public DateTime? DateValue { get; set; }
    }

    /// <summary>
    /// List of CEProfileFieldCountryResult10.
    /// </summary>
    [Serializable]
    public class CEProfileFieldCountryResult10s : CEntityListBase<CEProfileFieldCountryResult10>
    {
    }

    /// <summary>
    /// Columns of CEProfileFieldCountryResult10, for sorting and filtering.
    /// </summary>
    public enum enColProfileFieldCountryResult10
    {
        None,
        CountryID,
        ProfileFieldID,
        ForeignItemID,
        NumericValue,
        BooleanValue,
        TextValue,
        DateValue
    }
}

namespace Project10.Service.Client
{
    /// <summary>
    /// Client of the "ProfileFieldCountryResult10" table.
    /// </summary>
    public class CSCProfileFieldCountryResult10 : CSCBase<CSCProfileFieldCountryResult10, CEProfileFieldCountryResult10, CEProfileFieldCountryResult10s, enColProfileFieldCountryResult10>
    {
        /// <summary>The profile field country results that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEProfileFieldCountryResult10s GetByForeignKey(int CountryID = 0, int ProfileFieldID = 0, int ForeignItemID = 0, int IsFilterUserPermission = -1, int PermissionID = 0, int FilterUserID = 0, enColProfileFieldCountryResult10 SortColumn = enColProfileFieldCountryResult10.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            if (IsFilterUserPermission != 1)
            {
                return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "CountryID", CountryID, "ProfileFieldID", ProfileFieldID, "ForeignItemID", ForeignItemID);
            }

            // the user's permission: only the rows of the countries the user may view
            CECountry10s countries = CSCCountry10.Instance().GetByForeignKey(1, PermissionID, FilterUserID);
            return PageBase(GetByForeignKeyBase(SortColumn, SortAscending, 0, 0, "CountryID", CountryID, "ProfileFieldID", ProfileFieldID, "ForeignItemID", ForeignItemID).Where(o => countries.Any(c => c.CountryID == o.CountryID)), PageSize, PageNum);
        }

        /// <summary>The result of the field (and foreign item, 0 for none) for the country, or null.</summary>
        public CEProfileFieldCountryResult10 GetByPrimaryKey(int CountryID, int ProfileFieldID, int ForeignItemID, bool DeepLoad = false)
        {
            CEProfileFieldCountryResult10 retVal = GetByForeignKey(CountryID, ProfileFieldID).FirstOrDefault(o => o.ForeignItemID == ForeignItemID);
            return retVal == null || !DeepLoad ? retVal : GetByPrimaryKeyBase(retVal.ProfileFieldCountryResultID, true);
        }

        /// <summary>Inserts or updates the result of its country, field and foreign item; returns it with its key.</summary>
        public CEProfileFieldCountryResult10 Save(CEAppSettings appSettings, CEProfileFieldCountryResult10 item, string comment = "", bool deepSave = false)
        {
            if (item != null && item.ProfileFieldCountryResultID == 0)
            {
                CEProfileFieldCountryResult10 existing = GetByPrimaryKey(item.CountryID, item.ProfileFieldID, item.ForeignItemID);
                item.ProfileFieldCountryResultID = existing == null ? 0 : existing.ProfileFieldCountryResultID;
            }

            return SaveBase(item, deepSave);
        }
    }
}
