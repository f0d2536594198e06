using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Base.Service.Client;
using Project1010.Business.Entities;
using Project1010.Business.Service;

namespace Project1010.Business.Entities
{
    /// <summary>
    /// A type of institution users pick at registration; IsInput marks the "other" choice that asks for a text.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEInstitutionType1010
    {
        [DataMember]
        public int InstitutionTypeID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public bool IsInput { get; set; }

        [DataMember]
        public int DisplayOrder { get; set; }
    }

    /// <summary>
    /// CEInstitutionType1010 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEInstitutionType1010_JSON : CEInstitutionType1010
    {
    }

    /// <summary>
    /// List of CEInstitutionType1010.
    /// </summary>
    [Serializable]
    public class CEInstitutionType1010s : CEntityListBase<CEInstitutionType1010>
    {
    }

    /// <summary>
    /// Columns of CEInstitutionType1010 (DisplayOrder carries the number callers cast).
    /// </summary>
    public enum enColInstitutionType1010
    {
        None,
        InstitutionTypeID,
        Name,
        IsInput,
        DisplayOrder = -2039282492
    }
}

namespace Project1010.Service.Client
{
    /// <summary>
    /// Client of the "InstitutionType1010" table.
    /// </summary>
    public class CSCInstitutionType1010 : CSCBase<CSCInstitutionType1010, CEInstitutionType1010, CEInstitutionType1010s, enColInstitutionType1010>
    {
        /// <summary>The institution type with this key, or null.</summary>
        public CEInstitutionType1010 GetByPrimaryKey(int InstitutionTypeID, bool DeepLoad = false)
        {
            return GetByPrimaryKeyBase(InstitutionTypeID, DeepLoad);
        }

        /// <summary>All institution types, sorted and paged.</summary>
        public CEInstitutionType1010s GetByForeignKey(enColInstitutionType1010 SortColumn = enColInstitutionType1010.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum);
        }

        /// <summary>Inserts or updates the institution type and drops the cached list; returns it with its key.</summary>
        public CEInstitutionType1010 Save(CEAppSettings appSettings, CEInstitutionType1010 item, string comment = "", bool deepSave = false)
        {
            CEInstitutionType1010 retVal = SaveBase(item, deepSave);
            CSProject1010.ClearCache(appSettings, typeof(CEInstitutionType1010s));
            return retVal;
        }

        /// <summary>Deletes the institution types; InvalidOperationException when a user detail still names one.</summary>
        public void Delete(CEAppSettings appSettings, IEnumerable<CEInstitutionType1010> items)
        {
            foreach (CEInstitutionType1010 item in items.ToList())
            {
                if (Convert.ToInt32(ScalarBase("SELECT COUNT(*) FROM \"UserDetail1010\" WHERE \"InstitutionTypeID\" = @p0", item.InstitutionTypeID)) > 0)
                {
                    throw new InvalidOperationException(string.Format("The institution type \"{0}\" is in use by one or more users and cannot be deleted.", item.Name));
                }
                DeleteBase(item);
            }
            CSProject1010.ClearCache(appSettings, typeof(CEInstitutionType1010s));
        }
    }
}
