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
    /// Chart type an end point is drawn with.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEChartType895
    {
        [DataMember]
        public int ChartTypeID { get; set; }

        [DataMember]
        public string Name { get; set; }
    }

    /// <summary>
    /// List of CEChartType895.
    /// </summary>
    [Serializable]
    public class CEChartType895s : CEntityListBase<CEChartType895>
    {
    }

    /// <summary>
    /// Columns of CEChartType895, for sorting and filtering.
    /// </summary>
    public enum enColChartType895
    {
        None,
        ChartTypeID,
        Name
    }

    /// <summary>
    /// Chart types.
    /// </summary>
    public enum enCEChartType895
    {
        Bar = 1,
        Line = 2
    }
}

namespace Project895.Service.Client
{
    /// <summary>
    /// Client of the "ChartType895" table.
    /// </summary>
    public class CSCChartType895 : CSCBase<CSCChartType895, CEChartType895, CEChartType895s, enColChartType895>
    {
        /// <summary>All rows, sorted and paged.</summary>
        public CEChartType895s GetByForeignKey(enColChartType895 SortColumn = enColChartType895.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum);
        }
    }
}
