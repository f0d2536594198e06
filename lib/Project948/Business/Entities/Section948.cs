using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Base.Service.Client;
using Project948.Business.Entities;

namespace Project948.Business.Entities
{
    /// <summary>
    /// A section of the site.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CESection948
    {
        [DataMember]
        public int SectionID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public int DisplayOrder { get; set; }
    }

    /// <summary>
    /// List of CESection948.
    /// </summary>
    [Serializable]
    public class CESection948s : CEntityListBase<CESection948>
    {
    }

    /// <summary>
    /// Columns of CESection948, for sorting and filtering.
    /// </summary>
    public enum enColSection948
    {
        None,
        SectionID,
        Name,
        DisplayOrder
    }
}

namespace Project948.Service.Client
{
    /// <summary>
    /// Client of the "Section948" table.
    /// </summary>
    public class CSCSection948 : CSCBase<CSCSection948, CESection948, CESection948s, enColSection948>
    {
        /// <summary>The item with this key, or null; with its child lists when DeepLoad.</summary>
        public CESection948 GetByPrimaryKey(int SectionID, bool DeepLoad = false)
        {
            return GetByPrimaryKeyBase(SectionID, DeepLoad);
        }

        /// <summary>All sections, sorted and paged.</summary>
        public CESection948s GetByForeignKey(enColSection948 SortColumn = enColSection948.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum);
        }
    }
}
