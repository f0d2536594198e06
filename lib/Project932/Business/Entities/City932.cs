using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Base.Service.Client;
using Project932.Business.Entities;

namespace Project932.Business.Entities
{
    /// <summary>
    /// A city; IsImportModified and TempID mark a city an import creates.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CECity932
    {
        [DataMember]
        public int CityID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public bool IsImportModified { get; set; }

        [DataMember]
        public int TempID { get; set; }
    }

    /// <summary>
    /// List of CECity932.
    /// </summary>
    [Serializable]
    public class CECity932s : CEntityListBase<CECity932>
    {
    }

    /// <summary>
    /// Columns of CECity932, for sorting and filtering.
    /// </summary>
    public enum enColCity932
    {
        None,
        CityID,
        Name,
        IsImportModified,
        TempID
    }
}

namespace Project932.Service.Client
{
    /// <summary>
    /// Client of the "City932" table.
    /// </summary>
    public class CSCCity932 : CSCBase<CSCCity932, CECity932, CECity932s, enColCity932>
    {
        /// <summary>Inserts the new cities and updates the others; returns them with their keys.</summary>
        public CECity932s SaveImport(CEAppSettings appSettings, CECity932s items, string comment = "")
        {
            CECity932s retVal = new CECity932s();
            retVal.AddRange(items.Select(o => SaveBase(o, false)).Where(o => o != null));
            retVal.NumItems = retVal.Count;
            return retVal;
        }
    }
}
