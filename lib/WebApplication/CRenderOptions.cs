using System;
using System.Runtime.Serialization;

namespace WebApplication
{
    /// <summary>
    /// Render options of a list or home view (a controller returns none by default).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CRenderOptions
    {
    }
}
