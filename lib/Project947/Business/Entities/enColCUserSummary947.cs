/*
 * The names match the user summary's columns; None is first, so it holds 0.
 */
namespace Project947.Business.Entities
{
    /// <summary>
    /// Columns of CUserSummary947.
    /// </summary>
    public enum enColCUserSummary947
    {
        None,
        UserID,
        Username,
        FirstName,
        LastName,
        LoginNum,
        LastLogin
    }
}
