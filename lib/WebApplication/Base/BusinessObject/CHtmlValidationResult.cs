using System;
using System.Runtime.Serialization;

namespace WebApplication.Base.BusinessObject
{
    /// <summary>
    /// The outcome of an HTML validation.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CHtmlValidationResult
    {
        /// <summary>True when the HTML passed every check asked for.</summary>
        [DataMember]
        public bool Success { get; set; }
    }
}
