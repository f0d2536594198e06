using System;

namespace Welravia.Library.Utils
{
    /// <summary>
    /// Display name, short code and export web method of a report export type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public class CAttributeReportExportType : Attribute
    {
        /// <summary>Name shown to the user.</summary>
        public string DisplayName { get; private set; }

        /// <summary>Short code of the format.</summary>
        public string Code { get; private set; }

        /// <summary>Web method that exports in this format (null: none).</summary>
        public string WebMethod { get; private set; }

        /// <summary>With a display name, a code and optionally the export web method.</summary>
        public CAttributeReportExportType(string displayName, string code, string webMethod = null)
        {
            this.DisplayName = displayName;
            this.Code = code;
            this.WebMethod = webMethod;
        }
    }
}
