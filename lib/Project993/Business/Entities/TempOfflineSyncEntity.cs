using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Base.Service.Client;
using Project993.Business.Entities;

namespace Project993.Business.Entities
{
    /// <summary>
    /// An entity made offline, with the stored entity it maps to.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CETempOfflineSyncEntity993
    {
        [DataMember]
        public int TempOfflineSyncEntityID { get; set; }

        [DataMember]
        public int TokenID { get; set; }

        [DataMember]
        public string EntityType { get; set; }

        [DataMember]
        public int EntityID { get; set; }

        [DataMember]
        public int? MappedID { get; set; }
    }

    /// <summary>
    /// List of CETempOfflineSyncEntity993.
    /// </summary>
    [Serializable]
    public class CETempOfflineSyncEntity993s : CEntityListBase<CETempOfflineSyncEntity993>
    {
    }

    /// <summary>
    /// Columns of CETempOfflineSyncEntity993, for sorting and filtering.
    /// </summary>
    public enum enColTempOfflineSyncEntity993
    {
        None,
        TempOfflineSyncEntityID,
        TokenID,
        EntityType,
        EntityID,
        MappedID
    }
}
