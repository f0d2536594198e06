using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Project947.Business.Entities;
using Base.Service.Client;

namespace Project947.Business.Entities
{
    /// <summary>
    /// MarketAccessTool947
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEMarketAccessTool947
    {
        [DataMember]
        public int MarketAccessToolID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public int TypeID { get; set; }

        [DataMember]
        public string AttachmentFilePath { get; set; }

        [DataMember]
        public string ThumbnailFilePath { get; set; }

        [DataMember]
        public CEMarketAccessToolCountry947[] MarketAccessToolCountries { get; set; }
    }

    /// <summary>
    /// List of CEMarketAccessTool947.
    /// </summary>
    [Serializable]
    public class CEMarketAccessTool947s : CEntityListBase<CEMarketAccessTool947>
    {
    }

    /// <summary>
    /// Columns of CEMarketAccessTool947, for sorting and filtering.
    /// </summary>
    public enum enColMarketAccessTool947
    {
        None,
        MarketAccessToolID,
        Name,
        TypeID,
        AttachmentFilePath,
        ThumbnailFilePath
    }

    /// <summary>
    /// Extra (computed) columns of CEMarketAccessTool947 lists.
    /// </summary>
    public enum enColMarketAccessTool947Ext
    {

    }
}

namespace Project947.Service.Client
{
    /// <summary>
    /// Client of the "MarketAccessTool947" table.
    /// </summary>
    public class CSCMarketAccessTool947 : CSCBase<CSCMarketAccessTool947, CEMarketAccessTool947, CEMarketAccessTool947s, enColMarketAccessTool947>
    {
        /// <summary>The tool with this key, or null; with its countries when DeepLoad.</summary>
        public CEMarketAccessTool947 GetByPrimaryKey(int MarketAccessToolID, bool DeepLoad = false)
        {
            CEMarketAccessTool947 retVal = GetByPrimaryKeyBase(MarketAccessToolID, false);
            if (retVal != null && DeepLoad)
            {
                retVal.MarketAccessToolCountries = CSCMarketAccessToolCountry947.Instance().GetByForeignKey(MarketAccessToolID).ToArray();
            }
            return retVal;
        }
        /// <summary>Inserts or updates the item; when it carries its countries, they replace the stored ones. Returns it with its key.</summary>
        public CEMarketAccessTool947 Save(CEAppSettings appSettings, CEMarketAccessTool947 item, string comment = "", bool deepSave = false)
        {
            if (item.MarketAccessToolID != 0 && item.MarketAccessToolCountries != null)
            {
                ScalarBase("DELETE FROM \"MarketAccessToolCountry947\" WHERE \"MarketAccessToolID\" = @p0", item.MarketAccessToolID);
                Array.ForEach(item.MarketAccessToolCountries, o => o.MarketAccessToolCountryID = 0);
            }
            return SaveBase(item, deepSave || item.MarketAccessToolCountries != null);
        }
        /// <summary>The rows that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEMarketAccessTool947s GetByForeignKey(int TypeID = 0, enColMarketAccessTool947 SortColumn = enColMarketAccessTool947.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "TypeID", TypeID);
        }
    }
}
