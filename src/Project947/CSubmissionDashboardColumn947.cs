/*
 * Describes one dashboard column: which column it is, its heading text and the cell width used on
 * export. New instances start as None with an empty heading and a width of 32.
 */
using System;
using System.Runtime.Serialization;
using System.Web;

using Project947.Business.Entities;

namespace Project947
{
    [Serializable]
    [DataContract]
    public class CSubmissionDashboardColumn947
    {
        [DataMember]
        public enCSubmissionDashboardColumnIndex947 Index { get; set; }

        [DataMember]
        public string Heading { get; set; }

        [DataMember]
        public double ExportCellWidth { get; set; }

        public CSubmissionDashboardColumn947()
        {
            Index = enCSubmissionDashboardColumnIndex947.None;
            Heading = "";
            ExportCellWidth = 32;
        }
    }
}
