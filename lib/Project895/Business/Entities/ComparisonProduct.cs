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
    /// A product compared with another product.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEComparisonProduct895
    {
        [DataMember]
        public int ComparisonID { get; set; }

        [DataMember]
        public int ProductID { get; set; }

        [DataMember]
        public int CompareProductID { get; set; }
    }

    /// <summary>
    /// CEComparisonProduct895 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEComparisonProduct895_JSON : CEComparisonProduct895
    {
    }

    /// <summary>
    /// List of CEComparisonProduct895.
    /// </summary>
    [Serializable]
    public class CEComparisonProduct895s : CEntityListBase<CEComparisonProduct895>
    {
    }

    /// <summary>
    /// Columns of CEComparisonProduct895, for sorting and filtering.
    /// </summary>
    public enum enColComparisonProduct895
    {
        None,
        ComparisonID,
        ProductID,
        CompareProductID
    }

    /// <summary>
    /// Extra (computed) columns of CEComparisonProduct895 lists.
    /// </summary>
    public enum enColComparisonProduct895Ext
    {

    }

    /// <summary>
    /// Columns of a product comparison result.
    /// </summary>
    public enum enColComparisonProductResult895
    {
        None,
        ComparisonID,
        Result
    }
}

namespace Project895.Service.Client
{
    /// <summary>
    /// Client of the "ComparisonProduct895" table.
    /// </summary>
    public class CSCComparisonProduct895 : CSCBase<CSCComparisonProduct895, CEComparisonProduct895, CEComparisonProduct895s, enColComparisonProduct895>
    {
        /// <summary>The row with this key, or null.</summary>
        public CEComparisonProduct895 GetByPrimaryKey(int ComparisonID, bool DeepLoad = false)
        {
            return GetByPrimaryKeyBase(ComparisonID, DeepLoad);
        }

        /// <summary>The comparisons of a product (0: any) with a product (0: any), sorted and paged.</summary>
        public CEComparisonProduct895s GetByForeignKey(int ProductID = 0, int CompareProductID = 0, enColComparisonProduct895 SortColumn = enColComparisonProduct895.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "ProductID", ProductID, "CompareProductID", CompareProductID);
        }

        /// <summary>Inserts or updates the row; returns it with its key.</summary>
        public CEComparisonProduct895 Save(CEAppSettings appSettings, CEComparisonProduct895 item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }
    }
}
