using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Base.Service.Client;
using Project895.Business.Entities;

namespace Project895.Business.Entities
{
    /// <summary>
    /// Product (generic name and strength) studies report results for.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEProduct895
    {
        [DataMember]
        public int ProductID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Strength { get; set; }

        [DataMember]
        public string Abbreviation { get; set; }

        [DataMember]
        public string Note { get; set; }

        [DataMember]
        public string LogoFilePath { get; set; }

        /// <summary>
        /// Products the code refers to.
        /// </summary>
        public enum enCEProduct
        {
            AllProducts = 1,
            Placebo = 32
        }
    }

    /// <summary>
    /// CEProduct895 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEProduct895_JSON : CEProduct895
    {
    }

    /// <summary>
    /// List of CEProduct895.
    /// </summary>
    [Serializable]
    public class CEProduct895s : CEntityListBase<CEProduct895>
    {
    }

    /// <summary>
    /// Columns of CEProduct895, for sorting and filtering.
    /// </summary>
    public enum enColProduct895
    {
        None,
        ProductID,
        Name,
        Strength,
        Abbreviation,
        Note,
        AllMinus895Specific,
        ForeignKeyDistinct
    }

    /// <summary>
    /// Extra (computed) columns of CEProduct895 lists.
    /// </summary>
    public enum enColProduct895Ext
    {

    }

    /// <summary>
    /// Products the code refers to.
    /// </summary>
    public enum enCEProduct895
    {
        AllProducts = 1,
        Placebo = 32
    }
}

namespace Project895.Service.Client
{
    /// <summary>
    /// Client of the "Product895" table.
    /// </summary>
    public class CSCProduct895 : CSCBase<CSCProduct895, CEProduct895, CEProduct895s, enColProduct895>
    {
        /// <summary>The row with this key, or null.</summary>
        public CEProduct895 GetByPrimaryKey(int ProductID, bool DeepLoad = false)
        {
            return GetByPrimaryKeyBase(ProductID, DeepLoad);
        }

        /// <summary>
        /// The products of a name, strength, abbreviation (null: any), of a study (0: any), and with results in a
        /// scenario (0: any; IsFilterScenarioResult 1: within the scenario's selections), sorted and paged;
        /// AllMinus895Specific leaves out the products the application names (all products, placebo).
        /// </summary>
        public CEProduct895s GetByForeignKey(string Name = null, string Strength = null, string Abbreviation = null, int StudyID = 0, int ScenarioID = 0, int IsFilterScenarioResult = -1, enColProduct895 SortColumn = enColProduct895.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            IEnumerable<CEProduct895> retVal = GetByForeignKeyBase(SortColumn, SortAscending, 0, 0, "Name", Name, "Strength", Strength, "Abbreviation", Abbreviation);
            if (SortColumn == enColProduct895.AllMinus895Specific)
            {
                retVal = retVal.Where(o => !Enum.IsDefined(typeof(enCEProduct895), o.ProductID));
            }
            if (StudyID != 0)
            {
                CEStudyProduct895[] studyProducts = CSCStudyProduct895.Instance().GetByParent("StudyID", StudyID);
                retVal = retVal.Where(o => studyProducts.Any(sp => sp.ProductID == o.ProductID));
            }
            if (ScenarioID != 0)
            {
                CEStudyProductResult895s results = CSCStudyProductResult895.Instance().GetAllByScenarioFilter(ScenarioID, 0, 0, 0, IsFilterScenarioResult, 0);
                retVal = retVal.Where(o => results.Any(r => r.ProductID == o.ProductID));
            }
            return PageBase(retVal, PageSize, PageNum);
        }

        /// <summary>Inserts or updates the row; returns it with its key.</summary>
        public CEProduct895 Save(CEAppSettings appSettings, CEProduct895 item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }

        /// <summary>Deletes the rows; refuses (InvalidOperationException) a product that studies use.</summary>
        public void Delete(CEAppSettings appSettings, CEProduct895s items)
        {
            foreach (CEProduct895 item in items)
            {
                if (Convert.ToInt32(ScalarBase("SELECT COUNT(*) FROM \"StudyProduct895\" WHERE \"ProductID\" = @p0", item.ProductID)) > 0)
                {
                    throw new InvalidOperationException(string.Format("The product \"{0}\" is used by one or more studies and cannot be deleted.", item.Name));
                }
                DeleteBase(item);
            }
        }
    }
}
