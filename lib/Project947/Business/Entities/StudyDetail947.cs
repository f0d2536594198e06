/*
 * Holds a study's free-text detail record, plus its list type and column enum. The client looks a
 * detail up by StudyID rather than by StudyDetailID. It also reads details by study and by
 * evidence milestone progress. With a FilterID, it keeps only the rows whose StudyID
 * CSCProject947.IsInFilter accepts.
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
    /// StudyDetail947
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEStudyDetail947
    {
        [DataMember]
        public int StudyDetailID { get; set; }

        /// <summary>
        /// The lookup key for CSCStudyDetail947.GetByPrimaryKey, which finds the detail through
        /// this column instead of StudyDetailID.
        /// </summary>
        [DataMember]
        public int StudyID { get; set; }

        [DataMember]
        public string AuthorInvestigatorFirstName { get; set; }

        [DataMember]
        public string AuthorInvestigatorLastName { get; set; }

        [DataMember]
        public string AlignmentBusinessStrategy { get; set; }

        [DataMember]
        public string Conclusion { get; set; }

        /// <summary>
        /// Cost and StudySize are strings, so they hold whatever text was entered rather than
        /// numbers.
        /// </summary>
        [DataMember]
        public string Cost { get; set; }

        [DataMember]
        public string Design { get; set; }

        /// <summary>
        /// One of the two columns that GetByForeignKey filters on, along with StudyID.
        /// </summary>
        [DataMember]
        public int EvidenceMilestoneProgressID { get; set; }

        [DataMember]
        public string ExploratoryEndpoints { get; set; }

        [DataMember]
        public string Facility { get; set; }

        [DataMember]
        public string FullName { get; set; }

        [DataMember]
        public string HypothesisOutcomesExpected { get; set; }

        [DataMember]
        public bool IsPlatformUnspecified { get; set; }

        [DataMember]
        public string JournalConference { get; set; }

        [DataMember]
        public string OtherRegionalGlobalOwner { get; set; }

        [DataMember]
        public string Population { get; set; }

        [DataMember]
        public string PrimaryEndpoints { get; set; }

        [DataMember]
        public string ProductService { get; set; }

        [DataMember]
        public string Purpose { get; set; }

        [DataMember]
        public string Results { get; set; }

        [DataMember]
        public string SecondaryEndpoints { get; set; }

        [DataMember]
        public string StudySize { get; set; }

        [DataMember]
        public string UpdateProgressNotes { get; set; }

        [DataMember]
        public string ValueMessagesSupported { get; set; }
    }

    /// <summary>
    /// List of CEStudyDetail947.
    /// </summary>
    [Serializable]
    public class CEStudyDetail947s : CEntityListBase<CEStudyDetail947>
    {
    }

    /// <summary>
    /// Columns of CEStudyDetail947, for sorting and filtering.
    /// </summary>
    public enum enColStudyDetail947
    {
        None,
        StudyDetailID,
        StudyID,
        AuthorInvestigatorFirstName,
        AuthorInvestigatorLastName,
        AlignmentBusinessStrategy,
        Conclusion,
        Cost,
        Design,
        EvidenceMilestoneProgressID,
        ExploratoryEndpoints,
        Facility,
        FullName,
        HypothesisOutcomesExpected,
        IsPlatformUnspecified,
        JournalConference,
        OtherRegionalGlobalOwner,
        Population,
        PrimaryEndpoints,
        ProductService,
        Purpose,
        Results,
        SecondaryEndpoints,
        StudySize,
        UpdateProgressNotes,
        ValueMessagesSupported
    }
}

namespace Project947.Service.Client
{
    /// <summary>
    /// Client of the "StudyDetail947" table.
    /// </summary>
    public class CSCStudyDetail947 : CSCBase<CSCStudyDetail947, CEStudyDetail947, CEStudyDetail947s, enColStudyDetail947>
    {
        /// <summary>The row of StudyID, or null.</summary>
        public CEStudyDetail947 GetByPrimaryKey(int StudyID)
        {
            // A StudyID of 0 returns null without querying. Otherwise the method asks for a page
            // of size 1, page 1, with a null sort column, and takes the first row or null. If
            // several rows share a StudyID, the base query's order decides which one comes back.
            return StudyID == 0 ? null : GetByForeignKeyBase(null, true, 1, 1, "StudyID", StudyID).FirstOrDefault();
        }
        /// <summary>The details (0: any); with a FilterID only those of the studies saved under that temporary user filter.</summary>
        public CEStudyDetail947s GetByForeignKey(int StudyID = 0, int EvidenceMilestoneProgressID = 0, string FilterID = null)
        {
            // Loads every matching row, with page size and number both 0, because the FilterID
            // check runs in memory afterwards and could not see rows that a page had already
            // dropped.
            CEStudyDetail947s retVal = GetByForeignKeyBase(null, true, 0, 0, "StudyID", StudyID, "EvidenceMilestoneProgressID", EvidenceMilestoneProgressID);
            // Asks IsInFilter about each row's StudyID. PageBase with 0 and 0 turns the kept rows
            // back into a CEStudyDetail947s, since this method takes no paging arguments.
            return PageBase(retVal.Where(o => CSCProject947.IsInFilter(FilterID, o.StudyID)), 0, 0);
        }
    }
}
