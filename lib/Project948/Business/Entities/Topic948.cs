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
    /// A topic an article covers.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CETopic948
    {
        [DataMember]
        public int TopicID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public int DisplayOrder { get; set; }
    }

    /// <summary>
    /// CETopic948 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CETopic948_JSON : CETopic948
    {
    }

    /// <summary>
    /// List of CETopic948.
    /// </summary>
    [Serializable]
    public class CETopic948s : CEntityListBase<CETopic948>
    {
    }

    /// <summary>
    /// Columns of CETopic948, for sorting and filtering.
    /// </summary>
    public enum enColTopic948
    {
        None,
        TopicID,
        Name,
        DisplayOrder
    }
}

namespace Project948.Service.Client
{
    /// <summary>
    /// Client of the "Topic948" table.
    /// </summary>
    public class CSCTopic948 : CSCBase<CSCTopic948, CETopic948, CETopic948s, enColTopic948>
    {
        /// <summary>The item with this key, or null; with its child lists when DeepLoad.</summary>
        public CETopic948 GetByPrimaryKey(int TopicID, bool DeepLoad = false)
        {
            return GetByPrimaryKeyBase(TopicID, DeepLoad);
        }

        /// <summary>All items, sorted and paged.</summary>
        public CETopic948s GetByForeignKey(enColTopic948 SortColumn = enColTopic948.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum);
        }

        /// <summary>Inserts or updates the item; returns it with its key.</summary>
        public CETopic948 Save(CEAppSettings appSettings, CETopic948 item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }

        /// <summary>Deletes the items.</summary>
        public void Delete(CEAppSettings appSettings, CETopic948s items)
        {
            foreach (CETopic948 item in items)
            {
                DeleteBase(item);
            }
        }
    }
}
