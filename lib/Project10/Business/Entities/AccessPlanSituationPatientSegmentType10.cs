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
    /// Access plan situation patient segment type of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEAccessPlanSituationPatientSegmentType10
    {
        [DataMember]
        public int AccessPlanSituationPatientSegmentTypeID { get; set; }

        [DataMember]
        public int PatientSegmentTypeID { get; set; }

        [DataMember]
        public bool HasPatients { get; set; }

        [DataMember]
        public int AccessPlanID { get; set; }
    }

    /// <summary>
    /// List of CEAccessPlanSituationPatientSegmentType10.
    /// </summary>
    [Serializable]
    public class CEAccessPlanSituationPatientSegmentType10s : CEntityListBase<CEAccessPlanSituationPatientSegmentType10>
    {
    }

    /// <summary>
    /// Columns of CEAccessPlanSituationPatientSegmentType10, for sorting and filtering.
    /// </summary>
    public enum enColAccessPlanSituationPatientSegmentType10
    {
        None,
        AccessPlanSituationPatientSegmentTypeID,
        PatientSegmentTypeID,
        HasPatients,
        AccessPlanID
    }
}

namespace Project10.Service.Client
{
    /// <summary>
    /// Client of the "AccessPlanSituationPatientSegmentType10" table.
    /// </summary>
    public class CSCAccessPlanSituationPatientSegmentType10 : CSCBase<CSCAccessPlanSituationPatientSegmentType10, CEAccessPlanSituationPatientSegmentType10, CEAccessPlanSituationPatientSegmentType10s, enColAccessPlanSituationPatientSegmentType10>
    {
        /// <summary>Inserts or updates the access plan situation patient segment type; returns it with its key.</summary>
        public CEAccessPlanSituationPatientSegmentType10 Save(CEAppSettings appSettings, CEAccessPlanSituationPatientSegmentType10 item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }

        /// <summary>The access plan situation patient segment types that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEAccessPlanSituationPatientSegmentType10s GetByForeignKey(int AccessPlanID = 0, int Filter1 = -1, enColAccessPlanSituationPatientSegmentType10 SortColumn = enColAccessPlanSituationPatientSegmentType10.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "AccessPlanID", AccessPlanID);
        }
    }
}
