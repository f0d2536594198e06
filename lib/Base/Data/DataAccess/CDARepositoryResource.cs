using System;
using Base.Business.Entities;
using Welravia.Library.Utils;

namespace Base.Data.DataAccess
{
    /// <summary>
    /// Data access of repository resources read by the template SQL (csp_RepositoryResource.sql).
    /// </summary>
    public class CDARepositoryResource
    {
        /// <summary>
        /// Sets the resource's properties from the reader's current row, each from the column of its name (any case).
        /// When ignoreMissingColumns is false, a simple writable property without a column is an error.
        /// </summary>
        public void PopulateSingleFromDataReader(CSafeDataReader reader, bool ignoreMissingColumns, CERepositoryResource item)
        {
            if (!ignoreMissingColumns)
            {
                foreach (string name in CDAEntityMap.Settables(item.GetType()).Keys)
                {
                    if (!HasColumn(reader, name))
                    {
                        throw new IndexOutOfRangeException("The reader has no column " + name + ".");
                    }
                }
            }

            CDAEntityMap.Populate(reader.Record, item);
        }

        private static bool HasColumn(CSafeDataReader reader, string name)
        {
            bool retVal = false;

            for (int i = 0; i < reader.Record.FieldCount && !retVal; i++)
            {
                retVal = string.Equals(reader.Record.GetName(i), name, StringComparison.OrdinalIgnoreCase);
            }

            return retVal;
        }
    }
}
