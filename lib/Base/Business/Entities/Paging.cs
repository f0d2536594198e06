using System;
using System.Runtime.Serialization;

namespace Base.Business.Entities
{
    /// <summary>
    /// Paging values for the front end: page size 0 returns all rows.
    /// </summary>
    public enum enCEPaging
    {
        All = 0
    }
}
