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
    /// ValueMessage947
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEValueMessage947
    {
        [DataMember]
        public int ValueMessageID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public int ValueMessageCategoryID { get; set; }

        [DataMember]
        public int SubsectionID { get; set; }

        [DataMember]
        public CEValueMessageCategoryBadge947[] ValueMessageCategoryBadges { get; set; }
    }

    /// <summary>
    /// List of CEValueMessage947.
    /// </summary>
    [Serializable]
    public class CEValueMessage947s : CEntityListBase<CEValueMessage947>
    {
    }

    /// <summary>
    /// Columns of CEValueMessage947, for sorting and filtering.
    /// </summary>
    public enum enColValueMessage947
    {
        None,
        ValueMessageID,
        Name,
        Description,
        ValueMessageCategoryID,
        SubsectionID
    }

    /// <summary>
    /// Extra (computed) columns of CEValueMessage947 lists.
    /// </summary>
    public enum enColValueMessage947Ext
    {

    }
}

namespace Project947.Service.Client
{
    /// <summary>
    /// Client of the "ValueMessage947" table.
    /// </summary>
    public class CSCValueMessage947 : CSCBase<CSCValueMessage947, CEValueMessage947, CEValueMessage947s, enColValueMessage947>
    {
        /// <summary>The value message with this key, or null; with its category badges when DeepLoad.</summary>
        public CEValueMessage947 GetByPrimaryKey(int ValueMessageID, bool DeepLoad = false)
        {
            CEValueMessage947 retVal = GetByPrimaryKeyBase(ValueMessageID, false);
            if (retVal != null && DeepLoad)
            {
                retVal.ValueMessageCategoryBadges = CSCValueMessageCategoryBadge947.Instance().GetByForeignKey(ValueMessageID).ToArray();
            }
            return retVal;
        }
        /// <summary>The rows that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEValueMessage947s GetByForeignKey(int ValueMessageCategoryID = 0, int SubsectionID = 0, enColValueMessage947 SortColumn = enColValueMessage947.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "ValueMessageCategoryID", ValueMessageCategoryID, "SubsectionID", SubsectionID);
        }
    }
}
