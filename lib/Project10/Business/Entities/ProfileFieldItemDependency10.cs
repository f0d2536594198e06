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
    /// Profile field item dependency of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEProfileFieldItemDependency10
    {
        [DataMember]
        public int ProfileFieldItemDependencyID { get; set; }

        [DataMember]
        public int ProfileFieldID { get; set; }

        /// <summary>
        /// Nullable, as is LinkProfileFieldID02, so a dependency can hold one link, two or none.
        /// </summary>
        [DataMember]
        public int? LinkProfileFieldID01 { get; set; }

        [DataMember]
        public int? LinkProfileFieldID02 { get; set; }
    }

    /// <summary>
    /// List of CEProfileFieldItemDependency10.
    /// </summary>
    [Serializable]
    public class CEProfileFieldItemDependency10s : CEntityListBase<CEProfileFieldItemDependency10>
    {
    }

    /// <summary>
    /// Columns of CEProfileFieldItemDependency10, for sorting and filtering.
    /// </summary>
    public enum enColProfileFieldItemDependency10
    {
        /// <summary>
        /// None is the default SortColumn and names no property.
        /// </summary>
        None,
        ProfileFieldItemDependencyID,
        ProfileFieldID,
        LinkProfileFieldID01,
        LinkProfileFieldID02
    }
}

namespace Project10.Service.Client
{
    /// <summary>
    /// Client of the "ProfileFieldItemDependency10" table.
    /// </summary>
    public class CSCProfileFieldItemDependency10 : CSCBase<CSCProfileFieldItemDependency10, CEProfileFieldItemDependency10, CEProfileFieldItemDependency10s, enColProfileFieldItemDependency10>
    {
        /// <summary>The profile field item dependencys that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEProfileFieldItemDependency10s GetByForeignKey(int ProfileFieldID = 0, int LinkProfileFieldID_01 = 0, int LinkProfileFieldID_02 = 0, enColProfileFieldItemDependency10 SortColumn = enColProfileFieldItemDependency10.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            // The strings are the column names, which have no underscore; LinkProfileFieldID_01
            // and LinkProfileFieldID_02 fill LinkProfileFieldID01 and LinkProfileFieldID02, in
            // that order.
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "ProfileFieldID", ProfileFieldID, "LinkProfileFieldID01", LinkProfileFieldID_01, "LinkProfileFieldID02", LinkProfileFieldID_02);
        }
    }
}
