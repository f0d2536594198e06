using System;
using System.Collections.Generic;
using System.Linq;
using Base.Business.Entities;
using Base.Service.Client;

namespace Project895.Service.Client
{
    /// <summary>
    /// Client of a table whose rows are the child array of a parent entity (Study, Scenario, ...).
    /// </summary>
    public abstract class CSCChildBase895<TSelf, TEntity, TList, TCol> : CSCBase<TSelf, TEntity, TList, TCol>
        where TSelf : CSCChildBase895<TSelf, TEntity, TList, TCol>, new()
        where TEntity : class, new()
        where TList : CEntityListBase<TEntity>, new()
        where TCol : struct
    {
        /// <summary>The rows of the parent (parentColumn = parentID), in key order.</summary>
        internal virtual TEntity[] GetByParent(string parentColumn, int parentID)
        {
            return GetByForeignKeyBase(null, true, 0, 0, parentColumn, parentID).ToArray();
        }

        /// <summary>
        /// Makes the items the parent's rows: deletes the stored rows whose key is not among them, saves each
        /// (bound to the parent); null items leave the rows alone. Returns the saved rows.
        /// </summary>
        internal TEntity[] SaveByParent(string parentColumn, int parentID, TEntity[] items, Func<TEntity, int> key, Action<TEntity> bindParent)
        {
            if (items == null)
            {
                return null;
            }

            foreach (TEntity stored in GetByParent(parentColumn, parentID).Where(o => !items.Any(i => key(i) == key(o))))
            {
                DeleteBase(stored);
            }

            List<TEntity> retVal = new List<TEntity>();

            foreach (TEntity item in items)
            {
                bindParent(item);
                retVal.Add(SaveBase(item, false));
            }

            return retVal.Where(o => o != null).ToArray();
        }
    }
}
