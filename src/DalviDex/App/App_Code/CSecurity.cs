/*
 * Provides static validation and identity helpers for user accounts. ValidateName, ValidateEmail
 * and ValidateUsername throw an Exception whose message is meant for display. ValidatePassword and
 * ValidateUserItem return lists of messages, and ValidateUserItem calls the other validators,
 * turning each thrown message into one list entry. ValidatePostedFile throws
 * CFileValidationException with the first failing check. The Active Directory helpers share one
 * cached PrincipalContext through ActiveDirectoryDomainCtx and resolve the current request's
 * Windows identity, names and groups. GetAssertionUser reads the claims identity for SAML logins.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.IO;
using System.DirectoryServices.AccountManagement;
using System.Security.Principal;
using System.Security.Claims;
using System.Text.RegularExpressions;
using System.Xml.Serialization;

using Base.Business.Entities;
using Welravia.Library.Utils;
using Base.Service.Client;

/// <summary>
/// Web security class
/// </summary>
public static class CSecurity
{
    /// <summary>
    /// Minumum length for password rule
    /// </Summary>
    public const int MIN_PASSWORD_LENGTH = 6;

    /// <summary>
    /// Maximum length for password rule
    /// </Summary>
    public const int MAX_PASSWORD_LENGTH = 15;

    /// <summary>
    /// Maximum length of first, middle, and last name
    /// </Summary>
    public const int MAX_NAME_LENGTH = 30;

    /// <summary>
    /// Maximum length of e-mail adress
    /// </Summary>
    public static int MAX_EMAIL_LENGTH
    {
        get
        {
            // Read from the user manager on every access, so the limit follows that configuration
            // rather than a compile-time constant.
            return CAppManager.ProjectHandler.UserManager.MaxEmailLength;
        }
    }

    /// <summary>
    /// Maximum length of username
    /// </Summary>
    public static int MAX_USERNAME_LENGTH
    {
        get
        {
            return CAppManager.ProjectHandler.UserManager.MaxUsernameLength;
        }
    }

    /// <summary>
    /// Validates a password according to application rules
    /// </Summary>
    public static List<string> ValidatePassword(string password, string confirmPassword, string currentPassword = null, bool checkCurrentPassword = false)
    {
        // Messages accumulate instead of stopping at the first failure. An empty list means the
        // password passed every check that was asked for.
        List<string> _invalidPasswordMessages = new List<string>();

        password = CLibraryUtils.ForceString(password);
        confirmPassword = CLibraryUtils.ForceString(confirmPassword);

        // The length check and the character-type check share this one message, and it is added at
        // most once.
        string generalInvalidationMessage = string.Format("Password must be a minimum of {0} characters (max {1} characters) and contain at least 3 of the following character types: number, lowercase letter, uppercase letter, and non-alpha numeric character.", MIN_PASSWORD_LENGTH, MAX_PASSWORD_LENGTH);
        bool isValid = true;

        // Perform min/max length check
        if ((isValid) && (password.Length < MIN_PASSWORD_LENGTH || password.Length > MAX_PASSWORD_LENGTH))
        {
            isValid = false;
        }

        // Character types check
        if (isValid)
        {
            int matchingFormatsCount = 0;
            string[] arrCheckFormats =
            {
                "[0-9]",
                "[a-z]",
                "[^0-9a-zA-Z]",
                "[A-Z]"
            };

            Regex _regexChar;
            foreach (string checkFormat in arrCheckFormats)
            {
                // Wrapping each class as ^.*class.*$ with Singleline, so that '.' also matches
                // newlines, tests whether any character of that class occurs. For example,
                // "abcDEF1" has a digit, a lowercase and an uppercase letter but no symbol,
                // scoring 3 and passing; "abcdefg" scores 1.
                _regexChar = new Regex(@"^.*" + checkFormat + ".*$", RegexOptions.Singleline);
                if (_regexChar.IsMatch(password))
                {
                    matchingFormatsCount++;
                }
            }

            // At least three of the four character classes are required.
            if (matchingFormatsCount < 3)
            {
                isValid = false;
            }
        }

        if (!isValid)
        {
            _invalidPasswordMessages.Add(generalInvalidationMessage);
        }

        // Confirm password check
        if (!password.Equals(confirmPassword, StringComparison.InvariantCulture))
        {
            // This check runs even when the length or character check failed, so a short,
            // mismatched password yields both messages. The InvariantCulture comparison is
            // case-sensitive.
            _invalidPasswordMessages.Add("Password and confirm password must match.");
        }

        // Check current password
        if (checkCurrentPassword && password.Equals(CLibraryUtils.ForceString(currentPassword)))
        {
            // The new password cannot match the existing password
            isValid = false;
            // Applies only when checkCurrentPassword is true. The comparison is the ordinal string
            // Equals, so changing only the letter case counts as a different password.
            _invalidPasswordMessages.Add("New password cannot be the same as the current password.");
        }
        
        return _invalidPasswordMessages;
    }

    /// <summary>
    /// Validates a first, middle, or last name
    /// </Summary>
    public static void ValidateName(string name, string errFieldName)
    {
        bool isValid = true;

        // Trimming first means surrounding spaces neither count toward MAX_NAME_LENGTH nor trip
        // the character check. An empty or all-space name passes this method.
        name = CLibraryUtils.ForceString(name).Trim();

        // The class excludes the letters A–Z and a–z, apostrophe, hyphen and whitespace, so any
        // other character makes the match succeed. For example, "O'Neil-Smith" passes, while
        // "Jos3" or a name with an accented letter fails.
        Regex _regexExcludeChar = new Regex("[^a-zA-Z''\\-'\\s]", RegexOptions.Singleline);

        if (name.Length > MAX_NAME_LENGTH)
        {
            isValid = false;
        }

        // Length is always checked, but the character check is skipped while integrated login is
        // enabled.
        if ((isValid) && (!CAppManager.ProjectHandler.IsIntegratedLoginEnabled))
        {
            // Only check for non-alpha-match if integrated login is disabled (for example if first/last checked for Active directory imported users - special characters may be allowed)
            Match _m = _regexExcludeChar.Match(name);
            if (_m != null && _m.Success)
            {
                isValid = false;
            }
        }

        if (!isValid)
        {
            // Both causes of failure produce this same message.
            throw new Exception(string.Format("{0} must contain only alphabetic characters, apostrophe, space, and/or hyphen (max {1} characters).", errFieldName, MAX_NAME_LENGTH));
        }
    }

    /// <summary>
    /// Validates an e-mail address
    /// </Summary>
    public static void ValidateEmail(string email, string errFieldName)
    {
        bool isValid = true;

        email = CLibraryUtils.ForceString(email);

        // The following regex pattern obtained from: http://emailregex.com/
        Regex _regex = new Regex("^(?(\")(\".+?\"@)|(([0-9a-zA-Z]((\\.(?!\\.))|[-!#\\$%&'\\*\\+/=\\?\\^`\\{\\}\\|~\\w])*)(?<=[0-9a-zA-Z])@))(?(\\[)(\\[(\\d{1,3}\\.){3}\\d{1,3}\\])|(([0-9a-zA-Z][-\\w]*[0-9a-zA-Z]\\.)+[a-zA-Z]{2,6}))$", RegexOptions.Singleline);

        // Perform the match check
        if (!_regex.IsMatch(email))
        {
            isValid = false;
        }

        if (!isValid)
        {
            // Only the pattern is checked in this method. The length quoted in the message comes
            // from MAX_EMAIL_LENGTH, which ValidateUsername enforces for usernames.
            throw new Exception(string.Format("{0} is invalid or exceeds limit of {1} characters.", errFieldName, MAX_EMAIL_LENGTH));
        }
    }

    /// <summary>
    /// Validates a username
    /// </Summary>
    public static void ValidateUsername(int userID, string username, bool requireEmailFormat, string errFieldName)
    {
        // Checks run in a fixed order and the first failure throws: email format (only when
        // requireEmailFormat is true), then presence and MAX_USERNAME_LENGTH, then uniqueness.
        bool isValid = true;

        username = CLibraryUtils.ForceString(username);
        int _strLen = username.Length;
        bool _isValidEmail;
        if (requireEmailFormat)
        {
            _isValidEmail = false;
            try
            {
                // ValidateEmail's own exception is swallowed here, so the username-specific
                // message below is thrown instead.
                ValidateEmail(username, errFieldName);
                _isValidEmail = true;
                isValid = true;
            }
            catch (Exception)
            {
                _isValidEmail = false;
            }

            // When email format is required, the username must also fit MAX_EMAIL_LENGTH, in
            // addition to MAX_USERNAME_LENGTH checked below.
            if ((!_isValidEmail) || (_strLen > MAX_EMAIL_LENGTH))
            {
                isValid = false;
            }
        }

        if (!isValid)
        {
            // When requireEmailFormat is false, isValid is still true at this point, so this block
            // cannot throw.
            if (requireEmailFormat)
            {
                throw new Exception(string.Format("{0} must be a valid e-mail address (max {1} characters).", errFieldName, MAX_EMAIL_LENGTH));
            }
        }

        // Rejects an empty username and one longer than MAX_USERNAME_LENGTH.
        if (string.IsNullOrEmpty(username) || _strLen > MAX_USERNAME_LENGTH)
        {
            throw new Exception(string.Format("{0} is required (max {1} characters).", errFieldName, MAX_USERNAME_LENGTH));
        }

        // Check for uniqueness
        CEUser _uniqueCheckByUsername;
        // The lookup calls UserByEmail with the username as its key. A hit is a conflict only if
        // its UserID is nonzero and differs from userID, so saving a user's own record again
        // passes. For example, userID 5 matching user 5 passes and matching user 7 throws; a new
        // user with userID 0 throws on any stored match.
        _uniqueCheckByUsername = CAppManager.ProjectHandler.UserManager.UserByEmail(username);
        if (_uniqueCheckByUsername != null && _uniqueCheckByUsername.UserID != 0 && _uniqueCheckByUsername.UserID != userID)
        {
            isValid = false;
        }

        if (!isValid)
        {
            throw new Exception(string.Format("The {0} specified is currently in use. A unique {0} is required.", errFieldName));
        }
    }

    /// <summary>
    /// Validates a user item and returns a list of validation errors, if any.
    /// </Summary>
    public static List<string> ValidateUserItem(CEUser item, CUserValidationSetting validationSetting)
    {
        // Each validator's thrown message becomes one entry, so every field is reported in a
        // single pass. A null item yields an empty list, and a null validationSetting is replaced
        // by a default instance.
        List<string> _validationErrors = new List<string>();
        if (validationSetting == null)
        {
            validationSetting = new CUserValidationSetting();
        }

        if (item != null)
        {
            try
            {
                ValidateName(item.FirstName, "First Name");
            }
            catch (Exception excFirstName)
            {
                _validationErrors.Add(excFirstName.Message);
            }

            try
            {
                ValidateName(item.LastName, "Last Name");
            }
            catch (Exception excLastName)
            {
                _validationErrors.Add(excLastName.Message);
            }

            try
            {
                // The field label used in messages is "Username" when email format is required and
                // "E-mail" otherwise.
                ValidateUsername(item.UserID, item.Username, validationSetting.IsRestrictUsernameEmailFormat, (validationSetting.IsRestrictUsernameEmailFormat) ? "Username" : "E-mail");
            }
            catch (Exception excUsername)
            {
                _validationErrors.Add(excUsername.Message);
            }

            // Email and password checks run only when integrated login is off, or when it is on
            // and item.IsWelraviaUser() is true. Other integrated-login users skip them.
            if (!CAppManager.ProjectHandler.IsIntegratedLoginEnabled
                || (CAppManager.ProjectHandler.IsIntegratedLoginEnabled && item.IsWelraviaUser()))
            {
                try
                {
                    ValidateEmail(item.Email, "E-mail");
                }
                catch (Exception excEmail)
                {
                    _validationErrors.Add(excEmail.Message);
                }

                if (validationSetting.IsValidatePassword)
                {
                    // ValidatePassword returns messages rather than throwing, so they are appended
                    // directly.
                    _validationErrors.AddRange(ValidatePassword(validationSetting.Password, validationSetting.ConfirmPassword, validationSetting.CurrentPassword, validationSetting.IsCheckCurrentPassword));
                }
            }

            // Decides whether the role on item may be assigned by the signed-in user identified by
            // AuthUserID.
            if (validationSetting.IsValidatePrivilegeEscalation)
            {
                bool _isEscalationPrivilegeActionOk = true;

                CERoles _roles = CAppManager.ProjectHandler.RoleManager.RolesList;
                if (_roles == null)
                {
                    _roles = new CERoles();
                }

                CERole _winningRole = null;
                int _winningRoleID = 0;

                if ((item.UserRoles != null) && (item.UserRoles.Any()))
                {
                    if (item.UserRoles.Length > 1)
                    {
                        // More than one role throws InvalidOperationException out of this method
                        // instead of adding a message, unlike the other checks. An item with no
                        // roles keeps role ID 0 for the lookup below.
                        throw new InvalidOperationException();
                    }

                    _winningRoleID = item.UserRoles.First().RoleID;
                }

                // Search for ocurrence of role id within list
                foreach (CERole o in _roles)
                {
                    // Finds the role by ID in RolesList. If nothing matches, the else branch below
                    // records an escalation error.
                    if (o.RoleID == _winningRoleID)
                    {
                        _winningRole = o;
                        break;
                    }
                }

                if (_winningRole != null)
                {
                    // A role that is not IsAdministratorBase is accepted without looking at the
                    // signed-in user.
                    if (_winningRole.IsAdministratorBase)
                    {
                        // Check privilege of current user - block escalation attempts
                        CEUserRoles _ur = null;
                        if (CAppManager.ProjectHandler.AuthUserID != 0)
                        {
                            // With AuthUserID 0 no lookup is made, so _ur stays empty and both
                            // flags below end false.
                            _ur = CSCUserRole.Instance().GetByForeignKey(CAppManager.ProjectHandler.AuthUserID, 0, -1);
                        }
                        if (_ur == null)
                        {
                            _ur = new CEUserRoles();
                        }

                        // Holding role ID -1000 makes the signed-in user eligible for any
                        // administrator-base role. Otherwise eligibility needs at least one of
                        // their roles to be an administrator-base role in RolesList.
                        bool _doesContainOverrideAccess = _ur.Any(o => o.RoleID == -1000);
                        bool _isEligibleWrite;
                        if (!_doesContainOverrideAccess)
                        {
                            _isEligibleWrite = _ur.Any(o => _roles.Any(x => x.IsAdministratorBase && x.RoleID == o.RoleID));
                        }
                        else
                        {
                            _isEligibleWrite = true;
                        }

                        // Assigning role -1000 itself also requires the signed-in user to hold
                        // -1000. For example, a user holding only administrator-base role 3 may
                        // assign role 3 but not role -1000.
                        if (_winningRole.RoleID == -1000 && !_doesContainOverrideAccess)
                        {
                            _isEscalationPrivilegeActionOk = false;
                        }
                        else if (!_isEligibleWrite)
                        {
                            _isEscalationPrivilegeActionOk = false;
                        }
                    }
                }
                else
                {
                    _isEscalationPrivilegeActionOk = false;
                }

                if (!_isEscalationPrivilegeActionOk)
                {
                    _validationErrors.Add("Attempted to perform an unauthorized action: escalation");
                }
            }
        }

        return _validationErrors;
    }

    /// <summary>
    /// Validates a posted file contents from a user request and throws a CFileValidationException
    /// which should contain the relevant reason for the validation failure.
    /// </Summary>
    public static void ValidatePostedFile(HttpPostedFile postedFile, string[] listFileExtensions)
    {
        // Only the first failing check sets the error type: the local isValid turns true once an
        // error is recorded, and that skips the remaining checks. A null postedFile returns
        // without throwing.
        enCFileValidationErrorType? _fileValidationErrorType = null;

        if (postedFile != null)
        {
            // Validate valid file extension
            bool isValid = false;

            string _fileName = Path.GetFileName(postedFile.FileName);
            string _fileExt = Path.GetExtension(_fileName);

            if (listFileExtensions == null || !listFileExtensions.Any())
            {
                // A null or empty allowed-extension list throws CFileValidationException with no
                // ErrorType assigned, before any other check runs.
                throw new CFileValidationException();
            }

            // Path.GetExtension includes the leading dot, so entries must be written like ".pdf".
            // Matching ignores case.
            if ((!isValid) && (listFileExtensions != null) && (!listFileExtensions.Any(o => (o.Equals(_fileExt, StringComparison.InvariantCultureIgnoreCase))))) {
                _fileValidationErrorType = enCFileValidationErrorType.UnsupportedExtension;
                isValid = true;
            }

            // Validate valid file name
            if (!isValid)
            {
                // Catches names such as ".pdf", whose part before the extension is empty or blank.
                if (_fileName == "" || CLibraryUtils.ForceString(Path.GetFileNameWithoutExtension(_fileName)).Trim() == "")
                {
                    _fileValidationErrorType = enCFileValidationErrorType.MissingFileName;
                    isValid = true;
                }
            }

            // Members are limited to single extension types
            if (!isValid)
            {
                // Looks for a second dot after the first. For example, "report.pdf.exe" has dots
                // at 6 and 10 and is rejected as MultipleExtensions, while "report.pdf" passes. A
                // name whose only dot is its last character is not searched further.
                int _findAdditionalExtensionIx = _fileName.IndexOf(".");
                if (_findAdditionalExtensionIx >= 0 && ((_findAdditionalExtensionIx + 1) < _fileName.Length))
                {
                    _findAdditionalExtensionIx = _fileName.IndexOf(".", _findAdditionalExtensionIx + 1);
                    if (_findAdditionalExtensionIx >= 0)
                    {
                        _fileValidationErrorType = enCFileValidationErrorType.MultipleExtensions;
                        isValid = true;
                    }
                }
            }
        }

        if (_fileValidationErrorType.HasValue)
        {
            throw new CFileValidationException()
            {
                ErrorType = _fileValidationErrorType.Value
            };
        }
    }

    #region Active Directory integration
    /// <summary>
    /// Gets the Active Directory Services context
    /// </Summary>
    private static object m_domainCtx;
    /// <summary>
    /// Returns one PrincipalContext, held as object in the static m_domainCtx, cast back on each
    /// read and shared by every caller in the application domain. It is rebuilt when empty or when
    /// its Name no longer equals CAppManager.IntegratedLoginDomainName in a case-sensitive
    /// comparison.
    /// </summary>
    public static PrincipalContext ActiveDirectoryDomainCtx
    {
        get
        {
            if (m_domainCtx == null || !((PrincipalContext)m_domainCtx).Name.Equals(CAppManager.IntegratedLoginDomainName, StringComparison.InvariantCulture))
            {
                // The context type comes from site settings. Any value other than the two Active
                // Directory types leaves useContextType null, and .Value below then throws
                // InvalidOperationException.
                enCAuthenticationContextType authContext = CModuleManager.SiteSettings.AuthenticationContextType;

                ContextType? useContextType = null;
                switch (authContext)
                {
                    case enCAuthenticationContextType.ActiveDirectoryDomain:
                        useContextType = ContextType.Domain;
                        break;
                    case enCAuthenticationContextType.ActiveDirectoryMachine:
                        useContextType = ContextType.Machine;
                        break;
                    default:
                        break;
                }

                m_domainCtx = new PrincipalContext(useContextType.Value, CAppManager.IntegratedLoginDomainName);
            }
            return (PrincipalContext)m_domainCtx;
        }
        private set
        {
            // The setter ignores the assigned value and only clears the cache, so the next get
            // builds a new context.
            m_domainCtx = null;
        }
    }

    /// <summary>
    /// Gets the current Active Directory user (via integrated Windows Authentication)
    /// </Summary>
    public static UserPrincipal GetCurrentActiveDirectoryUser()
    {
        UserPrincipal _adUser = null;
        try
        {
            // The first attempt looks up the full identity name as a SAM account name in the
            // cached context. Any exception is swallowed so the fallback can run.
            _adUser = UserPrincipal.FindByIdentity(ActiveDirectoryDomainCtx, IdentityType.SamAccountName, HttpContext.Current.User.Identity.Name);
        }
        catch (Exception)
        {
            // Do nothing, fallback below
        }

        if (_adUser == null)
        {
            try
            {
                // UserPrincipal AD kluge - converts DOMAIN\username to username for lookup
                string _curUser = HttpContext.Current.User.Identity.Name;
                // Only a name with exactly one backslash splits into two tokens: "CORP\jdoe" gives
                // domain "CORP" and account "jdoe". Any other name skips the fallback and null is
                // returned. A new Domain context is built for that domain on each call instead of
                // the cached one.
                string[] _tokens = _curUser.Split(new string[] { "\\" }, StringSplitOptions.None);
                if (_tokens.Length == 2)
                {
                    PrincipalContext _ctx = new PrincipalContext(ContextType.Domain, _tokens[0]);
                    _adUser = UserPrincipal.FindByIdentity(_ctx, IdentityType.SamAccountName, _tokens[1]);
                }
            }
            catch (Exception)
            {
                // Do nothing - abort occurs
            }
        }

        return _adUser;
    }
    
    /// <summary>
    /// Gets the Active Directory username
    /// </Summary>
    public static string GetActiveDirectoryUsername(Principal user)
    {
        string _result = null;

        if (user != null)
        {
            // Null only for a null user; otherwise SamAccountName passed through ForceString.
            _result = CLibraryUtils.ForceString(user.SamAccountName);
        }

        return _result;
    }

    /// <summary>
    /// Gets the Active Directory username
    /// </Summary>
    public static string GetActiveDirectoryUsernameFormatted(Principal user)
    {
        string _result = null;

        if (user != null)
        {
            _result = GetActiveDirectoryUsername(user);
            try
            {
                // Produces "context\account", for example "CORP\jdoe". If reading the context
                // throws, the bare account name assigned just above is returned.
                _result = string.Format("{0}\\{1}", user.Context.Name, GetActiveDirectoryUsername(user));
            } catch (Exception)
            {
                // Do nothing, fallback default has been applied
            }
        }

        return _result;
    }

    /// <summary>
    /// Gets the Active Directory first name
    /// </Summary>
    public static string GetActiveDirectoryFirstName(Principal user)
    {
        // "NA" is returned for a null user, a principal that is not a UserPrincipal, a read that
        // throws, or a blank given name.
        string firstName = "NA";

        if (user != null)
        {
            try
            {
                if (user is UserPrincipal)
                {
                    firstName = ((UserPrincipal)user).GivenName;
                }
            }
            catch (Exception)
            {
                // Do nothing - default will be applied
            }
        }

        if (string.IsNullOrEmpty(CLibraryUtils.ForceString(firstName).Trim()))
        {
            firstName = "NA";
        }

        return firstName;
    }

    /// <summary>
    /// Gets the Active Directory last name
    /// </Summary>
    public static string GetActiveDirectoryLastName(Principal user)
    {
        // Uses the same fallback rules as GetActiveDirectoryFirstName, applied to Surname.
        string lastName = "NA";

        if (user != null)
        {
            try
            {
                if (user is UserPrincipal)
                {
                    lastName = ((UserPrincipal)user).Surname;
                }
            }
            catch (Exception)
            {
                // Do nothing - default will be applied
            }
        }

        if (string.IsNullOrEmpty(CLibraryUtils.ForceString(lastName).Trim()))
        {
            lastName = "NA";
        }

        return lastName;
    }

    /// <summary>
    /// Determines whether the current user is member of the provided Active Directory group
    /// </Summary>
    public static bool IsUserInGroupAD(string groupName)
    {
        bool isMember = false;
        UserPrincipal _adUser = GetCurrentActiveDirectoryUser();

        // Returns false without any lookup when no current directory user is found or groupName is
        // blank.
        if (_adUser != null && CLibraryUtils.ForceString(groupName) != "")
        {
            foreach (Principal p in _adUser.GetGroups())
            {
                // Group names from GetGroups are compared case-insensitively, and the loop stops
                // at the first match.
                if (p.Name.Equals(groupName, StringComparison.InvariantCultureIgnoreCase))
                {
                    isMember = true;
                    break;
                }
            }
        }

        return isMember;
    }

    /// <summary>
    /// Determines whether the current user is member of the any of the provided Active Directory groups
    /// </Summary>
    public static string MatchUserInGroupAD(string[] arrGroupNames)
    {
        // Returns the first entry of arrGroupNames, in array order, that the current user belongs
        // to. Returns null when none match, when the user is not found or when the array is null.
        string _result = null;

        UserPrincipal _adUser = GetCurrentActiveDirectoryUser();
        if (_adUser != null && arrGroupNames != null)
        {
            bool isSearchRecursive = CAppManager.IsIntegratedLoginSearchRecursive;

            foreach (string groupID in arrGroupNames)
            {
                try
                {
                    // Each group is resolved in the shared context. A lookup or membership test
                    // that throws is swallowed and the next group is tried.
                    GroupPrincipal _currentGroup = GroupPrincipal.FindByIdentity(ActiveDirectoryDomainCtx, groupID);
                    if (_currentGroup != null)
                    {
                        if (!isSearchRecursive)
                        {
                            if (_adUser.IsMemberOf(_currentGroup))
                            {
                                _result = groupID;
                                break;
                            }
                        }
                        else
                        {
                            // Name is suffixed with domain - store variables minus domain
                            string _userContext = CLibraryUtils.ForceString(_adUser.Context.Name);
                            string _userName = CLibraryUtils.ForceString(CSecurity.GetActiveDirectoryUsername(_adUser));

                            // Recursive mode expands nested groups with GetMembers(true). A member
                            // matches when both its context name and its SAM account name equal
                            // the user's, ignoring case.
                            PrincipalSearchResult<Principal> _allMembers = _currentGroup.GetMembers(true);
                            foreach (Principal p in _allMembers)
                            {
                                // Name is suffixed with domain - store variables minus domain
                                string memberContext = p.Context.Name;
                                string memberName = CSecurity.GetActiveDirectoryUsername(p);

                                if (_userContext.Equals(memberContext, StringComparison.InvariantCultureIgnoreCase)
                                    && _userName.Equals(memberName, StringComparison.InvariantCultureIgnoreCase))
                                {
                                    _result = groupID;
                                    break;
                                }
                            }

                            // The inner break leaves only the member loop, so this second break
                            // stops scanning further groups.
                            if (_result != null)
                            {
                                break;
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    // Do nothing - default will be applied
                }
            }
        }

        return _result;
    }
    #endregion

    #region SAML integration
    public static CSamlUser GetAssertionUser()
    {
        ClaimsIdentity currentIdentity = HttpContext.Current.User != null ? HttpContext.Current.User.Identity as ClaimsIdentity : null;

        // A CSamlUser is built even when the identity is missing or is not a ClaimsIdentity;
        // CSamlUser decides whether that is valid.
        CSamlUser _result = new CSamlUser(currentIdentity);
        if (!_result.IsValid)
        {
            // Callers get null for any invalid result. Abandoning the session is a side effect of
            // calling this method.
            _result = null;

            // Abandon session for SLO handshake if we found an invalid SAML user (relying party invalidated account or reason unknown)
            if (HttpContext.Current.Session != null)
            {
                HttpContext.Current.Session.Abandon();
            }
        }

        return _result;
    }
    #endregion
}
