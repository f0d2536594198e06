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
    /// PublicationType947
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEPublicationType947
    {
        [DataMember]
        public int PublicationTypeID { get; set; }

        [DataMember]
        public string Name { get; set; }
    }

    /// <summary>
    /// List of CEPublicationType947.
    /// </summary>
    [Serializable]
    public class CEPublicationType947s : CEntityListBase<CEPublicationType947>
    {
    }

    /// <summary>
    /// Columns of CEPublicationType947, for sorting and filtering.
    /// </summary>
    public enum enColPublicationType947
    {
        None,
        PublicationTypeID,
        Name,
        PublicationType947
    }
}

namespace Project947.Service.Client
{
    /// <summary>
    /// Client of the "PublicationType947" table.
    /// </summary>
    public class CSCPublicationType947 : CSCBase<CSCPublicationType947, CEPublicationType947, CEPublicationType947s, enColPublicationType947>
    {
        /// <summary>All rows, sorted and paged.</summary>
        public CEPublicationType947s GetByForeignKey(enColPublicationType947 SortColumn = enColPublicationType947.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum);
        }
    }
}
