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
    /// Plan template section of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEPlanTemplateSection10
    {
        [DataMember]
        public int PlanTemplateSectionID { get; set; }

        [DataMember]
        public int SectionID { get; set; }

        [DataMember]
        public int TemplateID { get; set; }
    }

    /// <summary>
    /// List of CEPlanTemplateSection10.
    /// </summary>
    [Serializable]
    public class CEPlanTemplateSection10s : CEntityListBase<CEPlanTemplateSection10>
    {
    }

    /// <summary>
    /// Columns of CEPlanTemplateSection10, for sorting and filtering.
    /// </summary>
    public enum enColPlanTemplateSection10
    {
        None,
        PlanTemplateSectionID,
        SectionID,
        TemplateID
    }
}

namespace Project10.Service.Client
{
    /// <summary>
    /// Client of the "PlanTemplateSection10" table.
    /// </summary>
    public class CSCPlanTemplateSection10 : CSCBase<CSCPlanTemplateSection10, CEPlanTemplateSection10, CEPlanTemplateSection10s, enColPlanTemplateSection10>
    {
        /// <summary>The plan template sections that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEPlanTemplateSection10s GetByForeignKey(int TemplateID = 0, int Filter1 = -1, enColPlanTemplateSection10 SortColumn = enColPlanTemplateSection10.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "TemplateID", TemplateID);
        }
    }
}
