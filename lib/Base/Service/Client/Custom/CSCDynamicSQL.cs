using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using Base.Data.DataAccess;
using Npgsql;
using NpgsqlTypes;
using Welravia.Library.Utils;
using Welravia.Web.Utils;

namespace Base.Service.Client.Custom
{
    /// <summary>
    /// Runs the SQL of the template files (SQL_Template/*.sql) on PostgreSQL.
    /// </summary>
    public class CSCDynamicSQL
    {
        private static readonly CSCDynamicSQL m_instance = new CSCDynamicSQL();

        /// <summary>The single instance.</summary>
        public static CSCDynamicSQL Instance()
        {
            return m_instance;
        }

        /// <summary>
        /// Runs the SQL with the parameters @ParamSearch, @ParamFilterID, @ParamSortColumn, @ParamSortAscending,
        /// @ParamPageSize, @ParamPageNum and @Auth_User_ID (the signed-in user), hands the reader positioned on its
        /// first result (the rows) to fnPopulate, and sets numRows to the first value of the next result (the total
        /// before paging), else to the rows read. The T-SQL pieces the code builds ([name], LIKE '%' + x + '%') are
        /// turned into PostgreSQL first.
        /// </summary>
        public T ExecuteParamSQL<T>(string sql, string search, string filterID, int sortColumn, bool sortAscending, int pageSize, int pageNum, out int numRows, Func<CSafeDataReader, T> fnPopulate)
        {
            T retVal;
            using (NpgsqlConnection conn = CDAEntityMap.Open())
            using (NpgsqlCommand cmd = new NpgsqlCommand(ToPostgreSQL(sql), conn))
            {
                cmd.Parameters.AddWithValue("ParamSearch", NpgsqlDbType.Text, (object)search ?? DBNull.Value);
                cmd.Parameters.AddWithValue("ParamFilterID", NpgsqlDbType.Text, (object)filterID ?? DBNull.Value);
                cmd.Parameters.AddWithValue("ParamSortColumn", NpgsqlDbType.Integer, sortColumn);
                cmd.Parameters.AddWithValue("ParamSortAscending", NpgsqlDbType.Boolean, sortAscending);
                cmd.Parameters.AddWithValue("ParamPageSize", NpgsqlDbType.Integer, pageSize);
                cmd.Parameters.AddWithValue("ParamPageNum", NpgsqlDbType.Integer, pageNum);
                cmd.Parameters.AddWithValue("Auth_User_ID", NpgsqlDbType.Integer, CUtils.GetUser().AuthUserID);

                using (CSafeDataReader reader = new CSafeDataReader(cmd.ExecuteReader()))
                {
                    retVal = fnPopulate(reader);
                    numRows = reader.RowsRead;

                    if (reader.NextResult() && reader.Read())
                    {
                        numRows = Convert.ToInt32(reader.Record.GetValue(0));
                    }
                }
            }

            return retVal;
        }

        /// <summary>[name] as "name" (dropping [dbo].), '%' + x + '%' as '%' || x || '%', and LIKE as ILIKE, outside string literals and comments.</summary>
        private static string ToPostgreSQL(string sql)
        {
            StringBuilder retVal = new StringBuilder();

            foreach (Match part in Regex.Matches(sql, @"--[^\n]*|('[^']*')+|'[^']*$|[^'-]+|-"))
            {
                string text = part.Value;

                if (text[0] != '\'' && !text.StartsWith("--"))
                {
                    text = Regex.Replace(text, @"\[dbo\]\.", "", RegexOptions.IgnoreCase);
                    text = Regex.Replace(text, @"\[([^\]]*)\]", "\"$1\"");
                    text = Regex.Replace(text, @"\bLIKE\b", "ILIKE", RegexOptions.IgnoreCase);
                    text = Regex.Replace(text, @"^\s*\+|\+\s*$", "||");
                }

                retVal.Append(text);
            }

            return retVal.ToString();
        }
    }
}
