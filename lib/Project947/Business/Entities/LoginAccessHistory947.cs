/*
 * Records users' access times and provides a table client that saves those rows. The client passes
 * aggregate queries, with their filters, sorting and paging, unchanged to
 * CDALoginAccessHistory947.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Project947.Business.Entities;
using Base.Service.Client;
using Project947.Data.DataAccess;

namespace Project947.Business.Entities
{
    /// <summary>
    /// LoginAccessHistory947
    /// </summary>
    [Serializable]
    [DataContract]
    public class CELoginAccessHistory947
    {
        [DataMember]
        public int LoginAccessHistoryID { get; set; }

        [DataMember]
        public int UserID { get; set; }

        [DataMember]
        public DateTime? DateAccess { get; set; }
    }

    /// <summary>
    /// List of CELoginAccessHistory947.
    /// </summary>
    [Serializable]
    public class CELoginAccessHistory947s : CEntityListBase<CELoginAccessHistory947>
    {
    }

    /// <summary>
    /// Columns of CELoginAccessHistory947, for sorting and filtering.
    /// </summary>
    public enum enColLoginAccessHistory947
    {
        /// <summary>
        /// These are the stored row's columns only; the aggregate query sorts by
        /// enColLoginAccessHistory947Aggregate instead.
        /// </summary>
        None,
        LoginAccessHistoryID,
        UserID,
        DateAccess
    }
}

namespace Project947.Service.Client
{
    /// <summary>
    /// Client of the "LoginAccessHistory947" table.
    /// </summary>
    public class CSCLoginAccessHistory947 : CSCBase<CSCLoginAccessHistory947, CELoginAccessHistory947, CELoginAccessHistory947s, enColLoginAccessHistory947>
    {
        /// <summary>Inserts or updates the item; returns it with its key.</summary>
        public CELoginAccessHistory947 Save(CEAppSettings appSettings, CELoginAccessHistory947 item, string comment = "", bool deepSave = false)
        {
            // No stored row is looked up first, unlike the rating client; the item goes to
            // SaveBase exactly as passed in.
            return SaveBase(item, deepSave);
        }
        /// <summary>The logins per user (see CDALoginAccessHistory947).</summary>
        public CELoginAccessHistory947Aggregates GetLoginAccessHistory947Aggregate(int AuthUserID, int UserID, int CountryID, int RoleID, DateTime? DateFrom, DateTime? DateTo, int IsUserDeleted, enColLoginAccessHistory947Aggregate SortColumn, bool SortAscending, int PageSize, int PageNum)
        {
            // A new CDALoginAccessHistory947 is created on every call, and each argument is
            // forwarded in the same order without change.
            return new CDALoginAccessHistory947().GetLoginAccessHistory947Aggregate(AuthUserID, UserID, CountryID, RoleID, DateFrom, DateTo, IsUserDeleted, SortColumn, SortAscending, PageSize, PageNum);
        }
    }
}
