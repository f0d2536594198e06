using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;

namespace Base.Business.Entities
{
    /// <summary>
    /// A value message, with the user's export items.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEValueMessage
    {
        [DataMember]
        public int ValueMessageID { get; set; }

        [DataMember]
        public int EditorCriteriaID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public CEUserContentExports UserContentExports { get; set; }
    }

    /// <summary>
    /// List of CEValueMessage.
    /// </summary>
    [Serializable]
    public class CEValueMessages : CEntityListBase<CEValueMessage>
    {
    }

    /// <summary>
    /// Columns of CEValueMessage, for sorting and filtering.
    /// </summary>
    public enum enColValueMessage
    {
        /// <summary>
        /// As the first member this is value 0, and it is the default sort of GetByForeignKey.
        /// </summary>
        CaseInsensitiveNameASC,
        ValueMessageID,
        EditorCriteriaID,
        Name
    }
}

namespace Base.Service.Client
{
    /// <summary>
    /// Client of the "ValueMessage" table.
    /// </summary>
    public class CSCValueMessage : CSCBase<CSCValueMessage, CEValueMessage, CEValueMessages, enColValueMessage>
    {
        /// <summary>The rows that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEValueMessages GetByForeignKey(int FilterEditorCriteriaID = 0, int FilterPermissionEditorGroupID = 0, int FilterAllCriteriaEditorGroupID = 0, enColValueMessage SortColumn = enColValueMessage.CaseInsensitiveNameASC, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            // The fetch is unpaged because the criteria filter below runs in memory and PageBase
            // pages what remains.
            CEValueMessages all = GetByForeignKeyBase(SortColumn, SortAscending, 0, 0, "EditorCriteriaID", FilterEditorCriteriaID);
            // Built only when a group filter is set. A message then stays only if its
            // EditorCriteriaID is among the criteria CSCEditorCriteria returns for those groups,
            // so no criteria means no messages.
            HashSet<int> criteria = FilterPermissionEditorGroupID == 0 && FilterAllCriteriaEditorGroupID == 0 ? null : new HashSet<int>(CSCEditorCriteria.Instance()
                .GetByForeignKey(FilterEditorGroupID: FilterAllCriteriaEditorGroupID, FilterPermissionEditorGroupID: FilterPermissionEditorGroupID).Select(o => o.EditorCriteriaID));
            return PageBase(all.Where(o => criteria == null || criteria.Contains(o.EditorCriteriaID)), PageSize, PageNum);
        }

        /// <summary>The value message with this key (FilteredStatementID is applied by the caller), or null.</summary>
        public CEValueMessage GetByPrimaryKey(int ValueMessageID, int FilteredStatementID = 0, bool DeepLoad = false)
        {
            return GetByPrimaryKeyBase(ValueMessageID, DeepLoad);
        }
    }
}
