/*
 * Links payer types to hurdles. GetByForeignKey reads the link rows with their hurdle names, where
 * a zero filter argument means any value, then sorts the rows in memory by a property picked from
 * the column enum and pages them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Base.Service.Client;
using Project984.Business.Entities;

namespace Project984.Business.Entities
{
    /// <summary>
    /// A hurdle of a payer type.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEPayerTypeHurdle984
    {
        [DataMember]
        public int PayerTypeHurdleID { get; set; }

        [DataMember]
        public int PayerTypeID { get; set; }

        [DataMember]
        public int HurdleID { get; set; }

        /// <summary>
        /// This is not a column of PayerTypeHurdle984. The query's LEFT JOIN fills it, so it is
        /// null when no Hurdle984 row matches.
        /// </summary>
        [DataMember]
        public string HurdleIDName { get; set; }
    }

    /// <summary>
    /// List of CEPayerTypeHurdle984.
    /// </summary>
    [Serializable]
    public class CEPayerTypeHurdle984s : CEntityListBase<CEPayerTypeHurdle984>
    {
    }

    /// <summary>
    /// Columns of CEPayerTypeHurdle984, for sorting and filtering.
    /// </summary>
    public enum enColPayerTypeHurdle984
    {
        /// <summary>
        /// Each name other than None must match a CEPayerTypeHurdle984 property, because
        /// GetByForeignKey looks the property up by the enum's name.
        /// </summary>
        None,
        PayerTypeHurdleID,
        PayerTypeID,
        HurdleID
    }
}

namespace Project984.Service.Client
{
    /// <summary>
    /// Client of the "PayerTypeHurdle984" table.
    /// </summary>
    public class CSCPayerTypeHurdle984 : CSCBase<CSCPayerTypeHurdle984, CEPayerTypeHurdle984, CEPayerTypeHurdle984s, enColPayerTypeHurdle984>
    {
        /// <summary>The hurdles of a payer type and hurdle (0: any), with the hurdle names, sorted and paged.</summary>
        public CEPayerTypeHurdle984s GetByForeignKey(int PayerTypeID = 0, int HurdleID = 0, enColPayerTypeHurdle984 SortColumn = enColPayerTypeHurdle984.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            // With "@p0 = 0 OR" a zero argument turns that filter off. For example, PayerTypeID 3
            // with HurdleID 0 returns every hurdle of payer type 3.
            CEPayerTypeHurdle984s items = QueryBase("SELECT ph.*, h.\"Name\" AS \"HurdleIDName\" FROM \"PayerTypeHurdle984\" ph"
                + " LEFT JOIN \"Hurdle984\" h ON h.\"HurdleID\" = ph.\"HurdleID\""
                + " WHERE (@p0 = 0 OR ph.\"PayerTypeID\" = @p0) AND (@p1 = 0 OR ph.\"HurdleID\" = @p1) ORDER BY ph.\"PayerTypeHurdleID\"", PayerTypeID, HurdleID);
            System.Reflection.PropertyInfo prop = SortColumn == enColPayerTypeHurdle984.None ? null : typeof(CEPayerTypeHurdle984).GetProperty(SortColumn.ToString());
            CEPayerTypeHurdle984s retVal = new CEPayerTypeHurdle984s();
            // SetSortedEntityList takes PageNum before PageSize, the reverse of this method's
            // parameters. When there is no sort column, every sort key is null.
            retVal.SetSortedEntityList(o => prop == null ? null : prop.GetValue(o, null), items, SortAscending, PageNum, PageSize, 1, true);
            return retVal;
        }
    }
}
