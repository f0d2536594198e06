/*
 * Holds one row of the EditorRationaleCountry947 table: a rationale's key joined to country,
 * classification, scenario group and situation keys. It also defines the list and column types for
 * that row. CSCEditorRationaleCountry947 reads such rows by passing each filter to the shared base
 * as a column-name/value pair, and the base sorts and pages the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Project947.Business.Entities;
using Base.Service.Client;

namespace Project947.Business.Entities
{
    /// <summary>
    /// EditorRationaleCountry947
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEEditorRationaleCountry947
    {
        [DataMember]
        public int EditorRationaleCountryID { get; set; }

        [DataMember]
        public int RationaleID { get; set; }

        [DataMember]
        public int CountryID { get; set; }

        [DataMember]
        public int ClassificationID { get; set; }

        [DataMember]
        public int ScenarioGroupID { get; set; }

        [DataMember]
        public int SituationID { get; set; }
    }

    /// <summary>
    /// List of CEEditorRationaleCountry947.
    /// </summary>
    [Serializable]
    public class CEEditorRationaleCountry947s : CEntityListBase<CEEditorRationaleCountry947>
    {
    }

    /// <summary>
    /// Columns of CEEditorRationaleCountry947, for sorting and filtering.
    /// </summary>
    public enum enColEditorRationaleCountry947
    {
        /// <summary>
        /// Members take values from 0 upward in this order, so None is 0 and is the default
        /// SortColumn; inserting a member earlier shifts the number of every later one.
        /// </summary>
        None,
        EditorRationaleCountryID,
        RationaleID,
        CountryID,
        ClassificationID,
        ScenarioGroupID,
        SituationID,
        NIL
    }
}

namespace Project947.Service.Client
{
    /// <summary>
    /// Client of the "EditorRationaleCountry947" table.
    /// </summary>
    public class CSCEditorRationaleCountry947 : CSCBase<CSCEditorRationaleCountry947, CEEditorRationaleCountry947, CEEditorRationaleCountry947s, enColEditorRationaleCountry947>
    {
        /// <summary>The rows that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEEditorRationaleCountry947s GetByForeignKey(int RationaleID = 0, int CountryID = 0, int ClassificationID = 0, int ScenarioGroupID = 0, int SituationID = 0, enColEditorRationaleCountry947 SortColumn = enColEditorRationaleCountry947.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            // Each string must match a table column exactly, since the base receives only the
            // text. Adding a filter means adding a parameter and another name/value pair here.
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "RationaleID", RationaleID, "CountryID", CountryID, "ClassificationID", ClassificationID, "ScenarioGroupID", ScenarioGroupID, "SituationID", SituationID);
        }
    }
}
