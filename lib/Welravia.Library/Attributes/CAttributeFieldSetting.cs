using System;

namespace Welravia.Library.Attributes
{
    /// <summary>
    /// Database column of an entity property: its column name and the SQL that selects it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class CAttributeFieldSetting : Attribute
    {
        /// <summary>Name of the column.</summary>
        public string DBFieldName { get; set; }

        /// <summary>SQL expression that selects the column.</summary>
        public string DBSelectClause { get; set; }
    }
}
