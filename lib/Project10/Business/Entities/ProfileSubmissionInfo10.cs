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
    /// Profile submission info of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEProfileSubmissionInfo10
    {
        [DataMember]
        public int ProfileSubmissionInfoID { get; set; }

        [DataMember]
        public string Status { get; set; }

        [DataMember]
        public string AuthorityResponse { get; set; }

        [DataMember]
        public string AdditionalSubmission { get; set; }

        [DataMember]
        public string CommentChanges { get; set; }

        [DataMember]
        public string Findings { get; set; }

        [DataMember]
        public int CountryID { get; set; }
    }

    /// <summary>
    /// List of CEProfileSubmissionInfo10.
    /// </summary>
    [Serializable]
    public class CEProfileSubmissionInfo10s : CEntityListBase<CEProfileSubmissionInfo10>
    {
    }

    /// <summary>
    /// Columns of CEProfileSubmissionInfo10, for sorting and filtering.
    /// </summary>
    public enum enColProfileSubmissionInfo10
    {
        None,
        ProfileSubmissionInfoID,
        Status,
        AuthorityResponse,
        AdditionalSubmission,
        CommentChanges,
        Findings,
        CountryID
    }
}

namespace Project10.Service.Client
{
    /// <summary>
    /// Client of the "ProfileSubmissionInfo10" table.
    /// </summary>
    public class CSCProfileSubmissionInfo10 : CSCBase<CSCProfileSubmissionInfo10, CEProfileSubmissionInfo10, CEProfileSubmissionInfo10s, enColProfileSubmissionInfo10>
    {
        /// <summary>The profile submission infos that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEProfileSubmissionInfo10s GetByForeignKey(int CountryID = 0, int IsFilterUserPermission = -1, int PermissionID = 0, int FilterUserID = 0, enColProfileSubmissionInfo10 SortColumn = enColProfileSubmissionInfo10.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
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
        public CEProfileSubmissionInfo10 GetByPrimaryKey(int CountryID, bool DeepLoad = false)
        {
            CEProfileSubmissionInfo10 retVal = GetByForeignKey(CountryID).FirstOrDefault();
            return retVal == null || !DeepLoad ? retVal : GetByPrimaryKeyBase(retVal.ProfileSubmissionInfoID, true);
        }

        /// <summary>Inserts or updates the row of its country; returns it with its key.</summary>
        public CEProfileSubmissionInfo10 Save(CEAppSettings appSettings, CEProfileSubmissionInfo10 item, string comment = "", bool deepSave = false)
        {
            if (item != null && item.ProfileSubmissionInfoID == 0 && item.CountryID != 0)
            {
                CEProfileSubmissionInfo10 existing = GetByForeignKey(item.CountryID).FirstOrDefault();
                item.ProfileSubmissionInfoID = existing == null ? 0 : existing.ProfileSubmissionInfoID;
            }

            return SaveBase(item, deepSave);
        }
    }
}
