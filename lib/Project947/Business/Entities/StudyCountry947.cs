using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Project947.Business.Entities;
using Base.Service.Client;

namespace Project947.Business.Entities
{
    /// <summary>
    /// StudyCountry947
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEStudyCountry947
    {
        [DataMember]
        public int StudyCountryID { get; set; }

        [DataMember]
        public int StudyID { get; set; }

        [DataMember]
        public int CountryID { get; set; }

        [DataMember]
        public string CountryIDName { get; set; }

        /// <summary>The country's name (CountryIDName): what lists sort and filter the study countries by.</summary>
        [DataMember]
        public string Country
        {
            get { return CountryIDName; }
            set { CountryIDName = value; }
        }
    }

    /// <summary>
    /// List of CEStudyCountry947.
    /// </summary>
    [Serializable]
    public class CEStudyCountry947s : CEntityListBase<CEStudyCountry947>
    {
    }

    /// <summary>
    /// Columns of CEStudyCountry947, for sorting and filtering.
    /// </summary>
    public enum enColStudyCountry947
    {
        None,
        StudyCountryID,
        StudyID,
        CountryID,
        Country,
        _All
    }
}

namespace Project947.Service.Client
{
    /// <summary>
    /// Client of the "StudyCountry947" table.
    /// </summary>
    public class CSCStudyCountry947 : CSCBase<CSCStudyCountry947, CEStudyCountry947, CEStudyCountry947s, enColStudyCountry947>
    {
        /// <summary>The links (0: any); with a FilterID only those of the studies saved under that temporary user filter; with the names of the items.</summary>
        public CEStudyCountry947s GetByForeignKey(int StudyID = 0, int CountryID = 0, string FilterID = null, enColStudyCountry947 SortColumn = enColStudyCountry947.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            CEStudyCountry947s retVal = GetByForeignKeyBase(SortColumn, SortAscending, 0, 0, "StudyID", StudyID, "CountryID", CountryID);
            retVal = PageBase(retVal.Where(o => CSCProject947.IsInFilter(FilterID, o.StudyID)), PageSize, PageNum);
            Dictionary<int, string> CountryIDNameNames = CSCCountry947.Instance().GetAll().ToDictionary(o => o.CountryID, o => o.Name);
            foreach (var item in retVal)
            {
                item.CountryIDName = CSCProject947.NameOf(CountryIDNameNames, item.CountryID);
            }
            return retVal;
        }
    }
}
