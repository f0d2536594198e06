using System.Drawing;
using System.Linq;
using Project993.Business.Entities;

namespace Project993
{
    public partial class CReportHandler993
    {
        /// <summary>The icon colour of a participant (its IconHexColor), grey when it has none.</summary>
        public static Color GetParticipantColor(int participantID)
        {
            CEParticipant993 participant = ((CProjectHandler993)CAppManager.ProjectHandler).WorkflowParticipants.FirstOrDefault(o => o.ParticipantID == participantID);
            return participant == null || string.IsNullOrEmpty(participant.IconHexColor) ? Color.Gray : ColorTranslator.FromHtml(participant.IconHexColor);
        }
    }
}
