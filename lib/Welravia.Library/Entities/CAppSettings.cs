using System;

namespace Welravia.Library.Entities
{
    /// <summary>
    /// Settings the project handler hands to the entity layer on each call (ConfigureAppSetting fills them).
    /// </summary>
    [Serializable]
    public class CAppSettings
    {
        /// <summary>Folder of the archived logs.</summary>
        public string LogFolder { get; set; }
    }
}
