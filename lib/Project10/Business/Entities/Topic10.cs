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
    /// Topic of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CETopic10
    {
        [DataMember]
        public int TopicID { get; set; }

        [DataMember]
        public string Name { get; set; }
    }

    /// <summary>
    /// CETopic10 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CETopic10_JSON : CETopic10
    {
    }

    /// <summary>
    /// List of CETopic10.
    /// </summary>
    [Serializable]
    public class CETopic10s : CEntityListBase<CETopic10>
    {
    }

    /// <summary>
    /// Columns of CETopic10, for sorting and filtering.
    /// </summary>
    public enum enColTopic10
    {
        None,
        TopicID,
        Name
    }
}

namespace Project10.Service.Client
{
    /// <summary>
    /// Client of the "Topic10" table.
    /// </summary>
    public class CSCTopic10 : CSCBase<CSCTopic10, CETopic10, CETopic10s, enColTopic10>
    {
        /// <summary>The topics that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CETopic10s GetByForeignKey(enColTopic10 SortColumn = enColTopic10.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum);
        }

        /// <summary>The topic with this key, or null.</summary>
        public CETopic10 GetByPrimaryKey(int TopicID, bool DeepLoad = false)
        {
            return GetByPrimaryKeyBase(TopicID, DeepLoad);
        }

        /// <summary>Inserts or updates the topic; returns it with its key.</summary>
        public CETopic10 Save(CEAppSettings appSettings, CETopic10 item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }

        /// <summary>Deletes the topics.</summary>
        public void Delete(CEAppSettings appSettings, CETopic10s items)
        {
            foreach (CETopic10 item in items)
            {
                DeleteBase(item);
            }
        }
    }
}
