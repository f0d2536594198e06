using System;
using System.Runtime.Serialization;

namespace Base.Business.Entities
{
    /// <summary>
    /// Columns of CEContentState.
    /// </summary>
    public enum enColContentState
    {
        None,
        ContentStateID,
        Name
    }

    /// <summary>
    /// States of editor group content (ContentStateID).
    /// </summary>
    public enum enCEContentState
    {
        None = 0,
        MenuTitle = 1,
        WebsiteSection = 2
    }
}
