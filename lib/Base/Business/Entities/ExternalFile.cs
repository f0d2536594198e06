using System;
using System.Runtime.Serialization;

namespace Base.Business.Entities
{
    /// <summary>
    /// Columns of CEExternalFile.
    /// </summary>
    public enum enColExternalFile
    {
        None,
        ExternalFileID,
        Name
    }
}
