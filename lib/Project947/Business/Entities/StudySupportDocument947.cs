/*
 * Links a study to a support document of some type, with its resource and repository file and a
 * display order. The client reads links by study and document type, with sort arguments passed to
 * the base query. It then keeps only rows whose StudyID passes CSCProject947.IsInFilter for the
 * given FilterID, and pages the result. Unlike the other study link clients, it fills in no names.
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
    /// StudySupportDocument947
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEStudySupportDocument947
    {
        [DataMember]
        public int StudySupportDocumentID { get; set; }

        [DataMember]
        public int StudyID { get; set; }

        [DataMember]
        public int SupportDocumentTypeID { get; set; }

        /// <summary>
        /// ResourceIDName, along with the file display name and extension, is not set by this
        /// client's GetByForeignKey, so these hold what the base query returned.
        /// </summary>
        [DataMember]
        public int ResourceID { get; set; }

        [DataMember]
        public string ResourceIDName { get; set; }

        [DataMember]
        public int RepositoryResourceFileID { get; set; }

        [DataMember]
        public string RepositoryResourceFileDisplayName { get; set; }

        [DataMember]
        public string RepositoryResourceFileExtension { get; set; }

        /// <summary>
        /// Has a member in the column enum, so callers can order a study's documents by passing it
        /// as SortColumn.
        /// </summary>
        [DataMember]
        public int DisplayOrder { get; set; }
    }

    /// <summary>
    /// List of CEStudySupportDocument947.
    /// </summary>
    [Serializable]
    public class CEStudySupportDocument947s : CEntityListBase<CEStudySupportDocument947>
    {
    }

    /// <summary>
    /// Columns of CEStudySupportDocument947, for sorting and filtering.
    /// </summary>
    public enum enColStudySupportDocument947
    {
        None,
        StudySupportDocumentID,
        StudyID,
        SupportDocumentTypeID,
        ResourceID,
        RepositoryResourceFileID,
        RepositoryResourceFileDisplayName,
        RepositoryResourceFileExtension,
        DisplayOrder,
        All
    }
}

namespace Project947.Service.Client
{
    /// <summary>
    /// Client of the "StudySupportDocument947" table.
    /// </summary>
    public class CSCStudySupportDocument947 : CSCBase<CSCStudySupportDocument947, CEStudySupportDocument947, CEStudySupportDocument947s, enColStudySupportDocument947>
    {
        /// <summary>The links (0: any); with a FilterID only those of the StudyID saved under that temporary user filter.</summary>
        public CEStudySupportDocument947s GetByForeignKey(int StudyID = 0, int SupportDocumentTypeID = 0, string FilterID = null, enColStudySupportDocument947 SortColumn = enColStudySupportDocument947.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            // Asks for all matching rows, with page size and number 0, because the FilterID check
            // that follows runs in memory.
            CEStudySupportDocument947s retVal = GetByForeignKeyBase(SortColumn, SortAscending, 0, 0, "StudyID", StudyID, "SupportDocumentTypeID", SupportDocumentTypeID);
            // Filters before paging, so PageSize and PageNum apply only to the documents of the
            // studies that IsInFilter accepts.
            return PageBase(retVal.Where(o => CSCProject947.IsInFilter(FilterID, o.StudyID)), PageSize, PageNum);
        }
    }
}
