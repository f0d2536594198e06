using System;
using System.Runtime.Serialization;

namespace Base.Business.Entities
{
    /// <summary>
    /// Account status of a user (AccountStatusID).
    /// </summary>
    public enum enCEAccountStatus
    {
        PENDING = 0,
        ACTIVE = 1,
        DENIED = 2
    }
}
