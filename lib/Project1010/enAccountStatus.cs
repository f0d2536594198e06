namespace Project1010
{
    /// <summary>
    /// Account status of a 1010 user (CEUserDetail1010.AccountStatusID), as the user handling code names it; the same
    /// numbers as enCEAccountStatus1010 (a registration approval makes the account active).
    /// </summary>
    public enum enAccountStatus
    {
        None = 0,
        Active = 1,
        Approved = Active,
        PendingApproval = 2,
        Rejected = 3
    }
}
