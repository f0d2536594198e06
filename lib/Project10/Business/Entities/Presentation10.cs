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
    /// Presentation of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEPresentation10
    {
        [DataMember]
        public int PresentationID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string FirstSlide { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public string Tags { get; set; }

        [DataMember]
        public DateTime? DateAdded { get; set; }

        [DataMember]
        public DateTime? DateModified { get; set; }
    }

    /// <summary>
    /// CEPresentation10 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEPresentation10_JSON : CEPresentation10
    {
    }

    /// <summary>
    /// List of CEPresentation10.
    /// </summary>
    [Serializable]
    public class CEPresentation10s : CEntityListBase<CEPresentation10>
    {
    }

    /// <summary>
    /// Columns of CEPresentation10, for sorting and filtering.
    /// </summary>
    public enum enColPresentation10
    {
        None,
        PresentationID,
        Name,
        FirstSlide,
        Description,
        Tags,
        DateAdded,
        DateModified
    }
}

namespace Project10.Service.Client
{
    /// <summary>
    /// Client of the "Presentation10" table.
    /// </summary>
    public class CSCPresentation10 : CSCBase<CSCPresentation10, CEPresentation10, CEPresentation10s, enColPresentation10>
    {
        /// <summary>The presentations that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEPresentation10s GetByForeignKey(int Filter0 = -1, enColPresentation10 SortColumn = enColPresentation10.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum);
        }

        /// <summary>The presentation with this key, or null.</summary>
        public CEPresentation10 GetByPrimaryKey(int PresentationID, bool DeepLoad = false)
        {
            return GetByPrimaryKeyBase(PresentationID, DeepLoad);
        }

        /// <summary>Inserts or updates the presentation; returns it with its key.</summary>
        public CEPresentation10 Save(CEAppSettings appSettings, CEPresentation10 item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }

        /// <summary>Deletes the presentations with their slides, the slides' texts and their category rows.</summary>
        public void Delete(CEAppSettings appSettings, CEPresentation10s items)
        {
            foreach (CEPresentation10 item in items)
            {
                CESlide10s slides = CSCSlide10.Instance().GetByForeignKey(item.PresentationID);

                foreach (CESlide10 slide in slides)
                {
                    CSCSlideText10.Instance().Delete(appSettings, CSCSlideText10.Instance().GetByForeignKey(slide.SlideID));
                }

                CSCSlide10.Instance().Delete(appSettings, slides);
                CSCPresentationCategory10.Instance().Delete(appSettings, CSCPresentationCategory10.Instance().GetByForeignKey(item.PresentationID));
                DeleteBase(item);
            }
        }
    }
}
