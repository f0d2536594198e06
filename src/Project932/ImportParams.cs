/*
 * Plain data holders for slide details, chart image templates, comparison charts and import wizard
 * parameters; their only logic is constructors that set defaults. A comparison chart template owns
 * a list of items, and each item pairs a label with an image file path. The slide, chart and item
 * classes are serializable, but the import parameter class is not, and it carries an HttpContext.
 */
using Project932.Business.Entities;
using System.Web;

namespace Project932
{
#pragma warning disable 1591
    [System.Serializable()]
    public class CSlideDetail932
    {
        public int SlideIndex { get; set; }
        public enCEAnalysisType932? AnalysisTypeID { get; set; }
        public enCSlideTemplateType932 TemplateType { get; set; }
        public object Data { get; set; }

        public CSlideDetail932()
        {
            // A new detail has no slide position (-1), no analysis type, no template and no data.
            SlideIndex = -1;
            AnalysisTypeID = null;
            TemplateType = enCSlideTemplateType932.None;
            Data = null;
        }
    }

    [System.Serializable()]
    public class CChartImageTemplate932 : CShapeTemplateBase10
    {
        public string FilePath { get; set; }

        public CChartImageTemplate932()
        {
            init();
        }

        /// <summary>
        /// The base constructor takes the ID first, then init clears FilePath, and only after that
        /// is FilePath set from mFilepath.
        /// </summary>
        public CChartImageTemplate932(string mID, string mFilepath) : base(mID)
        {
            init();

            this.FilePath = mFilepath;
        }

        /// <summary>
        /// Both constructors call this, so FilePath starts as an empty string rather than null.
        /// </summary>
        private void init()
        {
            this.FilePath = "";
        }
    }

    [System.Serializable()]
    public class CComparisonChartTemplate932 : CShapeTemplateBase10
    {
        public System.Collections.Generic.List<CComparisonChartItem932> Items { get; set; }
        public bool IncludeDividerLine { get; set; }
        public bool PreserveImageAspectRatio { get; set; }

        public CComparisonChartTemplate932()
        {
            init();
        }

        private void init()
        {
            // Items starts as an empty list, so items can be added without a null check. The
            // divider line is on by default, and image aspect ratio is not kept.
            this.Items = new System.Collections.Generic.List<CComparisonChartItem932>();
            this.IncludeDividerLine = true;
            this.PreserveImageAspectRatio = false;
        }
    }

    [System.Serializable()]
    public class CComparisonChartItem932
    {
        public string Label { get; set; }
        public string FilePath { get; set; }

        public CComparisonChartItem932()
        {
            this.Label = "";
            this.FilePath = "";
        }
    }

    /// <summary>
    /// Data model class to describe the parameters to the Importer Wizard
    /// </summary>
    public class CImportParam932
    {
        public string ImportToken { get; set; }
        public HttpContext Context { get; set; }
        public int AuthUserID { get; set; }
        public string FileName { get; set; }
        public string OriginalFileName { get; set; }
        public enCEDataImportType932 ImportType { get; set; }
        public bool IsValidateDataFile { get; set; }
        public CImportWizardColumnMapping932[] ColumnMappings { get; set; }
        public CImportWizardInput932[] Inputs { get; set; }
        public CImporterSummary932 Summary { get; set; }

        public CImportParam932()
        {
            // All references start null, AuthUserID is 0 and ImportType is its enum default, so
            // nothing is filled until a caller sets it.
            this.ImportToken = null;
            this.Context = null;
            this.AuthUserID = 0;
            this.FileName = null;
            this.OriginalFileName = null;
            this.ImportType = default(enCEDataImportType932);
            this.IsValidateDataFile = false;
            this.ColumnMappings = null;
            this.Inputs = null;
            this.Summary = null;
        }
    }
#pragma warning restore 1591
}
