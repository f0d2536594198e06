using System;
using System.Collections.Generic;
using System.Linq;
using Base.Business.Entities;
using Base.Data.DataAccess;
using Npgsql;

namespace Base.Service.Client
{
    /// <summary>
    /// Generic client over PostgreSQL; every CSCx derives from it and adds the signatures its callers use.
    /// </summary>
    public abstract class CSCBase<TSelf, TEntity, TList, TCol>
        where TSelf : CSCBase<TSelf, TEntity, TList, TCol>, new()
        where TEntity : class, new()
        where TList : CEntityListBase<TEntity>, new()
        where TCol : struct
    {
        private static readonly TSelf m_instance = new TSelf();

        /// <summary>The single instance.</summary>
        public static TSelf Instance()
        {
            return m_instance;
        }

        /// <summary>The entity of the given key (with its child lists when deepLoad), or null when not found.</summary>
        protected TEntity GetByPrimaryKeyBase(object id, bool deepLoad)
        {
            return Run((conn, map) =>
            {
                TEntity retVal = (TEntity)map.SelectByKey(conn, id);

                if (retVal != null && deepLoad)
                {
                    map.LoadChildren(conn, new[] { retVal });
                }

                return retVal;
            });
        }

        /// <summary>
        /// The entities matching the filters (column name, value, ...; null, "", DBNull, -1, and 0 for a column
        /// ending in "ID" mean "any"), sorted by the TCol column (Default/None or no column = key order), one page
        /// (pageSize 0 = all; pageNum from 1), with the total before paging in NumItems.
        /// </summary>
        protected TList GetByForeignKeyBase(object sortColumn, bool sortAscending, int pageSize, int pageNum, params object[] filters)
        {
            return Run((conn, map) => map.Select<TList>(conn, SortColumnName(map, sortColumn), sortAscending, pageSize, pageNum, filters));
        }

        /// <summary>All entities in key order.</summary>
        public virtual TList GetAll()
        {
            return GetByForeignKeyBase(null, true, 0, 0);
        }

        /// <summary>Inserts the entity when its key is 0, else updates it (and its child lists when deepSave); returns it with its ID, or null when its row is gone.</summary>
        protected TEntity SaveBase(TEntity entity, bool deepSave)
        {
            return entity == null ? null : Run((conn, map) =>
            {
                using (NpgsqlTransaction transaction = conn.BeginTransaction())
                {
                    TEntity retVal = (TEntity)map.Save(conn, entity, deepSave);
                    transaction.Commit();
                    return retVal;
                }
            });
        }

        /// <summary>Deletes the entity's row; true when it was there.</summary>
        protected bool DeleteBase(TEntity entity)
        {
            return entity != null && Run((conn, map) => map.Delete(conn, entity));
        }

        /// <summary>The entities read by a custom query (parameters @p0, @p1...), columns matched to properties by name.</summary>
        protected TList QueryBase(string sql, params object[] parameters)
        {
            return Run((conn, map) =>
            {
                TList retVal = new TList();

                using (NpgsqlCommand cmd = new NpgsqlCommand(sql, conn))
                {
                    CDAEntityMap.AddParameters(cmd, parameters);
                    map.Read(cmd, retVal);
                }

                return retVal;
            });
        }

        /// <summary>The first value of a custom query (parameters @p0, @p1...); null for no row or NULL.</summary>
        protected object ScalarBase(string sql, params object[] parameters)
        {
            return CDAEntityMap.Scalar(sql, parameters);
        }

        /// <summary>True when the text holds the search text, ignoring case (the Search filters of the clients).</summary>
        protected static bool Contains(string text, string search)
        {
            return text != null && text.IndexOf(search, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        /// <summary>One page of an in-memory list (pageSize 0 = all; pageNum from 1), with the total count in NumItems.</summary>
        protected TList PageBase(IEnumerable<TEntity> items, int pageSize, int pageNum)
        {
            List<TEntity> all = new List<TEntity>(items);
            TList retVal = new TList();
            retVal.AddRange(pageSize > 0 ? all.Skip((Math.Max(pageNum, 1) - 1) * pageSize).Take(pageSize) : all);
            retVal.NumItems = all.Count;
            return retVal;
        }

        private static T Run<T>(Func<NpgsqlConnection, CDAEntityMap, T> action)
        {
            using (NpgsqlConnection conn = CDAEntityMap.Open())
            {
                CDAEntityMap map = CDAEntityMap.Get(typeof(TEntity), conn);

                if (!map.Exists || map.Key == null)
                {
                    throw new InvalidOperationException(string.Format("No table with a key column for {0}.", typeof(TEntity).Name));
                }

                return action(conn, map);
            }
        }

        /// <summary>The column named by a TCol value (or its number, or a name), null for Default/None or no column.</summary>
        private static string SortColumnName(CDAEntityMap map, object sortColumn)
        {
            string name = sortColumn as string;

            if (sortColumn is Enum)
            {
                name = Enum.GetName(sortColumn.GetType(), sortColumn);
            }
            else if (sortColumn != null && name == null && typeof(TCol).IsEnum)
            {
                name = Enum.GetName(typeof(TCol), Enum.ToObject(typeof(TCol), sortColumn));
            }

            return name == "Default" || name == "None" ? null : map.ColumnName(name);
        }
    }
}
