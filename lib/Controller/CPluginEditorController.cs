using Base.Business.Entities;

namespace Controller
{
    /// <summary>
    /// CPluginEditorController: the module id of the editor's home list of clinical studies.
    /// </summary>
    public partial class CPluginEditorController
    {
        /// <summary>Module id under which the home list of clinical studies reads the studies' metadata.</summary>
        public const int LIST_ITEM_HOME_CLINICAL_STUDY = (int)enCEModule.PluginEditor;
    }
}
