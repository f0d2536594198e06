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
    /// Product947
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEProduct947
    {
        [DataMember]
        public int ProductID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Specification { get; set; }

        [DataMember]
        public int ProductCategoryID { get; set; }

        [DataMember]
        public bool IsCompetitor { get; set; }

        [DataMember]
        public bool IsTemporary { get; set; }

        [DataMember]
        public CEProductClassification947s ProductClassifications { get; set; }

        [DataMember]
        public CEProductCountry947s ProductCountries { get; set; }

        [DataMember]
        public int DisplayOrder { get; set; }

        [DataMember]
        public string ProductCatalogueNumber { get; set; }
    }

    /// <summary>
    /// CEProduct947 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEProduct947_JSON : CEProduct947
    {
    }

    /// <summary>
    /// List of CEProduct947.
    /// </summary>
    [Serializable]
    public class CEProduct947s : CEntityListBase<CEProduct947>
    {
    }

    /// <summary>
    /// Columns of CEProduct947, for sorting and filtering.
    /// </summary>
    public enum enColProduct947
    {
        None,
        ProductID,
        Name,
        Specification,
        ProductCategoryID,
        IsCompetitor,
        IsTemporary,
        DisplayOrder,
        ProductCatalogueNumber
    }

    /// <summary>
    /// Extra (computed) columns of CEProduct947 lists.
    /// </summary>
    public enum enColProduct947Ext
    {

    }
}

namespace Project947.Service.Client
{
    /// <summary>
    /// Client of the "Product947" table.
    /// </summary>
    public class CSCProduct947 : CSCBase<CSCProduct947, CEProduct947, CEProduct947s, enColProduct947>
    {
        /// <summary>The product with this key, or null; with its franchises and countries when DeepLoad.</summary>
        public CEProduct947 GetByPrimaryKey(int ProductID, bool DeepLoad = false)
        {
            return GetByPrimaryKeyBase(ProductID, DeepLoad);
        }
        /// <summary>Inserts or updates the item; returns it with its key.</summary>
        public CEProduct947 Save(CEAppSettings appSettings, CEProduct947 item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }
        /// <summary>Deletes the items; refuses (InvalidOperationException) while another row refers to one of them.</summary>
        public void Delete(CEAppSettings appSettings, IEnumerable<CEProduct947> items)
        {
            // ToList enumerates the items once, and every check runs before any delete: one
            // product still in use stops the whole batch with nothing deleted.
            List<CEProduct947> list = items.ToList();
            list.ForEach(o => CSCProject947.EnsureUnused("product", o.ProductID, "SubmissionProduct947.ProductID"));
            list.ForEach(o => DeleteBase(o));
        }
        /// <summary>
        /// The products that match the filters (0, -1 or null: any): category, country, with submissions, name (exact),
        /// franchise, search in name and specification, temporary; with a FilterID only those saved under that filter; sorted and paged.
        /// </summary>
        public CEProduct947s GetByForeignKey(int? ProductCategoryID = 0, int FilterCountryID = 0, int IsFilterHasSubmission = -1, string name = null, int ClassificationID = 0, int IsActiveClassificationID = -1, string Search = null, string FilterID = null, int IsFilterTextValue = -1, enColProduct947 SortColumn = enColProduct947.Name, bool SortAscending = true, int pageSize = 0, int pageNum = 0, int isTemporary = -1)
        {
            // The base query reads every matching row unpaged (0, 0) so the filters below run
            // before PageBase pages. isTemporary -1 passes null (any), 1 passes true, 0 passes
            // false.
            CEProduct947s all = GetByForeignKeyBase(SortColumn, SortAscending, 0, 0, "ProductCategoryID", ProductCategoryID, "Name", name, "IsTemporary", isTemporary < 0 ? null : (object)(isTemporary == 1));
            // The country, franchise and submission filters each run a lookup per product, so the
            // cost grows with the unpaged row count.
            return PageBase(all.Where(o => (string.IsNullOrEmpty(Search) || Contains(o.Name, Search) || Contains(o.Specification, Search))
                && CSCProject947.IsInFilter(FilterID, o.ProductID)
                && (FilterCountryID == 0 || CSCProject947.LinkedIDs("ProductCountry947", "ProductID", o.ProductID, "CountryID").Contains(FilterCountryID))
                && (ClassificationID == 0 || CSCProject947.LinkedIDs("ProductClassification947", "ProductID", o.ProductID, "ClassificationID").Contains(ClassificationID))
                && CSCProject947.HasRow(IsFilterHasSubmission, "SubmissionProduct947", "ProductID", o.ProductID)), pageSize, pageNum);
        }

        /// <summary>
        /// Adds the products not yet known by name (in the franchise when ClassificationID is given): in verify mode only
        /// tells which are new, else saves them as temporary products. Known ones come back as ExistingProduct.
        /// </summary>
        public List<CProductAddResult947> AddNewList(CEAppSettings appSettings, CEProduct947s Products, int ClassificationID = 0, bool IsVerifyMode = true)
        {
            List<CProductAddResult947> retVal = new List<CProductAddResult947>();
            // A null list gives an empty result.
            foreach (CEProduct947 product in Products ?? new CEProduct947s())
            {
                // Only the first product with this name (in the franchise, when given) is needed
                // to call it existing.
                CEProduct947 existing = GetByForeignKey(name: product.Name, ClassificationID: ClassificationID, pageSize: 1, pageNum: 1).FirstOrDefault();
                // In verify mode a new product comes back as posted, unsaved and without a key.
                CProductAddResult947 result = new CProductAddResult947() { Item = existing ?? product, ResultType = existing != null ? enCProductAddResultType947.ExistingProduct : enCProductAddResultType947.NewProduct };
                if (existing == null && !IsVerifyMode)
                {
                    // The product is marked temporary before Save, so it is stored that way.
                    product.IsTemporary = true;
                    result.Item = Save(appSettings, product, "add new list");
                    // The franchise link needs the key that only Save gives.
                    if (ClassificationID != 0)
                    {
                        CSCProject947.SetLinks("ProductClassification947", "ProductID", result.Item.ProductID, "ClassificationID", new[] { ClassificationID });
                    }
                    result.ResultType = enCProductAddResultType947.AddNewTemopraryProduct;
                }
                retVal.Add(result);
            }
            return retVal;
        }

        /// <summary>The products whose name or specification holds the search (in the franchise, 0: any), as search items.</summary>
        public CProductSearch947s SearchSummary(string Search, int ClassificationID = 0)
        {
            CProductSearch947s retVal = new CProductSearch947s();
            retVal.AddRange(GetByForeignKey(ClassificationID: ClassificationID, Search: Search).Select(o => new CProductSearch947() { ProductID = o.ProductID, Name = o.Name, Specification = o.Specification }));
            // No paging here, so NumItems is the full count.
            retVal.NumItems = retVal.Count;
            return retVal;
        }
    }
}
