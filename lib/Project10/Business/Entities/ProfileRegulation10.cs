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
    /// Profile regulation of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEProfileRegulation10
    {
        [DataMember]
        public int ProfileRegulationID { get; set; }

        [DataMember]
        public string RegulatoryIndication { get; set; }

        [DataMember]
        public int CountryID { get; set; }
    }

    /// <summary>
    /// List of CEProfileRegulation10.
    /// </summary>
    [Serializable]
    public class CEProfileRegulation10s : CEntityListBase<CEProfileRegulation10>
    {
    }

    /// <summary>
    /// Columns of CEProfileRegulation10, for sorting and filtering.
    /// </summary>
    public enum enColProfileRegulation10
    {
        None,
        ProfileRegulationID,
        RegulatoryIndication,
        CountryID
    }
}

namespace Project10.Service.Client
{
    /// <summary>
    /// Client of the "ProfileRegulation10" table.
    /// </summary>
    public class CSCProfileRegulation10 : CSCBase<CSCProfileRegulation10, CEProfileRegulation10, CEProfileRegulation10s, enColProfileRegulation10>
    {
        /// <summary>The profile regulations that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEProfileRegulation10s GetByForeignKey(int CountryID = 0, int IsFilterUserPermission = -1, int PermissionID = 0, int FilterUserID = 0, enColProfileRegulation10 SortColumn = enColProfileRegulation10.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            if (IsFilterUserPermission != 1)
            {
                return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "CountryID", CountryID);
            }

            // the user's permission: only the rows of the countries the user may view
            CECountry10s countries = CSCCountry10.Instance().GetByForeignKey(1, PermissionID, FilterUserID);
            return PageBase(GetByForeignKeyBase(SortColumn, SortAscending, 0, 0, "CountryID", CountryID).Where(o => countries.Any(c => c.CountryID == o.CountryID)), PageSize, PageNum);
        }

        /// <summary>Inserts or updates the row of its country; returns it with its key.</summary>
        public CEProfileRegulation10 Save(CEAppSettings appSettings, CEProfileRegulation10 item, string comment = "", bool deepSave = false)
        {
            if (item != null && item.ProfileRegulationID == 0 && item.CountryID != 0)
            {
                CEProfileRegulation10 existing = GetByForeignKey(item.CountryID).FirstOrDefault();
                item.ProfileRegulationID = existing == null ? 0 : existing.ProfileRegulationID;
            }

            return SaveBase(item, deepSave);
        }
    }
}
