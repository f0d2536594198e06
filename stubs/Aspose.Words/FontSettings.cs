// Stand-in for Aspose.Words (not served by any registry): FontSettings (Aspose.Words.Fonts).
namespace Aspose.Words.Fonts
{
    /// <summary>Where fonts are looked up and which one is the default.</summary>
    public class FontSettings
    {
        private static readonly FontSettings s_default = new FontSettings();

        public static FontSettings DefaultInstance
        {
            get { return s_default; }
        }

        public string DefaultFontName { get; set; }
        public string FontsFolder { get; private set; }

        /// <summary>
        /// Here recursive is ignored; Aspose.Words searches subfolders when it is true.
        /// </summary>
        public void SetFontsFolder(string fontFolder, bool recursive)
        {
            FontsFolder = fontFolder;
        }
    }
}
