using System;

namespace Base.Business.Entities
{
    /// <summary>
    /// A list of user base details.
    /// </summary>
    [Serializable]
    public class CUserBaseDetails : CEntityListBase<CUserBaseDetail>
    {
    }
}
