using System;

namespace Welravia.Library.Utils
{
    /// <summary>
    /// The result a web method gives the client script while offline: a JavaScript expression, or the ID of a value the
    /// service computes when the script is written.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
    public class CAttributeOfflineMethod : Attribute
    {
        /// <summary>ID of a value the service computes (null: use OfflineResultDataJS).</summary>
        public string WebMethodID { get; private set; }

        /// <summary>JavaScript expression of the offline result.</summary>
        public string OfflineResultDataJS { get; private set; }

        /// <summary>With a computed value ID.</summary>
        public CAttributeOfflineMethod(string webMethodID)
        {
            this.WebMethodID = webMethodID;
        }

        /// <summary>With a computed value ID or (when it is null) a JavaScript expression.</summary>
        public CAttributeOfflineMethod(string webMethodID, string offlineResultDataJS)
        {
            this.WebMethodID = webMethodID;
            this.OfflineResultDataJS = offlineResultDataJS;
        }
    }
}
