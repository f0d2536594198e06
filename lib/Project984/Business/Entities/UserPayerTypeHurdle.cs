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
    /// A hurdle of a user's payer type.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEUserPayerTypeHurdle984
    {
        [DataMember]
        public int UserPayerTypeHurdleID { get; set; }

        [DataMember]
        public int PayerTypeID { get; set; }

        [DataMember]
        public int HurdleID { get; set; }

        [DataMember]
        public string HurdleIDName { get; set; }
    }

    /// <summary>
    /// List of CEUserPayerTypeHurdle984.
    /// </summary>
    [Serializable]
    public class CEUserPayerTypeHurdle984s : CEntityListBase<CEUserPayerTypeHurdle984>
    {
    }

    /// <summary>
    /// Columns of CEUserPayerTypeHurdle984, for sorting and filtering.
    /// </summary>
    public enum enColUserPayerTypeHurdle984
    {
        None,
        UserPayerTypeHurdleID,
        PayerTypeID,
        HurdleID
    }
}

namespace Project984.Service.Client
{
    /// <summary>
    /// Client of the "UserPayerTypeHurdle984" table.
    /// </summary>
    public class CSCUserPayerTypeHurdle984 : CSCBase<CSCUserPayerTypeHurdle984, CEUserPayerTypeHurdle984, CEUserPayerTypeHurdle984s, enColUserPayerTypeHurdle984>
    {
        /// <summary>
        /// The hurdles of a user payer type, hurdle and user (0: any), of payer types with a base payer type or without (-1: any),
        /// with the hurdle names, sorted and paged.
        /// </summary>
        public CEUserPayerTypeHurdle984s GetByForeignKey(int PayerTypeID = 0, int HurdleID = 0, int UserID = 0, int IsBasePayerType = -1, enColUserPayerTypeHurdle984 SortColumn = enColUserPayerTypeHurdle984.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            CEUserPayerTypeHurdle984s items = QueryBase("SELECT uh.*, h.\"Name\" AS \"HurdleIDName\" FROM \"UserPayerTypeHurdle984\" uh"
                + " JOIN \"UserPayerType984\" up ON up.\"PayerTypeID\" = uh.\"PayerTypeID\" LEFT JOIN \"Hurdle984\" h ON h.\"HurdleID\" = uh.\"HurdleID\""
                + " WHERE (@p0 = 0 OR uh.\"PayerTypeID\" = @p0) AND (@p1 = 0 OR uh.\"HurdleID\" = @p1) AND (@p2 = 0 OR up.\"UserID\" = @p2)"
                + " AND (@p3 = -1 OR (up.\"BasePayerTypeID\" IS NOT NULL) = (@p3 = 1)) ORDER BY uh.\"UserPayerTypeHurdleID\"", PayerTypeID, HurdleID, UserID, IsBasePayerType);
            System.Reflection.PropertyInfo prop = SortColumn == enColUserPayerTypeHurdle984.None ? null : typeof(CEUserPayerTypeHurdle984).GetProperty(SortColumn.ToString());
            CEUserPayerTypeHurdle984s retVal = new CEUserPayerTypeHurdle984s();
            retVal.SetSortedEntityList(o => prop == null ? null : prop.GetValue(o, null), items, SortAscending, PageNum, PageSize, 1, true);
            return retVal;
        }

        /// <summary>Makes the items the hurdles of the user payer type (replacing its stored ones); returns them saved.</summary>
        internal CEUserPayerTypeHurdle984s ReplaceByPayerType(int PayerTypeID, IEnumerable<CEUserPayerTypeHurdle984> items)
        {
            ScalarBase("DELETE FROM \"UserPayerTypeHurdle984\" WHERE \"PayerTypeID\" = @p0", PayerTypeID);
            CEUserPayerTypeHurdle984s retVal = new CEUserPayerTypeHurdle984s();
            foreach (CEUserPayerTypeHurdle984 item in items)
            {
                item.UserPayerTypeHurdleID = 0;
                item.PayerTypeID = PayerTypeID;
                retVal.Add(SaveBase(item, false));
            }
            return retVal;
        }
    }
}
