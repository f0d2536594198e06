namespace Project947.Business.Entities
{
    /// <summary>
    /// Keys of the submission statuses.
    /// </summary>
    public enum enCESubmissionStatus947
    {
        None = 0
    }
}
