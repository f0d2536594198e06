using System;
using System.Runtime.Serialization;

namespace Base.Business.Entities
{
    /// <summary>
    /// Columns of CEContentType.
    /// </summary>
    public enum enColContentType
    {
        None,
        ContentTypeID,
        Name
    }

    /// <summary>
    /// Types of content (ContentTypeID).
    /// </summary>
    public enum enCEContentType
    {
        None = 0,
        Content = 1,
        Html = 2
    }

    /// <summary>
    /// Content types of static files (ContentTypeID), after those of enCEContentType.
    /// </summary>
    public enum enContentTypeStatic
    {
        IMAGE = 3
    }
}
