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
    /// Profile field type of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEProfileFieldType10
    {
        [DataMember]
        public int ProfileFieldTypeID { get; set; }

        [DataMember]
        public string Name { get; set; }
    }

    /// <summary>
    /// List of CEProfileFieldType10.
    /// </summary>
    [Serializable]
    public class CEProfileFieldType10s : CEntityListBase<CEProfileFieldType10>
    {
    }

    /// <summary>
    /// Columns of CEProfileFieldType10, for sorting and filtering.
    /// </summary>
    public enum enColProfileFieldType10
    {
        None,
        ProfileFieldTypeID,
        Name
    }
}

namespace Project10.Service.Client
{
    /// <summary>
    /// Client of the "ProfileFieldType10" table.
    /// </summary>
    public class CSCProfileFieldType10 : CSCBase<CSCProfileFieldType10, CEProfileFieldType10, CEProfileFieldType10s, enColProfileFieldType10>
    {
        /// <summary>The profile field types that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEProfileFieldType10s GetByForeignKey(enColProfileFieldType10 SortColumn = enColProfileFieldType10.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum);
        }
    }
}
