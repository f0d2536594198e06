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
    /// Country a user works in.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CECountry984
    {
        [DataMember]
        public int CountryID { get; set; }

        [DataMember]
        public string Name { get; set; }
    }

    /// <summary>
    /// List of CECountry984.
    /// </summary>
    [Serializable]
    public class CECountry984s : CEntityListBase<CECountry984>
    {
    }

    /// <summary>
    /// Columns of CECountry984, for sorting and filtering.
    /// </summary>
    public enum enColCountry984
    {
        None,
        CountryID,
        Name
    }
}

namespace Project984.Service.Client
{
    /// <summary>
    /// Client of the "Country984" table.
    /// </summary>
    public class CSCCountry984 : CSCBase<CSCCountry984, CECountry984, CECountry984s, enColCountry984>
    {
        /// <summary>All rows, sorted and paged.</summary>
        public CECountry984s GetByForeignKey(enColCountry984 SortColumn = enColCountry984.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum);
        }
    }
}
