/*
 * Holds a workflow map's drawing settings, which can carry their template steps as a nested array.
 * Reading loads the configuration row on its own, then attaches its steps fetched by RenderID only
 * when a deep load is asked for. Saving writes the configuration row first. Only when deepSave is
 * set does it stamp each supplied step with the saved RenderID and save it through the step
 * client. That loop adds or updates steps but removes none.
 */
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
    /// How a workflow map is drawn.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEWorkflowMapRenderConfiguration993
    {
        [DataMember]
        public int RenderID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public DateTime? DateModified { get; set; }

        [DataMember]
        public int MaxVisible { get; set; }

        [DataMember]
        public int? ExportMaxVisibleRows { get; set; }

        [DataMember]
        public double? PointStartPctX { get; set; }

        [DataMember]
        public double? PointStartPctY { get; set; }

        [DataMember]
        public double? PointEndPctX { get; set; }

        [DataMember]
        public double? PointEndPctY { get; set; }

        /// <summary>
        /// GetByPrimaryKey fills this only when DeepLoad is set, and Save reads it only when
        /// deepSave is set.
        /// </summary>
        [DataMember]
        public CEWorkflowMapRenderTemplateStep993[] MapRenderTemplateSteps { get; set; }
    }

    /// <summary>
    /// List of CEWorkflowMapRenderConfiguration993.
    /// </summary>
    [Serializable]
    public class CEWorkflowMapRenderConfiguration993s : CEntityListBase<CEWorkflowMapRenderConfiguration993>
    {
    }

    /// <summary>
    /// Columns of CEWorkflowMapRenderConfiguration993, for sorting and filtering.
    /// </summary>
    public enum enColWorkflowMapRenderConfiguration993
    {
        None,
        RenderID,
        Name,
        DateModified,
        MaxVisible,
        ExportMaxVisibleRows,
        PointStartPctX,
        PointStartPctY,
        PointEndPctX,
        PointEndPctY
    }

    /// <summary>
    /// Extra (computed) columns of CEWorkflowMapRenderConfiguration993 lists.
    /// </summary>
    public enum enColWorkflowMapRenderConfiguration993Ext
    {

    }
}

namespace Project993.Service.Client
{
    /// <summary>
    /// Client of the "WorkflowMapRenderConfiguration993" table.
    /// </summary>
    public class CSCWorkflowMapRenderConfiguration993 : CSCBase<CSCWorkflowMapRenderConfiguration993, CEWorkflowMapRenderConfiguration993, CEWorkflowMapRenderConfiguration993s, enColWorkflowMapRenderConfiguration993>
    {
        /// <summary>The rows matching the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEWorkflowMapRenderConfiguration993s GetByForeignKey(enColWorkflowMapRenderConfiguration993 SortColumn = enColWorkflowMapRenderConfiguration993.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            // No filter columns are passed, so every configuration is returned, sorted and paged
            // by the base.
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum);
        }

        /// <summary>The configuration with this key (with its template steps when deepLoad), or null.</summary>
        public CEWorkflowMapRenderConfiguration993 GetByPrimaryKey(int RenderID, bool DeepLoad = false)
        {
            // The base is asked for the row alone; deep loading is done here through the step
            // client rather than by the base.
            CEWorkflowMapRenderConfiguration993 retVal = GetByPrimaryKeyBase(RenderID, false);
            if (retVal != null && DeepLoad)
            {
                // The other step filters stay 0 (any) and there is no paging, so this collects
                // every step of this configuration.
                retVal.MapRenderTemplateSteps = CSCWorkflowMapRenderTemplateStep993.Instance().GetByForeignKey(RenderID).ToArray();
            }
            return retVal;
        }

        /// <summary>Inserts or updates the configuration (and its template steps when deepSave); returns it.</summary>
        public CEWorkflowMapRenderConfiguration993 Save(CEAppSettings appSettings, CEWorkflowMapRenderConfiguration993 item, string comment = "", bool deepSave = false)
        {
            // The configuration is saved first so that a new one has its key before any step is
            // pointed at it.
            CEWorkflowMapRenderConfiguration993 retVal = SaveBase(item, false);
            // A null step array leaves stored steps untouched, and a failed save (null) skips the
            // steps entirely.
            if (retVal != null && deepSave && item.MapRenderTemplateSteps != null)
            {
                foreach (CEWorkflowMapRenderTemplateStep993 step in item.MapRenderTemplateSteps)
                {
                    // This overwrites whatever RenderID the caller set, so every saved step
                    // belongs to this configuration.
                    step.RenderID = retVal.RenderID;
                    CSCWorkflowMapRenderTemplateStep993.Instance().Save(step);
                }
            }
            return retVal;
        }
    }
}
