using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Base.Service.Client;
using Project895.Business.Entities;

namespace Project895.Business.Entities
{
    /// <summary>
    /// Registration details of a user (one row per user).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEUserDetail895
    {
        [DataMember]
        public int UserID { get; set; }

        [DataMember]
        public bool IsApproved { get; set; }

        [DataMember]
        public bool IsViewIntro { get; set; }

        [DataMember]
        public string RegistrationCode { get; set; }

        [DataMember]
        public string VerificationCode { get; set; }
    }

    /// <summary>
    /// List of CEUserDetail895.
    /// </summary>
    [Serializable]
    public class CEUserDetail895s : CEntityListBase<CEUserDetail895>
    {
    }

    /// <summary>
    /// Columns of CEUserDetail895, for sorting and filtering.
    /// </summary>
    public enum enColUserDetail895
    {
        None,
        UserID,
        IsApproved,
        IsViewIntro,
        RegistrationCode,
        VerificationCode
    }
}

namespace Project895.Service.Client
{
    /// <summary>
    /// Client of the "UserDetail895" table.
    /// </summary>
    public class CSCUserDetail895 : CSCBase<CSCUserDetail895, CEUserDetail895, CEUserDetail895s, enColUserDetail895>
    {
        /// <summary>The row with this key, or null.</summary>
        public CEUserDetail895 GetByPrimaryKey(int UserID, bool DeepLoad = false)
        {
            return GetByPrimaryKeyBase(UserID, DeepLoad);
        }

        /// <summary>The details of a user (0: any), approved or not (-1: any).</summary>
        public CEUserDetail895s GetByForeignKey(int UserID = 0, int IsApproved = -1, enColUserDetail895 SortColumn = enColUserDetail895.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "UserID", UserID, "IsApproved", IsApproved < 0 ? null : (object)(IsApproved == 1));
        }

        /// <summary>Inserts or updates the row of this UserID (a key the caller gives); returns it.</summary>
        public CEUserDetail895 Save(CEAppSettings appSettings, CEUserDetail895 item, string comment = "", bool deepSave = false)
        {
            ScalarBase("INSERT INTO \"UserDetail895\" (\"UserID\") VALUES (@p0) ON CONFLICT DO NOTHING", item.UserID);
            return SaveBase(item, deepSave);
        }
    }
}
