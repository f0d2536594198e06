/*
 * Defines the situation record of the scenario editor, its list and column enum, and a table
 * client that reads, saves and deletes situations together with their rationale links. The client
 * relies on CSCEditorSituationRationale for the link rows. GetByPrimaryKey checks and loads links
 * through it, Save writes posted links after the situation row, and Delete removes links before
 * the row. GetModificationKey gives a short string built from row count, highest key and latest
 * DateModified, so callers can compare keys instead of reloading lists.
 */
using System;
using System.Runtime.Serialization;
using System.Linq;
using Base.Business.Entities;

namespace Base.Business.Entities
{
    /// <summary>
    /// Situation of the scenario editor.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEEditorSituation
    {
        [DataMember]
        public int SituationID { get; set; }

        [DataMember]
        public int ClassificationID { get; set; }

        [DataMember]
        public int ScenarioGroupID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string ContentHTML { get; set; }

        [DataMember]
        public string TransactionID { get; set; }

        /// <summary>
        /// Save sets this to DateTime.Now on every save, and GetModificationKey reads its maximum.
        /// </summary>
        [DataMember]
        public DateTime? DateModified { get; set; }

        /// <summary>
        /// Save writes these links only when IsSaveReferenceList is true and deepSave is false.
        /// </summary>
        [DataMember]
        public CEEditorSituationRationales SituationRationales { get; set; }

        /// <summary>
        /// Only GetByPrimaryKey with DeepLoad fills this, resolving each linked RationaleID to its
        /// rationale.
        /// </summary>
        [DataMember]
        public CEEditorRationales RationaleList { get; set; }

        /// <summary>
        /// Read by Save to decide whether SituationRationales are written too.
        /// </summary>
        [DataMember]
        public bool IsSaveReferenceList { get; set; }

        /// <summary>
        /// Read by Delete to decide whether the situation's links are deleted first.
        /// </summary>
        [DataMember]
        public bool IsCascadeDeleteRationale { get; set; }
    }

    /// <summary>
    /// List of CEEditorSituation.
    /// </summary>
    [Serializable]
    public class CEEditorSituations : CEntityListBase<CEEditorSituation>
    {
    }

    /// <summary>
    /// Columns of CEEditorSituation.
    /// </summary>
    public enum enColEditorSituation
    {
        None,
        SituationID,
        ClassificationID,
        ScenarioGroupID,
        Name,
        ContentHTML,
        TransactionID,
        DateModified,
        NIL
    }
}

namespace Base.Service.Client
{
    /// <summary>
    /// Client of the "EditorSituation" table.
    /// </summary>
    public class CSCEditorSituation : CSCBase<CSCEditorSituation, CEEditorSituation, CEEditorSituations, enColEditorSituation>
    {
        /// <summary>The situation, or null; with a RationaleID (0: any) only when that rationale is linked to it; DeepLoad adds its linked rationales.</summary>
        public CEEditorSituation GetByPrimaryKey(int SituationID, int RationaleID = 0, bool DeepLoad = false)
        {
            CEEditorSituation retVal = GetByPrimaryKeyBase(SituationID, DeepLoad);
            // A nonzero RationaleID turns an existing situation into null when no link pairs it
            // with that rationale. For example, if situation 5 is linked only to rationale 9, then
            // (5, 3) returns null and (5, 9) returns the situation.
            if (retVal != null && RationaleID != 0 && !CSCEditorSituationRationale.Instance().GetByForeignKey(SituationID, RationaleID).Any())
            {
                retVal = null;
            }
            if (retVal != null && DeepLoad)
            {
                // The list is built anew, so any earlier content is dropped. Links whose rationale
                // no longer resolves give null, and the Where leaves them out.
                retVal.RationaleList = new CEEditorRationales();
                retVal.RationaleList.AddRange(CSCEditorSituationRationale.Instance().GetByForeignKey(SituationID)
                    .Select(o => CSCEditorRationale.Instance().GetByPrimaryKey(o.RationaleID)).Where(o => o != null));
            }
            return retVal;
        }

        /// <summary>The rows that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEEditorSituations GetByForeignKey(int ClassificationID = 0, int ScenarioGroupID = 0, enColEditorSituation SortColumn = enColEditorSituation.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "ClassificationID", ClassificationID, "ScenarioGroupID", ScenarioGroupID);
        }

        /// <summary>Key that changes whenever a situation of the classification and scenario group (0: any) changes.</summary>
        public string GetModificationKey(int ClassificationID = 0, int ScenarioGroupID = 0)
        {
            // The parameters use 0 as "any", so (0, 0) covers the whole table. COALESCE keeps an
            // empty match from yielding null: no rows gives "0_0_". For example, 3 rows with
            // highest SituationID 42 give "3_42_" followed by their latest DateModified to the
            // microsecond. Changing any row's DateModified, adding a row or removing one changes
            // the key.
            object retVal = ScalarBase("SELECT COUNT(*) || '_' || COALESCE(MAX(\"SituationID\"), 0) || '_' || COALESCE(TO_CHAR(MAX(\"DateModified\"), 'YYYYMMDDHH24MISSUS'), '') FROM \"EditorSituation\" WHERE (@p0 = 0 OR \"ClassificationID\" = @p0) AND (@p1 = 0 OR \"ScenarioGroupID\" = @p1)", ClassificationID, ScenarioGroupID);
            return Convert.ToString(retVal);
        }

        /// <summary>Saves the situation (stamping DateModified); with IsSaveReferenceList also its rationale links.</summary>
        public CEEditorSituation Save(CEAppSettings appSettings, CEEditorSituation item, string comment = "", bool deepSave = false)
        {
            // The stamp is set before SaveBase so the stored row carries it, which is what moves
            // the modification key.
            item.DateModified = DateTime.Now;
            CEEditorSituation retVal = SaveBase(item, deepSave);
            // Links are written only after the situation row. They take SituationID from item, not
            // from retVal. With deepSave true this loop is skipped.
            if (item.IsSaveReferenceList && item.SituationRationales != null && !deepSave)
            {
                foreach (CEEditorSituationRationale link in item.SituationRationales)
                {
                    // Each link is stamped with this situation's ID, whatever it carried when
                    // posted.
                    link.SituationID = item.SituationID;
                    CSCEditorSituationRationale.Instance().Save(appSettings, link, comment);
                }
            }
            return retVal;
        }

        /// <summary>Deletes the situation; with IsCascadeDeleteRationale first its rationale links.</summary>
        public bool Delete(CEAppSettings appSettings, CEEditorSituation item)
        {
            // The links go before the situation row. The return value reflects only DeleteBase,
            // not the link deletes.
            if (item.IsCascadeDeleteRationale)
            {
                foreach (CEEditorSituationRationale link in CSCEditorSituationRationale.Instance().GetByForeignKey(item.SituationID))
                {
                    CSCEditorSituationRationale.Instance().Delete(appSettings, link);
                }
            }
            return DeleteBase(item);
        }
    }
}
