/*
 * Serves the list of key opinion leader roles, each an ID and a Name, through a sorted and paged
 * read of the whole table. The Names of these rows are what the role-detail client maps onto its
 * link rows by KeyOpinionLeaderRoleID.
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
    /// KeyOpinionLeaderRole947
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEKeyOpinionLeaderRole947
    {
        /// <summary>
        /// The key that link rows in the role-detail table carry as KeyOpinionLeaderRoleID.
        /// </summary>
        [DataMember]
        public int KeyOpinionLeaderRoleID { get; set; }

        [DataMember]
        public string Name { get; set; }
    }

    /// <summary>
    /// List of CEKeyOpinionLeaderRole947.
    /// </summary>
    [Serializable]
    public class CEKeyOpinionLeaderRole947s : CEntityListBase<CEKeyOpinionLeaderRole947>
    {
    }

    /// <summary>
    /// Columns of CEKeyOpinionLeaderRole947, for sorting and filtering.
    /// </summary>
    public enum enColKeyOpinionLeaderRole947
    {
        None,
        KeyOpinionLeaderRoleID,
        Name,
        KeyOpinionLeaderRole947
    }
}

namespace Project947.Service.Client
{
    /// <summary>
    /// Client of the "KeyOpinionLeaderRole947" table.
    /// </summary>
    public class CSCKeyOpinionLeaderRole947 : CSCBase<CSCKeyOpinionLeaderRole947, CEKeyOpinionLeaderRole947, CEKeyOpinionLeaderRole947s, enColKeyOpinionLeaderRole947>
    {
        /// <summary>All rows, sorted and paged.</summary>
        public CEKeyOpinionLeaderRole947s GetByForeignKey(enColKeyOpinionLeaderRole947 SortColumn = enColKeyOpinionLeaderRole947.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            // Sort column, direction, page size and page number go to the base unchanged. No
            // filter column is named, so every role row is a candidate.
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum);
        }
    }
}
