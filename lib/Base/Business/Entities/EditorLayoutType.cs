using System;
using System.Runtime.Serialization;

namespace Base.Business.Entities
{
    /// <summary>
    /// Columns of CEEditorLayoutType.
    /// </summary>
    public enum enColEditorLayoutType
    {
        None,
        LayoutTypeID,
        Name
    }

    /// <summary>
    /// Layout types of classification layout content (LayoutTypeID).
    /// </summary>
    public enum enCEEditorLayoutType
    {
        None = 0
    }
}
