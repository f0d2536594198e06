/// <summary>
/// How integrated login authenticates users (site setting AuthenticationContextType); None: no integrated login.
/// The second names are aliases that callers use.
/// </summary>
public enum enCAuthenticationContextType
{
    None = 0,
    /// <summary>Active Directory of a domain.</summary>
    ActiveDirectory = 1,
    ActiveDirectoryDomain = ActiveDirectory,
    /// <summary>Active Directory of a domain; unknown users may apply for access.</summary>
    ActiveDirectoryApply = 2,
    /// <summary>Accounts of the local machine.</summary>
    ActiveDirectoryMachine = 3,
    /// <summary>Azure Active Directory (assertion login).</summary>
    AzureActiveDirectory = 4,
    /// <summary>OAuth 2 identity provider.</summary>
    OAuth2 = 5,
    /// <summary>SAML 2 identity provider.</summary>
    cSaml2Context = 6,
    Saml2_IFU = cSaml2Context,
    /// <summary>Windows (IIS) authentication against Active Directory.</summary>
    WindowsActiveDirectory = 7
}
