using System;

namespace Base.Business.Entities
{
    /// <summary>
    /// A list of entity summaries.
    /// </summary>
    [Serializable]
    public class CEntitySummaryBases : CEntityListBase<CEntitySummaryBase>
    {
    }
}
