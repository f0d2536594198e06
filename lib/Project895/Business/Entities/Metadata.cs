using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Base.Service.Client;
using Project895.Business.Entities;

namespace Project895.Business.Entities
{
    /// <summary>
    /// Site metadata value (row 1: the site revision).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEMetadata895
    {
        [DataMember]
        public int MetadataID { get; set; }

        [DataMember]
        public string Value { get; set; }
    }

    /// <summary>
    /// CEMetadata895 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEMetadata895_JSON : CEMetadata895
    {
    }

    /// <summary>
    /// List of CEMetadata895.
    /// </summary>
    [Serializable]
    public class CEMetadata895s : CEntityListBase<CEMetadata895>
    {
    }

    /// <summary>
    /// Columns of CEMetadata895, for sorting and filtering.
    /// </summary>
    public enum enColMetadata895
    {
        None,
        MetadataID,
        Value
    }

    /// <summary>
    /// Metadata rows.
    /// </summary>
    public enum enCEMetadata895
    {
        SiteRevision = 1
    }
}

namespace Project895.Service.Client
{
    /// <summary>
    /// Client of the "Metadata895" table.
    /// </summary>
    public class CSCMetadata895 : CSCBase<CSCMetadata895, CEMetadata895, CEMetadata895s, enColMetadata895>
    {
        /// <summary>The row with this key, or null.</summary>
        public CEMetadata895 GetByPrimaryKey(int MetadataID, bool DeepLoad = false)
        {
            return GetByPrimaryKeyBase(MetadataID, DeepLoad);
        }

        /// <summary>Inserts or updates the row; returns it with its key.</summary>
        public CEMetadata895 Save(CEAppSettings appSettings, CEMetadata895 item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }
    }
}
