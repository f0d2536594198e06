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
    /// Access plan section progress of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEAccessPlanSectionProgress10
    {
        [DataMember]
        public int AccessPlanSectionProgressID { get; set; }

        [DataMember]
        public int AccessPlanID { get; set; }

        [DataMember]
        public int SectionID { get; set; }

        [DataMember]
        public bool IsCompleted { get; set; }

        [DataMember]
        public DateTime LastEditOn { get; set; }
    }

    /// <summary>
    /// List of CEAccessPlanSectionProgress10.
    /// </summary>
    [Serializable]
    public class CEAccessPlanSectionProgress10s : CEntityListBase<CEAccessPlanSectionProgress10>
    {
    }

    /// <summary>
    /// Columns of CEAccessPlanSectionProgress10, for sorting and filtering.
    /// </summary>
    public enum enColAccessPlanSectionProgress10
    {
        None,
        AccessPlanID,
        SectionID,
        IsCompleted,
        LastEditOn
    }
}

namespace Project10.Service.Client
{
    /// <summary>
    /// Client of the "AccessPlanSectionProgress10" table.
    /// </summary>
    public class CSCAccessPlanSectionProgress10 : CSCBase<CSCAccessPlanSectionProgress10, CEAccessPlanSectionProgress10, CEAccessPlanSectionProgress10s, enColAccessPlanSectionProgress10>
    {
        /// <summary>The progress of the section of the access plan, or null.</summary>
        public CEAccessPlanSectionProgress10 GetByPrimaryKey(int AccessPlanID, int SectionID, bool DeepLoad = false)
        {
            CEAccessPlanSectionProgress10 retVal = GetByForeignKey(AccessPlanID, SectionID).FirstOrDefault();
            return retVal == null || !DeepLoad ? retVal : GetByPrimaryKeyBase(retVal.AccessPlanSectionProgressID, true);
        }

        /// <summary>Inserts or updates the progress of its access plan and section; returns it with its key.</summary>
        public CEAccessPlanSectionProgress10 Save(CEAppSettings appSettings, CEAccessPlanSectionProgress10 item, string comment = "", bool deepSave = false)
        {
            if (item != null && item.AccessPlanSectionProgressID == 0)
            {
                CEAccessPlanSectionProgress10 existing = GetByPrimaryKey(item.AccessPlanID, item.SectionID);
                item.AccessPlanSectionProgressID = existing == null ? 0 : existing.AccessPlanSectionProgressID;
            }

            return SaveBase(item, deepSave);
        }

        /// <summary>The access plan section progresss that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEAccessPlanSectionProgress10s GetByForeignKey(int AccessPlanID = 0, int SectionID = 0, int IsCompleted = -1, int IsFilterTemplate = -1, enColAccessPlanSectionProgress10 SortColumn = enColAccessPlanSectionProgress10.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "AccessPlanID", AccessPlanID, "SectionID", SectionID, "IsCompleted", IsCompleted < 0 ? null : (object)(IsCompleted == 1));
        }
    }
}
