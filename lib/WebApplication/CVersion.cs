using System;

namespace WebApplication
{
    /// <summary>
    /// A release version (major.minor[.build[.revision]]), as kept in the configuration table.
    /// </summary>
    [Serializable]
    public class CVersion
    {
        /// <summary>The parsed version.</summary>
        public Version Detail { get; set; }

        /// <summary>The first release version, 1.0.0.0.</summary>
        public CVersion()
        {
            this.Detail = new Version(1, 0, 0, 0);
        }

        /// <summary>Parses a version text; throws when it is not a version. Null or empty gives the first release version.</summary>
        public CVersion(string version)
            : this()
        {
            if (!string.IsNullOrEmpty(version))
            {
                this.Detail = new Version(version.Trim());
            }
        }

        public override string ToString()
        {
            return this.Detail.ToString();
        }
    }
}
