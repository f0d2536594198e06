using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Base.Service.Client;
using Project984.Business.Entities;

namespace Project984.Business.Entities
{
    /// <summary>
    /// Status of a user account (pending approval, active, denied).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEAccountStatus984
    {
        [DataMember]
        public int AccountStatusID { get; set; }

        [DataMember]
        public string Name { get; set; }
    }

    /// <summary>
    /// List of CEAccountStatus984.
    /// </summary>
    [Serializable]
    public class CEAccountStatus984s : CEntityListBase<CEAccountStatus984>
    {
    }

    /// <summary>
    /// Columns of CEAccountStatus984, for sorting and filtering.
    /// </summary>
    public enum enColAccountStatus984
    {
        None,
        AccountStatusID,
        Name
    }

    /// <summary>
    /// Account statuses (the rows of AccountStatus984; the same values as enCEAccountStatus).
    /// </summary>
    public enum enCEAccountStatus984
    {
        PENDING = 0,
        ACTIVE = 1,
        DENIED = 2
    }
}

namespace Project984.Service.Client
{
    /// <summary>
    /// Client of the "AccountStatus984" table.
    /// </summary>
    public class CSCAccountStatus984 : CSCBase<CSCAccountStatus984, CEAccountStatus984, CEAccountStatus984s, enColAccountStatus984>
    {
    }
}
