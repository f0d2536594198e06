using System;
using System.Runtime.Serialization;
using Base.Business.Entities;

namespace Base.Business.Entities
{
    /// <summary>
    /// Value message of an editor criteria.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEEditorCriteriaValueMessage
    {
        [DataMember]
        public int EditorCriteriaValueMessageID { get; set; }

        [DataMember]
        public int EditorCriteriaID { get; set; }

        [DataMember]
        public int ValueMessageID { get; set; }

        [DataMember]
        public int DisplayOrder { get; set; }

        [DataMember]
        public bool IsSaveReferenceList { get; set; }
    }

    /// <summary>
    /// List of CEEditorCriteriaValueMessage.
    /// </summary>
    [Serializable]
    public class CEEditorCriteriaValueMessages : CEntityListBase<CEEditorCriteriaValueMessage>
    {
    }

    /// <summary>
    /// Columns of CEEditorCriteriaValueMessage.
    /// </summary>
    public enum enColEditorCriteriaValueMessage
    {
        None,
        EditorCriteriaValueMessageID,
        EditorCriteriaID,
        ValueMessageID,
        DisplayOrder
    }
}

namespace Base.Service.Client
{
    /// <summary>
    /// Client of the "EditorCriteriaValueMessage" table.
    /// </summary>
    public class CSCEditorCriteriaValueMessage : CSCBase<CSCEditorCriteriaValueMessage, CEEditorCriteriaValueMessage, CEEditorCriteriaValueMessages, enColEditorCriteriaValueMessage>
    {
        /// <summary>Inserts or updates the item; returns it with its key.</summary>
        public CEEditorCriteriaValueMessage Save(CEAppSettings appSettings, CEEditorCriteriaValueMessage item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }

        /// <summary>Deletes the item.</summary>
        public bool Delete(CEAppSettings appSettings, CEEditorCriteriaValueMessage item)
        {
            return DeleteBase(item);
        }
    }
}
