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
    /// A step of a workflow template.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEWorkflowTemplateStep993
    {
        [DataMember]
        public int WorkflowTemplateStepID { get; set; }

        [DataMember]
        public int TemplateID { get; set; }

        [DataMember]
        public int StepID { get; set; }

        [DataMember]
        public int DisplayOrder { get; set; }
    }

    /// <summary>
    /// List of CEWorkflowTemplateStep993.
    /// </summary>
    [Serializable]
    public class CEWorkflowTemplateStep993s : CEntityListBase<CEWorkflowTemplateStep993>
    {
    }

    /// <summary>
    /// Columns of CEWorkflowTemplateStep993, for sorting and filtering.
    /// </summary>
    public enum enColWorkflowTemplateStep993
    {
        None,
        WorkflowTemplateStepID,
        TemplateID,
        StepID,
        DisplayOrder
    }
}

namespace Project993.Service.Client
{
    /// <summary>
    /// Client of the "WorkflowTemplateStep993" table.
    /// </summary>
    public class CSCWorkflowTemplateStep993 : CSCBase<CSCWorkflowTemplateStep993, CEWorkflowTemplateStep993, CEWorkflowTemplateStep993s, enColWorkflowTemplateStep993>
    {
        /// <summary>The rows matching the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEWorkflowTemplateStep993s GetByForeignKey(int TemplateID = 0, int StepID = 0, enColWorkflowTemplateStep993 SortColumn = enColWorkflowTemplateStep993.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "TemplateID", TemplateID, "StepID", StepID);
        }
    }
}
