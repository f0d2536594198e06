using System;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Base.Service.Client;
using Project1010.Business.Entities;

namespace Project1010.Business.Entities
{
    /// <summary>
    /// A diagnostic algorithm of the model (keys in enCEAlgorithm1010), with the product types it uses.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEAlgorithm1010
    {
        [DataMember]
        public int AlgorithmID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public int DisplayOrder { get; set; }

        [DataMember]
        public CEAlgorithmProductType1010s AlgorithmProductTypes { get; set; }
    }

    /// <summary>
    /// List of CEAlgorithm1010.
    /// </summary>
    [Serializable]
    public class CEAlgorithm1010s : CEntityListBase<CEAlgorithm1010>
    {
    }

    /// <summary>
    /// Columns of CEAlgorithm1010 (DisplayOrder carries the number callers cast).
    /// </summary>
    public enum enColAlgorithm1010
    {
        None,
        AlgorithmID,
        Name,
        DisplayOrder = -2039282492
    }

    /// <summary>
    /// Keys of the algorithms (Algorithm1010 rows).
    /// </summary>
    public enum enCEAlgorithm1010
    {
        AcuteLeukemia = 1,
        ChronicLymphoid = 2,
        PlasmaCell = 3,
        SmallCell = 4
    }
}

namespace Project1010.Service.Client
{
    /// <summary>
    /// Client of the "Algorithm1010" table.
    /// </summary>
    public class CSCAlgorithm1010 : CSCBase<CSCAlgorithm1010, CEAlgorithm1010, CEAlgorithm1010s, enColAlgorithm1010>
    {
        /// <summary>All algorithms, sorted and paged.</summary>
        public CEAlgorithm1010s GetByForeignKey(enColAlgorithm1010 SortColumn = enColAlgorithm1010.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum);
        }
    }
}
