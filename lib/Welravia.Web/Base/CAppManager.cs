using System.Configuration;
using Welravia.Library.Utils;
using Welravia.Web.Utils;

namespace Welravia.Web.Base
{
    /// <summary>
    /// Application settings shared by every site; the site's CAppManager adds its own.
    /// </summary>
    public class CAppManager
    {
        /// <summary>Token that editor content puts before the file name of an image in the external images folder.</summary>
        public const string EditorImageToken = "%%EDITOR_IMAGE_BASE%%";

        /// <summary>Token that editor content puts before the file name of a linked file in the external links folder.</summary>
        public const string EditorLinkToken = "%%EDITOR_FILE_LINK_BASE%%";

        /// <summary>True when the offline manifest cache is on (the site's setting ToggleManifestCache).</summary>
        public static bool ToggleManifestCache
        {
            get
            {
                return CUtils.ForceValidEnumValue<enCETriState>(ConfigurationManager.AppSettings["ToggleManifestCache"], enCETriState.UNKNOWN) == enCETriState.TRUE;
            }
        }
    }
}
