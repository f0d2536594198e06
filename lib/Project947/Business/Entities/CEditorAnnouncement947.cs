/*
 * Extends the platform editor announcement with the notification behind it: its ID and type, an
 * optional foreign item ID, its parameters as one JSON string and an overdue flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;

namespace Project947.Business.Entities
{
    /// <summary>
    /// An announcement as 947 lists it, with the notification behind it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEditorAnnouncement947 : CEEditorAnnouncement
    {
        [DataMember]
        public int NotificationID { get; set; }

        [DataMember]
        public int NotificationTypeID { get; set; }

        [DataMember]
        public int? ForeignItemID { get; set; }

        [DataMember]
        public string ParametersJSON { get; set; }

        [DataMember]
        public bool IsOverdue { get; set; }
    }
}
