/*
 * Data contract for rows linking a product to a classification with an active flag. No client
 * class is declared with it, so it serves only as an entity, a list type and sort columns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Project947.Business.Entities;

namespace Project947.Business.Entities
{
    /// <summary>
    /// ProductClassification947
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEProductClassification947
    {
        [DataMember]
        public int ProductClassificationID { get; set; }

        [DataMember]
        public int ProductID { get; set; }

        [DataMember]
        public int ClassificationID { get; set; }

        /// <summary>
        /// The flag is kept on each link row, not on the product or the classification.
        /// </summary>
        [DataMember]
        public bool IsActive { get; set; }
    }

    /// <summary>
    /// List of CEProductClassification947.
    /// </summary>
    [Serializable]
    public class CEProductClassification947s : CEntityListBase<CEProductClassification947>
    {
    }

    /// <summary>
    /// Columns of CEProductClassification947, for sorting and filtering.
    /// </summary>
    public enum enColProductClassification947
    {
        None,
        ProductClassificationID,
        ProductID,
        ClassificationID,
        IsActive
    }
}
