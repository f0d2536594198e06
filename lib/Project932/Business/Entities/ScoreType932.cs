using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Base.Service.Client;
using Project932.Business.Entities;

namespace Project932.Business.Entities
{
    /// <summary>
    /// A type of hospital score.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEScoreType932
    {
        [DataMember]
        public int ScoreTypeID { get; set; }

        [DataMember]
        public string Name { get; set; }
    }

    /// <summary>
    /// List of CEScoreType932.
    /// </summary>
    [Serializable]
    public class CEScoreType932s : CEntityListBase<CEScoreType932>
    {
    }

    /// <summary>
    /// Columns of CEScoreType932, for sorting and filtering.
    /// </summary>
    public enum enColScoreType932
    {
        ALL_COLUMNS,
        ScoreTypeID,
        Name
    }
}

namespace Project932.Service.Client
{
    /// <summary>
    /// Client of the "ScoreType932" table.
    /// </summary>
    public class CSCScoreType932 : CSCBase<CSCScoreType932, CEScoreType932, CEScoreType932s, enColScoreType932>
    {
        /// <summary>All score types, sorted and paged.</summary>
        public CEScoreType932s GetByForeignKey(enColScoreType932 SortColumn = enColScoreType932.ALL_COLUMNS, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum);
        }
    }
}
