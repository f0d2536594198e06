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
    /// Profile field item of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEProfileFieldItem10
    {
        [DataMember]
        public int ProfileFieldID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public int ProfileFieldTypeID { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public bool IsActive { get; set; }

        [DataMember]
        public bool IsIncludeChart { get; set; }

        [DataMember]
        public bool IsNumericBase { get; set; }

        [DataMember]
        public bool IsCalculated { get; set; }
    }

    /// <summary>
    /// CEProfileFieldItem10 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEProfileFieldItem10_JSON : CEProfileFieldItem10
    {
    }

    /// <summary>
    /// List of CEProfileFieldItem10.
    /// </summary>
    [Serializable]
    public class CEProfileFieldItem10s : CEntityListBase<CEProfileFieldItem10>
    {
        /// <summary>Sorts the list by the property the column names (ascending; the key order for a column that is no property).</summary>
        public void Sort(enColProfileFieldItem10 sortColumn)
        {
            global::System.Reflection.PropertyInfo property = typeof(CEProfileFieldItem10).GetProperty(sortColumn.ToString());
            if (property != null)
            {
                List<CEProfileFieldItem10> sorted = this.OrderBy(o => property.GetValue(o, null)).ToList();
                Clear();
                AddRange(sorted);
            }
        }
    }

    /// <summary>
    /// Columns of CEProfileFieldItem10, for sorting and filtering.
    /// </summary>
    public enum enColProfileFieldItem10
    {
        None,
        ProfileFieldID,
        Name,
        ProfileFieldTypeID,
        Description,
        IsActive,
        IsIncludeChart,
        IsNumericBase,
        IsCalculated
    }

    /// <summary>
    /// Extra columns of CEProfileFieldItem10 lists (none so far).
    /// </summary>
    public enum enColProfileFieldItem10Ext
    {
    }
}

namespace Project10.Service.Client
{
    /// <summary>
    /// Client of the "ProfileFieldItem10" table.
    /// </summary>
    public class CSCProfileFieldItem10 : CSCBase<CSCProfileFieldItem10, CEProfileFieldItem10, CEProfileFieldItem10s, enColProfileFieldItem10>
    {
        /// <summary>The profile field items that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEProfileFieldItem10s GetByForeignKey(int ProfileFieldTypeID = 0, string Name = null, int IsActive = -1, int IsNumericBase = -1, int IsCalculated = -1, enColProfileFieldItem10 SortColumn = enColProfileFieldItem10.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "ProfileFieldTypeID", ProfileFieldTypeID, "Name", Name, "IsActive", IsActive < 0 ? null : (object)(IsActive == 1), "IsNumericBase", IsNumericBase < 0 ? null : (object)(IsNumericBase == 1), "IsCalculated", IsCalculated < 0 ? null : (object)(IsCalculated == 1));
        }

        /// <summary>The profile field item with this key, or null.</summary>
        public CEProfileFieldItem10 GetByPrimaryKey(int ProfileFieldID, bool DeepLoad = false)
        {
            return GetByPrimaryKeyBase(ProfileFieldID, DeepLoad);
        }

        /// <summary>Inserts or updates the profile field item; returns it with its key.</summary>
        public CEProfileFieldItem10 Save(CEAppSettings appSettings, CEProfileFieldItem10 item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }

        /// <summary>Deletes the profile field items.</summary>
        public void Delete(CEAppSettings appSettings, CEProfileFieldItem10s items)
        {
            foreach (CEProfileFieldItem10 item in items)
            {
                DeleteBase(item);
            }
        }
    }
}
