namespace Project947.Business.Entities
{
    /// <summary>
    /// Keys of the submission types.
    /// </summary>
    public enum enCESubmissionType947
    {
        None = 0
    }
}
