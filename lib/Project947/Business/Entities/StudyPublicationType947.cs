using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Project947.Business.Entities;
using Base.Service.Client;

namespace Project947.Business.Entities
{
    /// <summary>
    /// StudyPublicationType947
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEStudyPublicationType947
    {
        [DataMember]
        public int StudyPublicationTypeID { get; set; }

        [DataMember]
        public int StudyID { get; set; }

        [DataMember]
        public int PublicationTypeID { get; set; }

        [DataMember]
        public string PublicationTypeIDName { get; set; }
    }

    /// <summary>
    /// List of CEStudyPublicationType947.
    /// </summary>
    [Serializable]
    public class CEStudyPublicationType947s : CEntityListBase<CEStudyPublicationType947>
    {
    }

    /// <summary>
    /// Columns of CEStudyPublicationType947, for sorting and filtering.
    /// </summary>
    public enum enColStudyPublicationType947
    {
        None,
        StudyPublicationTypeID,
        StudyID,
        PublicationTypeID,
        _All
    }
}

namespace Project947.Service.Client
{
    /// <summary>
    /// Client of the "StudyPublicationType947" table.
    /// </summary>
    public class CSCStudyPublicationType947 : CSCBase<CSCStudyPublicationType947, CEStudyPublicationType947, CEStudyPublicationType947s, enColStudyPublicationType947>
    {
        /// <summary>The links (0: any); with a FilterID only those of the studies saved under that temporary user filter; with the names of the items.</summary>
        public CEStudyPublicationType947s GetByForeignKey(int StudyID = 0, int PublicationTypeID = 0, string FilterID = null, enColStudyPublicationType947 SortColumn = enColStudyPublicationType947.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            CEStudyPublicationType947s retVal = GetByForeignKeyBase(SortColumn, SortAscending, 0, 0, "StudyID", StudyID, "PublicationTypeID", PublicationTypeID);
            retVal = PageBase(retVal.Where(o => CSCProject947.IsInFilter(FilterID, o.StudyID)), PageSize, PageNum);
            Dictionary<int, string> PublicationTypeIDNameNames = CSCPublicationType947.Instance().GetAll().ToDictionary(o => o.PublicationTypeID, o => o.Name);
            foreach (var item in retVal)
            {
                item.PublicationTypeIDName = CSCProject947.NameOf(PublicationTypeIDNameNames, item.PublicationTypeID);
            }
            return retVal;
        }
    }
}
