/*
 * Beyond the summary columns, it adds Default, Email, Title, PhoneNo and GroupName; None holds 0.
 */
namespace Project947.Business.Entities
{
    /// <summary>
    /// Columns of CUserSummarySearch947.
    /// </summary>
    public enum enColCUserSummarySearch947
    {
        None,
        Default,
        UserID,
        Username,
        FirstName,
        LastName,
        Email,
        Title,
        PhoneNo,
        GroupName
    }
}
