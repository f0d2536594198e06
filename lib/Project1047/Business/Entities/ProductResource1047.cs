using System;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Base.Service.Client;
using Project1047.Business.Entities;

namespace Project1047.Business.Entities
{
    /// <summary>
    /// A product resource (such as the prescribing information PDF) whose file at URL is copied to the server;
    /// DisplayName and FileSize describe the copy.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEProductResource1047
    {
        [DataMember]
        public int ProductResourceID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string URL { get; set; }

        [DataMember]
        public bool IsEnabled { get; set; }

        [DataMember]
        public string DisplayName { get; set; }

        [DataMember]
        public long? FileSize { get; set; }
    }

    /// <summary>
    /// List of CEProductResource1047.
    /// </summary>
    [Serializable]
    public class CEProductResource1047s : CEntityListBase<CEProductResource1047>
    {
    }

    /// <summary>
    /// Columns of CEProductResource1047.
    /// </summary>
    public enum enColProductResource1047
    {
        None,
        ProductResourceID,
        Name,
        URL,
        IsEnabled,
        DisplayName,
        FileSize
    }
}

namespace Project1047.Service.Client
{
    /// <summary>
    /// Client of the "ProductResource1047" table.
    /// </summary>
    public class CSCProductResource1047 : CSCBase<CSCProductResource1047, CEProductResource1047, CEProductResource1047s, enColProductResource1047>
    {
        /// <summary>The resource with this key, or null.</summary>
        public CEProductResource1047 GetByPrimaryKey(int ProductResourceID, bool DeepLoad = false)
        {
            return GetByPrimaryKeyBase(ProductResourceID, DeepLoad);
        }

        /// <summary>All resources, sorted and paged.</summary>
        public CEProductResource1047s GetByForeignKey(enColProductResource1047 SortColumn = enColProductResource1047.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum);
        }

        /// <summary>Inserts or updates the resource; returns it with its key.</summary>
        public CEProductResource1047 Save(CEAppSettings appSettings, CEProductResource1047 item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }
    }
}
