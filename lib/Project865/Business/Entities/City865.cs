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
    /// A city of a state.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CECity865
    {
        [DataMember]
        public int CityID { get; set; }

        [DataMember]
        public int StateID { get; set; }

        [DataMember]
        public string Value { get; set; }

        [DataMember]
        public string Payer { get; set; }
    }

    /// <summary>
    /// List of CECity865.
    /// </summary>
    [Serializable]
    public class CECity865s : CEntityListBase<CECity865>
    {
    }

    /// <summary>
    /// Columns of CECity865, for sorting and filtering.
    /// </summary>
    public enum enColCity865
    {
        None,
        CityID,
        StateID,
        Value,
        Payer
    }
}

namespace Project865.Service.Client
{
    /// <summary>
    /// Client of the "City865" table.
    /// </summary>
    public class CSCCity865 : CSCBase<CSCCity865, CECity865, CECity865s, enColCity865>
    {
        /// <summary>The cities of StateID (0: any), sorted and paged.</summary>
        public CECity865s GetByForeignKey(int StateID = 0, enColCity865 SortColumn = enColCity865.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "StateID", StateID);
        }
    }
}
