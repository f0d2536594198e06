/*
 * Extends CEStudy with the study's detail row, its linked countries, evidence study types,
 * publication types, support documents, key opinion leaders and resource, plus three flattened
 * strings. It also defines the list type and the column enum used for sorting and filtering. The
 * class has no client of its own.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Project947.Business.Entities;

namespace Project947.Business.Entities
{
    /// <summary>
    /// Study947
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEStudy947 : CEStudy
    {
        [DataMember]
        public CEStudyDetail947 Detail { get; set; }

        [DataMember]
        public CEStudyCountry947s StudyCountries { get; set; }

        /// <summary>
        /// Holds the countries as one string beside the StudyCountries collection. The column enum
        /// lists this string and the two other Str properties but none of the collections, so
        /// sorting by countries, investigator or milestone goes through these strings.
        /// </summary>
        [DataMember]
        public string StudyCountriesStr { get; set; }

        [DataMember]
        public CEStudyEvidenceStudyType947s StudyEvidenceStudyTypes { get; set; }

        [DataMember]
        public CEStudyPublicationType947s StudyPublicationTypes { get; set; }

        [DataMember]
        public CEStudySupportDocument947s StudySupportDocuments { get; set; }

        [DataMember]
        public CEKeyOpinionLeaderStudys StudyKeyOpinionLeaders { get; set; }

        [DataMember]
        public CERepositoryResourceStudy StudyResource { get; set; }

        [DataMember]
        public string AuthorInvestigatorLastNameStr { get; set; }

        [DataMember]
        public string EvidenceMilestoneProgressStr { get; set; }
    }

    /// <summary>
    /// List of CEStudy947.
    /// </summary>
    [Serializable]
    public class CEStudy947s : CEntityListBase<CEStudy947>
    {
    }

    /// <summary>
    /// Columns of CEStudy947, for sorting and filtering.
    /// </summary>
    public enum enColStudy947
    {
        None,
        DateAdded,
        DateModified,
        StartDate,
        EndDate,
        IsFullStartDate,
        IsFullEndDate,
        StudyCountriesStr,
        AuthorInvestigatorLastNameStr,
        EvidenceMilestoneProgressStr
    }
}
