using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Project932.Business.Entities;

namespace Project932.Business.Entities
{
    /// <summary>
    /// A brand of a product classification a hospital uses.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEHospitalProductClassificationBrand932
    {
        [DataMember]
        public int HospitalProductClassificationBrandID { get; set; }

        [DataMember]
        public int HospitalID { get; set; }

        [DataMember]
        public int ProductClassificationID { get; set; }

        [DataMember]
        public int BrandID { get; set; }
    }

    /// <summary>
    /// Columns of CEHospitalProductClassificationBrand932, for sorting and filtering.
    /// </summary>
    public enum enColHospitalProductClassificationBrand932
    {
        None,
        HospitalProductClassificationBrandID,
        HospitalID,
        ProductClassificationID,
        BrandID
    }
}
