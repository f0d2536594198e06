using System;

namespace Welravia.Library.Utils
{
    /// <summary>
    /// Setting of a module (on an enCEModule member): whether the module is listed even when it has no settings.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public class CAttributeModuleSetting : Attribute
    {
        /// <summary>True when the module is required.</summary>
        public bool IsRequired { get; set; }
    }
}
