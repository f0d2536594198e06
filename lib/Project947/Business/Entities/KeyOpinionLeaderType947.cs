/*
 * Serves the key opinion leader types, each with a Name, Description and IsActive flag, through a
 * sorted and paged read of the whole table. The type-detail client reads these rows to turn
 * KeyOpinionLeaderTypeID values into names.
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
    /// KeyOpinionLeaderType947
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEKeyOpinionLeaderType947
    {
        [DataMember]
        public int KeyOpinionLeaderTypeID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// Kept on the row and listed in the column enum, so it can be a sort column. The read
        /// below adds no filter on it.
        /// </summary>
        [DataMember]
        public bool IsActive { get; set; }
    }

    /// <summary>
    /// List of CEKeyOpinionLeaderType947.
    /// </summary>
    [Serializable]
    public class CEKeyOpinionLeaderType947s : CEntityListBase<CEKeyOpinionLeaderType947>
    {
    }

    /// <summary>
    /// Columns of CEKeyOpinionLeaderType947, for sorting and filtering.
    /// </summary>
    public enum enColKeyOpinionLeaderType947
    {
        None,
        KeyOpinionLeaderTypeID,
        Name,
        Description,
        IsActive,
        KeyOpinionLeaderType947
    }
}

namespace Project947.Service.Client
{
    /// <summary>
    /// Client of the "KeyOpinionLeaderType947" table.
    /// </summary>
    public class CSCKeyOpinionLeaderType947 : CSCBase<CSCKeyOpinionLeaderType947, CEKeyOpinionLeaderType947, CEKeyOpinionLeaderType947s, enColKeyOpinionLeaderType947>
    {
        /// <summary>All rows, sorted and paged.</summary>
        public CEKeyOpinionLeaderType947s GetByForeignKey(enColKeyOpinionLeaderType947 SortColumn = enColKeyOpinionLeaderType947.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            // All four arguments pass to the base as given, and no filter column is named, so
            // paging applies across every type row.
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum);
        }
    }
}
