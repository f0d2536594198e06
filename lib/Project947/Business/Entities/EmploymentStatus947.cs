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
    /// EmploymentStatus947
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEEmploymentStatus947
    {
        [DataMember]
        public int EmploymentStatusID { get; set; }

        [DataMember]
        public string Name { get; set; }
    }

    /// <summary>
    /// List of CEEmploymentStatus947.
    /// </summary>
    [Serializable]
    public class CEEmploymentStatus947s : CEntityListBase<CEEmploymentStatus947>
    {
    }

    /// <summary>
    /// Columns of CEEmploymentStatus947, for sorting and filtering.
    /// </summary>
    public enum enColEmploymentStatus947
    {
        None,
        EmploymentStatusID,
        Name,
        EmploymentStatus947
    }
}

namespace Project947.Service.Client
{
    /// <summary>
    /// Client of the "EmploymentStatus947" table.
    /// </summary>
    public class CSCEmploymentStatus947 : CSCBase<CSCEmploymentStatus947, CEEmploymentStatus947, CEEmploymentStatus947s, enColEmploymentStatus947>
    {
        /// <summary>All rows, sorted and paged.</summary>
        public CEEmploymentStatus947s GetByForeignKey(enColEmploymentStatus947 SortColumn = enColEmploymentStatus947.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum);
        }
    }
}
