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
    /// Profile status of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEProfileStatus10
    {
        [DataMember]
        public int ProfileStatusID { get; set; }

        [DataMember]
        public int CountryID { get; set; }
    }

    /// <summary>
    /// List of CEProfileStatus10.
    /// </summary>
    [Serializable]
    public class CEProfileStatus10s : CEntityListBase<CEProfileStatus10>
    {
    }

    /// <summary>
    /// Columns of CEProfileStatus10, for sorting and filtering.
    /// </summary>
    public enum enColProfileStatus10
    {
        None,
        ProfileStatusID,
        CountryID
    }
}

namespace Project10.Service.Client
{
    /// <summary>
    /// Client of the "ProfileStatus10" table.
    /// </summary>
    public class CSCProfileStatus10 : CSCBase<CSCProfileStatus10, CEProfileStatus10, CEProfileStatus10s, enColProfileStatus10>
    {
        /// <summary>The profile statuss that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEProfileStatus10s GetByForeignKey(int CountryID = 0, int IsFilterUserPermission = -1, int PermissionID = 0, int FilterUserID = 0, enColProfileStatus10 SortColumn = enColProfileStatus10.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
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
        public CEProfileStatus10 GetByPrimaryKey(int CountryID, bool DeepLoad = false)
        {
            CEProfileStatus10 retVal = GetByForeignKey(CountryID).FirstOrDefault();
            return retVal == null || !DeepLoad ? retVal : GetByPrimaryKeyBase(retVal.ProfileStatusID, true);
        }

        /// <summary>Inserts or updates the row of its country; returns it with its key.</summary>
        public CEProfileStatus10 Save(CEAppSettings appSettings, CEProfileStatus10 item, string comment = "", bool deepSave = false)
        {
            if (item != null && item.ProfileStatusID == 0 && item.CountryID != 0)
            {
                CEProfileStatus10 existing = GetByForeignKey(item.CountryID).FirstOrDefault();
                item.ProfileStatusID = existing == null ? 0 : existing.ProfileStatusID;
            }

            return SaveBase(item, deepSave);
        }
    }
}
