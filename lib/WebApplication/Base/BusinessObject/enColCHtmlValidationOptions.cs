namespace WebApplication.Base.BusinessObject
{
    /// <summary>
    /// The properties of CHtmlValidationOptions, for the front end.
    /// </summary>
    public enum enColCHtmlValidationOptions
    {
        Content = 2,
        IsValidateAnchorLinks = 4,
        UseSimpleRegex = 6,
        IsValidateStructure = 8
    }
}
