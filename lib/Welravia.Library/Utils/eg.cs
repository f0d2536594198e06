namespace Welravia.Library.Utils
{
    /// <summary>
    /// A participant and the number of its occurrences (a summary row of a grouping).
    /// </summary>
    public class eg<TParticipant, TCount>
    {
        public TParticipant ParticipantID { get; set; }
        public TCount Count { get; set; }

        public eg(TParticipant participantID, TCount count)
        {
            ParticipantID = participantID;
            Count = count;
        }
    }
}
