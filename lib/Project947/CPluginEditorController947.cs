using System;
using System.Linq.Expressions;
using Project947.Business.Entities;
using Welravia.Library.Utils;

namespace Project947
{
    /// <summary>
    /// CPluginEditorController947: the column arguments of the study list view (how the client formats, sorts and filters a column).
    /// </summary>
    public partial class CPluginEditorController947
    {
        /// <summary>Column arguments: the value links to the item's detail view.</summary>
        private static readonly object mAddListDetailLink = new { IsDetailLink = true };

        /// <summary>
        /// Column arguments of a column holding a list of items: shown as the text of mPropertyExpression, grouped under
        /// the filter group, sorted and filtered by each item's mSortFilterProperty.
        /// </summary>
        private static object mFormatMultiFieldGroupingSortFiltering(enColStudyCountry947 filterGroup, Expression<Func<CEStudy947, object>> mPropertyExpression, Expression<Func<CEStudyCountry947, object>> mSortFilterProperty)
        {
            return new
            {
                IsMultiField = true,
                FilterGroup = filterGroup.ToString(),
                DisplayProperty = CLibraryUtils.GetPropertyPath(mPropertyExpression),
                SortFilterProperty = CLibraryUtils.GetPropertyPath(mSortFilterProperty)
            };
        }

        /// <summary>Column arguments: the values sort and filter as the given data type.</summary>
        private static object mSortFilteringDataType(enCDataFormat dataType)
        {
            return new { SortFilterDataType = dataType.ToString() };
        }
    }
}
