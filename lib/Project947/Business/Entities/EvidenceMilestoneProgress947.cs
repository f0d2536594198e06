/*
 * Defines the EvidenceMilestoneProgress947 lookup row, an integer key and a name, with its list
 * type and column enum. It also defines a client that returns the table's rows sorted and paged
 * through the shared base.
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
    /// EvidenceMilestoneProgress947
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEEvidenceMilestoneProgress947
    {
        /// <summary>
        /// Key and Name are the only properties marked DataMember, so they are the only ones the
        /// DataContract serializer writes.
        /// </summary>
        [DataMember]
        public int EvidenceMilestoneProgressID { get; set; }

        [DataMember]
        public string Name { get; set; }
    }

    /// <summary>
    /// List of CEEvidenceMilestoneProgress947.
    /// </summary>
    [Serializable]
    public class CEEvidenceMilestoneProgress947s : CEntityListBase<CEEvidenceMilestoneProgress947>
    {
    }

    /// <summary>
    /// Columns of CEEvidenceMilestoneProgress947, for sorting and filtering.
    /// </summary>
    public enum enColEvidenceMilestoneProgress947
    {
        /// <summary>
        /// The last member has no matching property in CEEvidenceMilestoneProgress947. Members
        /// number from 0 in order, so None is the default SortColumn.
        /// </summary>
        None,
        EvidenceMilestoneProgressID,
        Name,
        EvidenceMilestoneProgress947
    }
}

namespace Project947.Service.Client
{
    /// <summary>
    /// Client of the "EvidenceMilestoneProgress947" table.
    /// </summary>
    public class CSCEvidenceMilestoneProgress947 : CSCBase<CSCEvidenceMilestoneProgress947, CEEvidenceMilestoneProgress947, CEEvidenceMilestoneProgress947s, enColEvidenceMilestoneProgress947>
    {
        /// <summary>All rows, sorted and paged.</summary>
        public CEEvidenceMilestoneProgress947s GetByForeignKey(enColEvidenceMilestoneProgress947 SortColumn = enColEvidenceMilestoneProgress947.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum);
        }
    }
}
