using System;

namespace Base.Business.Entities
{
    /// <summary>
    /// A list of calendar entity summaries.
    /// </summary>
    [Serializable]
    public class CEntityCalendarSummaryBases : CEntityListBase<CEntityCalendarSummaryBase>
    {
    }
}
