using System;
using Base.Business.Entities;

namespace WebApplication
{
    /// <summary>
    /// The groups of the study home view.
    /// </summary>
    [Serializable]
    public class CStudyGroupSummaryBases : CEntityListBase<CStudyGroupSummaryBase>
    {
    }
}
