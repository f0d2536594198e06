using System;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Project993.Business.Entities;
using Project993.Service.Client;

namespace Project993
{
    /// <summary>
    /// Extended detail of an offline sync token of project 993: the hospitals and departments made offline that the
    /// uploaded rows refer to, with the stored rows they map to, and the staged hospital departments and scenarios.
    /// </summary>
    [Serializable]
    [DataContract]
    public class COfflineSyncDetail993 : IOfflineSyncDetail
    {
        [DataMember]
        public CETempOfflineSyncEntity993s ParentList { get; set; }

        [DataMember]
        public CETempOfflineSyncHospitalDepartment993s HospitalDepartmentList { get; set; }

        [DataMember]
        public CETempOfflineSyncScenario993s ScenarioList { get; set; }

        public COfflineSyncDetail993()
        {
            ParentList = new CETempOfflineSyncEntity993s();
            HospitalDepartmentList = new CETempOfflineSyncHospitalDepartment993s();
            ScenarioList = new CETempOfflineSyncScenario993s();
        }

        /// <summary>Stores the staged hospital departments and scenarios for the token (mapped by CSCProject993.MapOfflineSyncDetails).</summary>
        public void Save(int TokenID)
        {
            CSCProject993.Instance().SaveOfflineSyncDetails(TokenID, HospitalDepartmentList, ScenarioList);
        }
    }
}
