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
    /// Slide user presentation of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CESlideUserPresentation10
    {
        [DataMember]
        public int SlideUserPresentationID { get; set; }

        [DataMember]
        public int SlideID { get; set; }

        [DataMember]
        public int UserID { get; set; }

        [DataMember]
        public int UserPresentationID { get; set; }
    }

    /// <summary>
    /// CESlideUserPresentation10 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CESlideUserPresentation10_JSON : CESlideUserPresentation10
    {
    }

    /// <summary>
    /// List of CESlideUserPresentation10.
    /// </summary>
    [Serializable]
    public class CESlideUserPresentation10s : CEntityListBase<CESlideUserPresentation10>
    {
    }

    /// <summary>
    /// Columns of CESlideUserPresentation10, for sorting and filtering.
    /// </summary>
    public enum enColSlideUserPresentation10
    {
        None,
        SlideUserPresentationID,
        SlideID,
        UserID,
        UserPresentationID
    }
}

namespace Project10.Service.Client
{
    /// <summary>
    /// Client of the "SlideUserPresentation10" table.
    /// </summary>
    public class CSCSlideUserPresentation10 : CSCBase<CSCSlideUserPresentation10, CESlideUserPresentation10, CESlideUserPresentation10s, enColSlideUserPresentation10>
    {
        /// <summary>The slide user presentations that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CESlideUserPresentation10s GetByForeignKey(int SlideID = 0, int UserPresentationID = 0, int UserID = 0, enColSlideUserPresentation10 SortColumn = enColSlideUserPresentation10.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "SlideID", SlideID, "UserPresentationID", UserPresentationID, "UserID", UserID);
        }

        /// <summary>The slide user presentation with this key, or null.</summary>
        public CESlideUserPresentation10 GetByPrimaryKey(int SlideUserPresentationID, bool DeepLoad = false)
        {
            return GetByPrimaryKeyBase(SlideUserPresentationID, DeepLoad);
        }

        /// <summary>Inserts or updates the slide user presentation; returns it with its key.</summary>
        public CESlideUserPresentation10 Save(CEAppSettings appSettings, CESlideUserPresentation10 item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }

        /// <summary>Deletes the slide user presentations.</summary>
        public void Delete(CEAppSettings appSettings, CESlideUserPresentation10s items)
        {
            foreach (CESlideUserPresentation10 item in items)
            {
                DeleteBase(item);
            }
        }
    }
}
