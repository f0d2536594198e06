using System;
using System.Runtime.Serialization;

namespace Base.Business.Entities
{
    /// <summary>
    /// Permission group types, for the front end.
    /// </summary>
    public enum enCEPermissionGroupType
    {
        None = 0
    }
}
