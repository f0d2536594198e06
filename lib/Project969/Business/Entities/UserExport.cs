using System;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Base.Service.Client;
using Project969.Business.Entities;

namespace Project969.Business.Entities
{
    /// <summary>
    /// A record of a presentation report a user exported (which model and scenario, as which file type, when).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEUserExport969
    {
        [DataMember]
        public int UserExportID { get; set; }

        [DataMember]
        public int UserID { get; set; }

        [DataMember]
        public int? ScenarioID { get; set; }

        [DataMember]
        public string ModelID { get; set; }

        [DataMember]
        public int ExportTypeID { get; set; }

        [DataMember]
        public DateTime DateExported { get; set; }
    }

    /// <summary>
    /// List of CEUserExport969.
    /// </summary>
    [Serializable]
    public class CEUserExport969s : CEntityListBase<CEUserExport969>
    {
    }

    /// <summary>
    /// Columns of CEUserExport969, for sorting and filtering.
    /// </summary>
    public enum enColUserExport969
    {
        None,
        UserExportID,
        UserID,
        ScenarioID,
        ModelID,
        ExportTypeID,
        DateExported
    }

    /// <summary>
    /// File types of a user export (CEUserExport969.ExportTypeID).
    /// </summary>
    public enum enCEExportType969
    {
        PPT = 1,
        PDF = 2
    }
}

namespace Project969.Service.Client
{
    /// <summary>
    /// Client of the "UserExport969" table.
    /// </summary>
    public class CSCUserExport969 : CSCBase<CSCUserExport969, CEUserExport969, CEUserExport969s, enColUserExport969>
    {
        /// <summary>Inserts or updates the export record; returns it with its key.</summary>
        public CEUserExport969 Save(CEAppSettings appSettings, CEUserExport969 item)
        {
            return SaveBase(item, false);
        }
    }
}
