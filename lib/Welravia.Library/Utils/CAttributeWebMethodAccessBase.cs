using System;
using System.Reflection;

namespace Welravia.Library.Utils
{
    /// <summary>
    /// Base of the access checks put on web methods: the service makes a copy for the current request
    /// (NewContextInstance) and calls Validate, which throws when access is refused.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public class CAttributeWebMethodAccessBase : Attribute
    {
        /// <summary>Project of the request.</summary>
        public enCInternalProject ProjectID { get; set; }

        /// <summary>Module of the request.</summary>
        public int ModuleID { get; set; }

        /// <summary>Module view type of the request.</summary>
        public int? ModuleViewTypeID { get; set; }

        /// <summary>Control name of the request.</summary>
        public string ControlName { get; set; }

        /// <summary>The logged-in user (0: none).</summary>
        public int AuthUserID { get; set; }

        /// <summary>Sets the defaults (through Init).</summary>
        public CAttributeWebMethodAccessBase()
        {
            Init();
        }

        /// <summary>Sets the defaults of the check.</summary>
        public virtual void Init()
        {
            ProjectID = enCInternalProject.UNKNOWN;
            ModuleID = 0;
            ModuleViewTypeID = null;
            ControlName = "";
            AuthUserID = 0;
        }

        /// <summary>A copy of this check for the current request (param: the web method request).</summary>
        public virtual CAttributeWebMethodAccessBase NewContextInstance(object param)
        {
            return (CAttributeWebMethodAccessBase)MemberwiseClone();
        }

        /// <summary>Refuses access (throws) when no user is logged in.</summary>
        public virtual void Validate(MethodBase invocationMethod, object param = null)
        {
            if (AuthUserID == 0)
            {
                throw new UnauthorizedAccessException(string.Format("METHOD: '{0}', ERROR: {1}",
                    (invocationMethod != null) ? invocationMethod.Name : "N/A", "no user is logged in"));
            }
        }
    }
}
