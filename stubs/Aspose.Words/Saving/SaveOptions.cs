// Stand-in for Aspose.Words (not served by any registry): save options (Aspose.Words.Saving).
namespace Aspose.Words.Saving
{
    /// <summary>How a document is saved.</summary>
    public class SaveOptions
    {
        public SaveFormat SaveFormat { get; protected set; }

        public static SaveOptions CreateSaveOptions(SaveFormat saveFormat)
        {
            return saveFormat == SaveFormat.Pdf ? new PdfSaveOptions() : new SaveOptions() { SaveFormat = saveFormat };
        }
    }

    public class PdfSaveOptions : SaveOptions
    {
        public PdfSaveOptions()
        {
            SaveFormat = SaveFormat.Pdf;
        }

        public bool EmbedFullFonts { get; set; }
        public PdfFontEmbeddingMode FontEmbeddingMode { get; set; }
    }

    /// <summary>What a save produced.</summary>
    public class SaveOutputParameters
    {
        public string ContentType { get; set; }
    }
}
