using System;
using System.Runtime.Serialization;
using System.Linq;
using Base.Business.Entities;

namespace Base.Business.Entities
{
    /// <summary>
    /// Token (placeholder) of external content.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEExternalToken
    {
        [DataMember]
        public int TokenID { get; set; }

        [DataMember]
        public int TokenTypeID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string ContentJSON { get; set; }

        [DataMember]
        public string ContentText { get; set; }
    }

    /// <summary>
    /// CEExternalToken as the front end posts and reads it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEExternalToken_JSON : CEExternalToken
    {
    }

    /// <summary>
    /// List of CEExternalToken.
    /// </summary>
    [Serializable]
    public class CEExternalTokens : CEntityListBase<CEExternalToken>
    {
    }

    /// <summary>
    /// Columns of CEExternalToken.
    /// </summary>
    public enum enColExternalToken
    {
        None,
        TokenID,
        TokenTypeID,
        Name,
        ContentJSON,
        ContentText
    }
}

namespace Base.Service.Client
{
    /// <summary>
    /// Client of the "ExternalToken" table.
    /// </summary>
    public class CSCExternalToken : CSCBase<CSCExternalToken, CEExternalToken, CEExternalTokens, enColExternalToken>
    {
        /// <summary>The row with this key, or null.</summary>
        public CEExternalToken GetByPrimaryKey(int TokenID, bool DeepLoad = false)
        {
            return GetByPrimaryKeyBase(TokenID, DeepLoad);
        }

        /// <summary>The tokens of the type (0: any) with this name (null: any) whose name or text holds SearchCriteria, sorted and paged.</summary>
        public CEExternalTokens GetByForeignKey(int TokenTypeID = 0, string Name = null, string SearchCriteria = null, enColExternalToken SortColumn = enColExternalToken.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            string search = SearchCriteria == null ? null : SearchCriteria.Replace("[[]", "[");
            CEExternalTokens all = GetByForeignKeyBase(SortColumn, SortAscending, 0, 0, "TokenTypeID", TokenTypeID, "Name", Name);
            return PageBase(all.Where(o => string.IsNullOrEmpty(search) || Contains(o.Name, search) || Contains(o.ContentText, search)), PageSize, PageNum);
        }

        /// <summary>Inserts or updates the item; returns it with its key.</summary>
        public CEExternalToken Save(CEAppSettings appSettings, CEExternalToken item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }

        /// <summary>Deletes the item.</summary>
        public bool Delete(CEAppSettings appSettings, CEExternalToken item)
        {
            return DeleteBase(item);
        }
    }
}
