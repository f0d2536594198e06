using System;
using System.Runtime.Serialization;
using System.Web;

using Project947.Business.Entities;

namespace Project947
{
    /// <summary>
    /// Needed by registration process page in order to populate resulting message and UI.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CRegistrationProcessResult947
    {
        [DataMember]
        public string Email { get; set; }

        [DataMember]
        public bool Success { get; set; }

        [DataMember]
        public string Message { get; set; }

        [DataMember]
        public bool IsHTML { get; set; }

        /// <summary>
        /// Starts as a failure with empty strings, so a result returned without setting Success
        /// reports failure.
        /// </summary>
        public CRegistrationProcessResult947()
        {
            Email = "";
            Success = false;
            Message = "";
            IsHTML = false;
        }
    }
}
