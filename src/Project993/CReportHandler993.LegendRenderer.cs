/*
 * Builds the legend area of a workflow export slide from Aspose.Slides shapes: a participant
 * legend, a clock and "participants involved" header, section headings and numbered step lines.
 * RenderGeneralDetails picks one of two layouts from IsRenderFullScreenScenarioSteps, draws the
 * header and legend, and sets m_legendStartY and m_currentLegendLineItemY. RenderSectionHeading
 * and RenderScenarioStep each draw at m_currentLegendLineItemY and then move it below what they
 * added. They therefore depend on RenderGeneralDetails having run first and must be called in
 * slide order. RenderGeneralDetails and RenderSectionHeading draw nothing once m_isRemoved is set,
 * while RenderScenarioStep checks HasAvailableSpace instead.
 */
using System;
using System.Drawing;
using System.Web;

using Welravia.Library.Utils;
using Project993.Business.Entities;

using Aspose.Slides.Pptx;

using Image = System.Drawing.Image;
using Math = System.Math;
using Welravia.Web.Utils;

namespace Project993
{
	public partial class CReportHandler993 : CReportHandlerBase
	{
		private partial class CExportWorkflowLegendRenderer
		{
			public void RenderGeneralDetails(decimal totalWorkflowTime, int totalParticipantsInvolved, CEScenarioWorkflowParticipantBreakdown993[] participantBreakdownList)
			{
				if (m_isRemoved)
				{
					return;
				}

				// Reused to hold the index returned by each AddAutoShape call, so the new shape
				// can be fetched from m_slide.Shapes.
				int shapeIndex = -1;

				// A null breakdown is treated as empty, so every participant is still listed, each
				// with a count of 0.
				if (participantBreakdownList == null)
				{
					participantBreakdownList = new CEScenarioWorkflowParticipantBreakdown993[] { };
				}

				//
				// Bottom Legend
				// ----------------------------------------------
				if (!IsRenderFullScreenScenarioSteps)
				{
					// The first legend row sits 5% of the container height above its bottom; for a
					// height of 400 the row's Y is container Y + 380.
					float additionalWidth = m_container.Height * 0.05f;
					float legendLineItemY2 = m_container.Y + m_container.Height - additionalWidth;
					// Three legend entries per row in this layout.
					int parLimit2 = 3;
					int cut2 = 0;
					// Walks participants from last to first, filling each row from right to left.
					// With a writable width of 300, cut2 values 0, 1 and 2 give posX at container
					// X + 300, + 200 and + 100.
					for (int i = m_reportHandler.ProjectHandler.WorkflowParticipants.Count - 1; i >= 0; --i)
					{
						CEParticipant993 participant = m_reportHandler.ProjectHandler.WorkflowParticipants[i];
						int numInvolved = 0;
						float posX = 0.0f;
						// First matching breakdown wins; a participant with no entry keeps
						// numInvolved at 0.
						foreach (CEScenarioWorkflowParticipantBreakdown993 participantStat in participantBreakdownList)
						{
							if (participantStat.ParticipantID == participant.ParticipantID)
							{
								numInvolved = participantStat.NumInvolved;
								break;
							}
						}

						posX = m_container.X + ((parLimit2 - cut2) * (m_writableWidth / parLimit2));
						AutoShapeEx legendIcon = getParticipantIcon(participant.ParticipantID, posX, legendLineItemY2, 16.0f, 16.0f);
						// Moves the icon so that its right edge lands exactly on posX.
						legendIcon.X = posX - legendIcon.Width;
						shapeIndex = m_slide.Shapes.AddAutoShape(ShapeTypeEx.Rectangle, legendIcon.X, legendLineItemY2, 54.0f, 16.0f);
						AutoShapeEx legendText = (AutoShapeEx)m_slide.Shapes[shapeIndex];
						ClearDefaultAutoShapeStyles(legendText);
						legendText.TextFrame.Text = participant.Name;

						ParagraphEx paragraph = legendText.TextFrame.Paragraphs[0];
						PortionEx portion = paragraph.Portions[0];
						paragraph.ParagraphFormat.DefaultPortionFormat.FontHeight = 10.0f;
						portion.FillFormat.FillType = FillTypeEx.Solid;
						portion.FillFormat.SolidFillColor.Color = m_reportHandler.WorkflowLegendTextColor;

						// The count portion is copied from the name portion, so it keeps the 10pt
						// solid-fill style and only the text, bold flag and colour change.
						portion = new PortionEx(portion);
						portion.Text = string.Format(" x {0}", numInvolved);
						portion.RawFontBold = NullableBool.True;
						portion.FillFormat.SolidFillColor.Color = m_reportHandler.TextSecondaryColor;

						paragraph.Portions.Add(portion);

						// Places the 54-wide name box so that it ends where the icon starts.
						legendText.X = legendIcon.X - legendText.Width;
						++cut2;
						// After a full row, moves up by 1.5 icon heights (24 for a 16px icon), but
						// only if participants remain. legendLineItemY2 thus ends on the top row.
						if (cut2 == parLimit2)
						{
							if (i - 1 >= 0)
							{
								legendLineItemY2 -= legendIcon.Height * 1.5f;
								cut2 = 0;
							}
						}
					}

					// The gap above the top row is 2% of the Y coordinate itself, not of a height;
					// a row at 380 gives a 7.6 gap.
					additionalWidth = legendLineItemY2 * 0.02f;
					legendLineItemY2 -= additionalWidth;

					shapeIndex = m_slide.Shapes.AddAutoShape(ShapeTypeEx.Line, m_offsetWritableX, legendLineItemY2, m_writableWidth, 1);
					AutoShapeEx legendLine = (AutoShapeEx)m_slide.Shapes[shapeIndex];
					legendLine.LineFormat.FillFormat.FillType = FillTypeEx.Solid;
					legendLine.LineFormat.FillFormat.SolidFillColor.Color = m_reportHandler.WorkflowLegendTextColor;

					shapeIndex = m_slide.Shapes.AddAutoShape(ShapeTypeEx.Rectangle, m_container.X, legendLineItemY2, m_container.Width, 16.0f);
					AutoShapeEx legendTitle = (AutoShapeEx)m_slide.Shapes[shapeIndex];
					// Lifts the title so that its bottom edge rests on the separator line just
					// drawn.
					legendLineItemY2 = legendLine.Y - legendTitle.Height;
					legendTitle.Y = legendLineItemY2;
					ClearDefaultAutoShapeStyles(legendTitle);
					legendTitle.TextFrame.Text = "Participants".ToUpper();
					SetTextFrameStyle(legendTitle.TextFrame, 12.0f, m_reportHandler.WorkflowLegendTextColor, true);
					legendTitle.TextFrame.Paragraphs[0].ParagraphFormat.Alignment = TextAlignmentEx.Right;

					// Records a point 5% of the slide height above the "PARTICIPANTS" title.
					m_legendStartY = legendTitle.Y - m_presentation.SlideSize.Size.Height * 0.05f;

					// Show Clock part ...
					// -------------------------------
					CExportClockRenderResult993 clockRenderResult = RenderClockDuration(m_reportHandler, m_presentation, m_slide, totalWorkflowTime, m_container.X, m_container.Y + 4.0f, m_offsetWritableX, m_writableWidth, 0.6f);
					ShapeEx clockIcon = clockRenderResult.ClockIcon;

					var participantsInvolvedText = "Participants Involved: ".ToUpper();
					shapeIndex =  m_slide.Shapes.AddAutoShape(ShapeTypeEx.Rectangle, m_offsetWritableX, clockIcon.Y + clockIcon.Height + 2, m_writableWidth, 20.0f);
					AutoShapeEx shapeParticipantsInvolved = (AutoShapeEx)m_slide.Shapes[shapeIndex];
					shapeParticipantsInvolved.TextFrame.Text = participantsInvolvedText;
					shapeParticipantsInvolved.LineFormat.FillFormat.FillType = FillTypeEx.NoFill;
					shapeParticipantsInvolved.FillFormat.FillType = FillTypeEx.Solid;
					shapeParticipantsInvolved.FillFormat.SolidFillColor.Color = ColorTranslator.FromHtml("#FAFAFA");
					SetTextFrameStyle(shapeParticipantsInvolved.TextFrame, 11.0f, m_reportHandler.WorkflowLegendTextColor, true);

					// The count portion copies the label's style; its colour is changed after it
					// is added, on the same object.
					PortionEx participantsInvolvedCountPortion = new PortionEx(shapeParticipantsInvolved.TextFrame.Paragraphs[0].Portions[0]);
					participantsInvolvedCountPortion.Text = totalParticipantsInvolved.ToString();
					shapeParticipantsInvolved.TextFrame.Paragraphs[0].Portions.Add(participantsInvolvedCountPortion);

					participantsInvolvedCountPortion.FillFormat.SolidFillColor.Color = m_reportHandler.TextSecondaryColor;

					// Line separator
					shapeIndex = m_slide.Shapes.AddAutoShape(ShapeTypeEx.Line, m_offsetWritableX, shapeParticipantsInvolved.Y + shapeParticipantsInvolved.Height, m_writableWidth, 1);
					AutoShapeEx headerLineSep = (AutoShapeEx)m_slide.Shapes[shapeIndex];
					headerLineSep.LineFormat.FillFormat.FillType = FillTypeEx.Solid;
					headerLineSep.LineFormat.FillFormat.SolidFillColor.Color = ColorTranslator.FromHtml("#E0E0E0");

					// Step lines and section headings start directly below this grey separator.
					m_currentLegendLineItemY = headerLineSep.Y + headerLineSep.Height;


					// Return here so that the full-screen layout below is never drawn as well.
					return;
				}

				// Full-screen layout: lines start 4 below the container top, and the legend start
				// is fixed at 96% of the container height.
				m_currentLegendLineItemY = m_container.Y + 4.0f;
				m_legendStartY = m_container.Y + (m_container.Height * 0.96f);

				// Render participants involved ...
				// -----------------------------------
				CExportClockRenderResult993 clockRenderResult2 = RenderClockDuration(m_reportHandler, m_presentation, m_slide, totalWorkflowTime, m_container.X, m_container.Y, 0.0f, 0.0f, 0.6f);
				{
					ShapeEx clockIcon = clockRenderResult2.ClockIcon;
					// Moves the clock to the left of the container, 8 units clear of it.
					clockRenderResult2.SetPosition(m_container.X - clockIcon.Width - 8, m_container.Y - 4.0f, true);

					var participantsInvolvedText = "Participants Involved: ".ToUpper();

					// Created at the origin with a quarter of the slide width, then moved so that
					// its right edge sits 4 left of the container and just under the clock icon.
					shapeIndex = m_slide.Shapes.AddAutoShape(ShapeTypeEx.Rectangle, 0, 0, m_presentation.SlideSize.Size.Width * 0.25f, 20.0f);
					AutoShapeEx shapeParticipantsInvolved = (AutoShapeEx)m_slide.Shapes[shapeIndex];
					shapeParticipantsInvolved.TextFrame.Text = participantsInvolvedText;
					ClearDefaultAutoShapeStyles(shapeParticipantsInvolved);

					SetTextFrameStyle(shapeParticipantsInvolved.TextFrame, 11.0f, m_reportHandler.WorkflowLegendTextColor, true);

					PortionEx participantsInvolvedCountPortion = new PortionEx(shapeParticipantsInvolved.TextFrame.Paragraphs[0].Portions[0]);
					participantsInvolvedCountPortion.Text = totalParticipantsInvolved.ToString();
					shapeParticipantsInvolved.TextFrame.Paragraphs[0].Portions.Add(participantsInvolvedCountPortion);

					shapeParticipantsInvolved.TextFrame.Paragraphs[0].ParagraphFormat.Alignment = TextAlignmentEx.Right;

					shapeParticipantsInvolved.X = m_container.X - shapeParticipantsInvolved.Width - 4.0f;
					shapeParticipantsInvolved.Y = clockIcon.Y + clockIcon.Height + 2.0f;
				}

				// Draw The Legend
				float xOffset = m_floorLayout.X;
				// Legend spans 96% of the gap between the floor layout and the container, split
				// into six slots per row.
				float legendWidth = (m_container.X - m_floorLayout.X) * 0.96f;
				// The first row's top is 18 above the container bottom (2 here, then 16 below).
				float legendLineItemY = m_container.Y + m_container.Height - 2;

				legendLineItemY -= 16.0f;

				int parLimit = 6;
				int cut = 0;
				for (int i = m_reportHandler.ProjectHandler.WorkflowParticipants.Count - 1; i >= 0; --i)
				{
					CEParticipant993 participant = m_reportHandler.ProjectHandler.WorkflowParticipants[i];
					int numInvolved = 0;
					float posX = 0.0f;
					foreach (CEScenarioWorkflowParticipantBreakdown993 participantStat in participantBreakdownList)
					{
						if (participantStat.ParticipantID == participant.ParticipantID)
						{
							numInvolved = participantStat.NumInvolved;
							break;
						}
					}

					// Same right-to-left slotting as the bottom legend; with a legendWidth of 600,
					// cut 0 gives xOffset + 600 and cut 5 gives xOffset + 100.
					posX = xOffset + ((parLimit - cut) * (legendWidth / parLimit));
					AutoShapeEx legendIcon = getParticipantIcon(participant.ParticipantID, posX, legendLineItemY, 16.0f, 16.0f);
					legendIcon.X = posX - legendIcon.Width;
					shapeIndex = m_slide.Shapes.AddAutoShape(ShapeTypeEx.Rectangle, legendIcon.X, legendLineItemY, 54.0f, 16.0f);
					AutoShapeEx legendText = (AutoShapeEx)m_slide.Shapes[shapeIndex];
					ClearDefaultAutoShapeStyles(legendText);
					legendText.TextFrame.Text = participant.Name;

					ParagraphEx paragraph = legendText.TextFrame.Paragraphs[0];
					PortionEx portion = paragraph.Portions[0];
					paragraph.ParagraphFormat.DefaultPortionFormat.FontHeight = 10.0f;
					portion.FillFormat.FillType = FillTypeEx.Solid;
					portion.FillFormat.SolidFillColor.Color = m_reportHandler.WorkflowLegendTextColor;

					portion = new PortionEx(portion);
					portion.Text = string.Format(" x {0}", numInvolved);
					portion.RawFontBold = NullableBool.True;
					portion.FillFormat.SolidFillColor.Color = m_reportHandler.TextSecondaryColor;

					paragraph.Portions.Add(portion);

					legendText.X = legendIcon.X - legendText.Width;
					++cut;
					if (cut == parLimit)
					{
						if (i - 1 >= 0)
						{
							legendLineItemY -= legendIcon.Height * 1.5f;
							cut = 0;
						}
					}
				}

				// The section title goes 22 above the top row (16 for its height plus a gap of 6)
				// and is left-aligned.
				shapeIndex = m_slide.Shapes.AddAutoShape(ShapeTypeEx.Rectangle, xOffset, legendLineItemY - 16.0f - 6, legendWidth, 16.0f);
				AutoShapeEx legendSectionTitle = (AutoShapeEx)m_slide.Shapes[shapeIndex];
				ClearDefaultAutoShapeStyles(legendSectionTitle);
				legendSectionTitle.TextFrame.Text = "Participants".ToUpper();
				
				SetTextFrameStyle(legendSectionTitle.TextFrame, 12.0f, m_reportHandler.WorkflowLegendTextColor, true);
				legendSectionTitle.TextFrame.Paragraphs[0].ParagraphFormat.Alignment = TextAlignmentEx.Left;

				// Line separator
				shapeIndex = m_slide.Shapes.AddAutoShape(ShapeTypeEx.Line, legendSectionTitle.X + 6, legendSectionTitle.Y + legendSectionTitle.Height + 1, legendWidth - 4, 1);
				// The separator sits 1 below the title, inset 6 from its left and 4 narrower than
				// the legend.
				AutoShapeEx titleLineSep = (AutoShapeEx)m_slide.Shapes[shapeIndex];
				titleLineSep.LineFormat.FillFormat.FillType = FillTypeEx.Solid;
				titleLineSep.LineFormat.FillFormat.SolidFillColor.Color = ColorTranslator.FromHtml("#E0E0E0");
			}
			public void RenderSectionHeading(CEWorkflowSection993 section, CEScenarioWorkflowSummary993 sectionSummary)
			{
				if (m_isRemoved)
				{
					return;
				}

				// A null summary becomes a default one, so a duration is still formatted from the
				// default value.
				if (sectionSummary == null)
				{
					sectionSummary = new CEScenarioWorkflowSummary993();
				}

				string mapImageName = section.MapImageName;
				// With no map image name, the missing name is logged and nothing is drawn;
				// m_currentLegendLineItemY is not advanced either.
				if (CLibraryUtils.ForceString(mapImageName) == "")
				{
					CUtils.Log(new ArgumentNullException("Not specified of MapImageName on workflow section item with ID: " + section.SectionID), false);
					return;
				}

				m_currentLegendLineItemY += 6.0f;

				int shapeIndex = -1;
				// Resolves the image under the skin path through HttpContext.Current, so this
				// needs a live request. Image.FromFile throws if the file is absent.
				string mapImagePath = HttpContext.Current.Server.MapPath(string.Format("~/{0}map/export/{1}", CAppManager.ImageSkinPath, mapImageName));
				PictureFrameEx legendMapCanva = null;
				// The GDI image is disposed once it has been added to the presentation's image
				// collection.
				using (Image sectionMapImage = Image.FromFile(mapImagePath))
				{
					ImageEx mapImage = m_presentation.Images.AddImage(sectionMapImage);
					// The frame is 60% of the image's pixel size, truncated to an integer; a 50x30
					// image gives 30x18.
					int glw = (int)(sectionMapImage.Width * 0.6f);
					int glh = (int)(sectionMapImage.Height * 0.6f);

					shapeIndex = m_slide.Shapes.AddPictureFrame(
						ShapeTypeEx.Rectangle,
						m_offsetWritableX,
						m_currentLegendLineItemY - 4.0f,
						glw,
						glh,
						mapImage
					);
					legendMapCanva = (PictureFrameEx)m_slide.Shapes[shapeIndex];
					legendMapCanva.LineFormat.FillFormat.FillType = FillTypeEx.NotDefined;
				}

				// The heading starts 4 before the map's right edge, so it overlaps the picture
				// slightly.
				shapeIndex = m_slide.Shapes.AddAutoShape(ShapeTypeEx.Rectangle,
					legendMapCanva.X + legendMapCanva.Width - 4.0f,
					m_currentLegendLineItemY,
					m_container.Width,
					16.0f
				);
				AutoShapeEx legendTitle = (AutoShapeEx)m_slide.Shapes[shapeIndex];

				ClearDefaultAutoShapeStyles(legendTitle);

				legendTitle.TextFrame.Text = string.Format("{0} — ", CLibraryUtils.ForceString(section.Name)).ToUpper();

				SetTextFrameStyle(legendTitle.TextFrame, 12.0f, m_reportHandler.WorkflowLegendSectionTextColor, true);

				// The duration portion copies the bold 12pt name style and only changes colour and
				// text.
				PortionEx sectionDurationPortion = new PortionEx(legendTitle.TextFrame.Paragraphs[0].Portions[0]);
				sectionDurationPortion.FillFormat.SolidFillColor.Color = m_reportHandler.TextSecondaryColor;
				sectionDurationPortion.Text = ConvertToTimespan(sectionSummary.TotalSectionDuration, false, false);
				legendTitle.TextFrame.Paragraphs[0].Portions.Add(sectionDurationPortion);

				legendTitle.TextFrame.Paragraphs[0].ParagraphFormat.Alignment = TextAlignmentEx.Left;

				// Advances below the heading only; a map taller than the heading is not taken into
				// account.
				m_currentLegendLineItemY = legendTitle.Y + legendTitle.Height + 2.0f;
			}
			public void RenderScenarioStep(int stepNo, CEScenarioWorkflowStep993 scenarioStep, bool isNonTimeBasedStep)
			{
				// When HasAvailableSpace is false for this step's section, nothing is drawn and
				// the Y position is unchanged.
				if (!HasAvailableSpace(scenarioStep.SectionID))
				{
					// Can't render more steps
					return;
				}

				m_currentLegendLineItemY += 2.0f;

				int shapeIndex = -1;

				CEWorkflowStep993 workflowStep = null;
				// An unknown step ID falls back to an empty step, so the line shows whatever name
				// a new instance carries.
				if (m_reportHandler.ProjectHandler.LookupWorkflowSteps.ContainsKey(scenarioStep.StepID))
				{
					workflowStep = m_reportHandler.ProjectHandler.LookupWorkflowSteps[scenarioStep.StepID];
				}
				else
				{
					workflowStep = new CEWorkflowStep993();
				}

				float participantsWidth = 0.0f;
				// Participants are drawn first and report their total width through the ref
				// argument. The returned shape may be null, which the final loop skips.
				AutoShapeEx shapeParticipants = renderScenarioStepParticipants(scenarioStep.SectionID, scenarioStep.StepParticipants, ref participantsWidth);

				shapeIndex = m_slide.Shapes.AddAutoShape(ShapeTypeEx.Rectangle, m_offsetWritableX, m_currentLegendLineItemY, 55.0f, 16.0f);

				AutoShapeEx durationText = (AutoShapeEx)m_slide.Shapes[shapeIndex];
				ClearDefaultAutoShapeStyles(durationText);
				// This first X keeps the duration left of the participants; it is overwritten once
				// the step text has been sized.
				durationText.X = m_writableWidth - participantsWidth - durationText.Width;
				// Non-time-based steps get a single space rather than an empty string, so the text
				// frame still has a portion to style.
				durationText.TextFrame.Text = isNonTimeBasedStep ? " " : ConvertToTimespan(scenarioStep.DurationSeconds, false, false);

				SetTextFrameStyle(durationText.TextFrame, 10.0f, m_reportHandler.TextSecondaryColor, true);

				// participantsWidth now covers participants plus the 55-wide duration box; the
				// step text gets the remaining width.
				participantsWidth += durationText.Width;

				shapeIndex = m_slide.Shapes.AddAutoShape(ShapeTypeEx.Rectangle, m_offsetWritableX, m_currentLegendLineItemY, m_writableWidth - participantsWidth, 16.0f);
				AutoShapeEx stepText = (AutoShapeEx)m_slide.Shapes[shapeIndex];
				ClearDefaultAutoShapeStyles(stepText);

				// Shape autofit lets a long step name wrap and grow the box. Its height is
				// therefore read back afterwards rather than assumed to be 16.
				stepText.TextFrame.AutofitType = TextAutofitTypeEx.Shape;
				stepText.TextFrame.Text = string.Format("{0}. {1}", stepNo, workflowStep.Name);

				stepText.TextFrame.Paragraphs[0].ParagraphFormat.Alignment = TextAlignmentEx.Right;
				SetTextFrameStyle(stepText.TextFrame, 10.0f, m_reportHandler.WorkflowLegendTextColor, true);

				stepText.Y = m_currentLegendLineItemY;

				// Puts the duration right after the step text and stretches it to the taller of
				// the two boxes.
				durationText.X = stepText.X + stepText.Width;
				durationText.Height = Math.Max(durationText.Height, stepText.Height);

				AutoShapeEx[] shapesRenderedValues = new AutoShapeEx[]
				{
					stepText,
					durationText,
					shapeParticipants
				};

				// Moves the cursor to the lowest bottom edge among the drawn shapes; Math.Max
				// keeps it from ever moving up.
				foreach (AutoShapeEx shape in shapesRenderedValues)
				{
					if (shape == null)
					{
						continue;
					}

					m_currentLegendLineItemY = Math.Max(shape.Y + shape.Height, m_currentLegendLineItemY);
				}
			}
		}
	}
}
