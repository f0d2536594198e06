/*
 * Builds parts of a workflow-export legend on a slide. The participant renderer draws a colored
 * circle with a centered name label for each workflow participant that appears in a step. It
 * places them two to a row, starting near the container's right edge, in the project's participant
 * order. The renderer's space check and Remove share the removed flag and the current legend line
 * position. Small helper types track layout counters, place an hour icon beside a clock icon, and
 * name export row kinds and a slide-detail callback signature.
 */
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Drawing;

using Base.Business.Entities;
using Base.Extensions;

using Model.Base;
using Model.Base.Entities;

using Project993.Business.Entities.Generated;
using Project993.Business.Entities;

using Project10.Business.Entities;
using Project1010.Business.Entities;
using Base;

using Aspose.Slides.Pptx;

using Svg;

namespace Project993
{
  public partial class CReportHandler993 : CReportHandlerBase
  {
    //=====END GENERATED CODE - DO NOT MAKE MANUAL CHANGES OUTSIDE THIS LINE=====
    private partial class CExportWorkflowLegendRenderer
    {
      /// <summary>
      /// Always sets offsetWidth to 34, even when there are no participants. Returns the last
      /// circle placed, or null when none matched. With three participants and start X d, the first
      /// goes at d and the second at d+20 (16 wide plus a 4 gap), which fills the row. The third
      /// drops 18 lower at d, then moves to d+20 because the count is odd.
      /// </summary>
      private AutoShapeEx renderScenarioStepParticipants(int sectionID, CEScenarioWorkflowStepParticipant993[] stepParticipants, ref float offsetWidth)
      {
        AutoShapeEx label = null;
        AutoShapeEx iconPair = null;

        offsetWidth = 34;

        if (stepParticipants != null && stepParticipants.Any())
        {
          List<AutoShapeEx> participantShapes = new List<AutoShapeEx>();
          
          //default starting pos
          float defaultStartX = m_container.X + m_writableWidth - offsetWidth + 4;
          float workStartX = defaultStartX;
          float workStartY = m_currentLegendLineItemY + 2;

          int groupCount = 0;
          int renderColLimit = 2;

          int renderedCount = 0;

          // Grouping by ID means a participant listed twice in the step still gets one circle. The
          // query is deferred, so it is re-evaluated on each Any call.
          var distinctCatsUsedInStep = stepParticipants.GroupBy(x => x.ParticipantID).Select(g => new { ParticipantID = g.Key });
          foreach (var _participant in m_reportHandler.ProjectHandler.WorkflowParticipants)
          {
            if (distinctCatsUsedInStep.Any(o => o.ParticipantID == _participant.ParticipantID))
            {
              groupCount++;

              renderedCount++;

              AutoShapeEx icon = getParticipantIcon(_participant.ParticipantID, workStartX, workStartY, 16,
                                       16);

              // The label is a second ellipse, 26 wide and as tall as the circle, so it is wider
              // than the 16-wide circle it sits over.
              int iconIndex = m_slide.Shapes.AddAutoShape(ShapeTypeEx.Ellipse, icon.X, icon.Y, 26, icon.Height);
              label = (AutoShapeEx)m_slide.Shapes[iconIndex];
              label.TextFrame.Text = _participant.Name;

              CReportHandler993.SetTextFrameStyle(label.TextFrame, 6.5F, System.Drawing.Color.White, true);
              CReportHandler993.ClearDefaultAutoShapeStyles(label);
              overlapParticipantLabel(icon, label);

              // When a row holds two, the next row starts 2 units below that row's first circle.
              // iconPair still holds that circle because it is updated only after this check.
              if (groupCount == renderColLimit)
              {
                groupCount = 0;
                workStartX = defaultStartX;
                workStartY = iconPair.Y + iconPair.Height + 2;
              }
              else
                workStartX = icon.X + icon.Width + 4;

              iconPair = icon;

              participantShapes.Add(iconPair);
              participantShapes.Add(label);
            }
          }

          //center check
          if (iconPair != null)
          {
            // An odd count leaves the last circle alone in its row, so it is moved to the second
            // column slot and its label is re-centered.
            if (renderColLimit == 2 && (renderedCount % 2 != 0))
            {
              iconPair.X = defaultStartX + iconPair.Width + 4;

              overlapParticipantLabel(iconPair, label);
            }
          }
        }

        return iconPair;
      }

      private void overlapParticipantLabel(AutoShapeEx icon, AutoShapeEx label)
      {
        label.Y = icon.Y;
        label.X = icon.X + (icon.Width / 2 - label.Width / 2);
      }

      private AutoShapeEx getParticipantIcon(int participantID, float x, float y, float width, float height)
      {
        int index = (int)m_slide.Shapes.AddAutoShape(ShapeTypeEx.Ellipse, x, y, width, height);
        AutoShapeEx participantCircle = (AutoShapeEx)m_slide.Shapes[index];

        participantCircle.LineFormat.FillFormat.FillType = FillTypeEx.Solid;
        participantCircle.LineFormat.FillFormat.SolidFillColor.Color = Color.Silver;
        participantCircle.LineFormat.Width = 1;

        participantCircle.FillFormat.FillType = FillTypeEx.Solid;
        participantCircle.FillFormat.SolidFillColor.Color = CReportHandler993.GetParticipantColor(participantID);

        return participantCircle;
      }

      /// <summary>
      /// True only while Remove has not been called and the current legend line is still above the
      /// legend start Y.
      /// </summary>
      public bool HasAvailableSpace(int sectionID)
      {
        bool result = false;

        if (m_isRemoved)
          result = false;
        else
          result = true;

        result = result && m_currentLegendLineItemY < m_legendStartY;

        return result;
      }

      public void Remove()
      {
        m_slide.Shapes.Remove(m_container);
        // Setting this flag makes HasAvailableSpace report false from then on.
        m_isRemoved = true;
      }
    }

    protected class CExportLayoutRenderDetail993
    {
      public float X { get; set; }
      public float Y { get; set; }
      public float OffsetX { get; set; }
      public float OffsetY { get; set; }

      public float PointStartPctX { get; set; }
      public int MaxRowItemCount { get; set; }
      public int MaxVisible { get; set; }
      public int NumRendered { get; set; }
      public int GroupCount { get; set; }

      public CExportLayoutRenderDetail993()
      {
        X = 0;
        Y = 0;
        OffsetX = 0;
        OffsetY = 0;

        PointStartPctX = 0;
        MaxRowItemCount = 0;
        NumRendered = 0;
        MaxVisible = 0;
        GroupCount = 0;
      }

      /// <summary>
      /// With the constructor's zero defaults this is false until MaxVisible is set above
      /// NumRendered.
      /// </summary>
      public bool HasAvailableSpace()
      {
        return NumRendered < MaxVisible;
      }
    }

    public class CExportClockRenderResult993
    {
      public ShapeEx ClockIcon { get; set; }
      public ShapeEx HourIcon { get; set; }

      public CExportClockRenderResult993()
      {
        ClockIcon = null;
        HourIcon = null;
      }

      /// <summary>
      /// ClockIcon must be set before calling. The hour icon sits 4 units outside the clock on the
      /// chosen side and is centered vertically on it. For example, a clock at X 100 and width 20
      /// with an hour icon of width 10 gives hour X 86 when anchored left, and 124 otherwise.
      /// </summary>
      public void SetPosition(float x, float y, bool anchorHourIconLeft)
      {
        ClockIcon.X = x;
        ClockIcon.Y = y;

        if (HourIcon != null)
        {
          HourIcon.X = ClockIcon.X + (anchorHourIconLeft ? HourIcon.Width * -1 : ClockIcon.Width);
          HourIcon.X += (anchorHourIconLeft ? -1 : 1) * 4;

          HourIcon.Y = ClockIcon.Y + ((ClockIcon.Height / 2) - (HourIcon.Height / 2));
        }
      }
    }

    private enum enCWorkflowExportRowType
    {
      None = 0,
      NumSteps = 2,
      AvgTimeStep = 4,
      TotalWorkflowTime = 14,
      TotalParticipantTime = 16,
      AvgNumSteps = 100,
      AvgTotalWorkflowTime = 104,
      AvgTotalParticipantTime = 106
    }

    protected delegate void DelegateRenderSlideExtDetails(object parameters, CReportHandler993 reportHandler, PresentationEx presentation, SlideEx slide, bool isFinalSlide);
  }
}
