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
    /// User presentation of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEUserPresentation10
    {
        [DataMember]
        public int UserPresentationID { get; set; }

        [DataMember]
        public int UserID { get; set; }

        [DataMember]
        public string Name { get; set; }
    }

    /// <summary>
    /// CEUserPresentation10 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEUserPresentation10_JSON : CEUserPresentation10
    {
    }

    /// <summary>
    /// List of CEUserPresentation10.
    /// </summary>
    [Serializable]
    public class CEUserPresentation10s : CEntityListBase<CEUserPresentation10>
    {
    }

    /// <summary>
    /// Columns of CEUserPresentation10, for sorting and filtering.
    /// </summary>
    public enum enColUserPresentation10
    {
        None,
        UserPresentationID,
        UserID,
        Name
    }
}

namespace Project10.Service.Client
{
    /// <summary>
    /// Client of the "UserPresentation10" table.
    /// </summary>
    public class CSCUserPresentation10 : CSCBase<CSCUserPresentation10, CEUserPresentation10, CEUserPresentation10s, enColUserPresentation10>
    {
        /// <summary>The user presentations that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEUserPresentation10s GetByForeignKey(int UserID = 0, enColUserPresentation10 SortColumn = enColUserPresentation10.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "UserID", UserID);
        }

        /// <summary>The user presentation with this key, or null.</summary>
        public CEUserPresentation10 GetByPrimaryKey(int UserPresentationID, bool DeepLoad = false)
        {
            return GetByPrimaryKeyBase(UserPresentationID, DeepLoad);
        }

        /// <summary>Inserts or updates the user presentation; returns it with its key.</summary>
        public CEUserPresentation10 Save(CEAppSettings appSettings, CEUserPresentation10 item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }

        /// <summary>Deletes the user presentations.</summary>
        public void Delete(CEAppSettings appSettings, CEUserPresentation10s items)
        {
            foreach (CEUserPresentation10 item in items)
            {
                DeleteBase(item);
            }
        }
    }
}
