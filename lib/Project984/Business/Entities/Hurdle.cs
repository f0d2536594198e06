using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Base.Service.Client;
using Project984.Business.Entities;

namespace Project984.Business.Entities
{
    /// <summary>
    /// A payer hurdle (an access barrier) with the payer comment shown for it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEHurdle984
    {
        [DataMember]
        public int HurdleID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string PayerComment { get; set; }

        [DataMember]
        public bool IsHidden { get; set; }

        [DataMember]
        public CEHurdleValueMessage984[] HurdleValueMessages { get; set; }
    }

    /// <summary>
    /// CEHurdle984 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEHurdle984_JSON : CEHurdle984
    {
    }

    /// <summary>
    /// List of CEHurdle984.
    /// </summary>
    [Serializable]
    public class CEHurdle984s : CEntityListBase<CEHurdle984>
    {
    }

    /// <summary>
    /// Columns of CEHurdle984, for sorting and filtering.
    /// </summary>
    public enum enColHurdle984
    {
        None,
        HurdleID,
        Name,
        PayerComment,
        IsHidden
    }

    /// <summary>
    /// Extra (computed) columns of CEHurdle984 lists.
    /// </summary>
    public enum enColHurdle984Ext
    {

    }
}

namespace Project984.Service.Client
{
    /// <summary>
    /// Client of the "Hurdle984" table.
    /// </summary>
    public class CSCHurdle984 : CSCBase<CSCHurdle984, CEHurdle984, CEHurdle984s, enColHurdle984>
    {
        /// <summary>The row with this key (with its child lists when DeepLoad), or null.</summary>
        public CEHurdle984 GetByPrimaryKey(int HurdleID, bool DeepLoad = false)
        {
            return GetByPrimaryKeyBase(HurdleID, DeepLoad);
        }

        /// <summary>The hurdles, hidden or not (-1: any), sorted and paged.</summary>
        public CEHurdle984s GetByForeignKey(int IsHidden = -1, enColHurdle984 SortColumn = enColHurdle984.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "IsHidden", IsHidden < 0 ? null : (object)(IsHidden == 1));
        }

        /// <summary>Inserts or updates the hurdle; with deepSave its value messages become the given ones. Returns it.</summary>
        public CEHurdle984 Save(CEAppSettings appSettings, CEHurdle984 item, string comment = "", bool deepSave = false)
        {
            CEHurdle984 retVal = SaveBase(item, false);
            if (retVal != null && deepSave && item.HurdleValueMessages != null)
            {
                retVal.HurdleValueMessages = CSCHurdleValueMessage984.Instance().ReplaceByHurdle(retVal.HurdleID, item.HurdleValueMessages).ToArray();
            }
            return retVal;
        }
    }
}
