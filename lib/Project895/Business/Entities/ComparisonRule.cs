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
    /// Rule for comparing products.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEComparisonRule895
    {
        [DataMember]
        public int ComparisonRuleID { get; set; }

        [DataMember]
        public string Name { get; set; }
    }

    /// <summary>
    /// List of CEComparisonRule895.
    /// </summary>
    [Serializable]
    public class CEComparisonRule895s : CEntityListBase<CEComparisonRule895>
    {
    }

    /// <summary>
    /// Columns of CEComparisonRule895, for sorting and filtering.
    /// </summary>
    public enum enColComparisonRule895
    {
        None,
        ComparisonRuleID,
        Name
    }

    /// <summary>
    /// Comparison rules.
    /// </summary>
    public enum enCEComparisonRule895
    {
        Lower = 1,
        Higher = 2
    }
}

namespace Project895.Service.Client
{
    /// <summary>
    /// Client of the "ComparisonRule895" table.
    /// </summary>
    public class CSCComparisonRule895 : CSCBase<CSCComparisonRule895, CEComparisonRule895, CEComparisonRule895s, enColComparisonRule895>
    {
        /// <summary>All rows, sorted and paged.</summary>
        public CEComparisonRule895s GetByForeignKey(enColComparisonRule895 SortColumn = enColComparisonRule895.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum);
        }
    }
}
