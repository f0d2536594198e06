using System;
using System.Runtime.Serialization;
using Base.Business.Entities;

namespace Project1010.Business.Entities
{
    /// <summary>
    /// A model scenario in a 1010 list, with its owner, country and status from its details.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CModelScenario1010 : CEModelScenario
    {
        [DataMember]
        public string UserFullName { get; set; }

        [DataMember]
        public int? CountryID { get; set; }

        [DataMember]
        public string CountryIDName { get; set; }

        [DataMember]
        public int StatusID { get; set; }

        [DataMember]
        public bool IsCountryDefault { get; set; }

        [DataMember]
        public bool PendingDelete { get; set; }
    }

    /// <summary>
    /// Sort choices of the 1010 scenario list (the SortColumn number of ModelScenarioGetByForeignKeyFilter).
    /// </summary>
    public enum enCModelScenario1010Sort
    {
        None,
        Name,
        DateModified,
        UserFullName,
        CountryIDName,
        StatusID
    }
}
