using System;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Base.Service.Client;
using Project1010.Business.Entities;

namespace Project1010.Business.Entities
{
    /// <summary>
    /// A product type offered in a country (IsActive: currently offered).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CECountryProductType1010
    {
        [DataMember]
        public int CountryProductTypeID { get; set; }

        [DataMember]
        public int CountryID { get; set; }

        [DataMember]
        public int ProductTypeID { get; set; }

        [DataMember]
        public bool IsActive { get; set; }
    }

    /// <summary>
    /// List of CECountryProductType1010.
    /// </summary>
    [Serializable]
    public class CECountryProductType1010s : CEntityListBase<CECountryProductType1010>
    {
    }

    /// <summary>
    /// Columns of CECountryProductType1010.
    /// </summary>
    public enum enColCountryProductType1010
    {
        None,
        CountryProductTypeID,
        CountryID,
        ProductTypeID,
        IsActive
    }

    /// <summary>
    /// Keys of the product types (ProductTypeID): the two panel families of the model.
    /// </summary>
    public enum enCEProductType1010
    {
        OneFlow = 1,
        EuroFlow = 2
    }
}

namespace Project1010.Service.Client
{
    /// <summary>
    /// Client of the "CountryProductType1010" table.
    /// </summary>
    public class CSCCountryProductType1010 : CSCBase<CSCCountryProductType1010, CECountryProductType1010, CECountryProductType1010s, enColCountryProductType1010>
    {
        /// <summary>The product types of a country and the countries of a product type (0: any), active or not (IsActive 0/1, -1 any), sorted and paged.</summary>
        public CECountryProductType1010s GetByForeignKey(int CountryID = 0, int ProductTypeID = 0, int IsActive = -1, enColCountryProductType1010 SortColumn = enColCountryProductType1010.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "CountryID", CountryID, "ProductTypeID", ProductTypeID, "IsActive", IsActive);
        }
    }
}
