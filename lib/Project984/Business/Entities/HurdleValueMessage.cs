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
    /// A value message answering a hurdle.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEHurdleValueMessage984
    {
        [DataMember]
        public int HurdleValueMessageID { get; set; }

        [DataMember]
        public int HurdleID { get; set; }

        [DataMember]
        public int ValueMessageID { get; set; }

        [DataMember]
        public string ValueMessageIDName { get; set; }
    }

    /// <summary>
    /// List of CEHurdleValueMessage984.
    /// </summary>
    [Serializable]
    public class CEHurdleValueMessage984s : CEntityListBase<CEHurdleValueMessage984>
    {
    }

    /// <summary>
    /// Columns of CEHurdleValueMessage984, for sorting and filtering.
    /// </summary>
    public enum enColHurdleValueMessage984
    {
        None,
        HurdleValueMessageID,
        HurdleID,
        ValueMessageID
    }
}

namespace Project984.Service.Client
{
    /// <summary>
    /// Client of the "HurdleValueMessage984" table.
    /// </summary>
    public class CSCHurdleValueMessage984 : CSCBase<CSCHurdleValueMessage984, CEHurdleValueMessage984, CEHurdleValueMessage984s, enColHurdleValueMessage984>
    {
        /// <summary>The links of a hurdle, value message and payer type's hurdles (0: any), with the value message names, sorted and paged.</summary>
        public CEHurdleValueMessage984s GetByForeignKey(int HurdleID = 0, int ValueMessageID = 0, int PayerTypeID = 0, enColHurdleValueMessage984 SortColumn = enColHurdleValueMessage984.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            CEHurdleValueMessage984s items = QueryBase("SELECT hv.*, v.\"Name\" AS \"ValueMessageIDName\" FROM \"HurdleValueMessage984\" hv"
                + " LEFT JOIN \"ValueMessage984\" v ON v.\"ValueMessageID\" = hv.\"ValueMessageID\""
                + " WHERE (@p0 = 0 OR hv.\"HurdleID\" = @p0) AND (@p1 = 0 OR hv.\"ValueMessageID\" = @p1)"
                + " AND (@p2 = 0 OR hv.\"HurdleID\" IN (SELECT \"HurdleID\" FROM \"PayerTypeHurdle984\" WHERE \"PayerTypeID\" = @p2))"
                + " ORDER BY hv.\"HurdleValueMessageID\"", HurdleID, ValueMessageID, PayerTypeID);
            System.Reflection.PropertyInfo prop = SortColumn == enColHurdleValueMessage984.None ? null : typeof(CEHurdleValueMessage984).GetProperty(SortColumn.ToString());
            CEHurdleValueMessage984s retVal = new CEHurdleValueMessage984s();
            retVal.SetSortedEntityList(o => prop == null ? null : prop.GetValue(o, null), items, SortAscending, PageNum, PageSize, 1, true);
            return retVal;
        }

        /// <summary>Makes the items the value messages of the hurdle (replacing its stored ones); returns them saved.</summary>
        internal CEHurdleValueMessage984s ReplaceByHurdle(int HurdleID, IEnumerable<CEHurdleValueMessage984> items)
        {
            ScalarBase("DELETE FROM \"HurdleValueMessage984\" WHERE \"HurdleID\" = @p0", HurdleID);
            CEHurdleValueMessage984s retVal = new CEHurdleValueMessage984s();
            foreach (CEHurdleValueMessage984 item in items)
            {
                item.HurdleValueMessageID = 0;
                item.HurdleID = HurdleID;
                retVal.Add(SaveBase(item, false));
            }
            return retVal;
        }
    }
}
