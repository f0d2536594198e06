using System;
using System.Runtime.Serialization;
using Base.Business.Entities;

namespace Base.Business.Entities
{
    /// <summary>
    /// Type of a subsection.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEExternalSubsectionType
    {
        [DataMember]
        public int SubsectionTypeID { get; set; }

        [DataMember]
        public string Name { get; set; }
    }

    /// <summary>
    /// List of CEExternalSubsectionType.
    /// </summary>
    [Serializable]
    public class CEExternalSubsectionTypes : CEntityListBase<CEExternalSubsectionType>
    {
    }

    /// <summary>
    /// Columns of CEExternalSubsectionType.
    /// </summary>
    public enum enColExternalSubsectionType
    {
        None,
        SubsectionTypeID,
        Name
    }

    /// <summary>
    /// Subsection types (SubsectionTypeID).
    /// </summary>
    public enum enCEExternalSubsectionType
    {
        None = 0,
        Content = 1,
        Reference = 2
    }
}

namespace Base.Service.Client
{
    /// <summary>
    /// Client of the "ExternalSubsectionType" table.
    /// </summary>
    public class CSCExternalSubsectionType : CSCBase<CSCExternalSubsectionType, CEExternalSubsectionType, CEExternalSubsectionTypes, enColExternalSubsectionType>
    {
        /// <summary>The rows that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEExternalSubsectionTypes GetByForeignKey(enColExternalSubsectionType SortColumn = enColExternalSubsectionType.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum);
        }
    }
}
