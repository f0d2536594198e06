/*
 * Fills Aspose.Slides export slides. It finds a template slide by the marker text in its notes and
 * writes text into shapes, raising each ® as its own portion. It colours table rows and draws a
 * clock image with an optional hour badge. It also holds option and value types used when
 * rendering workflow summaries, and a legend renderer that finds its placeholder shapes by alt
 * text and caches participant colours. The slide helpers change the presentation in place and
 * return only the shapes they find or add.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Aspose.Words;
using Aspose.Words.Tables;
using Welravia.Library.Utils;
using Welravia.Library.Utils.CSharp;
using Project993.Business.Entities.Generated;
using Project993.Business.Entities;
using Base.Business.Entities.Generated;
using Base.Business.Entities;
using Project993.Service.Client;
using Base.Service.Client;
using System.Drawing;
using Aspose.Slides;
using Aspose.Slides.Pptx;

namespace Project993
{
    public partial class CReportHandler993 : CReportHandlerBase
    {
        /// <summary>
        /// Holds a time split into hour, minute and second parts plus a display string; a new
        /// instance starts at zero with an empty display.
        /// </summary>
        public class CTimespan993
        {
            public decimal Hour { get; set; }
            public decimal Minute { get; set; }
            public decimal Second { get; set; }
            public string Display { get; set; }

            public CTimespan993()
            {
                Hour = 0;
                Minute = 0;
                Second = 0;
                Display = "";
            }
        }

        /// <summary>
        /// Returns the first slide whose notes text equals search exactly, or null when no slide
        /// matches.
        /// </summary>
        private SlideEx findSlideByID(PresentationEx pres, string search)
        {
            SlideEx slide = null;

            foreach (SlideEx slideItem in pres.Slides)
            {
                // Slides without a notes slide or notes text frame are skipped rather than
                // compared.
                if (slideItem.NotesSlide != null)
                {
                    if (slideItem.NotesSlide.NotesTextFrame != null && CLibraryUtils.ForceString(slideItem.NotesSlide.NotesTextFrame.Text).Equals(search))
                    {
                        //Reset the content of notes slide as the identifier has been captured
                        slideItem.NotesSlide.NotesTextFrame.Text = "";

                        // Clearing the notes before this point means a second search for the same
                        // marker will not find this slide again.
                        slide = slideItem as SlideEx;

                        break;
                    }
                }
            }

            return slide;
        }

        /// <summary>
        /// Passing null for isBold leaves the portion's existing bold setting as it is.
        /// </summary>
        private void setTextFrameValue(ShapeEx shape, string val)
        {
            setTextFrameValue(shape, val, null);
        }

        private void setTextFrameValue(ShapeEx shape, string val, bool? isBold)
        {
            // The shape is expected to be an AutoShapeEx; otherwise the as-cast yields null and
            // reading TextFrame fails.
            TextFrameEx txtFrame = (shape as AutoShapeEx).TextFrame;
            setTextFrameValue(txtFrame, val, isBold);
        }

        private void setTextFrameValue(TextFrameEx txtFrame, string val)
        {
            setTextFrameValue(txtFrame, val, null);
        }

        /// <summary>
        /// Writes val into the first portion of the first paragraph, so the frame must already hold
        /// at least one paragraph with one portion; any other paragraphs and portions are left
        /// untouched.
        /// </summary>
        private void setTextFrameValue(TextFrameEx txtFrame, string val, bool? isBold)
        {
            val = CLibraryUtils.ForceString(val);
            ParagraphEx par = txtFrame.Paragraphs[0];
            PortionEx p = par.Portions[0];
            p.Text = val;
            // Only true turns bold on; false does not clear bold that the template portion already
            // has.
            if (isBold != null && isBold != null && isBold.Value)
            {
                p.RawFontBold = NullableBool.True;
            }

            // Example: "Brand® X" becomes "Brand®%%REG%% X", which splits into "Brand®" and " X".
            // The first gives a "Brand" portion and a raised "®" portion, and the second a plain "
            // X" portion. A lone "®" yields the raised portion plus an empty trailing one.
            if (val.Contains("®"))
            {
                string[] regArray = val.Replace("®", "®%%REG%%").Split(new string[] { "%%REG%%" }, StringSplitOptions.None);
                // p is removed from the paragraph here but is still referenced as the source for
                // every new portion built below.
                par.Portions.Clear();
                PortionEx clonePortion = null;
                foreach (string regItem in regArray)
                {
                    clonePortion = null;
                    if (regItem.EndsWith("®"))
                    {
                        // A piece that is only "®" adds no text portion before the raised mark.
                        if (regItem.Length > 1)
                        {
                            clonePortion = new PortionEx(p);
                            clonePortion.Text = regItem.Substring(0, regItem.Length - 1);
                            par.Portions.Add(clonePortion);
                        }

                        clonePortion = new PortionEx(p);
                        // An escapement of 30 lifts the mark above the baseline.
                        clonePortion.RawEscapement = 30;
                        clonePortion.Text = "®";
                        par.Portions.Add(clonePortion);
                    }
                    else
                    {
                        clonePortion = new PortionEx(p);
                        clonePortion.Text = regItem;
                        par.Portions.Add(clonePortion);
                    }
                }
            }
        }

        /// <summary>
        /// Paints every cell in the row with one fill; the caller passes the row's parity, so
        /// alternating calls give striped rows.
        /// </summary>
        private void setRowCellBackground(RowEx row, bool even)
        {
            Color color = even ? TableRowEven : TableRowOdd;

            for (int i = 0; i < row.Count; i++)
            {
                CellEx cell = row[i] as CellEx;
                cell.FillFormat.SolidFillColor.Color = color;
            }
        }

        private void setDividerRowCellBackground(RowEx row)
        {
            setDividerRowCellBackground(row, false);
        }

        /// <summary>
        /// Inline dividers get only the inline fill. Other dividers also make every existing
        /// portion bold and apply the divider text colour. Text added to the row after this call
        /// does not get that styling, so cell text should be set first.
        /// </summary>
        private void setDividerRowCellBackground(RowEx row, bool isInline)
        {
            var color = isInline ? TableDividerInlineRow : TableDividerRow;

            for (int i = 0; i < row.Count; i++)
            {
                CellEx cell = row[i] as CellEx;
                cell.FillFormat.SolidFillColor.Color = color;

                if ((!isInline) && cell.TextFrame != null)
                {
                    if (cell.TextFrame.Paragraphs != null)
                    {
                        foreach (ParagraphEx parItem in cell.TextFrame.Paragraphs)
                        {
                            foreach (PortionEx p in parItem.Portions)
                            {
                                p.RawFontBold = NullableBool.True;
                                p.FillFormat.SolidFillColor.Color = TableDividerRowTextColor;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Resets every portion in each cell to non-bold black. Unlike the divider method, it does
        /// not check for a missing text frame, so every cell needs one.
        /// </summary>
        private void styleTableRowCells(RowEx row)
        {
            for (int i = 0; i < row.Count; i++)
            {
                CellEx cell = row[i] as CellEx;

                TextFrameEx txtFrame = cell.TextFrame;

                foreach (ParagraphEx parItem in txtFrame.Paragraphs)
                {
                    foreach (PortionEx p in parItem.Portions)
                    {
                        p.RawFontBold = NullableBool.False;
                        p.FillFormat.SolidFillColor.Color = Color.Black;
                    }
                }
            }
        }

        /// <summary>
        /// Maps an integer key to the pair of scenario values collected for that key.
        /// </summary>
        protected class CWorkflowExportSummaryLookup993 : Dictionary<int, CWorkflowExportSummary993>
        {
            public CWorkflowExportSummaryLookup993()
                : base()
            {
                
            }
        }

        /// <summary>
        /// Values are stored as object and stay null until one of the init methods boxes a zero.
        /// Readers must unbox to the matching type, because unboxing a boxed int as decimal throws
        /// InvalidCastException.
        /// </summary>
        protected class CWorkflowExportSummary993
        {
            public object UserScenarioValue { get; set; }
            public object CompScenarioValue { get; set; }

            public CWorkflowExportSummary993()
            {
                UserScenarioValue = null;
                CompScenarioValue = null;

            }

            public void InitDefaultInt()
            {
                int def = 0;
                UserScenarioValue = def;
                CompScenarioValue = def;
            }

            public void InitDefaultDecimal()
            {
                decimal dec = 0;
                UserScenarioValue = dec;
                CompScenarioValue = dec;
            }

        }

        /// <summary>
        /// Adds a clock picture centred in the writable area and, for durations of more than one
        /// hour, a round hour badge to its left. It returns both shapes in the result object.
        /// </summary>
        public static CExportClockRenderResult993 RenderClockDuration(CReportHandler993 reportHandler,
            PresentationEx presentation, SlideEx slide, decimal totalWorkflowTime, float x, float y, float offsetWritableX, float writableWidth, float? imageScaleFactor)
        {
            var ret = new CExportClockRenderResult993();

            PictureFrameEx pFrameClock = null;
            int shapeIndex;

            string hourStringClock = "";
            var timespan = ConvertToTimespanDetail(totalWorkflowTime, true, false, false);
            // The image is chosen by whole minutes, with the fraction truncated. For example, 1h
            // 0m picks "60", 2h 5m picks "5", which is then padded to "05", and 0h 30m picks "30".
            hourStringClock = ((int)(timespan.Minute == 0 && timespan.Hour == 1 ? 60 : timespan.Minute)).ToString();
            if (hourStringClock.Length < 2)
            {
                hourStringClock = "0" + hourStringClock;
            }
            // The file path is resolved through the current HTTP request, so this only runs inside
            // a web request, and Image.FromFile throws if no image exists for that minute value.
            string importImage = HttpContext.Current.Server.MapPath(string.Format("~/{0}clock/time_{1}.png", CAppManager.ImageSkinPath, hourStringClock));

            // A null scale factor draws the image at its native pixel size.
            float scale = (imageScaleFactor != null && imageScaleFactor != null) ? imageScaleFactor.Value : 1f;

            using (Image wordClockImage = Image.FromFile(importImage))
            {
                ImageEx imgClock = presentation.Images.AddImage(wordClockImage);

                int width = (int)(wordClockImage.Width * scale);
                int height = (int)(wordClockImage.Height * scale);

                // The frame is placed 4 units below y; its X is replaced just below.
                shapeIndex = slide.Shapes.AddPictureFrame(ShapeTypeEx.Rectangle, x, y + 4.0f, width, height, imgClock);
                pFrameClock = slide.Shapes[shapeIndex] as PictureFrameEx;
                pFrameClock.LineFormat.FillFormat.FillType = FillTypeEx.NotDefined;
            }

            ret.ClockIcon = pFrameClock;
            // Centres the clock in the writable area. With an offset of 50, a width of 400 and a
            // clock 40 wide, X = 50 + 200 - 20 = 230.
            pFrameClock.X = (offsetWritableX + writableWidth / 2) - pFrameClock.Width / 2;

            if (timespan.Hour > 0)
            {
                // An exact 1h 0m is already shown as the 60-minute clock face, so no badge is
                // drawn for it.
                if (!(timespan.Hour == 1 && timespan.Minute == 0))
                {
                    // The 20x20 ellipse sits 4 units left of the clock and is vertically centred
                    // on it.
                    shapeIndex = slide.Shapes.AddAutoShape(ShapeTypeEx.Ellipse, pFrameClock.X - 20 - 4, pFrameClock.Y + pFrameClock.Height / 2 - 10, 20, 20);
                    AutoShapeEx hShape = slide.Shapes[shapeIndex] as AutoShapeEx;

                    // The hour count is truncated to an integer, for example "2h".
                    hShape.TextFrame.Text = string.Format("{0}h", (int)timespan.Hour);
                    SetTextFrameStyle(hShape.TextFrame, 8.5f, Color.White, true);
                    hShape.TextFrame.CenterText = true;
                    hShape.TextFrame.WrapText = false;
                    hShape.TextFrame.TextVerticalType = TextVerticalTypeEx.Horizontal;

                    hShape.LineFormat.FillFormat.FillType = FillTypeEx.NoFill;
                    hShape.FillFormat.FillType = FillTypeEx.Solid;
                    hShape.FillFormat.SolidFillColor.Color = reportHandler.TextSecondaryColor;

                    // HourIcon is assigned only on this path; otherwise it is left as the result
                    // object was created.
                    ret.HourIcon = hShape;
                }
            }

            return ret;
        }

        /// <summary>
        /// Extends the base template row with three flags, which default to false, false and an
        /// empty footnote.
        /// </summary>
        protected class CTableTemplateRow993 : CTableTemplateRow
        {
            public bool IsReuseRowStyle { get; set; }
            public bool IsMergeAllCells { get; set; }
            public string HeadingFootNote { get; set; }

            public CTableTemplateRow993()
                : base()
            {
                IsReuseRowStyle = false;
                IsMergeAllCells = false;
                HeadingFootNote = "";
            }
        }

        /// <summary>
        /// For reusable rendering of a workflow export summary - items, stages, process
        /// </summary>
        protected class CWorkflowExportSummaryStepsRenderOption
        {
            public List<string> HeadingRowValues { get; set; }
            public int ColumnCount { get; set; }
            public string SearchShapeID { get; set; }
            public string SlideTitle { get; set; }

            public bool IsPrefixStepNumber { get; set; }
            public bool IsAppendSectionDuration { get; set; }
            public bool IsWorkflowModeSimple { get; set; }
            public CEScenario993 Scenario { get; set; }
            public CEScenarioWorkflowSummary993[] ScenarioWorkflowSummaryList { get; set; }
            /// <summary>
            /// These queues are filled from inside the assembly and drained one key at a time by
            /// GetNextKey.
            /// </summary>
            public Queue<string> PrefixKeys { get; internal set; }
            public Queue<string> SuffixKeys { get; internal set; }
            public CWorkflowExportSummaryStepsRenderOption()
            {
                Init();
            }

            /// <summary>
            /// The title, search ID and column count are applied after Init, so they override its
            /// defaults.
            /// </summary>
            public CWorkflowExportSummaryStepsRenderOption(string mSlideTitle, string shapeID, int mColumnCount)
            {
                Init();
                SearchShapeID = shapeID;
                ColumnCount = mColumnCount;
                SlideTitle = mSlideTitle;
            }

            public DelegateRenderSlideExtDetails SlideRenderCallback { get; set; }

            /// <summary>
            /// Collections start empty rather than null, and both step-number prefixes and section
            /// durations are turned on by default.
            /// </summary>
            protected void Init()
            {
                ColumnCount = 0;
                SearchShapeID = null;
                Scenario = null;
                ScenarioWorkflowSummaryList = new CEScenarioWorkflowSummary993[0];
                SlideTitle = "";
                HeadingRowValues = new List<string>();
                IsPrefixStepNumber = true;
                IsAppendSectionDuration = true;
                IsWorkflowModeSimple = false;
                PrefixKeys = new Queue<string>();
                SuffixKeys = new Queue<string>();
                SlideRenderCallback = null;
            }

            /// <summary>
            /// Dequeues from the prefix or suffix queue in first-in, first-out order. Each key is
            /// returned only once, and null comes back when the chosen queue is empty.
            /// </summary>
            public string GetNextKey(bool isPrefixKey)
            {
                string ret = null;

                if (isPrefixKey && PrefixKeys != null && PrefixKeys.Any())
                {
                    ret = PrefixKeys.Dequeue();
                }
                else if ((!isPrefixKey) && SuffixKeys != null && SuffixKeys.Any())
                {
                    ret = SuffixKeys.Dequeue();
                }

                return ret;
            }
        }

        /// <summary>
        /// Renderer to draw the workflow legend on the last screen or all screen.
        /// </summary>
        private partial class CExportWorkflowLegendRenderer
        {
            /// <summary>
            /// Set to false by Init.
            /// </summary>
            private bool m_isRemoved = false;
            private CReportHandler993 m_reportHandler;
            private PresentationEx m_presentation;
            private SlideEx m_slide;
            private ShapeEx m_container;
            private ShapeEx m_floorLayout;

            /// <summary>
            /// Width available for rendering
            /// </summary>
            private float m_writableWidth;

            /// <summary>
            /// Offset X when rendering
            /// </summary>
            private float m_offsetWritableX;


            /// <summary>
            /// Controls where the next legend item goes as it Y plus margin
            /// </summary>
            private float m_currentLegendLineItemY = 0;


            /// <summary>
            /// Init sets this to -1.
            /// </summary>
            private float m_legendStartY;

            /// <summary>
            /// Cache color of participants from ID
            /// </summary>
            private Dictionary<int, Color> m_lookupParticipantColor;

            /// <summary>
            /// Set to true to render legends in full size shape without the image
            /// </summary>
            public bool IsRenderFullScreenScenarioSteps { get; set; }

            /// <summary>
            /// Init reads m_container's size and position, so the slide is expected to contain a
            /// shape with the legend alt text.
            /// </summary>
            public CExportWorkflowLegendRenderer(CReportHandler993 reportHandler, PresentationEx pres, SlideEx slide)
            {
                m_reportHandler = reportHandler;
                m_presentation = pres;
                m_slide = slide;
                m_container = m_slide.FindShapeByAltText("%%LAYOUT_LEGEND%%");
                m_floorLayout = m_slide.FindShapeByAltText("%%LAYOUT_IMAGE%%");
                Init();
            }


            protected void Init()
            {
                m_isRemoved = false;
                // Uses 96% of the container width and starts 1% past its X. For a container at X
                // 100 that is 500 wide, drawing starts at 101 with 480 available.
                m_writableWidth = m_container.Width * 0.96F;
                m_offsetWritableX = m_container.X * 1.01F;
                m_currentLegendLineItemY = 0f;
                m_legendStartY = -1f;
                IsRenderFullScreenScenarioSteps = false;
            }


            /// <summary>
            /// The lookup is created on first use and reused for the life of the renderer.
            /// </summary>
            public Color GetParticipantColor(int participantID)
            {
                Color color;

                if (m_lookupParticipantColor == null)
                {
                    m_lookupParticipantColor = new Dictionary<int, Color>();
                }

                if (m_lookupParticipantColor.ContainsKey(participantID))
                {
                    color = m_lookupParticipantColor[participantID];
                }
                else
                {
                    // White is kept when the participant has no hex colour set.
                    color = Color.White;
                    try
                    {
                        var dataSet = (CProjectHandler993)CAppManager.ProjectHandler;
                        var participant = dataSet.WorkflowParticipants.FirstOrDefault(o => o.ParticipantID == participantID);
                        // A missing participant makes this line throw, and the catch below turns
                        // that, like an invalid hex string, into white.
                        if (CLibraryUtils.ForceString(participant.IconHexColor) != "")
                        {
                            color = ColorTranslator.FromHtml(participant.IconHexColor);
                        }
                    }
                    catch (Exception)
                    {
                        color = Color.White;
                    }

                    // Fallback white is cached as well, so later calls for this ID on the same
                    // renderer return white without reading the participant data again.
                    m_lookupParticipantColor.Add(participantID, color);
                }

                return color;
            }
        }
    }
}
