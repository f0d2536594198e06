using System;
using System.Runtime.Serialization;
using System.Linq;
using Base.Business.Entities;

namespace Base.Business.Entities
{
    /// <summary>
    /// Activity of the KOL manager.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEActivity
    {
        [DataMember]
        public int ActivityID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public int? UserID { get; set; }

        [DataMember]
        public DateTime? ActivityDate { get; set; }

        [DataMember]
        public DateTime? UpdatedTimestamp { get; set; }

        [DataMember]
        public CEActivityEvents Events { get; set; }

        [DataMember]
        public CEActivityPlatforms Platforms { get; set; }

        [DataMember]
        public CEKeyOpinionLeaderActivitys KeyOpinionLeaders { get; set; }

        [DataMember]
        public CERepositoryResourceActivitys Resources { get; set; }
    }

    /// <summary>
    /// List of CEActivity.
    /// </summary>
    [Serializable]
    public class CEActivitys : CEntityListBase<CEActivity>
    {
    }

    /// <summary>
    /// Columns of CEActivity.
    /// </summary>
    public enum enColActivity
    {
        None,
        ActivityID,
        Name,
        Description,
        UserID,
        ActivityDate,
        UpdatedTimestamp
    }
}

namespace Base.Service.Client
{
    /// <summary>
    /// Client of the "Activity" table.
    /// </summary>
    public class CSCActivity : CSCBase<CSCActivity, CEActivity, CEActivitys, enColActivity>
    {
        /// <summary>The row with this key, or null.</summary>
        public CEActivity GetByPrimaryKey(int ActivityID, bool DeepLoad = false, int CanAdmin = -1)
        {
            return GetByPrimaryKeyBase(ActivityID, DeepLoad);
        }

        /// <summary>The rows that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEActivitys GetByForeignKey(int? UserID = 0, string Search = null, int IsNameSearch = -1, enColActivity SortColumn = enColActivity.Name, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            CEActivitys all = GetByForeignKeyBase(SortColumn, SortAscending, 0, 0, "UserID", UserID);
            return PageBase(all.Where(o => string.IsNullOrEmpty(Search) || Contains(o.Name, Search) || Contains(o.Description, Search)), PageSize, PageNum);
        }

        /// <summary>Inserts or updates the item; returns it with its key.</summary>
        public CEActivity Save(CEAppSettings appSettings, CEActivity item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }

        /// <summary>Deletes the item.</summary>
        public bool Delete(CEAppSettings appSettings, CEActivity item)
        {
            return DeleteBase(item);
        }
    }
}
