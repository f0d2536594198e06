using System;

namespace Base.Business.Entities.ModuleSetting
{
    /// <summary>
    /// Settings of the online model module.
    /// </summary>
    [Serializable]
    public class CMSOnlineModel : CMSBase
    {
        /// <summary>Key of the model the site serves.</summary>
        public string ModelID { get; set; }

        /// <summary>True when the model's content is loaded dynamically.</summary>
        public bool ToggleDynamicContent { get; set; }

        /// <summary>
        /// The model the site serves.
        /// </summary>
        public string GetModelID()
        {
            return ModelID;
        }
    }
}
