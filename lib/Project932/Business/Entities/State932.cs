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
    /// A US state; IsImportModified and TempID mark a state an import creates.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEState932
    {
        [DataMember]
        public int StateID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public bool IsImportModified { get; set; }

        [DataMember]
        public int TempID { get; set; }
    }

    /// <summary>
    /// List of CEState932.
    /// </summary>
    [Serializable]
    public class CEState932s : CEntityListBase<CEState932>
    {
    }

    /// <summary>
    /// Columns of CEState932, for sorting and filtering.
    /// </summary>
    public enum enColState932
    {
        None,
        StateID,
        Name,
        IsImportModified,
        TempID
    }
}

namespace Project932.Service.Client
{
    /// <summary>
    /// Client of the "State932" table.
    /// </summary>
    public class CSCState932 : CSCBase<CSCState932, CEState932, CEState932s, enColState932>
    {
        /// <summary>Inserts the new states and updates the others; returns them with their keys.</summary>
        public CEState932s SaveImport(CEAppSettings appSettings, CEState932s items, string comment = "")
        {
            CEState932s retVal = new CEState932s();
            retVal.AddRange(items.Select(o => SaveBase(o, false)).Where(o => o != null));
            retVal.NumItems = retVal.Count;
            return retVal;
        }
    }
}
