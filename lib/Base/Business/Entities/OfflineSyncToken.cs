using System;
using System.Runtime.Serialization;
using Base.Business.Entities;

namespace Base.Business.Entities
{
    /// <summary>
    /// A token of an offline synchronisation of a user: how much data is selected and available.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEOfflineSyncToken
    {
        [DataMember]
        public int TokenID { get; set; }

        [DataMember]
        public int UserID { get; set; }

        [DataMember]
        public int NumSelection { get; set; }

        [DataMember]
        public int NumAvailable { get; set; }

        [DataMember]
        public object ExtDetail { get; set; }
    }

    /// <summary>
    /// List of CEOfflineSyncToken.
    /// </summary>
    [Serializable]
    public class CEOfflineSyncTokens : CEntityListBase<CEOfflineSyncToken>
    {
    }

    /// <summary>
    /// Columns of CEOfflineSyncToken, for sorting and filtering.
    /// </summary>
    public enum enColOfflineSyncToken
    {
        TokenID,
        UserID,
        NumSelection,
        NumAvailable
    }
}

namespace Base.Service.Client
{
    /// <summary>
    /// Client of the "OfflineSyncToken" table.
    /// </summary>
    public class CSCOfflineSyncToken : CSCBase<CSCOfflineSyncToken, CEOfflineSyncToken, CEOfflineSyncTokens, enColOfflineSyncToken>
    {
        /// <summary>The token with this key, or null.</summary>
        public CEOfflineSyncToken GetByPrimaryKey(CEAppSettings appSettings, int TokenID, bool DeepLoad = false)
        {
            return GetByPrimaryKeyBase(TokenID, DeepLoad);
        }

        /// <summary>Inserts or updates the token; returns it with its key. A deep save also stores the staged rows of its extended detail.</summary>
        public CEOfflineSyncToken Save(CEAppSettings appSettings, CEOfflineSyncToken item, string comment = "", bool deepSave = false)
        {
            CEOfflineSyncToken retVal = SaveBase(item, deepSave);
            IOfflineSyncDetail detail = item.ExtDetail as IOfflineSyncDetail;
            if (deepSave && retVal != null && detail != null)
            {
                detail.Save(retVal.TokenID);
            }
            return retVal;
        }
    }
}
