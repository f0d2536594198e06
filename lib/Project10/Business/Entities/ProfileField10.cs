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
    /// Profile field of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEProfileField10
    {
        [DataMember]
        public int ProfileFieldID { get; set; }

        [DataMember]
        public string DisplayName { get; set; }
    }

    /// <summary>
    /// List of CEProfileField10.
    /// </summary>
    [Serializable]
    public class CEProfileField10s : CEntityListBase<CEProfileField10>
    {
    }

    /// <summary>
    /// Columns of CEProfileField10, for sorting and filtering.
    /// </summary>
    public enum enColProfileField10
    {
        None,
        ProfileFieldID,
        DisplayName
    }
}

namespace Project10.Service.Client
{
    /// <summary>
    /// Client of the "ProfileField10" table.
    /// </summary>
    public class CSCProfileField10 : CSCBase<CSCProfileField10, CEProfileField10, CEProfileField10s, enColProfileField10>
    {
        /// <summary>The profile field with this key, or null.</summary>
        public CEProfileField10 GetByPrimaryKey(int ProfileFieldID, bool DeepLoad = false)
        {
            return GetByPrimaryKeyBase(ProfileFieldID, DeepLoad);
        }

        /// <summary>The profile fields that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEProfileField10s GetByForeignKey(enColProfileField10 SortColumn = enColProfileField10.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum);
        }
    }
}
