using System;
using System.Runtime.Serialization;
using System.Linq;
using Base.Business.Entities;

namespace Base.Business.Entities
{
    /// <summary>
    /// Event of the KOL manager.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEEvent
    {
        [DataMember]
        public int EventID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public int? UserID { get; set; }

        [DataMember]
        public DateTime? EventDate { get; set; }

        [DataMember]
        public DateTime? UpdatedTimestamp { get; set; }

        [DataMember]
        public CEActivityEvents Activities { get; set; }

        [DataMember]
        public CEEventPlatforms Platforms { get; set; }

        [DataMember]
        public CEKeyOpinionLeaderEvents KeyOpinionLeaders { get; set; }

        [DataMember]
        public CERepositoryResourceEvents Resources { get; set; }

        [DataMember]
        public object SummaryKeyOpinionLeaderList { get; set; }

        [DataMember]
        public object SummaryResourceList { get; set; }
    }

    /// <summary>
    /// List of CEEvent.
    /// </summary>
    [Serializable]
    public class CEEvents : CEntityListBase<CEEvent>
    {
    }

    /// <summary>
    /// Columns of CEEvent.
    /// </summary>
    public enum enColEvent
    {
        None,
        EventID,
        Name,
        Description,
        UserID,
        EventDate,
        UpdatedTimestamp
    }
}

namespace Base.Service.Client
{
    /// <summary>
    /// Client of the "Event" table.
    /// </summary>
    public class CSCEvent : CSCBase<CSCEvent, CEEvent, CEEvents, enColEvent>
    {
        /// <summary>The row with this key, or null.</summary>
        public CEEvent GetByPrimaryKey(int EventID, bool DeepLoad = false, int CanAdmin = -1)
        {
            return GetByPrimaryKeyBase(EventID, DeepLoad);
        }

        /// <summary>The rows that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEEvents GetByForeignKey(int? UserID = 0, string Search = null, int IsNameSearch = -1, enColEvent SortColumn = enColEvent.Name, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            CEEvents all = GetByForeignKeyBase(SortColumn, SortAscending, 0, 0, "UserID", UserID);
            return PageBase(all.Where(o => string.IsNullOrEmpty(Search) || Contains(o.Name, Search) || Contains(o.Description, Search)), PageSize, PageNum);
        }

        /// <summary>Inserts or updates the item; returns it with its key.</summary>
        public CEEvent Save(CEAppSettings appSettings, CEEvent item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }

        /// <summary>Deletes the item.</summary>
        public bool Delete(CEAppSettings appSettings, CEEvent item)
        {
            return DeleteBase(item);
        }
    }
}
