using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Base.Service.Client;
using Project895.Business.Entities;

namespace Project895.Business.Entities
{
    /// <summary>
    /// Kind of comparator a study uses.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEComparatorType895
    {
        [DataMember]
        public int ComparatorTypeID { get; set; }

        [DataMember]
        public string Name { get; set; }
    }

    /// <summary>
    /// List of CEComparatorType895.
    /// </summary>
    [Serializable]
    public class CEComparatorType895s : CEntityListBase<CEComparatorType895>
    {
    }

    /// <summary>
    /// Columns of CEComparatorType895, for sorting and filtering.
    /// </summary>
    public enum enColComparatorType895
    {
        None,
        ComparatorTypeID,
        Name
    }

    /// <summary>
    /// Comparator types.
    /// </summary>
    public enum enCEComparatorType895
    {
        Placebo = 1,
        Active = 2
    }
}

namespace Project895.Service.Client
{
    /// <summary>
    /// Client of the "ComparatorType895" table.
    /// </summary>
    public class CSCComparatorType895 : CSCBase<CSCComparatorType895, CEComparatorType895, CEComparatorType895s, enColComparatorType895>
    {
        /// <summary>All rows, sorted and paged.</summary>
        public CEComparatorType895s GetByForeignKey(enColComparatorType895 SortColumn = enColComparatorType895.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum);
        }
    }
}
