using System;

namespace Welravia.Library.Utils
{
    /// <summary>
    /// On an entity class: a foreign lookup, that is the property shown (PropertyName), the key property (PropertyID) and the
    /// type the key points at (ParentType). Values are strings, enum members or types.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class CAttributeForeignLookupField : Attribute
    {
        /// <summary>The property shown for the lookup.</summary>
        public object PropertyName { get; set; }

        /// <summary>The property that holds the foreign key.</summary>
        public object PropertyID { get; set; }

        /// <summary>The entity the key points at.</summary>
        public object ParentType { get; set; }
    }
}
