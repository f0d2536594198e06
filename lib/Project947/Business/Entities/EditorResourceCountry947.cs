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
    /// EditorResourceCountry947
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEEditorResourceCountry947
    {
        [DataMember]
        public int EditorResourceCountryID { get; set; }

        [DataMember]
        public int ResourceID { get; set; }

        [DataMember]
        public int CountryID { get; set; }
    }

    /// <summary>
    /// List of CEEditorResourceCountry947.
    /// </summary>
    [Serializable]
    public class CEEditorResourceCountry947s : CEntityListBase<CEEditorResourceCountry947>
    {
    }

    /// <summary>
    /// Columns of CEEditorResourceCountry947, for sorting and filtering.
    /// </summary>
    public enum enColEditorResourceCountry947
    {
        None,
        EditorResourceCountryID,
        ResourceID,
        CountryID
    }
}

namespace Project947.Service.Client
{
    /// <summary>
    /// Client of the "EditorResourceCountry947" table.
    /// </summary>
    public class CSCEditorResourceCountry947 : CSCBase<CSCEditorResourceCountry947, CEEditorResourceCountry947, CEEditorResourceCountry947s, enColEditorResourceCountry947>
    {
        /// <summary>The rows that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEEditorResourceCountry947s GetByForeignKey(int ResourceID = 0, int CountryID = 0, enColEditorResourceCountry947 SortColumn = enColEditorResourceCountry947.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "ResourceID", ResourceID, "CountryID", CountryID);
        }
    }
}
