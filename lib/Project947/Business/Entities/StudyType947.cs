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
    /// StudyType947
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEStudyType947
    {
        [DataMember]
        public int StudyTypeID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public int SortOrder { get; set; }
    }

    /// <summary>
    /// List of CEStudyType947.
    /// </summary>
    [Serializable]
    public class CEStudyType947s : CEntityListBase<CEStudyType947>
    {
    }

    /// <summary>
    /// Columns of CEStudyType947, for sorting and filtering.
    /// </summary>
    public enum enColStudyType947
    {
        None,
        StudyTypeID,
        Name,
        SortOrder
    }
}

namespace Project947.Service.Client
{
    /// <summary>
    /// Client of the "StudyType947" table.
    /// </summary>
    public class CSCStudyType947 : CSCBase<CSCStudyType947, CEStudyType947, CEStudyType947s, enColStudyType947>
    {
        /// <summary>All rows, sorted and paged.</summary>
        public CEStudyType947s GetByForeignKey(enColStudyType947 SortColumn = enColStudyType947.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum);
        }
    }
}
