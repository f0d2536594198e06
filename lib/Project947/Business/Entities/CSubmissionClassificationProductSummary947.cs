/*
 * Holds the submission count for one franchise classification and one product: the classification
 * ID and display name, the product ID, and the number of submissions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;

namespace Project947.Business.Entities
{
    /// <summary>
    /// The number of submissions of a franchise holding a product.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CSubmissionClassificationProductSummary947
    {
        [DataMember]
        public int ClassificationID { get; set; }

        [DataMember]
        public string ClassificationDisplayName { get; set; }

        [DataMember]
        public int ProductID { get; set; }

        [DataMember]
        public int NumSubmissions { get; set; }
    }
}
