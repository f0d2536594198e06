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
    /// Section of the cleaning workflow.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEWorkflowSection993
    {
        [DataMember]
        public int SectionID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string MapImageName { get; set; }
    }

    /// <summary>
    /// List of CEWorkflowSection993.
    /// </summary>
    [Serializable]
    public class CEWorkflowSection993s : CEntityListBase<CEWorkflowSection993>
    {
    }

    /// <summary>
    /// Columns of CEWorkflowSection993, for sorting and filtering.
    /// </summary>
    public enum enColWorkflowSection993
    {
        None,
        SectionID,
        Name,
        MapImageName
    }

    /// <summary>
    /// Workflow sections.
    /// </summary>
    public enum enCEWorkflowSection993
    {
        Preparation = 1,
        TerminalCleaning = 2,
        DischargeCleaning = 3
    }
}

namespace Project993.Service.Client
{
    /// <summary>
    /// Client of the "WorkflowSection993" table.
    /// </summary>
    public class CSCWorkflowSection993 : CSCBase<CSCWorkflowSection993, CEWorkflowSection993, CEWorkflowSection993s, enColWorkflowSection993>
    {
        /// <summary>The rows matching the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEWorkflowSection993s GetByForeignKey(enColWorkflowSection993 SortColumn = enColWorkflowSection993.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum);
        }
    }
}
