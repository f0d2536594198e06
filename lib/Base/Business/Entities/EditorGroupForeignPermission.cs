/*
 * Defines the serializable link row between an editor group and an editor criteria, which holds
 * only keys, plus an enum of its columns.
 */
using System;
using System.Runtime.Serialization;

namespace Base.Business.Entities
{
    /// <summary>
    /// Criteria an editor group may use.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEEditorGroupForeignPermission
    {
        [DataMember]
        public int EditorGroupForeignPermissionID { get; set; }

        [DataMember]
        public int EditorGroupID { get; set; }

        [DataMember]
        public int EditorCriteriaID { get; set; }
    }

    /// <summary>
    /// Columns of CEEditorGroupForeignPermission.
    /// </summary>
    public enum enColEditorGroupForeignPermission
    {
        /// <summary>
        /// None takes the value 0, so it is the default value of this enum.
        /// </summary>
        None,
        EditorGroupForeignPermissionID,
        EditorGroupID,
        EditorCriteriaID
    }
}
