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
    /// A published study with the results it reports per product and end point.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEStudy895
    {
        [DataMember]
        public int StudyID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public string Author { get; set; }

        [DataMember]
        public string Note { get; set; }

        [DataMember]
        public int? NumPatient { get; set; }

        [DataMember]
        public int? PublishedYear { get; set; }

        [DataMember]
        public int StudyTypeID { get; set; }

        [DataMember]
        public int ComparatorTypeID { get; set; }

        [DataMember]
        public CEStudyEndPoint895[] StudyEndPoints { get; set; }

        [DataMember]
        public CEStudyProduct895[] StudyProducts { get; set; }

        [DataMember]
        public CEProduct895[] ProductList { get; set; }
    }

    /// <summary>
    /// CEStudy895 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEStudy895_JSON : CEStudy895
    {
    }

    /// <summary>
    /// List of CEStudy895.
    /// </summary>
    [Serializable]
    public class CEStudy895s : CEntityListBase<CEStudy895>
    {
    }

    /// <summary>
    /// Columns of CEStudy895, for sorting and filtering.
    /// </summary>
    public enum enColStudy895
    {
        None,
        StudyID,
        Name,
        Description,
        Author,
        Note,
        NumPatient,
        PublishedYear,
        StudyTypeID,
        ComparatorTypeID,
        ForeignKeyDistinct
    }

    /// <summary>
    /// Extra (computed) columns of CEStudy895 lists.
    /// </summary>
    public enum enColStudy895Ext
    {

    }
}

namespace Project895.Service.Client
{
    /// <summary>
    /// Client of the "Study895" table.
    /// </summary>
    public class CSCStudy895 : CSCBase<CSCStudy895, CEStudy895, CEStudy895s, enColStudy895>
    {
        /// <summary>The study with this key (with its end points and products, each with its results, when DeepLoad), or null.</summary>
        public CEStudy895 GetByPrimaryKey(int StudyID, bool DeepLoad = false)
        {
            CEStudy895 retVal = GetByPrimaryKeyBase(StudyID, false);
            if (retVal != null && DeepLoad)
            {
                retVal.StudyEndPoints = CSCStudyEndPoint895.Instance().GetByParent("StudyID", StudyID);
                retVal.StudyProducts = CSCStudyProduct895.Instance().GetByParent("StudyID", StudyID);
                foreach (CEStudyProduct895 studyProduct in retVal.StudyProducts)
                {
                    studyProduct.StudyProductResults = CSCStudyProductResult895.Instance().GetByParent("StudyProductID", studyProduct.StudyProductID);
                }
            }
            return retVal;
        }

        /// <summary>
        /// The studies of a study type and comparator type (0: any) with results in a scenario (0: any;
        /// IsFilterScenarioResult 1: within the scenario's selections), sorted and paged.
        /// </summary>
        public CEStudy895s GetByForeignKey(int StudyTypeID = 0, int ComparatorTypeID = 0, int ScenarioID = 0, int IsFilterScenarioResult = -1, enColStudy895 SortColumn = enColStudy895.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            IEnumerable<CEStudy895> retVal = GetByForeignKeyBase(SortColumn, SortAscending, 0, 0, "StudyTypeID", StudyTypeID, "ComparatorTypeID", ComparatorTypeID);
            if (ScenarioID != 0)
            {
                CEStudyProductResult895s results = CSCStudyProductResult895.Instance().GetAllByScenarioFilter(ScenarioID, 0, 0, StudyTypeID, IsFilterScenarioResult, 0);
                retVal = retVal.Where(o => results.Any(r => r.StudyID == o.StudyID));
            }
            return PageBase(retVal, PageSize, PageNum);
        }

        /// <summary>Inserts or updates the study (and its end points, products and their results when deepSave); returns it.</summary>
        public CEStudy895 Save(CEAppSettings appSettings, CEStudy895 item, string comment = "", bool deepSave = false)
        {
            CEStudy895 retVal = SaveBase(item, false);
            if (retVal != null && deepSave)
            {
                int studyID = retVal.StudyID;
                retVal.StudyEndPoints = CSCStudyEndPoint895.Instance().SaveByParent("StudyID", studyID, item.StudyEndPoints, o => o.StudyEndPointID, o => o.StudyID = studyID);
                CEStudyProduct895[] products = item.StudyProducts;
                retVal.StudyProducts = CSCStudyProduct895.Instance().SaveByParent("StudyID", studyID, products, o => o.StudyProductID, o => o.StudyID = studyID);
                for (int i = 0; products != null && i < products.Length; i++)
                {
                    int studyProductID = retVal.StudyProducts[i].StudyProductID;
                    retVal.StudyProducts[i].StudyProductResults = CSCStudyProductResult895.Instance().SaveByParent("StudyProductID", studyProductID, products[i].StudyProductResults, o => o.StudyProductResultID, o => o.StudyProductID = studyProductID);
                }
            }
            return retVal;
        }

        /// <summary>Deletes the rows.</summary>
        public void Delete(CEAppSettings appSettings, CEStudy895s items)
        {
            foreach (CEStudy895 item in items)
            {
                DeleteBase(item);
            }
        }
    }
}
