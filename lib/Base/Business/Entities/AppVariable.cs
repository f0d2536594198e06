/*
 * Holds one application variable as a serializable data-contract entity: a numeric key, a name and
 * a string value. The nested name class declares no members.
 */
using System;
using System.Runtime.Serialization;

namespace Base.Business.Entities
{
    /// <summary>
    /// Application variable.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEAppVariable
    {
        [DataMember]
        public int AppVariableID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Value { get; set; }

        /// <summary>Names of the application variables.</summary>
        public class CIAppVariableName
        {
        }
    }
}
