/*
 * Builds a PowerPoint deck with Aspose.Slides by cloning marked layout slides from an optional
 * template file. Export reloads the template and indexes every slide whose notes begin with
 * "%%SLIDE_". It adds a title slide, then for each data object adds divider slides and passes
 * every property to the editor controller's OnRenderExportField together with a shared argument
 * bag. The public text and image helpers place content on cloned slides. Slide order is carried by
 * a position counter passed by ref, which each added slide advances, and the layout slides are
 * removed before the file is saved as .ppt.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using Aspose.Slides;
using Aspose.Slides.Export;
using Welravia.Library.Utils;
using Project10.Business.Entities;
using Project865.Business.Entities;
using Project895.Business.Entities;
using Project922.Business.Entities;
using Project932.Business.Entities;
using Project947.Business.Entities;
using Project948.Business.Entities;
using Project969.Business.Entities;
using Project974.Business.Entities;
using Project979.Business.Entities;
using Project984.Business.Entities;
using Project984.Data.DataAccess;
using Project993.Business.Entities;
using Project1010.Business.Entities;
using Project1024.Business.Entities;
using Project1047.Business.Entities;
using Welravia.Web.Utils;

namespace EditorExporter
{
    public class CPresentationV2
    {
        #region Constants
        private const string PATTERN_WEB_ADDRESS = @"\b(?:https?://|www\.)\S+\b";
        #endregion

        #region Fields
       
        private string m_templateFilePath;
        /// <summary>
        /// Backing store for Instance; Export sets it to null so the next read reloads the
        /// template.
        /// </summary>
        private Presentation m_instance;		
        /// <summary>
        /// Template layout slides keyed by their full notes text. Init builds it, the slides serve
        /// as cloning sources, and they are removed from the deck just before saving.
        /// </summary>
        private Dictionary<string, CLayoutSlideBase> m_lookupLayoutSlide;		
        /// <summary>
        /// Each object in this list becomes its own group of slides in Export.
        /// </summary>
        private List<object> m_dataSource;
        private Controller.CPluginEditorController.CExportCacheEditorSummary m_exportDetail;
        private Regex m_patternWordBoundary;
        private Regex m_patternWebAddress;
        #endregion

        #region Properties
        public Presentation Instance
        {
            get
            {
                // Lazily opens the template file when the constructor accepted one, otherwise a
                // blank presentation. Because Export clears the field first, each export starts
                // from a fresh copy and earlier clones are not carried over.
                if (m_instance == null)
                {
                    if (HasTemplate)
                    {
                        m_instance = new Presentation(m_templateFilePath);
                    }
                    else
                    {
                        m_instance = new Presentation();
                    }
                }
                return m_instance;
            }
            private set
            {
                m_instance = value;
            }
        }
        public string Title { get; set; }
        public List<object> DataSource
        {
            get
            {
                if (m_dataSource == null)
                {
                    m_dataSource = new List<object>();
                }
                return m_dataSource;
            }
            set
            {
                m_dataSource = value;
            }
        }
        public Controller.CPluginEditorController.CExportCacheEditorSummary ExportDetail
        {
            get
            {
                if (m_exportDetail == null)
                {
                    m_exportDetail = new Controller.CPluginEditorController.CExportCacheEditorSummary();
                }
                return m_exportDetail;
            }
            set
            {
                m_exportDetail = value;
            }
        }
        public string TemplateTitleLayoutToken { get; set; }
        public string TemplateSectionLayoutToken { get; set; }
        public string TemplateContentLayoutToken { get; set; }
        /// <summary>
        /// Handler read from the export cache under "OnConfigureDividerSlide"; when it is null,
        /// ApplySlideEvent does nothing.
        /// </summary>
        public EventConfigureSlide OnConfigureDividerSlide
        {
            get
            {
                return ExportDetail.GetCacheItem<EventConfigureSlide>("OnConfigureDividerSlide");
            }
        }
        public Regex PatternWordBreak
        {
            get
            {
                if (m_patternWordBoundary == null)
                {
                    // "\b" matches zero-width positions between word and non-word characters;
                    // TruncateText and OnRenderShapeFitContent use them as cut points so text is
                    // never split inside a word.
                    m_patternWordBoundary = new Regex(@"\b", RegexOptions.Compiled | RegexOptions.Multiline);
                }
                return m_patternWordBoundary;
            }
        }
        public Regex PatternWebAddress
        {
            get
            {
                if (m_patternWebAddress == null)
                {
                    m_patternWebAddress = new Regex(PATTERN_WEB_ADDRESS, RegexOptions.Compiled | RegexOptions.IgnoreCase);
                }
                return m_patternWebAddress;
            }
        }
        #endregion

        #region Constructor/Destructors
        public CPresentationV2()
        {
            m_templateFilePath = null;
            m_lookupLayoutSlide = null;
            Title = "";

            this.TemplateTitleLayoutToken = null;
            this.TemplateSectionLayoutToken = null;
            this.TemplateContentLayoutToken = null;
        }

        public CPresentationV2(string templateFilePath)
            : this()
        {
            // The path is kept only if the file exists. Otherwise HasTemplate stays false, Init
            // finds no layouts, and RenderProperties throws for the missing content layout.
            if (CLibraryUtils.ForceString(templateFilePath) != "" && System.IO.File.Exists(templateFilePath))
            {
                m_templateFilePath = templateFilePath;
            }
        }
        #endregion

        #region Methods

        protected void Init()
        {
            // Rebuilt on each Export because Instance was just reloaded, and Slide references from
            // an earlier load would point into the discarded presentation.
            m_lookupLayoutSlide = new Dictionary<string, CLayoutSlideBase>();
            if (HasTemplate)
            {
                string notes;
                foreach (Slide slide in this.Instance.Slides)
                {
                    notes = null;
                    if (slide.Notes != null && slide.Notes.Text != null)
                    {
                        notes = slide.Notes.Text;
                    }
                    // Only slides whose notes start with "%%SLIDE_" (case ignored) are layouts,
                    // and the whole notes text is the key; Dictionary.Add throws if two slides
                    // carry identical notes.
                    if (CLibraryUtils.ForceString(notes) != "" &&
                        notes.StartsWith("%%SLIDE_", StringComparison.InvariantCultureIgnoreCase))
                    {
                        m_lookupLayoutSlide.Add(notes, new CLayoutSlideBase(notes, slide));
                    }
                }
            }
        }
        public bool HasTemplate
        {
            get
            {
                return (CLibraryUtils.ForceString(m_templateFilePath) != "");
            }
        }
        public virtual void SetLicense()
        {
            Aspose.Slides.License license = new Aspose.Slides.License();
            // Runs on every Export before the first Instance read, and expects the license file in
            // a "license" folder under CAppManager.FilePathBase.
            license.SetLicense(CAppManager.FilePathBase + "\\license\\Aspose.Slides.lic");
        }

        public string Export(string destFolderPathBase, string fileName)
        {
            Controller.CPluginEditorController controller;
            Slide slideCurrent;
            int position;
            string fileNamePath;
            string title;

            // Without a name, one is built from the current year, month and day; the "##" format
            // leaves single-digit months and days unpadded.
            if (CLibraryUtils.ForceString(fileName) == "")
            {
                DateTime nowDate = DateTime.Now;
                fileName = String.Format("Export_{0}_{1}_{2}",
                    nowDate.Year,
                    nowDate.Month.ToString("##"),
                    nowDate.Day.ToString("##")
                );
            }
            // ".ppt" is always appended, matching the SaveFormat.Ppt used when saving.
            fileName = String.Format("{0}.ppt", fileName);
            fileNamePath = System.IO.Path.Combine(new string[] { destFolderPathBase, fileName });
            SetLicense();
            try
            {
                // Clearing the instance before Init forces a reload from the template, so the
                // layout lookup and the output share the same clean presentation.
                Instance = null;
                Init();
                position = 1;
                slideCurrent = null;
                Dictionary<string, string> slideShapeTokens = null;
                controller = CAppManager.ProjectHandler.GetController<Controller.CPluginEditorController>("PluginEditor", false);
                // The title slide is cloned at position 1. With canAddDefaultSlide false, nothing
                // is added when the layout is absent and position stays 1. The token must be
                // non-null because the lookup rejects null keys.
                slideCurrent = CloneSlide(TemplateTitleLayoutToken, ref position, null, false);
                if (slideCurrent != null)
                {
                    // The Title property wins; the export cache title is used only when Title is
                    // empty.
                    title = CLibraryUtils.ForceString(Title);
                    if (title == "")
                    {
                        title = ExportDetail.Title;
                    }
                    slideShapeTokens = new Dictionary<string, string>();
                    // Inside the shape marked "%%TITLE%%", any portion whose whole text is
                    // "%%TOK%%" becomes the title.
                    slideShapeTokens.Add("%%TOK%%", title);
                    SearchReplaceSlideShapeTokens(slideCurrent, "%%TITLE%%", slideShapeTokens);
                }

                foreach (object objCurrent in DataSource)
                {
                    // Dictionary.ContainsKey throws on a null key, so TemplateSectionLayoutToken
                    // must be set before Export even when no divider is wanted.
                    if (m_lookupLayoutSlide.ContainsKey(this.TemplateSectionLayoutToken))
                    {
                        CLayoutSlideBase layout = m_lookupLayoutSlide[this.TemplateSectionLayoutToken];
                        string sectionTitle, sectionSubTitle;
                        sectionTitle = null;
                        sectionSubTitle = null;
                        Func<object, string> getTitle = null;
                        // Both divider texts come from optional delegates in the export cache,
                        // each given the current data object. A missing delegate leaves that text
                        // null, and OnRenderDividerSlideTokens passes it through ForceString
                        // before writing it.
                        getTitle = ExportDetail.GetCacheItem<Func<object, string>>("OnGetDividerTitle");
                        sectionTitle = (getTitle != null) ? getTitle(objCurrent) : null;
                        getTitle = ExportDetail.GetCacheItem<Func<object, string>>("OnGetDividerSubTitle");
                        sectionSubTitle = (getTitle != null) ? getTitle(objCurrent) : null;
                        slideCurrent = OnRenderDividerSlideTokens(layout, ref position, sectionTitle, sectionSubTitle);
                        ApplySlideEvent(this.OnConfigureDividerSlide, objCurrent, slideCurrent);
                    }
                    // The object's default properties are rendered first; then each section in the
                    // export detail gets its own divider and content.
                    RenderProperties(controller, ref position, ExportDetail.DefaultProperties, objCurrent, null);
                    foreach (Controller.CPluginEditorController.CExportCacheEditorSectionDetail sectionDetail in this.ExportDetail.SectionDetailList)
                    {
                        Dictionary<string, string> sectionSlideShapeTokenValues = new Dictionary<string, string>();
                        sectionSlideShapeTokenValues.Add("%%TITLE%%", sectionDetail.Title);
                        if (m_lookupLayoutSlide.ContainsKey(this.TemplateSectionLayoutToken))
                        {
                            CLayoutSlideBase layout = m_lookupLayoutSlide[this.TemplateSectionLayoutToken];
                            OnRenderDividerSlideTokens(layout, ref position, sectionDetail.Title, null);
                        }
                        // Only sections with exactly two properties produce content, and only the
                        // last of the two is rendered, with section mode on and the section title
                        // offered as a token value.
                        if (sectionDetail.Properties.Count == 2)
                        {
                            CPropertyDetail propDetailX = sectionDetail.Properties[sectionDetail.Properties.Count - 1];
                            CPropertyDetails propertyDetails = new CPropertyDetails();
                            propertyDetails.Add(propDetailX);
                            RenderProperties(controller, ref position, propertyDetails, objCurrent, sectionSlideShapeTokenValues, true);
                        }
                    }
                }

                // Layout slides were only cloning sources, so they are taken out before saving,
                // while the clones stay in the deck.
                foreach (string key in m_lookupLayoutSlide.Keys)
                {
                    Instance.Slides.Remove(m_lookupLayoutSlide[key].Slide);
                }
                Instance.Save(fileNamePath, SaveFormat.Ppt);
            }
            catch (Exception)
            {
                throw;
            }
            return fileNamePath;
        }

        protected virtual Slide OnRenderDividerSlideTokens(CLayoutSlideBase layout, ref int position, string title, string subtitle)
        {
            Slide slideOut = null;

            // A null layout yields null, with no slide added and position unchanged.
            if (layout != null)
            {
                slideOut = CloneSlide(layout, ref position, null);
                title = CLibraryUtils.ForceString(title);
                subtitle = CLibraryUtils.ForceString(subtitle);
                Aspose.Slides.Shape shapeTitle;
                Aspose.Slides.Shape shapeSubTitle;
                // Title and subtitle marker shapes may each be missing. Text goes into the first
                // portion of the first paragraph so the template formatting is kept.
                shapeTitle = slideOut.FindShape("%%LABEL_SLIDE_TITLE%%");
                shapeSubTitle = slideOut.FindShape("%%LABEL_SLIDE_SUBTITLE%%");
                bool hasTitle = (shapeTitle != null);
                bool hasSubTitle = (shapeSubTitle != null);
                if (hasTitle)
                {
                    shapeTitle.TextFrame.Paragraphs[0].Portions[0].Text = title;
                }
                if (hasSubTitle)
                {
                    shapeSubTitle.TextFrame.Paragraphs[0].Portions[0].Text = subtitle;
                }
                // With both present, the shapes grow to their text and are stacked from the
                // layout's start Y, title first. Example: layout height 400, title 300 and
                // subtitle 200 total 500 > 400; the subtitle is under 400 and kept, and the title
                // is cut to 400 - 200 = 200.
                if (hasTitle && hasSubTitle == true)
                {
                    shapeTitle.TextFrame.FitShapeToText = true;
                    shapeSubTitle.TextFrame.FitShapeToText = true;
                    int heightTitleSub = shapeTitle.Height + shapeSubTitle.Height;
                    if (heightTitleSub > layout.Size.Height)
                    {
                        // A subtitle taller than the whole layout is first cut to a quarter of the
                        // layout height, leaving most of the room to the title.
                        if (shapeSubTitle.Height > layout.Size.Height)
                        {
                            TruncateText(shapeSubTitle, layout.Size.Height / 4);
                        }
                        int newHeightForTitle = layout.Size.Height - shapeSubTitle.Height;
                        TruncateText(shapeTitle, newHeightForTitle);
                        shapeTitle.Y = layout.StartPosition.Y;
                        shapeSubTitle.Y = shapeTitle.Y + shapeTitle.Height;
                        // Because text was cut on the slide, the full title and subtitle are
                        // copied to the notes. Adding a copy of notes paragraph 0 makes paragraphs
                        // 0 and 1 exist; the title is set bold and the subtitle italic.
                        if (slideOut.Notes == null)
                        {
                            slideOut.AddNotes();
                        }
                        slideOut.Notes.Paragraphs.Add(new Paragraph(slideOut.Notes.Paragraphs[0]));
                        for (int k = 0; k < 2; k++)
                        {
                            Portion portionCurrent = slideOut.Notes.Paragraphs[k].Portions[0];
                            portionCurrent.Text = (k == 0 ? title : subtitle);
                            if (k == 0)
                            {
                                portionCurrent.FontBold = true;
                            }
                            else
                            {
                                portionCurrent.FontItalic = true;
                            }
                        }
                    }
                    else
                    {
                        shapeTitle.Y = layout.StartPosition.Y;
                        shapeSubTitle.Y = shapeTitle.Y + shapeTitle.Height;
                    }
                }
                else if (hasSubTitle)
                {
                    if (hasTitle)
                    {
                        shapeTitle.TextFrame.FitShapeToText = true;
                        shapeSubTitle.Y = shapeTitle.Y + shapeTitle.Height;
                    }
                    else
                    {
                        // A subtitle without a title is placed at the layout's start Y; a
                        // title-only slide keeps its template position.
                        shapeSubTitle.Y = layout.StartPosition.Y;
                    }
                }
            }
            return slideOut;
        }


        protected virtual void RenderProperties(Controller.CPluginEditorController controller, ref int position, CPropertyDetails properties, object dataItem,
            Dictionary<string, string> slideShapeTokenValues = null, bool isModeSection = false)
        {
            CLayoutSlideBase layoutContent;
            Controller.CPluginEditorController.CExportCacheEditorSummary detail;
            CPosition current;
            System.Type entityType;
            Aspose.Slides.Slide slide;
            bool flagLocalOddEval;
            object val;
            Dictionary<string, object> renderArgs;

            if (properties == null)
            {
                properties = new CPropertyDetails();
            }

            // The content layout is mandatory. Without a template slide for
            // TemplateContentLayoutToken the call throws InvalidOperationException, and a null
            // token makes ContainsKey throw.
            layoutContent = m_lookupLayoutSlide.ContainsKey(this.TemplateContentLayoutToken) ?
                m_lookupLayoutSlide[this.TemplateContentLayoutToken] : null;
            if (layoutContent == null)
            {
                throw new System.InvalidOperationException("The content layout slide is required from the template.");
            }
            detail = ExportDetail;
            // The write cursor restarts at the layout's content origin on each call, while
            // position continues from the caller.
            current = new CPosition { X = layoutContent.StartPosition.X, Y = layoutContent.StartPosition.Y };

            //Handle special fields
            entityType = detail.GetCacheItem<Type>("EntityType");
            // An entity type stored in the export cache overrides the data item's runtime type
            // when property values are read.
            if (entityType == null)
            {
                entityType = dataItem.GetType();
            }

            // No slide exists yet, so the first handler that needs one must create it and store it
            // in renderArgs["Slide"].
            slide = null;
            flagLocalOddEval = false;
            foreach (CPropertyDetail property in properties)
            {
                val = detail.GetItemPropertyValue(entityType, dataItem, property);
                // A fresh argument bag per property, filled with the state left by the previous
                // property. Handlers can thus continue on the same slide, below the same cursor,
                // with the same odd flag.
                renderArgs = new Dictionary<string, object>();
                renderArgs["LayoutSlide"] = layoutContent;
                renderArgs["Position"] = position;
                renderArgs["Current"] = current;
                renderArgs["Slide"] = slide;
                renderArgs["IsOdd"] = flagLocalOddEval;
                renderArgs["IsModeSection"] = isModeSection;
                renderArgs["SlideShapeTokenValues"] = slideShapeTokenValues;

                //Raise event
                controller.OnRenderExportField(this, this.ExportDetail, property, dataItem, val, renderArgs);

                //Unbox argument after event
                current = (CPosition)renderArgs["Current"];
                // Reads back whatever the handler left. The casts throw if a handler stores a
                // value of another type, and position flows back through ref so the caller's later
                // slides follow these.
                slide = (Slide)renderArgs["Slide"];
                position = (int)renderArgs["Position"];
                flagLocalOddEval = (bool)renderArgs["IsOdd"];
            }
        }

        protected Aspose.Slides.Shape WriteText(Aspose.Slides.Slide slide, CPosition current, CLayoutSlideBase layout, string val)
        {
            Aspose.Slides.Shape txtBox;
            Aspose.Slides.TextFrame shapeText;
            int heightCurrent;

            // The box starts with zero height, and SetTextFrameValue turns on FitShapeToText so it
            // grows to the text.
            txtBox = slide.Shapes.AddRectangle(current.X, current.Y, layout.Size.Width, 0);
            shapeText = txtBox.AddTextFrame("");
            SetTextFrameValue(shapeText, layout, val);

            // The grown height is then frozen: auto-fit is switched off and width and height are
            // pinned, so later changes do not resize the box.
            heightCurrent = shapeText.Height;
            shapeText.FitShapeToText = false;
            shapeText.Width = layout.Size.Width;
            shapeText.Height = heightCurrent;

            // Moves the shared cursor down by the box height so the next item stacks below; the
            // caller's CPosition object is changed in place.
            current.Y += txtBox.Height;
            return txtBox;
        }
        public void SearchReplaceSlideShapeTokens(Slide slide, string shapeID, Dictionary<string, string> tokens)
        {
            if (slide != null)
            {
                // Does nothing when the slide or the marker shape is missing. After replacement,
                // the shape is resized to its new text.
                Aspose.Slides.Shape shapeSearch = slide.FindShape(shapeID);
                if (shapeSearch != null)
                {
                    ReplacePortionTokens(shapeSearch.TextFrame, tokens);
                    if (shapeSearch.TextFrame != null)
                    {
                        shapeSearch.TextFrame.FitShapeToText = true;
                    }
                }
            }
        }
        public void ReplacePortionTokens(TextFrame txt, Dictionary<string, string> tokens)
        {
            if (tokens != null && txt != null && txt.Paragraphs != null)
            {
                string text;
                foreach (Paragraph par in txt.Paragraphs)
                {
                    foreach (Portion port in par.Portions)
                    {
                        text = port.Text;
                        // A portion is replaced only when its whole text equals a key, so tokens
                        // inside longer text or split across portions are not matched. The
                        // portion's formatting is kept.
                        if (text != null && tokens.ContainsKey(text))
                        {
                            text = tokens[text];
                            text = CLibraryUtils.ForceString(text);
                            port.Text = text;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Clone a template slide from this presentation by layout ID into this presentation
        /// </summary>
        /// <param name="layout"></param>
        /// <param name="position"></param>
        public Slide CloneSlide(CLayoutSlideBase layout, ref int position, Dictionary<string, string> shapeTokenValues = null)
        {
            // Delegates by the layout's ID, which is the notes text used as the lookup key.
            return CloneSlide(layout.ID, ref position, shapeTokenValues);
        }
        public Slide CloneSlide(string layoutID, ref int position, Dictionary<string, string> shapeTokenValues = null, bool canAddDefaultSlide = false)
        {
            Slide slideOut = null;
            // Uses the layout that Init indexed under this ID. Otherwise, and only when allowed,
            // it adds a blank slide at the requested position.
            if (HasTemplateSlide(layoutID))
            {
                slideOut = this.Instance.CloneSlide(this.m_lookupLayoutSlide[layoutID].Slide, position);
            }
            else if (canAddDefaultSlide)
            {
                slideOut = this.Instance.AddEmptySlide();
                slideOut.SlidePosition = position;
            }
            // Position advances only when a slide was added, so successive calls place slides in
            // order: a clone at 1 leaves position 2 for the next.
            if (slideOut != null)
            {
                position = position + 1;
            }

            // Each key names a marker shape, whose first paragraph's first portion receives the
            // value with the template formatting kept; missing shapes are skipped.
            if (shapeTokenValues != null)
            {
                Aspose.Slides.Shape shapeText;
                Paragraph par;
                foreach (string shapeID in shapeTokenValues.Keys)
                {
                    shapeText = slideOut.FindShape(shapeID);
                    if (shapeText != null && shapeText.TextFrame != null)
                    {
                        par = shapeText.TextFrame.Paragraphs[0];
                        par.Portions[0].Text = CLibraryUtils.ForceString(shapeTokenValues[shapeID]);
                    }
                }
            }
            return slideOut;
        }

        public void SetTextFrameValue(TextFrame txt, CLayoutSlideBase layout, string val, bool fitToShape = true)
        {
            // Replaces all existing paragraphs. When the layout provides a default paragraph, a
            // copy of it carries the formatting with bullets off; otherwise the text is set
            // directly.
            val = CLibraryUtils.ForceString(val);
            txt.WrapText = true;
            txt.Paragraphs.Clear();
            if (layout.DefaultParagraph != null)
            {
                txt.Paragraphs.Add(new Paragraph(layout.DefaultParagraph));
                txt.Paragraphs[0].HasBullet = false;
                txt.Paragraphs[0].Portions[0].Text = val;
            }
            else
            {
                txt.Text = val;
            }
            // Hides the frame outline. fitToShape decides whether the shape grows with the text,
            // which WriteText relies on.
            txt.LineFormat.ShowLines = false;
            txt.FitShapeToText = fitToShape;
        }

        /// <summary>
        /// Adds an image to the slide, sizing it from the image dimensions when width or height is not given
        /// </summary>
        /// <param name="slide">slide to add the image to</param>
        /// <param name="path">full path to the image</param>
        /// <returns>image frame object</returns>
        public Aspose.Slides.Shape AddSlideImage(Slide slide, string path, int x = 0, int y = 0, int width = 0, int height = 0, bool isRounded = false, bool isConstrainMaxSize = true)
        {
            Aspose.Slides.Shape imageFrame2 = null;

            // Returns null without error when the path is empty or the file does not exist.
            if (CLibraryUtils.ForceString(path) != "" && System.IO.File.Exists(path))
            {
                Picture img2 = null;

                string imagePath = null;
                try
                {
                    using (System.Drawing.Image img = System.Drawing.Image.FromFile(path))
                    {
                        int lengthWidth = img.Width;
                        int lengthHeight = img.Height;
                        // Width-to-height ratio, used to fill in a missing side. Example: for a
                        // 400×200 image the ratio is 2, so height 100 gives width 200 and width
                        // 300 gives height 150. When both are zero, the image's own size is used.
                        double ratio = lengthWidth / (lengthHeight * 1.0);
                        if (width <= 0 && height <= 0)
                        {
                            width = lengthWidth;
                            height = lengthHeight;
                        }
                        else if (width <= 0)
                        {
                            width = (int)System.Math.Ceiling(ratio * height);
                        }
                        else if (height <= 0)
                        {
                            height = (int)System.Math.Ceiling(width / ratio);
                        }
                        else if (isConstrainMaxSize && width == height && width > lengthWidth)
                        {
                            // A requested square wider than the image is shrunk to the image
                            // width, so 500×500 for a 400-pixel-wide image becomes 400×400; other
                            // requests are used as given.
                            width = lengthWidth;
                            height = width;
                        }
                    }
                    // The rounded copy is a temporary file sized to the smaller side, and the
                    // finally block deletes it even if adding the picture fails.
                    if (isRounded)
                    {
                        imagePath = CUtils.SaveRoundedImage(path, null, System.Math.Min(width, height));
                    }

                    img2 = new Picture(this.Instance, isRounded ? imagePath : path);
                    int imgIdx = this.Instance.Pictures.Add(img2);

                    // Width and height are pixels up to here, and the frame is added in the
                    // converted units, while x and y are passed as given.
                    width = ConvertFromPixel(width);
                    height = ConvertFromPixel(height);
                    imageFrame2 = slide.Shapes.AddPictureFrame(imgIdx, x, y, width, height);
                }
                catch (Exception)
                {
                    throw;
                }
                finally
                {
                    if (CLibraryUtils.ForceString(imagePath) != "")
                    {
                        CUtils.DeleteFile(imagePath);
                    }
                }
            }
            return imageFrame2;
        }


        #region Text Utility
        public void TruncateText(Aspose.Slides.Shape shape, int height)
        {
            // Acts only when the shape is taller than the limit and has text. Its height must
            // follow the text (FitShapeToText on) for the checks below to see each cut.
            if (shape.Height > height &&
                shape.TextFrame != null && CLibraryUtils.ForceString(shape.TextFrame.Text) != "")
            {
                TextFrame txt = shape.TextFrame;
                string text = txt.Text;
                // A copy of the first portion keeps the formatting while the frame is rebuilt as
                // one bullet-less paragraph holding only that portion.
                Portion port = new Portion(txt.Paragraphs[0].Portions[0]);
                var matches = this.PatternWordBreak.Matches(text);
                txt.Paragraphs.Clear();
                txt.Paragraphs.Add(new Paragraph());
                txt.Paragraphs[0].Portions.Clear();
                txt.Paragraphs[0].Portions.Add(port);
                txt.Paragraphs[0].HasBullet = false;
                if (matches != null && matches.Count > 0)
                {
                    int length = text.Length;
                    int lastIndex = -1;
                    int countMatch = matches.Count;
                    // Tries cut points from the end backward, using the full text first, and stops
                    // at the first prefix whose height is below the limit. Example: if "Alpha beta
                    // gamma" is too tall but "Alpha beta " fits, the result is "Alpha beta...".
                    for (int k = countMatch - 1; k >= 0; k--)
                    {
                        Match ma = matches[k];
                        lastIndex = ma.Index;
                        if (k == countMatch - 1)
                        {
                            lastIndex = length;
                        }
                        string newText = text.Substring(0, lastIndex);
                        port.Text = newText;
                        if (shape.Height < height)
                        {
                            if ((lastIndex) >= length)
                            {
                                break;
                            }
                            else
                            {
                                // TrimEnd with an empty array strips white space, so the ellipsis
                                // sits directly after the last word.
                                port.Text = port.Text.TrimEnd(new char[] { }) + "...";
                                break;
                            }
                        }
                        if (k == 0)
                        {
                            lastIndex = -1;
                        }
                    }
                    // When no prefix fit, the full text is restored and shrunk into the shape with
                    // FitTextToShape.
                    if (lastIndex < 0)
                    {
                        lastIndex = length - 1;
                        port.Text = text;
                        txt.FitTextToShape();
                        return;
                    }
                }
                else
                {
                    // With no word boundaries to cut at, the shape is set to the limit height and
                    // the text is shrunk to fit.
                    shape.Height = height;
                    port.Text = text;
                    txt.FitTextToShape();
                }
            }
        }
        public void ParseTextFrameLinks(Aspose.Slides.Shape shape, Func<string, string> onForceURL = null)
        {
            //-> Use default force filter if it is not defined
            if (onForceURL == null)
            {
                onForceURL = new Func<string, string>(url => {
                    try
                    {
                        System.Uri uri = new System.Uri(url);
                        bool flagValid = false;
                        if (uri.Scheme == System.Uri.UriSchemeHttp ||
                            uri.Scheme == System.Uri.UriSchemeHttps ||
                            uri.Scheme == System.Uri.UriSchemeFtp ||
                            uri.Scheme == System.Uri.UriSchemeMailto)
                        {
                            flagValid = true;
                        }
                        if (!flagValid)
                        {
                            url = String.Format("http://{0}", url);
                        }
                    }
                    catch (Exception)
                    {

                    }
                    return url;
                }
                );
            }


            TextFrame txt = shape.TextFrame;
            if (txt != null)
            {
                LinkCollection lCol = txt.Links;
                string text = CLibraryUtils.ForceString(txt.Text);
                var matches = this.PatternWebAddress.Matches(text);
                if (matches != null)
                {
                    string link;
                    // Each match becomes an external hyperlink over its character range in the
                    // frame text; an empty result from the normalizer skips that match.
                    foreach (Match ma in matches)
                    {
                        link = ma.Groups[0].Value;
                        link = onForceURL(link);
                        if (CLibraryUtils.ForceString(link) != "")
                        {
                            var linkToURL = lCol.AddLink();
                            linkToURL.Begin = ma.Index;
                            linkToURL.End = ma.Index + ma.Length + 1;
                            linkToURL.SetExternalHyperlink(link);
                        }
                    }
                }
            }
        }
        public void OnRenderShapeFitContent(string content, CPosition position, CLayoutSlideBase layout, Dictionary<string, object> renderArgs,
            Action<Aspose.Slides.Shape> onShapeCreated = null, int level = 0)
        {
            if (renderArgs == null)
            {
                renderArgs = new Dictionary<string, object>();
            }
            // Level 0 is the first slide for this content; each recursive call for overflow text
            // passes a higher level.
            bool firstSlideContent = (level == 0);
            // renderArgs must already hold "Slide" and "Position" entries, since the indexer
            // throws KeyNotFoundException otherwise.
            Slide slideCurrent = renderArgs["Slide"] as Slide;
            int position2 = (int)renderArgs["Position"];
            
            // With no current slide, a new content slide is cloned at the shared position, which
            // then advances. Tokens from a "SlideShapeTokens" entry, if present, are applied only
            // to slides created here.
            if (slideCurrent == null)
            {
                //-> Apply Tokens in 1st available slide
                Dictionary<string, string> tokensSlide = null;
                if (renderArgs.ContainsKey("SlideShapeTokens"))
                {
                    tokensSlide = renderArgs["SlideShapeTokens"] as Dictionary<string, string>;
                }

                slideCurrent = CloneSlide(layout, ref position2, tokensSlide);
            }
            // Written back at once so the caller and later handlers see the new slide and the
            // advanced position.
            renderArgs["Slide"] = slideCurrent;
            renderArgs["Position"] = position2;
            Aspose.Slides.Shape shapeTxtAuto = slideCurrent.FindShape("%%TARGET%%");
            int baseY = layout.StartPosition.Y;
            bool hasNotFoundTxtBoxTarget = (shapeTxtAuto == null);
            // Without a "%%TARGET%%" shape, a box is created at position.X that runs from the
            // layout's start Y for the layout height, narrowed by position.X. Otherwise the found
            // shape's Y is the baseline and its alternative text is cleared.
            if (hasNotFoundTxtBoxTarget)
            {
                shapeTxtAuto = slideCurrent.Shapes.AddRectangle(position.X, layout.StartPosition.Y,
                                                        layout.Size.Width - position.X, layout.Size.Height);
                shapeTxtAuto.AddTextFrame("");
                this.SetTextFrameValue(shapeTxtAuto.TextFrame, layout, "", false);
            }
            else
            {
                baseY = shapeTxtAuto.Y;
                shapeTxtAuto.AlternativeText = "";
            }

            TextFrame newText = shapeTxtAuto.TextFrame;
            // Empties the text but keeps one portion, so the new text inherits that portion's
            // formatting.
            Paragraph parAuto = newText.Paragraphs[0];
            Portion portExact = parAuto.Portions[0];
            portExact.Text = "";
            parAuto.Portions.Clear();
            parAuto.Portions.Add(portExact);
            int length = content.Length;
            int lastIndex = -1;
            var matches = this.PatternWordBreak.Matches(content);
            int shapeYHeightTotal = (shapeTxtAuto.Y + shapeTxtAuto.Height);
            int layoutYHeightTotal = (layout.StartPosition.Y + layout.Size.Height);
            // On the first slide the box may reach below the layout, so only the part above the
            // layout bottom counts. Example: layout Y 100, height 500 (bottom 600) and shape Y
            // 150, height 500 (bottom 650) give 500 - 50 = 450. Overflow slides use the full
            // layout height.
            int expectedHeight = (firstSlideContent ? shapeTxtAuto.Height - (shapeYHeightTotal - layoutYHeightTotal) : layout.Size.Height);
            bool flagNoMoreContent = false;
            // Set before any recursion, so after the call it refers to the text shape on the last
            // slide used.
            renderArgs["LastRenderedTextShape"] = shapeTxtAuto;
            if (matches != null && matches.Count > 0)
            {
                newText.FitShapeToText = true;

                // Same backward search as TruncateText: the longest prefix ending at a word
                // boundary whose height is below expectedHeight stays on this slide.
                for (int k = matches.Count - 1; k >= 0; k--)
                {
                    Match ma = matches[k];
                    lastIndex = ma.Index;
                    if (k == matches.Count - 1)
                    {
                        lastIndex = length;
                    }
                    string newTextContent = content.Substring(0, lastIndex);
                    portExact.Text = newTextContent;
                    if (shapeTxtAuto.Height < expectedHeight)
                    {
                        break;
                    }
                    else
                    {
                        if (k == 0)
                        {
                            lastIndex = -1;
                        }
                    }
                }
                // When no prefix fits, all content is shrunk into this shape and nothing
                // overflows.
                if (lastIndex < 0)
                {
                    lastIndex = length - 1;
                    portExact.Text = content;
                    newText.FitTextToShape();
                }
                // Y is restored because fitting may have moved the shape.
                shapeTxtAuto.Y = baseY;
                // If the cut falls short of the end, the rest from the cut point onward goes to a
                // new slide, since clearing "Slide" forces a clone at the next position. When the
                // full text fits, lastIndex equals length and this is skipped.
                if ((lastIndex + 1) < length)
                {
                    content = content.Substring(lastIndex);
                    renderArgs["Slide"] = null;
                    OnRenderShapeFitContent(content, position, layout, renderArgs, onShapeCreated, level + 1);
                }
                else
                {
                    flagNoMoreContent = true;
                }
            }
            else
            {
                // With no word boundaries, the box gets the expected height and the text is shrunk
                // into it on this slide.
                shapeTxtAuto.Height = expectedHeight;
                portExact.Text = content;
                newText.FitTextToShape();
                flagNoMoreContent = true;
            }
            // Called only for boxes created here, after their text is set. Because recursion runs
            // first, callbacks fire from the last overflow slide back to the first.
            if (hasNotFoundTxtBoxTarget && onShapeCreated != null)
            {
                onShapeCreated(shapeTxtAuto);
            }

            // Only the call that places the final piece of text moves the cursor, to just below
            // that shape; when "Current" is absent, it is set to the layout origin instead.
            if (flagNoMoreContent)
            {
                CPosition current = renderArgs["Current"] as CPosition;
                if (current == null)
                {
                    current = new CPosition() { X = layout.StartPosition.X, Y = layout.StartPosition.Y };
                }
                else
                {
                    current.Y = shapeTxtAuto.Y + shapeTxtAuto.Height;
                }
                renderArgs["Current"] = current;
            }
        }
        #endregion Text Utility


        #region Events

        protected virtual void ApplySlideEvent(EventConfigureSlide e, object item, Aspose.Slides.Slide slide)
        {
            if (e != null)
            {
                // Passes this exporter, the data object and the slide to the handler.
                e(this, item, slide);
            }
        }
        #endregion Events
        protected bool HasTemplateSlide(string layoutID)
        {
            // False until Init has built the lookup.
            return this.m_lookupLayoutSlide != null && this.m_lookupLayoutSlide.ContainsKey(layoutID);
        }
        #endregion



        #region Static - Utility
        /// <summary>
        /// Converts cm size measurements to picas
        /// </summary>
        /// <param name="value">the size in cm</param>
        /// <returns>a rounded integer of the size in picas</returns>
        public static int ConvertFromCM(double value)
        {
            int intResult = 0;

            // Example: 1 gives 1 / 0.0044 ≈ 227.3, rounded up to 228.
            intResult = (int)System.Math.Ceiling(value / 0.0044);

            return intResult;
        }

        /// <summary>
        /// Converts pixel size measurements to picas
        /// </summary>
        /// <param name="value">the size in pixels</param>
        /// <returns>a rounded integer of the size in picas</returns>
        public static int ConvertFromPixel(int value)
        {
            int intResult = 0;

            // Example: 100 gives about 592.7, rounded up to 593.
            intResult = (int)System.Math.Ceiling(value / 0.168720379146919);

            return intResult;
        }
        #endregion Static - Utility
    }
}
