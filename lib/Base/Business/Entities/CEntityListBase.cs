using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;

namespace Base.Business.Entities
{
    /// <summary>
    /// Base of every entity list (CExs): the items plus the total before paging.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEntityListBase<T> : List<T>, WebApplication.IEntityList
    {
        /// <summary>The items: the list itself.</summary>
        public object List
        {
            get { return this; }
        }

        /// <summary>Total rows that match the filter, before paging.</summary>
        [DataMember]
        public int NumItems { get; set; }

        /// <summary>Key that changes when the list's data changes.</summary>
        [DataMember]
        public string ModificationKey { get; set; }

        /// <summary>True when the list came from a cache.</summary>
        [DataMember]
        public bool IsCache { get; set; }

        /// <summary>
        /// Fills this list with the items sorted by the key, one page of them (pageSize 0 = all; pages count from
        /// minPageNum, a lower pageNum is the first page); isSetNumItems sets NumItems to the number of items.
        /// The items may be this list itself.
        /// </summary>
        public void SetSortedEntityList<TKey>(Func<T, TKey> sortKey, IEnumerable<T> items, bool sortAscending, int pageNum, int pageSize, int minPageNum, bool isSetNumItems)
        {
            List<T> sorted = (sortAscending ? items.OrderBy(sortKey) : items.OrderByDescending(sortKey)).ToList();

            Clear();
            AddRange(pageSize > 0 ? sorted.Skip((Math.Max(pageNum, minPageNum) - minPageNum) * pageSize).Take(pageSize) : sorted);

            if (isSetNumItems)
            {
                NumItems = sorted.Count;
            }
        }

        /// <summary>Sorts the items ascending by the property the column value names (no such property: no change).</summary>
        public void Sort(Enum column)
        {
            PropertyInfo property = column == null ? null : typeof(T).GetProperty(column.ToString());
            if (property != null)
            {
                List<T> sorted = this.OrderBy(item => property.GetValue(item, null)).ToList();
                Clear();
                AddRange(sorted);
            }
        }

        /// <summary>Fills this list with one page (pageSize 0 = all; pageNum from 1) of the items sorted by the key, with their number in NumItems.</summary>
        public void SetSortedEntityList<TKey>(IEnumerable<T> items, bool sortAscending, int pageNum, int pageSize, Func<T, TKey> sortKey)
        {
            SetSortedEntityList(sortKey, items, sortAscending, pageNum, pageSize, 1, true);
        }
    }
}
