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
    /// Slide of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CESlide10
    {
        [DataMember]
        public int SlideID { get; set; }

        [DataMember]
        public int PresentationID { get; set; }
    }

    /// <summary>
    /// CESlide10 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CESlide10_JSON : CESlide10
    {
    }

    /// <summary>
    /// List of CESlide10.
    /// </summary>
    [Serializable]
    public class CESlide10s : CEntityListBase<CESlide10>
    {
    }

    /// <summary>
    /// Columns of CESlide10, for sorting and filtering.
    /// </summary>
    public enum enColSlide10
    {
        None,
        SlideID,
        PresentationID
    }
}

namespace Project10.Service.Client
{
    /// <summary>
    /// Client of the "Slide10" table.
    /// </summary>
    public class CSCSlide10 : CSCBase<CSCSlide10, CESlide10, CESlide10s, enColSlide10>
    {
        /// <summary>The slides that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CESlide10s GetByForeignKey(int PresentationID = 0, int Filter1 = -1, enColSlide10 SortColumn = enColSlide10.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "PresentationID", PresentationID);
        }

        /// <summary>The slide with this key, or null.</summary>
        public CESlide10 GetByPrimaryKey(int SlideID, bool DeepLoad = false)
        {
            return GetByPrimaryKeyBase(SlideID, DeepLoad);
        }

        /// <summary>Inserts or updates the slide; returns it with its key.</summary>
        public CESlide10 Save(CEAppSettings appSettings, CESlide10 item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }

        /// <summary>Deletes the slides.</summary>
        public void Delete(CEAppSettings appSettings, CESlide10s items)
        {
            foreach (CESlide10 item in items)
            {
                DeleteBase(item);
            }
        }
    }
}
