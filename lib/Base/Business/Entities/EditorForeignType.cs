using System;
using System.Runtime.Serialization;

namespace Base.Business.Entities
{
    /// <summary>
    /// Editor foreign types (EditorForeignTypeID).
    /// </summary>
    public enum enCEEditorForeignType
    {
        None = 0
    }
}
