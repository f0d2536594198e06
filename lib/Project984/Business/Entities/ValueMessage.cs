using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Base.Service.Client;
using Project984.Business.Entities;

namespace Project984.Business.Entities
{
    /// <summary>
    /// A value message: an external subsection marked as one, with how it is shown and exported.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEValueMessage984
    {
        [DataMember]
        public int ValueMessageID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string DisplayNameHTML { get; set; }

        [DataMember]
        public string DisplayOptionJSON { get; set; }

        [DataMember]
        public string ExportOptionJSON { get; set; }

        [DataMember]
        public bool IsGenerated { get; set; }

        /// <summary>A new value message is generated from its subsection's content.</summary>
        public CEValueMessage984()
        {
            IsGenerated = true;
        }
    }

    /// <summary>
    /// List of CEValueMessage984.
    /// </summary>
    [Serializable]
    public class CEValueMessage984s : CEntityListBase<CEValueMessage984>
    {
    }

    /// <summary>
    /// Columns of CEValueMessage984, for sorting and filtering.
    /// </summary>
    public enum enColValueMessage984
    {
        None,
        ValueMessageID,
        Name,
        DisplayNameHTML,
        DisplayOptionJSON,
        ExportOptionJSON,
        IsGenerated
    }
}

namespace Project984.Service.Client
{
    /// <summary>
    /// Client of the "ValueMessage984" table.
    /// </summary>
    public class CSCValueMessage984 : CSCBase<CSCValueMessage984, CEValueMessage984, CEValueMessage984s, enColValueMessage984>
    {
        /// <summary>The value messages of a key (0: any), generated or not (-1: any), with an export option or not (-1: any), sorted and paged.</summary>
        public CEValueMessage984s GetByForeignKey(int ValueMessageID = 0, int IsGenerated = -1, int HasExportOption = -1, enColValueMessage984 SortColumn = enColValueMessage984.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            IEnumerable<CEValueMessage984> items = GetByForeignKeyBase(SortColumn, SortAscending, 0, 0, "ValueMessageID", ValueMessageID, "IsGenerated", IsGenerated < 0 ? null : (object)(IsGenerated == 1))
                .Where(o => HasExportOption < 0 || string.IsNullOrEmpty(o.ExportOptionJSON) != (HasExportOption == 1));
            return PageBase(items, PageSize, PageNum);
        }

        /// <summary>Inserts or updates the row of this ValueMessageID (a key the caller gives); returns it.</summary>
        public CEValueMessage984 Save(CEAppSettings appSettings, CEValueMessage984 item, string comment = "", bool deepSave = false)
        {
            ScalarBase("INSERT INTO \"ValueMessage984\" (\"ValueMessageID\") VALUES (@p0) ON CONFLICT DO NOTHING", item.ValueMessageID);
            return SaveBase(item, deepSave);
        }

        /// <summary>Deletes the value messages (with their hurdle links).</summary>
        public void Delete(CEAppSettings appSettings, CEValueMessage984s items)
        {
            foreach (CEValueMessage984 item in items)
            {
                DeleteBase(item);
            }
        }
    }
}
