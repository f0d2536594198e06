using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Base.Service.Client;
using Project1010.Business.Entities;

namespace Project1010.Business.Entities
{
    /// <summary>
    /// A reagent of the company catalog: Name is its catalog number.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEReagent1010
    {
        [DataMember]
        public int ReagentID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        /// <summary>True when the reagent was changed by an import and must be saved with its price.</summary>
        [IgnoreDataMember]
        public bool IsExtDeepSave { get; set; }
    }

    /// <summary>
    /// List of CEReagent1010.
    /// </summary>
    [Serializable]
    public class CEReagent1010s : CEntityListBase<CEReagent1010>
    {
    }

    /// <summary>
    /// Columns of CEReagent1010.
    /// </summary>
    public enum enColReagent1010
    {
        None,
        ReagentID,
        Name,
        Description
    }
}

namespace Project1010.Service.Client
{
    /// <summary>
    /// Client of the "Reagent1010" table.
    /// </summary>
    public class CSCReagent1010 : CSCBase<CSCReagent1010, CEReagent1010, CEReagent1010s, enColReagent1010>
    {
        /// <summary>
        /// The reagents with this catalog number (Name, any case), whose catalog number or description contains Search,
        /// whose catalog number is staged under the import TokenImportID, used by the scenario ScenarioID (null or 0: any),
        /// sorted and paged.
        /// </summary>
        public CEReagent1010s GetByForeignKey(string Name = null, string Search = null, string TokenImportID = null, int ScenarioID = 0, enColReagent1010 SortColumn = enColReagent1010.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            string sortColumn = SortColumn == enColReagent1010.None ? "ReagentID" : SortColumn.ToString();
            CEReagent1010s all = QueryBase("SELECT r.* FROM \"Reagent1010\" r"
                + " WHERE (@p0 = '' OR LOWER(r.\"Name\") = LOWER(@p0))"
                + " AND (@p1 = '' OR r.\"Name\" ILIKE '%' || @p1 || '%' OR r.\"Description\" ILIKE '%' || @p1 || '%')"
                + " AND (@p2 = '' OR EXISTS (SELECT 1 FROM \"ImportTempDetail1010\" t WHERE t.\"ImportID\" = @p2 AND LOWER(t.\"CatalogNo\") = LOWER(r.\"Name\")))"
                + " AND (@p3 = 0 OR EXISTS (SELECT 1 FROM \"ModelScenarioReagent1010\" s WHERE s.\"ScenarioID\" = @p3 AND s.\"ReagentID\" = r.\"ReagentID\"))"
                + string.Format(" ORDER BY r.\"{0}\" {1}, r.\"ReagentID\"", sortColumn, SortAscending ? "ASC" : "DESC"),
                Name ?? "", Search ?? "", TokenImportID ?? "", ScenarioID);
            return PageBase(all, PageSize, PageNum);
        }

        /// <summary>Inserts or updates the reagent (for the price import); returns it with its key.</summary>
        internal CEReagent1010 Save(CEReagent1010 item)
        {
            return SaveBase(item, false);
        }
    }
}
