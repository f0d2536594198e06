using System;
using System.Runtime.Serialization;

namespace Base.Business.Entities
{
    /// <summary>
    /// Kinds of edit.
    /// </summary>
    public enum enCEEditType
    {
        None = 0,
        Add = 1,
        Edit = 2,
        Delete = 3
    }
}
