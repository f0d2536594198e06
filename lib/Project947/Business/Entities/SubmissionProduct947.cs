/*
 * Holds one product line of a submission, with prices, quantities, probability and decision, and a
 * client that lists such lines. The client asks the base for all rows matching the submission,
 * primary and active filters, unpaged. When a classification or saved filter is given, it keeps
 * only lines whose submission CSCSubmission947.GetByForeignKey returns for them. It then pages the
 * lines and fills product name and specification from the full product table. CSCSubmission947
 * calls it with only a submission key, both for deep loads and for its product filter.
 */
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
    /// SubmissionProduct947
    /// </summary>
    [Serializable]
    [DataContract]
    public class CESubmissionProduct947
    {
        [DataMember]
        public int SubmissionProductID { get; set; }

        [DataMember]
        public int SubmissionID { get; set; }

        [DataMember]
        public int ProductID { get; set; }

        /// <summary>
        /// Set by GetByForeignKey together with ProductSpecification; both keep their loaded values
        /// when the product table has no row for ProductID.
        /// </summary>
        [DataMember]
        public string ProductIDName { get; set; }

        [DataMember]
        public string ProductSpecification { get; set; }

        [DataMember]
        public bool IsPrimary { get; set; }

        [DataMember]
        public bool IsActive { get; set; }

        [DataMember]
        public decimal? InitialPrice { get; set; }

        [DataMember]
        public decimal? FloorPrice { get; set; }

        [DataMember]
        public decimal? FinalPrice { get; set; }

        [DataMember]
        public int Quantity { get; set; }

        [DataMember]
        public int CommittedQuantity { get; set; }

        [DataMember]
        public int ActualQuantity { get; set; }

        [DataMember]
        public int Probability { get; set; }

        [DataMember]
        public int? Decision { get; set; }
    }

    /// <summary>
    /// List of CESubmissionProduct947.
    /// </summary>
    [Serializable]
    public class CESubmissionProduct947s : CEntityListBase<CESubmissionProduct947>
    {
    }

    /// <summary>
    /// Columns of CESubmissionProduct947, for sorting and filtering.
    /// </summary>
    public enum enColSubmissionProduct947
    {
        None,
        SubmissionProductID,
        SubmissionID,
        ProductID,
        IsPrimary,
        IsActive,
        InitialPrice,
        FloorPrice,
        FinalPrice,
        Quantity,
        CommittedQuantity,
        ActualQuantity,
        Probability,
        Decision
    }
}

namespace Project947.Service.Client
{
    /// <summary>
    /// Client of the "SubmissionProduct947" table.
    /// </summary>
    public class CSCSubmissionProduct947 : CSCBase<CSCSubmissionProduct947, CESubmissionProduct947, CESubmissionProduct947s, enColSubmissionProduct947>
    {
        /// <summary>
        /// The products of the submission (0: any): only primary ones (1), of submissions in the franchise (0: any) and saved
        /// temporary filter (see CSCSubmission947.GetByForeignKey), active (1) or not (0); with the product names; sorted and
        /// paged.
        /// </summary>
        public CESubmissionProduct947s GetByForeignKey(int SubmissionID = 0, int IsPrimaryOnly = 0, int ClassificationID = 0, string FilterID = null, int IsActiveFlag = -1, int HasExtendedFilters = 0, enColSubmissionProduct947 SortColumn = enColSubmissionProduct947.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            // IsPrimaryOnly 1 passes true and any other value passes null; IsActiveFlag below 0
            // passes null, 1 passes true and any other value passes false, so 2 selects inactive
            // rows. The casts to object let each conditional mix a bool with null.
            CESubmissionProduct947s all = GetByForeignKeyBase(SortColumn, SortAscending, 0, 0, "SubmissionID", SubmissionID, "IsPrimary", IsPrimaryOnly == 1 ? (object)true : null, "IsActive", IsActiveFlag < 0 ? null : (object)(IsActiveFlag == 1));
            // The submission set is built only when a filter applies, and it runs that reader's
            // whole filter chain with its other parameters at their defaults.
            HashSet<int> submissions = ClassificationID == 0 && string.IsNullOrEmpty(FilterID) ? null : new HashSet<int>(CSCSubmission947.Instance().GetByForeignKey(ClassificationID: ClassificationID, FilterID: FilterID).Select(o => o.SubmissionID));
            // Paging follows the submission filter, so each page holds only kept lines.
            CESubmissionProduct947s retVal = PageBase(all.Where(o => submissions == null || submissions.Contains(o.SubmissionID)), PageSize, PageNum);
            Dictionary<int, CEProduct947> products = CSCProduct947.Instance().GetAll().ToDictionary(o => o.ProductID);
            foreach (CESubmissionProduct947 item in retVal)
            {
                CEProduct947 product;
                if (products.TryGetValue(item.ProductID, out product))
                {
                    item.ProductIDName = product.Name;
                    item.ProductSpecification = product.Specification;
                }
            }
            return retVal;
        }
    }
}
