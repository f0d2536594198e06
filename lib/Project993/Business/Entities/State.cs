using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Base.Service.Client;
using Project993.Business.Entities;

namespace Project993.Business.Entities
{
    /// <summary>
    /// US state.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEState993
    {
        [DataMember]
        public int StateID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string ShortName { get; set; }
    }

    /// <summary>
    /// List of CEState993.
    /// </summary>
    [Serializable]
    public class CEState993s : CEntityListBase<CEState993>
    {
    }

    /// <summary>
    /// Columns of CEState993, for sorting and filtering.
    /// </summary>
    public enum enColState993
    {
        None,
        StateID,
        Name,
        ShortName
    }
}

namespace Project993.Service.Client
{
    /// <summary>
    /// Client of the "State993" table.
    /// </summary>
    public class CSCState993 : CSCBase<CSCState993, CEState993, CEState993s, enColState993>
    {
        /// <summary>The rows matching the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEState993s GetByForeignKey(enColState993 SortColumn = enColState993.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum);
        }
    }
}
