using System;
using System.Data;

namespace Welravia.Library.Utils
{
    /// <summary>
    /// A data reader that hands out NULL as null and counts the rows it has read.
    /// </summary>
    public class CSafeDataReader : IDisposable
    {
        private readonly IDataReader m_reader;

        /// <summary>Wraps a reader.</summary>
        public CSafeDataReader(IDataReader reader)
        {
            m_reader = reader;
        }

        /// <summary>Rows changed by the statements (-1 when they only read).</summary>
        public int RecordsAffected
        {
            get { return m_reader.RecordsAffected; }
        }

        /// <summary>Rows read so far from the current result.</summary>
        internal int RowsRead { get; private set; }

        /// <summary>The current row.</summary>
        internal IDataRecord Record
        {
            get { return m_reader; }
        }

        /// <summary>The value of a column of the current row (any case); null for NULL.</summary>
        public object this[string name]
        {
            get
            {
                object retVal = m_reader[name];
                return retVal is DBNull ? null : retVal;
            }
        }

        /// <summary>Moves to the next row.</summary>
        public bool Read()
        {
            bool retVal = m_reader.Read();

            if (retVal)
            {
                RowsRead++;
            }

            return retVal;
        }

        /// <summary>Moves to the next result.</summary>
        internal bool NextResult()
        {
            RowsRead = 0;
            return m_reader.NextResult();
        }

        /// <summary>Closes the reader.</summary>
        public void Dispose()
        {
            m_reader.Dispose();
        }
    }
}
