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
    /// Slide text of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CESlideText10
    {
        [DataMember]
        public int SlideID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string TagName { get; set; }

        [DataMember]
        public DateTime? DateAdded { get; set; }

        [DataMember]
        public DateTime? DateModified { get; set; }
    }

    /// <summary>
    /// CESlideText10 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CESlideText10_JSON : CESlideText10
    {
    }

    /// <summary>
    /// List of CESlideText10.
    /// </summary>
    [Serializable]
    public class CESlideText10s : CEntityListBase<CESlideText10>
    {
    }

    /// <summary>
    /// Columns of CESlideText10, for sorting and filtering.
    /// </summary>
    public enum enColSlideText10
    {
        None,
        SlideID,
        Name,
        TagName,
        DateAdded,
        DateModified
    }
}

namespace Project10.Service.Client
{
    /// <summary>
    /// Client of the "SlideText10" table.
    /// </summary>
    public class CSCSlideText10 : CSCBase<CSCSlideText10, CESlideText10, CESlideText10s, enColSlideText10>
    {
        /// <summary>The slide texts that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CESlideText10s GetByForeignKey(int SlideID = 0, enColSlideText10 SortColumn = enColSlideText10.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "SlideID", SlideID);
        }

        /// <summary>The slide text with this key, or null.</summary>
        public CESlideText10 GetByPrimaryKey(int SlideID, bool DeepLoad = false)
        {
            return GetByPrimaryKeyBase(SlideID, DeepLoad);
        }

        /// <summary>Inserts or updates the slide text; returns it with its key.</summary>
        public CESlideText10 Save(CEAppSettings appSettings, CESlideText10 item, string comment = "", bool deepSave = false)
        {
            // one text per slide, keyed by its slide: the first save of a slide's text makes its row
            if (item != null && item.SlideID != 0)
            {
                ScalarBase("INSERT INTO \"SlideText10\" (\"SlideID\") VALUES (@p0) ON CONFLICT DO NOTHING", item.SlideID);
            }

            return SaveBase(item, deepSave);
        }

        /// <summary>Deletes the slide texts.</summary>
        public void Delete(CEAppSettings appSettings, CESlideText10s items)
        {
            foreach (CESlideText10 item in items)
            {
                DeleteBase(item);
            }
        }


        /// <summary>
        /// The free-text search of the slide texts: the table has no full-text index here, so it refuses as the database does, and the callers
        /// (ws10.isFreeTextEnabled) rank all the texts themselves, with the abbreviations' terms added to the search.
        /// </summary>
        public CESlideText10s GetSearch(string SearchText, int PageSize = 0, int PageNum = 0)
        {
            throw new NotSupportedException("SlideText10 does not support full-text searching.");
        }

        /// <summary>The slide texts containing every word of the search (any case), of one slide (0: any), one page; over the free-text search, so refused likewise.</summary>
        public CESlideText10s GetAdvancedSearch(string SearchText, int SlideID = 0, int PageSize = 0, int PageNum = 0)
        {
            string[] words = (SearchText ?? "").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            return PageBase(GetSearch(words.Length > 0 ? words[0] : "").Where(o => (SlideID <= 0 || o.SlideID == SlideID) && words.All(w => (o.Name ?? "").IndexOf(w, StringComparison.OrdinalIgnoreCase) >= 0)), PageSize, PageNum);
        }
    }
}
