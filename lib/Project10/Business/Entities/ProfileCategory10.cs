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
    /// Profile category of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEProfileCategory10
    {
        [DataMember]
        public int ProfileCategoryID { get; set; }

        [DataMember]
        public int DisplayOrder { get; set; }

        [DataMember]
        public string Name { get; set; }
    }

    /// <summary>
    /// CEProfileCategory10 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEProfileCategory10_JSON : CEProfileCategory10
    {
    }

    /// <summary>
    /// List of CEProfileCategory10.
    /// </summary>
    [Serializable]
    public class CEProfileCategory10s : CEntityListBase<CEProfileCategory10>
    {
    }

    /// <summary>
    /// Columns of CEProfileCategory10, for sorting and filtering.
    /// </summary>
    public enum enColProfileCategory10
    {
        None,
        ProfileCategoryID,
        DisplayOrder,
        Name
    }

    /// <summary>
    /// Extra columns of CEProfileCategory10 lists (none so far).
    /// </summary>
    public enum enColProfileCategory10Ext
    {
    }
}

namespace Project10.Service.Client
{
    /// <summary>
    /// Client of the "ProfileCategory10" table.
    /// </summary>
    public class CSCProfileCategory10 : CSCBase<CSCProfileCategory10, CEProfileCategory10, CEProfileCategory10s, enColProfileCategory10>
    {
        /// <summary>The profile category with this key, or null.</summary>
        public CEProfileCategory10 GetByPrimaryKey(int ProfileCategoryID, bool DeepLoad = false)
        {
            return GetByPrimaryKeyBase(ProfileCategoryID, DeepLoad);
        }

        /// <summary>
        /// The profile categories of the name (case-insensitive; null: any), sorted and paged. With IsFilterByDisplayOrder 1
        /// only those before (IsBeforeDisplayOrder 1) or after (0) DisplayOrder.
        /// </summary>
        public CEProfileCategory10s GetByForeignKey(string Name = null, int IsFilterByDisplayOrder = -1, int IsBeforeDisplayOrder = -1, int DisplayOrder = 0, enColProfileCategory10 SortColumn = enColProfileCategory10.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            IEnumerable<CEProfileCategory10> retVal = GetByForeignKeyBase(SortColumn, SortAscending, 0, 0);

            if (!string.IsNullOrEmpty(Name))
            {
                retVal = retVal.Where(o => string.Equals(o.Name, Name, StringComparison.InvariantCultureIgnoreCase));
            }

            if (IsFilterByDisplayOrder == 1 && IsBeforeDisplayOrder >= 0)
            {
                retVal = retVal.Where(o => IsBeforeDisplayOrder == 1 ? o.DisplayOrder < DisplayOrder : o.DisplayOrder > DisplayOrder);
            }

            return PageBase(retVal, PageSize, PageNum);
        }

        /// <summary>Inserts or updates the profile category; returns it with its key.</summary>
        public CEProfileCategory10 Save(CEAppSettings appSettings, CEProfileCategory10 item, string comment = "", bool deepSave = false)
        {
            if (item != null && item.ProfileCategoryID == 0 && item.DisplayOrder == 0)
            {
                item.DisplayOrder = GetAll().Select(o => o.DisplayOrder).DefaultIfEmpty(0).Max() + 1;
            }

            return SaveBase(item, deepSave);
        }

        /// <summary>Deletes the profile categorys.</summary>
        public void Delete(CEAppSettings appSettings, CEProfileCategory10s items)
        {
            foreach (CEProfileCategory10 item in items)
            {
                DeleteBase(item);
            }
        }
    }
}
