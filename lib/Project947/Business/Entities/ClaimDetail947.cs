using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Project947.Business.Entities;
using Base.Service.Client;

namespace Project947.Business.Entities
{
    /// <summary>
    /// ClaimDetail947
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEClaimDetail947
    {
        [DataMember]
        public int ClaimDetailID { get; set; }

        [DataMember]
        public int ClaimID { get; set; }

        [DataMember]
        public bool IsGlobal { get; set; }
    }

    /// <summary>
    /// List of CEClaimDetail947.
    /// </summary>
    [Serializable]
    public class CEClaimDetail947s : CEntityListBase<CEClaimDetail947>
    {
    }

    /// <summary>
    /// Columns of CEClaimDetail947, for sorting and filtering.
    /// </summary>
    public enum enColClaimDetail947
    {
        None,
        ClaimDetailID,
        ClaimID,
        IsGlobal
    }
}

namespace Project947.Service.Client
{
    /// <summary>
    /// Client of the "ClaimDetail947" table.
    /// </summary>
    public class CSCClaimDetail947 : CSCBase<CSCClaimDetail947, CEClaimDetail947, CEClaimDetail947s, enColClaimDetail947>
    {
        /// <summary>The row of ClaimID, or null.</summary>
        public CEClaimDetail947 GetByPrimaryKey(int ClaimID)
        {
            return ClaimID == 0 ? null : GetByForeignKeyBase(null, true, 1, 1, "ClaimID", ClaimID).FirstOrDefault();
        }
    }
}
