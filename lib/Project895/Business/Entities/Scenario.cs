/*
 * Holds a user's scenario row with six arrays of selection rows, and reads and writes them through
 * the table client. GetByPrimaryKey and Save treat the scenario as a parent: the scenario row is
 * handled first, then each selection array is loaded or saved by its own child client keyed on
 * ScenarioID. CloneItem and CloneItemExt build copies whose selection rows are new objects with
 * their own key left at 0, and a deep Save stamps the saved scenario's key onto each of them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Base.Service.Client;
using Project895.Business.Entities;

namespace Project895.Business.Entities
{
    /// <summary>
    /// A user's analysis scenario: selected end points, products, study types and comparisons.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEScenario895
    {
        /// <summary>
        /// 0 marks a scenario not yet saved; CloneItem resets it to 0 so the copy is not tied to
        /// this row.
        /// </summary>
        [DataMember]
        public int ScenarioID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public int UserID { get; set; }

        [DataMember]
        public bool IsDefault { get; set; }

        [DataMember]
        public bool IsCurrent { get; set; }

        /// <summary>
        /// Key of another scenario, or null; Delete clears this on every scenario that points at
        /// the deleted one.
        /// </summary>
        [DataMember]
        public int? LinkScenarioID { get; set; }

        /// <summary>
        /// Copied by CloneItemExt along with the selections, unlike Name, IsDefault, IsCurrent and
        /// LinkScenarioID.
        /// </summary>
        [DataMember]
        public bool HasActiveFilter { get; set; }

        /// <summary>
        /// The six selection arrays stay null until GetByPrimaryKey fills them with DeepLoad;
        /// CloneItemExt keeps a null array null rather than making it empty.
        /// </summary>
        [DataMember]
        public CEScenarioComparisonProduct895[] ScenarioComparisonProducts { get; set; }

        [DataMember]
        public CEScenarioComparisonStudy895[] ScenarioComparisonStudies { get; set; }

        [DataMember]
        public CEScenarioComparisonStudyType895[] ScenarioComparisonStudyTypes { get; set; }

        [DataMember]
        public CEScenarioEndPoint895[] ScenarioEndPoints { get; set; }

        [DataMember]
        public CEScenarioProduct895[] ScenarioProducts { get; set; }

        [DataMember]
        public CEScenarioStudyType895[] ScenarioStudyTypes { get; set; }

        /// <summary>
        /// Kinds of scenario (the IsDefault filter).
        /// </summary>
        public enum enCEScenarioType
        {
            /// <summary>
            /// Values match the IsDefault argument of GetByForeignKey: passing (int)UserDefault, 1,
            /// filters on IsDefault true, and Saved, 0, on false.
            /// </summary>
            Saved = 0,
            UserDefault = 1
        }

        /// <summary>A new scenario (key 0) with this one's values and selections.</summary>
        public CEScenario895 CloneItem()
        {
            // MemberwiseClone is shallow: without CloneItemExt the copy would share this
            // scenario's arrays and selection objects, their keys and ScenarioID included.
            CEScenario895 retVal = (CEScenario895)MemberwiseClone();
            retVal.ScenarioID = 0;
            // Runs after the key is reset, so every new selection row gets ScenarioID 0 instead of
            // this scenario's key.
            CloneItemExt(ref retVal);
            return retVal;
        }

        /// <summary>Copies this scenario's selections into the target scenario, as new rows of it.</summary>
        public void CloneItemExt(ref CEScenario895 target)
        {
            // Read once into a local so each lambda below stamps the target's key; the selection
            // rows' own keys are never set and stay 0.
            int scenarioID = target.ScenarioID;
            target.ScenarioComparisonProducts = ScenarioComparisonProducts == null ? null : ScenarioComparisonProducts.Select(o => new CEScenarioComparisonProduct895 { ScenarioID = scenarioID, ProductID = o.ProductID, ComparisonSelected = o.ComparisonSelected }).ToArray();
            target.ScenarioComparisonStudies = ScenarioComparisonStudies == null ? null : ScenarioComparisonStudies.Select(o => new CEScenarioComparisonStudy895 { ScenarioID = scenarioID, StudyID = o.StudyID, ComparisonSelected = o.ComparisonSelected }).ToArray();
            target.ScenarioComparisonStudyTypes = ScenarioComparisonStudyTypes == null ? null : ScenarioComparisonStudyTypes.Select(o => new CEScenarioComparisonStudyType895 { ScenarioID = scenarioID, StudyTypeID = o.StudyTypeID, ComparisonSelected = o.ComparisonSelected }).ToArray();
            // In a loaded scenario EndPointIDName comes from the join to EndPoint895 in
            // CSCScenarioEndPoint895.GetByParent, so it is copied along with the key.
            target.ScenarioEndPoints = ScenarioEndPoints == null ? null : ScenarioEndPoints.Select(o => new CEScenarioEndPoint895 { ScenarioID = scenarioID, EndPointID = o.EndPointID, EndPointIDName = o.EndPointIDName }).ToArray();
            target.ScenarioProducts = ScenarioProducts == null ? null : ScenarioProducts.Select(o => new CEScenarioProduct895 { ScenarioID = scenarioID, ProductID = o.ProductID }).ToArray();
            target.ScenarioStudyTypes = ScenarioStudyTypes == null ? null : ScenarioStudyTypes.Select(o => new CEScenarioStudyType895 { ScenarioID = scenarioID, StudyTypeID = o.StudyTypeID }).ToArray();
            target.HasActiveFilter = HasActiveFilter;
        }
    }

    /// <summary>
    /// CEScenario895 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEScenario895_JSON : CEScenario895
    {
    }

    /// <summary>
    /// List of CEScenario895.
    /// </summary>
    [Serializable]
    public class CEScenario895s : CEntityListBase<CEScenario895>
    {
    }

    /// <summary>
    /// Columns of CEScenario895, for sorting and filtering.
    /// </summary>
    public enum enColScenario895
    {
        None,
        ScenarioID,
        Name,
        UserID,
        IsDefault,
        IsCurrent,
        LinkScenarioID
    }

    /// <summary>
    /// Extra (computed) columns of CEScenario895 lists.
    /// </summary>
    public enum enColScenario895Ext
    {

    }
}

namespace Project895.Service.Client
{
    /// <summary>
    /// Client of the "Scenario895" table.
    /// </summary>
    public class CSCScenario895 : CSCBase<CSCScenario895, CEScenario895, CEScenario895s, enColScenario895>
    {
        /// <summary>The scenario with this key (with its selections unless DeepLoad is false), or null.</summary>
        public CEScenario895 GetByPrimaryKey(int ScenarioID, bool DeepLoad = true)
        {
            // The row is always read shallow; DeepLoad only decides whether the six child queries
            // below run. Unlike the other clients, it defaults to true here.
            CEScenario895 retVal = GetByPrimaryKeyBase(ScenarioID, false);
            // An unknown key returns null with no child queries.
            if (retVal != null && DeepLoad)
            {
                retVal.ScenarioComparisonProducts = CSCScenarioComparisonProduct895.Instance().GetByParent("ScenarioID", retVal.ScenarioID);
                retVal.ScenarioComparisonStudies = CSCScenarioComparisonStudy895.Instance().GetByParent("ScenarioID", retVal.ScenarioID);
                retVal.ScenarioComparisonStudyTypes = CSCScenarioComparisonStudyType895.Instance().GetByParent("ScenarioID", retVal.ScenarioID);
                retVal.ScenarioEndPoints = CSCScenarioEndPoint895.Instance().GetByParent("ScenarioID", retVal.ScenarioID);
                retVal.ScenarioProducts = CSCScenarioProduct895.Instance().GetByParent("ScenarioID", retVal.ScenarioID);
                retVal.ScenarioStudyTypes = CSCScenarioStudyType895.Instance().GetByParent("ScenarioID", retVal.ScenarioID);
            }
            return retVal;
        }

        /// <summary>The scenarios of a user (0: any), default or not (-1: any), sorted and paged.</summary>
        public CEScenario895s GetByForeignKey(int UserID = 0, int IsDefault = -1, enColScenario895 SortColumn = enColScenario895.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            // -1 or any negative value becomes a null filter value, 1 becomes true and any other
            // value false; for example IsDefault 2 filters on false.
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "UserID", UserID, "IsDefault", IsDefault < 0 ? null : (object)(IsDefault == 1));
        }

        /// <summary>Inserts or updates the scenario (and its selections when deepSave); returns it with its key.</summary>
        public CEScenario895 Save(CEAppSettings appSettings, CEScenario895 item, string comment = "", bool deepSave = false)
        {
            // The scenario row is saved shallow first so retVal carries the key, new or existing,
            // that the child rows are then saved under.
            CEScenario895 retVal = SaveBase(item, false);
            if (retVal != null && deepSave)
            {
                // Child lists come from the caller's item, not from retVal. Each SaveByParent gets
                // the parent column and key, the list, a selector of the child's own key, and an
                // action setting the child's ScenarioID to the saved key, so rows cloned with
                // ScenarioID 0 are saved under the new scenario.
                retVal.ScenarioComparisonProducts = CSCScenarioComparisonProduct895.Instance().SaveByParent("ScenarioID", retVal.ScenarioID, item.ScenarioComparisonProducts, o => o.ScenarioComparisonProductID, o => o.ScenarioID = retVal.ScenarioID);
                retVal.ScenarioComparisonStudies = CSCScenarioComparisonStudy895.Instance().SaveByParent("ScenarioID", retVal.ScenarioID, item.ScenarioComparisonStudies, o => o.ScenarioComparisonStudyID, o => o.ScenarioID = retVal.ScenarioID);
                retVal.ScenarioComparisonStudyTypes = CSCScenarioComparisonStudyType895.Instance().SaveByParent("ScenarioID", retVal.ScenarioID, item.ScenarioComparisonStudyTypes, o => o.ScenarioComparisonStudyTypeID, o => o.ScenarioID = retVal.ScenarioID);
                retVal.ScenarioEndPoints = CSCScenarioEndPoint895.Instance().SaveByParent("ScenarioID", retVal.ScenarioID, item.ScenarioEndPoints, o => o.ScenarioEndPointID, o => o.ScenarioID = retVal.ScenarioID);
                retVal.ScenarioProducts = CSCScenarioProduct895.Instance().SaveByParent("ScenarioID", retVal.ScenarioID, item.ScenarioProducts, o => o.ScenarioProductID, o => o.ScenarioID = retVal.ScenarioID);
                retVal.ScenarioStudyTypes = CSCScenarioStudyType895.Instance().SaveByParent("ScenarioID", retVal.ScenarioID, item.ScenarioStudyTypes, o => o.ScenarioStudyTypeID, o => o.ScenarioID = retVal.ScenarioID);
            }
            return retVal;
        }

        /// <summary>Deletes the scenario with its selections and filter; scenarios linked to it are unlinked.</summary>
        public void Delete(CEAppSettings appSettings, CEScenario895 item)
        {
            // Linked scenarios are unlinked before the delete, so none is left holding the key of
            // a removed row; the result of ScalarBase is not used.
            ScalarBase("UPDATE \"Scenario895\" SET \"LinkScenarioID\" = NULL WHERE \"LinkScenarioID\" = @p0", item.ScenarioID);
            DeleteBase(item);
        }
    }
}
