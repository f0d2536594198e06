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
    /// Stored columns of CEUserExportOption993 (generated part).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEUserExportOption993Base
    {
        [DataMember]
        public string ExportID { get; set; }

        [DataMember]
        public int UserID { get; set; }

        [DataMember]
        public int? HospitalID { get; set; }

        [DataMember]
        public int AnalysisTypeID { get; set; }

        [DataMember]
        public bool IsAllScenario { get; set; }

        [DataMember]
        public bool IsProcessed { get; set; }

        [DataMember]
        public CEUserExportOptionScenario993[] ExportScenarios { get; set; }
    }

    /// <summary>
    /// A user's export request: the hospital or scenarios and the analysis to export.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEUserExportOption993 : CEUserExportOption993Base
    {
        /// <summary>True for a workflow analysis export.</summary>
        public bool IsWorkflowAnalysis()
        {
            return AnalysisTypeID == (int)enCEAnalysisType993.Workflow;
        }
    }

    /// <summary>
    /// List of CEUserExportOption993.
    /// </summary>
    [Serializable]
    public class CEUserExportOption993s : CEntityListBase<CEUserExportOption993>
    {
    }

    /// <summary>
    /// Columns of CEUserExportOption993, for sorting and filtering.
    /// </summary>
    public enum enColUserExportOption993
    {
        None,
        ExportID,
        UserID,
        HospitalID,
        AnalysisTypeID,
        IsAllScenario,
        IsProcessed
    }

    /// <summary>
    /// Extra (computed) columns of CEUserExportOption993 lists.
    /// </summary>
    public enum enColUserExportOption993Ext
    {

    }
}

namespace Project993.Service.Client
{
    /// <summary>
    /// Client of the "UserExportOption993" table.
    /// </summary>
    public class CSCUserExportOption993 : CSCBase<CSCUserExportOption993, CEUserExportOption993, CEUserExportOption993s, enColUserExportOption993>
    {
        /// <summary>Inserts or updates the export option of its ExportID (a key the caller gives); with deepSave its scenarios become the given ones. Returns it.</summary>
        public CEUserExportOption993 Save(CEAppSettings appSettings, CEUserExportOption993 item, string comment = "", bool deepSave = false)
        {
            ScalarBase("INSERT INTO \"UserExportOption993\" (\"ExportID\") VALUES (@p0) ON CONFLICT DO NOTHING", item.ExportID);
            CEUserExportOption993 retVal = SaveBase(item, false);
            if (retVal != null && deepSave && item.ExportScenarios != null)
            {
                retVal.ExportScenarios = CSCUserExportOptionScenario993.Instance().ReplaceByExport(item.ExportID, item.ExportScenarios);
            }
            return retVal;
        }

        /// <summary>Deletes the export option.</summary>
        public void Delete(CEAppSettings appSettings, CEUserExportOption993 item)
        {
            DeleteBase(item);
        }
    }
}
