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
    /// A scenario chosen in a user's export.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEUserExportOptionScenario993
    {
        [DataMember]
        public int UserExportOptionScenarioID { get; set; }

        [DataMember]
        public string ExportID { get; set; }

        [DataMember]
        public int ScenarioID { get; set; }
    }

    /// <summary>
    /// List of CEUserExportOptionScenario993.
    /// </summary>
    [Serializable]
    public class CEUserExportOptionScenario993s : CEntityListBase<CEUserExportOptionScenario993>
    {
    }

    /// <summary>
    /// Columns of CEUserExportOptionScenario993, for sorting and filtering.
    /// </summary>
    public enum enColUserExportOptionScenario993
    {
        None,
        UserExportOptionScenarioID,
        ExportID,
        ScenarioID
    }
}

namespace Project993.Service.Client
{
    /// <summary>
    /// Client of the "UserExportOptionScenario993" table.
    /// </summary>
    public class CSCUserExportOptionScenario993 : CSCBase<CSCUserExportOptionScenario993, CEUserExportOptionScenario993, CEUserExportOptionScenario993s, enColUserExportOptionScenario993>
    {
        /// <summary>The scenarios of an export.</summary>
        public CEUserExportOptionScenario993s GetByForeignKey(string ExportID)
        {
            return GetByForeignKeyBase(null, true, 0, 0, "ExportID", ExportID);
        }

        /// <summary>Makes the items the scenarios of the export (replacing its stored ones); returns them saved.</summary>
        internal CEUserExportOptionScenario993[] ReplaceByExport(string ExportID, CEUserExportOptionScenario993[] items)
        {
            ScalarBase("DELETE FROM \"UserExportOptionScenario993\" WHERE \"ExportID\" = @p0", ExportID);
            foreach (CEUserExportOptionScenario993 item in items)
            {
                item.UserExportOptionScenarioID = 0;
                item.ExportID = ExportID;
                SaveBase(item, false);
            }
            return items;
        }
    }
}
