/*
 * Defines link rows between situations and rationales, carrying classification, scenario group,
 * platform and display order. A JSON form can also carry a rationale to save along with the link.
 * The client filters links by any mix of five keys, which CSCEditorSituation uses to test a
 * situation's links, load them and cascade its deletes. Save first saves a posted rationale when
 * asked, copies its RationaleID into the link, then saves the link itself.
 */
using System;
using System.Runtime.Serialization;
using Base.Business.Entities;

namespace Base.Business.Entities
{
    /// <summary>
    /// Link of a situation to a rationale.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEEditorSituationRationale
    {
        [DataMember]
        public int SituationRationaleID { get; set; }

        [DataMember]
        public int SituationID { get; set; }

        [DataMember]
        public int RationaleID { get; set; }

        [DataMember]
        public int ClassificationID { get; set; }

        [DataMember]
        public int ScenarioGroupID { get; set; }

        [DataMember]
        public int PlatformID { get; set; }

        [DataMember]
        public int DisplayOrder { get; set; }
    }

    /// <summary>
    /// CEEditorSituationRationale as the front end posts and reads it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEEditorSituationRationale_JSON : CEEditorSituationRationale
    {
        /// <summary>
        /// Only Save reads this, and only when the item arrives as this JSON subtype.
        /// </summary>
        [DataMember]
        public bool IsSaveReferenceList { get; set; }

        /// <summary>
        /// A rationale to be saved before the link and referenced by it.
        /// </summary>
        [DataMember]
        public CEEditorRationale RationaleItem { get; set; }
    }

    /// <summary>
    /// List of CEEditorSituationRationale.
    /// </summary>
    [Serializable]
    public class CEEditorSituationRationales : CEntityListBase<CEEditorSituationRationale>
    {
    }

    /// <summary>
    /// Columns of CEEditorSituationRationale.
    /// </summary>
    public enum enColEditorSituationRationale
    {
        None,
        SituationRationaleID,
        SituationID,
        RationaleID,
        ClassificationID,
        ScenarioGroupID,
        PlatformID,
        DisplayOrder,
        NIL
    }
}

namespace Base.Service.Client
{
    /// <summary>
    /// Client of the "EditorSituationRationale" table.
    /// </summary>
    public class CSCEditorSituationRationale : CSCBase<CSCEditorSituationRationale, CEEditorSituationRationale, CEEditorSituationRationales, enColEditorSituationRationale>
    {
        /// <summary>The rows that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEEditorSituationRationales GetByForeignKey(int SituationID = 0, int RationaleID = 0, int ClassificationID = 0, int ScenarioGroupID = 0, int PlatformID = 0, enColEditorSituationRationale SortColumn = enColEditorSituationRationale.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            // Each key left at 0 is not filtered. For example, (5, 9) keeps only links of
            // situation 5 to rationale 9, and (5) keeps every link of situation 5.
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "SituationID", SituationID, "RationaleID", RationaleID, "ClassificationID", ClassificationID, "ScenarioGroupID", ScenarioGroupID, "PlatformID", PlatformID);
        }

        /// <summary>Saves the link; a posted RationaleItem with IsSaveReferenceList is saved first and linked.</summary>
        public CEEditorSituationRationale Save(CEAppSettings appSettings, CEEditorSituationRationale item, string comment = "", bool deepSave = false)
        {
            // A plain CEEditorSituationRationale gives null here, so its RationaleID is saved as
            // it stands.
            CEEditorSituationRationale_JSON posted = item as CEEditorSituationRationale_JSON;
            if (posted != null && posted.IsSaveReferenceList && posted.RationaleItem != null)
            {
                // The rationale is saved with the same comment and deepSave as the link.
                CSCEditorRationale.Instance().Save(appSettings, posted.RationaleItem, comment, deepSave);
                // The link takes RationaleID from RationaleItem after that save, so the posted
                // rationale must hold its key by then for the link to point at it.
                item.RationaleID = posted.RationaleItem.RationaleID;
            }
            return SaveBase(item, deepSave);
        }

        /// <summary>Deletes the item.</summary>
        public bool Delete(CEAppSettings appSettings, CEEditorSituationRationale item)
        {
            return DeleteBase(item);
        }
    }
}
