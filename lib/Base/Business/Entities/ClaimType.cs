using System;
using System.Runtime.Serialization;
using Base.Business.Entities;

namespace Base.Business.Entities
{
    /// <summary>
    /// Type of a claim.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEClaimType
    {
        [DataMember]
        public int ClaimTypeID { get; set; }

        [DataMember]
        public string ClaimTypeCode { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public bool IsRestrictedAccess { get; set; }
    }

    /// <summary>
    /// List of CEClaimType.
    /// </summary>
    [Serializable]
    public class CEClaimTypes : CEntityListBase<CEClaimType>
    {
    }

    /// <summary>
    /// Columns of CEClaimType.
    /// </summary>
    public enum enColClaimType
    {
        None,
        ClaimTypeID,
        ClaimTypeCode,
        Name,
        IsRestrictedAccess
    }
}

namespace Base.Service.Client
{
    /// <summary>
    /// Client of the "ClaimType" table.
    /// </summary>
    public class CSCClaimType : CSCBase<CSCClaimType, CEClaimType, CEClaimTypes, enColClaimType>
    {
        /// <summary>The rows that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEClaimTypes GetByForeignKey(int IsRestrictedAccess = -1, enColClaimType SortColumn = enColClaimType.ClaimTypeCode, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "IsRestrictedAccess", IsRestrictedAccess < 0 ? null : (object)(IsRestrictedAccess == 1));
        }
    }
}
