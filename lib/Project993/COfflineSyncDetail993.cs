using System;
using System.Runtime.Serialization;
using Project993.Business.Entities;

namespace Project993
{
    /// <summary>
    /// Extended detail of an offline sync token of project 993: the hospitals and departments made offline that the
    /// uploaded rows refer to, with the stored rows they map to.
    /// </summary>
    [Serializable]
    [DataContract]
    public class COfflineSyncDetail993
    {
        [DataMember]
        public CETempOfflineSyncEntity993s ParentList { get; set; }

        public COfflineSyncDetail993()
        {
            ParentList = new CETempOfflineSyncEntity993s();
        }
    }
}
