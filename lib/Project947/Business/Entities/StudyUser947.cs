using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Project947.Business.Entities;

namespace Project947.Business.Entities
{
    /// <summary>
    /// StudyUser947
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEStudyUser947 : CEStudyUser
    {
        [DataMember]
        public int StudyCollaboratorRoleID { get; set; }

        [DataMember]
        public string UserDisplayName { get; set; }

        [DataMember]
        public string UserUsername { get; set; }

        [DataMember]
        public string PhoneNo { get; set; }

        [DataMember]
        public string Title { get; set; }

        /// <summary>An empty collaborator.</summary>
        public CEStudyUser947()
        {
        }

        /// <summary>The collaborator for the user.</summary>
        public CEStudyUser947(CEUser user) : base(user)
        {
        }
    }

    /// <summary>
    /// List of CEStudyUser947.
    /// </summary>
    [Serializable]
    public class CEStudyUser947s : CEntityListBase<CEStudyUser947>
    {
    }

    /// <summary>
    /// Columns of CEStudyUser947, for sorting and filtering.
    /// </summary>
    public enum enColStudyUser947
    {
        None,
        StudyCollaboratorRoleID,
        UserID,
        StudyID,
        _CommonFlag
    }
}
