using System;

namespace Base.Business.Entities.ModuleSetting
{
    /// <summary>
    /// Settings of the splash (login) module.
    /// </summary>
    [Serializable]
    public class CMSSplash : CMSBase
    {
        /// <summary>True when signed-out users get the web form splash page.</summary>
        public bool ForceWebFormSplashMode { get; set; }
    }
}
