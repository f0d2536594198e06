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
    /// A hospital type (ownership); IsImportModified and TempID mark a type an import creates.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEHospitalType932
    {
        [DataMember]
        public int HospitalTypeID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public bool IsImportModified { get; set; }

        [DataMember]
        public int TempID { get; set; }
    }

    /// <summary>
    /// List of CEHospitalType932.
    /// </summary>
    [Serializable]
    public class CEHospitalType932s : CEntityListBase<CEHospitalType932>
    {
    }

    /// <summary>
    /// Columns of CEHospitalType932, for sorting and filtering.
    /// </summary>
    public enum enColHospitalType932
    {
        None,
        HospitalTypeID,
        Name,
        IsImportModified,
        TempID
    }
}

namespace Project932.Service.Client
{
    /// <summary>
    /// Client of the "HospitalType932" table.
    /// </summary>
    public class CSCHospitalType932 : CSCBase<CSCHospitalType932, CEHospitalType932, CEHospitalType932s, enColHospitalType932>
    {
        /// <summary>Inserts the new hospital types and updates the others; returns them with their keys.</summary>
        public CEHospitalType932s SaveImport(CEAppSettings appSettings, CEHospitalType932s items, string comment = "")
        {
            CEHospitalType932s retVal = new CEHospitalType932s();
            retVal.AddRange(items.Select(o => SaveBase(o, false)).Where(o => o != null));
            retVal.NumItems = retVal.Count;
            return retVal;
        }
    }
}
