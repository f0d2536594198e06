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
    /// Profile category field of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEProfileCategoryField10
    {
        [DataMember]
        public int ProfileCategoryFieldID { get; set; }

        [DataMember]
        public int ProfileFieldID { get; set; }

        [DataMember]
        public int CategoryID { get; set; }
    }

    /// <summary>
    /// List of CEProfileCategoryField10.
    /// </summary>
    [Serializable]
    public class CEProfileCategoryField10s : CEntityListBase<CEProfileCategoryField10>
    {
    }

    /// <summary>
    /// Columns of CEProfileCategoryField10, for sorting and filtering.
    /// </summary>
    public enum enColProfileCategoryField10
    {
        None,
        ProfileCategoryFieldID,
        ProfileFieldID,
        CategoryID
    }
}

namespace Project10.Service.Client
{
    /// <summary>
    /// Client of the "ProfileCategoryField10" table.
    /// </summary>
    public class CSCProfileCategoryField10 : CSCBase<CSCProfileCategoryField10, CEProfileCategoryField10, CEProfileCategoryField10s, enColProfileCategoryField10>
    {
        /// <summary>The profile category fields that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEProfileCategoryField10s GetByForeignKey(int CategoryID = 0, int ProfileFieldID = 0, enColProfileCategoryField10 SortColumn = enColProfileCategoryField10.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "CategoryID", CategoryID, "ProfileFieldID", ProfileFieldID);
        }

        /// <summary>The link of the profile category and field, or null.</summary>
        public CEProfileCategoryField10 GetByPrimaryKey(int ProfileCategoryID, int ProfileFieldID, bool DeepLoad = false)
        {
            CEProfileCategoryField10 retVal = GetByForeignKey(ProfileCategoryID, ProfileFieldID).FirstOrDefault();
            return retVal == null || !DeepLoad ? retVal : GetByPrimaryKeyBase(retVal.ProfileCategoryFieldID, true);
        }
    }
}
