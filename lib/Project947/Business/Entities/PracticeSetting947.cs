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
    /// PracticeSetting947
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEPracticeSetting947
    {
        [DataMember]
        public int PracticeSettingID { get; set; }

        [DataMember]
        public string Name { get; set; }
    }

    /// <summary>
    /// List of CEPracticeSetting947.
    /// </summary>
    [Serializable]
    public class CEPracticeSetting947s : CEntityListBase<CEPracticeSetting947>
    {
    }

    /// <summary>
    /// Columns of CEPracticeSetting947, for sorting and filtering.
    /// </summary>
    public enum enColPracticeSetting947
    {
        None,
        PracticeSettingID,
        Name,
        PracticeSetting947
    }
}

namespace Project947.Service.Client
{
    /// <summary>
    /// Client of the "PracticeSetting947" table.
    /// </summary>
    public class CSCPracticeSetting947 : CSCBase<CSCPracticeSetting947, CEPracticeSetting947, CEPracticeSetting947s, enColPracticeSetting947>
    {
        /// <summary>All rows, sorted and paged.</summary>
        public CEPracticeSetting947s GetByForeignKey(enColPracticeSetting947 SortColumn = enColPracticeSetting947.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum);
        }
    }
}
