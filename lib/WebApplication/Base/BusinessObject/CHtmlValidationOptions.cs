using System;
using System.Runtime.Serialization;

namespace WebApplication.Base.BusinessObject
{
    /// <summary>
    /// What CHtmlValidatorBase checks in an HTML fragment.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CHtmlValidationOptions
    {
        /// <summary>The HTML to validate.</summary>
        [DataMember]
        public string Content { get; set; }

        /// <summary>Check that every link (a href) is a well-formed address.</summary>
        [DataMember]
        public bool IsValidateAnchorLinks { get; set; }

        /// <summary>Find the links with a simple pattern instead of parsing the document.</summary>
        [DataMember]
        public bool UseSimpleRegex { get; set; }

        /// <summary>Check that tags are opened and closed properly.</summary>
        [DataMember]
        public bool IsValidateStructure { get; set; }
    }
}
