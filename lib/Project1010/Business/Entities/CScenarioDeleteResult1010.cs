using System;
using System.Runtime.Serialization;

namespace Project1010.Business.Entities
{
    /// <summary>
    /// Whether a user may delete a scenario, and why not.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CScenarioDeleteResult1010
    {
        [DataMember]
        public bool CanDelete { get; set; }

        [DataMember]
        public string Message { get; set; }
    }
}
