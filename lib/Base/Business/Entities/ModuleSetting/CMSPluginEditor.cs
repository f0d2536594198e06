using System;

namespace Base.Business.Entities.ModuleSetting
{
    /// <summary>
    /// Settings of the plugin editor module.
    /// </summary>
    [Serializable]
    public class CMSPluginEditor : CMSPluginBase
    {
    }
}
