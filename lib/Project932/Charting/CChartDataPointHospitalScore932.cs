using System;
using System.Runtime.Serialization;

namespace Project932.Charting
{
    /// <summary>
    /// A point of a hospital score chart: the score of a hospital in a year.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CChartDataPointHospitalScore932
    {
        [DataMember]
        public int HospitalID { get; set; }

        [DataMember]
        public short Year { get; set; }

        [DataMember]
        public double? Value { get; set; }
    }
}
