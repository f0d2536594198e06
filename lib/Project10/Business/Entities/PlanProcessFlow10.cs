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
    /// Plan process flow of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEPlanProcessFlow10
    {
        [DataMember]
        public int TemplateID { get; set; }

        [DataMember]
        public string Name { get; set; }
    }

    /// <summary>
    /// CEPlanProcessFlow10 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEPlanProcessFlow10_JSON : CEPlanProcessFlow10
    {
    }

    /// <summary>
    /// List of CEPlanProcessFlow10.
    /// </summary>
    [Serializable]
    public class CEPlanProcessFlow10s : CEntityListBase<CEPlanProcessFlow10>
    {
    }

    /// <summary>
    /// Columns of CEPlanProcessFlow10, for sorting and filtering.
    /// </summary>
    public enum enColPlanProcessFlow10
    {
        None,
        TemplateID,
        Name
    }

    /// <summary>
    /// Extra columns of CEPlanProcessFlow10 lists (none so far).
    /// </summary>
    public enum enColPlanProcessFlow10Ext
    {
    }
}

namespace Project10.Service.Client
{
    /// <summary>
    /// Client of the "PlanProcessFlow10" table.
    /// </summary>
    public class CSCPlanProcessFlow10 : CSCBase<CSCPlanProcessFlow10, CEPlanProcessFlow10, CEPlanProcessFlow10s, enColPlanProcessFlow10>
    {
        /// <summary>The plan process flows that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEPlanProcessFlow10s GetByForeignKey(string Name = null, enColPlanProcessFlow10 SortColumn = enColPlanProcessFlow10.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "Name", Name);
        }

        /// <summary>The plan process flow with this key, or null.</summary>
        public CEPlanProcessFlow10 GetByPrimaryKey(int TemplateID, bool DeepLoad = false)
        {
            return GetByPrimaryKeyBase(TemplateID, DeepLoad);
        }

        /// <summary>Inserts or updates the plan process flow; returns it with its key.</summary>
        public CEPlanProcessFlow10 Save(CEAppSettings appSettings, CEPlanProcessFlow10 item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }

        /// <summary>Deletes the plan process flows.</summary>
        public void Delete(CEAppSettings appSettings, CEPlanProcessFlow10s items)
        {
            foreach (CEPlanProcessFlow10 item in items)
            {
                DeleteBase(item);
            }
        }
    }
}
