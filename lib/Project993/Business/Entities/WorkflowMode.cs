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
    /// Workflow mode of a scenario (simple or detailed).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEWorkflowMode993
    {
        [DataMember]
        public int WorkflowModeID { get; set; }

        [DataMember]
        public string Name { get; set; }
    }

    /// <summary>
    /// List of CEWorkflowMode993.
    /// </summary>
    [Serializable]
    public class CEWorkflowMode993s : CEntityListBase<CEWorkflowMode993>
    {
    }

    /// <summary>
    /// Columns of CEWorkflowMode993, for sorting and filtering.
    /// </summary>
    public enum enColWorkflowMode993
    {
        None,
        WorkflowModeID,
        Name
    }

    /// <summary>
    /// Workflow modes.
    /// </summary>
    public enum enCEWorkflowMode993
    {
        Simple = 1,
        Detailed = 2
    }

    /// <summary>
    /// Workflow modes of the scenarios of an export.
    /// </summary>
    public enum enScenarioWorkflowMode993
    {
        None = 0,
        Simple = 1,
        Detailed = 2,
        IncrementalSimple = 3
    }
}

namespace Project993.Service.Client
{
    /// <summary>
    /// Client of the "WorkflowMode993" table.
    /// </summary>
    public class CSCWorkflowMode993 : CSCBase<CSCWorkflowMode993, CEWorkflowMode993, CEWorkflowMode993s, enColWorkflowMode993>
    {
        /// <summary>The rows matching the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEWorkflowMode993s GetByForeignKey(enColWorkflowMode993 SortColumn = enColWorkflowMode993.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum);
        }
    }
}
