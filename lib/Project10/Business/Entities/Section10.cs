using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Base.Service.Client;
using Project10.Business.Entities;

namespace Project10.Business.Entities
{
    /// <summary>
    /// Section of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CESection10
    {
        [DataMember]
        public int SectionID { get; set; }

        [DataMember]
        public bool IsActive { get; set; }

        [DataMember]
        public bool HasContent { get; set; }

        [DataMember]
        public bool IsEditable { get; set; }

        [DataMember]
        public string DisplayName { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string OrderText { get; set; }

        [DataMember]
        public int Order { get; set; }
    }

    /// <summary>
    /// List of CESection10.
    /// </summary>
    [Serializable]
    public class CESection10s : CEntityListBase<CESection10>
    {
    }

    /// <summary>
    /// Columns of CESection10, for sorting and filtering.
    /// </summary>
    public enum enColSection10
    {
        None,
        SectionID,
        IsActive,
        HasContent,
        IsEditable,
        DisplayName,
        Name,
        OrderText,
        Order
    }
}

namespace Project10.Service.Client
{
    /// <summary>
    /// Client of the "Section10" table.
    /// </summary>
    public class CSCSection10 : CSCBase<CSCSection10, CESection10, CESection10s, enColSection10>
    {
        /// <summary>The sections that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CESection10s GetByForeignKey(int IsActive = -1, int Filter1 = -1, enColSection10 SortColumn = enColSection10.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "IsActive", IsActive < 0 ? null : (object)(IsActive == 1));
        }

        /// <summary>The section with this key, or null.</summary>
        public CESection10 GetByPrimaryKey(int SectionID, bool DeepLoad = false)
        {
            return GetByPrimaryKeyBase(SectionID, DeepLoad);
        }
    }
}
