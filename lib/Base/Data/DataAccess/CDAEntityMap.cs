/*
 * Maps CE entity classes onto PostgreSQL tables by reflection and runs their reads and writes. Get
 * builds one map per class from information_schema on first use and caches it. Select,
 * SelectByKey, Save and Delete then build parameterized SQL from the mapped columns, and Read and
 * Populate turn each returned row back into an object through ToProperty. Save with deepSave walks
 * the child lists and single child entities that ChildProperties finds, and saves each one with
 * its foreign key set to the parent's key. Callers pass in a connection they opened; Query and
 * Scalar instead open and close their own through Open.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using Base.Business.Entities;
using Npgsql;

namespace Base.Data.DataAccess
{
    /// <summary>
    /// How one entity class maps to its PostgreSQL table (table = class name without "CE", columns = simple
    /// properties found in the table, key = &lt;Stem&gt;ID), and the reads and writes over it.
    /// </summary>
    internal sealed class CDAEntityMap
    {
        /// <summary>
        /// Name that Open looks up in the application configuration's connectionStrings section.
        /// </summary>
        private const string CONNECTION_STRING_NAME = "Welravia";

        /// <summary>
        /// Holds one map per entity class, filled by Get; guarded by m_lock and emptied by
        /// ClearCache.
        /// </summary>
        private static readonly Dictionary<Type, CDAEntityMap> m_maps = new Dictionary<Type, CDAEntityMap>();
        /// <summary>
        /// Per-type cache of Settables, guarded by m_lock. Unlike m_maps, ClearCache keeps it,
        /// since its contents depend only on reflection.
        /// </summary>
        private static readonly Dictionary<Type, Dictionary<string, PropertyInfo>> m_settables = new Dictionary<Type, Dictionary<string, PropertyInfo>>();
        private static readonly object m_lock = new object();

        private readonly Type m_entityType;
        private readonly string m_table;
        private readonly PropertyInfo m_key;
        private readonly string m_keyColumn;
        private readonly Dictionary<PropertyInfo, string> m_columns = new Dictionary<PropertyInfo, string>();
        /// <summary>
        /// Keyed case-insensitively, so "userid" and "UserID" find the same property; the values in
        /// m_columns keep the database's spelling.
        /// </summary>
        private readonly Dictionary<string, PropertyInfo> m_columnProperties = new Dictionary<string, PropertyInfo>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Built lazily by ChildLists, for this map's own entity type only and never for a
        /// subclass.
        /// </summary>
        private List<PropertyInfo> m_childLists;
        /// <summary>
        /// ChildProperties results per runtime type, because a subclass passed to Save may add
        /// child properties; locked on itself.
        /// </summary>
        private readonly Dictionary<Type, List<PropertyInfo>> m_childProperties = new Dictionary<Type, List<PropertyInfo>>();

        private CDAEntityMap(Type entityType, NpgsqlConnection conn)
        {
            m_entityType = entityType;
            // Table and key stem come from the class name: "CEUserRole" gives table "UserRole" and
            // stem "UserRole". "CEItem2" would give table "Item2" and stem "Item", so the key
            // sought would be "ItemID".
            string tableName = Regex.Replace(entityType.Name, "^CE", "");
            string stem = Regex.Replace(tableName, "[0-9]+$", "");
            Dictionary<string, string> dbColumns = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

            // The table name is matched case-insensitively and only in the current schema; columns
            // come back in declaration order.
            using (NpgsqlCommand cmd = new NpgsqlCommand(
                "SELECT table_name, column_name FROM information_schema.columns"
                + " WHERE table_schema = current_schema() AND lower(table_name) = lower(@t) ORDER BY ordinal_position", conn))
            {
                cmd.Parameters.AddWithValue("t", tableName);

                using (NpgsqlDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // Keeps the table's stored spelling because Quote preserves case. For a
                        // table stored as userrole, the map quotes "userrole", which PostgreSQL
                        // finds; "UserRole" would not be found.
                        tableName = reader.GetString(0);
                        dbColumns[reader.GetString(1)] = reader.GetString(1);
                    }
                }
            }

            m_table = Quote(tableName);
            // No rows means no such table in the current schema. The map is still cached, with no
            // columns and no key, and ChildProperties skips it.
            Exists = dbColumns.Count > 0;

            foreach (PropertyInfo prop in Settables(entityType).Values)
            {
                string column;

                // Only readable simple properties whose names match a column, ignoring case, are
                // mapped; Select filters and Save never touch any other property.
                if (prop.CanRead && dbColumns.TryGetValue(prop.Name, out column) && !m_columnProperties.ContainsKey(column))
                {
                    m_columns[prop] = column;
                    m_columnProperties[column] = prop;
                }
            }

            // The key is the property named stem plus "ID" in exact case, else the first mapped
            // property whose name ends in "ID". For CEUserContentExport this gives
            // UserContentExportID.
            m_key = m_columns.Keys.FirstOrDefault(p => p.Name == stem + "ID")
                ?? m_columns.Keys.FirstOrDefault(p => p.Name.EndsWith("ID", StringComparison.Ordinal));
            // Stored already quoted for pasting into SQL; null when the table has no mapped ID
            // column.
            m_keyColumn = m_key == null ? null : Quote(m_columns[m_key]);
        }

        /// <summary>True when the entity's table exists.</summary>
        public bool Exists { get; private set; }

        /// <summary>The key property.</summary>
        public PropertyInfo Key
        {
            get { return m_key; }
        }

        /// <summary>The map of an entity class, read from the database once.</summary>
        public static CDAEntityMap Get(Type entityType, NpgsqlConnection conn)
        {
            CDAEntityMap retVal;

            // The schema query runs inside the lock, so concurrent first requests wait and each
            // class is read once until ClearCache. The connection passed in is used only for that
            // first read.
            lock (m_lock)
            {
                if (!m_maps.TryGetValue(entityType, out retVal))
                {
                    retVal = new CDAEntityMap(entityType, conn);
                    m_maps[entityType] = retVal;
                }
            }

            return retVal;
        }

        /// <summary>An open connection to the database named by the "Welravia" connection string.</summary>
        public static NpgsqlConnection Open()
        {
            // A missing entry fails with ConfigurationErrorsException before any connection is
            // tried. The caller owns the returned connection and must dispose it.
            ConnectionStringSettings setting = ConfigurationManager.ConnectionStrings[CONNECTION_STRING_NAME];

            if (setting == null)
            {
                throw new ConfigurationErrorsException("Connection string '" + CONNECTION_STRING_NAME + "' is missing.");
            }

            NpgsqlConnection retVal = new NpgsqlConnection(setting.ConnectionString);
            retVal.Open();
            return retVal;
        }

        /// <summary>The name of a column of the table matching a property or column name, or null.</summary>
        public string ColumnName(string name)
        {
            PropertyInfo prop;
            // Returns the stored spelling, unquoted, e.g. "userid" for "UserID" when the column is
            // stored in lower case. A null or unmapped name gives null.
            return name != null && m_columnProperties.TryGetValue(name, out prop) ? m_columns[prop] : null;
        }

        /// <summary>
        /// Rows matching the filters (column, value, column, value...; a value meaning "any" does not filter),
        /// sorted by sortColumn (null = key order), one page (pageSize 0 = all). Total before paging in NumItems.
        /// </summary>
        public TList Select<TList>(NpgsqlConnection conn, string sortColumn, bool sortAscending, int pageSize, int pageNum, object[] filters)
            where TList : IList, WebApplication.IEntityList, new()
        {
            TList retVal = new TList();
            StringBuilder where = new StringBuilder();

            using (NpgsqlCommand cmd = new NpgsqlCommand())
            {
                cmd.Connection = conn;

                // Filters come as name, value pairs; the i + 1 bound ignores a trailing name that
                // has no value.
                for (int i = 0; filters != null && i + 1 < filters.Length; i += 2)
                {
                    string name = Convert.ToString(filters[i], CultureInfo.InvariantCulture);
                    PropertyInfo prop;

                    // An unmapped filter name throws instead of being skipped, so a misspelt name
                    // never silently widens the result.
                    if (!m_columnProperties.TryGetValue(name, out prop))
                    {
                        throw new ArgumentException(string.Format("{0} has no column {1}.", m_table, name));
                    }

                    // A value meaning "any" adds neither a condition nor a parameter. UserID 0 and
                    // IsValid -1 are both dropped, while IsValid 0 is kept and ToProperty turns it
                    // into false.
                    if (!IsAny(filters[i + 1], m_columns[prop]))
                    {
                        // Parameter names follow the pair's index (f0, f2, ...), so each name is
                        // unique within the command.
                        string param = "f" + i;
                        where.Append(where.Length == 0 ? " WHERE " : " AND ").Append(prop.PropertyType == typeof(string)
                            ? "lower(" + Quote(m_columns[prop]) + ") = lower(@" + param + ")" : Quote(m_columns[prop]) + " = @" + param);
                        // Text columns are compared through lower() on both sides, so string
                        // filters ignore case. The value is first converted to the property's
                        // type.
                        cmd.Parameters.AddWithValue(param, ToDb(ToProperty(filters[i + 1], prop.PropertyType)));
                    }
                }

                string direction = sortAscending ? " ASC" : " DESC";
                // The key column is always appended in the same direction as a tiebreaker, which
                // keeps pages stable. sortColumn is quoted as given, so it must use the stored
                // spelling that ColumnName returns.
                string order = " ORDER BY " + (sortColumn == null ? "" : Quote(sortColumn) + direction + ", ") + m_keyColumn + direction;
                string paging = "";

                if (pageSize > 0)
                {
                    // Pages start at 1 and any lower number counts as 1. pageSize 20 with pageNum
                    // 3 gives LIMIT 20 OFFSET 40; pageNum 0 gives OFFSET 0.
                    paging = string.Format(" LIMIT {0} OFFSET {1}", pageSize, (Math.Max(pageNum, 1) - 1) * pageSize);
                }

                cmd.CommandText = "SELECT * FROM " + m_table + where + order + paging;
                // Read disposes its reader before returning, which lets the same command and
                // connection run the count next.
                Read(cmd, retVal);

                if (pageSize > 0)
                {
                    // Reuses the WHERE text and its parameters, so the count covers exactly the
                    // filtered rows, and overwrites the page count that Read set. Without paging,
                    // NumItems stays the number of rows read, which is then the total.
                    cmd.CommandText = "SELECT COUNT(*) FROM " + m_table + where;
                    retVal.NumItems = Convert.ToInt32(cmd.ExecuteScalar());
                }
            }

            return retVal;
        }

        /// <summary>The entity of the given key, or null.</summary>
        public object SelectByKey(NpgsqlConnection conn, object id)
        {
            List<object> rows = new List<object>();

            using (NpgsqlCommand cmd = new NpgsqlCommand("SELECT * FROM " + m_table + " WHERE " + m_keyColumn + " = @k", conn))
            {
                // The id is converted to the key's type first, so a caller may pass, e.g., a long
                // or a numeric string for an int key.
                cmd.Parameters.AddWithValue("k", ToDb(ToProperty(id, m_key.PropertyType)));
                Read(cmd, rows);
            }

            // A key matches at most one row; a missing row gives null.
            return rows.FirstOrDefault();
        }

        /// <summary>Fills each child-list property of the entities (CEntityListBase&lt;T&gt; or T[] where T has this key's property) from its table.</summary>
        public void LoadChildren(NpgsqlConnection conn, IEnumerable entities)
        {
            // Runs one query per list property and per entity. Each query filters the child table
            // on the column named like this map's key property, with rows ordered by the child's
            // key.
            foreach (PropertyInfo listProp in ChildLists(conn))
            {
                Type itemType = ListItemType(listProp.PropertyType);
                CDAEntityMap childMap = Get(itemType, conn);

                foreach (object entity in entities)
                {
                    // An array property is read into a List<T> and copied into a T[] afterwards.
                    // Other list types are created through the parameterless constructor that
                    // ChildLists checked for.
                    IList children = (IList)Activator.CreateInstance(listProp.PropertyType.IsArray ? typeof(List<>).MakeGenericType(itemType) : listProp.PropertyType);

                    using (NpgsqlCommand cmd = new NpgsqlCommand(
                        "SELECT * FROM " + childMap.m_table + " WHERE " + Quote(childMap.ColumnName(m_key.Name)) + " = @k ORDER BY " + childMap.m_keyColumn, conn))
                    {
                        cmd.Parameters.AddWithValue("k", ToDb(m_key.GetValue(entity, null)));
                        childMap.Read(cmd, children);
                    }

                    if (listProp.PropertyType.IsArray)
                    {
                        Array items = Array.CreateInstance(itemType, children.Count);
                        children.CopyTo(items, 0);
                        children = items;
                    }

                    // The property is always replaced by a freshly read collection, even an empty
                    // one, so any children set earlier are discarded.
                    listProp.SetValue(entity, children, null);
                }
            }
        }

        /// <summary>Inserts the entity when its key is 0 or null (a text key is given by the caller; columns left null take the table's defaults), else updates it; reads the row back into it. Null when no row was updated.</summary>
        public object Save(NpgsqlConnection conn, object entity, bool deepSave)
        {
            object retVal = entity;
            object key = m_key.GetValue(entity, null);
            // Only a null key or a numeric key of 0 means insert. A non-null text key always leads
            // to an UPDATE, which returns null when no row has that key.
            bool isInsert = key == null || (!(key is string) && Convert.ToInt64(key) == 0);
            List<string> names = new List<string>();

            using (NpgsqlCommand cmd = new NpgsqlCommand())
            {
                cmd.Connection = conn;

                foreach (KeyValuePair<PropertyInfo, string> column in m_columns)
                {
                    object value = column.Key.GetValue(entity, null);

                    // The key column is never written. On insert a null property is left out so
                    // the column takes its table default; on update a null is written as NULL.
                    if (column.Key != m_key && !(isInsert && value == null))
                    {
                        // Names follow the number of columns added so far (c0, c1, ...), so they
                        // stay contiguous and match the "@c" + i placeholders built for INSERT.
                        string param = "c" + names.Count;
                        cmd.Parameters.AddWithValue(param, ToDb(value));
                        names.Add(Quote(column.Value) + (isInsert ? "" : " = @" + param));
                    }
                }

                if (isInsert)
                {
                    // With no columns to write, DEFAULT VALUES still inserts a row, and RETURNING
                    // brings back its generated key and defaults.
                    cmd.CommandText = names.Count == 0
                        ? "INSERT INTO " + m_table + " DEFAULT VALUES RETURNING *"
                        : "INSERT INTO " + m_table + " (" + string.Join(", ", names) + ") VALUES ("
                          + string.Join(", ", names.Select((n, i) => "@c" + i)) + ") RETURNING *";
                }
                else
                {
                    cmd.Parameters.AddWithValue("k", ToDb(m_key.GetValue(entity, null)));
                    // An UPDATE needs at least one assignment, so with no other columns the key is
                    // set to itself; the statement then only checks that the row exists and reads
                    // it back.
                    cmd.CommandText = "UPDATE " + m_table + " SET " + (names.Count == 0 ? m_keyColumn + " = @k" : string.Join(", ", names))
                        + " WHERE " + m_keyColumn + " = @k RETURNING *";
                }

                using (NpgsqlDataReader reader = cmd.ExecuteReader())
                {
                    if (reader.Read())
                    {
                        // RETURNING * writes the stored row back into the same object, so the
                        // caller sees the generated key and defaults on the entity it passed in.
                        Populate(reader, entity);
                    }
                    else
                    {
                        retVal = null;
                    }
                }
            }

            // Children are saved only once the parent's row exists, because each child takes the
            // parent's key, which a new parent gets only here.
            if (retVal != null && deepSave)
            {
                foreach (PropertyInfo childProp in ChildProperties(conn, entity.GetType()))
                {
                    Type itemType = ListItemType(childProp.PropertyType);
                    object value = childProp.GetValue(entity, null);
                    // A single child is wrapped in a one-item array so lists and single children
                    // share the loop below; a null value saves nothing.
                    IEnumerable children = itemType != null ? value as IEnumerable : (value != null ? new[] { value } : null);
                    CDAEntityMap childMap = Get(itemType ?? childProp.PropertyType, conn);
                    // ChildProperties kept only child maps that have a column named like this key
                    // property, so this lookup finds it.
                    PropertyInfo foreignKey = childMap.m_columnProperties[m_key.Name];

                    foreach (object child in children ?? new object[0])
                    {
                        // Every child is pointed at this parent whatever foreign key it held
                        // before. Children missing from the list are not deleted.
                        foreignKey.SetValue(child, ToProperty(m_key.GetValue(entity, null), foreignKey.PropertyType), null);

                        object childKey = childMap.m_key.GetValue(child, null);

                        // Applies only to a single child whose own key is not the foreign key and
                        // is numerically 0; list items and children that already have a key go
                        // straight to Save.
                        if (itemType == null && foreignKey != childMap.m_key && childKey != null && !(childKey is string) && Convert.ToInt64(childKey) == 0)
                        {
                            // A single child is one row per parent: a new one takes the key of the stored row, if any.
                            using (NpgsqlCommand cmd = new NpgsqlCommand("SELECT " + childMap.m_keyColumn + " FROM " + childMap.m_table
                                + " WHERE " + Quote(childMap.m_columns[foreignKey]) + " = @k LIMIT 1", conn))
                            {
                                cmd.Parameters.AddWithValue("k", ToDb(m_key.GetValue(entity, null)));
                                object storedKey = cmd.ExecuteScalar();
                                // ExecuteScalar returns null when no row matches, and ToProperty
                                // turns that into the key type's default, e.g. 0, so the child is
                                // then inserted.
                                childMap.m_key.SetValue(child, ToProperty(storedKey is DBNull ? null : storedKey, childMap.m_key.PropertyType), null);
                            }
                        }

                        // Saved with deepSave true, so the child's own map saves the grandchildren
                        // in the same way.
                        childMap.Save(conn, child, true);
                    }
                }
            }

            return retVal;
        }

        /// <summary>Deletes the entity's row; true when a row was deleted. A row still referenced raises the back end's foreign-key message, which the callers test.</summary>
        public bool Delete(NpgsqlConnection conn, object entity)
        {
            // Only the key identifies the row; the entity's other property values play no part.
            using (NpgsqlCommand cmd = new NpgsqlCommand("DELETE FROM " + m_table + " WHERE " + m_keyColumn + " = @k", conn))
            {
                cmd.Parameters.AddWithValue("k", ToDb(m_key.GetValue(entity, null)));
                try
                {
                    // When no row is affected, e.g. for an already deleted key, the result is
                    // false instead of an error.
                    return cmd.ExecuteNonQuery() > 0;
                }
                catch (PostgresException ex) when (ex.SqlState == "23503")
                {
                    // 23503 is PostgreSQL's foreign_key_violation SQLSTATE. It is rethrown with
                    // the constraint and table names in the wording callers search for, with the
                    // original kept as the inner exception; the filter lets all other errors pass
                    // unchanged.
                    throw new InvalidOperationException(string.Format("The DELETE statement conflicted with the REFERENCE constraint \"{0}\". The conflict occurred in table \"{1}\".", ex.ConstraintName, ex.TableName), ex);
                }
            }
        }

        /// <summary>Forgets the maps read so far (after the database changed).</summary>
        public static void ClearCache()
        {
            lock (m_lock)
            {
                // Drops only the maps, and with them their child-property caches. Settables
                // results stay, since they depend on the types alone. The next Get reads the
                // schema again.
                m_maps.Clear();
            }
        }

        /// <summary>Runs a custom query (parameters @p0, @p1...) and adds one item of the given type per row to the list.</summary>
        public static void Query(string sql, object[] parameters, Type itemType, IList list)
        {
            // Opens and closes its own connection on each call, apart from any connection a caller
            // holds.
            using (NpgsqlConnection conn = Open())
            using (NpgsqlCommand cmd = new NpgsqlCommand(sql, conn))
            {
                AddParameters(cmd, parameters);
                // Items are filled by Populate, so only columns that have a simple property of the
                // same name on itemType are used.
                Read(cmd, itemType, list);
            }
        }

        /// <summary>The first value of a custom query (parameters @p0, @p1...); null for no row or NULL.</summary>
        public static object Scalar(string sql, params object[] parameters)
        {
            using (NpgsqlConnection conn = Open())
            using (NpgsqlCommand cmd = new NpgsqlCommand(sql, conn))
            {
                AddParameters(cmd, parameters);
                object retVal = cmd.ExecuteScalar();
                // ExecuteScalar gives null for no row and DBNull for a NULL value; both come back
                // as null.
                return retVal is DBNull ? null : retVal;
            }
        }

        /// <summary>Runs the command and adds one entity per row to the list.</summary>
        public void Read(NpgsqlCommand cmd, IList list)
        {
            Read(cmd, m_entityType, list);
        }

        /// <summary>Runs the command and adds one item of the given type per row to the list (setting NumItems to the count).</summary>
        private static void Read(NpgsqlCommand cmd, Type itemType, IList list)
        {
            using (NpgsqlDataReader reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    // Each item type needs a public parameterless constructor for
                    // Activator.CreateInstance.
                    object item = Activator.CreateInstance(itemType);
                    Populate(reader, item);
                    list.Add(item);
                }
            }

            WebApplication.IEntityList entityList = list as WebApplication.IEntityList;

            if (entityList != null)
            {
                // NumItems becomes the list's whole count, including any items it held before this
                // call.
                entityList.NumItems = list.Count;
            }
        }

        /// <summary>Sets each simple writable property of the item from the reader's column of the same name (any case).</summary>
        public static void Populate(IDataRecord record, object item)
        {
            // Uses the item's runtime type, so a subclass's extra properties are filled too.
            // Columns without a property are skipped, and properties without a column keep their
            // values.
            Dictionary<string, PropertyInfo> settables = Settables(item.GetType());

            for (int i = 0; i < record.FieldCount; i++)
            {
                PropertyInfo prop;

                if (settables.TryGetValue(record.GetName(i), out prop))
                {
                    prop.SetValue(item, ToProperty(record.GetValue(i), prop.PropertyType), null);
                }
            }
        }

        /// <summary>The simple writable properties of a type by name (any case), base classes' first; a hiding property replaces the hidden one.</summary>
        public static Dictionary<string, PropertyInfo> Settables(Type type)
        {
            Dictionary<string, PropertyInfo> retVal;

            // Shares m_lock with Get. The map constructor calls this while Get holds the lock,
            // which works because C# locks are re-entrant on the same thread.
            lock (m_lock)
            {
                if (!m_settables.TryGetValue(type, out retVal))
                {
                    retVal = new Dictionary<string, PropertyInfo>(StringComparer.OrdinalIgnoreCase);
                    List<Type> chain = new List<Type>();

                    // The chain runs from System.Object down to type, so a property that a
                    // subclass declares again is assigned last and replaces the base one under the
                    // same name.
                    for (Type t = type; t != null; t = t.BaseType)
                    {
                        chain.Insert(0, t);
                    }

                    foreach (PropertyInfo prop in chain.SelectMany(t => t.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)))
                    {
                        // Excludes indexers and complex types such as lists; only types accepted
                        // by IsSimpleType remain.
                        if (prop.CanWrite && IsSimpleType(prop.PropertyType) && prop.GetIndexParameters().Length == 0)
                        {
                            retVal[prop.Name] = prop;
                        }
                    }

                    m_settables[type] = retVal;
                }
            }

            return retVal;
        }

        /// <summary>Adds parameters @p0, @p1... to the command.</summary>
        public static void AddParameters(NpgsqlCommand cmd, object[] parameters)
        {
            for (int i = 0; parameters != null && i < parameters.Length; i++)
            {
                // Parameter i is named "p" + i to match @p0, @p1 ... in the caller's SQL; a
                // six-value primary-key query uses p0 to p5.
                cmd.Parameters.AddWithValue("p" + i, ToDb(parameters[i]));
            }
        }

        /// <summary>A value for a parameter: null as DBNull, enums as numbers.</summary>
        public static object ToDb(object value)
        {
            object retVal = value ?? DBNull.Value;

            if (value is Enum)
            {
                // Enums are sent as their integer value to match integer columns; ToProperty
                // reverses this on read.
                retVal = Convert.ToInt32(value, CultureInfo.InvariantCulture);
            }

            return retVal;
        }

        /// <summary>A database (or caller's) value converted to a property's type; DBNull as null or the type's default.</summary>
        public static object ToProperty(object value, Type type)
        {
            Type underlying = Nullable.GetUnderlyingType(type) ?? type;
            object retVal;

            if (value == null || value is DBNull)
            {
                // Null or DBNull gives the default of a non-nullable value type, e.g. 0 for int
                // and false for bool, and null for nullable and reference types.
                retVal = type.IsValueType && underlying == type ? Activator.CreateInstance(type) : null;
            }
            else if (underlying.IsInstanceOfType(value))
            {
                // A value that already has the right type is used as it is; this way a boxed int
                // also fills an int? property.
                retVal = value;
            }
            else if (underlying.IsEnum)
            {
                // A string is parsed by member name, ignoring case; a number is mapped to the
                // member with that value.
                retVal = value is string ? Enum.Parse(underlying, (string)value, true) : Enum.ToObject(underlying, Convert.ToInt64(value, CultureInfo.InvariantCulture));
            }
            else if (underlying == typeof(Guid))
            {
                retVal = new Guid(value.ToString());
            }
            else
            {
                // Other values go through Convert.ChangeType with the invariant culture, so a long
                // 5 becomes int 5 and 0 becomes false for a bool. An enum is first turned into its
                // number so it can fill a numeric property.
                retVal = Convert.ChangeType(value is Enum ? Convert.ToInt64(value, CultureInfo.InvariantCulture) : value, underlying, CultureInfo.InvariantCulture);
            }

            return retVal;
        }

        /// <summary>True when a filter value means "any": null, "", DBNull, -1, or 0 for a key column (name ending in "ID").</summary>
        private static bool IsAny(object value, string column)
        {
            // Null, DBNull and the empty string always mean any.
            bool retVal = value == null || value is DBNull || (value is string && (string)value == "");

            if (!retVal && (value is Enum || value is int || value is long || value is short || value is decimal))
            {
                decimal number = Convert.ToDecimal(value is Enum ? Convert.ToInt64(value, CultureInfo.InvariantCulture) : value, CultureInfo.InvariantCulture);
                // -1 means any for every numeric column, but 0 only when the column name ends in
                // "ID" in that exact case. UserID 0 is dropped, while DisplayOrder 0 keeps only
                // rows with 0; bools and floating-point values never mean any.
                retVal = number == -1 || (number == 0 && column.EndsWith("ID", StringComparison.Ordinal));
            }

            return retVal;
        }

        /// <summary>
        /// The child lists (as ChildLists) and single child entities (a CE class whose table holds this key's column) of
        /// an entity of the given type, this map's type or a subclass of it.
        /// </summary>
        private List<PropertyInfo> ChildProperties(NpgsqlConnection conn, Type type)
        {
            List<PropertyInfo> retVal;

            lock (m_childProperties)
            {
                if (!m_childProperties.TryGetValue(type, out retVal))
                {
                    // Mapped columns are excluded. A list qualifies when its item type differs
                    // from this map's type and it can be created; a single property qualifies when
                    // it is a CE-named class other than this map's type or a subclass of it, so an
                    // entity is never saved as its own child.
                    retVal = type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                        .Where(p => p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0 && !m_columns.ContainsKey(p))
                        .Where(p => ListItemType(p.PropertyType) != null
                            ? ListItemType(p.PropertyType) != m_entityType && (p.PropertyType.IsArray || p.PropertyType.GetConstructor(Type.EmptyTypes) != null)
                            : p.PropertyType.IsClass && p.PropertyType.Name.StartsWith("CE", StringComparison.Ordinal) && !m_entityType.IsAssignableFrom(p.PropertyType))
                        .Where(p =>
                        {
                            // Each candidate's map is fetched, which reads its schema if it is
                            // new. Only tables that exist, have a key and hold a column named like
                            // this map's key property are kept.
                            CDAEntityMap childMap = Get(ListItemType(p.PropertyType) ?? p.PropertyType, conn);
                            return childMap.Exists && childMap.m_key != null && childMap.ColumnName(m_key.Name) != null;
                        })
                        .ToList();
                    // Cached per runtime type while this map's lock on m_childProperties is held.
                    m_childProperties[type] = retVal;
                }
            }

            return retVal;
        }

        private List<PropertyInfo> ChildLists(NpgsqlConnection conn)
        {
            // Computed on the first call and kept for the map's lifetime. It looks only at this
            // map's entity type, and a found column already implies that the child table exists.
            if (m_childLists == null)
            {
                m_childLists = m_entityType.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                    .Where(p => p.CanWrite && ListItemType(p.PropertyType) != null && ListItemType(p.PropertyType) != m_entityType
                        && (p.PropertyType.IsArray || p.PropertyType.GetConstructor(Type.EmptyTypes) != null))
                    .Where(p => Get(ListItemType(p.PropertyType), conn).ColumnName(m_key.Name) != null)
                    .ToList();
            }

            return m_childLists;
        }

        /// <summary>T of a CEntityListBase&lt;T&gt; type or of an array of entities T[], else null.</summary>
        private static Type ListItemType(Type type)
        {
            // Arrays count only when their elements are classes other than string, so string[] and
            // int[] give null. Otherwise the base types are walked, so CEUserRoles yields
            // CEUserRole through CEntityListBase<CEUserRole>.
            Type retVal = type.IsArray && type.GetElementType().IsClass && type.GetElementType() != typeof(string) ? type.GetElementType() : null;

            for (Type t = type; t != null && retVal == null; t = t.BaseType)
            {
                if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(CEntityListBase<>))
                {
                    retVal = t.GetGenericArguments()[0];
                }
            }

            return retVal;
        }

        private static bool IsSimpleType(Type type)
        {
            Type t = Nullable.GetUnderlyingType(type) ?? type;
            // Nullable forms count as their underlying type; the primitives include bool, int,
            // long and double.
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal) || t == typeof(DateTime) || t == typeof(Guid);
        }

        internal static string Quote(string identifier)
        {
            // Double quotes keep the identifier's case in PostgreSQL, and embedded quotes are
            // doubled, so a"b becomes "a""b".
            return "\"" + identifier.Replace("\"", "\"\"") + "\"";
        }
    }
}
