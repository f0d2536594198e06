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
    /// Profile group field of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEProfileGroupField10
    {
        [DataMember]
        public int ProfileGroupFieldID { get; set; }

        [DataMember]
        public int DisplayOrder { get; set; }

        [DataMember]
        public int ProfileGroupID { get; set; }

        [DataMember]
        public int ProfileFieldID { get; set; }

        [DataMember]
        public bool IsProfileFieldActive { get; set; }
    }

    /// <summary>
    /// List of CEProfileGroupField10.
    /// </summary>
    [Serializable]
    public class CEProfileGroupField10s : CEntityListBase<CEProfileGroupField10>
    {
    }

    /// <summary>
    /// Columns of CEProfileGroupField10, for sorting and filtering.
    /// </summary>
    public enum enColProfileGroupField10
    {
        None,
        ProfileGroupFieldID,
        DisplayOrder,
        ProfileGroupID,
        ProfileFieldID,
        IsProfileFieldActive
    }
}

namespace Project10.Service.Client
{
    /// <summary>
    /// Client of the "ProfileGroupField10" table.
    /// </summary>
    public class CSCProfileGroupField10 : CSCBase<CSCProfileGroupField10, CEProfileGroupField10, CEProfileGroupField10s, enColProfileGroupField10>
    {
        /// <summary>The profile group fields that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEProfileGroupField10s GetByForeignKey(int ProfileGroupID = 0, int ProfileFieldID = 0, int IsProfileFieldActive = -1, enColProfileGroupField10 SortColumn = enColProfileGroupField10.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "ProfileGroupID", ProfileGroupID, "ProfileFieldID", ProfileFieldID, "IsProfileFieldActive", IsProfileFieldActive < 0 ? null : (object)(IsProfileFieldActive == 1));
        }

        /// <summary>The link of the profile group and field, or null.</summary>
        public CEProfileGroupField10 GetByPrimaryKey(int ProfileGroupID, int ProfileFieldID, bool DeepLoad = false)
        {
            CEProfileGroupField10 retVal = GetByForeignKey(ProfileGroupID, ProfileFieldID).FirstOrDefault();
            return retVal == null || !DeepLoad ? retVal : GetByPrimaryKeyBase(retVal.ProfileGroupFieldID, true);
        }
    }
}
