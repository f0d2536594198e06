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
    /// DesignType947
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEDesignType947
    {
        [DataMember]
        public int DesignTypeID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public int SortOrder { get; set; }
    }

    /// <summary>
    /// List of CEDesignType947.
    /// </summary>
    [Serializable]
    public class CEDesignType947s : CEntityListBase<CEDesignType947>
    {
    }

    /// <summary>
    /// Columns of CEDesignType947, for sorting and filtering.
    /// </summary>
    public enum enColDesignType947
    {
        None,
        DesignTypeID,
        Name,
        SortOrder
    }
}

namespace Project947.Service.Client
{
    /// <summary>
    /// Client of the "DesignType947" table.
    /// </summary>
    public class CSCDesignType947 : CSCBase<CSCDesignType947, CEDesignType947, CEDesignType947s, enColDesignType947>
    {
        /// <summary>All rows, sorted and paged.</summary>
        public CEDesignType947s GetByForeignKey(enColDesignType947 SortColumn = enColDesignType947.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum);
        }
    }
}
