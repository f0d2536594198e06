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
    /// Where a template step is drawn on a workflow map.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEWorkflowMapRenderTemplateStep993
    {
        [DataMember]
        public int WorkflowMapRenderTemplateStepID { get; set; }

        [DataMember]
        public int RenderID { get; set; }

        [DataMember]
        public int TemplateID { get; set; }

        [DataMember]
        public int StepID { get; set; }

        [DataMember]
        public int DisplayOrder { get; set; }
    }

    /// <summary>
    /// List of CEWorkflowMapRenderTemplateStep993.
    /// </summary>
    [Serializable]
    public class CEWorkflowMapRenderTemplateStep993s : CEntityListBase<CEWorkflowMapRenderTemplateStep993>
    {
    }

    /// <summary>
    /// Columns of CEWorkflowMapRenderTemplateStep993, for sorting and filtering.
    /// </summary>
    public enum enColWorkflowMapRenderTemplateStep993
    {
        None,
        WorkflowMapRenderTemplateStepID,
        RenderID,
        TemplateID,
        StepID,
        DisplayOrder
    }
}

namespace Project993.Service.Client
{
    /// <summary>
    /// Client of the "WorkflowMapRenderTemplateStep993" table.
    /// </summary>
    public class CSCWorkflowMapRenderTemplateStep993 : CSCBase<CSCWorkflowMapRenderTemplateStep993, CEWorkflowMapRenderTemplateStep993, CEWorkflowMapRenderTemplateStep993s, enColWorkflowMapRenderTemplateStep993>
    {
        /// <summary>The rows matching the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEWorkflowMapRenderTemplateStep993s GetByForeignKey(int RenderID = 0, int TemplateID = 0, int StepID = 0, enColWorkflowMapRenderTemplateStep993 SortColumn = enColWorkflowMapRenderTemplateStep993.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "RenderID", RenderID, "TemplateID", TemplateID, "StepID", StepID);
        }

        /// <summary>Inserts or updates the template step of a map configuration; returns it.</summary>
        internal CEWorkflowMapRenderTemplateStep993 Save(CEWorkflowMapRenderTemplateStep993 item)
        {
            return SaveBase(item, false);
        }
    }
}
