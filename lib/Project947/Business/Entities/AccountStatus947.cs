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
    /// AccountStatus947
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEAccountStatus947
    {
        [DataMember]
        public int AccountStatusID { get; set; }

        [DataMember]
        public string Name { get; set; }
    }

    /// <summary>
    /// List of CEAccountStatus947.
    /// </summary>
    [Serializable]
    public class CEAccountStatus947s : CEntityListBase<CEAccountStatus947>
    {
    }

    /// <summary>
    /// Columns of CEAccountStatus947, for sorting and filtering.
    /// </summary>
    public enum enColAccountStatus947
    {
        None,
        AccountStatusID,
        Name
    }
}

namespace Project947.Service.Client
{
    /// <summary>
    /// Client of the "AccountStatus947" table.
    /// </summary>
    public class CSCAccountStatus947 : CSCBase<CSCAccountStatus947, CEAccountStatus947, CEAccountStatus947s, enColAccountStatus947>
    {
        /// <summary>All rows, sorted and paged.</summary>
        public CEAccountStatus947s GetByForeignKey(enColAccountStatus947 SortColumn = enColAccountStatus947.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum);
        }
    }
}
