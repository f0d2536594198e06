/*
 * Turns a chart's SVG markup, or a base64 PNG data URL, into an image file inside a folder under
 * the project's base file path. Settings come either from a POST request's form fields (svg,
 * filename, exportType, width, baseFilePath) or from explicit arguments. Both of these routes go
 * through configureSettings, which builds the save folder and throws unless the export type, file
 * name and folder are set and the target resolves inside the project base. ExportToFile then
 * deletes any existing file and creates the folder. It either writes the decoded PNG bytes or
 * parses the SVG, scales it to Width and renders it as JPEG or PNG.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.IO;
using System.Web;
using Svg;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using Welravia.Web.Utils;
using Welravia.Library.Utils;

/// <summary>
/// Summary description for CChartExporter
/// </summary>
[Serializable]
public class CChartExporter {
    public string FileName { get; set; }
    public string BaseSaveFilePath { get; set; }
    public string Content { get; set; }
    /// <summary>
    /// Target pixel width of the rendered image; zero or negative keeps the SVG's own size.
    /// </summary>
    public int Width { get; set; }
    public enCChartFileExportType ExportType { get; set; }

    /// <summary>
    /// Built on first use and then reused by cleanupSVG for every call on this instance.
    /// </summary>
    private Regex m_regexNamespaceSVG;
    public Regex RegexNamespaceSVG {
        get {
            if (m_regexNamespaceSVG == null) {
                // Matches a default namespace declaration such as xmlns="a" or xmlns='a', up to
                // the next quote of either kind; prefixed ones like xmlns:xlink= do not match
                // because "=" must follow xmlns directly.
                m_regexNamespaceSVG = new Regex(String.Format(@"(xmlns{0}{1}.+?{1})", Regex.Escape("="), @"[""']"), RegexOptions.Multiline | RegexOptions.IgnoreCase);
            }
            return m_regexNamespaceSVG;
        }
        private set {
            m_regexNamespaceSVG = value;
        }
    }

    private Regex m_regexRootSVG;
    public Regex RegexRootSVG {
        get {
            if (m_regexRootSVG == null) {
                // Matches from "<svg" to the first ">", i.e. the root opening tag. Without
                // Singleline, "." stops at newlines, so a tag spread over several lines yields no
                // match and cleanupSVG leaves the markup as it is.
                m_regexRootSVG = new Regex(Regex.Escape("<svg") + ".+?" + Regex.Escape(">"), RegexOptions.Multiline | RegexOptions.IgnoreCase);
            }
            return m_regexRootSVG;
        }
        private set {
            m_regexRootSVG = value;
        }
    }

    /// <summary>
    /// Width stays 0 here, so generateDocumentSVG would not rescale.
    /// </summary>
    public CChartExporter() {
        ExportType = enCChartFileExportType.None;
        Content = "";
        FileName = "";
        BaseSaveFilePath = "";
    }

    /// <summary>
    /// Assigns the values directly, without configureSettings, so no validation, project base
    /// prefix or trailing separator is applied.
    /// </summary>
    public CChartExporter(String mContent, String mExportFileName, String mExportSaveFilePath, int mWidth, enCChartFileExportType mExportType) {
        ExportType = mExportType;
        Width = mWidth;
        Content = mContent;
        FileName = mExportFileName;
        BaseSaveFilePath = mExportSaveFilePath;
    }

    /// <summary>
    /// Same as the five-argument overload but with a fixed width of 200.
    /// </summary>
    public CChartExporter(String mContent, String mExportFileName, String mExportSaveFilePath, enCChartFileExportType mExportType) {
        ExportType = mExportType;
        Width = 200;
        Content = mContent;
        FileName = mExportFileName;
        BaseSaveFilePath = mExportSaveFilePath;
    }

    /// <summary>
    /// When the context is missing or the request is not a POST, nothing is set and no exception is
    /// raised.
    /// </summary>
    public CChartExporter(HttpContext context) {

        if (context != null && context.Request != null && context.Response != null && context.Request.HttpMethod == "POST") {

            HttpRequest request = context.Request;

            // The markup is URL-decoded and its duplicate namespaces removed before validation.
            String html = CUtils.URLDecode(CLibraryUtils.ForceString(request.Form["svg"]));
            html = cleanupSVG(html);

            // A missing or non-numeric width becomes -1, which means no scaling. An unknown
            // exportType becomes None, which makes configureSettings throw.
            configureSettings(CLibraryUtils.ForceString(request.Form["filename"]).Trim(), CUtils.ForceValidEnumValue<enCChartFileExportType>(request.Form["exportType"], enCChartFileExportType.None), CLibraryUtils.ForceInt(request.Form["width"], -1), html, CLibraryUtils.ForceString(request.Form["baseFilePath"]).Trim());
        }
    }

    public CChartExporter(String mFileName, enCChartFileExportType mExportType, int mWidth, String mSVG, String mBaseSaveFilePath) {
        configureSettings(mFileName, mExportType, mWidth, mSVG, mBaseSaveFilePath);
    }

    public void Init(String mFileName, enCChartFileExportType mExportType, int mWidth, String mSVG, String mBaseSaveFilePath) {

        configureSettings(mFileName, mExportType, mWidth, mSVG, mBaseSaveFilePath);
    }

    /// <summary>
    /// When the text holds exactly one root tag with more than one xmlns="…" declaration, it
    /// removes the first occurrence of each declaration's text except the last one. Example:
    /// &lt;svg xmlns="a" xmlns="a"&gt; yields two matches; the loop removes only the first, leaving
    /// &lt;svg xmlns="a"&gt;.
    /// </summary>
    private string cleanupSVG(String html) {
        html = CLibraryUtils.ForceString(html);

        var mcRootSVG = RegexRootSVG.Matches(html);
        if (mcRootSVG.Count == 1) { // There should never be multiple Root SVG elements

            var mcNamesspaceSVG = RegexNamespaceSVG.Matches(mcRootSVG[0].Value);
            if (mcNamesspaceSVG.Count > 1) {

                for (int idx = 0; idx < mcNamesspaceSVG.Count - 1; idx++) { // do not remove the last instance, we must retain at least one namespace
                    var match = mcNamesspaceSVG[idx];
                    // Searches the whole markup, not just the root tag; -1 (not found) leaves it
                    // unchanged.
                    int currentIdx = html.IndexOf(match.Value);
                    if (currentIdx == 0) {
                        html = html.Substring(match.Length);
                    } else if (currentIdx > 0) {
                        html = html.Substring(0, currentIdx) + html.Substring(currentIdx + match.Length);
                    }
                }

            }
        }

        return html;
    }

    /// <summary>
    /// Example: folder "charts\\" is trimmed to "charts", gets one backslash back, is prefixed with
    /// the project base, and all backslashes become "/". An empty folder stays empty, which fails
    /// the check below.
    /// </summary>
    private void configureSettings(String mFileName, enCChartFileExportType mExportType, int mWidth, String mSVG, String mBaseSaveFilePath) {

        bool flagValid = false;

        FileName = CLibraryUtils.ForceString(mFileName);
        ExportType = mExportType;
        Width = mWidth;
        Content = mSVG;

        mBaseSaveFilePath = CLibraryUtils.ForceString(mBaseSaveFilePath).TrimEnd(new char[] { '\\' });
        if (mBaseSaveFilePath != "") { mBaseSaveFilePath += "\\"; }
        BaseSaveFilePath = (CAppManager.ProjectFilePathBase + mBaseSaveFilePath).Replace('\\', '/');

        // All three must be set, and the combined folder and file name must resolve inside the
        // project base; otherwise the exception below is raised.
        if (ExportType != enCChartFileExportType.None && FileName != "" && mBaseSaveFilePath != "") {
            string targetFilePath = String.Format("{0}\\{1}", BaseSaveFilePath.TrimEnd(new char[] { '\\' }), FileName);
            flagValid = isPathWithinBase(CAppManager.ProjectFilePathBase, targetFilePath);
        }

        if (!flagValid) {
            throw new InvalidOperationException("Current context is not specified or the values specified are invalid.");
        }

    }

    /// <summary>
    /// Both paths are made absolute, so ".." segments are resolved before comparing. The base gets
    /// a trailing separator so "C:\\proj" does not accept "C:\\proj2\\x". An empty base means the
    /// current directory, and any path exception counts as outside.
    /// </summary>
    private static bool isPathWithinBase(string basePath, string path) {
        try {
            string fullBase = Path.GetFullPath(String.IsNullOrEmpty(basePath) ? "." : basePath).TrimEnd(new char[] { '\\', '/' }) + Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(path);
            return fullPath.StartsWith(fullBase, StringComparison.OrdinalIgnoreCase);
        }
        catch (Exception) {
            return false;
        }
    }

    /// <summary>
    /// Parses the cleaned markup. When Width is positive it scales by Width over the SVG width;
    /// example: Width 400 on an 800-wide SVG gives 0.5, so drawing and width/height all halve. The
    /// new transform collection replaces any root transform already present.
    /// </summary>
    private SvgDocument generateDocumentSVG() {
        SvgDocument rtn = null;

        using (Stream mStream = new MemoryStream(Encoding.UTF8.GetBytes(cleanupSVG(Content)))) {
            rtn = SvgDocument.Open<SvgDocument>(mStream, new Dictionary<string, string>());
        }

        if (Width > 0) {
            float scale = (Width / (float)rtn.Width);
            rtn.Transforms = new Svg.Transforms.SvgTransformCollection();
            rtn.Transforms.Add(new Svg.Transforms.SvgScale(scale, scale));

            rtn.Width = new SvgUnit(rtn.Width.Type, rtn.Width * scale);
            rtn.Height = new SvgUnit(rtn.Height.Type, rtn.Height * scale);
        }

        return rtn;
    }

    /// <summary>
    /// Example: base ".../charts/", FileName "chart", suffix "_1", and PNG's proper-name metadata
    /// "png" give ".../charts/chart_1.png". Without that attribute, neither suffix nor extension is
    /// added. The path is returned even if a base64 write failed and was only logged.
    /// </summary>
    public string ExportToFile(String fileNameSuffix) {
        string strSaveToFilePath = String.Format("{0}/{1}", BaseSaveFilePath.TrimEnd(new char[] { '\\', '/' }), FileName);

        CAttributeProperName attrPN = CUtils.GetAttributeForEnumValue(typeof(enCChartFileExportType), (int)ExportType, typeof(CAttributeProperName)) as CAttributeProperName;

        fileNameSuffix = CLibraryUtils.ForceString(fileNameSuffix).Trim();

        if (attrPN != null && attrPN.Metadata.Any()) {
            strSaveToFilePath += string.Format("{0}.{1}", fileNameSuffix, CLibraryUtils.ForceString(attrPN.Metadata.First()));
        }

        if (File.Exists(strSaveToFilePath)) {
            try {
                File.Delete(strSaveToFilePath);
            }
            catch (Exception) {
                // fail safe :P
            }
        }

        if (!Directory.Exists(Path.GetDirectoryName(strSaveToFilePath))) {
            Directory.CreateDirectory(Path.GetDirectoryName(strSaveToFilePath));
        }

        // A PNG data URL is written as raw bytes whatever ExportType says; only other content is
        // rendered from SVG.
        if (Content.StartsWith("data:image/png")) {
            // base64 image

            try {
                // Decode errors and write errors are logged and not rethrown.
                byte[] binaryContent = Convert.FromBase64String(Content.Replace("data:image/png;base64,", ""));

                using (FileStream fs = new FileStream(strSaveToFilePath, FileMode.Create, FileAccess.Write))
                    fs.Write(binaryContent, 0, binaryContent.Length);
            }
            catch (Exception ex) {
                CUtils.Log(ex);
            }
        }
        else {
            // non base64 image
            switch (ExportType) {

                case enCChartFileExportType.JPEG:

                    generateDocumentSVG().Draw().Save(strSaveToFilePath, System.Drawing.Imaging.ImageFormat.Jpeg);
                    break;

                case enCChartFileExportType.PNG:
                    generateDocumentSVG().Draw().Save(strSaveToFilePath, System.Drawing.Imaging.ImageFormat.Png);
                    break;

                default:
                    throw new Exception("ExportToFile :: unhandled export type - " + ExportType.ToString());
            }
        }

        return strSaveToFilePath;
    }
}
