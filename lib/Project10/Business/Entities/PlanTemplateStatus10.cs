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
    /// Plan template status of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEPlanTemplateStatus10
    {
        [DataMember]
        public int PlanTemplateStatusID { get; set; }

        [DataMember]
        public int TemplateID { get; set; }

        [DataMember]
        public int StatusID { get; set; }

        [DataMember]
        public int? ParentID { get; set; }
    }

    /// <summary>
    /// List of CEPlanTemplateStatus10.
    /// </summary>
    [Serializable]
    public class CEPlanTemplateStatus10s : CEntityListBase<CEPlanTemplateStatus10>
    {
    }

    /// <summary>
    /// Columns of CEPlanTemplateStatus10, for sorting and filtering.
    /// </summary>
    public enum enColPlanTemplateStatus10
    {
        None,
        PlanTemplateStatusID,
        TemplateID,
        StatusID,
        ParentID
    }
}

namespace Project10.Service.Client
{
    /// <summary>
    /// Client of the "PlanTemplateStatus10" table.
    /// </summary>
    public class CSCPlanTemplateStatus10 : CSCBase<CSCPlanTemplateStatus10, CEPlanTemplateStatus10, CEPlanTemplateStatus10s, enColPlanTemplateStatus10>
    {
        /// <summary>The plan template statuss that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEPlanTemplateStatus10s GetByForeignKey(int TemplateID = 0, int Filter1 = -1, int Filter2 = -1, enColPlanTemplateStatus10 SortColumn = enColPlanTemplateStatus10.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "TemplateID", TemplateID);
        }

        /// <summary>Inserts or updates the plan template status; returns it with its key.</summary>
        public CEPlanTemplateStatus10 Save(CEAppSettings appSettings, CEPlanTemplateStatus10 item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }
    }
}
