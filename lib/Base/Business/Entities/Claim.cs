using System;
using System.Runtime.Serialization;
using Base.Business.Entities;

namespace Base.Business.Entities
{
    /// <summary>
    /// Claim of a value message.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEClaim
    {
        [DataMember]
        public int ClaimID { get; set; }

        [DataMember]
        public int ClaimTypeID { get; set; }

        [DataMember]
        public int BadgeID { get; set; }

        [DataMember]
        public int ValueMessageID { get; set; }

        [DataMember]
        public int StatementID { get; set; }

        [DataMember]
        public int EditorGroupID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string UserFullName { get; set; }

        [DataMember]
        public CEClaimPlatforms Platforms { get; set; }
    }

    /// <summary>
    /// List of CEClaim.
    /// </summary>
    [Serializable]
    public class CEClaims : CEntityListBase<CEClaim>
    {
    }

    /// <summary>
    /// Columns of CEClaim.
    /// </summary>
    public enum enColClaim
    {
        None,
        ClaimID,
        ClaimTypeID,
        BadgeID,
        ValueMessageID,
        StatementID,
        EditorGroupID,
        Name,
        UserFullName
    }
}

namespace Base.Service.Client
{
    /// <summary>
    /// Client of the "Claim" table.
    /// </summary>
    public class CSCClaim : CSCBase<CSCClaim, CEClaim, CEClaims, enColClaim>
    {
        /// <summary>The row with this key, or null.</summary>
        public CEClaim GetByPrimaryKey(int ClaimID, bool DeepLoad = false)
        {
            return GetByPrimaryKeyBase(ClaimID, DeepLoad);
        }

        /// <summary>The rows that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEClaims GetByForeignKey(int ClaimTypeID = 0, int BadgeID = 0, int ValueMessageID = 0, int StatementID = 0, int EditorGroupID = 0, int CanAdmin = -1, enColClaim SortColumn = enColClaim.UserFullName, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "ClaimTypeID", ClaimTypeID, "BadgeID", BadgeID, "ValueMessageID", ValueMessageID, "StatementID", StatementID, "EditorGroupID", EditorGroupID);
        }

        /// <summary>Inserts or updates the item; returns it with its key.</summary>
        public CEClaim Save(CEAppSettings appSettings, CEClaim item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }

        /// <summary>Deletes the item.</summary>
        public bool Delete(CEAppSettings appSettings, CEClaim item)
        {
            return DeleteBase(item);
        }
    }
}
