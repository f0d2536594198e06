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
    /// EducationLevel947
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEEducationLevel947
    {
        [DataMember]
        public int EducationLevelID { get; set; }

        [DataMember]
        public string Name { get; set; }
    }

    /// <summary>
    /// List of CEEducationLevel947.
    /// </summary>
    [Serializable]
    public class CEEducationLevel947s : CEntityListBase<CEEducationLevel947>
    {
    }

    /// <summary>
    /// Columns of CEEducationLevel947, for sorting and filtering.
    /// </summary>
    public enum enColEducationLevel947
    {
        None,
        EducationLevelID,
        Name,
        EducationLevel947
    }
}

namespace Project947.Service.Client
{
    /// <summary>
    /// Client of the "EducationLevel947" table.
    /// </summary>
    public class CSCEducationLevel947 : CSCBase<CSCEducationLevel947, CEEducationLevel947, CEEducationLevel947s, enColEducationLevel947>
    {
        /// <summary>All rows, sorted and paged.</summary>
        public CEEducationLevel947s GetByForeignKey(enColEducationLevel947 SortColumn = enColEducationLevel947.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum);
        }
    }
}
