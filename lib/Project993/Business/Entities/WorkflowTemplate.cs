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
    /// Template of workflow steps a scenario starts from.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEWorkflowTemplate993
    {
        [DataMember]
        public int TemplateID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public bool IsVisible { get; set; }
    }

    /// <summary>
    /// List of CEWorkflowTemplate993.
    /// </summary>
    [Serializable]
    public class CEWorkflowTemplate993s : CEntityListBase<CEWorkflowTemplate993>
    {
    }

    /// <summary>
    /// Columns of CEWorkflowTemplate993, for sorting and filtering.
    /// </summary>
    public enum enColWorkflowTemplate993
    {
        None,
        TemplateID,
        Name,
        IsVisible
    }

    /// <summary>
    /// Workflow templates.
    /// </summary>
    public enum enCEWorkflowTemplate993
    {
        Default = 1
    }
}

namespace Project993.Service.Client
{
    /// <summary>
    /// Client of the "WorkflowTemplate993" table.
    /// </summary>
    public class CSCWorkflowTemplate993 : CSCBase<CSCWorkflowTemplate993, CEWorkflowTemplate993, CEWorkflowTemplate993s, enColWorkflowTemplate993>
    {
        /// <summary>The rows matching the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEWorkflowTemplate993s GetByForeignKey(enColWorkflowTemplate993 SortColumn = enColWorkflowTemplate993.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum);
        }
    }
}
