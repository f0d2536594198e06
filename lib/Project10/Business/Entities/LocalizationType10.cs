using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Base.Service.Client;
using Project10.Business.Entities;

namespace Project10.Business.Entities
{
    /// <summary>
    /// Localization type of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CELocalizationType10
    {
        [DataMember]
        public int LocalizationTypeID { get; set; }

        [DataMember]
        public string Name { get; set; }
    }

    /// <summary>
    /// List of CELocalizationType10.
    /// </summary>
    [Serializable]
    public class CELocalizationType10s : CEntityListBase<CELocalizationType10>
    {
    }

    /// <summary>
    /// Columns of CELocalizationType10, for sorting and filtering.
    /// </summary>
    public enum enColLocalizationType10
    {
        None,
        LocalizationTypeID,
        Name
    }
}

namespace Project10.Service.Client
{
    /// <summary>
    /// Client of the "LocalizationType10" table.
    /// </summary>
    public class CSCLocalizationType10 : CSCBase<CSCLocalizationType10, CELocalizationType10, CELocalizationType10s, enColLocalizationType10>
    {
        /// <summary>The localization types that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CELocalizationType10s GetByForeignKey(enColLocalizationType10 SortColumn = enColLocalizationType10.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum);
        }
    }
}
