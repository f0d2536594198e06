// Stand-in for System.DirectoryServices.AccountManagement (Active Directory principals). There is no directory server
// here: opening a PrincipalContext fails as it does when no domain controller answers, so no principal is ever found.
using System;
using System.Collections;
using System.Collections.Generic;

namespace System.DirectoryServices.AccountManagement
{
    public enum ContextType
    {
        Machine = 0,
        Domain = 1,
        ApplicationDirectory = 2
    }

    public enum IdentityType
    {
        SamAccountName = 0,
        Name = 1,
        UserPrincipalName = 2,
        DistinguishedName = 3,
        Sid = 4,
        Guid = 5
    }

    /// <summary>The directory server could not be contacted.</summary>
    public class PrincipalServerDownException : Exception
    {
        public PrincipalServerDownException(string message) : base(message)
        {
        }
    }

    /// <summary>A connection to a directory; none can be opened here.</summary>
    public class PrincipalContext : IDisposable
    {
        public PrincipalContext(ContextType contextType, string name)
        {
            throw new PrincipalServerDownException("The server could not be contacted: " + name);
        }

        public string Name { get; private set; }

        public void Dispose()
        {
        }
    }

    /// <summary>Principals a directory search returned.</summary>
    public class PrincipalSearchResult<T> : IEnumerable<T>, IDisposable
    {
        private readonly List<T> m_items = new List<T>();

        public IEnumerator<T> GetEnumerator()
        {
            return m_items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return m_items.GetEnumerator();
        }

        public void Dispose()
        {
        }
    }

    /// <summary>A directory principal (user or group).</summary>
    public abstract class Principal : IDisposable
    {
        public PrincipalContext Context { get; protected set; }

        public string Name { get; set; }

        public string SamAccountName { get; set; }

        public PrincipalSearchResult<Principal> GetGroups()
        {
            return new PrincipalSearchResult<Principal>();
        }

        public bool IsMemberOf(GroupPrincipal group)
        {
            return false;
        }

        public void Dispose()
        {
        }
    }

    /// <summary>A directory user.</summary>
    public class UserPrincipal : Principal
    {
        public string EmailAddress { get; set; }

        public string GivenName { get; set; }

        public string Surname { get; set; }

        public static UserPrincipal FindByIdentity(PrincipalContext context, IdentityType identityType, string identityValue)
        {
            return null;
        }
    }

    /// <summary>A directory group.</summary>
    public class GroupPrincipal : Principal
    {
        public static GroupPrincipal FindByIdentity(PrincipalContext context, string identityValue)
        {
            return null;
        }

        public PrincipalSearchResult<Principal> GetMembers()
        {
            return new PrincipalSearchResult<Principal>();
        }

        public PrincipalSearchResult<Principal> GetMembers(bool recursive)
        {
            return new PrincipalSearchResult<Principal>();
        }
    }
}
