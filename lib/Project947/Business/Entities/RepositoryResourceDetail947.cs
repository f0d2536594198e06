/*
 * Keeps a publication date for each resource and reads it back by resource.
 * CSCRepositoryResourceDetail947.GetByPrimaryKey looks the row up by ResourceID rather than by
 * RepositoryResourceDetailID, so each resource is treated as having at most one detail row.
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
    /// RepositoryResourceDetail947
    /// </summary>
    [Serializable]
    [DataContract]
    public class CERepositoryResourceDetail947
    {
        [DataMember]
        public int RepositoryResourceDetailID { get; set; }

        [DataMember]
        public int ResourceID { get; set; }

        /// <summary>
        /// Nullable, so a detail row can exist without a publication date.
        /// </summary>
        [DataMember]
        public DateTime? PublicationDate { get; set; }
    }

    /// <summary>
    /// List of CERepositoryResourceDetail947.
    /// </summary>
    [Serializable]
    public class CERepositoryResourceDetail947s : CEntityListBase<CERepositoryResourceDetail947>
    {
    }

    /// <summary>
    /// Columns of CERepositoryResourceDetail947, for sorting and filtering.
    /// </summary>
    public enum enColRepositoryResourceDetail947
    {
        None,
        RepositoryResourceDetailID,
        ResourceID,
        PublicationDate
    }
}

namespace Project947.Service.Client
{
    /// <summary>
    /// Client of the "RepositoryResourceDetail947" table.
    /// </summary>
    public class CSCRepositoryResourceDetail947 : CSCBase<CSCRepositoryResourceDetail947, CERepositoryResourceDetail947, CERepositoryResourceDetail947s, enColRepositoryResourceDetail947>
    {
        /// <summary>The row of ResourceID, or null.</summary>
        public CERepositoryResourceDetail947 GetByPrimaryKey(int ResourceID, bool DeepLoad = false)
        {
            // ResourceID 0 returns null without querying. Any other value asks for page 1 of size
            // 1 with no sort column, and FirstOrDefault gives null when nothing matches; if two
            // rows carry ResourceID 7, whichever comes first is returned.
            return ResourceID == 0 ? null : GetByForeignKeyBase(null, true, 1, 1, "ResourceID", ResourceID).FirstOrDefault();
        }
    }
}
