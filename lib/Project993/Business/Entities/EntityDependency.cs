using System;
using System.Runtime.Serialization;
using Base.Business.Entities;

namespace Project993.Business.Entities
{
    /// <summary>
    /// Rows of another table that refer to an entity (and stop it from being deleted unless it is mapped to another).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEntityDependency993
    {
        /// <summary>Key of the entity referred to.</summary>
        [DataMember]
        public int ID { get; set; }

        /// <summary>What refers to it: "scenario", "hosp_dept" or "user_hosp".</summary>
        [DataMember]
        public string DependencyType { get; set; }

        [DataMember]
        public int NumDependencies { get; set; }
    }

    /// <summary>
    /// List of CEntityDependency993.
    /// </summary>
    [Serializable]
    public class CEntityDependency993s : CEntityListBase<CEntityDependency993>
    {
    }

    /// <summary>
    /// Columns of CEntityDependency993.
    /// </summary>
    [Serializable]
    public enum enColCEntityDependency993
    {
        ID = 2,
        DependencyType = 4,
        NumDependencies = 6
    }
}
