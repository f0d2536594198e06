using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Base.Service.Client;
using Project1010.Business.Entities;
using Project1010.Business.Service;

namespace Project1010.Business.Entities
{
    /// <summary>
    /// A job function users pick at registration; IsInput marks the "other" choice that asks for a text.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEFunction1010
    {
        [DataMember]
        public int FunctionID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public bool IsInput { get; set; }

        [DataMember]
        public int DisplayOrder { get; set; }
    }

    /// <summary>
    /// CEFunction1010 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEFunction1010_JSON : CEFunction1010
    {
    }

    /// <summary>
    /// List of CEFunction1010.
    /// </summary>
    [Serializable]
    public class CEFunction1010s : CEntityListBase<CEFunction1010>
    {
    }

    /// <summary>
    /// Columns of CEFunction1010 (DisplayOrder carries the number callers cast).
    /// </summary>
    public enum enColFunction1010
    {
        None,
        FunctionID,
        Name,
        IsInput,
        DisplayOrder = -2039282492
    }
}

namespace Project1010.Service.Client
{
    /// <summary>
    /// Client of the "Function1010" table.
    /// </summary>
    public class CSCFunction1010 : CSCBase<CSCFunction1010, CEFunction1010, CEFunction1010s, enColFunction1010>
    {
        /// <summary>The function with this key, or null.</summary>
        public CEFunction1010 GetByPrimaryKey(int FunctionID, bool DeepLoad = false)
        {
            return GetByPrimaryKeyBase(FunctionID, DeepLoad);
        }

        /// <summary>All functions, sorted and paged.</summary>
        public CEFunction1010s GetByForeignKey(enColFunction1010 SortColumn = enColFunction1010.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum);
        }

        /// <summary>Inserts or updates the function and drops the cached list; returns it with its key.</summary>
        public CEFunction1010 Save(CEAppSettings appSettings, CEFunction1010 item, string comment = "", bool deepSave = false)
        {
            CEFunction1010 retVal = SaveBase(item, deepSave);
            CSProject1010.ClearCache(appSettings, typeof(CEFunction1010s));
            return retVal;
        }

        /// <summary>Deletes the functions; InvalidOperationException when a user detail still names one.</summary>
        public void Delete(CEAppSettings appSettings, IEnumerable<CEFunction1010> items)
        {
            foreach (CEFunction1010 item in items.ToList())
            {
                if (Convert.ToInt32(ScalarBase("SELECT COUNT(*) FROM \"UserDetail1010\" WHERE \"FunctionID\" = @p0", item.FunctionID)) > 0)
                {
                    throw new InvalidOperationException(string.Format("The function \"{0}\" is in use by one or more users and cannot be deleted.", item.Name));
                }
                DeleteBase(item);
            }
            CSProject1010.ClearCache(appSettings, typeof(CEFunction1010s));
        }
    }
}
