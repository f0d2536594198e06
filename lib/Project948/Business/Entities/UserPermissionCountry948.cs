using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Base.Service.Client;
using Project948.Business.Entities;

namespace Project948.Business.Entities
{
    /// <summary>
    /// A country a user permission applies to.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEUserPermissionCountry948
    {
        [DataMember]
        public int UserPermissionCountryID { get; set; }

        [DataMember]
        public int UserPermissionID { get; set; }

        [DataMember]
        public int CountryID { get; set; }

        [DataMember]
        public int UserID { get; set; }
    }

    /// <summary>
    /// List of CEUserPermissionCountry948.
    /// </summary>
    [Serializable]
    public class CEUserPermissionCountry948s : CEntityListBase<CEUserPermissionCountry948>
    {
    }

    /// <summary>
    /// Columns of CEUserPermissionCountry948, for sorting and filtering.
    /// </summary>
    public enum enColUserPermissionCountry948
    {
        None,
        UserPermissionCountryID,
        UserPermissionID,
        CountryID,
        UserID
    }
}

namespace Project948.Service.Client
{
    /// <summary>
    /// Client of the "UserPermissionCountry948" table.
    /// </summary>
    public class CSCUserPermissionCountry948 : CSCBase<CSCUserPermissionCountry948, CEUserPermissionCountry948, CEUserPermissionCountry948s, enColUserPermissionCountry948>
    {
        /// <summary>The user permission countries of UserPermissionID, CountryID and UserID (0: any), sorted and paged.</summary>
        public CEUserPermissionCountry948s GetByForeignKey(int UserPermissionID = 0, int CountryID = 0, int UserID = 0, enColUserPermissionCountry948 SortColumn = enColUserPermissionCountry948.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "UserPermissionID", UserPermissionID, "CountryID", CountryID, "UserID", UserID);
        }
    }
}
