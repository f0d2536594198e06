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
    /// ActivityTypeDetail947
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEActivityTypeDetail947
    {
        [DataMember]
        public int ActivityTypeDetailID { get; set; }

        [DataMember]
        public int ActivityID { get; set; }

        [DataMember]
        public int ActivityTypeID { get; set; }

        [DataMember]
        public string ActivityTypeIDName { get; set; }
    }

    /// <summary>
    /// List of CEActivityTypeDetail947.
    /// </summary>
    [Serializable]
    public class CEActivityTypeDetail947s : CEntityListBase<CEActivityTypeDetail947>
    {
    }

    /// <summary>
    /// Columns of CEActivityTypeDetail947, for sorting and filtering.
    /// </summary>
    public enum enColActivityTypeDetail947
    {
        None,
        ActivityTypeDetailID,
        ActivityID,
        ActivityTypeID
    }
}

namespace Project947.Service.Client
{
    /// <summary>
    /// Client of the "ActivityTypeDetail947" table.
    /// </summary>
    public class CSCActivityTypeDetail947 : CSCBase<CSCActivityTypeDetail947, CEActivityTypeDetail947, CEActivityTypeDetail947s, enColActivityTypeDetail947>
    {
        /// <summary>The rows that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEActivityTypeDetail947s GetByForeignKey(int ActivityID = 0, int ActivityTypeID = 0, enColActivityTypeDetail947 SortColumn = enColActivityTypeDetail947.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "ActivityID", ActivityID, "ActivityTypeID", ActivityTypeID);
        }
    }
}
