using System;

namespace Base.Business.Entities
{
    /// <summary>
    /// List of CPlatformComponentUserRole.
    /// </summary>
    [Serializable]
    public class CPlatformComponentUserRoles : CEntityListBase<CPlatformComponentUserRole>
    {
    }
}
