/*
 * Links resources to design types. Each CERepositoryResourceDesignType947 row pairs one ResourceID
 * with one DesignTypeID, CERepositoryResourceDesignType947s holds lists of such rows, and the enum
 * names the columns a caller can sort by. CSCRepositoryResourceDesignType947.GetByForeignKey
 * passes both IDs as name/value filter pairs, together with the sort and paging arguments,
 * straight to GetByForeignKeyBase, so all filtering and paging happen there.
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
    /// RepositoryResourceDesignType947
    /// </summary>
    [Serializable]
    [DataContract]
    public class CERepositoryResourceDesignType947
    {
        /// <summary>
        /// Key of the link row itself, separate from the two IDs it links.
        /// </summary>
        [DataMember]
        public int RepositoryResourceDesignTypeID { get; set; }

        [DataMember]
        public int ResourceID { get; set; }

        [DataMember]
        public int DesignTypeID { get; set; }
    }

    /// <summary>
    /// List of CERepositoryResourceDesignType947.
    /// </summary>
    [Serializable]
    public class CERepositoryResourceDesignType947s : CEntityListBase<CERepositoryResourceDesignType947>
    {
    }

    /// <summary>
    /// Columns of CERepositoryResourceDesignType947, for sorting and filtering.
    /// </summary>
    public enum enColRepositoryResourceDesignType947
    {
        /// <summary>
        /// Members take implicit values from 0 in declaration order, so inserting a member
        /// renumbers every member after it.
        /// </summary>
        None,
        RepositoryResourceDesignTypeID,
        ResourceID,
        DesignTypeID,
        NIL
    }
}

namespace Project947.Service.Client
{
    /// <summary>
    /// Client of the "RepositoryResourceDesignType947" table.
    /// </summary>
    public class CSCRepositoryResourceDesignType947 : CSCBase<CSCRepositoryResourceDesignType947, CERepositoryResourceDesignType947, CERepositoryResourceDesignType947s, enColRepositoryResourceDesignType947>
    {
        /// <summary>The rows that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CERepositoryResourceDesignType947s GetByForeignKey(int ResourceID = 0, int DesignTypeID = 0, enColRepositoryResourceDesignType947 SortColumn = enColRepositoryResourceDesignType947.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            // The filter column names are plain strings that the compiler does not tie to the
            // properties, so renaming a property leaves these unchanged.
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "ResourceID", ResourceID, "DesignTypeID", DesignTypeID);
        }
    }
}
