using System;

namespace Welravia.Library.Utils
{
    /// <summary>
    /// On an entity class: a property (PropertyKey) that points at a parent entity, and the parent's name property or type (PropertyName).
    /// Values are strings, enum members or types.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class CAttributeParentLookupField : Attribute
    {
        /// <summary>The property of the entity that holds the parent key.</summary>
        public object PropertyKey { get; set; }

        /// <summary>The parent's name property, or the parent entity type.</summary>
        public object PropertyName { get; set; }
    }
}
