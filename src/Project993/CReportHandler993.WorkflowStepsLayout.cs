/*
 * Renders a workflow-steps slide from one scenario's steps. Steps are first grouped by section.
 * Each map render configuration then becomes a placement slot, positioned inside the area of a
 * placeholder shape marked by its alternative text. The project's workflow sections are then
 * walked in order. Each step whose template/step key maps to a slot with free space gets a map
 * image, its step number and a duration label, while the legend renderer writes section headings
 * and step rows. The step counter moves on for each scenario step in a listed section, drawn or
 * not, so legend and map numbers match scenario order.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.SessionState;
using System.Web.Services;
using System.Xml.XPath;

using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Drawing.Text;
using System.Drawing.Drawing2D;

using Core.Global;

using Welravia.Web.Utils;
using CalculationEngine;
using Project10.Business.Entities;
using Project10.Business.Entities.ReportObjects;
using Project10.Service.Client;
using Project984.Business.Objects.Reporting.Slide;
using Project993.Business.Entities;

using Welravia.Library;


using Aspose.Slides.Pptx;
using Welravia.Library.Utils;
using Project993.Business.Entities.ReportObjects;

namespace Project993
{
    public partial class CReportHandler993 : CReportHandlerBase
    {
        /// <summary>
        /// Draws directly onto the given slide and presentation; summaryList supplies per-section
        /// totals for the legend headings and may be null.
        /// </summary>
        private void renderSlideLayoutWorkflowSteps(PresentationEx pres, SlideEx slide, bool isScenario, CEScenario993 scenario,
            CEScenarioWorkflowSummary993[] summaryList, decimal totalWorkflowTime, int totalParticipantsInvolved)
        {
            CExportWorkflowLegendRenderer workflowLegendRenderer = new CExportWorkflowLegendRenderer(this, pres, slide) { IsRenderFullScreenScenarioSteps = true };

            // Buckets the scenario's steps by SectionID, keeping their original order within each
            // section; the section loop below reads these buckets.
            Dictionary<int, CEScenarioWorkflowStep993s> scenarioWorkflowStepSectionDictionary = new Dictionary<int, CEScenarioWorkflowStep993s>();

            CEScenarioWorkflowStep993s _temp;
            // A null WorkflowSteps array is treated as empty, so no steps are drawn but section
            // headings still depend on drawn steps.
            foreach (CEScenarioWorkflowStep993 item in scenario.WorkflowSteps ?? new CEScenarioWorkflowStep993[0])
            {
                _temp = null;
                if (scenarioWorkflowStepSectionDictionary.ContainsKey(item.SectionID))
                {
                    _temp = scenarioWorkflowStepSectionDictionary[item.SectionID];
                }
                else
                {
                    _temp = new CEScenarioWorkflowStep993s();
                    scenarioWorkflowStepSectionDictionary.Add(item.SectionID, _temp);
                }

                _temp.Add(item);
            }

            // The placeholder's position and size define the layout area, and every slot position
            // below is computed relative to it.
            var shapeMapImage = slide.FindShapeByAltText("%%LAYOUT_IMAGE%%");

            float layoutWidth = shapeMapImage.Width;
            float layoutHeight = shapeMapImage.Height;

            int stepCounter = 1;

            int runningMapObjectID = 0;
            CEWorkflowStep993 step;
            int mapRenderGroupID;

            CExportLayoutRenderDetail993 renderDetail;
            int maxRows;



            // Horizontal gap between images in a row is 1% of the slide width.
            float airBetween = pres.SlideSize.Size.Width * 0.01f;

            if (IncludeWorkflowLayoutLegend)
            {
                workflowLegendRenderer.RenderGeneralDetails(totalWorkflowTime, totalParticipantsInvolved, scenario.WorkflowParticipantBreakdown);
            }
            else
            {
                workflowLegendRenderer.Remove();
                // With the legend removed, the layout area shifts right by 15% of the slide width;
                // this must happen before the configuration loop, which copies shapeMapImage.X
                // into each slot's OffsetX.
                shapeMapImage.X += pres.SlideSize.Size.Width * 0.15f;
            }

            // Nulify null
            if (summaryList == null)
            {
                // Ensures the Where filter used for section headings never runs on null.
                summaryList = new CEScenarioWorkflowSummary993[0];
            }

            var renderConfigurations = ProjectHandler.WorkflowMapRenderConfigurations;
            var renderDetails = new Dictionary<int, CExportLayoutRenderDetail993>();
            var workflowStepRenderPositions = new Dictionary<string, int>();

            // Find all hide state return steps
            Dictionary<int, bool> returnHideStateSteps = new Dictionary<int, bool>();

            // Steps flagged as not time based are collected by their lookup key so their duration
            // label can be blanked later.
            var workflowSteps = ProjectHandler.LookupWorkflowSteps;

            foreach (int key in workflowSteps.Keys)
            {
                step = workflowSteps[key];
                if (step != null && step.IsTimeBased == false)
                {
                    returnHideStateSteps.Add(key, true);
                }
            }

            foreach (CEWorkflowMapRenderConfiguration993 renderConfiguration in renderConfigurations)
            {
                // Slots are stored by RenderID, and step keys map to this same ID.
                mapRenderGroupID = renderConfiguration.RenderID;

                renderDetail = new CExportLayoutRenderDetail993();

                // Two rows is the default unless the configuration supplies a positive row limit.
                maxRows = 2;

                if (renderConfiguration.ExportMaxVisibleRows != null && renderConfiguration.ExportMaxVisibleRows != null && renderConfiguration.ExportMaxVisibleRows != null && renderConfiguration.ExportMaxVisibleRows > 0)
                {
                    maxRows = renderConfiguration.ExportMaxVisibleRows.Value;
                }

                // Exception for these
                if (renderConfiguration.MaxVisible <= 2)
                {
                    // Configurations showing two or fewer items always use a single row,
                    // overriding any export row setting.
                    maxRows = 1;
                }

                renderDetail.MaxVisible = renderConfiguration.MaxVisible;
                // Items per row is MaxVisible spread over the rows, rounded up: MaxVisible 5 with
                // 2 rows gives ceil(2.5) = 3 per row.
                renderDetail.MaxRowItemCount = (int)Math.Ceiling(renderConfiguration.MaxVisible / (maxRows * 1d));

                renderDetail.OffsetX = shapeMapImage.X;
                renderDetail.OffsetY = shapeMapImage.Y;

                // The slot's start point is the layout origin plus a fraction of the layout size,
                // e.g. offset X 100, width 400 and PointStartPctX 0.25 give X = 200.
                renderDetail.X = renderDetail.OffsetX + (layoutWidth * (float)renderConfiguration.PointStartPctX);
                renderDetail.Y = renderDetail.OffsetY + (layoutHeight * (float)renderConfiguration.PointStartPctY);

                // Kept so the row-wrap code can return X to this column start.
                renderDetail.PointStartPctX = (float)renderConfiguration.PointStartPctX;

                renderDetail.NumRendered = 0;
                renderDetail.GroupCount = 0;

                renderDetails[renderConfiguration.RenderID] = renderDetail;

                if (renderConfiguration.MapRenderTemplateSteps != null)
                {
                    foreach (CEWorkflowMapRenderTemplateStep993 renderConfigurationStep in renderConfiguration.MapRenderTemplateSteps)
                    {
                        // Keys take the form "templateID_stepID"; if two configurations list the
                        // same key, the later one in the list wins.
                        string workflowRenderGroupKey = string.Format("{0}_{1}", renderConfigurationStep.TemplateID, renderConfigurationStep.StepID);

                        if (workflowStepRenderPositions.ContainsKey(workflowRenderGroupKey))
                        {
                            workflowStepRenderPositions[workflowRenderGroupKey] = mapRenderGroupID;
                        }
                        else
                        {
                            workflowStepRenderPositions.Add(workflowRenderGroupKey, mapRenderGroupID);
                        }
                    }
                }
            }

            // Base template always has a speical render template ID
            int scenarioBaseTemplateID = 0;
                           
            // Outside a scenario the keys are looked up with template ID 4; scenarios use their
            // own BaseTemplateID, passed to ForceInt with 0 as the default.
            if (!isScenario)
            {
                scenarioBaseTemplateID = 4;
            }
            else
            {
                scenarioBaseTemplateID = CLibraryUtils.ForceInt(scenario.BaseTemplateID, 0);
            }
                

            foreach (var _section in ProjectHandler.WorkflowSections)
            {

                // Makes sure the section heading is written only once, just before the legend row
                // of the first step actually drawn in the section.
                bool _gapFirst = true;

                int sectionID = _section.SectionID;

                var scenarioWorkflowSection = scenarioWorkflowStepSectionDictionary.ContainsKey(sectionID) ? scenarioWorkflowStepSectionDictionary[sectionID] : null;
                
                var sectionMapRenderLabel = "";


                // The map image path is resolved under the skin's map folder; sections without an
                // image name draw nothing.
                if (CLibraryUtils.ForceString(_section.MapImageName) != "")
                {
                    sectionMapRenderLabel = HttpContext.Current.Server.MapPath(string.Format("~/{0}map/{1}", CAppManager.ImageSkinPath, _section.MapImageName));
                }

                if (scenarioWorkflowSection != null && sectionMapRenderLabel != "")
                {
                    // Find the appropriate group
                    foreach (CEScenarioWorkflowStep993 item in scenarioWorkflowSection)
                    {
                        var templateStepID = item.StepID;

                        var configurationKey = string.Format("{0}_{1}", scenarioBaseTemplateID, templateStepID);

                        // Steps whose key has no configured slot are not drawn, but they still use
                        // up a step number below.
                        if (workflowStepRenderPositions.ContainsKey(configurationKey))
                        {
                            var renderID = workflowStepRenderPositions[configurationKey];

                            var renderSteps = renderDetails[renderID];
                            // When the slot reports no space, the step is skipped but its number
                            // is still consumed.
                            if (renderSteps.HasAvailableSpace())
                            {

                                bool hideTime = returnHideStateSteps.ContainsKey(templateStepID);

                                // GroupCount counts the items in the slot's current row and drives
                                // the wrap decision below.
                                renderSteps.GroupCount++;

                                // Show layout image
                                using (System.Drawing.Image imageBitmap = System.Drawing.Image.FromFile(sectionMapRenderLabel))
                                {

                                    var stepCirclePic = pres.Images.AddImage(imageBitmap);
                                    // The picture is drawn at 94% of the source image's pixel
                                    // size.
                                    var circleW = (int)(imageBitmap.Width * 0.94f);
                                    var circleH = (int)(imageBitmap.Height * 0.94f);

                                    runningMapObjectID = slide.Shapes.AddPictureFrame(ShapeTypeEx.Rectangle, renderSteps.X, renderSteps.Y, circleW, circleH, stepCirclePic);

                                    var pic = (PictureFrameEx)slide.Shapes[runningMapObjectID];

                                    // Clears the picture frame's outline fill.
                                    pic.LineFormat.FillFormat.FillType = FillTypeEx.NotDefined;

                                    // The number box is inset 10% from the picture's left edge and
                                    // spans 78% of its width; vertically it starts 40% down and is
                                    // 42% high.
                                    float numberX = renderSteps.X + (circleW * 0.1f);
                                    float numberY = 0f;
                                    float numberW = circleW * 0.78f;
                                    float numberH = 0f;

                                    numberY = renderSteps.Y + (circleH * 0.4f);
                                    numberH = circleH * 0.42f;


                                    runningMapObjectID = slide.Shapes.AddAutoShape(ShapeTypeEx.Rectangle, numberX, numberY, numberW, numberH);

                                    var stepNumberGB = (AutoShapeEx)slide.Shapes[runningMapObjectID];

                                    ClearDefaultAutoShapeStyles(stepNumberGB);

                                    // The number shown is stepCounter, the same value passed to
                                    // the legend row, so map and legend agree.
                                    stepNumberGB.TextFrame.Text = "" + stepCounter;
                                    stepNumberGB.TextFrame.AnchoringType = TextAnchorTypeEx.Top;
                                    stepNumberGB.TextFrame.AutofitType = TextAutofitTypeEx.None;
                                    stepNumberGB.TextFrame.CenterText = true;

                                    var texthPara = stepNumberGB.TextFrame.Paragraphs[0];

                                    texthPara.ParagraphFormat.DefaultPortionFormat.FontHeight = 10;
                                    texthPara.ParagraphFormat.DefaultPortionFormat.FontBold = NullableBool.True;

                                    // The duration label covers the top quarter of the picture;
                                    // its vertical nudge is 2% of the slot's current Y, not of the
                                    // picture height.
                                    runningMapObjectID = slide.Shapes.AddAutoShape(ShapeTypeEx.Rectangle, renderSteps.X, renderSteps.Y + (renderSteps.Y * 0.02f), circleW, circleH * 0.25f);
                                    var labelPlaceGB = (AutoShapeEx)slide.Shapes[runningMapObjectID];

                                    ClearDefaultAutoShapeStyles(labelPlaceGB);

                                    // Non-time-based steps get a single space instead of a
                                    // formatted duration.
                                    labelPlaceGB.TextFrame.Text = hideTime ? " " : ConvertToTimespan(
                                        item.DurationSeconds, false, true);
                                    labelPlaceGB.TextFrame.AnchoringType = TextAnchorTypeEx.Top;
                                    labelPlaceGB.TextFrame.AutofitType = TextAutofitTypeEx.None;
                                    labelPlaceGB.TextFrame.CenterText = true;
                                    var textPara = labelPlaceGB.TextFrame.Paragraphs[0];

                                    textPara.ParagraphFormat.DefaultPortionFormat.FontHeight = 7;
                                    textPara.ParagraphFormat.DefaultPortionFormat.FontBold = NullableBool.True;
                                    textPara.Portions[0].FillFormat.FillType = FillTypeEx.Solid;
                                    textPara.Portions[0].FillFormat.SolidFillColor.Color =
                                        TextSecondaryColor;

                                    // Row wrapping with MaxRowItemCount 3: after the first and
                                    // second items X moves right by the picture width plus the
                                    // gap; after the third, X returns to the column start, Y drops
                                    // by the picture height and GroupCount resets to 0.
                                    if (renderSteps.GroupCount < renderSteps.MaxRowItemCount)
                                    {
                                        renderSteps.X = renderSteps.X + (int)pic.Width + airBetween;
                                    }
                                    else
                                    {
                                        renderSteps.X = renderSteps.OffsetX + (layoutWidth * renderSteps.PointStartPctX);
                                        renderSteps.Y = renderSteps.Y + pic.Height;

                                        renderSteps.GroupCount = 0;
                                    }
                                }

                                // The heading is written after the first drawn step's shapes are
                                // placed and before its legend row, using that section's summary
                                // entry or null.
                                if (_gapFirst)
                                {
                                    _gapFirst = false;

                                    // render the section heading
                                    workflowLegendRenderer.RenderSectionHeading(_section, summaryList.Where(o => o.SectionID == _section.SectionID).FirstOrDefault());

                                }

                                workflowLegendRenderer.RenderScenarioStep(stepCounter, item, hideTime);

                                // Raises the slot's drawn count, presumably what HasAvailableSpace
                                // compares against MaxVisible.
                                renderSteps.NumRendered++;
                            }
                        }

                        // Runs for every step in the section, including unmapped or overflowing
                        // ones, keeping numbers aligned with scenario order.
                        stepCounter++;
                    }

                }
                else if (scenarioWorkflowSection != null)
                {
                    // Sections with steps but no map image draw nothing yet still consume one
                    // number per step.
                    stepCounter += scenarioWorkflowSection.Count;
                }
            }

            // Clearing the marker text means a later lookup by that alt text will no longer find
            // this shape.
            shapeMapImage.AlternativeText = "";
        }
    }
}
