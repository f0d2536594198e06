using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Base.Service.Client;
using Project1010.Business.Entities;

namespace Project1010.Business.Entities
{
    /// <summary>
    /// A catalog number staged by an import session (ImportID) of a user, to match reagents in one query.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEImportTempDetail1010
    {
        [DataMember]
        public int ImportTempDetailID { get; set; }

        [DataMember]
        public string ImportID { get; set; }

        [DataMember]
        public int UserID { get; set; }

        [DataMember]
        public string CatalogNo { get; set; }
    }

    /// <summary>
    /// List of CEImportTempDetail1010.
    /// </summary>
    [Serializable]
    public class CEImportTempDetail1010s : CEntityListBase<CEImportTempDetail1010>
    {
    }

    /// <summary>
    /// Columns of CEImportTempDetail1010.
    /// </summary>
    public enum enColImportTempDetail1010
    {
        None,
        ImportTempDetailID,
        ImportID,
        UserID,
        CatalogNo
    }
}

namespace Project1010.Service.Client
{
    /// <summary>
    /// Client of the "ImportTempDetail1010" table.
    /// </summary>
    public class CSCImportTempDetail1010 : CSCBase<CSCImportTempDetail1010, CEImportTempDetail1010, CEImportTempDetail1010s, enColImportTempDetail1010>
    {
        /// <summary>Inserts or updates the staged rows.</summary>
        public void SaveAll(CEAppSettings appSettings, IEnumerable<CEImportTempDetail1010> items, string comment = "")
        {
            foreach (CEImportTempDetail1010 item in items)
            {
                SaveBase(item, false);
            }
        }

        /// <summary>Deletes the staged rows.</summary>
        public void Delete(CEAppSettings appSettings, IEnumerable<CEImportTempDetail1010> items)
        {
            foreach (CEImportTempDetail1010 item in items.ToList())
            {
                DeleteBase(item);
            }
        }
    }
}
