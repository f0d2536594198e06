/*
 * Links resources to publication types. Each CERepositoryResourcePublicationType947 row holds one
 * ResourceID and one PublicationTypeID, and CERepositoryResourcePublicationType947s is the list
 * the client returns. GetByForeignKey hands both IDs to GetByForeignKeyBase as named filters,
 * together with the sort column, direction and page settings, so the base client alone decides
 * which rows come back and in what order.
 */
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
    /// RepositoryResourcePublicationType947
    /// </summary>
    [Serializable]
    [DataContract]
    public class CERepositoryResourcePublicationType947
    {
        /// <summary>
        /// The link row's own key, distinct from ResourceID and PublicationTypeID.
        /// </summary>
        [DataMember]
        public int RepositoryResourcePublicationTypeID { get; set; }

        [DataMember]
        public int ResourceID { get; set; }

        [DataMember]
        public int PublicationTypeID { get; set; }
    }

    /// <summary>
    /// List of CERepositoryResourcePublicationType947.
    /// </summary>
    [Serializable]
    public class CERepositoryResourcePublicationType947s : CEntityListBase<CERepositoryResourcePublicationType947>
    {
    }

    /// <summary>
    /// Columns of CERepositoryResourcePublicationType947, for sorting and filtering.
    /// </summary>
    public enum enColRepositoryResourcePublicationType947
    {
        /// <summary>
        /// With no explicit values, members are numbered from 0 in order, so adding one in the
        /// middle shifts the numbers of all later members.
        /// </summary>
        None,
        RepositoryResourcePublicationTypeID,
        ResourceID,
        PublicationTypeID,
        NIL
    }
}

namespace Project947.Service.Client
{
    /// <summary>
    /// Client of the "RepositoryResourcePublicationType947" table.
    /// </summary>
    public class CSCRepositoryResourcePublicationType947 : CSCBase<CSCRepositoryResourcePublicationType947, CERepositoryResourcePublicationType947, CERepositoryResourcePublicationType947s, enColRepositoryResourcePublicationType947>
    {
        /// <summary>The rows that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CERepositoryResourcePublicationType947s GetByForeignKey(int ResourceID = 0, int PublicationTypeID = 0, enColRepositoryResourcePublicationType947 SortColumn = enColRepositoryResourcePublicationType947.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            // The column names are string literals that the compiler does not check against the
            // properties, so renaming a property does not update them.
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "ResourceID", ResourceID, "PublicationTypeID", PublicationTypeID);
        }
    }
}
