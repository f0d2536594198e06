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
    /// Presentation rating of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEPresentationRating10
    {
        [DataMember]
        public int PresentationRatingID { get; set; }

        [DataMember]
        public int RatingCount { get; set; }

        [DataMember]
        public double RatingTotal { get; set; }

        [DataMember]
        public double AvgRating { get; set; }

        [DataMember]
        public int PresentationID { get; set; }
    }

    /// <summary>
    /// CEPresentationRating10 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEPresentationRating10_JSON : CEPresentationRating10
    {
    }

    /// <summary>
    /// List of CEPresentationRating10.
    /// </summary>
    [Serializable]
    public class CEPresentationRating10s : CEntityListBase<CEPresentationRating10>
    {
    }

    /// <summary>
    /// Columns of CEPresentationRating10, for sorting and filtering.
    /// </summary>
    public enum enColPresentationRating10
    {
        None,
        PresentationRatingID,
        RatingCount,
        RatingTotal,
        AvgRating,
        PresentationID
    }
}

namespace Project10.Service.Client
{
    /// <summary>
    /// Client of the "PresentationRating10" table.
    /// </summary>
    public class CSCPresentationRating10 : CSCBase<CSCPresentationRating10, CEPresentationRating10, CEPresentationRating10s, enColPresentationRating10>
    {
        /// <summary>The presentation ratings that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEPresentationRating10s GetByForeignKey(int PresentationID = 0, enColPresentationRating10 SortColumn = enColPresentationRating10.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "PresentationID", PresentationID);
        }

        /// <summary>Inserts or updates the presentation rating; returns it with its key.</summary>
        public CEPresentationRating10 Save(CEAppSettings appSettings, CEPresentationRating10 item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }

        /// <summary>Deletes the presentation rating; true when it was there.</summary>
        public bool Delete(CEAppSettings appSettings, CEPresentationRating10 item)
        {
            return DeleteBase(item);
        }
        /// <summary>Deletes the presentation ratings.</summary>
        public void Delete(CEAppSettings appSettings, CEPresentationRating10s items)
        {
            foreach (CEPresentationRating10 item in items)
            {
                DeleteBase(item);
            }
        }

        /// <summary>The presentation rating with this key, or null.</summary>
        public CEPresentationRating10 GetByPrimaryKey(int PresentationRatingID, bool DeepLoad = false)
        {
            return GetByPrimaryKeyBase(PresentationRatingID, DeepLoad);
        }
    }
}
