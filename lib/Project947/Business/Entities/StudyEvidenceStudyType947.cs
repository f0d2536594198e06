/*
 * Links a study to an evidence study type. The client reads these links by study and type, keeps
 * those whose StudyID passes the user filter, applies the paging, and then fills in each link's
 * type name.
 */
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
    /// StudyEvidenceStudyType947
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEStudyEvidenceStudyType947
    {
        [DataMember]
        public int StudyEvidenceStudyTypeID { get; set; }

        [DataMember]
        public int StudyID { get; set; }

        [DataMember]
        public int EvidenceStudyTypeID { get; set; }

        /// <summary>
        /// Not stored with the link. GetByForeignKey sets it from CSCEvidenceStudyType947, and it
        /// has no member in the column enum.
        /// </summary>
        [DataMember]
        public string EvidenceStudyTypeIDName { get; set; }
    }

    /// <summary>
    /// List of CEStudyEvidenceStudyType947.
    /// </summary>
    [Serializable]
    public class CEStudyEvidenceStudyType947s : CEntityListBase<CEStudyEvidenceStudyType947>
    {
    }

    /// <summary>
    /// Columns of CEStudyEvidenceStudyType947, for sorting and filtering.
    /// </summary>
    public enum enColStudyEvidenceStudyType947
    {
        None,
        StudyEvidenceStudyTypeID,
        StudyID,
        EvidenceStudyTypeID,
        _All
    }
}

namespace Project947.Service.Client
{
    /// <summary>
    /// Client of the "StudyEvidenceStudyType947" table.
    /// </summary>
    public class CSCStudyEvidenceStudyType947 : CSCBase<CSCStudyEvidenceStudyType947, CEStudyEvidenceStudyType947, CEStudyEvidenceStudyType947s, enColStudyEvidenceStudyType947>
    {
        /// <summary>The links (0: any); with a FilterID only those of the studies saved under that temporary user filter; with the names of the items.</summary>
        public CEStudyEvidenceStudyType947s GetByForeignKey(int StudyID = 0, int EvidenceStudyTypeID = 0, string FilterID = null, enColStudyEvidenceStudyType947 SortColumn = enColStudyEvidenceStudyType947.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            // Reads unpaged, with 0 and 0, so that the FilterID check below sees every matching
            // row before any page is cut.
            CEStudyEvidenceStudyType947s retVal = GetByForeignKeyBase(SortColumn, SortAscending, 0, 0, "StudyID", StudyID, "EvidenceStudyTypeID", EvidenceStudyTypeID);
            // Applies paging only after the filter, so PageSize and PageNum count only the rows
            // that IsInFilter kept.
            retVal = PageBase(retVal.Where(o => CSCProject947.IsInFilter(FilterID, o.StudyID)), PageSize, PageNum);
            // Loads all evidence study types once per call into a dictionary instead of once per
            // row. ToDictionary throws if two types share an EvidenceStudyTypeID.
            Dictionary<int, string> EvidenceStudyTypeIDNameNames = CSCEvidenceStudyType947.Instance().GetAll().ToDictionary(o => o.EvidenceStudyTypeID, o => o.Name);
            foreach (var item in retVal)
            {
                // Names only the rows on the returned page, because paging has already happened.
                item.EvidenceStudyTypeIDName = CSCProject947.NameOf(EvidenceStudyTypeIDNameNames, item.EvidenceStudyTypeID);
            }
            return retVal;
        }
    }
}
