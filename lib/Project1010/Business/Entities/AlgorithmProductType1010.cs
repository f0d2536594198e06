using System;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Base.Service.Client;
using Project1010.Business.Entities;

namespace Project1010.Business.Entities
{
    /// <summary>
    /// A product type an algorithm uses.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEAlgorithmProductType1010
    {
        [DataMember]
        public int AlgorithmProductTypeID { get; set; }

        [DataMember]
        public int AlgorithmID { get; set; }

        [DataMember]
        public int ProductTypeID { get; set; }

        [DataMember]
        public int DisplayOrder { get; set; }
    }

    /// <summary>
    /// List of CEAlgorithmProductType1010.
    /// </summary>
    [Serializable]
    public class CEAlgorithmProductType1010s : CEntityListBase<CEAlgorithmProductType1010>
    {
    }

    /// <summary>
    /// Columns of CEAlgorithmProductType1010 (DisplayOrder carries the number callers cast).
    /// </summary>
    public enum enColAlgorithmProductType1010
    {
        None,
        AlgorithmProductTypeID,
        AlgorithmID,
        ProductTypeID,
        DisplayOrder = -2039282492
    }
}

namespace Project1010.Service.Client
{
    /// <summary>
    /// Client of the "AlgorithmProductType1010" table.
    /// </summary>
    public class CSCAlgorithmProductType1010 : CSCBase<CSCAlgorithmProductType1010, CEAlgorithmProductType1010, CEAlgorithmProductType1010s, enColAlgorithmProductType1010>
    {
        /// <summary>The product types of an algorithm and the algorithms of a product type (0: any), sorted and paged.</summary>
        public CEAlgorithmProductType1010s GetByForeignKey(int AlgorithmID = 0, int ProductTypeID = 0, enColAlgorithmProductType1010 SortColumn = enColAlgorithmProductType1010.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "AlgorithmID", AlgorithmID, "ProductTypeID", ProductTypeID);
        }
    }
}
