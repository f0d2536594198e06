/*
 * Holds one user's project details, their list and column enums, and the client for the
 * "UserDetail1010" table. GetByPrimaryKey reads a user's detail together with its looked-up names,
 * Save keeps at most one row per user by matching on UserID before it writes, and
 * ClearCompanyRepresentative detaches customers from a representative one row at a time.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Base.Service.Client;
using Project1010.Business.Entities;

namespace Project1010.Business.Entities
{
    /// <summary>
    /// Project details of a user (one per user): registration data, account status, company representative and the
    /// emails the user receives.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEUserDetail1010
    {
        /// <summary>
        /// Zero means the row has no key yet, and Save then looks for an existing row by UserID.
        /// </summary>
        [DataMember]
        public int UserDetailID { get; set; }

        [DataMember]
        public int UserID { get; set; }

        [DataMember]
        public int AccountStatusID { get; set; }

        [DataMember]
        public string VerificationCode { get; set; }

        [DataMember]
        public string Title { get; set; }

        [DataMember]
        public string Institution { get; set; }

        [DataMember]
        public int CountryID { get; set; }

        [DataMember]
        public int? FunctionID { get; set; }

        [DataMember]
        public string FunctionOther { get; set; }

        [DataMember]
        public int? InstitutionTypeID { get; set; }

        [DataMember]
        public string InstitutionTypeOther { get; set; }

        /// <summary>
        /// User key of the representative; GetByPrimaryKey joins "User" on it to build
        /// BDRepresentative, and ClearCompanyRepresentative sets it back to null.
        /// </summary>
        [DataMember]
        public int? CompanyRepresentativeID { get; set; }

        [DataMember]
        public bool? TearmsAccepted { get; set; }

        [DataMember]
        public bool IsRecieveRequests { get; set; }

        [DataMember]
        public bool IsReceiveExportRequests { get; set; }

        [DataMember]
        public bool IsReceiveScenarioDeleteRequests { get; set; }

        /// <summary>
        /// When true, ReceivesFor in CSCProject1010 passes only countries in the user's own country
        /// set; when false, emails are sent for every country.
        /// </summary>
        [DataMember]
        public bool IsUserCountryRequests { get; set; }

        /// <summary>
        /// Filled only by GetByPrimaryKey's LEFT JOINs, so it stays null when the key is null or
        /// has no matching lookup row.
        /// </summary>
        [DataMember]
        public string CountryIDName { get; set; }

        [DataMember]
        public string FunctionIDName { get; set; }

        [DataMember]
        public string InstitutionTypeIDName { get; set; }

        /// <summary>Name of the company representative.</summary>
        [DataMember]
        public string BDRepresentative { get; set; }
    }

    /// <summary>
    /// List of CEUserDetail1010.
    /// </summary>
    [Serializable]
    public class CEUserDetail1010s : CEntityListBase<CEUserDetail1010>
    {
    }

    /// <summary>
    /// Columns of CEUserDetail1010.
    /// </summary>
    public enum enColUserDetail1010
    {
        None,
        UserDetailID,
        UserID,
        AccountStatusID,
        Title,
        Institution,
        CountryID,
        FunctionID,
        InstitutionTypeID,
        CompanyRepresentativeID
    }

    /// <summary>
    /// Looked-up columns of CEUserDetail1010.
    /// </summary>
    public enum enColUserDetail1010Ext
    {
        CountryIDName,
        FunctionIDName,
        InstitutionTypeIDName,
        BDRepresentative
    }
}

namespace Project1010.Service.Client
{
    /// <summary>
    /// Client of the "UserDetail1010" table.
    /// </summary>
    public class CSCUserDetail1010 : CSCBase<CSCUserDetail1010, CEUserDetail1010, CEUserDetail1010s, enColUserDetail1010>
    {
        /// <summary>The detail of the user with its looked-up names, or null.</summary>
        public CEUserDetail1010 GetByPrimaryKey(int UserID, bool DeepLoad = false)
        {
            // The LEFT JOINs keep the detail even when a lookup row is missing. For
            // BDRepresentative, FirstName "Ann" with LastName null gives "Ann ", which is trimmed
            // to "Ann"; when both are null the result is '', which NULLIF turns into null. When
            // the user has no detail row, FirstOrDefault returns null.
            return QueryBase("SELECT d.*, c.\"Name\" AS \"CountryIDName\", f.\"Name\" AS \"FunctionIDName\", i.\"Name\" AS \"InstitutionTypeIDName\","
                + " NULLIF(TRIM(COALESCE(r.\"FirstName\", '') || ' ' || COALESCE(r.\"LastName\", '')), '') AS \"BDRepresentative\""
                + " FROM \"UserDetail1010\" d LEFT JOIN \"Country1010\" c ON c.\"CountryID\" = d.\"CountryID\""
                + " LEFT JOIN \"Function1010\" f ON f.\"FunctionID\" = d.\"FunctionID\""
                + " LEFT JOIN \"InstitutionType1010\" i ON i.\"InstitutionTypeID\" = d.\"InstitutionTypeID\""
                + " LEFT JOIN \"User\" r ON r.\"UserID\" = d.\"CompanyRepresentativeID\""
                + " WHERE d.\"UserID\" = @p0", UserID).FirstOrDefault();
        }

        /// <summary>Inserts or updates the detail (one per user); returns it with its key.</summary>
        public CEUserDetail1010 Save(CEAppSettings appSettings, CEUserDetail1010 item, string comment = "", bool deepSave = false)
        {
            if (item.UserDetailID == 0)
            {
                // This lookup makes a second save for the same user update the existing row
                // instead of inserting a duplicate; with no such row the scalar is null and the
                // key stays 0, so the save inserts.
                object existing = ScalarBase("SELECT \"UserDetailID\" FROM \"UserDetail1010\" WHERE \"UserID\" = @p0", item.UserID);
                item.UserDetailID = existing == null ? 0 : Convert.ToInt32(existing);
            }
            return SaveBase(item, deepSave);
        }

        /// <summary>Clears the company representative of the users that name RepresentativeID as theirs.</summary>
        public void ClearCompanyRepresentative(int RepresentativeID)
        {
            // Finds every detail whose CompanyRepresentativeID equals RepresentativeID; each match
            // is saved on its own, without deepSave.
            foreach (CEUserDetail1010 item in GetByForeignKeyBase(null, true, 0, 0, "CompanyRepresentativeID", RepresentativeID))
            {
                item.CompanyRepresentativeID = null;
                SaveBase(item, false);
            }
        }
    }
}
