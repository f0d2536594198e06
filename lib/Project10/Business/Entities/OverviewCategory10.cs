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
    /// Overview category of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEOverviewCategory10
    {
        [DataMember]
        public int OverviewCategoryID { get; set; }
    }

    /// <summary>
    /// List of CEOverviewCategory10.
    /// </summary>
    [Serializable]
    public class CEOverviewCategory10s : CEntityListBase<CEOverviewCategory10>
    {
    }

    /// <summary>
    /// Columns of CEOverviewCategory10, for sorting and filtering.
    /// </summary>
    public enum enColOverviewCategory10
    {
        None,
        OverviewCategoryID
    }
}

namespace Project10.Service.Client
{
    /// <summary>
    /// Client of the "OverviewCategory10" table.
    /// </summary>
    public class CSCOverviewCategory10 : CSCBase<CSCOverviewCategory10, CEOverviewCategory10, CEOverviewCategory10s, enColOverviewCategory10>
    {
    }
}
