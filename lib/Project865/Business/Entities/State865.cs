using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Base.Service.Client;
using Project865.Business.Entities;

namespace Project865.Business.Entities
{
    /// <summary>
    /// A US state; Cities are filled for the client lookup.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEState865
    {
        [DataMember]
        public int StateID { get; set; }

        [DataMember]
        public string Value { get; set; }

        [DataMember]
        public string Abbrev { get; set; }

        [DataMember]
        public CECity865[] Cities { get; set; }
    }

    /// <summary>
    /// List of CEState865.
    /// </summary>
    [Serializable]
    public class CEState865s : CEntityListBase<CEState865>
    {
    }

    /// <summary>
    /// Columns of CEState865, for sorting and filtering.
    /// </summary>
    public enum enColState865
    {
        None,
        StateID,
        Value,
        Abbrev
    }

    /// <summary>
    /// Extra (derived) columns of CEState865 lists.
    /// </summary>
    public enum enColState865Ext
    {

    }
}

namespace Project865.Service.Client
{
    /// <summary>
    /// Client of the "State865" table.
    /// </summary>
    public class CSCState865 : CSCBase<CSCState865, CEState865, CEState865s, enColState865>
    {
        /// <summary>The item with this key, or null; with its child lists when DeepLoad.</summary>
        public CEState865 GetByPrimaryKey(int StateID, bool DeepLoad = false)
        {
            return GetByPrimaryKeyBase(StateID, DeepLoad);
        }

        /// <summary>All states, sorted and paged.</summary>
        public CEState865s GetByForeignKey(enColState865 SortColumn = enColState865.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum);
        }
    }
}
