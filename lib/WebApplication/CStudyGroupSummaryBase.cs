using System;
using System.Runtime.Serialization;

namespace WebApplication
{
    /// <summary>
    /// One group of the study home view (the project services fill the derived summaries).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CStudyGroupSummaryBase
    {
    }
}
