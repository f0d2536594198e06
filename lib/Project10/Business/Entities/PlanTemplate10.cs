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
    /// Plan template of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEPlanTemplate10
    {
        [DataMember]
        public int TemplateID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public CEPlanTemplateStatus10[] PlanTemplateStatusList { get; set; }
    }

    /// <summary>
    /// CEPlanTemplate10 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEPlanTemplate10_JSON : CEPlanTemplate10
    {
    }

    /// <summary>
    /// List of CEPlanTemplate10.
    /// </summary>
    [Serializable]
    public class CEPlanTemplate10s : CEntityListBase<CEPlanTemplate10>
    {
    }

    /// <summary>
    /// Columns of CEPlanTemplate10, for sorting and filtering.
    /// </summary>
    public enum enColPlanTemplate10
    {
        None,
        TemplateID,
        Name,
        Description
    }

    /// <summary>
    /// Extra columns of CEPlanTemplate10 lists (none so far).
    /// </summary>
    public enum enColPlanTemplate10Ext
    {
    }
}

namespace Project10.Service.Client
{
    /// <summary>
    /// Client of the "PlanTemplate10" table.
    /// </summary>
    public class CSCPlanTemplate10 : CSCBase<CSCPlanTemplate10, CEPlanTemplate10, CEPlanTemplate10s, enColPlanTemplate10>
    {
        /// <summary>The plan templates that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEPlanTemplate10s GetByForeignKey(string Name = null, enColPlanTemplate10 SortColumn = enColPlanTemplate10.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "Name", Name);
        }

        /// <summary>The plan template with this key, or null.</summary>
        public CEPlanTemplate10 GetByPrimaryKey(int TemplateID, bool DeepLoad = false)
        {
            return GetByPrimaryKeyBase(TemplateID, DeepLoad);
        }

        /// <summary>Inserts or updates the plan template; returns it with its key.</summary>
        public CEPlanTemplate10 Save(CEAppSettings appSettings, CEPlanTemplate10 item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }

        /// <summary>Deletes the plan templates.</summary>
        public void Delete(CEAppSettings appSettings, CEPlanTemplate10s items)
        {
            foreach (CEPlanTemplate10 item in items)
            {
                DeleteBase(item);
            }
        }
    }
}
