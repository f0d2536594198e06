using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Base.Service.Client;
using Project1010.Business.Entities;
using Project1010.Business.Service;
using Project1010.Service.Client;
using Welravia.Web.Utils;

namespace Project1010.Business.Entities
{
    /// <summary>
    /// A country of the model with its currency; IsFallbackPrice: the country uses the default (US) reagent prices.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CECountry1010
    {
        [DataMember]
        public int CountryID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public int CurrencyID { get; set; }

        [DataMember]
        public string CurrencyIDName { get; set; }

        [DataMember]
        public bool IsFallbackPrice { get; set; }

        /// <summary>Cache key of the active product types of a country.</summary>
        public static string ConstructCountryProductTypeActiveCacheKey(int CountryID)
        {
            return string.Format("CountryProductTypeActive1010_{0}", CountryID);
        }
    }

    /// <summary>
    /// List of CECountry1010.
    /// </summary>
    [Serializable]
    public class CECountry1010s : CEntityListBase<CECountry1010>
    {
    }

    /// <summary>
    /// Columns of CECountry1010 (Name carries the number callers cast).
    /// </summary>
    public enum enColCountry1010
    {
        None,
        CountryID,
        CurrencyID,
        IsFallbackPrice,
        Name = 62725275
    }
}

namespace Project1010.Service.Client
{
    /// <summary>
    /// Client of the "Country1010" table.
    /// </summary>
    public class CSCCountry1010 : CSCBase<CSCCountry1010, CECountry1010, CECountry1010s, enColCountry1010>
    {
        /// <summary>The country with this key (with its currency name), or null.</summary>
        public CECountry1010 GetByPrimaryKey(int CountryID, bool DeepLoad = false)
        {
            CECountry1010 retVal = GetByPrimaryKeyBase(CountryID, DeepLoad);
            if (retVal != null)
            {
                FillNames(new[] { retVal });
            }
            return retVal;
        }

        /// <summary>
        /// The countries of a currency (0: any) with this name (null: any; any case), with IsFilterUserCountry 1 only the
        /// signed-in user's countries (primary and secondary), sorted and paged, with their currency names.
        /// </summary>
        public CECountry1010s GetByForeignKey(int CurrencyID = 0, string Name = null, int IsFilterUserCountry = -1, enColCountry1010 SortColumn = enColCountry1010.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            IEnumerable<CECountry1010> items = GetByForeignKeyBase(SortColumn, SortAscending, 0, 0, "CurrencyID", CurrencyID);

            if (!string.IsNullOrEmpty(Name))
            {
                items = items.Where(o => string.Equals(o.Name, Name, StringComparison.OrdinalIgnoreCase));
            }
            if (IsFilterUserCountry == 1)
            {
                HashSet<int> countryIDs = CSCProject1010.UserCountryIDs(CUtils.GetUser().AuthUserID);
                items = items.Where(o => countryIDs.Contains(o.CountryID));
            }
            CECountry1010s retVal = PageBase(items, PageSize, PageNum);
            FillNames(retVal);
            return retVal;
        }

        /// <summary>All countries with their currency names.</summary>
        public override CECountry1010s GetAll()
        {
            return GetByForeignKey();
        }

        /// <summary>Inserts or updates the country and drops the cached list; returns it with its key.</summary>
        public CECountry1010 Save(CEAppSettings appSettings, CECountry1010 item, string comment = "", bool deepSave = false)
        {
            CECountry1010 retVal = SaveBase(item, deepSave);
            CSProject1010.ClearCache(appSettings, typeof(CECountry1010s));
            return retVal;
        }

        /// <summary>Deletes the countries; InvalidOperationException when users, prices or scenarios still use one.</summary>
        public void Delete(CEAppSettings appSettings, IEnumerable<CECountry1010> items)
        {
            foreach (CECountry1010 item in items.ToList())
            {
                object uses = ScalarBase("SELECT (SELECT COUNT(*) FROM \"UserDetail1010\" WHERE \"CountryID\" = @p0)"
                    + " + (SELECT COUNT(*) FROM \"UserCountry1010\" WHERE \"CountryID\" = @p0)"
                    + " + (SELECT COUNT(*) FROM \"ReagentCountry1010\" WHERE \"CountryID\" = @p0)"
                    + " + (SELECT COUNT(*) FROM \"ModelScenarioDetails1010\" WHERE \"CountryID\" = @p0)", item.CountryID);
                if (Convert.ToInt32(uses) > 0)
                {
                    throw new InvalidOperationException(string.Format("The country \"{0}\" is in use by users, prices or scenarios and cannot be deleted.", item.Name));
                }
                DeleteBase(item);
            }
            CSProject1010.ClearCache(appSettings, typeof(CECountry1010s));
        }

        private static void FillNames(IEnumerable<CECountry1010> items)
        {
            Dictionary<int, string> names = CSCCurrency1010.Instance().GetAll().ToDictionary(o => o.CurrencyID, o => o.Name);
            foreach (CECountry1010 item in items)
            {
                string name;
                item.CurrencyIDName = names.TryGetValue(item.CurrencyID, out name) ? name : null;
            }
        }
    }
}
