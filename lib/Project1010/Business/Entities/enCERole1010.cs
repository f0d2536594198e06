namespace Project1010.Business.Entities
{
    /// <summary>
    /// Keys of the 1010 roles.
    /// </summary>
    public enum enCERole1010
    {
        SuperUser = -1000,
        Administrator = 1,
        CompanyRepresentative = 2,
        Customer = 3,
        RegionalAdministrator = 5
    }
}
