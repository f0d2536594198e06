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
    /// RepositoryResourceCountry947
    /// </summary>
    [Serializable]
    [DataContract]
    public class CERepositoryResourceCountry947
    {
        [DataMember]
        public int RepositoryResourceCountryID { get; set; }

        [DataMember]
        public int ResourceID { get; set; }

        [DataMember]
        public int CountryID { get; set; }
    }

    /// <summary>
    /// List of CERepositoryResourceCountry947.
    /// </summary>
    [Serializable]
    public class CERepositoryResourceCountry947s : CEntityListBase<CERepositoryResourceCountry947>
    {
    }

    /// <summary>
    /// Columns of CERepositoryResourceCountry947, for sorting and filtering.
    /// </summary>
    public enum enColRepositoryResourceCountry947
    {
        None,
        RepositoryResourceCountryID,
        ResourceID,
        CountryID,
        NIL
    }
}

namespace Project947.Service.Client
{
    /// <summary>
    /// Client of the "RepositoryResourceCountry947" table.
    /// </summary>
    public class CSCRepositoryResourceCountry947 : CSCBase<CSCRepositoryResourceCountry947, CERepositoryResourceCountry947, CERepositoryResourceCountry947s, enColRepositoryResourceCountry947>
    {
        /// <summary>The rows that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CERepositoryResourceCountry947s GetByForeignKey(int ResourceID = 0, int CountryID = 0, enColRepositoryResourceCountry947 SortColumn = enColRepositoryResourceCountry947.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "ResourceID", ResourceID, "CountryID", CountryID);
        }
    }
}
