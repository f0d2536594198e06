using System;
using System.Runtime.Serialization;

namespace WebApplication
{
    /// <summary>
    /// One study of a group of the study home view (the project services fill the derived details).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CStudyGroupSummaryDetailBase
    {
    }
}
