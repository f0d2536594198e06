using System;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Base.Service.Client;
using Project922.Business.Entities;

namespace Project922.Business.Entities
{
    /// <summary>
    /// A section of the project 922 content.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CESection922
    {
        [DataMember]
        public int SectionID { get; set; }

        [DataMember]
        public string Name { get; set; }
    }

    /// <summary>
    /// List of CESection922.
    /// </summary>
    [Serializable]
    public class CESection922s : CEntityListBase<CESection922>
    {
    }

    /// <summary>
    /// Columns of CESection922, for sorting and filtering.
    /// </summary>
    public enum enColSection922
    {
        None,
        SectionID,
        Name
    }

    /// <summary>
    /// Keys of the Section922 rows (none are seeded).
    /// </summary>
    public enum enCESection922
    {

    }
}

namespace Project922.Service.Client
{
    /// <summary>
    /// Client of the "Section922" table.
    /// </summary>
    public class CSCSection922 : CSCBase<CSCSection922, CESection922, CESection922s, enColSection922>
    {
        /// <summary>The section with this key, or null.</summary>
        public CESection922 GetByPrimaryKey(int SectionID)
        {
            return GetByPrimaryKeyBase(SectionID, false);
        }

        /// <summary>All sections, sorted and paged.</summary>
        public CESection922s GetByForeignKey(enColSection922 SortColumn, bool SortAscending, int PageSize, int PageNum)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum);
        }
    }
}
