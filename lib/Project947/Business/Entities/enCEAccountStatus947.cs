namespace Project947.Business.Entities
{
    /// <summary>
    /// Keys of the account statuses (AccountStatus947 rows).
    /// </summary>
    public enum enCEAccountStatus947
    {
        PendingApproval = 1,
        Active = 2,
        Inactive = 3,
        Rejected = 4
    }
}
