using System;
using System.Runtime.Serialization;
using Base.Business.Entities;

namespace Base.Business.Entities
{
    /// <summary>
    /// A way a model scenario is shared.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEShareType
    {
        [DataMember]
        public int ShareTypeID { get; set; }

        [DataMember]
        public string Name { get; set; }
    }

    /// <summary>
    /// List of CEShareType.
    /// </summary>
    [Serializable]
    public class CEShareTypes : CEntityListBase<CEShareType>
    {
    }

    /// <summary>
    /// Columns of CEShareType, for sorting and filtering.
    /// </summary>
    public enum enColShareType
    {
        All,
        ShareTypeID_ASC,
        ShareTypeID,
        Name
    }

    /// <summary>
    /// Share types of model scenarios, for the front end (values of enCEModelScenarioShareType).
    /// </summary>
    public enum enCEShareType
    {
        Personal = 1,
        Default = 2,
        Public = 100
    }
}

namespace Base.Service.Client
{
    /// <summary>
    /// Client of the "ShareType" table.
    /// </summary>
    public class CSCShareType : CSCBase<CSCShareType, CEShareType, CEShareTypes, enColShareType>
    {
        /// <summary>The rows that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEShareTypes GetByForeignKey(enColShareType SortColumn = enColShareType.All, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum);
        }
    }
}
