/*
 * Holds one user's export summary for data-contract serialization: the user's ID and email, how
 * many exports there were and the time of the last one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;

namespace Project947.Business.Entities
{
    /// <summary>
    /// A user's exports: count and last one.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEExportHistory947Aggregate
    {
        [DataMember]
        public int UserID { get; set; }

        [DataMember]
        public string Email { get; set; }

        [DataMember]
        public int ExportNum { get; set; }

        [DataMember]
        public DateTime? LastExport { get; set; }
    }
}
