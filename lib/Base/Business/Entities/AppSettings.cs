using System;
using Welravia.Library.Entities;

namespace Base.Business.Entities
{
    /// <summary>
    /// Application settings of the platform entity layer: the library settings plus the project's entity layer handler.
    /// </summary>
    [Serializable]
    public class CEAppSettings : CAppSettings
    {
        /// <summary>The project business service (CSProjectN) that handles entity layer events such as cache clearing.</summary>
        public object EntityLayerHandler { get; set; }
    }
}
