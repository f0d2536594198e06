/*
 * Sorting looks up each name as an aggregate property; None sorts by UserID.
 */
namespace Project947.Business.Entities
{
    /// <summary>
    /// Columns of CELoginAccessHistory947Aggregate.
    /// </summary>
    public enum enColLoginAccessHistory947Aggregate
    {
        None,
        UserID,
        FirstName,
        LastName,
        Email,
        LoginNum,
        LastLogin
    }
}
