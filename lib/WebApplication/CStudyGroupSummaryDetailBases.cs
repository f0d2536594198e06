using System;
using Base.Business.Entities;

namespace WebApplication
{
    /// <summary>
    /// The studies of one group of the study home view, paged.
    /// </summary>
    [Serializable]
    public class CStudyGroupSummaryDetailBases : CEntityListBase<CStudyGroupSummaryDetailBase>
    {
    }
}
