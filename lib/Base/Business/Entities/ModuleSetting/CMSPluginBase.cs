using System;
using System.Collections.Generic;

namespace Base.Business.Entities.ModuleSetting
{
    /// <summary>
    /// Settings of a plugin module (ModuleTypeID 4): its script and stylesheet files are injected into the site.
    /// </summary>
    [Serializable]
    public class CMSPluginBase : CMSBase
    {
        /// <summary>True when the plugin is in use.</summary>
        public bool IsPluginEnabled { get; set; }

        /// <summary>Route name of the controller that replaces the tokens of the plugin files; empty for none.</summary>
        public string ControllerRouteName { get; set; }

        /// <summary>Virtual folder of the plugin files (plugin.js, plugin.css).</summary>
        public string PluginFolderPath { get; set; }

        /// <summary>
        /// Virtual paths of the plugin's script files.
        /// </summary>
        public virtual List<string> GetPluginScriptFilePaths()
        {
            return new List<string>() { GetPluginFilePath("plugin.js") };
        }

        /// <summary>
        /// Virtual path of the plugin's stylesheet.
        /// </summary>
        public virtual string GetPluginStylesheetFilePath()
        {
            return GetPluginFilePath("plugin.css");
        }

        private string GetPluginFilePath(string fileName)
        {
            string folder = string.IsNullOrEmpty(PluginFolderPath) ? "~/Plugins/" + ModuleID : PluginFolderPath;
            return folder.TrimEnd('/') + "/" + fileName;
        }
    }
}
