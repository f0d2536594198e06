/*
 * Extends the platform key opinion leader with a 947 profile: a detail record, a company user
 * detail, a last-modified time, and one list of link rows for each lookup the leader is tied to.
 * Every property is a data member, so the whole profile goes out as one serialized object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;

namespace Project947.Business.Entities
{
    /// <summary>
    /// A key opinion leader with the 947 profile: detail and lists of the lookups it is linked to.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CKeyOpinionLeader947 : CEKeyOpinionLeader
    {
        [DataMember]
        public CEKeyOpinionLeaderDetail947 Detail { get; set; }

        /// <summary>
        /// Typed as CEUserDetail947, a user detail type, not a leader detail type.
        /// </summary>
        [DataMember]
        public CEUserDetail947 CompanyUserDetail { get; set; }

        [DataMember]
        public DateTime? DateModified { get; set; }

        /// <summary>
        /// Each list below holds link rows for one lookup (practice setting, role detail,
        /// employment status, expertise, influence, education, type, language).
        /// </summary>
        [DataMember]
        public CEKeyOpinionLeaderPracticeSetting947s PracticeSettingList { get; set; }

        [DataMember]
        public CEKeyOpinionLeaderRoleDetail947s RoleDetailList { get; set; }

        [DataMember]
        public CEKeyOpinionLeaderEmploymentStatus947s EmploymentStatusList { get; set; }

        [DataMember]
        public CEKeyOpinionLeaderAreaExpertise947s AreaExpertiseList { get; set; }

        [DataMember]
        public CEKeyOpinionLeaderInfluenceLevel947s InfluenceLevelList { get; set; }

        [DataMember]
        public CEKeyOpinionLeaderEducationLevel947s EducationLevelList { get; set; }

        [DataMember]
        public CEKeyOpinionLeaderTypeDetail947s TypeDetailList { get; set; }

        [DataMember]
        public CEKeyOpinionLeaderLanguage947s LanguageList { get; set; }
    }
}
