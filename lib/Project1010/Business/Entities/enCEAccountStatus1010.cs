namespace Project1010.Business.Entities
{
    /// <summary>
    /// Account status of a 1010 user (CEUserDetail1010.AccountStatusID).
    /// </summary>
    public enum enCEAccountStatus1010
    {
        None = 0,
        Active = 1,
        PendingApproval = 2,
        Rejected = 3
    }
}
