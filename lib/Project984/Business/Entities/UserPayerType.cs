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
    /// A user's own payer type, or the user's settings of a base (global) payer type.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEUserPayerType984
    {
        [DataMember]
        public int PayerTypeID { get; set; }

        [DataMember]
        public int? BasePayerTypeID { get; set; }

        [DataMember]
        public string BasePayerTypeIDName { get; set; }

        [DataMember]
        public int UserID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public DateTime? DateModified { get; set; }

        [DataMember]
        public CEUserPayerTypeHurdle984[] UserPayerTypeHurdles { get; set; }
    }

    /// <summary>
    /// CEUserPayerType984 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEUserPayerType984_JSON : CEUserPayerType984
    {
    }

    /// <summary>
    /// List of CEUserPayerType984.
    /// </summary>
    [Serializable]
    public class CEUserPayerType984s : CEntityListBase<CEUserPayerType984>
    {
    }

    /// <summary>
    /// Columns of CEUserPayerType984, for sorting and filtering.
    /// </summary>
    public enum enColUserPayerType984
    {
        None,
        PayerTypeID,
        BasePayerTypeID,
        UserID,
        Name,
        DateModified
    }

    /// <summary>
    /// Extra (computed) columns of CEUserPayerType984 lists.
    /// </summary>
    public enum enColUserPayerType984Ext
    {

    }
}

namespace Project984.Service.Client
{
    /// <summary>
    /// Client of the "UserPayerType984" table.
    /// </summary>
    public class CSCUserPayerType984 : CSCBase<CSCUserPayerType984, CEUserPayerType984, CEUserPayerType984s, enColUserPayerType984>
    {
        /// <summary>The row with this key (with its child lists when DeepLoad), or null.</summary>
        public CEUserPayerType984 GetByPrimaryKey(int PayerTypeID, bool DeepLoad = false)
        {
            return GetByPrimaryKeyBase(PayerTypeID, DeepLoad);
        }

        /// <summary>
        /// The payer types of a base payer type (0 or null: any) and user (0: any), with a base payer type or without (-1: any),
        /// with the base payer type names, sorted and paged.
        /// </summary>
        public CEUserPayerType984s GetByForeignKey(int? BasePayerTypeID = null, int UserID = 0, int IsBasePayerType = -1, enColUserPayerType984 SortColumn = enColUserPayerType984.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            CEUserPayerType984s items = QueryBase("SELECT up.*, p.\"Name\" AS \"BasePayerTypeIDName\" FROM \"UserPayerType984\" up"
                + " LEFT JOIN \"PayerType984\" p ON p.\"PayerTypeID\" = up.\"BasePayerTypeID\""
                + " WHERE (@p0 = 0 OR up.\"BasePayerTypeID\" = @p0) AND (@p1 = 0 OR up.\"UserID\" = @p1)"
                + " AND (@p2 = -1 OR (up.\"BasePayerTypeID\" IS NOT NULL) = (@p2 = 1)) ORDER BY up.\"PayerTypeID\"", BasePayerTypeID ?? 0, UserID, IsBasePayerType);
            System.Reflection.PropertyInfo prop = SortColumn == enColUserPayerType984.None ? null : typeof(CEUserPayerType984).GetProperty(SortColumn.ToString());
            CEUserPayerType984s retVal = new CEUserPayerType984s();
            retVal.SetSortedEntityList(o => prop == null ? null : prop.GetValue(o, null), items, SortAscending, PageNum, PageSize, 1, true);
            return retVal;
        }

        /// <summary>Key that changes whenever a payer type of the user changes.</summary>
        public string GetModificationKeyByUser(int UserID)
        {
            return Convert.ToString(ScalarBase("SELECT COUNT(*) || '_' || COALESCE(MAX(\"PayerTypeID\"), 0) || '_' || COALESCE(TO_CHAR(MAX(\"DateModified\"), 'YYYYMMDDHH24MISSUS'), '')"
                + " FROM \"UserPayerType984\" WHERE \"UserID\" = @p0", UserID));
        }

        /// <summary>Inserts or updates the payer type (stamping DateModified); with deepSave its hurdles become the given ones. Returns it.</summary>
        public CEUserPayerType984 Save(CEAppSettings appSettings, CEUserPayerType984 item, string comment = "", bool deepSave = false)
        {
            item.DateModified = DateTime.Now;
            CEUserPayerType984 retVal = SaveBase(item, false);
            if (retVal != null && deepSave && item.UserPayerTypeHurdles != null)
            {
                retVal.UserPayerTypeHurdles = CSCUserPayerTypeHurdle984.Instance().ReplaceByPayerType(retVal.PayerTypeID, item.UserPayerTypeHurdles).ToArray();
            }
            return retVal;
        }

        /// <summary>Deletes the payer type (with its hurdles).</summary>
        public void Delete(CEAppSettings appSettings, CEUserPayerType984 item)
        {
            DeleteBase(item);
        }
    }
}
