using System;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Base.Service.Client;
using Project974.Business.Entities;

namespace Project974.Business.Entities
{
    /// <summary>
    /// Account status of a registered user (pending, approved, denied).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEAccountStatus974
    {
        [DataMember]
        public int AccountStatusID { get; set; }

        [DataMember]
        public string Name { get; set; }
    }

    /// <summary>
    /// List of CEAccountStatus974.
    /// </summary>
    [Serializable]
    public class CEAccountStatus974s : CEntityListBase<CEAccountStatus974>
    {
    }

    /// <summary>
    /// Columns of CEAccountStatus974, for sorting and filtering.
    /// </summary>
    public enum enColAccountStatus974
    {
        None,
        AccountStatusID,
        Name
    }

    /// <summary>
    /// Keys of the AccountStatus974 rows; Enabled is the approved status that lets a user log in.
    /// </summary>
    public enum enCEAccountStatus974
    {
        Pending = 1,
        Enabled = 2,
        Denied = 3
    }

    /// <summary>
    /// Steps of the registration process, stored as the user detail's AccountStatusID (keys of enCEAccountStatus974).
    /// </summary>
    public enum enAccountStatus974
    {
        Pending = (int)enCEAccountStatus974.Pending,
        Approved = (int)enCEAccountStatus974.Enabled,
        Denied = (int)enCEAccountStatus974.Denied
    }
}

namespace Project974.Service.Client
{
    /// <summary>
    /// Client of the "AccountStatus974" table.
    /// </summary>
    public class CSCAccountStatus974 : CSCBase<CSCAccountStatus974, CEAccountStatus974, CEAccountStatus974s, enColAccountStatus974>
    {
        /// <summary>All statuses, sorted and paged.</summary>
        public CEAccountStatus974s GetByForeignKey(enColAccountStatus974 SortColumn = enColAccountStatus974.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum);
        }
    }
}
