using System;
using System.Runtime.Serialization;

namespace Base.Business.Entities
{
    /// <summary>
    /// Status of a user account: registration pending, then active.
    /// </summary>
    public enum enCEUserAccountStatus
    {
        Pending = 1,
        Active = 2
    }
}
