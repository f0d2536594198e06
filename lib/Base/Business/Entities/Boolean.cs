using System;
using System.Runtime.Serialization;

namespace Base.Business.Entities
{
    /// <summary>
    /// A boolean as a number.
    /// </summary>
    public enum enCEBoolean
    {
        False = 0,
        True = 1
    }
}
