using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Project932.Business.Entities;

namespace Project932.Business.Entities
{
    /// <summary>
    /// A selection a user keeps between pages.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CETempUserSelection932
    {
        [DataMember]
        public int TempUserSelectionID { get; set; }

        [DataMember]
        public int UserID { get; set; }
    }

    /// <summary>
    /// Columns of CETempUserSelection932, for sorting and filtering.
    /// </summary>
    public enum enColTempUserSelection932
    {
        None,
        TempUserSelectionID,
        UserID
    }
}
