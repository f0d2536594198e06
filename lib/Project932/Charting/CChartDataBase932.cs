using System;
using System.Runtime.Serialization;

namespace Project932.Charting
{
    /// <summary>
    /// Base of the chart data the client draws: the chart's title.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CChartDataBase932
    {
        [DataMember]
        public string Title { get; set; }
    }
}
