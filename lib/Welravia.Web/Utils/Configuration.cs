namespace Welravia.Web.Utils
{
    /// <summary>
    /// Shared configuration values of the editor.
    /// </summary>
    public static class Configuration
    {
        /// <summary>
        /// Render options of editor fields (the options object of a CEditorRenderField).
        /// </summary>
        public static class RenderOption
        {
            /// <summary>Options of a field whose content has no length limit.</summary>
            public static readonly object RenderOptionUnlimited = new { max_length = 0 };
        }
    }
}
