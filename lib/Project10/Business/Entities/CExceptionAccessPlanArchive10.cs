using System;

namespace Project10.Business.Entities
{
    /// <summary>
    /// Raised when an access plan cannot be archived or restored: its template or status is missing, or another active plan exists.
    /// </summary>
    [Serializable]
    public class CExceptionAccessPlanArchive10 : Exception
    {
        /// <summary>Creates the exception with its message.</summary>
        public CExceptionAccessPlanArchive10(string message) : base(message)
        {
        }

        /// <summary>The plan type has no template.</summary>
        public bool TemplateNotFound { get; set; }

        /// <summary>The status is not one of the template's statuses.</summary>
        public bool TemplateStatusNotFound { get; set; }

        /// <summary>Another active plan exists for the same country and plan type.</summary>
        public bool MultipleActivePlanNotAllowed { get; set; }

        /// <summary>Message for the user.</summary>
        public string FriendlyErrorMessage { get; set; }
    }
}
