using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Project932.Business.Entities;

namespace Project932.Business.Entities
{
    /// <summary>
    /// A region: a group of states.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CERegion932
    {
        [DataMember]
        public int RegionID { get; set; }

        [DataMember]
        public string Name { get; set; }
    }

    /// <summary>
    /// Columns of CERegion932, for sorting and filtering.
    /// </summary>
    public enum enColRegion932
    {
        None,
        RegionID,
        Name
    }

    /// <summary>
    /// Extra (derived) columns of CERegion932 lists.
    /// </summary>
    public enum enColRegion932Ext
    {

    }
}
