using System;

namespace Welravia.Library.Attributes
{
    /// <summary>
    /// Marks an entity property whose column may be missing from the database: the entity then has a static field
    /// ConditionalProperty_{name} that says whether the column exists.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class CAttributeEntityField : Attribute
    {
        /// <summary>True when the column may be missing.</summary>
        public bool IsConditional { get; set; }
    }
}
