using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Project932.Charting
{
    /// <summary>
    /// The data of one chart: its points.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CChartData932 : CChartDataBase932
    {
        [DataMember]
        public List<object> DataPoints { get; set; }
    }
}
