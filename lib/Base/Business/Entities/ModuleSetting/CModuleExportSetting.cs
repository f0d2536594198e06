using System;

namespace Base.Business.Entities.ModuleSetting
{
    /// <summary>
    /// Settings of a module's exports.
    /// </summary>
    [Serializable]
    public class CModuleExportSetting : CMSBase
    {
    }
}
