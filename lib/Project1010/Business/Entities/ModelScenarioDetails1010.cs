using System;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Base.Service.Client;
using Project1010.Business.Entities;

namespace Project1010.Business.Entities
{
    /// <summary>
    /// Project details of a model scenario (one per scenario): country, submission status (enCEModelScenarioStatus1010),
    /// company representative (BDUserID), customer, country default flag and pending delete request.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEModelScenarioDetails1010
    {
        [DataMember]
        public int ModelScenarioDetailsID { get; set; }

        [DataMember]
        public int ScenarioID { get; set; }

        [DataMember]
        public int StatusID { get; set; } = (int)enCEModelScenarioStatus1010.Saved;

        [DataMember]
        public int? CountryID { get; set; }

        [DataMember]
        public int? BDUserID { get; set; }

        [DataMember]
        public int? CustomerID { get; set; }

        [DataMember]
        public bool IsCountryDefault { get; set; }

        [DataMember]
        public bool PendingDelete { get; set; }

        [DataMember]
        public DateTime? DateSubmitted { get; set; }

        [DataMember]
        public DateTime? DateApproved { get; set; }

        [DataMember]
        public string CustomerDisplayName { get; set; }

        [DataMember]
        public string CustomerInstitution { get; set; }
    }

    /// <summary>
    /// List of CEModelScenarioDetails1010.
    /// </summary>
    [Serializable]
    public class CEModelScenarioDetails1010s : CEntityListBase<CEModelScenarioDetails1010>
    {
    }

    /// <summary>
    /// Columns of CEModelScenarioDetails1010.
    /// </summary>
    public enum enColModelScenarioDetails1010
    {
        None,
        ModelScenarioDetailsID,
        ScenarioID,
        StatusID,
        CountryID,
        BDUserID,
        CustomerID,
        IsCountryDefault,
        PendingDelete,
        DateSubmitted,
        DateApproved
    }

    /// <summary>
    /// Looked-up columns of CEModelScenarioDetails1010.
    /// </summary>
    public enum enColModelScenarioDetails1010Ext
    {
        CustomerDisplayName,
        CustomerInstitution
    }

    /// <summary>
    /// Submission status of a scenario (StatusID).
    /// </summary>
    public enum enCEModelScenarioStatus1010
    {
        Saved = 1,
        SubmittedForReview = 2,
        SubmittedForApproval = 3,
        Approved = 4
    }
}

namespace Project1010.Service.Client
{
    /// <summary>
    /// Client of the "ModelScenarioDetails1010" table.
    /// </summary>
    public class CSCModelScenarioDetails1010 : CSCBase<CSCModelScenarioDetails1010, CEModelScenarioDetails1010, CEModelScenarioDetails1010s, enColModelScenarioDetails1010>
    {
        /// <summary>The details of the scenario with the customer's name and institution, or null.</summary>
        public CEModelScenarioDetails1010 GetByPrimaryKey(int ScenarioID, bool DeepLoad = false)
        {
            return QueryBase("SELECT d.*, NULLIF(TRIM(COALESCE(u.\"FirstName\", '') || ' ' || COALESCE(u.\"LastName\", '')), '') AS \"CustomerDisplayName\","
                + " ud.\"Institution\" AS \"CustomerInstitution\" FROM \"ModelScenarioDetails1010\" d"
                + " LEFT JOIN \"User\" u ON u.\"UserID\" = d.\"CustomerID\" LEFT JOIN \"UserDetail1010\" ud ON ud.\"UserID\" = d.\"CustomerID\""
                + " WHERE d.\"ScenarioID\" = @p0", ScenarioID).FirstOrDefault();
        }

        /// <summary>The details of a scenario, status, country, representative and customer (0: any), country default or not (IsCountryDefault 0/1, -1 any), sorted and paged.</summary>
        public CEModelScenarioDetails1010s GetByForeignKey(int ScenarioID = 0, int StatusID = 0, int CountryID = 0, int BDUserID = 0, int CustomerID = 0, int IsCountryDefault = -1, enColModelScenarioDetails1010 SortColumn = enColModelScenarioDetails1010.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "ScenarioID", ScenarioID, "StatusID", StatusID, "CountryID", CountryID,
                "BDUserID", BDUserID, "CustomerID", CustomerID, "IsCountryDefault", IsCountryDefault);
        }

        /// <summary>Inserts or updates the details (one per scenario, new ones "saved"); returns them with their key.</summary>
        public CEModelScenarioDetails1010 Save(CEAppSettings appSettings, CEModelScenarioDetails1010 item, string comment = "", bool deepSave = false)
        {
            if (item.ModelScenarioDetailsID == 0)
            {
                object existing = ScalarBase("SELECT \"ModelScenarioDetailsID\" FROM \"ModelScenarioDetails1010\" WHERE \"ScenarioID\" = @p0", item.ScenarioID);
                item.ModelScenarioDetailsID = existing == null ? 0 : Convert.ToInt32(existing);
            }
            if (item.StatusID == 0)
            {
                item.StatusID = (int)enCEModelScenarioStatus1010.Saved;
            }
            return SaveBase(item, deepSave);
        }
    }
}
