using System;

namespace Base.Business.Entities.ModuleSetting
{
    /// <summary>
    /// Base of the settings of a module (CEModule.Arguments holds them as typed JSON; ModuleSettingsClass names the default class).
    /// </summary>
    [Serializable]
    public class CMSBase
    {
        /// <summary>Key of the module the settings belong to.</summary>
        public int ModuleID { get; set; }
    }
}
