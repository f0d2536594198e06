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
    /// Result of a study product for an end point.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEStudyProductResult895
    {
        [DataMember]
        public int StudyProductResultID { get; set; }

        [DataMember]
        public int StudyProductID { get; set; }

        [DataMember]
        public int EndPointID { get; set; }

        [DataMember]
        public double? Result { get; set; }

        [DataMember]
        public string Note { get; set; }

        [DataMember]
        public bool HasNote { get; set; }

        [DataMember]
        public int StudyID { get; set; }

        [DataMember]
        public int ProductID { get; set; }

        [DataMember]
        public string StudyProductNote { get; set; }

        [DataMember]
        public enCStudyProductResultCalcErrorType895 ResultCalcErrorType { get; set; }

        [DataMember]
        public int TransactionID { get; set; }
    }

    /// <summary>
    /// List of CEStudyProductResult895.
    /// </summary>
    [Serializable]
    public class CEStudyProductResult895s : CEntityListBase<CEStudyProductResult895>
    {
    }

    /// <summary>
    /// Columns of CEStudyProductResult895, for sorting and filtering.
    /// </summary>
    public enum enColStudyProductResult895
    {
        None,
        StudyProductResultID,
        StudyProductID,
        EndPointID,
        Result,
        Note
    }

    /// <summary>
    /// Extra (computed) columns of CEStudyProductResult895 lists.
    /// </summary>
    public enum enColStudyProductResult895Ext
    {

    }

    /// <summary>
    /// Why a study product result could not be calculated.
    /// </summary>
    public enum enCStudyProductResultCalcErrorType895
    {
        None = 0,
        NoBaseline = 1,
        MultipleBaseline = 2,
        MultipleAggregateResults = 3,
        DifferenceCalculationNotPossible = 4
    }
}

namespace Project895.Service.Client
{
    /// <summary>
    /// Client of the "StudyProductResult895" table.
    /// </summary>
    public class CSCStudyProductResult895 : CSCChildBase895<CSCStudyProductResult895, CEStudyProductResult895, CEStudyProductResult895s, enColStudyProductResult895>
    {
        /// <summary>The result with this key (with its study product's note when DeepLoad), or null.</summary>
        public CEStudyProductResult895 GetByPrimaryKey(int StudyProductResultID, bool DeepLoad = false)
        {
            CEStudyProductResult895s retVal = QueryBase(SQL_RESULTS + " WHERE r.\"StudyProductResultID\" = @p0", StudyProductResultID);
            return retVal.FirstOrDefault();
        }

        /// <summary>
        /// The results (with study, product and notes) of an end point, product (or IncludeProductID; 0: any) and study
        /// type (0: any); IsFilterScenarioResult 1 keeps those within the scenario's selected end points, products,
        /// study types and its enabled filter.
        /// </summary>
        public CEStudyProductResult895s GetAllByScenarioFilter(int ScenarioID, int EndPointID, int ProductID, int StudyTypeID, int IsFilterScenarioResult, int IncludeProductID)
        {
            return QueryBase(SQL_RESULTS
                + " WHERE (@p1 = 0 OR r.\"EndPointID\" = @p1)"
                + " AND ((@p2 = 0 AND @p5 = 0) OR sp.\"ProductID\" IN (@p2, @p5))"
                + " AND (@p3 = 0 OR s.\"StudyTypeID\" = @p3)"
                + " AND (@p4 <> 1 OR @p0 = 0 OR ("
                + SelectionSQL("ScenarioEndPoint895", "EndPointID", "r") + " AND "
                + SelectionSQL("ScenarioProduct895", "ProductID", "sp") + " AND "
                + SelectionSQL("ScenarioStudyType895", "StudyTypeID", "s")
                + " AND NOT EXISTS (SELECT 1 FROM \"ScenarioFilter895\" f WHERE f.\"ScenarioID\" = @p0 AND f.\"IsEnabled\""
                + " AND ((coalesce(f.\"StudyTypeID\", 0) <> 0 AND f.\"StudyTypeID\" <> s.\"StudyTypeID\")"
                + " OR (coalesce(f.\"ComparatorTypeID\", 0) <> 0 AND f.\"ComparatorTypeID\" <> s.\"ComparatorTypeID\")))))"
                + " ORDER BY r.\"StudyProductResultID\"",
                ScenarioID, EndPointID, ProductID, StudyTypeID, IsFilterScenarioResult, IncludeProductID);
        }

        private const string SQL_RESULTS = "SELECT r.*, sp.\"StudyID\", sp.\"ProductID\", sp.\"Note\" AS \"StudyProductNote\", coalesce(r.\"Note\", '') <> '' AS \"HasNote\""
            + " FROM \"StudyProductResult895\" r JOIN \"StudyProduct895\" sp ON sp.\"StudyProductID\" = r.\"StudyProductID\" JOIN \"Study895\" s ON s.\"StudyID\" = sp.\"StudyID\"";

        /// <summary>SQL true when the scenario (@p0) selects no rows of the table, or selects the column's value.</summary>
        private static string SelectionSQL(string table, string column, string alias)
        {
            return string.Format("(NOT EXISTS (SELECT 1 FROM \"{0}\" x WHERE x.\"ScenarioID\" = @p0) OR {2}.\"{1}\" IN (SELECT x.\"{1}\" FROM \"{0}\" x WHERE x.\"ScenarioID\" = @p0))", table, column, alias);
        }
    }
}
