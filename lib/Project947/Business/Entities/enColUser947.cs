namespace Project947.Business.Entities
{
    /// <summary>
    /// Columns of the User947 rows.
    /// </summary>
    public enum enColUser947
    {
        None,
        UserID,
        Username,
        FirstName,
        LastName,
        Email,
        LastLogin,
        LoginNum,
        LastName_FirstName_UserID
    }
}
